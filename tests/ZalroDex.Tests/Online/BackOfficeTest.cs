using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using BackOffice;
using Xunit;
using ZalroDex.Service;

namespace ZalroDex.Tests.Online
{
    /// <summary>
    /// Each test gets its own SQLite file, a session (store 1 of chain 2, clerk 7) and the back-office
    /// stand-in on a free port of 127.0.0.1, to which Constants.SERVER_URL points.
    /// </summary>
    public abstract class BackOfficeTest : IDisposable
    {
        protected readonly BackOfficeServer Server;
        private readonly string serverUrl = Constants.SERVER_URL;
        private readonly string dbPath = Path.Combine(Path.GetTempPath(), "zalrodex-online-" + Guid.NewGuid().ToString("N") + ".db");

        protected BackOfficeTest()
        {
            DbUtils.DbPath = dbPath;
            GlobalData.SID = 1;
            GlobalData.SPID = 2;
            BaseService.LoginUserId = "7";
            BaseService.HWUniqueID = "HW-1";
            Constants.SERVER_URL = "http://127.0.0.1:" + FreePort() + "/";
            Server = new BackOfficeServer();
        }

        protected static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            Server.Dispose();
            Constants.SERVER_URL = serverUrl;
            try
            {
                File.Delete(dbPath);
            }
            catch (IOException)
            {
            }
        }
    }
}
