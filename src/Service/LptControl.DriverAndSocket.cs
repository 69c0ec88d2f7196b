/*
 * Prints to receipt and label printers along several paths: big-font text and raster images go out
 * as command bytes, receipts and labels are drawn through the Windows print driver from three-part
 * templates, and raw bytes can be sent to a networked printer over TCP. Receipt printing and
 * BigPrintText pick their route by whether SysParainfo.PrinterPort contains "usb", ignoring case.
 * The driver paths load head, middle and end template lists and store them in static fields. They
 * deep-clone the data, build a ticket list with PrnRepService.MakeTickInfo and let a printSendInfo
 * handler draw the page. DrawPrintImage reads the static qrCodePath and clears it after printing,
 * while label numbering advances the static labelSerialNo across calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Xsl;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using ZalroDex.Entity;

using System.Net;
using System.Net.Sockets;


namespace ZalroDex.Service
{
    public partial class LptControl
    {
        /// <summary>
        /// 打印大字号
        /// </summary>
        /// <param name="text">打印文字</param>
        public static void BigPrintText(string text)
        {
            // Non-USB path. Here PrinterPort is the port passed to ForSendLptCom. The
            // start and end commands are comma-separated decimal codes, each turned into one char,
            // so "27,33,48" becomes 3 chars. A blank or non-numeric entry makes int.Parse throw.
            if (!GlobalData.SysParainfo.PrinterPort.ToLower().Contains("usb"))
            {
                //发送打印
                String[] sCmd = GlobalData.SysParainfo.PrinterStartCmd.Split(',');
                String[] eCmd = GlobalData.SysParainfo.PrinterEndCmd.Split(',');
                if (sCmd.Length > 0)
                {
                    string bytestr = string.Empty;

                    foreach (var item in sCmd)
                    {
                        // Each decimal code becomes one char, for example "27" becomes the char
                        // 0x1B; a code outside 0..65535 makes Convert.ToChar throw
                        // OverflowException.
                        bytestr += Convert.ToChar(int.Parse(item));
                    }
                    ForSendLptCom(bytestr, GlobalData.SysParainfo.PrinterPort);

                    // Between the start and end command strings the text is only written to the log.
                    LogHelper.NotesToFile(text + "\r\n");
                    LogHelper.NotesToFile("BigPrintText");

                    bytestr = string.Empty;

                    foreach (var item in eCmd)
                    {
                        bytestr += Convert.ToChar(int.Parse(item));
                    }
                    ForSendLptCom(bytestr, GlobalData.SysParainfo.PrinterPort);
                }
            }
            else
            {
                // USB path: the size command goes to the printerName field, while the "115" check
                // below reads SysParainfo.PrinterName, so the two names come from different
                // places.
                string szCommands = USBControl.SetFontSizeBig(2);
                RawPrinterHelper.SendStringToPrinter(printerName, szCommands);
                if (GlobalData.SysParainfo.PrinterName == "115")
                {
                    szCommands = USBControl.SetFontSizeBigByEN(2);
                    RawPrinterHelper.SendStringToPrinter(printerName, szCommands);
                }
                // The text follows the size commands in the same raw stream, so it prints
                // enlarged.
                RawPrinterHelper.SendStringToPrinter(printerName, text);

                // Sending size 0 right after the text keeps later output from staying enlarged;
                // CancelBigPrintText acts only on the USB path, which matches this branch.
                CancelBigPrintText();
            }
        }
        /// <summary>
        /// 取消大字号
        /// </summary>
        public static void CancelBigPrintText()
        {
            // On a non-USB port this method sends nothing.
            if (GlobalData.SysParainfo.PrinterPort.ToLower().Contains("usb"))
            {
                String szCommands = USBControl.SetFontSizeBig(0);
                RawPrinterHelper.SendStringToPrinter(printerName, szCommands);

                if (GlobalData.SysParainfo.PrinterName == "115")
                {
                    szCommands = USBControl.SetFontSizeBigByEN(0);
                    RawPrinterHelper.SendStringToPrinter(printerName, szCommands);
                }
            }
        }

        /// <summary>
        /// 打印图片
        /// </summary>
        /// <param name="image">图片文件</param>
        public static void PrintImage(Image image)
        {
            // A null image returns before anything is sent to the printer.
            if (image == null) return;
            //通过图片参数获取图片对象
            Bitmap data = new Bitmap(image);
            //设置ESC控制代码
            string[] command = "1B 2A 00 00 00".Split(' ');

            // The five hex tokens parse to the bytes 0x1B 0x2A 0x00 0x00 0x00, which are sent once
            // before any image data.
            byte[] bCommand = new byte[command.Length];

            for (int i = 0; i < command.Length; i++)
            {
                bCommand[i] = Convert.ToByte(command[i], 16);
            }
            //设置打印机进入打印图片状态
            SendLptCom(bCommand);
            //初始化为无符号整形
            // Each column then sends the three bytes of its 24 dots.
            Array.Resize(ref bCommand, 3);
            // After Array.Resize keeps the first three bytes, they are zeroed and reused as the
            // 24-dot accumulator for one column (3 bytes × 8 bits).
            bCommand[0] = 0x00;
            bCommand[1] = 0x00;
            bCommand[2] = 0x00;

            // ESC * m nL nH: m=33 selects the 24-dot double-density bit-image mode of ESC/POS, and
            // the width goes low byte first, so a width of 384 gives nL=128 and nH=1.
            byte[] bitImageCommand = new byte[] { 0x1B, 0x2A, 0x00, 0x00, 0x00 };
            bitImageCommand[2] = 33;   // 高密度打印
            bitImageCommand[3] = (byte)(data.Width % 256);
            bitImageCommand[4] = (byte)(data.Width / 256);

            // One pass per band of 24 rows, run Height/24 + 1 times: a height of 50 gives 3 bands
            // with 2 real rows in the last one, and a height of 48 also gives 3, the last all
            // blank.
            for (int i = 0; i < (data.Height / 24) + 1; i++)
            {
                //发送打印指令
                SendLptCom(bitImageCommand);
                for (int x = 0; x < data.Width; x++)
                {
                    for (int k = 0; k < 24; k++)
                    {
                        // Rows past the bitmap's bottom are skipped, so their bits stay 0 and
                        // print white.
                        if (((i * 24) + k) < data.Height)
                        {
                            // 获取一个点的颜色
                            Color dot = data.GetPixel(x, (i * 24) + k);
                            // Only the red channel decides: pure blue (0,0,255) prints as a dot,
                            // but near-black (10,10,10) does not.
                            if (dot.R == 0)
                            {
                                // k/8 picks byte 0..2 and 128 >> (k%8) sets bits from the high
                                // end, so the top row of the band is the high bit of byte 0; for
                                // k=9 this adds 0x40 to byte 1. Each bit is added at most once per
                                // column, so += acts like a bitwise OR.
                                bCommand[k / 8] += (byte)(128 >> (k % 8));
                            }
                        }
                    }
                    //打印当前字节.
                    SendLptCom(bCommand);
                    // The accumulator is cleared after each column so bits don't carry into the
                    // next one.
                    bCommand[0] = 0x00;
                    bCommand[1] = 0x00;
                    bCommand[2] = 0x00;
                }
                // A line feed after each band moves the paper down before the next 24 rows.
                byte[] Enter = new byte[] { 0x0A };
                SendLptCom(Enter);
            }
            //打印完成
            LogHelper.NotesToFile("打印完成");
        }

        /// <summary>
        /// 打印图片
        /// </summary>
        public static void DrawPrintImage()
        {
            // Nothing prints unless qrCodePath is set; the document has no printer name set, so
            // PrintDocument uses the system default printer.
            if (string.IsNullOrWhiteSpace(qrCodePath)) return;

            PrintDocument printDoc = new PrintDocument();
            //定义打印事件  
            printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint2);
            // printDoc_PrintPage does the drawing; the begin and end handlers are empty.
            printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
            printDoc.EndPrint += new PrintEventHandler(printDoc_EndPrint2);

            // Print() runs the whole job before returning, so clearing the path afterwards makes
            // later calls return early until a new path is set.
            printDoc.Print();

            qrCodePath = "";
        }

        /// <summary>
        /// 主打印方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        private static void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            // The handler checks the path again; with a blank path the page prints empty.
            if (!string.IsNullOrWhiteSpace(qrCodePath))
            {
                // Only the log text depends on PrePrintGenQRCode; the drawing is the same either
                // way.
                if (GlobalData.SysParainfo.PrePrintGenQRCode == "2")
                {
                    LogHelper.NotesToFile("Start PrintPJD");
                }
                else
                {
                    LogHelper.NotesToFile("Start PrintJZD");
                }

                Image img = Image.FromFile(qrCodePath);
                Rectangle rect = new Rectangle(0, 0, 100, 100);
                // The whole source image in pixels is scaled into a 100×100 box at the page
                // origin, so the aspect ratio is not kept: a 200×100 image is squeezed to a
                // square. HasMorePages is not set, so only one page prints.
                e.Graphics.DrawImage(img, rect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Measures str in Encoding.Default bytes against the field width typelen and returns
        /// through the refs the text to print (restr) and how many lines it needs (strnum). A null,
        /// empty or whitespace-only str counts as length 0 and comes back unchanged with one line.
        /// </summary>
        static void GetPrnStrListNum(string str, int typelen, int prnMode, ref string restr, ref int strnum)
        {
            int strLen = 0;
            int overflowBytes = 0;
            int lineCount = 1;
            string tmpstr = "";
            if (String.IsNullOrEmpty(str) || String.IsNullOrWhiteSpace(str))
                strLen = 0;
            else
                strLen = System.Text.Encoding.Default.GetBytes(str).Length;

            // For example, with strLen 25 and typelen 10 the overflow is 15 bytes; if it is zero
            // or less, the string fits as is.
            overflowBytes = strLen - typelen;
            if (overflowBytes > 0)
            {
                // Mode 0 cuts the overflow bytes off the right end, and mode 1 truncates to
                // typelen with a "…" marker; both keep a single line. For any mode other than 0, 1
                // or 2, an overflowing string comes back as "" with one line.
                if (prnMode == 0)
                {
                    lineCount = 1;
                    tmpstr = str;
                    tmpstr = cutRightSubstring(tmpstr,overflowBytes);
                }
                else if (prnMode == 1)
                {
                    lineCount = 1;
                    tmpstr = str;
                    tmpstr = tmpstr.SubStringByCharLeft(typelen, "…");
                }
                else if (prnMode == 2)
                {
                    // Mode 2 keeps the full text and takes the ceiling of the division: 25 bytes
                    // at width 10 gives 3 lines, 20 gives 2. Here a typelen of 0 makes the
                    // division throw DivideByZeroException.
                    tmpstr = str;
                    if (strLen % typelen == 0)
                        lineCount = strLen / typelen;
                    else
                        lineCount = strLen / typelen + 1;
                }
            }
            else
            {
                tmpstr = str;
                lineCount = 1;
            }

            restr = tmpstr;
            strnum = lineCount;
        }

        #region 显示格式化，比如小数点位置
        /// <summary>
        /// All four format strings are identical, so iType does not change the result: "3.456"
        /// gives "3.46", "2.10" gives "2.1" and "5" gives "5". float.Parse follows the current
        /// culture and throws on text that isn't a number.
        /// </summary>
        static string FormatDisplayValue(int iType, string sValue)
        {
            string rtnStr = "";
            string gQtyDigit = "{0:0.##}";
            string gAmtDigit = "{0:0.##}";
            string gNOPDigit = "{0:0.##}";
            string gWCDigit = "{0:0.##}";

            switch (iType)
            {
                case 0:
                    rtnStr = String.Format(gQtyDigit, float.Parse(sValue));
                    break;
                case 1:
                    rtnStr = String.Format(gAmtDigit, float.Parse(sValue));
                    break;
                case 2:
                    rtnStr = String.Format(gNOPDigit, float.Parse(sValue));
                    break;
                case 3:
                    rtnStr = String.Format(gWCDigit, float.Parse(sValue));
                    break;
                default:
                    rtnStr = String.Format(gQtyDigit, float.Parse(sValue));
                    break;
            }
            return rtnStr;
        }
        #endregion

        #region 打印机打印的内容多样化设置
        /// <summary>
        /// 定义打印机显示格式
        /// </summary>
        /// <param name="sFontName"></param>
        /// <param name="iFontNo"></param>
        /// <param name="iSolid"></param>
        /// <param name="iUnderline"></param>
        /// <returns></returns>
        public static Font PrnSetFont(string sFontName, int iFontNo, int iSolid, int iUnderline)
        {
            Font objFont = null;

            // Only a value of exactly 1 turns on underline or bold, and any other value leaves it
            // off; iFontNo is the size in points, the default unit of this Font constructor.
            if (iUnderline == 1)
            {
                if (iSolid == 1)
                {
                    objFont = new Font(sFontName, iFontNo, FontStyle.Bold | FontStyle.Underline);
                }
                else
                {
                    objFont = new Font(sFontName, iFontNo, FontStyle.Underline);
                }
            }
            else
            {
                if (iSolid == 1)
                {
                    objFont = new Font(sFontName, iFontNo, FontStyle.Bold);
                }
                else
                {
                    objFont = new Font(sFontName, iFontNo, FontStyle.Regular);
                }
            }
            return objFont;
        }
        #endregion

        #region 新增小票打印方法

        /// <summary>
        /// 驱动打印机打印
        /// 按模板打印
        /// </summary>
        /// <param name="sRepName">打印模板</param>
        /// <param name="tmpPrnInfo">打印数据对象</param>
        /// <returns></returns>
        public static int PrintJZDByDriver(string sRepName, PrnUserDefReceiptInfo tmpPrnInfo)
        {
            // Every path leaves this at 0, so callers cannot tell whether printing succeeded.
            int iRtnStatusCode = 0;

            if (sRepName != "" && !String.IsNullOrWhiteSpace(sRepName))
            {
                string repName = sRepName;//模板名称
                List<PrnItemSet> itemSetList = new List<PrnItemSet>();//模板标题
                List<PrnItemSet> lstItemSetList = new List<PrnItemSet>();//模板表头
                List<PrnItemSet> bottomItemSetList = new List<PrnItemSet>();//模板页脚
                UserPrnDynamic tmpRepDB = new UserPrnDynamic();
                // Each template part is loaded by name for the receipt data source: Head, Middle
                // and End.
                itemSetList = tmpRepDB.GetRepDBItemSetList(repName, (int)EnumDataSource.RecieptDoc, (int)EnumRepPartType.Head);
                lstItemSetList = tmpRepDB.GetRepDBItemSetList(repName, (int)EnumDataSource.RecieptDoc, (int)EnumRepPartType.Middle);
                bottomItemSetList = tmpRepDB.GetRepDBItemSetList(repName, (int)EnumDataSource.RecieptDoc, (int)EnumRepPartType.End);

                // These static fields are overwritten on every call and then passed to
                // MakeTickInfo below.
                jzdHeadItemSetList = itemSetList;             //模板标题
                jzdMiddleItemSetList = lstItemSetList;           //模板表头
                jzdEndItemSetList = bottomItemSetList;      //模板页脚

                if (tmpPrnInfo != null)
                {
                    // The stored copy is a deep clone, while MakeTickInfo is given the caller's
                    // tmpPrnInfo itself.
                    jzdReceiptInfo = tmpPrnInfo.DeepClone();
                }
                else
                    jzdReceiptInfo = null;

                // With a null tmpPrnInfo, only the ticket list is filled in on sendInfo.
                printSendInfo sendInfo = new printSendInfo();

                if (tmpPrnInfo != null)
                {
                    sendInfo.isNewPrePrint = tmpPrnInfo.isNewPrePrint;
                    sendInfo.QrCodePath = tmpPrnInfo.QrCodePath;
                    sendInfo.PrnBillNo = tmpPrnInfo.BillNo;
                }

                sendInfo.PrnTicketInfoList = PrnRepService.MakeTickInfo(jzdHeadItemSetList, jzdMiddleItemSetList, jzdEndItemSetList, tmpPrnInfo, null, (int)EnumDataSource.RecieptDoc, 0, ticketPreFlag);

                //通道 USB or 网口
                try
                {
                    // The USB route hands the ticket list to PrnRepService.PrintByUSB by
                    // ReceiptPrinterName; otherwise PrintJZDBySocket prints through a
                    // PrintDocument. Exceptions from either route are caught and dropped, and the
                    // result stays 0.
                    if (GlobalData.SysParainfo.PrinterPort.ToLower().Contains("usb"))
                    {
                        PrnRepService.PrintByUSB(sendInfo.PrnTicketInfoList, GlobalData.SysParainfo.ReceiptPrinterName);
                    }
                    else
                    {
                        PrintJZDBySocket(sendInfo);
                    }
                }
                catch
                {
                }
            }
            else
                iRtnStatusCode = 0;

            return iRtnStatusCode;
        }

        private static void PrintJZDBySocket(printSendInfo printInfo)
        {
            //定义报表格式
            PrintDocument printDoc = new PrintDocument();
            //页面设置
            if (GlobalData.SysParainfo.JZDPageWidth == "57")
            {
                // PaperSize uses hundredths of an inch; 57 is a fixed case of width 314. Any other
                // value goes through the formula, so "80" gives 80×100×80/1066.8 ≈ 599.9,
                // truncated to 599. A non-numeric width makes double.Parse throw into the caller's
                // catch.
                printDoc.DefaultPageSettings.PaperSize = new PaperSize("Custum-Paper", 314, 12874);
            }
            else
            {
                printDoc.DefaultPageSettings.PaperSize = new PaperSize("Custum-Paper", (int)(double.Parse(GlobalData.SysParainfo.JZDPageWidth) * 100 * 80 / 1066.8), 12897);
            }
            printDoc.PrinterSettings.PrinterName = GlobalData.SysParainfo.ReceiptPrinterName;
            // StandardPrintController prints without the progress dialog that PrintDocument shows
            // by default.
            printDoc.PrintController = new StandardPrintController();
            //定义打印事件
            printDoc.BeginPrint += new PrintEventHandler(printJZD_BeginPrint);
            // The handler is an instance method of this printInfo, so the page draws the ticket
            // list built for this job.
            printDoc.PrintPage += new PrintPageEventHandler(printInfo.JZDDriverPrintHandle);
            printDoc.EndPrint += new PrintEventHandler(printJZD_EndPrint);

            printDoc.Print();
        }

        /// <summary>
        /// 打印标签
        /// </summary>
        /// <param name="sRepName">标签报表名称</param>
        /// <param name="tmpPrnInfo">标签报表数据对象</param>
        /// <param name="iCurrRecNo">当前记录项</param>
        /// <param name="iPrnNums">打印份数</param>
        /// <returns></returns>
        public static int PrintBQDByDriver(string sRepName, PrnUserDefReceiptInfo tmpPrnInfo, int iCurrRecNo, int iPrnNums)
        {
            // As with receipts, 0 is returned on every path.
            int iRtnStatusCode = 0;

            if (sRepName != "" && !String.IsNullOrWhiteSpace(sRepName))
            {
                string repName = sRepName;
                List<PrnItemSet> itemSetList = new List<PrnItemSet>();
                List<PrnItemSet> lstItemSetList = new List<PrnItemSet>();
                List<PrnItemSet> bottomItemSetList = new List<PrnItemSet>();
                UserPrnDynamic tmpRepDB = new UserPrnDynamic();
                // Same three-part template load as receipts, but from the label data source.
                itemSetList = tmpRepDB.GetRepDBItemSetList(repName, (int)EnumDataSource.LabelDoc, (int)EnumRepPartType.Head);
                lstItemSetList = tmpRepDB.GetRepDBItemSetList(repName, (int)EnumDataSource.LabelDoc, (int)EnumRepPartType.Middle);
                bottomItemSetList = tmpRepDB.GetRepDBItemSetList(repName, (int)EnumDataSource.LabelDoc, (int)EnumRepPartType.End);

                bqdHeadItemSetList = itemSetList;         //标签模板标题
                bqdMiddleItemSetList = lstItemSetList;       //标签模板表格
                bqdEndItemSetList = bottomItemSetList;  //标签模板页脚

                if (tmpPrnInfo != null)
                {
                    bqdReceiptInfo = tmpPrnInfo.DeepClone();
                }
                else
                    bqdReceiptInfo = null;

                int iList = 0;
                int iPrnNum = iPrnNums;                                                 //打印份数
                string sBQDBillAmount = "";                                             //按单据数量打的字符串
                string sBQDOrigAmount = "";                                             //标签数量的原始字符串
                string sBQDNumAndBillNumAmount = "";                                    //条码序列号及标签数量
                int iRow = 1;                                                           //商品数量

                //判断是定尺打印还是打印吊牌
                if (tmpPrnInfo.SaleDetailList.FindAll(t => t.isPass == 1).Count > 0)
                {
                    // If any detail line has isPass == 1, iList is 0 and copies are numbered
                    // within this call. Otherwise iList is the total Qty of lines with NoBarQty >
                    // 0 or isPass == 0, converted to Int16, which throws above 32767.
                    iList = 0;
                }
                else
                    iList = Convert.ToInt16(tmpPrnInfo.SaleDetailList.Where(t => t.NoBarQty > 0 || t.isPass == 0).Sum(t => t.Qty));

                // EditNumFlag 1 shows the line amount and length, for example RRAmt 25 and Qty 2.5
                // give "25.0元/2.5米". Otherwise it shows the unit price, so 30 / 2 gives "15.0元".
                if (tmpPrnInfo.SaleDetailList[iCurrRecNo].EditNumFlag == 1)
                {
                    sBQDBillAmount = tmpPrnInfo.SaleDetailList[iCurrRecNo].RRAmt.ToString("N1") + "元/" + tmpPrnInfo.SaleDetailList[iCurrRecNo].Qty + "米";
                }
                else
                {
                    sBQDBillAmount = (tmpPrnInfo.SaleDetailList[iCurrRecNo].RRAmt / tmpPrnInfo.SaleDetailList[iCurrRecNo].Qty).ToString("N1") + "元";
                }

                // Numbering runs over the whole bill through the static labelSerialNo, which keeps
                // going across calls. With labelSerialNo 3, iList 10 and two copies, the labels
                // read "--3/10" and "--4/10".
                if (iList > 0)         //按号型的用这一条
                {
                    if (iPrnNum < 1) iPrnNum = 1;

                    for (int i = 0; i < iPrnNum; i++)
                    {
                        // The base text is saved and restored around each copy so the suffixes
                        // don't pile up.
                        sBQDOrigAmount = sBQDBillAmount;
                        sBQDBillAmount = sBQDBillAmount + "--" + labelSerialNo.ToString() + "/" + iList.ToString();
                        sBQDNumAndBillNumAmount = "--" + labelSerialNo.ToString() + "/" + iList.ToString();

                        tmpPrnInfo.BQDAmount = sBQDBillAmount;
                        tmpPrnInfo.BQDSerialNo = sBQDNumAndBillNumAmount;
                        printSendInfo sendInfo = new printSendInfo();
                        sendInfo.isNewPrePrint = tmpPrnInfo.isNewPrePrint;
                        sendInfo.QrCodePath = tmpPrnInfo.QrCodePath;

                        // Each copy gets its own MakeTickInfo pass, because BQDAmount and
                        // BQDSerialNo on tmpPrnInfo change for every copy.
                        sendInfo.PrnTicketInfoList = PrnRepService.MakeTickInfo(itemSetList, lstItemSetList, bottomItemSetList, tmpPrnInfo, null, 4, iCurrRecNo, ticketPreFlag);

                        PrintBQDBySocket(sendInfo);

                        sBQDBillAmount = sBQDOrigAmount;
                        iRow = iRow + 1;
                        labelSerialNo++;
                    }
                }
                else
                {
                    // Without a bill total, copies are numbered within this call, and only when
                    // there is more than one: 3 copies give "--1/3", "--2/3" and "--3/3". A count
                    // below 1 prints one copy.
                    if (iPrnNum < 1) iPrnNum = 1;
                    for (int i = 0; i < iPrnNum; i++)
                    {
                        sBQDOrigAmount = sBQDBillAmount;
                        if (iPrnNum > 1)
                        {
                            sBQDBillAmount = sBQDBillAmount + "--" + (i + 1).ToString() + "/" + iPrnNum.ToString();
                        }

                        tmpPrnInfo.BQDAmount = sBQDBillAmount;
                        // The serial text comes from the static labelSerialText, not from
                        // labelSerialNo.
                        tmpPrnInfo.BQDSerialNo = labelSerialText;

                        printSendInfo sendInfo = new printSendInfo();
                        sendInfo.isNewPrePrint = tmpPrnInfo.isNewPrePrint;
                        sendInfo.QrCodePath = tmpPrnInfo.QrCodePath;

                        // The bqd fields hold the same lists loaded above, so this passes the same
                        // templates as the local lists.
                        sendInfo.PrnTicketInfoList = PrnRepService.MakeTickInfo(itemSetList, bqdMiddleItemSetList, bqdEndItemSetList, tmpPrnInfo, null, (int)EnumDataSource.LabelDoc, iCurrRecNo, ticketPreFlag);

                        PrintBQDBySocket(sendInfo);

                        sBQDBillAmount = sBQDOrigAmount;
                    }
                }
            }
            else
            {
                iRtnStatusCode = 0;
            }
            return iRtnStatusCode;
        }

        private static void PrintBQDBySocket(printSendInfo printInfo)
        {
            try
            {
                //定义报表格式
                PrintDocument printDoc = new PrintDocument();

                float width = 40;
                float height = 30;
                //从标签打印的纸张高，宽中取
                width = Convert.ToSingle(GlobalData.SysParainfo.RepWidth) * 10;
                height = Convert.ToSingle(GlobalData.SysParainfo.RepHeight) * 10;

                MyPageSize mysize = new MyPageSize();
                string FormName = "LabelMode";
                // A form named "LabelMode" of this size is set on the label printer and then read
                // back as the page's paper size.
                mysize.SetPrintForm(GlobalData.SysParainfo.LabelPrnName, FormName, width, height);
                PaperSize newsize = mysize.GetPrintForm(GlobalData.SysParainfo.LabelPrnName, FormName);
                printDoc.DefaultPageSettings.PaperSize = newsize;
                //定制纸张重要！否则会出现页边距
                foreach (PaperSize cus in printDoc.PrinterSettings.PaperSizes)
                {
                    if (cus.PaperName == "LabelMode" && cus.Height == width && cus.Height == height)
                    {
                        printDoc.DefaultPageSettings.PaperSize = cus;
                        break;
                    }
                }

                printDoc.PrinterSettings.PrinterName = GlobalData.SysParainfo.LabelPrnName;
                printDoc.PrintController = new StandardPrintController();
                //定义打印事件
                printDoc.BeginPrint += new PrintEventHandler(printDoc_BeginPrint1);
                printDoc.PrintPage += new PrintPageEventHandler(printInfo.BQDDriverPrintHandle);
                printDoc.EndPrint += new PrintEventHandler(printDoc_EndPrint1);

                // Any failure while building or printing the label is swallowed without logging.
                printDoc.Print();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The begin and end handlers below have empty bodies, so hooking them has no effect when a
        /// job starts or ends.
        /// </summary>
        private static void printDoc_BeginPrint2(object sender, PrintEventArgs e)
        {
        }

        private static void printDoc_EndPrint2(object sender, PrintEventArgs e)
        {
        }

        private static void printDoc_BeginPrint3(object sender, PrintEventArgs e)
        {
        }

        private static void printDoc_EndPrint3(object sender, PrintEventArgs e)
        {
        }

        private static void printJZD_BeginPrint(object sender, PrintEventArgs e)
        {
        }

        private static void printJZD_EndPrint(object sender, PrintEventArgs e)
        {
        }

        private static void printDoc_BeginPrint1(object sender, PrintEventArgs e)
        {
        }

        private static void printDoc_EndPrint1(object sender, PrintEventArgs e)
        {
        }
        #endregion

        //-------------socket

        internal static int UserSendSocketCmd(string ip, int port, byte[] data)
        {
            // Returns 0 by default, -1 when connect, send or receive fails, and otherwise the
            // first four reply bytes read as an Int32 in machine byte order.
            int i = 0;
            try
            {
                byte[] bytes = new byte[1024];
                // A malformed IP makes Parse throw before any socket exists; the outer catch logs
                // it and 0 is returned.
                IPAddress ipAddress = System.Net.IPAddress.Parse(ip);
                //创建一个 Socket 对象，如果用 TCP 连接进行通信，请使用 SocketType.Stream 类型；
                //如果用 UDP 进行通信，请使用 SocketType.Dgram 类型 .
                Socket senderSock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                //创建包含远程主机的网络地址的 EndPoint
                try
                {
                    //使用给定服务的 Internet 地址建立对远程主机的连接  
                    senderSock.Connect(new IPEndPoint(ipAddress, port));
                    senderSock.Send(data, data.Length, SocketFlags.None);

                    // Receive blocks until the printer replies or closes the connection; a close
                    // returns 0 bytes and leaves the result at 0.
                    int received = senderSock.Receive(bytes, bytes.Length, SocketFlags.None);
                    if (received > 0)
                    {
                        // A reply shorter than four bytes is padded by the zeroed buffer: a single
                        // byte 0x05 yields 5 on a little-endian machine.
                        i = BitConverter.ToInt32(bytes, 0);
                    }
                }
                catch
                {
                    i = -1;
                    LogHelper.NotesToFile(ip + "  " + port + "  异常");
                }
                finally
                {
                    // The socket is closed whether the exchange succeeded or failed.
                    if (senderSock != null)
                        senderSock.Close();
                }
            }
            catch (Exception exx)
            {
                LogHelper.NotesToFile("异常传入错误ip信息：" + exx.Message);
            }
            return i;
        }

        /// <summary>
        /// 发送打印信息到打印机
        /// </summary>
        /// <param name="ip">打印机IP</param>
        /// <param name="port">打印机端口</param>
        /// <param name="data">报表数据</param>
        public static void SendSocketMsgAll(string ip, int port, byte[] data)
        {
            // Errors are logged and not rethrown: the outer catch covers bad IP text, and the
            // inner catch covers connect and send failures.
            try
            {
                IPAddress ipAddress = System.Net.IPAddress.Parse(ip);
                Socket senderSock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    senderSock.Connect(new IPEndPoint(ipAddress, port));
                    // The whole buffer goes out in one Send, and no reply is read.
                    senderSock.Send(data, data.Length, SocketFlags.None);
                }
                catch (Exception exp)
                {
                    LogHelper.NotesToFile(ip + "  " + port + "异常:" + exp.Message);
                }
                finally
                {
                    if (senderSock != null)
                        senderSock.Close();
                }
            }
            catch (Exception exx)
            {
                LogHelper.NotesToFile("异常传入错误ip信息：" + exx.Message);
            }
        }


        /// <summary>
        /// 发送打印信息到打印机
        /// </summary>
        /// <param name="ip">打印机IP</param>
        /// <param name="port">打印机端口</param>
        /// <param name="data">报表数据</param>
        public static void UserSendSocketMsg(string ip, int port, byte[] data)
        {
            try
            {
                IPAddress ipAddress = System.Net.IPAddress.Parse(ip);
                Socket senderSock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    // The bytes are decoded with Encoding.Default and re-encoded line by line, so
                    // bytes that don't round-trip in that encoding can change before sending.
                    string dataText = System.Text.Encoding.Default.GetString(data);

                    // Splitting on '\n' keeps any '\r' at the end of each line; "A\nB\n" gives
                    // "A", "B" and a last empty line.
                    string[] splitLines = dataText.Split('\n');

                    senderSock.Connect(new IPEndPoint(ipAddress, port));
                    int i = 0;
                    foreach (string item in splitLines)
                    {
                        i++;
                        byte[] lineBytes = new byte[item.Length];
                        lineBytes = System.Text.Encoding.Default.GetBytes(item);
                        senderSock.Send(lineBytes, lineBytes.Length, SocketFlags.None);

                        // A line feed is sent after every line except the last, so "A\nB\n" goes
                        // out as A, LF, B, LF and then an empty send, matching the original line
                        // breaks.
                        if (i != splitLines.Length)
                        {
                            byte[] lineFeed = new byte[1];
                            lineFeed[0] = 10; //换行
                            senderSock.Send(lineFeed, 1, SocketFlags.None);
                        }
                    }
                }
                catch (Exception exp)
                {
                    // Connect and send failures are logged with the IP and port and not rethrown.
                    LogHelper.NotesToFile(ip + "  " + port + "异常:" + exp.Message);
                }
                finally
                {
                    if (senderSock != null)
                        senderSock.Close();
                }
            }
            catch (Exception exx)
            {
                LogHelper.NotesToFile("异常传入错误ip信息：" + exx.Message);
            }
        }
    }
}
