using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace ZalroDex.Tests.Print
{
    /// <summary>
    /// A network receipt printer on 127.0.0.1: keeps the bytes of every connection and answers the
    /// status query DLE EOT 1 with the given status byte (0x16 when the printer is ready).
    /// </summary>
    public sealed class NetPrinter : IDisposable
    {
        public static readonly byte[] StatusQuery = { 0x10, 0x04, 0x01 };

        private readonly TcpListener listener;
        private readonly byte status;
        private readonly SortedDictionary<int, byte[]> connections = new SortedDictionary<int, byte[]>();

        public NetPrinter(int port, byte status = 0x16)
        {
            this.status = status;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public int Port { get; }

        /// <summary>
        /// The bytes received, one entry per closed connection, in the order the connections were opened.
        /// </summary>
        public List<byte[]> Connections
        {
            get { lock (connections) { return connections.Values.ToList(); } }
        }

        /// <summary>
        /// Waits until the given number of connections have been closed by the sender.
        /// </summary>
        public List<byte[]> WaitFor(int count, int timeoutMs = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (Connections.Count < count && DateTime.Now < end)
            {
                Thread.Sleep(50);
            }
            return Connections;
        }

        private void Accept()
        {
            try
            {
                for (int index = 0; ; index++)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    int number = index;
                    new Thread(() => Receive(client, number)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Receive(TcpClient client, int number)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                MemoryStream data = new MemoryStream();
                byte[] buffer = new byte[4096];
                bool answered = false;
                try
                {
                    int read;
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        data.Write(buffer, 0, read);
                        if (!answered && data.ToArray().SequenceEqual(StatusQuery))
                        {
                            answered = true;
                            stream.Write(new[] { status }, 0, 1);
                        }
                    }
                }
                catch (IOException)
                {
                }
                lock (connections)
                {
                    connections.Add(number, data.ToArray());
                }
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }

        /// <summary>
        /// Index of a byte sequence in a buffer, or -1.
        /// </summary>
        public static int IndexOf(byte[] buffer, byte[] part)
        {
            for (int i = 0; i + part.Length <= buffer.Length; i++)
            {
                if (buffer.Skip(i).Take(part.Length).SequenceEqual(part))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// One item of a user-defined print template (_prn_user_rep_item_set), one item per line.
        /// </summary>
        public static void AddTemplateItem(string repName, int area, int sortNo, string itemName, int width)
        {
            TestDb.Execute(
                "INSERT INTO _prn_user_rep_item_set (prn_rep_name, prn_report_area_type, prn_item_sortno, org_id, sRepName, sItemName, sItemValue, iItemDigits, iItemValueType, iItemNamePrnYN, iPrnSortNo, iAreaSort, iItemWidth, iOverWidth, iAutoWordrap, iPrnFontNo, iSolid, iHeigtTimes, iWidthTimes, iPrnAlign) " +
                "VALUES (@RepName, @Area, @SortNo, @OrgID, @RepName, @ItemName, '', 2, 0, 0, @SortNo, @Area, @Width, 2, 1, 9, 0, 1, 1, 0)",
                new { RepName = repName, Area = area.ToString(), SortNo = sortNo, OrgID = GlobalData.SID, ItemName = itemName, Width = width });
        }
    }
}
