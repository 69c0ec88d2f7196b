using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Linq.Expressions;
using ZalroDex.Utils;
using ZalroDex.Entity;
using System.IO;
using System.Windows.Threading;
using Lierda.WPFHelper;
using System.Windows;
using log4net;
using Newtonsoft.Json;

namespace ZalroDex.Service
{
    /// <summary>
    /// 小票打印机控制
    /// </summary>
    public partial class LptControl
    {
        #region Methods

        // 结账单的取餐号、会员余额文件和打印选项，由 BuildSaleReceipt 填写
        private static string TakeOutStr = string.Empty;
        private static string print_memberemoney_filename = string.Empty;
        private static bool UsePaopao;
        private static bool ShowPaopao;
        private static bool ShowEmoney;

        /// <summary>
        /// 直接向已打开的端口写一段文字（按系统 ANSI 代码页编码，不带结尾 logo）
        /// </summary>
        private static bool WriteBaseString(string text)
        {
            return SendLptCom(Encoding.Default.GetBytes(text));
        }

        /// <summary>
        /// Builds one sales receipt into the class's shared static state. The top part (blank rows,
        /// logo, QR code, title, headers, table, pickup) goes out through WriteBaseString and
        /// BigPrintText. Everything from the bill number on is appended to printstring. Because the
        /// output lives in static fields, two builds must not overlap.
        /// </summary>
        private static void BuildSaleReceipt(saleMasterInfo p, List<saleDetailInfo> details, List<salePayWayInfo> pays, bool hasToGo, bool isTakeOut, bool isPrintDetail, PrePrintInfo prePrintInfo = null)
        {
            DateTime time = DateTime.Now;
            decimal qtyCount = decimal.Zero;
            var strQtyFmt = "{0:F2}";
            var strPriceFmt = "{0:0.##}";
            var strAmtFmt = "{0:F2}";

            // Every shared field is reset first so nothing from the previous receipt (title,
            // table, QR path, headers) leaks into this one.
            printstring.Clear();
            title = "";
            tableno = "";
            billNo = "";
            print_memberemoney_filename = "";
            toGoInfo = "";
            sbNoteHeader.Clear();
            noteHeaderCount = 0;
            qrCodePath = "";
            TakeOutStr = "";

            //打印换行设定
            int iPrintNL = 0;
            if (!string.IsNullOrEmpty(GlobalVariables.SysParainfo.ReceiptTopRows))
            {
                // Int32.Parse throws FormatException on a non-numeric setting. A zero or negative
                // value writes no blank lines.
                iPrintNL = Int32.Parse(GlobalVariables.SysParainfo.ReceiptTopRows);

                //行數自定義
                for (int i = 0; i < iPrintNL; i++)
                {
                    WriteBaseString("\r\n");
                }
            }
            if (File.Exists(GlobalVariables.SysParainfo.HeadLogo))
            {
                Image logoImage = Image.FromFile(GlobalVariables.SysParainfo.HeadLogo);
                Bitmap logoBitmap = new Bitmap(logoImage);
                SendLptCom(PrinterCmdUtils.bmpToByte(logoBitmap));
            }

            //單號
            qrCodePath = p.QrCodePath;
            // These flags are stored on the class, so the later print step sees the same options
            // this receipt was built with.
            UsePaopao = isPrintDetail;
            ShowPaopao = hasToGo;
            ShowEmoney = isTakeOut;
            billNo = p.BillNo;

            //需要打印二维码
            if (!string.IsNullOrWhiteSpace(p.QrCodePath) && isPrintDetail)
            {
                using (Image qrImage = Image.FromFile(p.QrCodePath))
                if (qrImage != null)
                {
                    if (BaseService.PaymentPlatform == EnumPaymentPlatform.ShouQianBa)
                    {
                        // The payment validity time is four minutes after the moment the receipt
                        // is built, e.g. built at 12:00:00 gives 12:04:00.
                        WriteBaseString("付款有效期：" + time.AddMinutes(4).ToString("yyyy年M月d日 HH:mm:ss") + "\r\n");
                    }
                    // Only the wording changes here. The QR image is always drawn right after this
                    // line.
                    if (GlobalVariables.SysParainfo.PrePrintGenQRCode == "是")
                    {
                        WriteBaseString("請掃描上方的二維碼，提前下單\r\n");
                    }
                    else
                    {
                        WriteBaseString("請掃描下方的二維碼，提前下單\r\n");
                    }
                    using (Bitmap qrBitmap = new Bitmap(qrImage))
                    SendLptCom(PrinterCmdUtils.bmpToByte(qrBitmap));
                }
            }

            if (!string.IsNullOrWhiteSpace(p.ordernumber))
            {
                WriteBaseString("取餐号:" + p.ordernumber + "\r\n");
            }

            //會員打印
            if (hasToGo)
            {
                WriteBaseString("會員:请预留手机号,方便会员会员使用余额\r\n");
            }

            //储蓄卡
            if (isTakeOut)
            {
                WriteBaseString("储蓄卡:请点击余额,欢迎充值储蓄卡\r\n");
            }

            //品牌化打印
            if (isPrintDetail)
            {
                WriteBaseString("------------------------------------------------\r\n");
            }

            BillType = p.PrintReceiptType;
            // Only type 1 gets the takeaway banner. Every other value prints nothing here.
            switch (p.PrintReceiptType)
            {
                //外卖打印字眼
                case 1:
                    const string strTakeout = "---外卖---\r\n\r\n";
                    WriteBaseString(strTakeout);
                    break;
                default:
                    break;
            }

            //标题名称
            string strTitleName = string.Empty;
            if (string.IsNullOrWhiteSpace(GlobalVariables.SysParainfo.NoteTitle))
            {
                strTitleName = BaseService.GetLoginStoreName();
            }
            else
            {
                strTitleName = GlobalVariables.SysParainfo.NoteTitle;
            }
            // Enlarged printing is skipped when the port name contains "com", whatever the setting
            // says. The last argument to the centering call is 2 here and 1 in the normal path.
            if (GlobalVariables.SysParainfo.ReceiptBigTitle == "放大" && (!GlobalVariables.SysParainfo.PrinterPort.ToLower().Contains("com")))
            {
                strTitleName = StringExtensions.SubStringByCharCenter(strTitleName, Int32.Parse(GlobalVariables.SysParainfo.ReceiptLength), "　", 2);

                BigPrintText(strTitleName + "\r\n");
            }
            else
            {
                // title is filled only in the non-enlarged path and keeps the uncentered name.
                title = strTitleName + "\r\n";
                strTitleName = StringExtensions.SubStringByCharCenter(strTitleName, Int32.Parse(GlobalVariables.SysParainfo.ReceiptLength), "　", 1);
                WriteBaseString(strTitleName + "\r\n");
            }
            if (!string.IsNullOrWhiteSpace(GlobalVariables.SysParainfo.NoteHeader1))
            {
                // noteHeaderCount counts only the header lines that are not blank. A blank line is
                // added after the headers only when at least one of them printed.
                noteHeaderCount += 1;
                WriteBaseString(StringExtensions.SubStringByCharCenter(GlobalVariables.SysParainfo.NoteHeader1, Int32.Parse(GlobalVariables.SysParainfo.ReceiptLength), "　", 1) + "\r\n");
                sbNoteHeader.Append(StringExtensions.SubStringByCharCenter(GlobalVariables.SysParainfo.NoteHeader1, Int32.Parse(GlobalVariables.SysParainfo.ReceiptLength), "　", 1) + "\r\n");
            }
            if (!string.IsNullOrWhiteSpace(GlobalVariables.SysParainfo.NoteHeader2))
            {
                noteHeaderCount += 1;
                WriteBaseString(StringExtensions.SubStringByCharCenter(GlobalVariables.SysParainfo.NoteHeader2, Int32.Parse(GlobalVariables.SysParainfo.ReceiptLength), "　", 1) + "\r\n");
                sbNoteHeader.Append(StringExtensions.SubStringByCharCenter(GlobalVariables.SysParainfo.NoteHeader2, Int32.Parse(GlobalVariables.SysParainfo.ReceiptLength), "　", 1) + "\r\n");
            }
            if (!string.IsNullOrWhiteSpace(GlobalVariables.SysParainfo.NoteHeader3))
            {
                noteHeaderCount += 1;
                WriteBaseString(StringExtensions.SubStringByCharCenter(GlobalVariables.SysParainfo.NoteHeader3, Int32.Parse(GlobalVariables.SysParainfo.ReceiptLength), "　", 1) + "\r\n");
                sbNoteHeader.Append(StringExtensions.SubStringByCharCenter(GlobalVariables.SysParainfo.NoteHeader3, Int32.Parse(GlobalVariables.SysParainfo.ReceiptLength), "　", 1) + "\r\n");
            }
            if (noteHeaderCount > 0)
            {
                WriteBaseString("\r\n");
            }

            //桌
            if (!string.IsNullOrWhiteSpace(p.TableNo))
            {
                string strTable = "餐桌:" + p.TableNo;
                tableno = "桌号：" + p.TableNo;

                //  餐桌
                var tables = DbService.QueryTableInfo(GlobalVariables.SID);
                // The configured table name replaces the raw table number only when a matching
                // table exists and the bill has a TableID above zero.
                var curTable = tables.FirstOrDefault(m => m.Code == p.TableNo);
                if (curTable != null)
                {
                    if (p.TableID > 0)
                    {
                        strTable = "餐桌:" + curTable.Name;
                        tableno = "桌号：" + curTable.Name;
                    }
                }

                //桌號也放大
                if (GlobalVariables.SysParainfo.ReceiptBigTable == "放大" && (!GlobalVariables.SysParainfo.PrinterPort.ToLower().Contains("com")))
                {
                    BigPrintText(strTable + "\r\n");
                }
                else
                {
                    WriteBaseString(strTable + "\r\n");
                }

                LogBase.NotesToFile("TableNo:" + tableno);
            }

            //取外卖打印訂單號
            if (p.TakeOut > 0)
            {
                string strTakeout = "";

                // 3, 2 and 1 map to the three banners. Any other positive value leaves the string
                // empty, so no pickup line is printed.
                switch (p.TakeOut)
                {
                    case 3:
                        strTakeout = "---外卖---";
                        break;
                    case 2:
                        strTakeout = "---堂食---";
                        break;
                    case 1:
                        strTakeout = "---店内---";
                        break;
                    default:
                        break;
                }

                if (!string.IsNullOrWhiteSpace(strTakeout))
                {
                    TakeOutStr = "取餐號:" + p.TakeOutSort + strTakeout;
                    //大号打印
                    BigPrintText(StringExtensions.SubStringByCharCenter(TakeOutStr, Int32.Parse(GlobalVariables.SysParainfo.ReceiptLength), "　", 2) + "\r\n");
                }
            }

            if (string.IsNullOrWhiteSpace(p.ToGoInfo))
            {
                LogBase.NotesToFile("LptOrder:" + p.BillNo);
            }

            //自提號 PrintReceiptType=1外卖打印
            if (p.PrintReceiptType == 1 && !string.IsNullOrWhiteSpace(p.ToGoInfo))
            {
                LogBase.NotesToFile(" --- " + p.ToGoInfo);


                //大号打印
                if (GlobalVariables.SysParainfo.ReceiptBigTogoInfo == "放大")
                {
                    BigPrintText(p.ToGoInfo + "\r\n");
                }
                else
                {
                    WriteBaseString(p.ToGoInfo + "\r\n");
                }
                toGoInfo = p.ToGoInfo;
            }

            //聯合桌號
            if (!string.IsNullOrWhiteSpace(p.UnionTableNoList))
            {
                printstring.Append("桌号:" + p.UnionTableNoList + "\r\n");
            }
            //單號
            printstring.Append("單號:" + p.BillNo + "\r\n");
            //人數
            printstring.Append("人數:" + p.PersonNum + "\r\n");

            int nIndex = 0;
            int iCopys = 1;

            if (!string.IsNullOrEmpty(GlobalVariables.SysParainfo.ReceiptCopys))
            {
                iCopys = Int32.Parse(GlobalVariables.SysParainfo.ReceiptCopys);
            }

            //付印次数=0
            if (iCopys <= 1)
            {
                //账单打印次数
                nIndex = DbService.GetBillPrnNums(p.ID);
                nIndex++;
                // A bill with no pay time yet shows the time the receipt was built.
                if (p.PayTime == default(DateTime))
                {
                    printstring.Append("收銀員:" + BaseService.GetLoginUserCode() + "  時間:" + time.ToString("yyyy/MM/dd HH:mm:ss") + "  翻牌:" + nIndex + "\r\n");
                }
                else
                {
                    printstring.Append("收銀員:" + BaseService.GetLoginUserCode() + "  時間:" + p.PayTime.ToString("yyyy/MM/dd HH:mm:ss") + "  翻牌:" + nIndex + "\r\n");
                }

                DbService.UpdateBillPrnNums(p.ID);
            }
            else
            {
                if (p.PayTime == default(DateTime))
                {
                    printstring.Append("收銀員:" + BaseService.GetLoginUserCode() + "  時間:" + time.ToString("yyyy/MM/dd HH:mm:ss") + "\r\n");
                }
                else
                {
                    printstring.Append("收銀員:" + BaseService.GetLoginUserCode() + "  時間:" + p.PayTime.ToString("yyyy/MM/dd HH:mm:ss") + "\r\n");
                }
            }

            if (!string.IsNullOrWhiteSpace(p.Remark))
            {
                printstring.Append("(訂單備註) " + p.Remark + "\r\n");
            }

            //读取用户默认数据
            string address = p.address;
            string tel = p.tel;
            string customername = p.customername;
            // The customer's address and contact are replaced from the takeaway order whenever
            // hasToGo is set or there is no ToGoInfo. If no order is found, the bill's own values
            // stay.
            if (hasToGo || string.IsNullOrWhiteSpace(p.ToGoInfo))
            {
                var takeoutOrder = DbService.GetTakeoutOrderMasterInfo(p.ID);
                if (takeoutOrder != null)
                {
                    address = takeoutOrder.Address;
                    tel = takeoutOrder.Mobile;
                    customername = takeoutOrder.Name;
                }
            }
            if (!string.IsNullOrWhiteSpace(address))
            {
                // Long addresses are wrapped to the receipt width.
                printstring.Append(AddLinesForString("地址:" + address, Int32.Parse(GlobalVariables.SysParainfo.ReceiptLength)));
            }
            if (!string.IsNullOrWhiteSpace(tel) || !string.IsNullOrWhiteSpace(customername))
            {
                printstring.Append("聯系人:" + tel + "-" + customername + "\r\n");
            }

            // A dash rule as wide as the receipt.
            printstring.Append(StringExtensions.SubStringByCharRight("", Int32.Parse(GlobalVariables.SysParainfo.ReceiptLength), "-") + "\r\n");
            printstring.Append(StringExtensions.SubStringByCharRight("名称", Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsNameLength), "　"));// 名称
            if (GlobalVariables.SysParainfo.ReceiptGoodsCount == "是")
            {
                printstring.Append(StringExtensions.SubStringByCharRight("  數量", Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsCountLength), "　"));//数量
            }
            if (GlobalVariables.SysParainfo.ReceiptGoodsPrice == "是")
            {
                printstring.Append(StringExtensions.SubStringByCharRight("  單價", Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsPriceLength), "　"));//单价
            }
            if (GlobalVariables.SysParainfo.ReceiptGoodsTotal == "是")
            {
                // The total column appears only for TakeOut ≤ 0 or 4. The item rows check the same
                // condition, so the header and the rows stay aligned.
                if (p.TakeOut <= 0 || p.TakeOut == 4)
                {
                    //總額
                    printstring.Append(StringExtensions.SubStringByCharRight("  總額", Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsTotalLength), "　").TrimEnd());
                }
            }
            printstring.Append("\r\n");
            printstring.Append(StringExtensions.SubStringByCharRight("", Int32.Parse(GlobalVariables.SysParainfo.ReceiptLength), "-") + "\r\n");

            //明细
            var printDetails = new List<saleDetailInfo>();
            //产品打印改为总和
            if (GlobalVariables.SysParainfo.ReceiptNoPrnRet == "是")
            {
                // Merged mode. Lines with the same bill, goods, suit group, name and memo become
                // one line. Fields that are not summed are taken from the first line of each
                // group.
                var mergedDetails = details
                                .GroupBy(m => new { m.MasterID, m.ProductID, m.SuitGroupID, m.ProductName, m.MemoDesc })
                                .Select(m => new saleDetailInfo()
                                {
                                    ID = m.FirstOrDefault().ID,
                                    MasterID = m.Key.MasterID,
                                    LocalBillNo = m.FirstOrDefault().LocalBillNo,
                                    DetailID = m.FirstOrDefault().DetailID,
                                    SuitGroupID = m.Key.SuitGroupID,
                                    ProductID = m.Key.ProductID,
                                    BarCode = m.FirstOrDefault().BarCode,
                                    ProdNo = m.FirstOrDefault().ProdNo,
                                    ProductName = m.Key.ProductName,
                                    PriceOrg = m.FirstOrDefault().PriceOrg,
                                    MemoDesc = m.Key.MemoDesc,
                                    EditNumFlag=m.FirstOrDefault().EditNumFlag,
                                    EditPriceFlag = m.FirstOrDefault().EditPriceFlag,
                                    PresentFlag=m.FirstOrDefault().PresentFlag,
                                    FIFOFlag=m.FirstOrDefault().FIFOFlag,
                                    PayTime=m.FirstOrDefault().PayTime,
                                    ChargeUser=m.FirstOrDefault().ChargeUser,
                                    RecNo=m.FirstOrDefault().RecNo,
                                    SpecpriceFlag=m.FirstOrDefault().SpecpriceFlag,
                                    Reserved=m.FirstOrDefault().Reserved
                                })
                                .ToList();
                // Merged lines are copied so the name prefixes added later never change the
                // objects in the grouped query.
                foreach (var item in mergedDetails)
                {
                    printDetails.Add(item.DeepClone());
                }

                // A second grouping on the same key sums the money fields and records the highest
                // and lowest unit price in each group.
                var groupTotals = details
                                     .GroupBy(m => new { m.MasterID, m.ProductID, m.SuitGroupID, m.ProductName, m.MemoDesc })
                                     .Select(m => new
                                     {
                                         m.Key,
                                         Qty = m.Sum(n => n.Qty),
                                         Amt = m.Sum(n => n.Amt),
                                         RRAmt = m.Sum(n => n.RRAmt),     //  实收
                                         AddAmt = m.Sum(n => n.AddAmt),
                                         DscAmt = m.Sum(n => n.DscAmt),
                                         PresentAmt = m.Sum(n => n.PresentAmt),
                                         OtherAmt = m.Sum(n => n.OtherAmt),
                                         DecAmt = m.Sum(n => n.DecAmt),
                                         MaxPrice = m.Max(n => n.Price),
                                         MinPrice = m.Min(n => n.Price),
                                     })
                                     .ToList();
                if (groupTotals != null)
                {
                    foreach (var item in printDetails)
                    {
                        var group = groupTotals.FirstOrDefault(m => m.Key.MasterID == item.MasterID && m.Key.ProductID == item.ProductID 
                                                                    && m.Key.SuitGroupID == item.SuitGroupID && m.Key.ProductName == item.ProductName 
                                                                    && m.Key.MemoDesc == item.MemoDesc);
                        if (group != null)
                        {
                            item.Qty = group.Qty;
                            item.Amt = group.Amt;
                            item.RRAmt = group.RRAmt;
                            item.AddAmt = group.AddAmt;
                            item.DscAmt = group.DscAmt;
                            item.PresentAmt = group.PresentAmt;
                            item.OtherAmt = group.OtherAmt;
                            item.DecAmt = group.DecAmt;

                            // When the prices in a group differ, the price is recomputed as amount
                            // divided by quantity. The quantity check avoids dividing by zero.
                            if (group.MaxPrice != group.MinPrice && item.Qty != decimal.Zero)
                            {
                                // Rounded to cents using banker's rounding. Example: 10 + 11.25
                                // over a quantity of 2 is 10.625, which becomes 10.62.
                                item.Price = Math.Round(item.Amt / item.Qty, 2);
                                item.PriceOrg = item.Price;
                            }
                        }
                    }
                }
            }
            else
            {
                // Unmerged mode. Each line is copied so the prefixes below leave the caller's list
                // untouched.
                foreach (var item in details)
                {
                    printDetails.Add(item.DeepClone());
                }
            }

            decimal dscTotalAmt = default(decimal);
            decimal decTotalAmt = decimal.Zero;
            // Products are loaded once here and looked up per line to split discountable from
            // non-discountable amounts.
            var productsInfo = DbService.QueryProducts(GlobalData.StoreID, false);

            if (GlobalVariables.SysParainfo.ReceiptPrintTypeInfo == 1)
            {
                // The categories and their subtotals come from the original details, not the
                // merged list. The printed subtotal therefore includes lines that are skipped
                // below, such as zero-quantity ones.
                var cats = details
                            .GroupBy(m => new { m.TypeID })
                            .Select(m => new
                            {
                                m.Key,
                                Count = m.Count(),
                                RRAmt = m.Sum(n => n.RRAmt)
                            })
                            .ToList();
                if (cats != null)
                {
                    var productTypes = DbService.QueryProductType(GlobalData.StoreID).ToList();
                    //大于0时,将卖送赠品类扔进去
                    if (details.Where(m => m.SuitGroupID > 0).Count() > 0)
                    {
                        // Type 0 is added only when suit items exist. The item filter below needs
                        // TypeID > 0, so this category prints only its subtotal line.
                        productTypes.Add(new typeInfo { ID = 0, Name = "卖送赠品类" });
                    }
                    foreach (var item in cats)
                    {
                        var productType = productTypes.FirstOrDefault(m => m.ID == item.Key.TypeID);
                        // A category with no matching product type is skipped entirely. Its items
                        // are neither printed nor added to the quantity or discount totals.
                        if (productType == null)
                        {
                            continue;
                        }

                        var subDetails = printDetails.Where(n => n.TypeID == item.Key.TypeID && n.TypeID > 0).ToList();
                        foreach (var detail in subDetails)
                        {
                            // Zero-quantity lines are skipped. They also add nothing to the total
                            // quantity or the discount sums.
                            if (detail.Qty == decimal.Zero)
                            {
                                continue;
                            }

                            // Each prefix goes in front of the name, so the last one added is
                            // printed first. A gift line with a discount prints as 「折扣」「赠送」
                            // followed by the name.
                            if (GlobalVariables.SysParainfo.PrnSpecOperFlag == "是")
                            {
                                if (detail.PresentFlag == 1)
                                {
                                    detail.ProductName = "「赠送」" + detail.ProductName;
                                }

                                if (detail.SpecpriceFlag == 1)
                                {
                                    detail.ProductName = "「特价」" + detail.ProductName;
                                }

                                // A Discount strictly between 0 and 100 counts as discounted. 0
                                // and 100 do not.
                                if (detail.DscAmt > decimal.Zero || (detail.Discount > 0 && detail.Discount < 100))
                                {
                                    detail.ProductName = "「折扣」" + detail.ProductName;
                                }
                            }

                            if (detail.Qty < decimal.Zero || detail.RRAmt < decimal.Zero)
                            {
                                // Checking the name for the refund word keeps a line from getting
                                // the refund tag twice, for example when the name already contains
                                // it.
                                if (!detail.ProductName.Contains("退款"))
                                {
                                    detail.ProductName = "「退款」" + detail.ProductName;
                                }
                            }

                            //  商品名称
                            if (System.Text.Encoding.Default.GetBytes(detail.ProductName).Length > Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsNameLength))
                            {
                                printstring.Append(cutLeftSubstring(detail.ProductName, Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsNameLength)));
                            }
                            else
                            {
                                printstring.Append(StringExtensions.SubStringByCharRight(detail.ProductName, Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsNameLength), "　"));
                            }
                            //数量
                            if (GlobalVariables.SysParainfo.ReceiptGoodsCount == "是")
                            {
                                if (GlobalVariables.SysParainfo.PrnMoneyByShiJin == "是")
                                {
                                    // With this option, lines whose quantity was edited print
                                    // double the quantity and half the price. Example: quantity
                                    // 1.5 at 30 prints 3.00 and 15.
                                    if (detail.EditNumFlag == 1)
                                    {
                                        printstring.Append(StringExtensions.SubStringByCharLeft(string.Format(strQtyFmt, detail.Qty * new decimal(2)), Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsCountLength), "　"));
                                    }
                                    else
                                    {
                                        printstring.Append(StringExtensions.SubStringByCharLeft(string.Format(strQtyFmt, detail.Qty), Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsCountLength), "　"));
                                    }
                                }
                                else
                                {
                                    printstring.Append(StringExtensions.SubStringByCharLeft(string.Format(strQtyFmt, detail.Qty), Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsCountLength), "　"));
                                }
                            }

                            //价格
                            if (GlobalVariables.SysParainfo.ReceiptGoodsPrice == "是")
                            {
                                if (GlobalVariables.SysParainfo.PrnMoneyByShiJin == "是")
                                {
                                    if (detail.EditNumFlag == 1)
                                    {
                                        // The halved price is rounded to 2 places, and "0.##"
                                        // drops trailing zeros. Example: 15.50 prints as 15.5.
                                        printstring.Append(StringExtensions.SubStringByCharLeft(string.Format(strPriceFmt, Math.Round(detail.Price / new decimal(2), 2)), Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsPriceLength), "　"));
                                    }
                                    else
                                    {
                                        printstring.Append(StringExtensions.SubStringByCharLeft(string.Format(strPriceFmt, detail.Price), Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsPriceLength), "　"));
                                    }
                                }
                                else
                                {
                                    printstring.Append(StringExtensions.SubStringByCharLeft(string.Format(strPriceFmt, detail.Price), Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsPriceLength), "　"));
                                }
                            }

                            //金额
                            if (GlobalVariables.SysParainfo.ReceiptGoodsTotal == "是")
                            {
                                if (p.TakeOut <= 0 || p.TakeOut == 4)
                                {
                                    // In merged mode the summed amount prints as it is, with no
                                    // gift or sign handling.
                                    if (GlobalVariables.SysParainfo.ReceiptNoPrnRet == "是")
                                    {
                                        printstring.Append(StringExtensions.SubStringByCharLeft(string.Format(strAmtFmt, detail.RRAmt), Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsTotalLength), "　").TrimEnd());
                                    }
                                    else
                                    {
                                        if (detail.PresentFlag == 1)
                                        {
                                            // Gift lines always show 0.00 in the amount column,
                                            // whatever their stored amount.
                                            printstring.Append(StringExtensions.SubStringByCharLeft(string.Format(strAmtFmt, 0), Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsTotalLength), "　").TrimEnd());
                                        }
                                        else
                                        {
                                            if (detail.Qty < decimal.Zero || detail.Price < decimal.Zero)
                                            {
                                                // A negative quantity or price forces the amount
                                                // negative whatever the sign of RRAmt. Example:
                                                // RRAmt 12 with quantity -1 prints -12.00.
                                                printstring.Append(StringExtensions.SubStringByCharLeft(string.Format(strAmtFmt, Math.Abs(detail.RRAmt) * decimal.MinusOne), Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsTotalLength), "　").TrimEnd());
                                            }
                                            else
                                            {
                                                printstring.Append(StringExtensions.SubStringByCharLeft(string.Format(strAmtFmt, detail.RRAmt), Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsTotalLength), "　").TrimEnd());
                                            }
                                        }
                                    }
                                }
                            }
                            printstring.Append("\r\n");

                            //按大类统计打印做法
                            if (detail.SaleMemoList.Count > 0)
                            {
                                string strMemoinfo = "";
                                #region Append info
                                foreach (var memo in detail.SaleMemoList)
                                {
                                    if (memo.Price > default(decimal))
                                    {
                                        strMemoinfo += memo.MemoNameWithQty + "：" + string.Format(strPriceFmt, memo.Price) + ";";
                                    }
                                    else
                                    {
                                        strMemoinfo += memo.MemoNameWithQty + ";";
                                    }
                                }
                                if (!string.IsNullOrWhiteSpace(strMemoinfo))
                                {
                                    // Memos are joined with ";" and the trailing ";" is removed.
                                    // Example: 加辣; plus 少冰：2; prints as "  (加辣;少冰：2)". A memo
                                    // price of zero or less is left out of the text.
                                    printstring.Append("  (" + strMemoinfo.Substring(0, strMemoinfo.Length - 1) + ")" + "\r\n");
                                }
                                #endregion
                            }

                            // Suit component lines (SuitGroupID not 0) are left out of the total
                            // quantity.
                            if (detail.SuitGroupID == 0)
                            {
                                qtyCount += detail.Qty;
                            }

                            var product = productsInfo.FirstOrDefault(m => m.ID == detail.ProductID);
                            if (product != null)
                            {
                                // Products with DscFlag 1 add to the discounted-goods sum and all
                                // others to the other sum. Lines with no product record add to
                                // neither.
                                dscTotalAmt += product.DscFlag == 1 ? detail.RRAmt : decimal.Zero;
                                decTotalAmt += product.DscFlag == 1 ? decimal.Zero : detail.RRAmt;
                            }
                        }

                        // The category name column is 6 bytes narrower so that "--" and "小计:" fit
                        // in the name width.
                        printstring.Append("--" + StringExtensions.SubStringByCharRight(productType.Name, Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsNameLength) - 6, "　") + "小计:" + StringExtensions.SubStringByCharLeft(string.Format(strAmtFmt, item.RRAmt), Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsTotalLength), "　").TrimEnd());
                        printstring.Append("\r\n");
                    }
                }
            }
            else
            {
                // Ungrouped mode. The per-line rules are the same as in the category branch above.
                foreach (var detail in printDetails)
                {
                    if (detail.Qty == decimal.Zero)
                    {
                        continue;
                    }

                    if (GlobalVariables.SysParainfo.PrnSpecOperFlag == "是")
                    {
                        if (detail.PresentFlag == 1)
                        {
                            detail.ProductName = "「赠送」" + detail.ProductName;
                        }

                        if (detail.SpecpriceFlag == 1)
                        {
                            detail.ProductName = "「特价」" + detail.ProductName;
                        }

                        if (detail.DscAmt > decimal.Zero || (detail.Discount > 0 && detail.Discount < 100))
                        {
                            detail.ProductName = "「折扣」" + detail.ProductName;
                        }
                    }

                    if (detail.Qty < decimal.Zero || detail.RRAmt < decimal.Zero)
                    {
                        if (!detail.ProductName.Contains("退款"))
                        {
                            detail.ProductName = "「退款」" + detail.ProductName;
                        }
                    }

                    //  商品名称
                    if (System.Text.Encoding.Default.GetBytes(detail.ProductName).Length > Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsNameLength))
                    {
                        printstring.Append(cutLeftSubstring(detail.ProductName, Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsNameLength)));
                    }
                    else
                    {
                        printstring.Append(StringExtensions.SubStringByCharRight(detail.ProductName, Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsNameLength), "　"));
                    }
                    //数量
                    if (GlobalVariables.SysParainfo.ReceiptGoodsCount == "是")
                    {
                        if (GlobalVariables.SysParainfo.PrnMoneyByShiJin == "是")
                        {
                            if (detail.EditNumFlag == 1)
                            {
                                printstring.Append(StringExtensions.SubStringByCharLeft(string.Format(strQtyFmt, detail.Qty * new decimal(2)), Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsCountLength), "　"));
                            }
                            else
                            {
                                printstring.Append(StringExtensions.SubStringByCharLeft(string.Format(strQtyFmt, detail.Qty), Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsCountLength), "　"));
                            }
                        }
                        else
                        {
                            printstring.Append(StringExtensions.SubStringByCharLeft(string.Format(strQtyFmt, detail.Qty), Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsCountLength), "　"));
                        }
                    }

                    //价格
                    if (GlobalVariables.SysParainfo.ReceiptGoodsPrice == "是")
                    {
                        if (GlobalVariables.SysParainfo.PrnMoneyByShiJin == "是")
                        {
                            if (detail.EditNumFlag == 1)
                            {
                                printstring.Append(StringExtensions.SubStringByCharLeft(string.Format(strPriceFmt, Math.Round(detail.Price / new decimal(2), 2)), Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsPriceLength), "　"));
                            }
                            else
                            {
                                printstring.Append(StringExtensions.SubStringByCharLeft(string.Format(strPriceFmt, detail.Price), Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsPriceLength), "　"));
                            }
                        }
                        else
                        {
                            printstring.Append(StringExtensions.SubStringByCharLeft(string.Format(strPriceFmt, detail.Price), Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsPriceLength), "　"));
                        }
                    }

                    //金额
                    if (GlobalVariables.SysParainfo.ReceiptGoodsTotal == "是")
                    {
                        if (p.TakeOut <= 0 || p.TakeOut == 4)
                        {
                            if (GlobalVariables.SysParainfo.ReceiptNoPrnRet == "是")
                            {
                                printstring.Append(StringExtensions.SubStringByCharLeft(string.Format(strAmtFmt, detail.RRAmt), Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsTotalLength), "　").TrimEnd());
                            }
                            else
                            {
                                if (detail.PresentFlag == 1)
                                {
                                    printstring.Append(StringExtensions.SubStringByCharLeft(string.Format(strAmtFmt, 0), Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsTotalLength), "　").TrimEnd());
                                }
                                else
                                {
                                    if (detail.Qty < decimal.Zero || detail.Price < decimal.Zero)
                                    {
                                        printstring.Append(StringExtensions.SubStringByCharLeft(string.Format(strAmtFmt, Math.Abs(detail.RRAmt) * decimal.MinusOne), Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsTotalLength), "　").TrimEnd());
                                    }
                                    else
                                    {
                                        printstring.Append(StringExtensions.SubStringByCharLeft(string.Format(strAmtFmt, detail.RRAmt), Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsTotalLength), "　").TrimEnd());
                                    }
                                }
                            }
                        }
                    }
                    printstring.Append("\r\n");

                    if (detail.SaleMemoList.Count > 0)
                    {
                        string strMemoinfo = "";
                        #region Append info
                        foreach (var memo in detail.SaleMemoList)
                        {
                            if (memo.Price > default(decimal))
                            {
                                strMemoinfo += memo.MemoNameWithQty + "：" + string.Format(strPriceFmt, memo.Price) + ";";
                            }
                            else
                            {
                                strMemoinfo += memo.MemoNameWithQty + ";";
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(strMemoinfo))
                        {
                            printstring.Append("  (" + strMemoinfo.Substring(0, strMemoinfo.Length - 1) + ")" + "\r\n");
                        }
                        #endregion
                    }

                    if (detail.SuitGroupID == 0)
                    {
                        qtyCount += detail.Qty;
                    }

                    var product = productsInfo.FirstOrDefault(m => m.ID == detail.ProductID);
                    if (product != null)
                    {
                        dscTotalAmt += product.DscFlag == 1 ? detail.RRAmt : decimal.Zero;
                        decTotalAmt += product.DscFlag == 1 ? decimal.Zero : detail.RRAmt;
                    }
                }
            }

            int iShortLength = Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsNameLength);
            int iQtyLen = Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsCountLength);
            int iPrcLen = Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsPriceLength);
            int iAmtLen = Int32.Parse(GlobalVariables.SysParainfo.ReceiptGoodsTotalLength);

            printstring.Append(StringExtensions.SubStringByCharRight("", Int32.Parse(GlobalVariables.SysParainfo.ReceiptLength), "-") + "\r\n");
            //商品总数量
            string totalQty = string.Format(strQtyFmt, qtyCount);
            string subTotal = string.Format(strAmtFmt, p.RRAmt);
            bool istotalzero = false;
            string istotalstr = "";

            //折扣 赠送 抹零
            decimal totalDscAmt = (p.DscAmt + p.PresentAmt + p.DecAmt).Value;

            int firstwidth = Int32.Parse(GlobalVariables.SysParainfo.ReceiptLength) - (Int32.Parse(GlobalVariables.SysParainfo.ReceiptTotalEmptyLength) + totalQty.Length + subTotal.Length);
            if (p.TakeOut > 0)
            {
                // Orders with TakeOut > 0 show only the total quantity here, with no original
                // price or discount line.
                printstring.Append("共" + string.Format(strQtyFmt, qtyCount) + "\r\n");
            }
            else
            {
                //财务明细
                if (prePrintInfo != null)
                {
                    // When a pre-print record is given, the financial lines use its totals instead
                    // of the bill's.
                    printstring.Append(StringExtensions.SubStringByCharRight("原价:" + string.Format(strAmtFmt, prePrintInfo.TotalOrgAmt), iQtyLen + iShortLength, "　") + StringExtensions.SubStringByCharLeft("折扣:" + string.Format(strAmtFmt, prePrintInfo.DscAmt), iAmtLen + iPrcLen, "　") + "\r\n");
                }
                else
                {
                    // The original price is rebuilt as paid + discount + gift + rounding + other.
                    // Example: 90 + 10 + 5 = 105.
                    printstring.Append(StringExtensions.SubStringByCharRight("原价:" + string.Format(strAmtFmt, p.RRAmt + totalDscAmt + p.OtherAmt), iQtyLen + iShortLength, "　") + StringExtensions.SubStringByCharLeft("折扣:" + string.Format(strAmtFmt, p.DscAmt), iAmtLen + iPrcLen, "　") + "\r\n");
                }
            }

            if (prePrintInfo != null)
            {
                printstring.Append(StringExtensions.SubStringByCharRight("赠送:" + string.Format(strAmtFmt, prePrintInfo.PresentAmt), iQtyLen + iShortLength, "　") + StringExtensions.SubStringByCharLeft("抹零:" + string.Format(strAmtFmt, prePrintInfo.TotalDecAmount), iAmtLen + iPrcLen, "　") + "\r\n");
            }
            else
            {
                printstring.Append(StringExtensions.SubStringByCharRight("赠送:" + string.Format(strAmtFmt, p.PresentAmt), iQtyLen + iShortLength, "　") + StringExtensions.SubStringByCharLeft("抹零:" + string.Format(strAmtFmt, p.DecAmt), iAmtLen + iPrcLen, "　") + "\r\n");
            }

            if (prePrintInfo != null)
            {
                // 优惠 is the sum of all four reductions. Example: 5 + 3 + 0.5 + 1 = 9.50.
                printstring.Append(StringExtensions.SubStringByCharRight("其他:" + string.Format(strAmtFmt, prePrintInfo.OtherAmt), iShortLength, "　") + StringExtensions.SubStringByCharLeft("优惠:" + string.Format(strAmtFmt, prePrintInfo.DscAmt + prePrintInfo.PresentAmt + prePrintInfo.TotalDecAmount + prePrintInfo.OtherAmt), iAmtLen + iPrcLen + iQtyLen, "　") + "\r\n");
            }
            else
            {
                printstring.Append(StringExtensions.SubStringByCharRight("其他:" + string.Format(strAmtFmt, p.OtherAmt), iShortLength, "　") + StringExtensions.SubStringByCharLeft("优惠:" + string.Format(strAmtFmt, totalDscAmt + p.OtherAmt), iAmtLen + iPrcLen + iQtyLen, "　") + "\r\n");
            }

            //服务费
            if (p.ServiceAmt != decimal.Zero && BaseService.GetShowTableMode(GlobalVariables.SID) == ((int)ShowTableMode.Sqlite).ToString() && p.TakeOut == 0)
            {
                printstring.Append("服务费:" + string.Format(strQtyFmt, p.ServiceAmt) + "\r\n");
            }
            //低消补差
            if (p.minsalesdiffamt != decimal.Zero && BaseService.GetShowTableMode(GlobalVariables.SID) == ((int)ShowTableMode.Sqlite).ToString())
            {
                printstring.Append("低消补差:" + string.Format(strQtyFmt, p.minsalesdiffamt) + "\r\n");
            }
            printstring.Append(StringExtensions.SubStringByCharRight("", Int32.Parse(GlobalVariables.SysParainfo.ReceiptLength), "-") + "\r\n");

            //特殊的
            if (totalDscAmt + p.OtherAmt > decimal.Zero)
            {
                if (prePrintInfo != null)
                {
                    // The amount due is the original total minus every reduction from the
                    // pre-print record.
                    printstring.Append("应收:" + string.Format(strAmtFmt, prePrintInfo.TotalOrgAmt - prePrintInfo.DscAmt - prePrintInfo.PresentAmt - prePrintInfo.OtherAmt - prePrintInfo.TotalDecAmount));
                }
                else
                {
                    printstring.Append("实收:" + string.Format(strAmtFmt, p.RRAmt));
                }
                istotalstr = "可开金额:";
                istotalzero = true;
            }

            //实收
            if (istotalzero)
            {
                printstring.Append("\r\n");
            }

            // For takeout orders the total is printed on its own line.
            if (p.TakeOut > 0)
            {
                printstring.Append("合计:" + string.Format(strAmtFmt, p.RRAmt) + "\r\n");
            }
            //支付信息
            if (pays.Count > 0)
            {
                foreach (var payitem in pays)
                {
                    //去储蓄卡信息
                    if (payitem.PayName.Contains("储值卡") || payitem.PayName.Contains("储蓄卡"))
                    {
                        continue;
                    }
                    printstring.Append(payitem.PayName + ":" + string.Format(strAmtFmt, payitem.PayAmt));
                    // Change is shown only when it is positive.
                    if (payitem.ChangeAmt > 0)
                    {
                        printstring.Append(" 找零:" + string.Format(strAmtFmt, payitem.ChangeAmt));
                    }
                    printstring.Append("\r\n");
                }
            }


            //详细打印才打印到这里
            if (isPrintDetail && p.SaleType == 1 && GlobalVariables.SysParainfo.RePrintDiscountAmt == "是")
            {
                //统计
                printstring.Append(StringExtensions.SubStringByCharRight("", Int32.Parse(GlobalVariables.SysParainfo.ReceiptLength), "-") + "\r\n");
                printstring.Append("打折商品折扣金额:" + string.Format(strAmtFmt, dscTotalAmt) + " 其它折扣金额:" + string.Format(strAmtFmt, decTotalAmt) + "\r\n");
            }

            //会员打印
            if (p.MemberID > 0 || GlobalData.memberPayInfo != null)
            {
                // A pending member change takes precedence over the member stored on the bill. It
                // is cleared after printing either way.
                var memberInfo = DbService.GetMemberInfo(GlobalData.StoreID, (long)p.MemberID);
                if (GlobalData.memberPayInfo != null)
                {
                    memberInfo = GlobalData.memberPayInfo.DeepClone();
                }
                if (memberInfo != null)
                {
                    printstring.Append(StringExtensions.SubStringByCharRight("", Int32.Parse(GlobalVariables.SysParainfo.ReceiptLength), "-") + "\r\n");
                    //会员卡信息
                    if (pays != null && pays.Count() > 1)
                    {
                        string strCardNos = "";
                        string strMemNames = "";
                        string strMemTypes = "";

                        // A blank paywayInfo stands in when the member card payment type is
                        // missing, so the ID comparisons still run.
                        var memberCardPayWay = DbService.GetPayWay(Constants.PAY_MEMBER_CARD);
                        if (memberCardPayWay == null)
                        {
                            memberCardPayWay = new paywayInfo();
                        }
                        //结算支付
                        foreach (var payitem in pays)
                        {
                            if (payitem.PayID == memberCardPayWay.ID)
                            {
                                //会员信息
                                var tmpMember = DbService.GetMemberInfo(GlobalData.StoreID, (long)payitem.MemberID);
                                if (tmpMember != null)
                                {
                                    // With privacy on, card numbers and names pass through the
                                    // masking helpers before printing.
                                    if (GlobalVariables.SysParainfo.VipPrivateProtect == "是")
                                    {
                                        strCardNos += GetxxxString(tmpMember.CardNo) + "/";
                                        strMemNames += BaseService.GetFormatString(tmpMember.CardName) + "/";
                                    }
                                    else
                                    {
                                        strCardNos += tmpMember.CardNo + "/";
                                        strMemNames += tmpMember.CardName + "/";
                                    }
                                    strMemTypes += tmpMember.TypeName + "/";
                                }

                            }
                        }
                        if (string.IsNullOrWhiteSpace(strCardNos))
                        {
                            printstring.Append("會員卡號:" + memberInfo.CardNo + "\r\n");
                        }
                        else
                        {
                            printstring.Append("會員卡號:" + strCardNos + "\r\n");
                        }
                        if (string.IsNullOrWhiteSpace(strMemNames))
                        {
                            printstring.Append("會員姓名:" + memberInfo.CardName + "\r\n");
                        }
                        else
                        {
                            printstring.Append("會員姓名:" + strMemNames + "\r\n");
                        }
                        if (string.IsNullOrWhiteSpace(strMemTypes))
                        {
                            printstring.Append("會員類型:" + memberInfo.TypeName + "\r\n");
                        }
                        else
                        {
                            printstring.Append("會員類型:" + strMemTypes + "\r\n");
                        }
                    }
                    else
                    {
                        //会员卡
                        if (GlobalVariables.SysParainfo.VipPrivateProtect == "是")
                        {
                            printstring.Append("會員卡號:" + GetxxxString(memberInfo.CardNo) + "\r\n");
                        }
                        else
                        {
                            printstring.Append("會員卡號:" + memberInfo.CardNo + "\r\n");
                        }

                        if (!string.IsNullOrWhiteSpace(memberInfo.CardName))
                        {
                            //会员名
                            if (GlobalVariables.SysParainfo.VipPrivateProtect == "是")
                            {
                                printstring.Append("會員姓名:" + BaseService.GetFormatString(memberInfo.CardName) + "\r\n");
                            }
                            else
                            {
                                printstring.Append("會員姓名:" + memberInfo.CardName + "\r\n");
                            }
                        }
                        printstring.Append("會員類型:" + memberInfo.TypeName + "\r\n");
                    }
                    //会员余额
                    decimal tmpDscWay = memberInfo.NowMoney;
                    // For hasToGo, the balance shown is the one stored on the first payment with
                    // PayExID 1, if there is one.
                    if (hasToGo)
                    {
                        //找到当前支付方式，原來会员金额
                        var tmppaymentInfos = pays.FirstOrDefault(m => m.PayExID == 1);
                        if (tmppaymentInfos != null)
                        {
                            tmpDscWay = tmppaymentInfos.MemberNowMoney; //  原来会员金额
                        }
                    }
                    //结算支付
                    if (pays != null && pays.Count() > 1)
                    {
                        var memberCardPayWay = DbService.GetPayWay(Constants.PAY_MEMBER_CARD);
                        if (memberCardPayWay == null)
                        {
                            memberCardPayWay = new paywayInfo();
                        }

                        string tmpPayStr = "";

                        //结算支付
                        foreach (var payitem in pays)
                        {
                            if (payitem.PayID == memberCardPayWay.ID)
                            {
                                //会员信息
                                var tmpMember = DbService.GetMemberInfo(GlobalData.StoreID, (long)payitem.MemberID);
                                if (tmpMember != null)
                                {
                                    //原来会员金额
                                    if (tmpMember.NowMoney > decimal.Zero)
                                    {
                                        tmpPayStr += string.Format(strAmtFmt, tmpMember.NowMoney) + "/";
                                    }
                                }

                            }
                        }

                        // Balances are listed only for member payments whose balance is above
                        // zero. If none are found, the single balance is shown when it is
                        // positive.
                        if (string.IsNullOrWhiteSpace(tmpPayStr))
                        {
                            if (tmpDscWay > decimal.Zero)
                            {
                                printstring.Append("会员余额:" + string.Format(strAmtFmt, tmpDscWay) + "\r\n");
                            }
                        }
                        else
                        {
                            printstring.Append("会员余额:" + tmpPayStr + "\r\n");
                        }
                    }
                    else
                    {
                        if (tmpDscWay > decimal.Zero)
                        {
                            printstring.Append("会员余额:" + string.Format(strAmtFmt, tmpDscWay) + "\r\n");
                        }
                    }
                    decimal calcDscMoney = default(decimal);    //  抹零金额
                    // The online credit is worked out only for a nonzero total and when hasToGo is
                    // off.
                    if (p.RRAmt != decimal.Zero && !hasToGo)
                    {
                        decimal exchangeRate = decimal.One;
                        if (pays.Where(m => m.PayExID == 1).Count() > 0 && p.RRAmt != decimal.Zero)
                        {
                            // The rate is the member recharge paid divided by the bill total.
                            // Example: 50 of a 100 bill gives 0.5.
                            exchangeRate = pays.Where(m => m.PayExID == 1).Sum(m => m.MemberRecharge).Value / p.RRAmt.Value;
                        }

                        if (details != null && details.Where(m => m.FIFOFlag == 1).Count() > 0)
                        {
                            // Only lines with FIFOFlag 1 count, minus the rounding amount.
                            // Example: 40 - 0.5 = 39.5. With no such lines the amount stays zero.
                            calcDscMoney = details.Where(m => m.FIFOFlag == 1).Sum(m => m.Amt) - p.DecAmt.Value;
                        }
                        tmpDscWay = MemberPointHelper.Instance.CalcSalePoint(p.MemberID, calcDscMoney, exchangeRate);

                        if (tmpDscWay != decimal.Zero)
                        {
                            // SaleType 2 subtracts the change from NowZF, while every other type
                            // adds it. This only changes the local copy used for printing.
                            if (p.SaleType == 2)
                            {
                                memberInfo.NowZF -= tmpDscWay;
                            }
                            else
                            {
                                memberInfo.NowZF += tmpDscWay;
                            }
                        }
                    }

                    if (pays != null && pays.Count() > 1)
                    {
                        var memberCardPayWay = DbService.GetPayWay(Constants.PAY_MEMBER_CARD);
                        if (memberCardPayWay == null)
                        {
                            memberCardPayWay = new paywayInfo();
                        }

                        string tmpPayStr = "";

                        //结算支付
                        foreach (var payitem in pays)
                        {
                            if (payitem.PayID == memberCardPayWay.ID)
                            {
                                //会员信息
                                var tmpMember = DbService.GetMemberInfo(GlobalData.StoreID, (long)payitem.MemberID);
                                if (tmpMember != null)
                                {
                                    //会员在线金额
                                    if (tmpMember.NowMoney > decimal.Zero)
                                    {
                                        tmpPayStr += string.Format(strAmtFmt, tmpMember.NowZF) + "/";
                                    }
                                }

                            }
                        }

                        if (string.IsNullOrWhiteSpace(tmpPayStr))
                        {
                            if (memberInfo.NowZF > decimal.Zero)
                            {
                                printstring.Append("在线抵用:" + string.Format(strAmtFmt, memberInfo.NowZF) + "\r\n");
                            }
                        }
                        else
                        {
                            printstring.Append("在线抵用:" + tmpPayStr + "\r\n");
                        }
                    }
                    else
                    {
                        //在线抵用
                        if (memberInfo.NowZF > decimal.Zero)
                        {
                            printstring.Append("在线抵用:" + string.Format(strAmtFmt, memberInfo.NowZF) + "\r\n");
                        }
                    }
                }
            }
            // Cleared in every case so the next receipt does not reuse this member.
            GlobalData.memberPayInfo = null;
            //-------------------------
            printstring.Append(StringExtensions.SubStringByCharRight("", Int32.Parse(GlobalVariables.SysParainfo.ReceiptLength), "-") + "\r\n");
            if (!string.IsNullOrWhiteSpace(GlobalVariables.SysParainfo.NoteEnd1))
            {
                printstring.Append(GlobalVariables.SysParainfo.NoteEnd1 + "\r\n");
            }
            if (!string.IsNullOrWhiteSpace(GlobalVariables.SysParainfo.NoteEnd2))
            {
                printstring.Append(GlobalVariables.SysParainfo.NoteEnd2 + "\r\n");
            }
            if (!string.IsNullOrWhiteSpace(GlobalVariables.SysParainfo.NoteEnd3))
            {
                printstring.Append(GlobalVariables.SysParainfo.NoteEnd3 + "\r\n");
            }
            if (!string.IsNullOrWhiteSpace(GlobalVariables.SysParainfo.NoteEnd4))
            {
                printstring.Append(GlobalVariables.SysParainfo.NoteEnd4 + "\r\n");
            }
            if (!string.IsNullOrWhiteSpace(GlobalVariables.SysParainfo.NoteEnd5))
            {
                printstring.Append(GlobalVariables.SysParainfo.NoteEnd5 + "\r\n");
            }
            if (!string.IsNullOrWhiteSpace(GlobalVariables.SysParainfo.NoteEnd6))
            {
                printstring.Append(GlobalVariables.SysParainfo.NoteEnd6 + "\r\n");
            }
            if (!string.IsNullOrWhiteSpace(GlobalVariables.SysParainfo.NoteEnd7))
            {
                printstring.Append(GlobalVariables.SysParainfo.NoteEnd7 + "\r\n");
            }
            if (!string.IsNullOrWhiteSpace(GlobalVariables.SysParainfo.NoteEnd8))
            {
                printstring.Append(GlobalVariables.SysParainfo.NoteEnd8 + "\r\n");
            }

            // Three fixed blank lines always come after the footer, before any configured bottom
            // rows.
            printstring.Append("\r\n");
            printstring.Append("\r\n");
            printstring.Append("\r\n");

            iPrintNL = 0;
            if (!string.IsNullOrEmpty(GlobalVariables.SysParainfo.ReceiptBottomRows))
            {
                iPrintNL = Int32.Parse(GlobalVariables.SysParainfo.ReceiptBottomRows);

                for (int i = 0; i < iPrintNL; i++)
                {
                    // Each bottom row is a space plus a newline rather than a bare newline.
                    printstring.Append(" \r\n");
                }
            }

        }
        #endregion
    }
}
