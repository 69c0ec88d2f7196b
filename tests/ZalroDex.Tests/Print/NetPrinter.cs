using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ZalroDex.Entity;
using ZalroDex.Service;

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
        /// One item of a user-defined print template, one item per line, saved as the template
        /// editor saves a ticked item (Setting.TemplateFields: DeletePrintItemSetInfo, then InsertPrintItemSetInfo).
        /// </summary>
        public static void AddTemplateItem(string repName, int area, int sortNo, string itemName, int width)
        {
            PrnItemSet item = new PrnItemSet { sRepName = repName, sMemo = itemName, sItemName = itemName, sItemValue = "", iItemDigits = 2, iItemValueType = 0, iItemNamePrnYN = 0, iPrnSortNo = sortNo, iAreaSort = area, iItemWidth = width, iOverWidth = 2, iAutoWordrap = 1, iPrnFontNo = 9, iSolid = 0, iHeigtTimes = 1, iWidthTimes = 1, iPrnAlign = 0, iPrnType = 0, iSumWidth = 32 };
            DbService.DeletePrintItemSetInfo(repName, itemName, area);
            DbService.InsertPrintItemSetInfo(item);
        }
    }
}
