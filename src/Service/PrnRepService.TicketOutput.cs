/*
 * Builds receipt ticket lines from configured item sets and sends finished ticket lines to a
 * receipt printer over one of several transports. MakeTickInfo removes duplicate items from each
 * section and hands them to a builder chosen by ticket type. PrnTicketInfoList compares the
 * upper-cased configured printer port with fixed values to choose a transport: serial port, a raw
 * file handle, the spooler with raw bytes, a TCP socket, or a PrintDocument. The byte-based
 * transports all build the same stream: a font-size command and the text plus a terminator for
 * each line, then three line feeds and a partial cut. State is shared through the static
 * receiptSerialPort and m_fid fields and the global GlobalData.SysParainfo settings.
 */
using ZalroDex.Entity;
using ZalroDex.Ui.Service;
using ZalroDex.Utils;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace ZalroDex.Service
{
    public partial class PrnRepService
    {
        /// <summary>
        /// 小票打印入口
        /// </summary>
        public static List<PrnTicketInfo> MakeTickInfo(List<PrnItemSet> PrnHeadList, List<PrnItemSet> PrnMiddList, List<PrnItemSet> PrnEndList, PrnUserDefReceiptInfo TmpPrnUserDefReceiptInfo, PrnUserDefInfo TmpPrnUserDefInfo, int iTicketType, int iCurrRecNo, bool isPrePrint)
        {
            // Holds whichever builder result the switch below selects.
            List<PrnTicketInfo> list;
            // Each section keeps only the first item for each sItemName, in input order. For
            // example, head items A(x), B, A(y) become A(x), B. A null section becomes an empty
            // list, so the builders never receive null.
            List<PrnItemSet> headItems = new List<PrnItemSet>();
            if (PrnHeadList != null)
            {
                using (List<PrnItemSet>.Enumerator enumerator = PrnHeadList.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        PrnItemSet p = enumerator.Current;
                        // p is declared inside the loop, so each lambda captures the current item.
                        // Find is a linear scan, so deduplication is quadratic in section size.
                        if (headItems.Find((PrnItemSet c) => (c.sItemName == p.sItemName)) == null)
                        {
                            headItems.Add(p);
                        }
                    }
                }
            }
            List<PrnItemSet> middleItems = new List<PrnItemSet>();
            if (PrnMiddList != null)
            {
                using (List<PrnItemSet>.Enumerator enumerator = PrnMiddList.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        PrnItemSet p = enumerator.Current;
                        if (middleItems.Find((PrnItemSet c) => (c.sItemName == p.sItemName)) == null)
                        {
                            middleItems.Add(p);
                        }
                    }
                }
            }
            List<PrnItemSet> endItems = new List<PrnItemSet>();
            if (PrnEndList != null)
            {
                using (List<PrnItemSet>.Enumerator enumerator = PrnEndList.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        PrnItemSet p = enumerator.Current;
                        if (endItems.Find((PrnItemSet c) => (c.sItemName == p.sItemName)) == null)
                        {
                            endItems.Add(p);
                        }
                    }
                }
            }
            // Consumption and KT tickets take the user-defined info. Receipt and label tickets
            // take the receipt-specific info instead. Any other type returns an empty list, not
            // null.
            switch (iTicketType)
            {
                case (int)EnumDataSource.ConsumDoc:
                    list = MakeCDDTickInfo(headItems, middleItems, endItems, TmpPrnUserDefInfo, iCurrRecNo, isPrePrint);
                    break;

                case (int)EnumDataSource.KTDoc:
                    list = MakeKTDTickInfo(headItems, middleItems, endItems, TmpPrnUserDefInfo, iCurrRecNo, isPrePrint);
                    break;

                case (int)EnumDataSource.RecieptDoc:
                    list = MakeJZDTickInfo(headItems, middleItems, endItems, TmpPrnUserDefReceiptInfo, iCurrRecNo, isPrePrint);
                    break;

                case (int)EnumDataSource.LabelDoc:
                    list = MakeBQDTickInfo(headItems, middleItems, endItems, TmpPrnUserDefReceiptInfo, iCurrRecNo, isPrePrint);
                    break;

                default:
                    list = new List<PrnTicketInfo>();
                    break;
            }
            return list;
        }

        /// <summary>
        /// 方法作用：打印测试程序
        /// </summary>
        public static void PrinTestInfo(string sMasterStr, string sDetailStr)
        {
            // Empty or whitespace JSON leaves a default master object or an empty detail list, so
            // SavePrintLog always receives objects built here or by the deserializer.
            saleMasterInfo saleMasterInfo = new saleMasterInfo();
            if (!string.IsNullOrWhiteSpace(sMasterStr))
            {
                saleMasterInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<saleMasterInfo>(sMasterStr);
            }
            List<saleDetailInfo> list = new List<saleDetailInfo>();
            if (!string.IsNullOrWhiteSpace(sDetailStr))
            {
                list = Newtonsoft.Json.JsonConvert.DeserializeObject<List<saleDetailInfo>>(sDetailStr).ToList<saleDetailInfo>();
            }
            // Despite the method name, the only effect is writing a print log through
            // PrintService; nothing is sent to a printer here.
            PrintService printService = new PrintService();
            printService.SavePrintLog(saleMasterInfo, list);
        }

        /// <summary>
        /// Converts the remaining width into the number of characters a line can hold. Receipt and
        /// label tickets scale by 8 and divide by the font factor using integer division, so
        /// iFontTimes must be non-zero. For example, RemainPrnNum 48 with iFontTimes 16 gives
        /// 48*8/16 = 24. For other tickets, a font factor above 15 halves the width (48 gives 24),
        /// and anything else returns the width unchanged.
        /// </summary>
        private static int GetLinePrnCharNum(int RemainPrnNum, int iFontTimes, bool isJZDTicket, bool isBQDTicket)
        {
            int ValuePop = 6;
            if (isJZDTicket)
            {
                ValuePop = decimal.ToInt32(RemainPrnNum * 8 / iFontTimes);
            }
            else if (isBQDTicket)
            {
                ValuePop = decimal.ToInt32(RemainPrnNum * 8 / iFontTimes);
            }
            else if (iFontTimes > 15)
            {
                ValuePop = decimal.ToInt32(RemainPrnNum / 2);
            }
            else
            {
                ValuePop = decimal.ToInt32(RemainPrnNum);
            }
            return ValuePop;
        }

        /// <summary>
        /// 发送打印信息到打印机驱动
        /// </summary>
        /// <param name="PrnDrvInfo"></param>
        /// <returns></returns>
        private static EnumPrinterStatus DriverPrinterHandle(PrnSendDrvInfo PrnDrvInfo)
        {
            // An empty printer name, or one equal to the fixed sentinel value, fails before any
            // document is created.
            if (string.IsNullOrWhiteSpace(GlobalData.SysParainfo.ReceiptPrinterName) || GlobalData.SysParainfo.ReceiptPrinterName == WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("-1670387989"))
            {
                return EnumPrinterStatus.Exception;
            }
            PrintDocument printDocument = new PrintDocument();
            // Width comes from ReceiptLength*100*80/1066.8, truncated to int. For example, "80"
            // gives 640000/1066.8 ≈ 599.9, so the width is 599. double.Parse throws on a
            // non-numeric ReceiptLength, and that exception is not caught here.
            printDocument.DefaultPageSettings.PaperSize = new PaperSize(WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("-275751573"), (int)(double.Parse(GlobalData.SysParainfo.ReceiptLength) * 100.0 * 80.0 / 1066.8), 12897);
            printDocument.PrinterSettings.PrinterName = GlobalData.SysParainfo.ReceiptPrinterName;
            // StandardPrintController prints without showing a progress dialog. The page content
            // comes entirely from PrnDrvInfo.DriverPrintHandle.
            printDocument.PrintController = new StandardPrintController();
            printDocument.BeginPrint += PrintDocument_BeginPrint;
            printDocument.PrintPage += PrnDrvInfo.DriverPrintHandle;
            printDocument.EndPrint += PrintDocument_EndPrint;
            // Normal is returned once Print returns. Any failure shows up as an exception from
            // Print, not as the Exception status.
            printDocument.Print();
            return EnumPrinterStatus.Normal;
        }

        private static void PrintDocument_BeginPrint(object sender, PrintEventArgs e)
        {
        }

        private static void PrintDocument_EndPrint(object sender, PrintEventArgs e)
        {
        }

        /// <summary>
        /// 串口（COM/USB）打印小票机
        /// </summary>
        /// <param name="PrnLineList"></param>
        /// <returns></returns>
        private static EnumPrinterStatus SerialPortPrint(List<PrnTicketInfo> PrnLineList)
        {
            try
            {
                // The serial port object is created once and kept in the shared static field at
                // 9600 baud, no parity and 8 data bits. Later calls reuse it even if the
                // configured port has changed.
                if (receiptSerialPort == null)
                {
                    LogHelper.NotesToFile2(WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("194991111") + GlobalData.SysParainfo.PrinterPort.ToUpper() + WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("-623029652"));
                    receiptSerialPort = new SerialPort(GlobalData.SysParainfo.PrinterPort, 9600, Parity.None, 8);
                }
                if (!receiptSerialPort.IsOpen)
                {
                    // Errors from creating or opening the port are swallowed here. The IsOpen
                    // check below decides whether printing goes ahead.
                    receiptSerialPort.Open();
                }
            }
            catch
            {
            }
            if (!receiptSerialPort.IsOpen)
            {
                return EnumPrinterStatus.Exception;
            }
            List<byte[]> list = new List<byte[]>();
            byte[] ticketBytes = null;
            try
            {
                string s = "";
                foreach (PrnTicketInfo ticketLine in PrnLineList)
                {
                    s = ticketLine.sPrnLineStr;
                    // iHeigtTimes must have a value, or .Value throws. That exception is caught
                    // below and logged as a failed print.
                    list.Add(PrinterCmdUtils.fontSetTimes(ticketLine.iHeigtTimes.Value));
                    list.Add(Encoding.Default.GetBytes(s + WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("1171221285")));
                }
                try
                {
                    int extraFeedLines = 3;
                    // extraFeedLines always ends up 0, so the paper always feeds 3 lines before the cut.
                    extraFeedLines = 0;
                    list.Add(PrinterCmdUtils.nextLine(extraFeedLines + 3));
                }
                catch
                {
                }
                // The ticket always ends with three line feeds followed by a partial paper cut.
                list.Add(PrinterCmdUtils.feedPaperCutPartial());
                ticketBytes = PrinterCmdUtils.byteMerger(list);
                // The merged bytes are decoded back to text with the system default code page and
                // split on '\n'. Each piece is written with a single 0x0A byte between pieces. For
                // example, "A\nB\n" splits into "A", "B" and "", which writes A, LF, B, LF, and
                // then nothing, so every line feed is kept.
                string ticketText = Encoding.Default.GetString(ticketBytes);
                string[] splitLines = ticketText.Split('\n');
                int lineNo = 0;
                foreach (string lineText in splitLines)
                {
                    lineNo++;
                    // This allocation is replaced by the result of GetBytes on the next line.
                    byte[] lineBytes = new byte[lineText.Length];
                    lineBytes = Encoding.Default.GetBytes(lineText);
                    receiptSerialPort.Write(lineBytes, 0, lineBytes.Length);
                    if (lineNo != splitLines.Length)
                    {
                        byte[] lineFeed = new byte[1];
                        lineFeed[0] = 10;
                        receiptSerialPort.Write(lineFeed, 0, 1);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("493905581") + ex.Message);
                return EnumPrinterStatus.Exception;
            }
            finally
            {
                // The port is closed after every ticket, whether printing succeeded or failed, but
                // the SerialPort object stays in the field for the next call.
                if (receiptSerialPort != null)
                {
                    receiptSerialPort.Close();
                }
            }
            return EnumPrinterStatus.Normal;
        }

        private static bool OpenPort(string Port)
        {
            // Opens the port name as a file handle and stores it in the shared m_fid, which
            // WritePort, ReadPort and ClosePort all use. A handle of -1 is treated as failure.
            m_fid = CreateFile(Port, 1073741824u, 0, 0, 3, 0, 0);
            if (m_fid == -1)
            {
                return false;
            }
            return true;
        }

        private static bool WritePort(byte[] pHexBuf)
        {
            // Writes only while m_fid is not -1, passing a zero-initialised OVERLAPPED, and
            // returns WriteFile's result.
            if (m_fid != -1)
            {
                LptControl.OVERLAPPED lpOverlapped = default(LptControl.OVERLAPPED);
                int WritenLen = 0;
                return WriteFile(m_fid, pHexBuf, pHexBuf.Length, ref WritenLen, ref lpOverlapped);
            }
            return false;
        }

        /// <summary>
        /// Reads up to three bytes and joins their decimal values into one string. For example,
        /// bytes 0, 16 and 255 give "016255". Unread bytes stay 0, so reading nothing gives "000".
        /// </summary>
        private static string ReadPort()
        {
            byte[] statusBytes = new byte[3];
            string statusText = string.Empty;
            int length = 0;
            ReadFile(m_fid, statusBytes, 3, ref length, 0);
            if (statusBytes != null)
            {
                foreach (byte b in statusBytes)
                {
                    statusText += b.ToString();
                }
            }
            return statusText;
        }

        private static bool ClosePort()
        {
            return CloseHandle(m_fid);
        }

        /// <summary>
        /// 方法作用：USB打印小票机
        /// </summary>
        /// <param name="PrnLineList"></param>
        /// <returns></returns>
        private static EnumPrinterStatus UsbPortPrint(List<PrnTicketInfo> PrnLineList)
        {
            // The port handle must be opened before the status read and the write. ClosePort in
            // the finally block releases it on both the success and the failure path.
            if (!OpenPort(GlobalData.SysParainfo.PrinterPort))
            {
                return EnumPrinterStatus.Exception;
            }
            // The status string is only logged and does not affect whether printing continues.
            string printerStatus = ReadPort();
            LogHelper.NotesToFile(WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("783437531") + printerStatus);
            List<byte[]> list = new List<byte[]>();
            byte[] ticketBytes = null;
            try
            {
                string s = "";
                foreach (PrnTicketInfo ticketLine in PrnLineList)
                {
                    s = ticketLine.sPrnLineStr;
                    list.Add(PrinterCmdUtils.fontSetTimes(ticketLine.iHeigtTimes.Value));
                    list.Add(Encoding.Default.GetBytes(s + WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("1169660626")));
                }
                try
                {
                    int extraFeedLines = 3;
                    extraFeedLines = 0;
                    list.Add(PrinterCmdUtils.nextLine(extraFeedLines + 3));
                }
                catch
                {
                }
                list.Add(PrinterCmdUtils.feedPaperCutPartial());
                ticketBytes = PrinterCmdUtils.byteMerger(list);
                // The whole stream goes out in one write. WritePort's return value is not checked,
                // so Normal is returned whenever no exception occurs.
                WritePort(ticketBytes);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("-366018527") + ex.Message);
                return EnumPrinterStatus.Exception;
            }
            finally
            {
                ClosePort();
            }
            return EnumPrinterStatus.Normal;
        }

        /// <summary>
        /// 方法作用：USB驱动方式打印小票机
        /// </summary>
        /// <param name="PrnLineList"></param>
        /// <returns></returns>
        private static EnumPrinterStatus UsbDriverPrint(List<PrnTicketInfo> PrnLineList)
        {
            // Builds the same byte stream as the port transports, but sends it as raw data through
            // the spooler to the configured ReceiptPrinterName. There is no port to open or close.
            try
            {
                List<byte[]> list = new List<byte[]>();
                byte[] ticketBytes = null;
                string s = "";
                foreach (PrnTicketInfo ticketLine in PrnLineList)
                {
                    s = ticketLine.sPrnLineStr;
                    list.Add(PrinterCmdUtils.fontSetTimes(ticketLine.iHeigtTimes.Value));
                    list.Add(Encoding.Default.GetBytes(s + WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("-152060431")));
                }
                try
                {
                    int extraFeedLines = 3;
                    extraFeedLines = 0;
                    list.Add(PrinterCmdUtils.nextLine(extraFeedLines + 3));
                }
                catch
                {
                }
                list.Add(PrinterCmdUtils.feedPaperCutPartial());
                ticketBytes = PrinterCmdUtils.byteMerger(list);
                RawPrinterHelper.SendBytesToPrinter(GlobalData.SysParainfo.ReceiptPrinterName, ticketBytes);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("797571752") + ex.Message);
                return EnumPrinterStatus.Exception;
            }
            return EnumPrinterStatus.Normal;
        }

        /// <summary>
        /// 方法作用：USB驱动方式打印到指定打印机
        /// </summary>
        /// <param name="PrnLineList"></param>
        /// <param name="sPrinterName"></param>
        /// <returns></returns>
        public static EnumPrinterStatus PrintByUSB(List<PrnTicketInfo> PrnLineList, string sPrinterName)
        {
            try
            {
                List<byte[]> cmdList = new List<byte[]>();
                foreach (PrnTicketInfo PrnTicketItem in PrnLineList)
                {
                    cmdList.Add(PrinterCmdUtils.fontSetTimes(PrnTicketItem.iHeigtTimes.Value));
                    cmdList.Add(Encoding.Default.GetBytes(PrnTicketItem.sPrnLineStr + WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("-1223423606")));
                }
                try
                {
                    cmdList.Add(PrinterCmdUtils.nextLine(3));
                }
                catch
                {
                }
                cmdList.Add(PrinterCmdUtils.feedPaperCutPartial());
                byte[] sendBytes = PrinterCmdUtils.byteMerger(cmdList);
                RawPrinterHelper.SendBytesToPrinter(sPrinterName, sendBytes);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("-499796386") + ex.Message);
                return EnumPrinterStatus.Exception;
            }
            return EnumPrinterStatus.Normal;
        }

        /// <summary>
        /// 方法作用：网络打印小票机
        /// </summary>
        /// <param name="PrnTicketList"></param>
        /// <returns></returns>
        private static EnumPrinterStatus NetPrint(List<PrnTicketInfo> PrnTicketList)
        {
            // The address is parsed outside the try block, so a malformed JZDUserPrnIP throws to
            // the caller instead of returning Exception.
            IPAddress address = IPAddress.Parse(GlobalData.SysParainfo.JZDUserPrnIP);
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                List<byte[]> list = new List<byte[]>();
                byte[] ticketBytes = null;
                string s = "";
                foreach (PrnTicketInfo PrnTicketItem in PrnTicketList)
                {
                    s = PrnTicketItem.sPrnLineStr;
                    list.Add(PrinterCmdUtils.fontSetTimes(PrnTicketItem.iHeigtTimes.Value));
                    list.Add(Encoding.Default.GetBytes(s + WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("-2099596578")));
                }
                // Unlike the other transports, the three-line feed is not wrapped in its own try
                // block, so a failure here fails the whole print.
                list.Add(PrinterCmdUtils.nextLine(3));
                list.Add(PrinterCmdUtils.feedPaperCutPartial());
                ticketBytes = PrinterCmdUtils.byteMerger(list);
                string ticketText = Encoding.Default.GetString(ticketBytes);
                string[] splitLines = ticketText.Split('\n');
                // The connection to TCP port 9100 is made only after the whole byte stream is
                // built. A connect failure is therefore logged and reported as Exception, and the
                // socket is still closed in finally.
                socket.Connect(new IPEndPoint(address, 9100));
                int lineNo = 0;
                foreach (string lineText in splitLines)
                {
                    lineNo++;
                    byte[] lineBytes = new byte[lineText.Length];
                    lineBytes = Encoding.Default.GetBytes(lineText);
                    socket.Send(lineBytes, lineBytes.Length, SocketFlags.None);
                    if (lineNo != splitLines.Length)
                    {
                        byte[] lineFeed = new byte[1];
                        lineFeed[0] = 10;
                        socket.Send(lineFeed, 1, SocketFlags.None);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("-900177986") + ex.Message);
                return EnumPrinterStatus.Exception;
            }
            finally
            {
                if (socket != null)
                {
                    socket.Close();
                }
            }
            return EnumPrinterStatus.Normal;
        }

        /// <summary>
        /// 方法作用：小票打印机入口
        /// </summary>
        /// <param name="SendList"></param>
        public static void PrnTicketInfoList(List<PrnTicketInfo> SendList)
        {
            // A null or empty list sends nothing. A port value that matches none of the branches
            // below also sends nothing. The status returned by each transport is discarded.
            List<PrnTicketInfo> list = new List<PrnTicketInfo>();
            list = SendList;
            string text = WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("-1257003718");
            if (list != null && list.Count > 0)
            {
                // The port setting is upper-cased before comparison, so the fixed values it is
                // compared with must be upper case to match.
                text = GlobalData.SysParainfo.PrinterPort.ToUpper();
                if (text == WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("1014093560")
                    || text == WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("-473971603")
                    || text == WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("32247355")
                    || text == WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("-1293099474"))
                {
                    UsbPortPrint(list);
                }
                else if (text == WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("1927668741")
                    || text == WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("1005210203")
                    || text == WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("1572586717")
                    || text == WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("-595522639"))
                {
                    SerialPortPrint(list);
                }
                else if (text == WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("438055886"))
                {
                    UsbDriverPrint(list);
                }
                else if (text == WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("1987583447"))
                {
                    // The driver path copies settings into a PrnSendDrvInfo with empty logo and QR
                    // code fields and no bill-number barcode. Each line is deep-cloned, so the
                    // page handler works on copies instead of the caller's list.
                    PrnSendDrvInfo PrnTicketList = new PrnSendDrvInfo();
                    PrnTicketList.HeadLogoUrl = "";
                    PrnTicketList.EndLogoUrl = "";
                    PrnTicketList.ReceiptLength = GlobalData.SysParainfo.ReceiptLength;
                    PrnTicketList.FeedingEndLines = WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("1014093560");
                    PrnTicketList.ReceiptType = 1;
                    PrnTicketList.SourceQrcodeURI = "";
                    PrnTicketList.SourceQrcodeText = "";
                    PrnTicketList.bPrnBillNoBarCode = false;
                    foreach (PrnTicketInfo item in list)
                    {
                        PrnTicketList.PrnTicketInfoList.Add(item.DeepClone<PrnTicketInfo>());
                    }
                    DriverPrinterHandle(PrnTicketList);
                }
                else if (text == WWhpX6ilD2HmLwF5wa2.SrphmQQAaHG("451824431"))
                {
                    NetPrint(list);
                }
            }
        }
    }
}
