/*
 * Reads weights from several kinds of serial scales and publishes them to GlobalData.main.Weight
 * and to GlobalData.wfcRT. GetWeight picks one of two paths from the configured scale type. The
 * first is a half-second DispatcherTimer whose ticks call the native-DLL handlers
 * (GetWeightHandle_*), and each handler opens, reads and releases its port. The second is a
 * one-shot background thread that opens a shared SerialPort, writes the configured command and
 * leaves parsing to the DataReceived callback, which uses readWeight or readWeight_AA3051. Every
 * member is static, so device settings, partial-frame buffers and port-open flags are
 * process-wide. closePort stops the timer and releases the DLL ports it tracks.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Management;
using System.IO.Ports;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ZalroDex.Controls;
using Lierda.WPFHelper;
using Newtonsoft.Json;

namespace ZalroDex.Service
{
    /// <summary>
    /// Holds no instance state: the timer ticks, the background reader thread and serial
    /// DataReceived callbacks all read and write the same static fields below, so only one scale
    /// configuration is active at a time.
    /// </summary>
    public class ElectronicService
    {
        #region Others
        //创建端口
        [DllImport("PS1DLL.dll", EntryPoint = "CreateComm", CallingConvention = CallingConvention.StdCall)]
        public static extern void createPS1Comm();
        //关闭端口
        [DllImport("PS1DLL.dll", EntryPoint = "closeport", CallingConvention = CallingConvention.StdCall)]
        public static extern void closePS1Port();
        //销毁端口
        [DllImport("PS1DLL.dll", EntryPoint = "destoryComm", CallingConvention = CallingConvention.StdCall)]
        public static extern void destoryPS1Comm();
        //获取小屏一代重量
        [DllImport("PS1DLL.dll", EntryPoint = "GetWeight", CallingConvention = CallingConvention.StdCall)]
        public static extern string getPS1Weight();

        /// <summary>
        /// Used by GetWeightHandle_PS1XD instead of getPS1Weight; the returned text is split on ';'
        /// and its second field carries the weight.
        /// </summary>
        [DllImport("PS1DLL.dll", EntryPoint = "GetAllValue", CallingConvention = CallingConvention.StdCall)]
        public static extern string GetAllValue();
        //打开端口
        [DllImport("PS1DLL.dll", EntryPoint = "openport", CallingConvention = CallingConvention.StdCall)]
        public static extern bool openPS1Port(string iCom, int iBaud);
        #endregion
        //连接电子秤
        [DllImport("ZQEBSDK.dll", EntryPoint = "Connect", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern bool Connect_pc(string strPort, int nBaudrate);
        //断开电子秤
        [DllImport("ZQEBSDK.dll", EntryPoint = "Disconnect", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern bool Disconnect_pc();
        //校准首次置零
        [DllImport("ZQEBSDK.dll", EntryPoint = "SetNetWeight", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern bool SetNetWeight();
        //运行清零
        [DllImport("ZQEBSDK.dll", EntryPoint = "SetZero", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern bool SetZero();
        //获取重量
        [DllImport("ZQEBSDK.dll", EntryPoint = "GetWeight", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int ZQGetWeight(Boolean bIsAuto, byte[] pstrWeight);

        /// <summary>
        /// Takes a numeric port index rather than a port name; GetWeightHandle_RM5800 derives that
        /// index from the last character of the configured port name.
        /// </summary>
        [DllImport("pos_th_dll.dll", EntryPoint = "OpenADCom", CallingConvention = CallingConvention.StdCall)]
        public static extern Boolean OpenADCom(int port, int iBaud);

        /// <summary>
        /// Paired with ib_OpenComm_RM5800: called after every RM5800 read and from closePort while
        /// that flag is set.
        /// </summary>
        [DllImport("pos_th_dll.dll", EntryPoint = "CloseADCom", CallingConvention = CallingConvention.StdCall)]
        public static extern Boolean CloseADCom();

        /// <summary>
        /// GetWeightHandle_RM5800 treats only a return value of 240 as a successful read, then
        /// parses buf as a decimal.
        /// </summary>
        [DllImport("pos_th_dll.dll", EntryPoint = "read_standard", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int read_standard(ref string buf);

        /// <summary>
        /// Type, port and baud are copied from GlobalData.SysParainfo at the start of
        /// ReadWeightTask and on every timer tick. Every parser branches on DeviceType, so it must
        /// be set before any handler or DataReceived callback runs.
        /// </summary>
        private static string DeviceType = "";
        private static string DeviceCOM = @"COM1";
        private static int BaudRate = 2400;
        /// <summary>
        /// Built only while null, on the first serial read, and then reused. Port name, baud rate
        /// and receive threshold are therefore fixed by the first call, and later setting changes
        /// don't reach it.
        /// </summary>
        private static SerialPort Serial232 = null;
        public static DataTable dataTableReturn = new DataTable();

        //子窗口继续执行之前存储父窗口的重量
        private static string outbuf = "";
        /// <summary>
        /// Last weight accepted by myPort_DataReceived. A new reading equal to it marks the scale
        /// stable; a different reading replaces it and marks the scale unstable.
        /// </summary>
        private static decimal tempSaveWeight = 0M;
        //异步线程计时器
        public static System.Windows.Threading.DispatcherTimer CountDownTimmer=new System.Windows.Threading.DispatcherTimer();//计时器
        /// <summary>
        /// Accumulates the hex text of incoming bytes for readWeight_AA3051. It is cleared at 200
        /// characters and trimmed after each complete frame. outbuf plays the same role for
        /// readWeight's text protocols and is reset at the start of ReadWeightTask.
        /// </summary>
        private static string Temporarybuffer = "";
        private static string tSaveWeight = "";

        //记录端口打开状态
        //其中，小屏一代使用此变量
        public static Boolean ib_OpenComm_PS1XD = false;
        //赞衡U01使用此变量
        public static Boolean ib_OpenComm_ZCU01 = false;
        //广州锐玛使用此变量
        public static Boolean ib_OpenComm_RM5800 = false;

        #region 获取并处理手机的电子秤称重数值(PAD专用)
        #region 基本初始化
        public static void GetWeight()
        {
            // Three scale types are polled by the timer. Any other type goes to a single
            // background read, which for serial-port types only has to open the port once because
            // further readings arrive through DataReceived.
            if (GlobalData.SysParainfo.DigitalScaleType == "XD电子秤" || GlobalData.SysParainfo.DigitalScaleType == "赞衡W01" || GlobalData.SysParainfo.DigitalScaleType == "ZQ-W01")
            {
                LogHelper.NotesToFile2("称重任务触发");
                // Ticks run on the dispatcher thread that owns the timer and keep firing every 0.5
                // seconds until closePort stops it.
                CountDownTimmer.Tick += new EventHandler(CountDownTimmer_Tick);//注册事件，触发回调函数 Stopwatch_Tick
                CountDownTimmer.Interval = TimeSpan.FromSeconds(0.5);//设置计时器间隔为0.5S
                CountDownTimmer.Start();
            }
            else
            {
                LogHelper.NotesToFile2("小屏一代称重任务触发");
                // STA apartment and IsBackground are set before Start; as a background thread it
                // does not keep the process alive when the UI exits.
                Thread task11 = new Thread(ReadWeightTask);
                task11.SetApartmentState(ApartmentState.STA);
                task11.IsBackground = true;
                task11.Start();
            }
        }

        public static void CountDownTimmer_Tick(object sender, EventArgs e)
        {
            // Only these three types are dispatched on a tick. For any other configured type a
            // tick does nothing.
            if (GlobalData.SysParainfo.DigitalScaleType == "XD电子秤" || GlobalData.SysParainfo.DigitalScaleType == "RM5800" || GlobalData.SysParainfo.DigitalScaleType == "ZQ-W01")
            {
                DeviceType = GlobalData.SysParainfo.DigitalScaleType;
                DeviceCOM = GlobalData.SysParainfo.DigitalScalePort;
                // Int32.Parse throws on a non-numeric baud setting, and nothing in this handler
                // catches it.
                BaudRate = Int32.Parse(GlobalData.SysParainfo.DigitalScaleBaudRate);
                if (DeviceType == "XD电子秤")
                {
                    // The type checks are independent ifs rather than else-ifs, but DeviceType can
                    // equal only one literal, so at most one handler runs per tick.
                    GetWeightHandle_PS1XD();
                }
                if (DeviceType == "RM5800")
                {
                    GetWeightHandle_RM5800();
                }
                if (DeviceType == "ZQ-W01")
                {
                    GetWeightHandle_ZCU01();
                }
            }
        }
        #endregion
        /// <summary>
        /// Sets up continuous reading for port-based scales. It loads settings and clears outbuf so
        /// a stale partial frame can't merge with new data. It sends the configured command, then
        /// attaches myPort_DataReceived, which does all further parsing on the serial port's event
        /// thread.
        /// </summary>
        private static void ReadWeightTask()
        {
            try
            {
                DeviceType = GlobalData.SysParainfo.DigitalScaleType;
                DeviceCOM = GlobalData.SysParainfo.DigitalScalePort;
                BaudRate = Int32.Parse(GlobalData.SysParainfo.DigitalScaleBaudRate);
                outbuf = "";
                // A port setting of "none", in any letter case, turns reading off entirely.
                if ("none".Equals(DeviceCOM.ToLower()))
                {
                    return;
                }
                if (DeviceType == "XD电子秤") //小屏一代
                {
                    // DLL-based types are read once, synchronously, on this thread; repeated
                    // readings for them come only from the timer path.
                    GetWeightHandle_PS1XD();
                    return;
                }
                if (DeviceType == "ZQ-W01")//赞衡W01
                {
                    GetWeightHandle_ZCU01();
                    return;
                }
                if (DeviceType == "RM5800")
                {
                    GetWeightHandle_RM5800();
                    return;
                }
                //注意，赞恒U01电子秤取重过程必须顺序执行，否则就顺序错乱
                //从电子秤蓝牙小盒子中获取重量值   20190218
                if (Serial232 == null)
                {
                    LogHelper.NotesToFile2("设备Type=" + DeviceType + ", 端口=" + DeviceCOM + ", 波特率=" + BaudRate.ToString());
                    // Uses 8 data bits and no parity. Stop bits, handshake and timeouts keep the
                    // SerialPort defaults.
                    Serial232 = new SerialPort(DeviceCOM, BaudRate, Parity.None, 8);
                    #region 注入
                    // ReceivedBytesThreshold is the byte count that must arrive before
                    // DataReceived fires. Only these two types raise it from the default of one,
                    // so their handler sees fuller frames.
                    switch (DeviceType)
                    {
                        case "AA3051":
                            Serial232.ReceivedBytesThreshold = 22;
                            break;
                        case "17XK1800":
                            Serial232.ReceivedBytesThreshold = 16;
                            break;
                    }
                    #endregion
                }
                // Open throws if the port doesn't exist or is held by another program; the catch
                // below only logs that.
                if (!Serial232.IsOpen) { Serial232.Open(); }  //开启端口
                if (Serial232.IsOpen)
                {
                    LogHelper.NotesToFile2("串口已经开启，开始读秤");
                    string t_pstrCMD = GlobalData.SysParainfo.DigitalScaleCmd;
                    // Segments before each '|' are written unchanged as preamble. For example,
                    // "A|B|C" writes "A", then "B", and "C" goes through GetBalCMD. Because the
                    // loop needs inx > 0, a leading '|' stops it at once and the whole text, bar
                    // included, reaches GetBalCMD.
                    int inx = t_pstrCMD.IndexOf(@"|");
                    while (inx > 0)
                    {
                        string cs = t_pstrCMD.Substring(0, inx);
                        Serial232.Write(cs);
                        LogHelper.NotesToFile2("执行读秤命令之前先发送指令指令：" + cs);
                        t_pstrCMD = t_pstrCMD.Substring(inx + 1);
                        inx = t_pstrCMD.IndexOf(@"|");
                    }
                    // The final command is written before the DataReceived handler is attached.
                    t_pstrCMD = GetBalCMD(t_pstrCMD);
                    Serial232.Write(t_pstrCMD);
                    LogHelper.NotesToFile2("开始执行命令：" + t_pstrCMD);

                    //载入数据处理程序
                    Serial232.DataReceived += new SerialDataReceivedEventHandler(myPort_DataReceived);
                }
                else
                {
                    LogHelper.NotesToFile2("执行完毕，但串口没有开启");
                }
            }
            catch (Exception ex)
            {
                // Any failure in open, write or setup is only logged. The thread then ends, and
                // the cause is visible only in the log.
                LogHelper.NotesToFile2("捕获异常:" + ex.Message);
            }
        }
        //传入命令
        public static string GetBalCMD(string cmd)
        {
            // Returns the caller's command unchanged unless DeviceType is one of three types. For
            // those, a fixed character sequence replaces it whatever was passed in.
            string t_pstrCMD = cmd;
            if ("AA3051" == DeviceType || "ZQ-W01" == DeviceType)
            {
                t_pstrCMD = new string(new char[] { (char)(0x04), (char)(0x02), (char)(0x31), (char)(0x30), (char)(0x03) });
            }
            if ("17XK1800" == DeviceType)
            {
                t_pstrCMD = new string(new char[] { (char)(0x02), (char)(0x31), (char)(0x30), (char)(0x03), (char)(0x0D), (char)(0x0A) });
            }
            return t_pstrCMD;
        }

        //获取分隔符
        private static string GetBalSeparator()
        {
            if (DeviceType == "AA3051")
            {
                return "\u0003";
            }
            return "\r\n";
        }

        //接收电子秤数据, 便于处理
        private static void myPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // Sized to BytesToRead when the event fires. Bytes that arrive later wait for the
                // next DataReceived event.
                Byte[] ReceivedData = new Byte[Serial232.BytesToRead];
                String ValueTextBox = "";
                String temp全数据 = "";
                string strsep = GetBalSeparator();
                //20191008 将AA3051电子称的数据接收方式改为byte接收方式
                if (DeviceType == "AA3051" || DeviceType == "DMU-A15" || DeviceType == "XD电子秤" || DeviceType == "鸿星尔克-蓝牙盒子" || DeviceType == "ZQ-W01" || DeviceType == "雅西-蓝牙盒子" || DeviceType == "元早-蓝牙盒子")
                {
                    // Reads exactly the counted bytes and decodes them with Encoding.Default. The
                    // raw bytes stay in ReceivedData for the hex dump below.
                    Serial232.Read(ReceivedData, 0, ReceivedData.Length);//读取的数据长度根据协议规定
                    ValueTextBox = System.Text.Encoding.Default.GetString(ReceivedData);
                }
                else
                {
                    // Keeps only the first non-empty piece before the separator and drops the rest
                    // of that read. If only separators arrived, indexing [0] throws and the catch
                    // below handles it.
                    ValueTextBox = Serial232.ReadExisting().Split(new string[] { strsep }, StringSplitOptions.RemoveEmptyEntries)[0];
                }
                if (DeviceType == "17XK1800")
                {
                    // For this type an empty read ends processing with no weight update.
                    if (ReceivedData.Count() < 1) { return; }
                }
                else
                {
                    // Leading spaces are removed because several parsers index fixed positions
                    // from the start of the text.
                    ValueTextBox = ValueTextBox.TrimStart(new char[] { ' ' });//为什么开头会进来一个空格
                }
                foreach (byte bb in ReceivedData)
                {
                    // Each byte becomes two uppercase hex digits, so bytes 0x12 0xAB give "12AB".
                    // readWeight_AA3051 parses this text rather than the decoded characters.
                    temp全数据 = temp全数据 + bb.ToString("X2");
                }

                LogHelper.NotesToFile2("串口类：" + ValueTextBox + @" | 字节流：" + temp全数据);
                decimal strWeight = 0;
                int itemp = 0;
                // Both parsers return 1 when strWeight should be published and 0 while a frame is
                // still incomplete or was rejected.
                if (DeviceType == "AA3051")
                {
                    itemp = readWeight_AA3051(temp全数据, out strWeight);
                }
                else
                {
                    itemp = readWeight(ValueTextBox, out strWeight);
                }
                // Only an accepted reading touches the display, so partial frames leave the last
                // weight showing.
                if (itemp > 0)
                {
                    // SetWeightRetioValue then overwrites this with the unit-scaled value and also
                    // updates wfcRT.
                    GlobalData.main.Weight = strWeight;
                    // 20190911 新增设定
                    //主称采重比例的设置，在重量数据显示及返回重量值时一起显示及返回
                    SetWeightRetioValue(strWeight);

                    if (DeviceType == "AA3051")
                    {
                        // This type is marked stable on every accepted frame without the repeat
                        // comparison.
                        SetWeightStableStatus(1);//强制返回稳定状态
                    }
                    else if (strWeight == tempSaveWeight)
                    {
                        // Two consecutive equal readings count as stable. For example, 1.25 then
                        // 1.25 is stable on the second reading. 1.25 then 1.26 is unstable, and
                        // 1.26 becomes the new reference.
                        SetWeightStableStatus(1);//设置重量稳定状态
                    }
                    else
                    {
                        tempSaveWeight = strWeight;//保存最近一次获取的重量
                        SetWeightStableStatus(0);//设置重量不稳定状态
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile2("称重端口异常ex:" + ex.Message);
                // Pending input and output are discarded so the next event starts on fresh bytes.
                // Partial frames already held in outbuf or Temporarybuffer are kept.
                if (Serial232.IsOpen)
                {
                    Serial232.DiscardInBuffer();   //丢弃接收缓冲区数据
                    Serial232.DiscardOutBuffer();  //丢弃发送缓冲区数据
                }
            }
        }

        #region 设置毛重
        /// <summary>
        /// 设置毛重
        /// 20190911 新增设定 
        /// 设置毛重的比例系数
        /// 按比例设置毛重
        /// </summary>
        /// <param name="strWeight"></param>
        private static void SetWeightRetioValue(decimal strWeight)
        {
            //kg  g  斤
            //本质上统一使用kg，通过比例进行计算
            if (GlobalData.SysParainfo.DigitalScaleWeightUnit == "g")
            {
                // The scale value is treated as kilograms here, so 1.25 is shown as 1250 under
                // unit "g".
                GlobalData.main.Weight = strWeight * 1000;
            }
            else if (GlobalData.SysParainfo.DigitalScaleWeightUnit == "t")
            {
                // Unit "t" multiplies by two. Any other unit, including "kg" or an empty setting,
                // passes the value through unchanged.
                GlobalData.main.Weight = strWeight * 2;
            }
            else
            {
                GlobalData.main.Weight = strWeight;
            }

            // wfcRT always receives the unscaled value, for example 1.25 while main.Weight holds
            // 1250. The update is skipped while wfcRT is null.
            if (GlobalData.wfcRT != null)
            {
                //更新公斤数值
                GlobalData.wfcRT.SetWeight(strWeight);
            }
        }
        #endregion

        #region 设置重量稳定的状态
        /// <summary>
        /// 设置重量稳定的状态
        /// </summary>
        /// <param name="status">1 表示稳定，0 表示不稳定</param>
        private static void SetWeightStableStatus(int status)
        {
            // Only 1 and 0 change the status text; any other value leaves wfcRT as it was.
            switch (status)
            {
                //稳定的
                case 1:
                    if (GlobalData.wfcRT != null)
                    {
                        GlobalData.wfcRT.ElcStatus = "稳定";
                    }
                    break;
                //不稳定的
                case 0:
                    if (GlobalData.wfcRT != null)
                    {
                        GlobalData.wfcRT.ElcStatus = "不稳定";
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion

        //读取重量
        private static int readWeight(string buf, out decimal weight)
        {
            // Parses one chunk for the current DeviceType. It returns 1 when weight holds a value
            // to publish and 0 otherwise. Most framed cases keep text across calls in outbuf: they
            // append chunks until the frame markers appear, then parse and clear. Results
            // therefore depend on the order of DataReceived events. An exception from Substring on
            // a short chunk propagates to myPort_DataReceived's catch.
            var strbuf = "";
            decimal weightTemp = 0;
            bool readed = false;
            int j = 0;
            int m;
            int n;
            weight = 0;//正确的重量值 
            // Control characters used as frame start and end markers by several protocols below.
            char c1 = (char)('\u0001');//协议系统设置标识作为开头
            char c2 = (char)('\u0002');
            char c3 = (char)('\u0003');//协议系统设置标识作为结尾
            char c4 = (char)('\u0004');
            char newLine = '\n';//换行
            char returnLine = '\r';//回车
            // Empty or whitespace input returns 0 for every type except DMU-A15. That type has no
            // case below, so it reaches default and also returns 0.
            if (DeviceType != "DMU-A15")
            {
                if (string.IsNullOrWhiteSpace(buf))
                {
                    return j;
                }
            }
            LogHelper.NotesToFile2(DeviceType + " 解析重量");
            switch (DeviceType)
            {
                case "ScaleType01":
                    // The point is kept and exactly three digits after it are taken, then leading
                    // zeros are stripped. For example, "0012.3456" gives "0012.345" and then
                    // 12.345. At least three characters must follow the point, or Substring
                    // throws.
                    m = buf.IndexOf(".");
                    if (m >= 0)
                    {
                        buf = buf.Substring(0, m) + "." + buf.Substring(m + 1, 3);
                        LogHelper.NotesToFile2("截取后的数据：" + buf);
                        //去掉开头的0
                        while (buf.Substring(0, 1) == "0")
                        {
                            // Stops stripping when the next character is the point, so "0.500"
                            // keeps its single leading zero and parses as 0.5.
                            if (buf.Substring(1, 1) == ".")
                            {
                                break;
                            }
                            buf = buf.Substring(1);
                        }
                        strbuf = buf;
                        LogHelper.NotesToFile2("解析的重量：" + strbuf);
                        if (decimal.TryParse(strbuf, out weightTemp))
                        {
                            weight = weightTemp;
                            j = 1;
                        }
                    }
                    break;
                case "4022255":
                case "ScaleType02":
                    // outbuf is discarded once it reaches 50 characters, so a stream that never
                    // shows both markers can't grow without limit. A frame is parsed only from
                    // earlier chunks already held in outbuf; the chunk passed on the parsing call
                    // is not appended.
                    readed = false;
                    if (!(outbuf.Length < 50))
                    {
                        outbuf = "";
                    }
                    else
                    {
                        m = outbuf.IndexOf(c1.ToString() + c2);
                        n = outbuf.IndexOf(c3.ToString() + c4);
                        if ((m >= 0) && (n >= 0))
                        {
                            // Needs six characters starting four past the start marker, for
                            // example "001250" parsing to 1250. Otherwise the chunk is appended
                            // and parsing waits.
                            if ((outbuf.Length - m - 4) >= 6)
                            {
                                strbuf = outbuf.Substring(m + 4, 6);
                                // "GS" may appear anywhere in outbuf. Without it the value is
                                // parsed but discarded, and outbuf is cleared either way.
                                if (outbuf.IndexOf("GS") >= 0)
                                {
                                    readed = true;
                                }
                                else
                                {
                                    readed = false;
                                }
                                LogHelper.NotesToFile2("截取的重量：" + strbuf);
                                if (decimal.TryParse(strbuf, out weightTemp))
                                {
                                    if (readed == true)
                                    {
                                        weight = weightTemp;
                                        j = 1;
                                        outbuf = "";
                                    }
                                    else
                                    {
                                        outbuf = "";
                                    }
                                }
                                else
                                {
                                    outbuf = "";
                                }
                            }
                            else
                            {
                                outbuf = outbuf + buf;
                            }
                        }
                        else
                        {
                            outbuf = outbuf + buf;
                        }
                    }
                    break;
                case "ECF200E":
                    // Parses outbuf, which holds the chunk from the previous call, from index 4 up
                    // to its first '\r'. For example, "ABCD12.34\r" gives "12.34". The current
                    // chunk then replaces outbuf for the next call.
                    if (outbuf.IndexOf(returnLine) > 0)
                    {
                        strbuf = outbuf.Substring(4, outbuf.IndexOf(returnLine) - 4);
                        LogHelper.NotesToFile2("截取的重量：" + strbuf);
                        if (decimal.TryParse(strbuf, out weightTemp))
                        {
                            weight = weightTemp;
                            j = 1;
                        }
                    }
                    outbuf = buf;
                    break;
                // Inserts a point before the last three digits, so "12345" becomes "12.345". That
                // is published as is under unit "g" and divided by 1000 to 0.012345 otherwise. The
                // chunk needs at least three characters.
                case "EJ200":
                    //直接读数
                    strbuf = buf.Substring(0, buf.Length - 3) + "." + buf.Substring(buf.Length - 3);
                    LogHelper.NotesToFile2("截取的重量：" + strbuf);
                    if (decimal.TryParse(strbuf, out weightTemp))
                    {
                        if (GlobalData.SysParainfo.DigitalScaleWeightUnit == "g")
                        {
                            weight = weightTemp;
                        }
                        else
                        {
                            //天平默认的单位是克（G）
                            weight = weightTemp / new decimal(1000);
                        }
                        j = 1;
                    }
                    break;
                case "JP4KB":
                    // Resets outbuf at 50 characters, like the other framed cases.
                    if (!(outbuf.Length < 50))
                    {
                        outbuf = "";
                    }
                    else
                    {
                        //按协议取得的标识符
                        m = outbuf.IndexOf(c1 + " " + c2);
                        if (m >= 0)
                        {
                            if ((outbuf.Length - m - 1) >= 7)
                            {
                                strbuf = outbuf.Substring(m, 7);
                                LogHelper.NotesToFile2("截取的重量：" + strbuf);
                                if (decimal.TryParse(strbuf, out weightTemp))
                                {
                                    weight = weightTemp / new decimal(1000);
                                    j = 1;
                                    outbuf = "";
                                }
                                else
                                {
                                    weight = 0;
                                    j = 1;
                                    outbuf = "";
                                }
                            }
                            else
                            {
                                outbuf = outbuf + buf;
                            }
                        }
                        else
                        {
                            // IndexOf <= 0 is true both when "MODE" is absent and when the chunk
                            // starts with it. In either case "MODE" is added before the chunk is
                            // kept.
                            if (buf.IndexOf("MODE") <= 0)
                            {
                                buf = buf + "MODE";
                            }
                            outbuf = outbuf + buf;
                        }
                    }
                    break;
                // Takes five characters after the first ':' and divides by 1000, so ":01250" gives
                // 1.25. With fewer than five characters after it, the chunk is appended and
                // parsing waits.
                case "CTT-ES":
                    if (!(outbuf.Length < 50))
                    {
                        outbuf = "";
                    }
                    else
                    {
                        //按协议取得的标识符
                        m = outbuf.IndexOf(":");
                        if (!(m < 0))
                        {
                            if ((outbuf.Length - m - 1) >= 5)
                            {
                                strbuf = outbuf.Substring(m + 1, 5);
                                if (decimal.TryParse(strbuf, out weightTemp))
                                {
                                    weight = weightTemp / new decimal(1000);
                                    j = 1;
                                    outbuf = "";
                                }
                                else
                                {
                                    outbuf = "";
                                }
                            }
                            else
                            {
                                outbuf = outbuf + buf;
                            }
                        }
                        else
                        {
                            // The same absent-or-leading "MODE" rule applies here, with "MODE 01"
                            // appended.
                            if (buf.IndexOf("MODE") <= 0)
                            {
                                buf = buf + "MODE 01";
                            }
                            outbuf = outbuf + buf;
                        }
                    }
                    break;
                // Takes five characters after the first "ST" and divides by 100, so "ST01250"
                // gives 12.5.
                case "LQ-ES":
                    if (!(outbuf.Length < 50))
                    {
                        outbuf = "";
                    }
                    else
                    {
                        //按协议取得的标识符
                        m = outbuf.IndexOf("ST");
                        if (!(m < 0))
                        {
                            if ((outbuf.Length - m - 2) >= 5)
                            {
                                strbuf = outbuf.Substring(m + 2, 5);
                                if (decimal.TryParse(strbuf, out weightTemp))
                                {
                                    weight = weightTemp / new decimal(100);
                                    j = 1;
                                    outbuf = "";
                                }
                                else
                                {
                                    outbuf = "";
                                }
                            }
                            else
                            {
                                outbuf = outbuf + buf;
                            }
                        }
                        else
                        {
                            if (buf.IndexOf("MODE") <= 0)
                            {
                                buf = buf + "MODE 01";
                            }
                            outbuf = outbuf + buf;
                        }
                    }
                    break;
                case "ScaleType03":
                    // The digits arrive reversed. For example, "=005.210" takes "005.210",
                    // reverses it to "012.500" and prefixes the character at index 7 ('0'), giving
                    // "0012.500", which is 12.5. The chunk needs at least eight characters.
                    m = buf.IndexOf("=");
                    if (m >= 0)
                    {
                        //重量数字是倒序发送的
                        char[] weightChars = buf.Substring(1, 7).Trim().ToCharArray();
                        Array.Reverse(weightChars);
                        strbuf = new string(weightChars);
                        strbuf = buf.Substring(7, 1) + strbuf;
                        LogHelper.NotesToFile2("截取的重量：" + strbuf);
                        if (decimal.TryParse(strbuf, out weightTemp))
                        {
                            weight = weightTemp;
                            j = 1;
                        }
                    }
                    break;
                case "ScaleType04":
                    // Eight characters after '=' are reversed and the first becomes the sign. For
                    // example, "=005.210-" reverses to "-012.500", which gives -12.5. Anything
                    // other than '-' in that position is treated as positive.
                    m = buf.IndexOf("=");
                    if (m >= 0)
                    {
                        strbuf = buf.Substring(m + 1, 8);
                        char[] weightChars = strbuf.ToCharArray();
                        Array.Reverse(weightChars);
                        strbuf = new string(weightChars);
                        LogHelper.NotesToFile2("截取的重量：" + strbuf);
                        //第一位是符号位
                        decimal sign = decimal.One;
                        if (strbuf.Substring(0, 1) == "-")
                        {
                            sign = decimal.MinusOne;
                        }
                        strbuf = strbuf.Substring(1);
                        if (decimal.TryParse(strbuf, out weightTemp))
                        {
                            weight = weightTemp * sign;
                            j = 1;
                        }
                    }
                    outbuf = buf;
                    break;
                case "ScaleType05":
                    // The marker is LF followed by CR, in that order. Six characters after it are
                    // parsed, so "\n\r001250" gives 1250. Under unit "g" that becomes 1.25 after
                    // dividing by 1000 and rounding to three places.
                    if (buf.IndexOf(newLine.ToString() + returnLine) >= 0)
                    {
                        outbuf = outbuf + buf;
                        m = outbuf.IndexOf(newLine.ToString() + returnLine);
                        strbuf = outbuf.Substring(m + 2, 6);
                        LogHelper.NotesToFile2("截取的重量：" + strbuf);
                        if (decimal.TryParse(strbuf, out weightTemp))
                        {
                            if (GlobalData.SysParainfo.DigitalScaleWeightUnit == "g")
                            {
                                weightTemp = Math.Round(weightTemp / 1000, 3);
                            }
                            weight = weightTemp;
                            j = 1;
                            outbuf = "";
                        }
                    }
                    else
                    {
                        outbuf = outbuf + buf;
                    }
                    break;
                case "ScaleType06":
                    // Once a chunk contains LF CR, the first four characters of the accumulated
                    // text are parsed. For example, "1250..." gives 1250, or 1.25 under unit "g".
                    if (buf.IndexOf(newLine.ToString() + returnLine) >= 0)
                    {
                        outbuf = outbuf + buf;
                        strbuf = outbuf.Substring(0, 4);
                        LogHelper.NotesToFile2("截取的重量：" + strbuf);
                        if (decimal.TryParse(strbuf, out weightTemp))
                        {
                            if (GlobalData.SysParainfo.DigitalScaleWeightUnit == "g")
                            {
                                weightTemp = Math.Round(weightTemp / 1000, 3);
                            }
                            weight = weightTemp;
                            j = 1;
                            outbuf = "";
                        }
                    }
                    else
                    {
                        outbuf = outbuf + buf;
                    }
                    break;
                case "ScaleType07":
                    // Drops the first character and the point and joins the digits around it. For
                    // example, "+012.345" gives "012" + "345", which is 12345. A point at index 0
                    // is not accepted.
                    m = buf.IndexOf(".");
                    if (m > 0)
                    {
                        strbuf = buf.Substring(1, m - 1);
                        strbuf += buf.Substring(m + 1, 3);
                        LogHelper.NotesToFile2("截取的重量：" + strbuf);
                        if (decimal.TryParse(strbuf, out weightTemp))
                        {
                            weight = weightTemp;
                            j = 1;
                        }
                    }
                    break;
                case "ScaleType08":
                    // Net frames are accepted when no gross marker is present. Eight characters
                    // starting six after the marker are taken, so "ST,GS,+0012.34" gives
                    // "+0012.34", which is 12.34. At least fourteen characters must follow the
                    // marker.
                    m = buf.IndexOf("ST,GS");
                    if (m < 0)
                    {
                        m = buf.IndexOf("ST,NT");
                    }
                    if (m >= 0)
                    {
                        strbuf = buf.Substring(m);
                        if (!string.IsNullOrWhiteSpace(strbuf))
                        {
                            strbuf = strbuf.Substring(6, 8);
                            LogHelper.NotesToFile2("截取的重量：" + strbuf);
                            if (strbuf.Length == 8 && decimal.TryParse(strbuf, out weightTemp))
                            {
                                weight = weightTemp;
                                j = 1;
                            }
                        }
                    }
                    break;
                case "ScaleType09":
                    m = buf.IndexOf(c2.ToString());
                    if (m >= 0 && buf.IndexOf(c3.ToString()) >= 0)
                    {
                        strbuf = buf.Substring(m + 1);
                        string[] parts = strbuf.Split(new char[] { ',' });
                        if (parts.Length != 0)
                        {
                            strbuf = parts[0];
                            LogHelper.NotesToFile2("截取的重量：" + strbuf);
                            if (decimal.TryParse(strbuf, out weightTemp))
                            {
                                weight = weightTemp;
                                j = 1;
                                outbuf = "";
                            }
                        }
                    }
                    break;
                case "ScaleType10":
                    m = buf.IndexOf(c3.ToString());
                    if (m >= 0)
                    {
                        outbuf = outbuf + buf;
                        strbuf = outbuf.Substring(6, 5);
                        LogHelper.NotesToFile2("截取的重量：" + strbuf);
                        if (decimal.TryParse(strbuf, out weightTemp))
                        {
                            weight = weightTemp / new decimal(1000);
                            j = 1;
                        }
                        outbuf = buf.Substring(m + 1);
                    }
                    else
                    {
                        outbuf = outbuf + buf;
                    }
                    break;
                case "ScaleType11":
                    m = buf.IndexOf(c3.ToString());
                    if (m >= 0)
                    {
                        outbuf = outbuf + buf;
                        if (buf.Substring(4, 1) == "0")
                        {
                            strbuf = outbuf.Substring(6, 5);
                            LogHelper.NotesToFile2("截取的重量：" + strbuf);
                            if (decimal.TryParse(strbuf, out weightTemp))
                            {
                                weight = weightTemp;
                                j = 1;
                            }
                        }
                        outbuf = buf.Substring(m + 1);
                    }
                    else
                    {
                        outbuf = outbuf + buf;
                    }
                    break;
                case "ScaleType12":
                    // Parses only text gathered by earlier calls, which must contain CR LF, be at
                    // least 18 characters and carry a gross or net marker. For example,
                    // "ST,GS,+0012.34kg\r\n" gives "+0012.34", which is 12.34. The chunk passed on
                    // this call is not appended, and outbuf is cleared whether or not a weight
                    // came out.
                    if (outbuf.IndexOf(returnLine.ToString() + newLine) >= 0 && outbuf.Length >= 18)
                    {
                        m = outbuf.IndexOf("ST,GS");
                        if (m < 0)
                        {
                            m = outbuf.IndexOf("ST,NT");
                        }
                        if (m >= 0)
                        {
                            readed = true;
                        }
                        else
                        {
                            readed = false;
                        }
                        if (readed)
                        {
                            strbuf = outbuf.Substring(0, 16);
                            if (!string.IsNullOrWhiteSpace(strbuf))
                            {
                                strbuf = strbuf.Substring(6, 8);
                                if (strbuf.Length == 8 && decimal.TryParse(strbuf, out weightTemp))
                                {
                                    weight = weightTemp;
                                    j = 1;
                                    LogHelper.NotesToFile2("最终获取的重量：" + weight.ToString());
                                }
                            }
                        }
                        outbuf = "";
                    }
                    else
                    {
                        outbuf = outbuf + buf;
                    }
                    break;
                default:
                    // Types with no case here return 0, so myPort_DataReceived publishes nothing
                    // for them.
                    j = 0;
                    break;
            }
            return j;
        }

        #region 赞衡ZQUO1获取重量
        //赞衡--端口
        public static void GetWeightHandle_ZCU01()
        {
            // Connects at a fixed 9600 baud regardless of BaudRate, reads one value and publishes
            // it. The finally block disconnects and clears the flag after every read, so each
            // timer tick reconnects.
            if (!ib_OpenComm_ZCU01)
            {
                //打开端口
                ib_OpenComm_ZCU01 = ElectronicService.Connect_pc(DeviceCOM, 9600);
            }
            if (ib_OpenComm_ZCU01)
            {
                try
                {
                    LogHelper.NotesToFile2("GetWeightHandle_ZCU01 读取电子秤");
                    byte[] strWeight;
                    string str = "0";
                    // ZQGetWeight fills this byte array, which is then decoded back into str with
                    // the same encoding.
                    strWeight = System.Text.Encoding.Default.GetBytes(str);
                    decimal decWeight = 0;
                    int open = ElectronicService.ZQGetWeight(true, strWeight);
                    str = System.Text.Encoding.Default.GetString(strWeight);
                    LogHelper.NotesToFile2("GetWeightHandle_ZCU01 读取电子秤 str " + str);
                    // A return of 0 is the only value treated as a successful read.
                    if (open == 0)
                    {

                        if (str.Contains("kg"))
                        {
                            // The text before the first 'k' is parsed and rounded to three places.
                            // For example, "1.2346kg" gives 1.235. Readings without "kg" are
                            // ignored.
                            str = str.Substring(0, str.IndexOf("k"));
                            if (decimal.TryParse(str, out decWeight))
                            {
                                decimal temp = Math.Round(decWeight, 3);
                                if (temp < 0)
                                {
                                    // Negative readings are published as 0 for this scale only.
                                    temp = 0;
                                }
                                // 20190911 新增设定

                                //主称采重比例的设置，在重量数据显示及返回重量值时一起显示及返回
                                if (GlobalData.SysParainfo.DigitalScaleWeightUnit == "g")
                                {
                                    // SetWeightRetioValue, called next, writes the same scaled
                                    // value again and also updates wfcRT with the unscaled one.
                                    GlobalData.main.Weight = temp * 1000;
                                }
                                else if (GlobalData.SysParainfo.DigitalScaleWeightUnit == "t")
                                {
                                    GlobalData.main.Weight = temp * 2;
                                }
                                else
                                {
                                    GlobalData.main.Weight = temp;
                                }
                                //主称采重比例的设置，在重量数据显示及返回重量值时一起显示及返回
                                SetWeightRetioValue(temp);

                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    //释放端口
                    Disconnect_pc();
                    // The finally block below also runs after this catch, so the port is released
                    // there too.
                    ib_OpenComm_ZCU01 = false;
                    CMessageBox.Show(ex.Message);
                }
                finally
                {
                    //释放端口
                    Disconnect_pc();
                    // The port is released after every read, successful or not, so the next call
                    // always reconnects.
                    ib_OpenComm_ZCU01 = false;
                }
            }
            else
            {
                // On the timer path this message box appears on every tick for as long as the
                // connection keeps failing.
                CMessageBox.Show("电子秤端口" + DeviceCOM + "打开失败,请检查电源和连接线是否正常或者是端口是否被占用");
            }
        }
        #endregion

        #region 广州锐玛获取重量
        //广州锐玛--端口
        public static void GetWeightHandle_RM5800()
        {
            if (!ib_OpenComm_RM5800)
            {
                //端口初始化
                Int32 p;
                // The port index is the last character of the port name, so "COM3" gives 3. A
                // non-digit leaves p at 0 because TryParse fails.
                Int32.TryParse(DeviceCOM.Substring(DeviceCOM.Length - 1), out p);
                ib_OpenComm_RM5800 = ElectronicService.OpenADCom(p, 9600);//打开端口
            }
            if (ib_OpenComm_RM5800)
            {
                try
                {
                    string sstrWeight = "";
                    decimal decWeight = 0;
                    // Publishes the value only when read_standard returns 240 and the text parses
                    // as a decimal.
                    int open = ElectronicService.read_standard(ref sstrWeight);
                    LogHelper.NotesToFile2("GetWeightHandle_RM5800 读取电子秤 " + sstrWeight);//1KG
                    if (open == 240)
                    {
                        if (decimal.TryParse(sstrWeight, out decWeight))
                        {

                            // The value is rounded to three places. Unlike the ZCU01 path,
                            // negative readings are not clamped.
                            decimal temp = Math.Round(decWeight, 3);
                            if (GlobalData.SysParainfo.DigitalScaleWeightUnit == "g")
                            {
                                GlobalData.main.Weight = temp * 1000;
                            }
                            else if (GlobalData.SysParainfo.DigitalScaleWeightUnit == "t")
                            {
                                GlobalData.main.Weight = temp * 2;
                            }
                            else
                            {
                                GlobalData.main.Weight = temp;
                            }

                            //主称采重比例的设置，在重量数据显示及返回重量值时一起显示及返回
                            SetWeightRetioValue(temp);
                        }
                    }
                }
                catch (Exception ex)
                {
                    //释放端口
                    CloseADCom();
                    ib_OpenComm_RM5800 = false;
                    CMessageBox.Show(ex.Message);
                }
                finally
                {
                    //释放端口
                    CloseADCom();
                    // The port is closed after every read, so each tick reopens it through
                    // OpenADCom.
                    ib_OpenComm_RM5800 = false;
                }
            }
            else
            {
                CMessageBox.Show("电子秤端口" + DeviceCOM + "打开失败,请检查电源和连接线是否正常或者是端口是否被占用");
            }
        }
        #endregion
        #region 关闭端口
        /// <summary>
        /// Stops the timer, whose Tick subscriptions stay attached, and releases the PS1 and RM5800
        /// DLL ports if their flags are set. The ZCU01 connection and Serial232 are not touched
        /// here.
        /// </summary>
        public static void closePort()
        {
            //1.定时器关闭掉
            CountDownTimmer.Stop();
            //关闭小屏一代的端口
            if (ib_OpenComm_PS1XD)
            {
                // The flag is cleared before the DLL calls, so a failing close still leaves the
                // next read free to recreate the port.
                ib_OpenComm_PS1XD = false;
                closePS1Port();
                destoryPS1Comm();
            }
            //关闭广州锐玛的端口
            if (ib_OpenComm_RM5800)
            {
                ib_OpenComm_RM5800 = false;
                CloseADCom();
            }
            LogHelper.NotesToFile2("称重端口关闭");
        }
        #endregion



        //小屏一代--端口
        public static void GetWeightHandle_PS1XD()
        {
            // The communication object is created before the port is opened at a fixed 9600 baud.
            // Both are undone in finally after every read.
            if (!ib_OpenComm_PS1XD)
            {
                createPS1Comm();
                ib_OpenComm_PS1XD = ElectronicService.openPS1Port(DeviceCOM, 9600);
            }
            if (ib_OpenComm_PS1XD)
            {
                try
                {
                    // Splits the text on ';' and uses the second field. For example, "x;1.250kg"
                    // gives "1.250kg". With fewer than two fields strtemp stays empty and nothing
                    // is published.
                    string t_str = ElectronicService.GetAllValue();
                    LogHelper.NotesToFile2("小屏一代原始数据：" + t_str);
                    string strtemp = "", m_str = "";
                    decimal decWeight = 0;
                    if (!string.IsNullOrWhiteSpace(t_str))
                    {
                        string[] msplit = t_str.Split(new char[] { ';' });
                        if (msplit.Length >= 2)
                        {
                            strtemp = msplit[1];
                        }
                        LogHelper.NotesToFile2("小屏一代返回重量：" + strtemp);
                        if (strtemp.IndexOf("kg") >= 0)
                        {
                            strtemp = strtemp.Replace("kg", "");
                        }
                        // This runs after the "kg" removal, so it handles a plain gram suffix. For
                        // example, "1250g" gives "1250".
                        if (strtemp.IndexOf("g") >= 0)
                        {
                            strtemp = strtemp.Replace("g", "");
                        }
                        LogHelper.NotesToFile2("小屏一代处理后重量：" + strtemp);
                        if (!string.IsNullOrWhiteSpace(strtemp))
                        {
                            m_str = strtemp;
                            // The parse result is not checked, so text that doesn't parse leaves
                            // decWeight at 0, and 0 is published.
                            decimal.TryParse(m_str, out decWeight);
                            decWeight = Math.Round(decWeight, 3);
                            if (GlobalData.SysParainfo.DigitalScaleWeightUnit == "g")
                            {
                                // Under unit "g" the device value is read as grams. For example,
                                // 1250 gives 1.25 here, then main.Weight becomes 1250 below while
                                // wfcRT receives 1.25.
                                decWeight = Math.Round(decWeight / 1000, 3);
                            }
                            // 20190911 新增设定

                            //主称采重比例的设置，在重量数据显示及返回重量值时一起显示及返回
                            if (GlobalData.SysParainfo.DigitalScaleWeightUnit == "g")
                            {
                                GlobalData.main.Weight = decWeight * 1000;
                            }
                            else if (GlobalData.SysParainfo.DigitalScaleWeightUnit == "t")
                            {
                                GlobalData.main.Weight = decWeight * 2;
                            }
                            else
                            {
                                GlobalData.main.Weight = decWeight;
                            }

                            //主称采重比例的设置，在重量数据显示及返回重量值时一起显示及返回
                            SetWeightRetioValue(decWeight);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Closes only if the port is still marked open, then destroys the object. The
                    // finally block repeats both steps.
                    if (ib_OpenComm_PS1XD)
                    {
                        closePS1Port();
                        ib_OpenComm_PS1XD = false;
                    }
                    destoryPS1Comm();
                    CMessageBox.Show(ex.Message);
                }
                finally
                {
                    //释放端口
                    closePS1Port();
                    ib_OpenComm_PS1XD = false;
                    destoryPS1Comm();
                }
            }
            else
            {
                CMessageBox.Show("电子秤端口" + DeviceCOM + "打开失败,请检查电源和连接线是否正常或者是端口是否被占用");
            }
        }
        #endregion

        #region AA3051获取重量

        private static int readWeight_AA3051(string buf, out decimal weight)
        {
            // Parses the hex-digit text that myPort_DataReceived builds, two characters per byte.
            // It returns 1 with a weight to publish and 0 while a frame is incomplete or unstable.
            // Temporarybuffer carries partial frames between calls.
            weight = 0;
            #region 读取传过来的数据  20190320
            var strbuf = "";
            bool readed = false;
            int j = 0;
            char returnLine = '\r';//回车
            #endregion
            try
            {
                // Only this one type is handled; any other type returns 0.
                switch (DeviceType)
                {
                    case "AA3051":
                        // Clearing at 200 characters keeps the buffer bounded when no complete
                        // frame is recognised.
                        if (Temporarybuffer.Length >= 200)
                        {
                            Temporarybuffer = "";
                        }
                        Temporarybuffer = Temporarybuffer + buf;
                        // Waits for at least 32 hex characters, that is 16 bytes, before looking
                        // for a frame.
                        if (Temporarybuffer.Length >= 32)
                        {
                            int inx = Temporarybuffer.IndexOf(returnLine);
                            // Without a '\r' character in the buffer, 0 is returned as an accepted
                            // weight and the buffer is left as it is.
                            if (inx < 0)
                            {
                                weight = 0;
                                j = 1;
                            }
                            else
                            {
                                // The two hex characters two places after inx must be "00" for the
                                // reading to be published.
                                if (Temporarybuffer.Substring(inx + 2, 2) == "00")
                                {
                                    readed = true;
                                }
                                else
                                {
                                    readed = false;
                                }
                                // A full frame needs 30 hex characters from inx. Until they are
                                // present, nothing is parsed and the buffer keeps growing.
                                if (Temporarybuffer.Length >= inx + 30)
                                {
                                    //截取14位的数据
                                    strbuf = Temporarybuffer.Substring(inx + 4, 14);
                                    // Fourteen hex characters become seven bytes and are decoded
                                    // as text. '#' is then removed and '^' becomes the point, so
                                    // "#12^500" gives 12.500.
                                    byte[] bt = new byte[7];
                                    bt[0] = byte.Parse(strbuf.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                                    bt[1] = byte.Parse(strbuf.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                                    bt[2] = byte.Parse(strbuf.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                                    bt[3] = byte.Parse(strbuf.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                                    bt[4] = byte.Parse(strbuf.Substring(8, 2), System.Globalization.NumberStyles.HexNumber);
                                    bt[5] = byte.Parse(strbuf.Substring(10, 2), System.Globalization.NumberStyles.HexNumber);
                                    bt[6] = byte.Parse(strbuf.Substring(12, 2), System.Globalization.NumberStyles.HexNumber);

                                    strbuf = System.Text.Encoding.Default.GetString(bt);
                                    // Only the four pairings checked below keep the value as read.
                                    // Any other pairing divides it by 1000 and rounds to three
                                    // places.
                                    var firstCodePair = Temporarybuffer.Substring(inx + 18, 2);
                                    var secondCodePair = Temporarybuffer.Substring(inx + 20, 2);
                                    strbuf = strbuf.Replace("#", "");
                                    strbuf = strbuf.Replace("^", ".");
                                    decimal weightTemp;
                                    if (decimal.TryParse(strbuf, out weightTemp))
                                    {
                                        if (readed)
                                        {
                                            if (firstCodePair != "01" || secondCodePair != "20")
                                            {
                                                if (firstCodePair != "02" || secondCodePair != "18")
                                                {
                                                    if (firstCodePair != "04" || secondCodePair != "10")
                                                    {
                                                        if (firstCodePair != "08" || secondCodePair != "05")
                                                        {
                                                            weightTemp = Math.Round(weightTemp / 1000, 3);
                                                        }
                                                    }
                                                }
                                            }
                                            weight = weightTemp;
                                            j = 1;
                                        }
                                        else
                                        {
                                            // An unstable reading sets weight but leaves j at 0,
                                            // so myPort_DataReceived ignores it.
                                            weight = weightTemp;
                                        }
                                    }
                                    else
                                    {
                                        // An unparsable value is published as 0 with success.
                                        weight = 0;
                                        j = 1;
                                    }
                                    // Drops the consumed frame so the next call starts after it.
                                    Temporarybuffer = Temporarybuffer.Substring(inx + 30);
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors such as non-hex text in byte.Parse end up here. The method then returns
                // whatever j held at the point of failure.
                LogHelper.NotesToFile("AA3051 读取重量异常：" + ex.Message);
            }
            return j;
        }
        #endregion
    }
}
