/*
 * Drives receipt printers and the cash drawer in one of two ways. Ports without the LPT marker get
 * raw bytes written to a device handle opened with CreateFile. Ports whose name contains the
 * marker hand data to the spooler through RawPrinterHelper, under a resolved printerName. Around
 * each job, ForOpenPoint, then the send (ForSendLptCom or SendLptCom), then ForClosePoint must run
 * in that order, because opening sets the static driver handle or printerName that the later steps
 * read. The drawer and payment entry points start background STA threads, and
 * PrintPaymentInfoHandle repeats open, build, print and close for each copy, returning 0, -1 or
 * -2. The remaining helpers convert millimetres, points and character counts to sizes, cut strings
 * by display width where code units from U+0100 count double, mask strings and wrap text into
 * fixed-width lines.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Management;
using System.Windows.Media;
using System.Windows.Forms;
using ZalroDex.Entity;
using ZalroDex.Utils;
using ZalroDex.Controls;
using System.Windows;
using static ZalroDex.LogHelper;

namespace ZalroDex.Service
{
    /// <summary>
    /// 通过并口打印机发送指令接口
    /// </summary>
    public partial class LptControl
    {
        /// <summary>
        /// Win32 handle set by OpenPort and read by SendLptCom and Close; -1 (INVALID_HANDLE_VALUE)
        /// marks a failed open. Drawer and receipt jobs run on their own threads, yet all of them
        /// read and write this one static value.
        /// </summary>
        static int driver;
        [DllImport("kernel32.dll", EntryPoint = "CreateFile")]
        static extern int CreateFile(string lpFileName, uint dwDesiredAccess, int dwShareMode, int SecurityAttributes,
                                     int dwCreationDisposition, int dwFlagsAndAttributes, int hTemplateFile);
        /// <summary>
        /// Callers pass a zeroed OVERLAPPED, and OpenPort opens without the overlapped flag, so
        /// each write completes before the call returns.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "WriteFile")]
        static extern bool WriteFile(int hFile, byte[] lpBuffer, int nNumberOfBytesToWrite, ref int
            lpNumberOfBytesWritten, ref OVERLAPPED lpOverlapped);

        [DllImport("kernel32.dll", EntryPoint = "CloseHandle")]
        static extern bool CloseHandle(int hObject);

        [DllImport("winspool.drv", EntryPoint = "SetDefaultPrinter")]
        static extern bool SetDefaultPrinter(String Name);

        [DllImport("CanYinData.dll")]
        public static extern int RepExport(string sExportPath, string sExportRep, string sExportFileName);//第三个参数为null时为导出所有的打印格式报表


        [DllImport("CanYinData.dll")]
        public static extern int RepImport(string sImportPath, string sImportFileName); //second para is null, means import all reps

        [DllImport("CanYinData.dll")]
        public static extern int LoadALLRep(string sExportPath); // para is null, means report template path

        [DllImport("CanYinData.dll")]
        public static extern int LoadSpecRep(string sExportPath, string sRepName); //RepName is null , report template path
        [DllImport("CanYinData.dll")]
        public static extern int PrintIsFree(string PrnDrvName);//检测打印机是否失灵

        /// <summary>
        /// WriteFile 的重叠结构（同步写时传空结构）
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct OVERLAPPED
        {
            /// <summary>
            /// Sequential layout with pointer-sized Internal, InternalHigh and hEvent keeps this
            /// the same size and field order as the native OVERLAPPED in both 32- and 64-bit
            /// processes.
            /// </summary>
            public IntPtr Internal;
            public IntPtr InternalHigh;
            public int Offset;
            public int OffsetHigh;
            public IntPtr hEvent;
        }

        [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
        static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        public LptControl() { }

        /// <summary>
        /// 根据端口打开连接设备
        /// driver
        /// </summary>
        /// <param name="port">端口地址</param>
        static bool OpenPort(string port)
        {
            // The none option returns false without touching driver, so any earlier handle value
            // stays in the field.
            if (constant.PrinterNoneOption.Equals(port))
            {
                return false;
            }
            // Opens with GENERIC_WRITE (0x40000000), no sharing and OPEN_EXISTING (3), so an
            // absent device fails rather than creating a file; flags 0 means synchronous I/O.
            driver = CreateFile(port, 0x40000000, 0, 0, 3, 0, 0);
            if (driver != -1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 关闭已打开的设备
        /// </summary>
        static bool Close()
        {
            // Closes whatever handle driver holds; the field is not reset afterwards, so it still
            // carries the old number.
            return CloseHandle(driver);
        }
        /// <summary>
        /// 通过并口发送数据到打印机(byte)
        /// </summary>
        /// <param name="CommondText">发送的数据</param>
        static bool SendLptCom(byte[] CommondText)
        {
            // PrinterLPT is compared against the lowered port name, so it can only match if it is
            // itself lowercase. Non-LPT ports write to the handle from OpenPort, while LPT ports
            // go to the spooler under printerName, which ForOpenPoint sets.
            if (!GlobalData.SysParainfo.PrinterPort.ToLower().Contains(constant.PrinterLPT))
            {//非LPT类型打印机
                // driver is -1 when the last open failed, and the method then returns false
                // without writing anything.
                if (driver != -1)
                {
                    LptControl.OVERLAPPED x = new OVERLAPPED();
                    int NumberOfBytesWritten = 0;
                    //发送到打印机
                    bool response = WriteFile(driver, CommondText, CommondText.Length, ref NumberOfBytesWritten, ref x);
                    // Returns WriteFile's success flag only; NumberOfBytesWritten is not compared
                    // with the buffer length.
                    return response;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // For LPT ports the result is whatever SendBytesToPrinter reports for the resolved
                // printerName.
                return RawPrinterHelper.SendBytesToPrinter(printerName, CommondText);
            }
        }

        /// <summary>
        /// 通过并口发送数据到打印机(String)
        /// </summary>
        /// <param name="CommondText">发送的字符串</param>
        static bool SendLptCom(string CommondText)
        {
            if (!GlobalData.SysParainfo.PrinterPort.ToLower().Contains(constant.PrinterLPT))
            {//非LPT类型打印机
                if (driver != -1)
                {
                    LptControl.OVERLAPPED x = new OVERLAPPED();
                    int NumberOfBytesWritten = 0;
                    //发送到打印机
                    byte[] command = System.Text.Encoding.Default.GetBytes(CommondText);
                    // The text is encoded with Encoding.Default, which on .NET Framework is the
                    // system ANSI code page, so one character may take one or two bytes.
                    bool response = WriteFile(driver, command, command.Length, ref NumberOfBytesWritten, ref x);
                    //根据是否有打印结尾logo，如果有图，就在文本的最后新加一个图片打印
                    if (File.Exists(GlobalData.SysParainfo.EndLogo))
                    {
                        // When the EndLogo file exists, the image is converted by
                        // PrinterCmdUtils.bmpToByte and written after the text. That second
                        // write's result is ignored, so the return value reflects only the text
                        // write.
                        System.Drawing.Image img = Image.FromFile(GlobalData.SysParainfo.EndLogo);
                        Bitmap bm = new Bitmap(img);
                        byte[] commondimg = PrinterCmdUtils.bmpToByte(bm);
                        WriteFile(driver, commondimg, commondimg.Length, ref NumberOfBytesWritten, ref x);
                    }
                    return response;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // SendStringToPrinter's result is ignored and this branch always returns true. The
                // logo goes through the byte overload, which for an LPT port goes to printerName
                // again.
                RawPrinterHelper.SendStringToPrinter(printerName, CommondText);
                if (File.Exists(GlobalData.SysParainfo.EndLogo))
                {
                    System.Drawing.Image img = Image.FromFile(GlobalData.SysParainfo.EndLogo);
                    Bitmap bm = new Bitmap(img);
                    byte[] btBarImage = PrinterCmdUtils.bmpToByte(bm);
                    SendLptCom(btBarImage);
                }
                return true;
            }
        }

        /// <summary>
        ///  判断打印机的连接方式
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        static bool ForOpenPoint(string port)
        {
            // For an LPT port nothing is opened: only printerName is resolved, and the method
            // returns true. Any other port gets a device handle through OpenPort, whose result is
            // returned.
            if (port.ToLower().Contains(constant.PrinterLPT))
            {
                //未设置打印机名称时使用默认打印机
                if (!string.IsNullOrWhiteSpace(GlobalData.SysParainfo.ReceiptPrinterName))
                {
                    printerName = GlobalData.SysParainfo.ReceiptPrinterName;
                }
                else
                {
                    PrintDocument pDoc = new PrintDocument();
                    // A new PrintDocument starts with the system default printer in its
                    // PrinterSettings, which is why its name serves as the fallback.
                    printerName = pDoc.PrinterSettings.PrinterName;
                }
                return true;
            }
            else
            {
                return LptControl.OpenPort(port);
            }
        }

        static bool ForClosePoint(string port)
        {
            // Only non-LPT ports hold a handle to close; LPT ports report true with nothing to
            // release.
            if (!port.ToLower().Contains(constant.PrinterLPT))
            {
                return Close();//关闭设备
            }
            return true;
        }

        static bool ForSendLptCom(string comd, string port)
        {
            if (!port.ToLower().Contains(constant.PrinterLPT))
            {
                // Each char becomes one byte by a plain cast that keeps its low 8 bits. Codes
                // 0–255 therefore pass through unchanged, while for example chars 10, 20 and 300
                // give bytes 10, 20 and 44.
                byte[] buffer = new byte[comd.Length];
                for (int i = 0; i < comd.Length; i++)
                {
                    buffer[i] = (byte)comd[i];
                }
                if (!LptControl.SendLptCom(buffer))
                {
                    return false;
                }
            }
            else
            {
                // LPT ports send the string to the spooler unchanged; the spooler call's result is
                // ignored and true is returned.
                RawPrinterHelper.SendStringToPrinter(printerName, comd);
            }
            return true;
        }

        /// <summary>
        /// 获取打印机状态
        /// </summary>
        /// <param name="PrinterDevice">系统内打印机名称</param>
        /// <returns>打印机状态(-1离线,0正常)</returns>
        public static int GetPrinterStatu(string PrinterDevice)
        {
            int iStatus = 0;
            // The WMI object path Win32_Printer='name' selects the printer by its system name, and
            // Get() loads its properties before they are read.
            string classPath = new StringBuilder().Append(@"Win32_Printer='").Append(PrinterDevice).Append(@"'").ToString();
            ManagementObject theprinter = new ManagementObject(classPath);
            theprinter.Get();
            // WorkOffline is a boolean, so Convert.ToInt32 yields 1 when the printer is marked
            // offline and 0 otherwise.
            iStatus = Convert.ToInt32((theprinter.Properties["WorkOffline"].Value));
            return iStatus;
        }

        /// <summary>
        /// 接收毫米转像素
        /// 原理：从msdn中查到了像素与逻辑尺寸、物理尺寸的计算公式。实际上，转换预览与打印的时候用的就是这两个公式。
        /// https://msdn.microsoft.com/zh-cn/library/windows/desktop/dd183488(v=vs.85).aspx
        /// </summary>
        /// <param name="length">长度(单位:毫米)</param>
        /// <returns>长度(像素)</returns>
        public static double MillimetersToPixelsWidth(double length)
        {
            // There are 25.4 millimetres per inch, and GlobalData.LineHeightRatio acts as the
            // pixels-per-inch factor: 10 mm at a ratio of 203.2 gives 80 pixels.
            return length * GlobalData.LineHeightRatio / 25.4;
        }

        /// <summary>
        /// 根据字符个数和字体大小获取宽度（可以作用于任何字体）
        /// </summary>
        /// <param name="actItemWidth">字符个数</param>
        /// <param name="actFontNo">字体</param>
        /// <param name="actBold">字体是否加粗；0，非加粗；1：加粗</param>
        /// <returns>宽度</returns>
        public static double GetWidthPixesByFont(int actItemWidth, int actFontNo, int actBold)
        {
            double height = 1;
            string text = "";
            // Width comes from measuring actItemWidth copies of 'A' (3 gives "AAA"), so it scales
            // with one Latin glyph's advance; a count of 0 measures an empty string.
            for (int i = 0; i < actItemWidth; i++)
            {
                text += "A";
            }
            //计算一个字符字体
            FontStretch lucidaFontStretch = new FontStretch();
            // Only actBold == 1 measures in bold with the first family; any other value uses the
            // second family at normal weight. actFontNo is passed as the font size.
            if (actBold == 1)
            {
                height = TextMeasure.TextMeasurer.MeasureTextWidth(text, new System.Windows.Media.FontFamily("黑体"), System.Windows.FontStyles.Normal,
                                                                           FontWeights.Bold, lucidaFontStretch, actFontNo);
            }
            else
            {
                height = TextMeasure.TextMeasurer.MeasureTextWidth(text, new System.Windows.Media.FontFamily("宋体"), System.Windows.FontStyles.Normal,
                                                                           FontWeights.Normal, lucidaFontStretch, actFontNo);
            }
            return height;
        }

        /// <summary>
        /// 根据打印行数和字体大小获取宽度
        /// </summary>
        /// <param name="actItemLines">打印行数</param>
        /// <param name="actFontNo">字体</param>
        /// <returns>宽度</returns>
        public static double GetHeightPixesByFont(int actItemLines, int actFontNo)
        {
            double height = 1;
            string text = "";
            for (int i = 0; i < actItemLines; i++)
            {
                text += "A";
            }
            //计算一个字符高度
            Panel myPanel = new Panel();
            // A throwaway Panel's window handle provides a screen Graphics for GDI+ MeasureString.
            // The Font size is in points, the result is in that device's pixels, and the text has
            // no line breaks, so it measures as one line.
            Graphics gp = Graphics.FromHwnd(myPanel.Handle);
            SizeF size = gp.MeasureString(text, new Font("宋体", actFontNo));
            height = size.Height;
            gp.Dispose();
            return height;
        }

        /// <summary>
        /// 根据字符宽度和字体 获取宽度
        /// </summary>
        /// <param name="actItemWidth">字符宽度</param>
        /// <param name="actFontNo">字体</param>
        /// <returns>宽度</returns>
        public static double GetPrnItemWidth(int actItemWidth, int actFontNo)
        {
            double width = 1;
            double height = 1;
            // Converts points to millimetres at 72 points and 25.4 mm per inch, so 9 pt gives
            // 3.175. Ten characters then give 5 * 3.175 * 6.3 ≈ 100.01, and dividing by 2.0 keeps
            // odd counts, so 7 characters count as 3.5.
            height = actFontNo * 25.4 / 72.0;
            width = (actItemWidth / 2.0) * height * 6.3;
            return width;
        }

        /// <summary>
        /// 根据内容行数和字体 获取高度
        /// </summary>
        /// <param name="actItemLines">内容行数</param>
        /// <param name="actFontNo">字体</param>
        /// <returns>高度</returns>
        public static double GetPrnItemHeight(int actItemLines, int actFontNo)
        {
            double height = 1;
            double lineHeightMm = 1;
            // A 9 pt line is 3.175 mm, so 2 lines give 2 * 3.175 * 5.3 ≈ 33.66.
            lineHeightMm = actFontNo * 25.4 / 72.0;
            height = actItemLines * lineHeightMm * 5.3;
            return height;
        }
        /// <summary>
        /// 截取掉左边的子字符串(很重要，计算小票打印宽度时用到)
        /// </summary>
        /// <param name="str">需要执行操作的字符串</param>
        /// <param name="length">需要去除的个数</param>
        /// <returns></returns>
        public static string cutLeftSubstring(string str, int length)
        {
            //返回值
            if ((str == null || str.Equals("")) || length < 0)
            {
                return "";
            }
            //将字符串转化为字节码
            byte[] strArray = Encoding.Unicode.GetBytes(str);
            // Width is counted over UTF-16 little-endian bytes. Each char's low byte adds 1, and
            // its high byte adds 1 more when non-zero, that is for code units from U+0100 upward,
            // such as CJK ideographs.
            int strLength = 0;
            int i = 0;
            // The loop stops once the width reaches length or the bytes run out; when they run
            // out, i is even and the whole string is kept. A length of 0 never enters the loop and
            // yields "".
            for (; i < strArray.GetLength(0) && strLength < length; i++)
            {
                if (i % 2 == 0)
                {
                    strLength++;
                }
                else
                {
                    if (strArray[i] > 0)
                    {
                        strLength = strLength + 1;
                    }
                }
            }
            // An odd i means the loop stopped just after a low byte. If that char's high byte is
            // non-zero, the char is wide and would overrun, so i steps back to drop it; otherwise
            // the narrow char fits and i steps past its high byte. For "a中b" with length 2, i
            // stops at 3, byte 3 is 0x4E, i becomes 2 and the result is "a".
            if (i % 2 == 1)
            {
                if (strArray[i] > 0)
                    i = i - 1;
                else
                    i = i + 1;
            }
            // i is even here, so the decode ends on a char boundary; "a中b" with length 3 returns
            // "a中".
            return Encoding.Unicode.GetString(strArray, 0, i);
        }
        /// <summary>
        /// 截取掉右边的子字符串(很重要，计算小票打印宽度时用到)
        /// </summary>
        /// <param name="str">需要执行操作的字符串</param>
        /// <param name="length">需要去除的个数</param>
        /// <returns></returns>
        public static string cutRightSubstring(string str, int length)
        {
            //返回值
            if ((str == null || str.Equals("")) || length < 0)
            {
                return "";
            }
            //将字符串转化为字节码
            byte[] strArray = Encoding.Unicode.GetBytes(str);
            // Uses the same width scan as cutLeftSubstring, but returns the rest of str after the
            // part that fits. "a中b" gives "中b" for length 2 and "b" for length 3, and length 0
            // returns the whole string.
            int strLength = 0;
            int i = 0;
            string chStr = "";
            for (; i < strArray.GetLength(0) && strLength < length; i++)
            {
                if (i % 2 == 0)
                {
                    strLength++;
                }
                else
                {
                    if (strArray[i] > 0)
                    {
                        strLength = strLength + 1;
                    }
                }
            }
            if (i % 2 == 1)
            {
                if (strArray[i] > 0)
                    i = i - 1;
                else
                    i = i + 1;
            }
            chStr = Encoding.Unicode.GetString(strArray, 0, i);
            // Only the leading chStr is removed; i is even here, so i / 2 is its length in chars.
            return str.Substring(i / 2);
        }

        #region 推出钱箱
        public static void PushDrawer()
        {
            // The drawer kick runs on a background STA thread, so the caller does not wait on
            // device I/O or message boxes. As a background thread, it does not keep the process
            // alive at exit.
            Thread td = new Thread(PushDrawerHandle);
            td.SetApartmentState(ApartmentState.STA);
            td.IsBackground = true;// 把线程放在后台
            td.Start();
        }


        public static void PushDrawerHandle()
        {
            // A drawer port set to the none option, compared after lowering, means there is no
            // drawer, so the method returns before anything is opened.
            if (GlobalData.SysParainfo.DrawerPort.ToLower() == constant.PrinterNoneOption) return;
            try
            {
                string moneyboxCom = GlobalData.SysParainfo.DrawerPort;
                // For an LPT drawer port this only resolves printerName, so the command goes
                // through that printer's spool queue; other ports open the shared driver handle.
                if (!ForOpenPoint(moneyboxCom))
                {
                    CMessageBox.Show(Constants.ParaSetDrawerNotSetWarning);
                    return;
                }
                // DrawerCommand holds comma-separated decimal char codes; two or more entries are
                // parsed and sent one byte each, so "10,20,30" sends three bytes. A single entry
                // is treated as a path for Process.Start, whose failures are swallowed. A parse
                // failure reaches the outer catch and shows the warning.
                var array = GlobalData.SysParainfo.DrawerCommand.Split(',');
                if (array.Length > 1)
                {
                    var strSend = string.Empty;
                    foreach (var item in array)
                    {
                        strSend += ((Char)int.Parse(item)).ToString();
                    }
                    ForSendLptCom(strSend, moneyboxCom);
                }
                else if (array.Length == 1)
                {
                    try
                    {
                        Process.Start(array[0]);
                    }
                    catch { }
                }
                else
                {
                    CMessageBox.Show(Constants.ParaSetDrawerNotSetWarning);
                }

                // Close runs after every branch, including the Process.Start one, which opened the
                // port without sending anything.
                if (!ForClosePoint(moneyboxCom))
                {
                    CMessageBox.Show(Constants.ParaSetDrawerNotSetWarning);
                    return;
                }
            }
            catch { CMessageBox.Show(Constants.ParaSetDrawerNotSetWarning); }
        }

        public static void PrintScanPaymentInfoPushDrawer(saleMasterInfo SaleMasterInfo, List<saleDetailInfo> SaleDetailList, List<salePayWayInfo> SalePayWayList, bool IsRePrint, bool PrinterCheck, bool PrintReceipt, bool IsPrePrint)
        {
            Thread td = new Thread(PrintAndPublish);
            void PrintAndPublish() => PrintPaymentInfoPushDrawerHandle(SaleMasterInfo, SaleDetailList, SalePayWayList, IsRePrint, PrinterCheck, PrintReceipt, IsPrePrint);
            // Unlike PrintPaymentInfoPushDrawer, this starts the print thread with no receipt-flag
            // check.
            td.SetApartmentState(ApartmentState.STA);
            td.IsBackground = true;// 把线程放在后台
            td.Start();
        }

        public static void PrintPaymentInfoPushDrawer(saleMasterInfo SaleMasterInfo, List<saleDetailInfo> SaleDetailList, List<salePayWayInfo> SalePayWayList, bool IsRePrint, bool PrinterCheck, bool PrintReceipt, bool IsPrePrint)
        {
            Thread td = new Thread(PrintAndPublish);
            void PrintAndPublish() => PrintPaymentInfoPushDrawerHandle(SaleMasterInfo, SaleDetailList, SalePayWayList, IsRePrint, PrinterCheck, PrintReceipt, IsPrePrint);
            // The thread starts only when the receipt print flag for GlobalData.SID parses to 1.
            // int.Parse runs on the caller's thread, so a non-numeric flag throws there rather
            // than on the worker.
            if (int.Parse(BaseService.GetReceiptPrintFlag(GlobalData.SID)) == 1)
            {
                td.SetApartmentState(ApartmentState.STA);
                td.IsBackground = true;// 把线程放在后台
                td.Start();
            }
        }

        /// <summary>
        /// 结账后开钱箱并打印结账单（付款方式 OpenFlag 大于 0 时开钱箱，PrintReceipt 为真时打印）
        /// </summary>
        public static void PrintPaymentInfoPushDrawerHandle(saleMasterInfo SaleMasterInfo, List<saleDetailInfo> SaleDetailList, List<salePayWayInfo> SalePayWayList, bool IsRePrint, bool PrinterCheck, bool PrintReceipt, bool IsPrePrint)
        {
            // All inputs are packed into a PaymentPrintState, and PrintPaymentProc does the work
            // on the current thread; the threaded entry points run this method on their worker.
            PaymentPrintState state = new PaymentPrintState { SalePayWayList = SalePayWayList, printFlag = PrintReceipt, SaleMaster = SaleMasterInfo, SaleDetailList = SaleDetailList, isRePrint = IsRePrint, printerCheck = PrinterCheck, isPrePrint = IsPrePrint };
            state.PrintPaymentProc();
        }

        public static void PrintPaymentInfoPushDrawerByOldMode(saleMasterInfo SaleMasterInfo, List<saleDetailInfo> SaleDetailList, List<salePayWayInfo> SalePayWayList, bool IsRePrint, bool PrinterCheck, bool PrintReceipt, bool IsPrePrint, bool bMustPrint)
        {
            Thread td = new Thread(PrintAndPublish);
            void PrintAndPublish() => PrintPaymentInfoHandle(SaleMasterInfo, SaleDetailList, SalePayWayList, IsRePrint, PrinterCheck, IsPrePrint);
            // Old mode prints when the flag is 1 or for any pre-print, and it runs
            // PrintPaymentInfoHandle instead of the PaymentPrintState path.
            if ((int.Parse(BaseService.GetReceiptPrintFlag(GlobalData.SID)) == 1) || (IsPrePrint == true))
            {
                td.SetApartmentState(ApartmentState.STA);
                td.IsBackground = true;// 把线程放在后台
                td.Start();
            }
        }
        public static int PrintUserJZDHandle(saleMasterInfo SaleMasterInfo, List<saleDetailInfo> SaleDetailList, List<salePayWayInfo> SalePayWayList, bool IsRePrint, bool PrinterCheck, bool IsPrePrint)
        {
            int state = 0;
            // Returns 0 without printing when the printer port is the none option or no custom JZD
            // report name is set.
            if (GlobalData.SysParainfo.PrinterPort.ToLower() == constant.PrinterNoneOption || string.IsNullOrWhiteSpace(GlobalData.SysParainfo.JZDUserRepName))
            {
                state = 0;
                return state;
            }
            int receiptCopys = 1;
            if (!string.IsNullOrEmpty(GlobalData.SysParainfo.ReceiptCopys))
            {
                // A ReceiptCopys value of "2" gives two prints, but reprints, printer checks and
                // pre-prints always print once. A non-numeric value makes int.Parse throw.
                receiptCopys = int.Parse(GlobalData.SysParainfo.ReceiptCopys);
            }
            if (IsRePrint || PrinterCheck || IsPrePrint)
            {
                receiptCopys = 1;
            }

            // ticketPreFlag and qrCodePath are static fields read while printing, so they are set
            // before the copies loop runs.
            ticketPreFlag = IsPrePrint;
            qrCodePath = SaleMasterInfo.QrCodePath;
            NotesToFile(SaleMasterInfo.BillNo + "，进到JZD打印方法,0");
            memberInfo memberInfo = DbService.GetMemberInfo(GlobalData.StoreID, SaleMasterInfo.MemberID);
            if (GlobalData.memberPayInfo != null)
            {
                // A member held in the shared memberPayInfo takes the place of the one loaded from
                // the database. It is cleared below so that it applies to only one print.
                memberInfo = GlobalData.memberPayInfo.DeepClone();
            }
            togoflowInfo togoflowInfo = DbService.GetTakeoutOrderMasterInfo(SaleMasterInfo.ID);

            PrnUserDefReceiptInfo prn = new PrnUserDefReceiptInfo(SaleMasterInfo, SaleDetailList, SalePayWayList, memberInfo,togoflowInfo, IsRePrint);
            prn.QrCodePath = SaleMasterInfo.QrCodePath;
            prn.isNewPrePrint = IsPrePrint;

            GlobalData.memberPayInfo = null;
            for (int i = 0; i < receiptCopys; i++)
            {
                NotesToFile(SaleMasterInfo.BillNo + "，进到JZD打印方法" + i + ",3");
                // The network API port is compared as stored, without lowering, and every other
                // port prints through the driver. state keeps only the last copy's result.
                if (GlobalData.SysParainfo.PrinterPort == constant.PrinterNetPrintAPI)
                {
                    state = PrintJZDByNet(GlobalData.SysParainfo.JZDUserRepName, prn);
                }
                else
                {
                    state = PrintJZDByDriver(GlobalData.SysParainfo.JZDUserRepName, prn);
                }
            }
          
            return state;
        }

        public static int PrintPaymentInfoHandle(saleMasterInfo SaleMasterInfo, List<saleDetailInfo> SaleDetailList, List<salePayWayInfo> SalePayWayList, bool IsRePrint, bool PrinterCheck, bool IsPrePrint, PrePrintInfo prinfo = null)
        {
            int state = 0;
            // The none option returns 0 before anything is built or opened.
            if (GlobalData.SysParainfo.PrinterPort.ToLower() == constant.PrinterNoneOption)
            {
                state = 0;
                return state;
            }
            int receiptCopys = 1;

            // The USB path builds the receipt and prints it through the receipt printer's driver.
            // Any exception turns into state -1.
            if (GlobalData.SysParainfo.PrinterPort.ToLower() == constant.PrinterUSB)
            {
                try
                {
                    // This path returns before ReceiptCopys is read and never reaches
                    // delolpayinfo.
                    BuildSaleReceipt(SaleMasterInfo, SaleDetailList, SalePayWayList, IsRePrint, PrinterCheck, IsPrePrint, null);//执行打印指令
                    PrintReceipt(IsRePrint, PrinterCheck, 0, IsPrePrint);//执行打印指令
                }
                catch (Exception e)
                {
                    NotesToFile("GenerateUsbPrintData" + e.Message);
                    state = -1;
                }
                return state;
            }
            if (!string.IsNullOrEmpty(GlobalData.SysParainfo.ReceiptCopys))
            {
                receiptCopys = int.Parse(GlobalData.SysParainfo.ReceiptCopys);
            }
            if (IsRePrint || PrinterCheck || IsPrePrint)
            {
                receiptCopys = 1;
            }
            // Each copy repeats open, build, Print and close. A failed open or close returns -2 at
            // once, which skips the later copies and delolpayinfo. With 3 copies and the second
            // open failing, one copy prints.
            for (int i = 0; i < receiptCopys; i++)
            {
                if (!ForOpenPoint(GlobalData.SysParainfo.PrinterPort))
                {
                    state = -2;
                    return state;
                }
                if (prinfo == null)
                {
                    BuildSaleReceipt(SaleMasterInfo, SaleDetailList, SalePayWayList, IsRePrint, PrinterCheck, IsPrePrint, null);//执行打印指令
                }
                else
                {
                    BuildSaleReceipt(SaleMasterInfo, SaleDetailList, SalePayWayList, IsRePrint, PrinterCheck, IsPrePrint, prinfo);//执行打印指令
                }
                Print();
                if (!ForClosePoint(GlobalData.SysParainfo.PrinterPort))
                {
                    state = -2;
                    return state;
                }
            }
            // This is reached only after every copy has opened and closed.
            delolpayinfo();

            return state;
        }
        public static void delolpayinfo()
        {
            if (GlobalData.OLpayList.Count() > 0)
            {
                // The loop runs over a copy, because removing items from OLpayList while
                // enumerating it would throw.
                List<OLpayInfo> payListCopy = GlobalData.OLpayList.ToList();
                foreach (var item in payListCopy)
                {
                    // XPStatue is cleared on every entry first, so removal depends only on
                    // CDStatue. An entry with CDStatue 0 is removed, and one with a non-zero
                    // CDStatue stays with XPStatue now 0.
                    item.XPStatue = 0;
                    if (item.CDStatue == 0 && item.XPStatue == 0)
                    {
                        GlobalData.OLpayList.Remove(item);
                    }
                }
            }
        }
        #endregion


        public static string GetxxxString(string Input)
        {
            string result = "";
            string endstr = "";
            string lastword = "";
            string adcode = "";
            // Keeps the first and last chars and replaces everything between with '*': "abcd"
            // gives "a**d", "ab" and "a" stay as they are, and null or whitespace gives "".
            if (string.IsNullOrWhiteSpace(Input)) return "";
            if (Input.Length > 0)
            {
                endstr = Input.Substring(0, 1);
            }
            if (Input.Length > 1)
            {
                lastword = Input.Substring(Input.Length - 1, 1);
            }
            if (Input.Length > 2)
            {
                adcode = new string('*', Input.Length - 2);
            }
            result = endstr + adcode + lastword;
            return result;
        }


        static string AddLinesForString(string input, int printLetterLength)
        {
            string str = input;
            string Outputstr = "";
            string TempString = "";

            // Length is measured in Encoding.Default bytes, so double-byte chars count twice
            // against printLetterLength. partCount is the ceiling, so 30 bytes at 12 per line
            // gives 3. printLetterLength must be positive, because 0 throws on the modulo.
            int iLength = System.Text.Encoding.Default.GetBytes(str).Length;
            int partCount = 1;

            if (iLength % printLetterLength == 0)
            {
                partCount = iLength / printLetterLength;
            }
            else
            {
                partCount = iLength / printLetterLength + 1;
            }

            // Text that fits on one line still passes through SubStringByCharRight and ends with a
            // single CRLF.
            if (iLength <= printLetterLength)
            {

                TempString = str.SubStringByCharRight(printLetterLength, "\n");
                Outputstr = TempString + "\r\n";
                return Outputstr;
            }

            for (int i = 0; i < partCount; i++)
            {
                // Each pass takes a chunk from the remaining str, trims trailing whitespace,
                // appends the chunk with a CRLF and then removes it from str.
                TempString = StringExtensions.SubStringByCharRight(str, printLetterLength, "\n");
                TempString = TempString.TrimEnd();
                Outputstr = Outputstr + StringExtensions.SubStringByCharRight(TempString, printLetterLength, "\n") + "\r\n";

                if (TempString.Length > 0)
                {
                    // Only the first copy of the consumed chunk is removed; repeated text later in
                    // the string is kept.
                    str = str.RemoveFirst(TempString);
                }

            }
            return Outputstr;
        }


        static string BaseOutputString(string input, int printLetterLength)
        {
            string str = input;
            string Outputstr = "";
            string TempString = "";

            // Splits the text the same way as AddLinesForString, except that the final chunk gets
            // no trailing CRLF, so 3 parts produce two line breaks. The single-line case still
            // ends with a CRLF.
            int iLength = System.Text.Encoding.Default.GetBytes(str).Length;
            int partCount = 1;
            if (iLength % printLetterLength == 0)
            {
                partCount = iLength / printLetterLength;
            }
            else
            {
                partCount = iLength / printLetterLength + 1;
            }

            if (iLength <= printLetterLength)
            {

                TempString = str.SubStringByCharRight(printLetterLength, "\n");
                Outputstr = TempString + "\r\n";
                return Outputstr;
            }

            for (int i = 0; i < partCount; i++)
            {
                TempString = StringExtensions.SubStringByCharRight(str, printLetterLength, "\n");
                TempString = TempString.TrimEnd();
                if (i == partCount - 1)
                {//当最后一个的时候
                    Outputstr += StringExtensions.SubStringByCharRight(TempString, printLetterLength, "\n");
                }
                else
                {
                    Outputstr = Outputstr + StringExtensions.SubStringByCharRight(TempString, printLetterLength, "\n") + "\r\n";
                }

                if (TempString.Length > 0)
                {
                    str = str.RemoveFirst(TempString);
                }
            }
            return Outputstr;
        }
    }
}
