/*
 * Holds one TCP socket per connected peer, plus a byte list that collects received data. Callers
 * append chunks with AddQueue, then use GetBuffer to pull framed pieces out, which also drops the
 * consumed bytes from the front.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace ZalroDex.Utils
{
    public class MySession
    {
        /// <summary>
        /// TCPSocket
        /// </summary>
        public Socket TcpSocket;

        /// <summary>
        /// 接收缓存区
        /// </summary>
        public List<byte> m_Buffer = new List<byte>();

        #region 方法

        /// <summary>
        /// 发送字符串
        /// </summary>
        /// <param name="buf"></param>
        public void Send(byte[] buf)
        {
            if (buf != null)
                TcpSocket.Send(buf);
        }

        /// <summary>
        /// 获取终端IP
        /// </summary>
        /// <returns></returns>
        public string GetIp()
        {
            IPEndPoint your = (System.Net.IPEndPoint)TcpSocket.RemoteEndPoint;
            string ip = your.Address.ToString();
            return ip;
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Close()
        {
            // Shutdown stops sending and receiving, but the Socket object itself is not disposed
            // here.
            TcpSocket.Shutdown(SocketShutdown.Both);//可以关闭Socket的收发消息
        }

        /// <summary>
        /// 获取缓存数据
        /// </summary>
        /// <param name="startIndex"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public byte[] GetBuffer(int startIndex, int size)
        {
            byte[] buffer = new byte[size];
            m_Buffer.CopyTo(startIndex, buffer, 0, size);
            // Everything up to the end of the returned slice is removed, including any bytes
            // before startIndex. For example, with 10 buffered bytes, startIndex 2 and size 4,
            // bytes 2 to 5 are returned and the first 6 are dropped, leaving 4.
            m_Buffer.RemoveRange(0, (startIndex + size));
            return buffer;
        }

        public void AddQueue(byte[] buffer)
        {
            m_Buffer.AddRange(buffer);
        }

        public void ClearQueue()
        {
            m_Buffer.Clear();
        }
        #endregion

    }
}
