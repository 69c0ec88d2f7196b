/*
 * Prints order labels, and receipt or kitchen text, through System.Drawing.Printing.
 * BuildLabelInfoStr fills the shared static label fields for each detail row, waits on the label
 * printer and calls PrintLabel. PrintLabel sizes the page and calls Print once per copy. Each
 * Print raises LabelPrintPage, which reads those same fields and draws the enabled lines from top
 * to bottom. Because the fields, printCount and labelSerialNo are shared static state, a row's
 * labels are fully printed before the next row overwrites them. PrintReceipt and PrintKitchen send
 * the text already gathered in printstring to the receipt printer, where LPT_PrintPage draws it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Printing;
using ZalroDex.Entity;
using ZalroDex.Controls;

namespace ZalroDex.Service
{
    public partial class LptControl
    {
        #region 标签打印
        /// <summary>
        /// Builds and prints the labels for every detail row, one row at a time. The header strings
        /// set before the loop stay the same for all rows; the product, memo and price strings are
        /// rebuilt for each row. IsRePrint, PrinterCheck and IsPrePrint are not read here, so every
        /// PrintLabel call passes false for preview and reprint.
        /// </summary>
        public static void BuildLabelInfoStr(saleMasterInfo SaleMasterInfo , List<saleDetailInfo> SaleDetailList , bool IsRePrint , bool PrinterCheck, bool IsPrePrint)
        {
            decimal iQty = 1;

            labelTitle = GlobalData.LabelPrnInfo.RepUserDef;

            labelEndTitle = GlobalData.LabelPrnInfo.EndTitleUserDef;

            labelTableText = "餐    台：" + SaleMasterInfo.TableNo;

            // Keeps only the last four characters of the bill number. A BillNo shorter than four
            // characters makes Substring throw.
            labelBillNoText = "单    号：" + SaleMasterInfo.BillNo.Substring(SaleMasterInfo.BillNo.Length - 4, 4);

            labelDateText = "日    期：" + BaseService.GetNow().ToString("yyyy-MM-dd HH:mm:ss");

            // Sums Qty over rows with PackNo 0 and LabelFlag 1, and passes the result to
            // PrintLabel as maxCount. Convert.ToInt16 rounds the decimal to the nearest even
            // integer, so quantities 2 and 1.5 give 3.5, which becomes 4. A sum above 32767 throws
            // an overflow exception.
            int total = Convert.ToInt16(SaleDetailList.Where(cs => cs.PackNo == 0 && cs.LabelFlag == 1).Sum(cs => cs.Qty));

            foreach (saleDetailInfo info in SaleDetailList)
            {
                // Counts 100 ms waits, up to 30 (about 3 seconds), while PrintIsFree returns
                // neither 0 nor -1. If the first check returns -1, the wait is skipped and
                // busyPolls stays 0.
                int busyPolls = 0;
                if (PrintIsFree(GlobalData.SysParainfo.LabelPrnName) != -1)
                {
                    while (PrintIsFree(GlobalData.SysParainfo.LabelPrnName) != 0)
                    {
                        if (busyPolls == 30) break;
                        System.Threading.Thread.Sleep(100);
                        busyPolls += 1;
                    }
                }

                labelProductName = info.ProductName;

                labelMemoText = string.Empty;


                // Memo entries of IType 2 are followed by a comma and all others by three spaces,
                // with the trailing separator kept. For example, type-2 entry A and then another
                // entry B give "A,B   ".
                foreach (saleMemoInfo memoInfo in info.SaleMemoList)
                {
                    if (memoInfo.IType == 2)
                    {
                        labelMemoText += memoInfo.MemoNameWithQty + ",";
                    }
                    else
                    {
                        labelMemoText += memoInfo.MemoNameWithQty + "   ";
                    }
                }

                // EditNumFlag 1 prints one label showing the row total and quantity; RRAmt 7.5
                // with Qty 1.5 gives "7.5  x1.5份". Otherwise the unit price goes on each of Qty
                // labels, so RRAmt 30 with Qty 3 gives "10.0 " on 3 labels. A Qty of 0 makes the
                // division throw. Both branches leave a space in the text, which LabelPrintPage
                // checks when sizing the price line.
                if (info.EditNumFlag == 1)
                {
                    labelPriceText = info.RRAmt.ToString("0.0") + " ";

                    labelPriceText += " x" + info.Qty.ToString() + "份";
                }
                else
                {
                    labelPriceText = (info.RRAmt / info.Qty).ToString("0.0") + " ";
                }

                // The cast to int truncates, so a Qty of 2.5 gives 2 copies. A Qty of 0.5 gives 0,
                // which PrintLabel raises to 1.
                iQty = info.Qty;

                LogHelper.NotesToFile(labelProductName + "   " + info.LabelFlag.ToString());
                // Only rows with LabelFlag 1 print. The status is read again here, so a printer
                // that became ready after the wait loop still gets the job.
                if (info.LabelFlag == 1){
                    if (PrintIsFree(GlobalData.SysParainfo.LabelPrnName) == -1)
                    {
                        if (info.EditNumFlag == 1)
                        {
                            PrintLabel(false, false, 1, total);
                        }
                        else
                        {
                            PrintLabel(false, false, (int)iQty, total);
                        }
                    }
                    else
                    {
                        if (PrintIsFree(GlobalData.SysParainfo.LabelPrnName) == 0)
                        {
                            if (info.EditNumFlag == 1)
                            {
                                PrintLabel(false, false, 1, total);
                            }
                            else
                            {
                                PrintLabel(false, false, (int)iQty, total);
                            }
                        }
                        else
                        {
                            LogHelper.NotesToFile(labelProductName + ".打印机占线无法打印标签");
                            // The message box appears only after the wait loop ran out, at 30
                            // polls. A busy status seen after a shorter wait, or after a skipped
                            // wait, is only logged.
                            if (busyPolls >= 29)
                            {
                                CMessageBox.Show("菜品" + labelProductName + "标签机被占用，请安装标签打印机！");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prints the current label fields copies times, numbering each label with labelSerialNo
        /// out of printCount. maxCount caps printCount, and its default of 10000 applies when no
        /// total is passed.
        /// </summary>
        private static void PrintLabel(bool isPreview, bool isRePrint, int copies, int maxCount = 10000)
        {
            PrintDocument p = new PrintDocument();


            float Height = 40;//当前高度
            float wight = 30;//浮点数 每次添加要增加的高度
            // The configured width times ten goes into Height, and the configured height times ten
            // into wight. Both values are passed in that order to SetPrintForm for the form named
            // LabelForm. The PaperSize returned by GetPrintForm then becomes the page size.
            Height = Convert.ToSingle(GlobalData.LabelPrnInfo.RepWidth) * 10;

            wight = Convert.ToSingle(GlobalData.LabelPrnInfo.RepHeight) * 10;


            MyPageSize iiiPageSize = new MyPageSize();

            string formname = "LabelForm";
            iiiPageSize.SetPrintForm(GlobalData.SysParainfo.LabelPrnName, formname, Height, wight);
            System.Drawing.Printing.PaperSize setPaperSize = iiiPageSize.GetPrintForm(GlobalData.SysParainfo.LabelPrnName, formname);

            p.DefaultPageSettings.PaperSize = setPaperSize;
            p.PrinterSettings.PrinterName = GlobalData.SysParainfo.LabelPrnName;

            // The first LabelForm entry in the printer's own paper list that passes the height
            // test replaces the size set above.
            foreach (PaperSize ps in p.PrinterSettings.PaperSizes)
            {
                if (ps.PaperName == "LabelForm" && ps.Height == Height && ps.Height == wight)
                {
                    p.DefaultPageSettings.PaperSize = ps;
                    break;
                }
            }
            // StandardPrintController prints without showing a status dialog. Print then runs the
            // page handler before it returns, so restoring labelPriceText after each call is safe.
            p.PrintController = new StandardPrintController();//不显示打印状态
            p.BeginPrint += new PrintEventHandler(p_BeginPrint);
            p.PrintPage += new PrintPageEventHandler(LabelPrintPage);
            p.EndPrint += new PrintEventHandler(p_EndPrint);


            int Copy = copies;
            if (Copy < 1) Copy = 1;
            // Reprints and previews always produce a single label, whatever copies says.
            if (isRePrint || isPreview) Copy = 1;
            // If the running total exceeds maxCount, it is clamped to maxCount and the serial
            // counter labelSerialNo restarts at 1.
            if (printCount > maxCount)
            {
                printCount = maxCount;
                labelSerialNo = 1;
            }
            // With a positive printCount, each copy sets labelSerialText and advances
            // labelSerialNo. When printCount is 0 or less, the serial text and counter are left as
            // they stand.
            if (printCount > 0)
            {
                for (int i = 0; i < Copy; i++)
                {
                    // The price text is saved and restored around each Print, so the serial suffix
                    // of one copy is not carried into the next.
                    string savedMoney = labelPriceText;
                    // Only multi-copy jobs get the price suffix, e.g. the second of 5 reads "10.0
                    // 2/5". The serial line is set for every copy, e.g. "第2/5".
                    if (Copy > 1)
                    {
                        labelPriceText = labelPriceText + " " + labelSerialNo.ToString() + "/" + printCount.ToString();
                    }
                    labelSerialText = "第" + labelSerialNo.ToString() + "/" + printCount.ToString();
                    labelSerialNo += 1;
                    p.Print();
                    labelPriceText = savedMoney;
                }
            }
            else
            {
                for (int i = 0; i < Copy; i++)
                {
                    string savedMoney = labelPriceText;
                    if (Copy > 1)
                    {
                        labelPriceText = labelPriceText + " " + labelSerialNo.ToString() + "/" + printCount.ToString();
                    }
                    p.Print();
                    labelPriceText = savedMoney;
                }
            }


        }

        /// <summary>
        /// Draws one label. Each enabled section is a band as wide as the label: 20 units tall in a
        /// bold 12 pt font when its Solid flag is "Y", otherwise 12 units tall in a regular 9 pt
        /// font. iTop moves down by the band height after each section, so sections never overlap.
        /// Text that does not fit in its band is clipped by DrawString.
        /// </summary>
        private static void LabelPrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            Font boldFont = new Font("宋体", 12f, System.Drawing.FontStyle.Bold);
            Font smallFont = new Font("宋体", 9f, System.Drawing.FontStyle.Regular);
            Brush myBrush = new SolidBrush(Color.Black);
            Pen myPen = new Pen(Color.Black);
            Point getPoit = new Point(10, 10);
            StringFormat _StrFormat = new StringFormat();
            _StrFormat.LineAlignment = StringAlignment.Near;
            _StrFormat.Alignment = StringAlignment.Near;
            StringFormat _StrFormatCenter = new StringFormat();
            _StrFormatCenter.LineAlignment = StringAlignment.Center;
            _StrFormatCenter.Alignment = StringAlignment.Center;
            StringFormat _StrFormatRight = new StringFormat();
            _StrFormatRight.LineAlignment = StringAlignment.Far;
            _StrFormatRight.Alignment = StringAlignment.Far;


            float iTop = 0;

            float iLeft = 5;

            float divideHeight = 6.25f;


            int y = 0;

            double ysJse = 12;

            // The drawing width is the configured width times 6.25; a width of "40" gives 250.
            // int.Parse throws if the setting is not a whole number.
            int W = (int)(int.Parse(GlobalData.LabelPrnInfo.RepWidth) * divideHeight);

            //标签抬头
            if (GlobalData.LabelPrnInfo.RepTitlePrn == "Y")
            {
                ysJse = 12;
                //标签大小设置
                if (GlobalData.LabelPrnInfo.RepTitleSolid == "Y")
                {
                    ysJse = 20;
                }
                RectangleF rectOemName = new Rectangle((int)iLeft, (int)iTop, (int)W, (int)ysJse);
                if (GlobalData.LabelPrnInfo.RepTitleSolid == "Y")
                {
                    e.Graphics.DrawString(labelTitle, boldFont, myBrush, rectOemName, _StrFormat);
                }
                else
                {
                    e.Graphics.DrawString(labelTitle, smallFont, myBrush, rectOemName, _StrFormat);
                }
                y += (int)ysJse;
                iTop += (int)ysJse;
            }
            //桌台号
            if (GlobalData.LabelPrnInfo.RepTableNoPrn == "Y" && labelTableText != "餐    台：")
            {
                ysJse = 12;
                if (GlobalData.LabelPrnInfo.RepTableNoSolid == "Y")
                {
                    ysJse = 20;
                }
                RectangleF rectTableNo = new Rectangle((int)iLeft, (int)iTop, (int)W, (int)ysJse);
                if (GlobalData.LabelPrnInfo.RepTableNoSolid == "Y")
                {
                    e.Graphics.DrawString(labelTableText, boldFont, myBrush, rectTableNo, _StrFormat);
                }
                else
                {
                    e.Graphics.DrawString(labelTableText, smallFont, myBrush, rectTableNo, _StrFormat);
                }
                y += (int)ysJse;
                iTop += (int)ysJse;
            }


            //标签打印菜名

            if (GlobalData.LabelPrnInfo.RepDishNamePrn == "Y")
            {
                ysJse = 12;
                //标签大小设置
                if (GlobalData.LabelPrnInfo.RepDishNameSolid == "Y")
                {
                    ysJse = 20;
                }
                RectangleF rectOemName = new Rectangle((int)iLeft, (int)iTop, (int)W, (int)ysJse);
                if (GlobalData.LabelPrnInfo.RepDishNameSolid == "Y")
                {
                    e.Graphics.DrawString(labelProductName, boldFont, myBrush, rectOemName, _StrFormat);
                }
                else
                {
                    e.Graphics.DrawString(labelProductName, smallFont, myBrush, rectOemName, _StrFormat);
                }
                y += (int)ysJse;
                iTop += (int)ysJse;
            }

            //菜品做法

            if (GlobalData.LabelPrnInfo.RepDishMemoPrn == "Y")
            {
                ysJse = 12;
                if (GlobalData.LabelPrnInfo.RepDishMemoSolid == "Y")
                {
                    ysJse = 20;
                }
                RectangleF rectmemo = new Rectangle((int)iLeft, (int)iTop, (int)W, (int)ysJse);
                if (GlobalData.LabelPrnInfo.RepDishMemoSolid == "Y")
                {
                    e.Graphics.DrawString(labelMemoText, boldFont, myBrush, rectmemo, _StrFormat);
                }
                else
                {
                    e.Graphics.DrawString(labelMemoText, smallFont, myBrush, rectmemo, _StrFormat);
                }
                y += (int)ysJse;
                iTop += (int)ysJse;
            }
            //菜品金额
            if (GlobalData.LabelPrnInfo.RepMoneyPrn == "Y")
            {
                // A price text containing a space gets a double-height band: 24 units, or 40 in
                // bold, so that wrapped text such as the quantity or the serial suffix still fits.
                if (labelPriceText.Contains(" "))
                {
                    ysJse = 24;
                }
                else
                {
                    ysJse = 12;
                }
                if (GlobalData.LabelPrnInfo.RepMoneySolid == "Y")
                {
                    if (labelPriceText.Contains(" "))
                    {
                        ysJse = 40;
                    }
                    else
                    {
                        ysJse = 20;
                    }
                }
                RectangleF rectMoney = new Rectangle((int)iLeft, (int)iTop, (int)W, (int)ysJse);
                if (GlobalData.LabelPrnInfo.RepMoneySolid == "Y")
                {
                    e.Graphics.DrawString(labelPriceText, boldFont, myBrush, rectMoney, _StrFormat);
                }
                else
                {
                    e.Graphics.DrawString(labelPriceText, smallFont, myBrush, rectMoney, _StrFormat);
                }
                y += (int)ysJse;
                iTop += (int)ysJse;
            }
            //单号
            if (GlobalData.LabelPrnInfo.RepBillNoPrn == "Y")
            {
                ysJse = 12;
                if (GlobalData.LabelPrnInfo.RepBillNoSolid == "Y")
                {
                    ysJse = 20;
                }
                RectangleF rectBillNo = new Rectangle((int)iLeft, (int)iTop, (int)W, (int)ysJse);
                if (GlobalData.LabelPrnInfo.RepBillNoSolid == "Y")
                {
                    e.Graphics.DrawString(labelBillNoText, boldFont, myBrush, rectBillNo, _StrFormat);
                }
                else
                {
                    e.Graphics.DrawString(labelBillNoText, smallFont, myBrush, rectBillNo, _StrFormat);
                }
                y += (int)ysJse;
                iTop += (int)ysJse;
            }
            //日期
            if (GlobalData.LabelPrnInfo.RepOperDatePrn == "Y")
            {
                ysJse = 12;
                if (GlobalData.LabelPrnInfo.RepOperDateSolid == "Y")
                {
                    ysJse = 20;
                }
                RectangleF rectDate = new Rectangle((int)iLeft, (int)iTop, (int)W, (int)ysJse);
                if (GlobalData.LabelPrnInfo.RepOperDateSolid == "Y")
                {
                    e.Graphics.DrawString(labelDateText, boldFont, myBrush, rectDate, _StrFormat);
                }
                else
                {
                    e.Graphics.DrawString(labelDateText, smallFont, myBrush, rectDate, _StrFormat);
                }
                y += (int)ysJse;
                iTop += (int)ysJse;
            }

            //结束语
            List<string> listTc = new List<string>();
            // Splits the closing text into pieces by SplitStrByLen with length 24, and gives each
            // piece its own band. If the split returns nothing, the whole text is drawn in a
            // single band. The split runs even when the closing text is not printed.
            listTc = PrnRepService.SplitStrByLen(labelEndTitle, 24, 0);
            if (GlobalData.LabelPrnInfo.RepEndTitlePrn == "Y")
            {
                ysJse = 12;
                if (GlobalData.LabelPrnInfo.RepEndTitleSolid == "Y")
                {
                    ysJse = 20;
                }
                if (listTc.Count > 0)
                {
                    foreach (string endTitleLine in listTc)
                    {
                        RectangleF rectBillNo = new Rectangle((int)iLeft, (int)iTop, (int)W, (int)ysJse);
                        if (GlobalData.LabelPrnInfo.RepEndTitleSolid == "Y")
                        {
                            e.Graphics.DrawString(endTitleLine, boldFont, myBrush, rectBillNo, _StrFormat);
                        }
                        else
                        {
                            e.Graphics.DrawString(endTitleLine, smallFont, myBrush, rectBillNo, _StrFormat);
                        }
                        y += (int)ysJse;
                        iTop += (int)ysJse;
                    }
                }
                else
                {
                    RectangleF rectBillNo = new Rectangle((int)iLeft, (int)iTop, (int)W, (int)ysJse);
                    if (GlobalData.LabelPrnInfo.RepEndTitleSolid == "Y")
                    {
                        e.Graphics.DrawString(labelEndTitle, boldFont, myBrush, rectBillNo, _StrFormat);
                    }
                    else
                    {
                        e.Graphics.DrawString(labelEndTitle, smallFont, myBrush, rectBillNo, _StrFormat);
                    }
                    y += (int)ysJse;
                    iTop += (int)ysJse;
                }
            }

            //打印总标签数
            if (GlobalData.LabelPrnInfo.RepSerialNoPrn == "Y")
            {
                ysJse = 12;
                if (GlobalData.LabelPrnInfo.RepSerialNoSolid == "Y")
                {
                    ysJse = 20;
                }
                RectangleF rectSec = new Rectangle((int)iLeft, (int)iTop, (int)W, (int)ysJse);
                if (GlobalData.LabelPrnInfo.RepSerialNoSolid == "Y")
                {
                    e.Graphics.DrawString(labelSerialText, boldFont, myBrush, rectSec, _StrFormat);
                }
                else
                {
                    e.Graphics.DrawString(labelSerialText, smallFont, myBrush, rectSec, _StrFormat);
                }
                y += (int)ysJse;
                iTop += (int)ysJse;
            }
        }


        #endregion

        #region 小票打印
        /// <summary>
        /// Prints the gathered receipt text to the receipt printer. The number of copies comes from
        /// ReceiptCopys, or 1 when that setting is empty. Preview, reprint or singleCopy force one
        /// copy, and printMode 1 prints once whatever the copy count is.
        /// </summary>
        private static void PrintReceipt(bool isPreview, bool isRePrint, int printMode = 0, bool singleCopy = false)
        {

            PrintDocument p = new PrintDocument();

            printerText = printstring.ToString();
            // Splitting on '\n' counts lines for receiptLineCount; "a\nb\n" yields 3 entries. This
            // runs before the empty check, and an empty text still counts as 1 line.
            string[] sArray = printerText.Split('\n');
            receiptLineCount = sArray.Count();

            if (string.IsNullOrEmpty(printerText))
            {
                CMessageBox.Show("小票打印内容为空");
                return;
            }
            p.PrinterSettings.PrinterName = GlobalData.SysParainfo.ReceiptPrinterName;

            p.PrintController = new StandardPrintController();//不显示打印状态

            p.BeginPrint += new PrintEventHandler(p_BeginPrint);
            p.PrintPage += new PrintPageEventHandler(LPT_PrintPage);
            p.EndPrint += new PrintEventHandler(p_EndPrint);
            int Copy = 1;
            if (!string.IsNullOrEmpty(GlobalData.SysParainfo.ReceiptCopys))
            {
                // Int32.Parse throws if ReceiptCopys is not a number.
                Copy = Int32.Parse(GlobalData.SysParainfo.ReceiptCopys);
            }
            if (isRePrint || isPreview || singleCopy) Copy = 1;
            if (printMode == 1)
            {
                p.Print();
            }
            else
            {
                for (int i = 0; i < Copy; i++)
                {
                    p.Print();
                }
            }
        }

        #endregion

        #region 厨打
        /// <summary>
        /// Prints the kitchen text through the same receipt printer and page handler as
        /// PrintReceipt, but always exactly once. isPreview, isRePrint, printMode and singleCopy
        /// have no effect here.
        /// </summary>
        private static void PrintKitchen(bool isPreview, bool isRePrint, int printMode = 0, bool singleCopy = false)
        {


            PrintDocument p = new PrintDocument();

            printerText = printstring.ToString();
            string[] sArray = printerText.Split('\n');
            receiptLineCount = sArray.Count();

            if (string.IsNullOrEmpty(printerText))
            {
                CMessageBox.Show("出品厨打内容为空");
                return;
            }
            p.PrinterSettings.PrinterName = GlobalData.SysParainfo.ReceiptPrinterName;

            p.PrintController = new StandardPrintController();//不显示打印状态

            p.BeginPrint += new PrintEventHandler(p_BeginPrint);
            p.PrintPage += new PrintPageEventHandler(LPT_PrintPage);
            p.EndPrint += new PrintEventHandler(p_EndPrint);
            int Copy = 1;
            p.Print();
        }

        #endregion

        #region 打印事件
        /// <summary>
        /// Begin and end handlers are attached to every job but do nothing.
        /// </summary>
        private static void p_BeginPrint(object sender, PrintEventArgs e)
        {

        }
        private static void p_EndPrint(object sender, PrintEventArgs e)
        {

        }

        #endregion



    }
}
