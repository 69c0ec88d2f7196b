/*
 * Runs a TCP server that receives files and text messages from clients. OpenServer binds a
 * listener on every IPv4 address and starts a background accept loop. That loop reads a
 * comma-separated header from each connection, acknowledges it, then streams the announced number
 * of bytes into a file under the UploadFile folder. AcceptSessionConnect gives each connection a
 * ReceiveData thread and registers it by remote endpoint in two dictionaries. ReceiveData gathers
 * UTF-8 chunks until "<EOF>", stores the text in Json, raises MyEvent, then replies with SendJson,
 * so a handler that sets SendJson chooses the reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Net.Sockets;
using System.Net;
using System.IO;
namespace ZalroDex.Ui.Utils
{
    public class FileSocektHelpers
    {
        /// <summary>
        /// Holds the last completed message, meaning the text before "&lt;EOF&gt;". It is cleared
        /// right after MyEvent returns, so a handler must read it inside the event.
        /// </summary>
        public string Json = string.Empty;
        /// <summary>
        /// Sent to the client after each completed message. It is read after MyEvent returns, so a
        /// handler may set it first.
        /// </summary>
        public string SendJson = string.Empty;
        public delegate void MyEventHandler(object sender, ZalroDex.Utils.MyEventArgs e);
        public event MyEventHandler MyEvent;

        /// <summary>
        /// Passes the given args through unchanged; ReceiveData calls this with null, so handlers
        /// must not rely on e.
        /// </summary>
        protected virtual void OnMyEvent(ZalroDex.Utils.MyEventArgs e)
        {
            if (this.MyEvent != null)
            {
                this.MyEvent(this, e);
            }
        }

        public Dictionary<string, MySession> dic_ClientSocket = new Dictionary<string, MySession>();
        private Dictionary<string, Thread> dic_TcpThreadList = new Dictionary<string, Thread>();
        /// <summary>
        /// Both accept loops keep running while this is true; OpenServer sets it before starting
        /// the loop.
        /// </summary>
        bool IsWork = true;
        /// <summary>
        /// Json is shared by every session thread, so ReceiveData takes this lock before reading or
        /// writing it.
        /// </summary>
        private readonly object m_JsonLock = new object();

        /// <summary>
        /// FileMode.Create throws if this folder does not exist; the upload loop then catches that
        /// exception and logs it.
        /// </summary>
        private string _BasicsPath = AppDomain.CurrentDomain.BaseDirectory + "UploadFile";


        /// <summary>
        /// Returns false if binding or setup throws, and true once the accept thread has started;
        /// up to 100 pending connections are queued.
        /// </summary>
        public bool OpenServer(int port)
        {
            try
            {
                IsWork = true;
                #region 开启Server
                Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                IPEndPoint endP = new IPEndPoint(IPAddress.Any, port);

                try
                {
                    s.Bind(endP);
                }
                catch (Exception exc)
                {
                    LogNet.NotesToFile("Bind异常" + exc.Message);
                    return false;
                }

                s.Listen(100);
                // The listening socket goes to the thread as its start argument.
                Thread acceptThread = new Thread(AcceptClientConnect);
                acceptThread.IsBackground = true;

                //把建立连接后的套接字放到线程中处理
                acceptThread.Start(s);
                #endregion
            }
            catch (Exception exc)
            {
                LogNet.NotesToFile("Openserver线程异常" + exc.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Serves connections one at a time on this single thread, so a long upload delays the next
        /// accept.
        /// </summary>
        private void AcceptClientConnect(object serverSocket)
        {
            while (IsWork)
            {
                try
                {
                    Socket server = (Socket)serverSocket;
                    if (server != null)
                    {
                        Socket clientSocket = server.Accept();
                        var keys = clientSocket.RemoteEndPoint.ToString();
                        LogNet.NotesToFile("本地IP" + keys);

                        ////=====》 获取数据
                        byte[] result = new byte[1024];
                        // The whole header must arrive in this one Receive of at most 1024 bytes,
                        // decoded with Encoding.Default.
                        int recelens = clientSocket.Receive(result);
                        LogNet.NotesToFile("本地IP" + keys + "接收数据" + Encoding.Default.GetString(result, 0, recelens));
                        // Example: "RFID文件,D:\v\ad.mp4,2048" gives FileName "ad.mp4" and size
                        // 2048. Path.GetFileName strips the client's folders, so the file always
                        // lands in _BasicsPath.
                        var resultInt = Encoding.Default.GetString(result, 0, recelens).Split(',');
                        // Headers with any other first field get no reply, and nothing more is
                        // read from that connection.
                        if (resultInt[0] == "RFID文件")
                        {
                            var FileName = Path.GetFileName(resultInt[1]);
                            var FileSizeLen = Convert.ToInt64(resultInt[2]);

                            // The client sends the raw file bytes only after this acknowledgement.
                            clientSocket.Send(Encoding.Default.GetBytes("继续"));

                            long loadFileSize = 0;

                            LogNet.NotesToFile($"开始接收广告视频{FileName}--");

                            //接收数据
                            using (FileStream fsWrite = new FileStream(Path.Combine(_BasicsPath, FileName), FileMode.Create, FileAccess.Write, FileShare.None))
                            {
                                // Stops once the declared size has been counted, or when Receive
                                // returns 0 because the peer closed.
                                while (loadFileSize < FileSizeLen)
                                {
                                    int available = clientSocket.Receive(result);
                                    if (available <= 0)
                                    {
                                        break;
                                    }
                                    fsWrite.Write(result, 0, available);
                                    fsWrite.Flush(); //清空缓存，把数据刷入硬盘中
                                    loadFileSize += available;

                                }
                            }
                            LogNet.NotesToFile("收取视频完毕");


                        }
                    }
                }
                catch (Exception exc)
                {
                    LogNet.NotesToFile("接收文件异常：" + exc.Message);
                }
                // Pauses 200 ms before accepting the next connection.
                Thread.Sleep(200);
            }
        }

        public void CloseServer()
        {
        }


        /// <summary>
        /// Dictionary.Add throws on a duplicate endpoint key; the catch logs it and the loop keeps
        /// accepting.
        /// </summary>
        private void AcceptSessionConnect(object serverSocket)
        {
            while (this.IsWork)
            {
                try
                {
                    Socket server = (Socket)serverSocket;

                    Socket clientSocket = server.Accept();
                    var keys = clientSocket.RemoteEndPoint.ToString();

                    MySession model = new MySession() { TcpSocket = clientSocket };
                    Thread thread = new Thread(this.ReceiveData);
                    thread.IsBackground = true;
                    // The thread is registered before it starts, so ReceiveData's cleanup can
                    // always find both entries.
                    this.dic_TcpThreadList.Add(keys, thread);

                    this.dic_ClientSocket.Add(keys, model);
                    thread.Start(model);
                }
                catch (Exception exc)
                {
                    LogNet.NotesToFile("打开监控线程失败，失败原因：" + exc.Message);
                }

                Thread.Sleep(200);
            }
        }

        private void ReceiveData(object obj)
        {
            Encoding encode = Encoding.GetEncoding("utf-8");
            MySession cs = obj as MySession;
            Socket socket = cs.TcpSocket;

            //缓存区要与服务器的匹配
            bool isWork = true;
            var Text = string.Empty;
            var endPoint = string.Empty;
            var Text2 = string.Empty;


            while (isWork)
            {
                try
                {
                    // Allocates a fresh 80 KB buffer for each read.
                    byte[] m_msgbuffer = new byte[1024 * 80];
                    int count = -1;
                    try
                    {
                        count = socket.Receive(m_msgbuffer);
                        // A zero-byte read means the peer closed; throwing sends it into the same
                        // cleanup path as a socket error.
                        if (count <= 0)
                        {
                            throw new SocketException((int)SocketError.ConnectionReset);
                        }
                    }
                    catch
                    {
                        isWork = false;
                        // RemoteEndPoint is read before Close, since the key has to match the one
                        // used at registration.
                        var key = socket.RemoteEndPoint.ToString();
                        this.dic_ClientSocket.Remove(key);
                        socket.Close();
                        this.dic_TcpThreadList.Remove(key);
                        cs = null;
                        socket = null;
                        return;
                    }
                    byte[] Datas = new byte[count];
                    Array.Copy(m_msgbuffer, Datas, count);
                    // Nests the shared Json lock outside the per-session buffer lock; every
                    // session takes them in this same order.
                    lock (m_JsonLock) lock (cs.m_Buffer)
                    {
                        Text = Encoding.UTF8.GetString(Datas, 0, Datas.Length);
                        if (!string.IsNullOrWhiteSpace(Text))
                        {
                            LogNet.NotesToFile("接收数据" + Text);

                            // "<EOFA>" resets all partial state and sends an acknowledgement;
                            // continue skips the 100 ms sleep.
                            if (Text.Contains("<EOFA>"))
                            {
                                try
                                {
                                    Text = string.Empty;
                                    Json = string.Empty;
                                    endPoint = string.Empty;
                                    Text2 = string.Empty;

                                    byte[] datas = Encoding.UTF8.GetBytes("收到了初始化命令".ToCharArray());
                                    socket.Send(datas);
                                }
                                catch (Exception exc)
                                {
                                    LogNet.NotesToFile("收到了初始化回复异常：" + exc.Message);
                                }
                                continue;
                            }



                            // Example: the chunks "{\"a\":" then "1}<EOF>" leave Text2 as
                            // "{\"a\":" and then Json as "{\"a\":1}". Text after the marker is
                            // dropped, and setting isWork ends this session's loop after the
                            // reply.
                            if (Text.Contains("<EOF>"))
                            {
                                Json = Text2 + Text.Substring(0, Text.IndexOf("<EOF>", StringComparison.Ordinal));
                                isWork = false;
                            }
                            else
                            {
                                Text2 += Text;
                            }
                            Text = string.Empty;
                            // A whitespace-only message raises no event and gets no reply.
                            if (!string.IsNullOrWhiteSpace(Json))
                            {
                                // The handler runs synchronously while both locks are held, so
                                // other sessions wait for it.
                                OnMyEvent(null);
                                try
                                {
                                    Json = string.Empty;
                                    Text2 = string.Empty;

                                    // Encodes the current SendJson as UTF-8 and sends it once per
                                    // completed message.
                                    byte[] datas = Encoding.UTF8.GetBytes(SendJson.ToCharArray());
                                    socket.Send(datas);
                                }
                                catch (Exception exc)
                                {
                                    LogNet.NotesToFile("收到命令回复异常：" + exc.Message);
                                }
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    LogNet.NotesToFile("处理数据异常:" + exc.Message);
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Looks up a session by its endpoint key; returns false if that session is not registered,
        /// otherwise hands the bytes to the session and returns true.
        /// </summary>
        public bool SendData(string _endPoint, byte[] _buf)
        {
            MySession socket = new MySession();
            if (dic_ClientSocket.TryGetValue(_endPoint, out socket))
            {
                socket.Send(_buf);
                return true;
            }
            return false;
        }
    }
}
