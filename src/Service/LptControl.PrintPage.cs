/*
 * Draws receipts through the page-printing path and sends prepared text tickets for deposits,
 * member cards and account checks. LPT_PrintPage is a print-page handler that lays a ticket out
 * from top to bottom. It reads shared static fields (heading, title, table number, take-away text,
 * printerText, billNo) and the system settings. The three Print...Info methods clear some of those
 * fields and append trailing bytes and blank lines to the caller's builder. They then route by the
 * configured port: a page-printing method, a network send, or opening the raw port, writing
 * through Print and closing it again. Print writes the shared printstring builder and then, when
 * one is configured, a cut command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing.Printing;
using System.Drawing;
using System.IO;
using System.Data.SQLite;
using ZalroDex.Controls;
using log4net;
using Newtonsoft.Json;
using ZalroDex.Service;

namespace ZalroDex.Service
{
    /// <summary>
    /// 打印机操作类
    /// </summary>
    public partial class LptControl
    {
        /// <summary>
        ///事件打印：可以非常灵活的控制打印机打印的行数、内容、位置等。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="c"></param>
        static void LPT_PrintPage(object sender, PrintPageEventArgs c)
        {
            //打印时间
            DateTime dtNow = DateTime.Now;

            //区域标题和打印时间字体
            Font areaFont = new System.Drawing.Font("宋体", 15, FontStyle.Bold);
            //前清单中类目和商品信息字体

            Font headFont = new System.Drawing.Font("宋体", 10, FontStyle.Bold);
            //前清单中类目和商品信息字体
            Font goodsFont = null;
            // goodsFont is the small font shared by the normal-size title, note header, table
            // number, take-away text and printerText. The TicketFontBold setting is the only thing
            // that picks its style.
            if (GlobalData.SysParainfo.TicketFontBold == "否")
            {
                goodsFont = new System.Drawing.Font("宋体", 8, FontStyle.Bold);
            }
            else
            {
                goodsFont = new System.Drawing.Font("宋体", 8, FontStyle.Regular);
            }
            //打印字体颜色

            Brush brush = new SolidBrush(Color.Black);
            //打印画笔颜色

            Pen pen = new Pen(Color.Black);
            //指定打印的起始地址

            Point drawHeadPoint = new System.Drawing.Point(10, 10);         //打印起始地址
            // This centred format is used only for text drawn into a rectangle: the heading, the
            // hand-over line and the title. Text inside the box is centred both across and down.
            StringFormat drawFormatCenter = new System.Drawing.StringFormat();
            drawFormatCenter.LineAlignment = StringAlignment.Center;        //居中打印
            drawFormatCenter.Alignment = StringAlignment.Center;            //文字位置
            //计算打印头部小票留空给店铺设置位置
            int intTopRows = 0;       //固定上边空行数
            // fltTopHeight is the running offset for the header blocks (logo, QR code, heading,
            // hand-over line). Each block draws at the current value and then moves it past
            // itself.
            float fltTopHeight = 0;    //头部空行所用打印高度, 默认一行为10
            // linesingle is a second running offset for the body blocks (title, note header, table
            // number, take-away text). Those are drawn at linesingle + fltTopHeight, so they
            // always sit below the whole header.
            int linesingle = 0;            //已打印内容高度

            //设置小票头部空行
            if (!string.IsNullOrEmpty(GlobalData.SysParainfo.ReceiptTopRows))
            {
                // Int32.Parse throws on a non-numeric setting. Each row reserves 10 units, so a
                // setting of "3" leaves 30 units blank above the logo.
                intTopRows = Int32.Parse(GlobalData.SysParainfo.ReceiptTopRows);
                for (int position = 0; position < intTopRows; position++)
                {
                    fltTopHeight += 10;
                }                
            }

            string strHandOver = string.Empty;
          
            //打印店铺Logo
            if (File.Exists(GlobalData.SysParainfo.HeadLogo))
            {
                // ReceiptLength times 6.25 gives the printable width used for centring. For
                // example, 32 gives 200, so the 100-wide logo starts at x = (200 - 100) / 2 = 50.
                // The same factor sets the widths for the heading, hand-over line, title and
                // barcode.
                int picWidth = (int)(Int32.Parse(GlobalData.SysParainfo.ReceiptLength) * 6.25);   //热敏打印机根据打印长度计算页面尺寸，每8个字符宽度等于50
                // The 15 units before the logo form a gap. The 115 added after it covers the
                // 100-unit image plus a further 15-unit gap.
                fltTopHeight += 15;
                Image img = null;
                img = Image.FromFile(GlobalData.SysParainfo.HeadLogo);
                System.Drawing.Rectangle rec1 = new System.Drawing.Rectangle(Convert.ToInt16((picWidth - 100) / 2), 
                    (int)fltTopHeight, 100, 100);
                // The whole source image is scaled into the fixed 100 by 100 box, whatever its
                // pixel size.
                c.Graphics.DrawImage(img, rec1, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
                fltTopHeight += 115;           
            }

            string strPayCode;
            Image imgQRCode;
            Rectangle recQRCode;

            // The payment QR block is drawn only when a QR image path is set and the ticketPreFlag
            // flag is on. Image.FromFile throws if the file at that path is missing.
            if(!string.IsNullOrWhiteSpace(qrCodePath) && ticketPreFlag == true)
            {
                // The caption above the QR code depends on PrePrintGenQRCode: "是" selects the
                // second text.
                strPayCode = "补单收款二维码";
                if (GlobalData.SysParainfo.PrePrintGenQRCode == "是")
                {
                    strPayCode = "示例收银微信公众号";
                }
                c.Graphics.DrawString(strPayCode, headFont, brush, 0, fltTopHeight);
                fltTopHeight += 15;
                // The payment deadline line (now plus 4 minutes) is drawn only for the ShouQianBa
                // platform. The 15 units added after it are added on every platform, so the QR
                // code lands in the same place either way.
                if (Service.BaseService.PaymentPlatform == EnumPaymentPlatform.ShouQianBa)
                {
                    c.Graphics.DrawString("请在" + dtNow.AddMinutes(4).ToString("yyyy年MM月dd日HH时mm分")
                        + "前进行支付，此单三分钟刷新", goodsFont, brush, 0, fltTopHeight);
                }
                fltTopHeight += 15;
                //打印二维码
                imgQRCode = Image.FromFile(qrCodePath);
                // Unlike the logos, the QR code is drawn at x = 0 in a 100 by 100 box. The
                // following 115 units leave a 15-unit gap below it.
                recQRCode = new System.Drawing.Rectangle(0, (int)fltTopHeight, 100, 100);
                c.Graphics.DrawImage(imgQRCode, recQRCode, 0, 0, imgQRCode.Width, imgQRCode.Height, GraphicsUnit.Pixel);
                fltTopHeight += 115;                
            }

            // These checks run in order, so when both flags are set the discount-authorisation
            // heading wins. With neither flag set, receiptHeading keeps whatever value it had from
            // earlier.
            if (ticketPreFlag == true)
            {
                receiptHeading = "反结算小票";
            }

            if (discountAuthFlag == true)
            {
                receiptHeading = "折扣授权小票";
            }

            //打印小票头部信息概述(下移以打印二维码)
            if (!string.IsNullOrWhiteSpace(receiptHeading))
            {
                // The heading gets a fixed 30-unit band across the full computed width and is
                // centred in it. A heading that needs more than one line of the 15-point font can
                // be cut off by the band's height.
                int strHeadInfoHeight = 30;       //打印报警高度（上下留有一行空余）
                int strHeadInfoWidth = (int)(Int32.Parse(GlobalData.SysParainfo.ReceiptLength) * 6.25);
                RectangleF recHeadInfo = new System.Drawing.Rectangle(0, (int)fltTopHeight, strHeadInfoWidth, strHeadInfoHeight);
                c.Graphics.DrawString(receiptHeading, areaFont, brush, recHeadInfo, drawFormatCenter);
                fltTopHeight += 30;
            }

            //打印头部信息
            strHandOver = "";
            // BillType 1 supplies the literal title text shown here. It is drawn as-is in the same
            // 30-unit centred band as the heading.
            if (BillType == 1)
            {
                strHandOver = "<BillType1Title>";
            }
            // A non-blank noteText2 overrides the BillType 1 title.
            if (!string.IsNullOrWhiteSpace(noteText2))
            {
                strHandOver = noteText2;
            }

            // The hand-over line uses the same layout as the heading and also advances
            // fltTopHeight by 30. Both blocks therefore stack in the header area.
            if (!string.IsNullOrWhiteSpace(strHandOver))
            {
                int strHandOverHeight = 30;       //打印报警高度（上下留有一行空余）
                int strHandOverWidth = (int)(Int32.Parse(GlobalData.SysParainfo.ReceiptLength) * 6.25);
                RectangleF recHandOver = new System.Drawing.Rectangle(0, (int)fltTopHeight, strHandOverWidth, strHandOverHeight);
                c.Graphics.DrawString(strHandOver, areaFont, brush, recHandOver, drawFormatCenter);
                fltTopHeight += 30;
            }

            //打印小票标题（1、设置大字体打印 2、设置中字体打印时打印区域成倍计算）
            if (!string.IsNullOrWhiteSpace(title))
            {
                // listTitle is used only to size the title box. DrawString below lays out the full
                // title string itself, wrapping it inside recTitle.
                List<string> listTitle = new List<string>();
                int titleHeight = 15;   //标题打印高度
                if (GlobalData.SysParainfo.ReceiptBigTitle == "是")
                {
                    // In big-title mode the split length is half of ReceiptLength and each piece
                    // gets 30 units, plus 10 spare. For example, a title returned as 3 pieces
                    // gives 3 * 30 + 10 = 100 units. A null result falls back to one 30-unit line.
                    listTitle = PrnRepService.SplitStrByLen(title, Convert.ToInt16(Int32.Parse(GlobalData.SysParainfo.ReceiptLength) / 2), 2);
                    if (listTitle != null)
                    {
                        titleHeight = listTitle.Count * 30 + 10;
                    }
                    else
                    {
                        titleHeight = 30;
                    }
                }
                else
                {
                    // In normal mode the split uses the full ReceiptLength and 15 units per piece.
                    // For example, 2 pieces give 2 * 15 + 10 = 40 units; a null result gives 15.
                    listTitle = PrnRepService.SplitStrByLen(title, Int32.Parse(GlobalData.SysParainfo.ReceiptLength), 2);
                    if (listTitle != null)
                    {
                        titleHeight = listTitle.Count * 15 + 10;
                    }
                    else
                    {
                        titleHeight = 15;
                    }
                }

                int strTitleWidth = (int)(Int32.Parse(GlobalData.SysParainfo.ReceiptLength) * 6.25);
                RectangleF recTitle = new System.Drawing.Rectangle(0, (int)fltTopHeight, strTitleWidth, titleHeight);
                if (GlobalData.SysParainfo.ReceiptBigTitle == "是")
                {
                    c.Graphics.DrawString(title, areaFont, brush, recTitle, drawFormatCenter);
                }
                else
                {
                    c.Graphics.DrawString(title, goodsFont, brush, recTitle, drawFormatCenter);
                }
                // The title advances linesingle rather than fltTopHeight. Everything after it is
                // drawn relative to the header height plus the body offset.
                linesingle += titleHeight;
            }

            if (sbNoteHeader.Length > 0)
            {
                // The note header is drawn as one string at the left margin. noteHeaderCount tells
                // how many 15-unit lines it occupies, so 3 lines advance the offset by 45 units; a
                // wrong count makes the next block overlap or leave a gap.
                c.Graphics.DrawString(sbNoteHeader.ToString(), goodsFont, brush, 0, linesingle + fltTopHeight);
                linesingle += 15 * noteHeaderCount;
            }

            //打印小票单号信息
            if (!string.IsNullOrWhiteSpace(tableno))
            {
                // A big-font table number reserves 30 units and a small-font one 15. Any other
                // setting value falls to the small font.
                if (GlobalData.SysParainfo.ReceiptBigTable == "是")
                {
                    c.Graphics.DrawString(tableno, areaFont, brush, 0, linesingle + fltTopHeight);
                    linesingle += 30;
                }
                else
                {
                    c.Graphics.DrawString(tableno, goodsFont, brush, 0, linesingle + fltTopHeight);
                    linesingle += 15;
                }
            }

            if (!string.IsNullOrWhiteSpace(toGoInfo))
            {
                // LineAlignment Near keeps wrapped take-away text starting at the top of its box
                // rather than being centred vertically.
                StringFormat strFormatLeft = new System.Drawing.StringFormat();
                strFormatLeft.LineAlignment = StringAlignment.Near;   //一般为默认值，从线的正方向开始对齐 
                //切割字符串进行输出
                strFormatLeft.FormatFlags = StringFormatFlags.LineLimit;    //设置显示的时候会包括最后那个不完整的行
                if (GlobalData.SysParainfo.ReceiptBigTogoInfo == "是")
                {
                    // The take-away box uses ReceiptLength times 8 for its width, wider than the
                    // 6.25 factor used elsewhere. For example, 32 gives 256 units.
                    int faultHeadInfoWidth = (Int32.Parse(GlobalData.SysParainfo.ReceiptLength) * 8);
                    // This value starts at 13 and becomes 15 or 16 only when the paper-size
                    // setting matches one of the two exact strings below. Any other paper size
                    // keeps 13.
                    int faultHeadInfoHeight = 13;       //热敏小票按照420个字符宽度*13
                    if (GlobalData.SysParainfo.ReceiptPaPerSize == "58mm/384点")
                    {
                        faultHeadInfoHeight = 15;
                    }
                    else if (GlobalData.SysParainfo.ReceiptPaPerSize == "80mm/512点")
                    {
                        faultHeadInfoHeight = 16;
                    }
                    // This works out a line count by dividing the text length by a
                    // characters-per-line figure, rounded up. For example, 40 characters at 13 per
                    // line gives 4, so a partial last line and text shorter than one line still
                    // get a line each.
                    int faultHeadInfoLine = Convert.ToInt32(Math.Ceiling(toGoInfo.Length / (double)faultHeadInfoHeight));  //向上取整

                    // Big-font lines take 30 units each, so 4 computed lines reserve a 120-unit
                    // box.
                    int faultHeadInfoLineHeight = 30 * faultHeadInfoLine;       //每行的高度为30
                    // The 15 units added before the box leave a gap under the previous block. The
                    // box height is then added after drawing, so the next block starts below it.
                    linesingle += 15;                                           //添加标题行的高度，导致误差
                    RectangleF recFaultHeadInfo = new System.Drawing.Rectangle(0, (int)(linesingle + fltTopHeight), faultHeadInfoWidth, faultHeadInfoLineHeight);   //打印行数为 faultHeadInfoLine
                    c.Graphics.DrawString(toGoInfo, areaFont, brush, recFaultHeadInfo, strFormatLeft);
                    linesingle += faultHeadInfoLineHeight;
                }
                else
                {
                    int faultHeadInfoWidth = (Int32.Parse(GlobalData.SysParainfo.ReceiptLength) * 8);
                    int faultHeadInfoHeight = 30;       //打印报警高度（上下留有一行空余）
                    if (GlobalData.SysParainfo.ReceiptPaPerSize == "58mm/384点")
                    {
                        faultHeadInfoHeight = 38;
                    }
                    else if (GlobalData.SysParainfo.ReceiptPaPerSize == "80mm/512点")
                    {
                        faultHeadInfoHeight = 40;
                    }
                    // In small-font mode it is 30, 38 or 40 characters per line, depending on
                    // paper size, and each line is 15 units high. Example: 80 characters at 38 per
                    // line gives 3 lines, which is 45 units.
                    int faultHeadInfoLine = Convert.ToInt32(Math.Ceiling(toGoInfo.Length / (double)faultHeadInfoHeight));  //向上取整

                    // Small-font lines take 15 units each. The same 15-unit gap is added before
                    // the box, and the box height is added after it, as in the big-font branch.
                    int faultHeadInfoLineHeight = 15 * faultHeadInfoLine;       //打印行数为 faultHeadInfoLine
                    linesingle += 15;
                    RectangleF recFaultHeadInfo = new System.Drawing.Rectangle(0, (int)(linesingle + fltTopHeight), faultHeadInfoWidth, faultHeadInfoLineHeight);
                    c.Graphics.DrawString(toGoInfo, goodsFont, brush, recFaultHeadInfo, strFormatLeft);
                    linesingle += faultHeadInfoLineHeight;
                }
            }

            //报警信息
            c.Graphics.DrawString(printerText, goodsFont, brush, 0, linesingle + fltTopHeight);
            // This flag is one-shot: it is cleared when used, so only the first page after it was
            // set gets 12 units per line for receiptLineCount rather than 10.
            if (BaseService.bPrnHandOver)
            {
                BaseService.bPrnHandOver = false;
                // printerText has just been drawn at the current body position, and this space is
                // reserved for it after that. For example, receiptLineCount 20 adds 240 units when
                // the flag is set and 200 when it is not.
                fltTopHeight += receiptLineCount * 12;
            }
            else
            {
                fltTopHeight += receiptLineCount * 10;
            }
            //打印小票条形码   默认启用满足自动补单打印的需求，但不启用扫码枪打印
            if (GlobalData.SysParainfo.PrnBillNoBarCode == "是" && !string.IsNullOrWhiteSpace(billNo))
            {
                try
                {
                    int barWidth = (int)(Int32.Parse(GlobalData.SysParainfo.ReceiptLength) * 6.25);
                    // Here the body offset is folded into fltTopHeight, and a 20-unit gap is
                    // added. From this point fltTopHeight alone positions the barcode.
                    fltTopHeight += linesingle;
                    fltTopHeight += 20;
                    Image imgBar = null;
                    // Barcode generation and drawing both sit inside the try. If either throws,
                    // the exception is caught, the barcode is left out and printing goes on to the
                    // end logo.
                    imgBar = ZalroDex.Ui.Service.MakeBarCodeUtil.GeneratorBar(billNo);      //生成条形码
                    Image imgBarCode = imgBar;
                    // The barcode box is 150 by 60. Its x is (barWidth - 200) / 2, so a width of
                    // 200 places it at x = 0.
                    Rectangle recBarCode = new System.Drawing.Rectangle(Convert.ToInt16((barWidth - 200) / 2), (int)fltTopHeight, 150, 60);
                    c.Graphics.DrawImage(imgBarCode, recBarCode, 0, 0, imgBarCode.Width, imgBarCode.Height, GraphicsUnit.Pixel);
                    // The 80 units cover the 60-unit barcode plus a 20-unit gap.
                    fltTopHeight += 80;
                }
                catch
                {
                }
            }

            //打印店铺Logo
            if (File.Exists(GlobalData.SysParainfo.EndLogo))
            {
                int picWidth = (int)(Int32.Parse(GlobalData.SysParainfo.ReceiptLength) * 6.25);   //热敏打印机根据打印长度计算页面尺寸，每8个字符宽度等于50
                // The end logo is sized and centred like the head logo. The body offset and a
                // 20-unit gap are added first so it prints below the body text. It is the last
                // block, so nothing advances the offset afterwards.
                fltTopHeight += linesingle;
                fltTopHeight += 20;
                Image img = Image.FromFile(GlobalData.SysParainfo.EndLogo);
                System.Drawing.Rectangle rec1 = new System.Drawing.Rectangle(Convert.ToInt16((picWidth - 100) / 2), (int)fltTopHeight, 100, 100);
                c.Graphics.DrawImage(img, rec1, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);                
            }
        }
        /// <summary>
        /// 打印存单输入信息
        /// </summary>
        public static void PrintDepositInputInfo(StringBuilder str, int PrintCount = 0)
        {
            // When the port setting, lower-cased, equals this value, the method returns before any
            // shared field is cleared or any bytes are appended to str.
            if (GlobalData.SysParainfo.PrinterPort.ToLower() == "非打印机模式") return;
            // These shared fields are read by LPT_PrintPage. Clearing them keeps the heading,
            // table number, take-away text, QR code and note from a previous ticket off this one.
            tableno = "";
            receiptHeading = "";
            toGoInfo = "";
            qrCodePath = "";
            noteText2 = "";

            // Two line feeds and then the fixed control bytes are appended after the caller's
            // content, so they follow the ticket body on every route.
            str.Append("\x0a\x0a");
            str.Append("\x1b\x40");
            str.Append("\x1d\x21\x11");
            //设置小票底部空行
            int intBottomRows = 0;       //固定下边空行数
            // Each bottom row adds one newline after the control bytes. For example, "4" adds
            // four, and Int32.Parse throws on a non-numeric setting.
            if (!string.IsNullOrEmpty(GlobalData.SysParainfo.ReceiptBottomRows))
            {
                intBottomRows = Int32.Parse(GlobalData.SysParainfo.ReceiptBottomRows);
                for (int position = 0; position < intBottomRows; position++)
                {
                    str.Append("\n");
                }
            }

            // The order of these checks matters. Any port name containing "lpt" goes through the
            // driver page path (PrintReceipt), so the local raw path is used only for names matching neither "lpt" nor
            // the network name.
            if (GlobalData.SysParainfo.PrinterPort.ToLower().Contains("lpt"))
            {
                try
                {
                    // printstring must be set before PrintReceipt is called, because that is the
                    // shared builder the print call uses. Any exception from this path is caught,
                    // so the method returns without a message.
                    printstring = str;
                    PrintReceipt(false,false,PrintCount,false);
                }
                catch
                {

                }
            }
            else if (GlobalData.SysParainfo.PrinterPort.ToLower().Contains("网络打印机"))
            {
                // The network route sends the whole builder once to the configured address. It
                // skips the port open and close, the top rows and the copy count.
                SendStrMsg(GlobalData.SysParainfo.JZDUserPrnIP, str);
            }
            else
            {
                // The port must be opened before any raw write. If the open fails, a warning is
                // shown and nothing at all is sent.
                if (!ForOpenPoint(GlobalData.SysParainfo.PrinterPort))     //检查打印机是否可以完成打印
                {
                    ZalroDex.Controls.CMessageBox.Show(Constants.ParaSetPrinterNotSetWarning);
                    return;
                }

                //设置小票头部空行
                int intTopRows = 0;       //固定上边空行数
                if (!string.IsNullOrEmpty(GlobalData.SysParainfo.ReceiptTopRows))
                {
                    intTopRows = Int32.Parse(GlobalData.SysParainfo.ReceiptTopRows);
                    for (int position = 0; position < intTopRows; position++)
                    {
                        // There is one empty SendLptCom call per configured top row, made before
                        // the ticket text.
                        SendLptCom("");
                    }
                }

                // The copy count defaults to 1 when ReceiptCopys is empty. Int32.Parse throws on a
                // non-numeric setting.
                int print_count = 1;
                if (!string.IsNullOrEmpty(GlobalData.SysParainfo.ReceiptCopys))
                {
                    print_count = Int32.Parse(GlobalData.SysParainfo.ReceiptCopys);
                }
                // A PrintCount of 1 forces a single copy. Any other value uses the configured
                // count, so ReceiptCopys "2" with the default PrintCount of 0 gives two Print
                // calls. A count of 0 or less prints nothing.
                if (PrintCount == 1)
                {
                    printstring = str;
                    Print();
                }
                 else
                {
                    for (int i = 1; i <= print_count; i++)
                    {
                        // Every copy writes the same builder, so all copies are identical.
                        printstring = str;
                        Print();
                    }
                }
                
                // The port is closed only after all copies are written. A failed close shows the
                // same warning, but the output has already been sent.
                if (!ForClosePoint(GlobalData.SysParainfo.PrinterPort))     //检查打印机是否可以完成打印
                {
                    ZalroDex.Controls.CMessageBox.Show(Constants.ParaSetPrinterNotSetWarning);
                    return;
                }
            }
        }



        /// <summary>
        /// 打印会员办卡及充值小票
        /// </summary>
        public static void PrintVipAddInfo(StringBuilder str, int PrintCount = 0)
        {
            // This method starts like PrintDepositInputInfo: the no-printer setting returns at
            // once, and otherwise the shared fields are cleared and the same trailing bytes and
            // bottom rows are appended.
            if (GlobalData.SysParainfo.PrinterPort.ToLower() == "非打印机模式") return;
            tableno = "";
            receiptHeading = "";
            toGoInfo = "";
            qrCodePath = "";
            noteText2 = "";

            str.Append("\x0a\x0a");
            str.Append("\x1b\x40");
            str.Append("\x1d\x21\x11");
            //设置小票底部空行
            int intBottomRows = 0;       //固定下边空行数
            if (!string.IsNullOrEmpty(GlobalData.SysParainfo.ReceiptBottomRows))
            {
                intBottomRows = Int32.Parse(GlobalData.SysParainfo.ReceiptBottomRows);
                for (int position = 0; position < intBottomRows; position++)
                {
                    str.Append("\n");
                }
            }

            if (GlobalData.SysParainfo.PrinterPort.ToLower().Contains("lpt"))
            {
                try
                {
                    printstring = str;
                    // On the lpt route this ticket goes through PrintKitchen rather than
                    // PrintReceipt, with the same arguments. Exceptions are caught in the same
                    // way.
                    PrintKitchen(false,false, PrintCount, false);
                }
                catch
                {

                }
            }
            else if (GlobalData.SysParainfo.PrinterPort.ToLower().Contains("网络打印机"))
            {
                SendStrMsg(GlobalData.SysParainfo.JZDUserPrnIP, str);
            }
            else
            {
                if (!ForOpenPoint(GlobalData.SysParainfo.PrinterPort))     //检查打印机是否可以完成打印
                {
                    ZalroDex.Controls.CMessageBox.Show(Constants.ParaSetPrinterNotSetWarning);
                    return;
                }

                //设置小票头部空行
                int intTopRows = 0;       //固定上边空行数
                if (!string.IsNullOrEmpty(GlobalData.SysParainfo.ReceiptTopRows))
                {
                    intTopRows = Int32.Parse(GlobalData.SysParainfo.ReceiptTopRows);
                    for (int position = 0; position < intTopRows; position++)
                    {
                        SendLptCom("");
                    }
                }

                int print_count = 1;
                if (!string.IsNullOrEmpty(GlobalData.SysParainfo.ReceiptCopys))
                {
                    print_count = Int32.Parse(GlobalData.SysParainfo.ReceiptCopys);
                }
                // On the raw port route a single Print call is made. There is no loop over
                // print_count, and PrintCount is not checked.
                printstring = str;
                Print();

                if (!ForClosePoint(GlobalData.SysParainfo.PrinterPort))     //检查打印机是否可以完成打印
                {
                    ZalroDex.Controls.CMessageBox.Show(Constants.ParaSetPrinterNotSetWarning);
                    return;
                }
            }
        }

        /// <summary>
        /// 打印查询对账小票
        /// </summary>
        public static void PrintCheckAccountInfo(StringBuilder str, int PrintCount = 0)
        {
            // This method follows the same steps as PrintDepositInputInfo. That covers clearing
            // the fields, the trailing bytes, routing by port (PrintReceipt for lpt) and copies
            // controlled by PrintCount and ReceiptCopys.
            if (GlobalData.SysParainfo.PrinterPort.ToLower() == "非打印机模式") return;
            tableno = "";
            receiptHeading = "";
            toGoInfo = "";
            qrCodePath = "";
            noteText2 = "";

            str.Append("\x0a\x0a");
            str.Append("\x1b\x40");
            str.Append("\x1d\x21\x11");
            //设置小票底部空行
            int intBottomRows = 0;       //固定下边空行数
            if (!string.IsNullOrEmpty(GlobalData.SysParainfo.ReceiptBottomRows))
            {
                intBottomRows = Int32.Parse(GlobalData.SysParainfo.ReceiptBottomRows);
                for (int position = 0; position < intBottomRows; position++)
                {
                    str.Append("\n");
                }
            }

            if (GlobalData.SysParainfo.PrinterPort.ToLower().Contains("lpt"))
            {
                try
                {
                    printstring = str;
                    // This uses the same PrintReceipt call as the deposit ticket, so account-check
                    // tickets share the receipt page path.
                    PrintReceipt(false,false,PrintCount,false);
                }
                catch
                {

                }
            }
            else if (GlobalData.SysParainfo.PrinterPort.ToLower().Contains("网络打印机"))
            {
                SendStrMsg(GlobalData.SysParainfo.JZDUserPrnIP, str);
            }
            else
            {
                if (!ForOpenPoint(GlobalData.SysParainfo.PrinterPort))     //检查打印机是否可以完成打印
                {
                    ZalroDex.Controls.CMessageBox.Show(Constants.ParaSetPrinterNotSetWarning);
                    return;
                }

                //设置小票头部空行
                int intTopRows = 0;       //固定上边空行数
                if (!string.IsNullOrEmpty(GlobalData.SysParainfo.ReceiptTopRows))
                {
                    intTopRows = Int32.Parse(GlobalData.SysParainfo.ReceiptTopRows);
                    for (int position = 0; position < intTopRows; position++)
                    {
                        SendLptCom("");
                    }
                }

                int print_count = 1;
                if (!string.IsNullOrEmpty(GlobalData.SysParainfo.ReceiptCopys))
                {
                    print_count = Int32.Parse(GlobalData.SysParainfo.ReceiptCopys);
                }
                // As in the deposit ticket, a PrintCount of 1 forces a single copy, and otherwise
                // ReceiptCopys decides the count.
                if (PrintCount == 1)
                {
                    printstring = str;
                    Print();
                }
                else
                {
                    for (int i = 1; i <= print_count; i++)
                    {
                        printstring = str;
                        Print();
                    }
                }

                if (!ForClosePoint(GlobalData.SysParainfo.PrinterPort))     //检查打印机是否可以完成打印
                {
                    ZalroDex.Controls.CMessageBox.Show(Constants.ParaSetPrinterNotSetWarning);
                    return;
                }
            }
        }

        /// <summary>
        /// 处理打印信息
        /// </summary>
        public static void Print()
        {
            //设置需要打印的信息
            if (printstring.ToString().Trim() == string.Empty)
            {
                // A builder that is empty or holds only whitespace shows a message and sends
                // nothing. The cut command is skipped too.
                ZalroDex.Controls.CMessageBox.Show("没有要打印的内容");
                return;
            }
            
            // CR LF is added after the content before the single SendLptCom write. A false result
            // shows the port warning and also skips the cut command.
            if (!SendLptCom(printstring.ToString() + "\r\n"))
            {
                ZalroDex.Controls.CMessageBox.Show(Constants.ParaSetPrinterNotSetWarning);
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(GlobalData.SysParainfo.PrinterAutoCutCmd))
                {
                    // The cut setting is a comma-separated list of decimal character codes, each
                    // turned into one character. For example, "65,66" becomes "AB". int.Parse
                    // throws on a blank or non-numeric entry, such as one left by a trailing
                    // comma.
                    string[] str = GlobalData.SysParainfo.PrinterAutoCutCmd.Split(',');
                    string command = string.Empty;
                    foreach (var item in str)
                    {
                        command += ((char)int.Parse(item)).ToString();
                    }
                    // The cut command goes out through ForSendLptCom with the configured port
                    // name. It is sent only after the ticket text was written successfully.
                    ForSendLptCom(command, GlobalData.SysParainfo.PrinterPort);
                }
            }
        }

    }
}
