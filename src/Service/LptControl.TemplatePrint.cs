/*
 * Turns stored report templates into printer output for four document kinds, and prints plain
 * strings the same way. Each public entry loads the Head, Middle and End item sets of a named
 * report and stores them, together with deep clones of the info objects passed in, in static
 * fields of this partial class. A private handler or the caller then passes them to
 * PrnRepService.MakeTickInfo, which produces the printable lines. The consumption and kitchen
 * handlers return a merged byte buffer, while the receipt and label handlers check printer status
 * on port 9100 and send the bytes themselves. The driver variants return only the line list, and
 * DriverPrintHandle prints that list through System.Drawing.Printing. Because the state is static,
 * each call overwrites what the previous call of the same kind stored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using ZalroDex.Entity;
using ZalroDex.Utils;

namespace ZalroDex.Service
{
    /// <summary>
    /// 打印处理主对象
    /// </summary>
    public partial class LptControl
    {
        #region 单据补打用

        /// <summary>
        /// 根据 收银障电脑 的报表名称获取报表，并发给指定打印机打印
        /// 打印消费单
        /// </summary>
        /// <param name="sRepName"></param>
        public static byte[] PrintCDDByNet(string sRepName, PrnUserDefInfo tmpPrnInfo, printInfo tmpPrinterInfo)
        {
            // The printer info is cloned before the report name is checked, so cddNetPrinterInfo
            // is updated even when the call then returns null.
            if (tmpPrinterInfo != null)
            {
                cddNetPrinterInfo = tmpPrinterInfo.DeepClone();
            }
            else
            {
                cddNetPrinterInfo = null;
            }

            // A null, empty or whitespace-only report name skips all template loading and returns
            // null, which is the same result the handler gives on failure.
            if (sRepName != "" && !string.IsNullOrWhiteSpace(sRepName))
            {
                string strTempRepName = sRepName;
                List<PrnItemSet> lstHead = new List<PrnItemSet>();
                List<PrnItemSet> lstMiddle = new List<PrnItemSet>();
                List<PrnItemSet> lstEnd = new List<PrnItemSet>();
                UserPrnDynamic tmpUserPrnDy = new UserPrnDynamic();
                // The same report name is read three times with the ConsumDoc source, once for
                // each section, giving the header, detail and footer item sets.
                lstHead = tmpUserPrnDy.GetRepDBItemSetList(strTempRepName, (int)EnumDataSource.ConsumDoc, (int)EnumRepPartType.Head);
                lstMiddle = tmpUserPrnDy.GetRepDBItemSetList(strTempRepName, (int)EnumDataSource.ConsumDoc, (int)EnumRepPartType.Middle);
                lstEnd = tmpUserPrnDy.GetRepDBItemSetList(strTempRepName, (int)EnumDataSource.ConsumDoc, (int)EnumRepPartType.End);

                // The sections are kept in static fields so that other code in this class can
                // reach the most recently loaded consumption template.
                cddHeadItemSetList = lstHead;
                cddMiddleItemSetList = lstMiddle;
                cddEndItemSetList = lstEnd;

				if (tmpPrnInfo != null)
				{
					// A deep clone is stored so that later changes the caller makes to tmpPrnInfo
					// do not alter the saved copy; the handler still receives the caller's
					// original object.
					prnUserDefInfo = tmpPrnInfo.DeepClone();
				}
				else
				{
					prnUserDefInfo = null;
				}

                // The printer IP is passed only when printer info was given, otherwise null; the
                // resulting bytes go back to the caller instead of being sent here.
                byte[] tmpBuff = PrintCDDByNetHandle(tmpPrinterInfo?.IP, lstHead, lstMiddle, lstEnd, tmpPrnInfo);
                return tmpBuff;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Builds one buffer made of an initialise command, then a font-size command followed by
        /// CRLF-terminated text for each line, then three line feeds and a partial cut.
        /// </summary>
        private static byte[] PrintCDDByNetHandle(string sSendIP, List<PrnItemSet> HeadItemSetList, List<PrnItemSet> MiddleItemSetList, List<PrnItemSet> EndItemSetList, PrnUserDefInfo tmpPrnInfo)
        {
            List<byte[]> lstBuff = new List<byte[]>();

            byte[] PrintBuff = null;
            try
            {
                string tmpStr = "";
                List<PrnTicketInfo> tmpPrnLineList = new List<PrnTicketInfo>();

                //1-打印机初始化
                lstBuff.Add(PrinterCmdUtils.init_printer());

                //2-获取打印内容
                tmpPrnLineList = PrnRepService.MakeTickInfo(HeadItemSetList, MiddleItemSetList, EndItemSetList, null, tmpPrnInfo, (int)EnumDataSource.ConsumDoc, 0, ticketPreFlag);

                // MakeTickInfo returning null means there is nothing to print, so no buffer is
                // built and the caller gets null, just as on an exception.
                if (tmpPrnLineList == null)
                {
                    return null;
                }

                foreach (var tmpPrnTKT in tmpPrnLineList)
                {
                    tmpStr = tmpPrnTKT.sPrnLineStr;//item.sPrnLie 调用会过滤特殊字符串

                    #region 字体大小
                    // iHeigtTimes is read with .Value, so a line with no height throws, and the
                    // catch below turns that into a null result for the whole ticket.
                    lstBuff.Add(PrinterCmdUtils.fontSetTimes(tmpPrnTKT.iHeigtTimes.Value));
                    #endregion

                    // Text is encoded with Encoding.Default, so the bytes depend on the platform's
                    // default encoding and must match what the printer expects.
                    lstBuff.Add(Encoding.Default.GetBytes(tmpStr + "\r\n"));
                }

                lstBuff.Add(PrinterCmdUtils.nextLine(3));
                lstBuff.Add(PrinterCmdUtils.feedPaperCutPartial());

                // byteMerger joins the pieces in the order they were added, which keeps every size
                // command directly in front of its own line.
                PrintBuff = PrinterCmdUtils.byteMerger(lstBuff);
                return PrintBuff;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the stack trace is lost, and the caller
                // sees null.
                TxtFileHelper.NotesToFile("[Exception]" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 根据 收银障电脑 的报表名称获取报表，并发给指定打印机打印
        /// 打印厨打单
        /// </summary>
        /// <param name="sRepName"></param>
        public static byte[] PrintKTDByNet(string sRepName, PrnUserDefInfo tmpPrnInfo, printInfo tmpPrinterInfo)
        {
            // The clone kept here is the one whose IP is later handed to the kitchen handler, so
            // it must be set before the call below.
            if (tmpPrinterInfo != null)
            {
                prePrinterInfo = tmpPrinterInfo.DeepClone();
            }
            else
            {
                prePrinterInfo = null;
            }

            // As with the consumption entry, an unusable report name returns null without touching
            // the stored kitchen sections or user info.
            if (sRepName != "" && !string.IsNullOrWhiteSpace(sRepName))
            {
                string strTempRepName = sRepName;
                List<PrnItemSet> lstHead = new List<PrnItemSet>();
                List<PrnItemSet> lstMiddle = new List<PrnItemSet>();
                List<PrnItemSet> lstEnd = new List<PrnItemSet>();
                UserPrnDynamic tmpUserPrnDy = new UserPrnDynamic();
                lstHead = tmpUserPrnDy.GetRepDBItemSetList(strTempRepName, (int)EnumDataSource.KTDoc, (int)EnumRepPartType.Head);
                lstMiddle = tmpUserPrnDy.GetRepDBItemSetList(strTempRepName, (int)EnumDataSource.KTDoc, (int)EnumRepPartType.Middle);
                lstEnd = tmpUserPrnDy.GetRepDBItemSetList(strTempRepName, (int)EnumDataSource.KTDoc, (int)EnumRepPartType.End);

                // The handler reads these pre* fields rather than its own list parameters, so they
                // have to be assigned before PrintKTDByNetHandle runs.
                preHeadItemSetList = lstHead;
                preDetailItemSetList = lstMiddle;
                preFootItemSetList = lstEnd;

				if (tmpPrnInfo != null)
				{
					prePrnUserDefInfo = tmpPrnInfo.DeepClone();
				}
				else
				{
					prePrnUserDefInfo = null;
				}

                // Uses the cloned prePrinterInfo for the IP, which holds the same value as
                // tmpPrinterInfo at this point.
                byte[] tmpBuff = PrintKTDByNetHandle(prePrinterInfo?.IP, lstHead, lstMiddle, lstEnd, tmpPrnInfo);
                return tmpBuff;
            }
            else
            {

                return null;
            }
        }

        /// <summary>
        /// Returns a kitchen ticket buffer. No initialise command is placed in front, so the buffer
        /// begins with the first line's font-size command.
        /// </summary>
        private static byte[] PrintKTDByNetHandle(string sSendIP, List<PrnItemSet> HeadItemSetList, List<PrnItemSet> MiddleItemSetList, List<PrnItemSet> EndItemSetList, PrnUserDefInfo tmpPrnInfo)
        {
            List<byte[]> lstBuff = new List<byte[]>();
            byte[] PrintBuff = null;
            try
            {
                string tmpStr = "";
                List<PrnTicketInfo> tmpPrnLineList = new List<PrnTicketInfo>();

                //1-获取打印内容
                tmpPrnLineList = PrnRepService.MakeTickInfo(preHeadItemSetList, preDetailItemSetList, preFootItemSetList, null, tmpPrnInfo, (int)EnumDataSource.KTDoc, 0, ticketPreFlag);

                // A null line list ends the call with null before any bytes are merged.
                if (tmpPrnLineList == null)
                {
                    return null;
                }

                foreach (var tmpPrnTKT in tmpPrnLineList)
                {
                    tmpStr = tmpPrnTKT.sPrnLineStr;

                    #region 字体大小
                    // A missing height value throws here and is caught below, so a single bad line
                    // discards the entire ticket.
                    lstBuff.Add(PrinterCmdUtils.fontSetTimes(tmpPrnTKT.iHeigtTimes.Value));
                    #endregion

                    lstBuff.Add(Encoding.Default.GetBytes(tmpStr + "\r\n"));
                }

                // Three feeds followed by a partial cut finish the ticket, after all the content
                // lines.
                lstBuff.Add(PrinterCmdUtils.nextLine(3));
                lstBuff.Add(PrinterCmdUtils.feedPaperCutPartial());
                PrintBuff = PrinterCmdUtils.byteMerger(lstBuff);
                return PrintBuff;
            }
            catch (Exception ex)
            {
                TxtFileHelper.NotesToFile("[Exception]" + ex.Message);
                return null;
            }
        }

        /// <summary>
        ///  根据 收银障电脑 的报表名称获取报表，并发给指定打印机打印
        ///  打印  接单
        /// </summary>
        /// <param name="sRepName"></param>
        public static int PrintJZDByNet(string sRepName, PrnUserDefReceiptInfo tmpPrnInfo)
        {
            // Return codes are 0 when the name is empty or printing completed, -1 on a status
            // mismatch, -2 on an exception, and -3 when no lines were produced.
            int iRet = 0;
            if (sRepName != "" && !string.IsNullOrWhiteSpace(sRepName))
            {
                string strTempRepName = sRepName;
                List<PrnItemSet> lstHead = new List<PrnItemSet>();
                List<PrnItemSet> lstMiddle = new List<PrnItemSet>();
                List<PrnItemSet> lstEnd = new List<PrnItemSet>();
                UserPrnDynamic tmpUserPrnDy = new UserPrnDynamic();
                // Receipt templates are read with the RecieptDoc source, once for each of the
                // three sections.
                lstHead = tmpUserPrnDy.GetRepDBItemSetList(strTempRepName, (int)EnumDataSource.RecieptDoc, (int)EnumRepPartType.Head);
                lstMiddle = tmpUserPrnDy.GetRepDBItemSetList(strTempRepName, (int)EnumDataSource.RecieptDoc, (int)EnumRepPartType.Middle);
                lstEnd = tmpUserPrnDy.GetRepDBItemSetList(strTempRepName, (int)EnumDataSource.RecieptDoc, (int)EnumRepPartType.End);

                jzdHeadItemSetList = lstHead;
                jzdMiddleItemSetList = lstMiddle;
                jzdEndItemSetList = lstEnd;

                // The clone goes into jzdReceiptInfo, while the handler receives the caller's
                // original object.
                if (tmpPrnInfo != null)
                {
                    jzdReceiptInfo = tmpPrnInfo.DeepClone();
                }
                else
                {
                    jzdReceiptInfo = null;
                }

                // The target address comes from the JZDUserPrnIP system setting rather than from a
                // parameter.
                iRet = PrintJZDByNetHandle(GlobalData.SysParainfo.JZDUserPrnIP, lstHead, lstMiddle, lstEnd, tmpPrnInfo);
                return iRet;
            }
            else
            {
                iRet = 0;
                return iRet;
            }
        }

        /// <summary>
        /// Sends a receipt to a network printer in several separate writes, in this order: status
        /// check, head logo, optional QR block, content, end logo, then feed and cut.
        /// </summary>
        private static int PrintJZDByNetHandle(string sSendIP, List<PrnItemSet> HeadItemSetList, List<PrnItemSet> MiddleItemSetList, List<PrnItemSet> EndItemSetList, PrnUserDefReceiptInfo tmpPrnInfo)
        {
            int iRet = 0;

            List<byte[]> lstBuff = new List<byte[]>();
            DateTime dtNow = DateTime.Now;

            byte[] PrintBuff = null;
            byte[] cmd = new byte[3];
            cmd[0] = 0x1B;
            cmd[1] = 0x64;
            cmd[2] = 1;

            //标志到哪一个状态了
            int iSend = 0;
            // The status reply must equal exactly 22; any other value, including a failed send,
            // stops the receipt with -1 before anything is printed.
            int iExpectedRet = 22;//08结果应该返回值的十进制


            //1- 检查状态
            iSend = UserSendSocketCmd(sSendIP, 9100, PrinterCmdUtils.GetStatusCmd());
            if (0 != (iSend - iExpectedRet))
            {
                iRet = -1;
                return iRet;
            }

            //2-本地打印 Head
            if (File.Exists(GlobalData.SysParainfo.HeadLogo))
            {
                System.Drawing.Image tmpImg = System.Drawing.Image.FromFile(GlobalData.SysParainfo.HeadLogo);
                Bitmap tmpBitmap = new Bitmap(tmpImg);

                SendSocketMsgAll(sSendIP, 9100, PrinterCmdUtils.bmpToByte(tmpBitmap));
                SendSocketMsgAll(sSendIP, 9100, Encoding.Default.GetBytes("\r\n"));
            }

            //3-远程打印 Middle

            //3.1-用户自己下载的二维码图片
            //新增外卖二维码过期打印提示、外卖二维码永久有效不打印过期提示
            if (!string.IsNullOrWhiteSpace(qrCodePath) && ticketPreFlag)
            {
                System.Drawing.Image tmpImg = null;
                try
                {
                    tmpImg = System.Drawing.Image.FromFile(qrCodePath);
                }
                catch (Exception ex)
                {
                    TxtFileHelper.NotesToFile("[Exception]" + ex.Message);
                }

                if (tmpImg != null)
                {
                    // For the ShouQianBa platform an expiry line is printed with the current time
                    // plus four minutes; at 12:00 it reads 12:04.
                    if (BaseService.PaymentPlatform == EnumPaymentPlatform.ShouQianBa)
                    {
                        //有效期按当前时间加四分钟打印
                        SendSocketMsgAll(sSendIP, 9100, Encoding.Default.GetBytes("此二维码有效期至【" + dtNow.AddMinutes(4).ToString("yyyy-MM-dd HH:mm") + "】\r\n"));
                    }

                    // When PrePrintGenQRCode is "0" the caption has no line break, so the QR
                    // bitmap starts on the same line; any other value ends the caption with CRLF.
                    if (GlobalData.SysParainfo.PrePrintGenQRCode == "0")
                    {
                        SendSocketMsgAll(sSendIP, 9100, Encoding.Default.GetBytes("外卖预览点此处便能浏览啦，请妥善保存"));
                    }
                    else
                    {
                        SendSocketMsgAll(sSendIP, 9100, Encoding.Default.GetBytes("外卖预览点此处便能浏览啦，请妥善保存\r\n"));
                    }

                    // The image is copied into a Bitmap before bmpToByte converts it to printer
                    // bytes.
                    System.Drawing.Bitmap tmpBitmap = new Bitmap(tmpImg);

                    SendSocketMsgAll(sSendIP, 9100, PrinterCmdUtils.bmpToByte(tmpBitmap));
                    SendSocketMsgAll(sSendIP, 9100, Encoding.Default.GetBytes("\r\n"));
                }
            }

            //3.2 -内容
            try
            {
                string tmpStr = "";
                List<PrnTicketInfo> tmpPrnLineList = new List<PrnTicketInfo>();

                // The initialise command opens the content buffer, so it is sent after the logo
                // and QR writes and resets settings only for the text that follows.
                lstBuff.Add(PrinterCmdUtils.init_printer());

                //2-获取打印内容
                tmpPrnLineList = PrnRepService.MakeTickInfo(jzdHeadItemSetList, jzdMiddleItemSetList, jzdEndItemSetList, tmpPrnInfo, null, (int)EnumDataSource.RecieptDoc, 0, ticketPreFlag);

                if (tmpPrnLineList == null)
                {
                    // Returning -3 here means the logo and QR writes have already gone out while
                    // no content or cut follows.
                    iRet = -3;
                    return iRet;
                }

                foreach (var tmpPrnTKT in tmpPrnLineList)
                {
                    tmpStr = tmpPrnTKT.sPrnLineStr;//item.sPrnLie 调用会过滤特殊字符串

                    #region 字体大小
                    lstBuff.Add(PrinterCmdUtils.fontSetTimes(tmpPrnTKT.iHeigtTimes.Value));
                    #endregion

                    lstBuff.Add(Encoding.Default.GetBytes(tmpStr + "\r\n"));
                }

                PrintBuff = PrinterCmdUtils.byteMerger(lstBuff);
                // The whole content block goes out in one write, before the end logo is sent.
                UserSendSocketMsg(sSendIP, 9100, PrintBuff);

                //3.3 -本地打印 End
                if (File.Exists(GlobalData.SysParainfo.EndLogo))
                {
                    System.Drawing.Image tmpImg = System.Drawing.Image.FromFile(GlobalData.SysParainfo.EndLogo);
                    Bitmap tmpBitmap = new Bitmap(tmpImg);

                    SendSocketMsgAll(sSendIP, 9100, PrinterCmdUtils.bmpToByte(tmpBitmap));
                    SendSocketMsgAll(sSendIP, 9100, Encoding.Default.GetBytes("\r\n"));
                }

                //3-走纸、剪纸
                lstBuff.Clear();
                lstBuff.Add(PrinterCmdUtils.nextLine(3));
                lstBuff.Add(PrinterCmdUtils.feedPaperCutPartial());
                lstBuff.Add(PrinterCmdUtils.nextLine(1));

                PrintBuff = PrinterCmdUtils.byteMerger(lstBuff);
                UserSendSocketMsg(sSendIP, 9100, PrintBuff);

            }
            catch (Exception ex)
            {
                // An exception from content building or sending is logged and reported as -2;
                // anything already written stays on the printer.
                TxtFileHelper.NotesToFile("[Exception]" + ex.Message);
                iRet = -2;
            }

            return iRet;
        }

        /// <summary>
        ///  根据 收银障电脑 的报表名称获取报表，并发给指定打印机打印
        ///  打印标签单
        /// </summary>
        public static void PrintBQDByNet(string sRepName, PrnUserDefReceiptInfo tmpPrnInfo, int iCurrRecNo)
        {
            // The label entry returns nothing, so an empty name, a status mismatch or an exception
            // can be told apart only through the log.
            if (sRepName != "" && !string.IsNullOrWhiteSpace(sRepName))
            {
                string strTempRepName = sRepName;
                List<PrnItemSet> lstHead = new List<PrnItemSet>();
                List<PrnItemSet> lstMiddle = new List<PrnItemSet>();
                List<PrnItemSet> lstEnd = new List<PrnItemSet>();
                UserPrnDynamic tmpUserPrnDy = new UserPrnDynamic();
                lstHead = tmpUserPrnDy.GetRepDBItemSetList(strTempRepName, (int)EnumDataSource.LabelDoc, (int)EnumRepPartType.Head);
                lstMiddle = tmpUserPrnDy.GetRepDBItemSetList(strTempRepName, (int)EnumDataSource.LabelDoc, (int)EnumRepPartType.Middle);
                lstEnd = tmpUserPrnDy.GetRepDBItemSetList(strTempRepName, (int)EnumDataSource.LabelDoc, (int)EnumRepPartType.End);

                // Only bqdHeadItemSetList is used by the handler; the middle and end sections are
                // stored but not passed on.
                bqdHeadItemSetList = lstHead;
                bqdMiddleItemSetList = lstMiddle;
                bqdEndItemSetList = lstEnd;

                if (tmpPrnInfo != null)
                {
                    bqdReceiptInfo = tmpPrnInfo.DeepClone();
                }
                else
                {
                    bqdReceiptInfo = null;
                }

                // The label printer address comes from the BQDUserPrnIP system setting. iCurrRecNo
                // is forwarded to choose which record the label is built for.
                PrintBQDByNetHandle(GlobalData.SysParainfo.BQDUserPrnIP, lstHead, lstMiddle, lstEnd, tmpPrnInfo, iCurrRecNo);
            }
        }

        /// <summary>
        /// Sends a single label buffer after the same status check used for receipts; no initialise
        /// command is sent.
        /// </summary>
        private static void PrintBQDByNetHandle(string sSendIP, List<PrnItemSet> HeadItemSetList, List<PrnItemSet> MiddleItemSetList, List<PrnItemSet> EndItemSetList, PrnUserDefReceiptInfo tmpPrnInfo, int iCurrRecNo)
        {
            List<byte[]> lstBuff = new List<byte[]>();
            byte[] PrintBuff = null;

            //检查状态
            int iSend = 0;
            int iExpectedRet = 22;
            iSend = UserSendSocketCmd(sSendIP, 9100, PrinterCmdUtils.GetStatusCmd());

            // A status reply other than 22 returns silently without printing.
            if (0 != (iSend - iExpectedRet))
            {
                return;
            }

            try
            {
                string tmpStr = "";
                List<PrnTicketInfo> tmpPrnLineList = new List<PrnTicketInfo>();

                PrnUserDefReceiptInfo tmpPrnUserDefRecInfo_BQD = new PrnUserDefReceiptInfo();
                if (bqdReceiptInfo != null)
                {
                    tmpPrnUserDefRecInfo_BQD = bqdReceiptInfo.DeepClone();
                }
                else
                {
                    tmpPrnUserDefRecInfo_BQD = null;
                }

                //1-获取打印内容
                tmpPrnLineList = PrnRepService.MakeTickInfo(bqdHeadItemSetList, null, null, tmpPrnInfo, null, (int)EnumDataSource.LabelDoc, iCurrRecNo, ticketPreFlag);

                if (tmpPrnLineList == null)
                {
                    return;
                }

                //2 -内容
                foreach (var tmpPrnTKT in tmpPrnLineList)
                {
                    tmpStr = tmpPrnTKT.sPrnLineStr;//item.sPrnLie 调用会过滤特殊字符串

                    #region 字体大小
                    // As in the other handlers, a line with no height throws, and the exception is
                    // logged while nothing is sent.
                    lstBuff.Add(PrinterCmdUtils.fontSetTimes(tmpPrnTKT.iHeigtTimes.Value));
                    #endregion

                    lstBuff.Add(Encoding.Default.GetBytes(tmpStr + "\r\n"));
                }

                //3-走纸、剪纸
                lstBuff.Add(PrinterCmdUtils.nextLine(3));
                lstBuff.Add(PrinterCmdUtils.feedPaperCutPartial());

                PrintBuff = PrinterCmdUtils.byteMerger(lstBuff);
                UserSendSocketMsg(sSendIP, 9100, PrintBuff);
            }
            catch (Exception ex)
            {
                TxtFileHelper.NotesToFile("[Exception]" + ex.Message);
            }

        }

        #endregion

        #region 驱动服务用

        /// <summary>
        /// 打印消费单
        /// </summary>
        /// <param name="sRepName"></param>
        public static List<PrnTicketInfo> PrintCDDByDriverNew(string sRepName, PrnUserDefInfo tmpPrnInfo, printInfo tmpPrinterInfo)
        {
            // The driver path keeps its own printer clone in cddDriverPrinterInfo, separate from
            // cddNetPrinterInfo used by the network path.
            if (tmpPrinterInfo != null)
            {
                cddDriverPrinterInfo = tmpPrinterInfo.DeepClone();
            }
            else
            {
                cddDriverPrinterInfo = null;
            }

            // A null, empty or whitespace-only name returns null, which callers must handle in the
            // same way as a null MakeTickInfo result.
            if (sRepName != "" && !string.IsNullOrWhiteSpace(sRepName))
            {
                string strTempRepName = sRepName;

                List<PrnItemSet> lstHead = new List<PrnItemSet>();
                List<PrnItemSet> lstMiddle = new List<PrnItemSet>();
                List<PrnItemSet> lstEnd = new List<PrnItemSet>();
                UserPrnDynamic tmpUserPrnDy = new UserPrnDynamic();

                lstHead = tmpUserPrnDy.GetRepDBItemSetList(strTempRepName, (int)EnumDataSource.ConsumDoc, (int)EnumRepPartType.Head);
                lstMiddle = tmpUserPrnDy.GetRepDBItemSetList(strTempRepName, (int)EnumDataSource.ConsumDoc, (int)EnumRepPartType.Middle);
                lstEnd = tmpUserPrnDy.GetRepDBItemSetList(strTempRepName, (int)EnumDataSource.ConsumDoc, (int)EnumRepPartType.End);

                // These fields are shared with the network consumption path, so whichever of the
                // two ran last determines their contents.
                cddHeadItemSetList = lstHead;
                cddMiddleItemSetList = lstMiddle;
                cddEndItemSetList = lstEnd;

                List<PrnTicketInfo> tmpPrnLineList = new List<PrnTicketInfo>();

                // Only the line list is produced here; no printer commands are built, and the
                // drawing is done later by the PrintPage handler.
                tmpPrnLineList = PrnRepService.MakeTickInfo(lstHead, lstMiddle, lstEnd, null, tmpPrnInfo, (int)EnumDataSource.ConsumDoc, 0, ticketPreFlag);

                return tmpPrnLineList;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// 打印厨打单
        /// </summary>
        /// <param name="sRepName"></param>
        public static List<PrnTicketInfo> PrintKTDByDriverNew(string sRepName, PrnUserDefInfo tmpPrnInfo, printInfo tmpPrinterInfo)
        {
            // The kitchen printer info from the driver path is stored in ktdDriverPrinterInfo,
            // separate from prePrinterInfo used by the network path.
            if (tmpPrinterInfo != null)
            {
                ktdDriverPrinterInfo = tmpPrinterInfo.DeepClone();
            }
            else
            {
                ktdDriverPrinterInfo = null;
            }

            if (sRepName != "" && !string.IsNullOrWhiteSpace(sRepName))
            {
                string strTempRepName = sRepName;
                List<PrnItemSet> lstHead = new List<PrnItemSet>();
                List<PrnItemSet> lstMiddle = new List<PrnItemSet>();
                List<PrnItemSet> lstEnd = new List<PrnItemSet>();
                UserPrnDynamic tmpUserPrnDy = new UserPrnDynamic();
                lstHead = tmpUserPrnDy.GetRepDBItemSetList(strTempRepName, (int)EnumDataSource.KTDoc, (int)EnumRepPartType.Head);

                lstMiddle = tmpUserPrnDy.GetRepDBItemSetList(strTempRepName, (int)EnumDataSource.KTDoc, (int)EnumRepPartType.Middle);

                lstEnd = tmpUserPrnDy.GetRepDBItemSetList(strTempRepName, (int)EnumDataSource.KTDoc, (int)EnumRepPartType.End);

                // These are the same pre* fields used by the network kitchen path, so a driver
                // call replaces what PrintKTDByNetHandle would read next.
                preHeadItemSetList = lstHead;
                preDetailItemSetList = lstMiddle;
                preFootItemSetList = lstEnd;

			    if (tmpPrnInfo!=null)
			    {
				    prePrnUserDefInfo = tmpPrnInfo.DeepClone();
			    }
			    else
			    {
				    prePrnUserDefInfo = null;
			    }

                List<PrnTicketInfo> tmpPrnLineList = new List<PrnTicketInfo>();

                //2-获取打印内容
                tmpPrnLineList = PrnRepService.MakeTickInfo(lstHead, lstMiddle, lstEnd, null, tmpPrnInfo, (int)EnumDataSource.KTDoc, 0, ticketPreFlag);

                return tmpPrnLineList;
            }
            else
            {

                return null;
            }
        }

        /// <summary>
        /// 驱动打印服务中的 驱动打印  消费单
        /// </summary>
        public static EnumPrinterStatus DriverPrintHandle(printSendInfo send)
        {
            // The status is never changed in this method, so the result is always Normal, even
            // when printing fails; failures only show up in the log.
            EnumPrinterStatus printAssemblyStatus = EnumPrinterStatus.Normal;

            // An empty or null line list returns Normal without creating a print job.
            if (send.PrnTicketInfoList == null || send.PrnTicketInfoList.Count <= 0)
            {
                return printAssemblyStatus;
            }

            PrintDocument m_PrintDocument = new PrintDocument();

            // PaperSize values are in hundredths of an inch, and a width setting of "80" uses
            // fixed dimensions.
            if (GlobalData.SysParainfo.CDDPageWidth == "80")
            {
                m_PrintDocument.DefaultPageSettings.PaperSize = new PaperSize("测试纸张大小", 314, 12874);
            }
            else
            {
                //按打印纸宽度换算纸张宽度
                m_PrintDocument.DefaultPageSettings.PaperSize = new PaperSize("测试纸张大小", (int)((double.Parse(GlobalData.SysParainfo.CDDPageWidth) * 100.0d * 80.0d) / 1066.8), 12897);
            }


            m_PrintDocument.PrinterSettings.PrinterName = send.Printer.sPrinterName;

            // StandardPrintController prints without showing a progress dialog.
            m_PrintDocument.PrintController = new StandardPrintController();

            // 开始打印 。
            m_PrintDocument.BeginPrint += printDoc_BeginPrint3;
            // 正式打印事件
            m_PrintDocument.PrintPage += new PrintPageEventHandler(send.CDDDriverPrintHandle);
            // 结束打印事件
            m_PrintDocument.EndPrint += printDoc_EndPrint3;

            try
            {
                int tmpPrintTimes = 1;
                // Any PrintTimes value of 1 or less prints once; 3 calls Print three times with
                // the same handlers attached.
                if (send.Printer.PrintTimes > 1)
                {
                    tmpPrintTimes = send.Printer.PrintTimes;
                }

                for (int i = 1; i <= tmpPrintTimes; i++)
                {
                    //开始控制打印输出
                    m_PrintDocument.Print();
                }
            }
            catch (Exception ex)
            {
                // The full exception text is logged, including the stack trace, and the method
                // still returns Normal.
                TxtFileHelper.NotesToFile("[PrintException] = " + ex.ToString());
            }

            return printAssemblyStatus;
        }

        #endregion

        #region 用于补打 直接打印远程字符串

        private static void SendStrMsg(string sSendIP, System.Text.StringBuilder PrintMsgStr)
        {
            // A null or whitespace-only message returns before the printer is contacted.
            if (PrintMsgStr == null || string.IsNullOrWhiteSpace(PrintMsgStr.ToString()))
            {
                return;
            }

            if (PrintMsgStr == null)
            {
                return;
            }

            List<byte[]> lstBuff = new List<byte[]>();
            DateTime dtNow = DateTime.Now;

            byte[] PrintBuff = null;

            //标志到哪一个状态了
            int iSend = 0;
            // As in the receipt handler, the status reply must equal 22 exactly, otherwise nothing
            // is sent.
            int iExpectedRet = 22;//08结果应该返回值的十进制


            //1- 检查状态
            iSend = UserSendSocketCmd(sSendIP, 9100, PrinterCmdUtils.GetStatusCmd());
            if (0 != (iSend - iExpectedRet))
            {
                return;
            }

            try
            {
                string tmpStr = "";

                List<PrnTicketInfo> tmpPrnLineList = new List<PrnTicketInfo>();

                lstBuff.Add(PrinterCmdUtils.init_printer());

                //2 -内容
                string[] arrSplit = PrintMsgStr.ToString().Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var ts in arrSplit)
                {
                    tmpStr = ts;

                    // Each line is printed at size factor 1, since a plain string carries no
                    // per-line height.
                    lstBuff.Add(PrinterCmdUtils.fontSetTimes(1));
                    lstBuff.Add(Encoding.Default.GetBytes(tmpStr + "\r\n"));
                }

                // The buffer ends with three feeds, a partial cut and one more line feed, the same
                // ending the receipt handler uses.
                lstBuff.Add(PrinterCmdUtils.nextLine(3));
                lstBuff.Add(PrinterCmdUtils.feedPaperCutPartial());
                lstBuff.Add(PrinterCmdUtils.nextLine(1));

                PrintBuff = PrinterCmdUtils.byteMerger(lstBuff);
                UserSendSocketMsg(sSendIP, 9100, PrintBuff);
            }
            catch (Exception ex)
            {
                // A failure while building or sending is logged, and the method returns normally
                // with nothing reported to the caller.
                TxtFileHelper.NotesToFile("[Exception]" + ex.Message);
            }
        }

        #endregion


    }
}
