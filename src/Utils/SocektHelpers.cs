/*
 * Runs a TCP server that accepts clients on one background thread and gives each connection its
 * own receive thread, which puts together a text message ending in a "Length:" trailer. Listen
 * registers each accepted socket in two dictionaries keyed by the remote endpoint string, guarded
 * by m_DicLock, and ReciveThread removes both entries when a receive fails or returns zero bytes.
 * Received chunks are appended until the trailer arrives; the body is then written to
 * system\info.dat under the application base folder and its length is checked against the
 * announced length. When the lengths agree within three, MyEvent is raised and SendJson is sent
 * back; otherwise "QUEUE:GET" is sent. OpenServer starts the server, and SendData writes to a
 * registered session by endpoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.Windows;

namespace ZalroDex.Utils
{
    /// <summary>
    /// Carries one integer to MyEvent handlers; the receive thread in this class raises MyEvent
    /// with null rather than an instance of this type.
    /// </summary>
    public class MyEventArgs : EventArgs
    {
        /// <summary>
        /// Set once in the constructor and read-only afterwards.
        /// </summary>
        public readonly int values;

        public MyEventArgs(int v)
        {
            values = v;
        }
    }

    public class SocektHelpers
    {
        public event MyEventHandler MyEvent;
        /// <summary>
        /// Invokes MyEvent only when a handler is attached, so raising it with no subscribers does
        /// nothing.
        /// </summary>
        protected virtual void OnMyEvent(MyEventArgs e)
        {
            if (MyEvent != null)
            {
                MyEvent(this, e);              
            }                                               
        }
        public delegate void MyEventHandler(object sender, MyEventArgs e);

        #region TcpListener服务端实现
        /// <summary>
        /// 字典【客户端连接端口，会话】
        /// </summary>
        public Dictionary<string, MySession> dic_ClientSocket = new Dictionary<string, MySession>();

        /// <summary>
        /// 用于存放服务接收到的命令
        /// </summary>
        public string Json = string.Empty;

        /// <summary>
        /// Reply sent to a client after a complete message passes the length check; it is sent as
        /// UTF-8 and is set by code outside this class.
        /// </summary>
        public string SendJson = string.Empty;
        /// <summary>
        /// Serializes message handling across all receive threads, because Json is a single field
        /// shared by every connection.
        /// </summary>
        private readonly object m_JsonLock = new object();

        /// <summary>
        /// 开启监听
        /// </summary>
        /// <param name="port">监听端口</param>
        public bool OpenServer(int port)
        {
            try
            {
                // Re-arms the Listen loop flag before its thread starts.
                _continue = true;
                Socket socketWatch = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // Address reuse lets Bind succeed on a port that still has connections in
                // TIME_WAIT.
                socketWatch.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);//允许地址重用
                IPEndPoint point = new IPEndPoint(IPAddress.Any, port);
                try
                {
                    // A bind failure is logged and reported as false without starting the accept
                    // thread.
                    socketWatch.Bind(point);//绑定端口号
                }
                catch (Exception ex)
                {
                    #region 记录日志
                    Diagnostics2.FileLogger.NotesToFile("绑定端口号时异常：" + ex.Message);
                    #endregion
                    return false;
                }
                // Up to 100 pending connections can wait in the OS queue before Accept takes them.
                socketWatch.Listen(100);//设定最多100个排队连接请求
                // The accept loop runs on a background thread so it does not keep the process
                // alive, and it gets the listening socket as its start argument.
                Thread th = new Thread(Listen);//监听客户端请求
                th.IsBackground = true;
                th.Start(socketWatch);
                return true;
            }
            catch (Exception err)
            {
                #region 记录日志
                Diagnostics2.FileLogger.NotesToFile("打开服务器异常：" + err.Message);
                #endregion
                return false;
            }
        }


        /// <summary>
        /// 关闭服务
        /// </summary>
        public void CloseServer()
        {
        }
        
        /// <summary>
        /// 服务是否在允许
        /// </summary>
        private bool _continue = true;

        /// <summary>
        /// 字典【客户端端口，监听线程】
        /// </summary>
        private Dictionary<string, Thread> dic_ListenSocket = new Dictionary<string, Thread>();
        /// <summary>
        /// Guards both dictionaries so their entries are added and removed together.
        /// </summary>
        private readonly object m_DicLock = new object();

        /// <summary>
        /// 监听客户端连接请求
        /// </summary>
        /// <param name="o"></param>
        private void Listen(object o)
        {
            // Accept blocks until a client connects, so the flag is only checked between
            // connections.
            while (_continue)
            {
                try
                {
                    // The listening socket arrives as the thread argument and is cast back on each
                    // pass.
                    Socket socketWatch = (Socket)o;

                    //接受连接，并返回新的套接字
                    Socket sokConnect = socketWatch.Accept();

                    // The "address:port" string is the key in both dictionaries; a duplicate key
                    // makes Add throw, and the catch below logs it.
                    string endPoint = sokConnect.RemoteEndPoint.ToString();
                    //客户端端口，用于线程的键
                    MySession sSocket = new MySession
                    {
                        TcpSocket = sokConnect,
                    };
                    //创建线程
                    Thread th = new Thread(new ParameterizedThreadStart(ReciveThread));
                    th.IsBackground = true;

                    //启动线程
                    lock (m_DicLock)
                    {
                        // Both entries are added under one lock so another thread never sees one
                        // without the other.
                        dic_ListenSocket.Add(endPoint, th);//启动监听线程
                        dic_ClientSocket.Add(endPoint, sSocket);//添加客户端连接记录
                    }
                    // The thread starts only after registration, so its cleanup on disconnect
                    // finds both entries.
                    th.Start(sSocket);//启动接收客户端信息
                }
                catch (Exception err)
                {
                    #region 记录日志
                    Diagnostics2.FileLogger.NotesToFile("监听客户端出现异常：" + err.Message);
                    #endregion
                }
                // Waits 200 ms after every accept or failure before accepting again.
                Thread.Sleep(200);//避免CPU负荷过大
            }
        }

        private void ReciveThread(object s)
        {
            Encoding code = Encoding.GetEncoding("UTF-8");
            MySession SocketInfo = s as MySession;
            Socket newClient = SocketInfo.TcpSocket;
            bool isRecive = true;
            // Per-connection state: jsonLength holds the number from the trailer and backJson
            // gathers chunks that arrived before it.
            int jsonLength = 0;
            string recStr = string.Empty;
            string tempJson = string.Empty;
            string backJson = string.Empty;
            while (isRecive)
            {
                try
                {
                    // Each Receive reads at most 80 KB, so a longer message spans several passes
                    // of this loop.
                    byte[] ReciveByte = new byte[1024 * 80];
                    int receivelength = -1;
                    try
                    {
                        receivelength = newClient.Receive(ReciveByte);
                        // Zero bytes means the peer closed the connection; throwing here sends it
                        // through the same cleanup path as a socket error.
                        if (receivelength <= 0)
                        {
                            throw new SocketException((int)SocketError.ConnectionReset);
                        }
                    }
                    catch
                    {
                        isRecive = false;
                        // The endpoint is read before Close so it matches the key used at
                        // registration.
                        string endPoint = newClient.RemoteEndPoint.ToString();//得到客户端端口
                        lock (m_DicLock)
                        {
                            dic_ClientSocket.Remove(endPoint);//删除客户端列表中对应的连接
                            newClient.Close();//关闭和客户端的连接，本线程随后返回
                            dic_ListenSocket.Remove(endPoint);//删除客户端的监听端倪
                        }
                        SocketInfo = null;
                        newClient = null;
                        return;
                    }
                    // Copies only the bytes actually received, so decoding ignores the unused end
                    // of the buffer.
                    byte[] b = new byte[receivelength];//create cache array For bag
                    Array.Copy(ReciveByte, b, receivelength);//Copy bag to cache array
                    // The shared Json lock is taken first and the session buffer second, so all
                    // threads take them in that order.
                    lock (m_JsonLock) lock (SocketInfo.m_Buffer)
                    {
                        // Each chunk is decoded on its own, so a multibyte UTF-8 character split
                        // across two reads decodes as replacement characters.
                        recStr = Encoding.UTF8.GetString(b, 0, b.Length);
                        if (!string.IsNullOrWhiteSpace(recStr))//如果没有数据则跳过此次处理
                        {
                            #region 记录日志
                            Diagnostics2.FileLogger.NotesToFile("数据：" + recStr);
                            #endregion
                            // "QUEUE:GET" anywhere in a chunk clears the pending text and echoes
                            // the token back to the client.
                            if (recStr.Contains("QUEUE:GET"))
                            {
                                try
                                {
                                    recStr = string.Empty;
                                    Json = string.Empty;
                                    tempJson = string.Empty;
                                    backJson = string.Empty;
                                    byte[] bb2 = System.Text.Encoding.UTF8.GetBytes("QUEUE:GET".ToCharArray());
                                    newClient.Send(bb2);
                                }
                                catch (Exception e1)
                                {
                                    #region 记录日志
                                    Diagnostics2.FileLogger.NotesToFile("异常：" + e1.Message);
                                    #endregion
                                }
                            }
                            else
                            {
                                if (recStr.Contains("Length:"))
                                {
                                    // 报文以 "Length:" 加报文长度（位数不定）结尾
                                    int trailer = recStr.LastIndexOf("Length:");
                                    Json = backJson + recStr.Substring(0, trailer);
                                    jsonLength = int.Parse(recStr.Substring(trailer + 7));

                                    // FileMode.Create overwrites the previous file, so it only
                                    // ever holds the latest message, encoded with the system
                                    // default encoding.
                                    byte[] fileBytes = System.Text.Encoding.Default.GetBytes(Json);
                                    System.IO.FileStream fileStream = new System.IO.FileStream(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\system\\" + "info.dat", System.IO.FileMode.Create);
                                    fileStream.Write(fileBytes, 0, fileBytes.Length);
                                    fileStream.Close();
                                    fileStream.Dispose();
                                    // Ends the loop after this pass, so this thread reads nothing
                                    // more from the connection.
                                    isRecive = false;
                                }
                                else
                                {
                                    // Without a trailer, the chunk is kept and prepended to the
                                    // text before the trailer once it arrives.
                                    backJson = backJson + recStr;
                                }
                                recStr = string.Empty;
                                //判断数据是否发送完整
                                if (!string.IsNullOrWhiteSpace(Json))
                                {
                                    // Compares the announced length with the character count of
                                    // Json: 120 against 118 passes, while 120 against 116 fails.
                                    if (Math.Abs(jsonLength - Json.Length) <= 3)//这么写是因为在E10中得到的jaon串长度
                                        //比C#中得到的长，应该是系统编码不一致导致的。所以用差值判断程序不够严谨
                                    {
                                        // Handlers run on this receive thread while both locks are
                                        // held, so other connections wait until they return.
                                        OnMyEvent(null);
                                        #region 向客户端发送打印成功的返回命令
                                        try
                                        {
                                            Json = string.Empty;
                                            backJson = string.Empty;
                                            // Pending text is cleared first, so later data starts
                                            // a new message.
                                            byte[] bb2 = System.Text.Encoding.UTF8.GetBytes(SendJson.ToCharArray());
                                            newClient.Send(bb2);
                                        }
                                        catch (Exception e1)
                                        {
                                            #region 记录日志
                                            Diagnostics2.FileLogger.NotesToFile("发送打印成功的返回命令异常：" + e1.Message);
                                            #endregion
                                        }
                                        #endregion
                                    }
                                    else
                                    {
                                        #region 记录日志
                                        // The log shows the byte count under the default encoding,
                                        // not the character count used in the comparison above.
                                        Diagnostics2.FileLogger.NotesToFile("乱码的长度是：" + jsonLength + "解码后长度是：" + System.Text.Encoding.Default.GetBytes(Json).Length + "数据：" + Json);
                                        #endregion
                                        #region 向客户端发送数据长度不对的返回命令
                                        try
                                        {
                                            Json = string.Empty;
                                            backJson = string.Empty;
                                            // On a length mismatch the client gets the same
                                            // "QUEUE:GET" token that resets a connection.
                                            byte[] bb2 = System.Text.Encoding.UTF8.GetBytes("QUEUE:GET".ToCharArray());
                                            newClient.Send(bb2);
                                        }
                                        catch (Exception e1)
                                        {
                                            #region 记录日志
                                            Diagnostics2.FileLogger.NotesToFile("发送数据长度不正常命令异常：" + e1.Message);
                                            #endregion
                                        }
                                        #endregion

                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ee)
                {
                    #region 记录日志
                    Diagnostics2.FileLogger.NotesToFile("接收数据异常：" + ee.Message);
                    #endregion
                }
                // Pauses 100 ms between reads, including after a logged failure.
                Thread.Sleep(100);//avoid dead circle
            }
        }

        /// <summary>
        /// 发送字符串
        /// </summary>
        /// <param name="_buf">要发送的字符串集合</param>
        public bool SendData(string _endPoint, byte[] _buf)
        {
            // The placeholder instance is replaced by TryGetValue, which sets null when the key is
            // absent.
            MySession socketInfo = new MySession();
            bool found;
            // Only the lookup is locked; the send below runs outside the lock.
            lock (m_DicLock) found = dic_ClientSocket.TryGetValue(_endPoint, out socketInfo);
            if (found)
            {
                // The endpoint must match the "address:port" key exactly; an unknown endpoint
                // returns false without sending.
                socketInfo.Send(_buf);
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

    }
}
