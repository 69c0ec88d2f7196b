/*
 * This is the base for the online tests. It sets clerk 7 and a hardware id, points
 * Constants.SERVER_URL at a free loopback port and starts the back-office server there. Dispose
 * stops the server and restores the URL before the database base class cleans up.
 */
using System.Net;
using System.Net.Sockets;
using BackOffice;
using ZalroDex.Service;

namespace ZalroDex.Tests.Online
{
    /// <summary>
    /// A test database, clerk 7 and the back-office stand-in on a free port of 127.0.0.1, to which
    /// Constants.SERVER_URL points.
    /// </summary>
    public abstract class BackOfficeTest : TestDb
    {
        protected readonly BackOfficeServer Server;
        /// <summary>
        /// Field initialisers run before the constructor body, so this keeps the URL from before
        /// the constructor overwrites it.
        /// </summary>
        private readonly string serverUrl = Constants.SERVER_URL;

        protected BackOfficeTest()
        {
            BaseService.LoginUserId = "7";
            BaseService.HWUniqueID = "HW-1";
            Constants.SERVER_URL = "http://127.0.0.1:" + FreePort() + "/";
            Server = new BackOfficeServer();
        }

        /// <summary>
        /// Binding port 0 lets the system pick an unused port. The port number is read back and the
        /// listener is then released.
        /// </summary>
        internal static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The server is stopped first, then the URL is restored, and only then does the base class
        /// dispose the database.
        /// </summary>
        public override void Dispose()
        {
            Server.Dispose();
            Constants.SERVER_URL = serverUrl;
            base.Dispose();
        }
    }
}
