/*
 * Pairs one TCP socket with a byte list that collects received data until a message can be taken
 * out. AddQueue appends incoming bytes, GetBuffer copies a slice out and drops everything up to
 * its end, and ClearQueue discards what is left.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;
namespace ZalroDex.Ui.Utils
{
    public class MySession
    {
        public Socket TcpSocket;
        public List<byte> m_Buffer = new List<byte>();
        public void Send(byte[] buf)
        {
            if (buf != null)
            {
                TcpSocket.Send(buf);
            }
        }

        public string GetIp()
        {
            IPEndPoint point = (IPEndPoint)TcpSocket.RemoteEndPoint;
            string aa = point.Address.ToString();
            return aa;
        }

        public void Close()
        {
            TcpSocket.Shutdown(SocketShutdown.Both);
        }

        /// <summary>
        /// Removes startIndex + size bytes from the front: startIndex 4 and size 10 return bytes
        /// 4–13, and the list then starts at old byte 14. It throws if fewer bytes are queued.
        /// </summary>
        public byte[] GetBuffer(int startIndex, int size)
        {
            byte[] buf = new byte[size];
            m_Buffer.CopyTo(startIndex, buf, 0, size);
            m_Buffer.RemoveRange(0, startIndex + size);
            return buf;
        }

        public void AddQueue(byte[] buffer)
        {
            m_Buffer.AddRange(buffer);
        }

        public void ClearQueue()
        {
            m_Buffer.Clear();
        }
    }
}
