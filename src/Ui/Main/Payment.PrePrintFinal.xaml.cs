/*
 * Part of the Payment cashier window. ShortCutPrePrintFinal prints a pre-settlement receipt: it
 * builds a working copy of the sale (from the table's stored master in app-order mode, otherwise
 * from the in-memory SaleMaster), copies the window's current amounts into it, mirrors them into
 * GlobalData.YDPaymentList, may close a third-party order and attach a payment QR code, and then
 * prints. The private helpers add extra rows to the shared SalePayWayList and adjust the shared
 * SaleMaster totals to match. One helper does this for the other amount, one for the deduction,
 * and one for payments already recorded through the app for a table.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using System.Drawing.Printing;
using System.Security;
using System.IO.Ports;


namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 收银界面
    /// </summary>
    public partial class Payment : NewWindow
    {
        #region 设置快捷键
        /// <summary>
        /// 快捷键(集体付)打印
        /// </summary>
        public void ShortCutPrePrintFinal()
        {
            saleMasterInfo sale;
            BuildSaleMasterJson();
            sale = new saleMasterInfo();
            // In app-order mode with an open table, the sale comes from the table's stored master.
            // If no stored master is found, sale stays the empty instance created just above.
            if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.AppOrder).ToString() &&
                GlobalData.BasicHandle.CurrentTable != null)
            {
                long saleId = GlobalData.BasicHandle.CurrentTable.SaleID;
                List<saleMasterInfo> list = TableService.GetMasterInfo(saleId);
                if (list.Count > 0)
                {
                    sale = list[0].DeepClone();
                    sale.CreateTime =
                        (DateTime)GlobalData.BasicHandle.CurrentTable.OpenTime;
                    // The table's service charge is worked out from the table and the cloned sale,
                    // and stored on that copy.
                    decimal serviceAmt = TableService.
                        GetTableServiceAmt(GlobalData.BasicHandle.CurrentTable.ID,
                            sale, GlobalData.BasicHandle.CurrentTable);
                    sale.ServiceAmt = serviceAmt;
                }
            }
            else
            {
                sale = GlobalData.main.SaleMaster.DeepClone();
            }
            //写入销售单信息
            if (GlobalData.main.MBillItemsList.Count > 0)
            {
                sale.WDate = DateTime.Now;
                sale.MachNo = GlobalData.main.devicecode;
                sale.Status = 1;
                // For example, a type value of 0 gives SaleType 1.
                sale.SaleType = (int)GlobalData.main.type + 1; // 1 销售，2 退货
                // CreateTime becomes now only for an unsaved sale (ID 0) outside app-order mode.
                // In app-order mode it keeps the table open time set earlier.
                if (SaleMaster.ID == 0)
                {
                    if (BaseService.GetShowTableMode(GlobalData.SID) != ((int)ShowTableMode.AppOrder).ToString())
                    {
                        sale.CreateTime = DateTime.Now;
                    }
                }
                if (GlobalData.main.memberInfo != null)
                {
                    sale.MemberID = GlobalData.main.memberInfo.ID;
                }
            }

            BuildSaleDetailJson();
            //打印小票后清空saleDetailList
            PrePrintInfo preprintinfo = new PrePrintInfo();
            // Null discount, present and other amounts are printed as 0 rather than left empty.
            preprintinfo.TotalOrgAmt = (decimal?)(GlobalData.main.TotalOrgAmt);
            preprintinfo.DscAmt = (decimal?)(GlobalData.main.SaleMaster.DscAmt ?? 0);
            preprintinfo.PresentAmt = (decimal?)(GlobalData.main.SaleMaster.PresentAmt ?? 0);
            preprintinfo.OtherAmt = (decimal?)(GlobalData.main.SaleMaster.OtherAmt ?? 0);
            preprintinfo.TotalDecAmount = TotalDecAmount;
            // These amounts are overwritten from the window's current state even when the sale was
            // loaded from the table store, so the receipt shows what the cashier sees now.
            sale.DecAmt = TotalDecAmount;
            sale.PresentAmt = (decimal?)(GlobalData.main.SaleMaster.PresentAmt ?? 0);
            sale.OtherAmt = (decimal?)(GlobalData.main.SaleMaster.OtherAmt ?? 0);
            sale.DscAmt = (decimal?)(GlobalData.main.SaleMaster.DscAmt ?? 0);
            sale.Amt = SaleMaster.Amt;
            sale.RRAmt = SaleMaster.Amt;
            sale.PayTime = DateTime.Now;//打印时作为付款时间传入打印服务
            if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.AppOrder).ToString())
            {
                // The entry whose RID is 153 is updated field by field. Each Where/First call
                // finds the same first match, so only that one entry changes.
                if (GlobalData.YDPaymentList.Where(x => x.
                    RID == 153
                    ).
                    Count() > 0)
                {
                    //默认只会存在1种支付方式）
                    GlobalData.YDPaymentList.Where(x => x.RID == 153
                        ).First().OtherAmt = sale.OtherAmt;
                    GlobalData.YDPaymentList.Where(x => x.RID == 153
                        ).First().DscID = sale.DscID;
                    GlobalData.YDPaymentList.Where(x => x.RID == 153
                        ).First().DscAmt = sale.DscAmt;
                    GlobalData.YDPaymentList.Where(x => x.RID == 153
                        ).First().DscOperID = sale.DscOperID;
                    GlobalData.YDPaymentList.Where(x => x.RID == 153
                        ).First().Discount = sale.Discount;
                    GlobalData.YDPaymentList.Where(x => x.RID == 153
                        ).First().PresentAmt = sale.PresentAmt;
                    GlobalData.YDPaymentList.Where(x => x.RID == 153
                        ).First().TotalDecAmount = sale.TotalDecAmount;
                    GlobalData.YDPaymentList.Where(x => x.RID == 153
                        ).First().DecAmt = sale.DecAmt;
                    GlobalData.YDPaymentList.Where(x => x.RID == 153
                        ).First().Amt = sale.Amt;
                    GlobalData.YDPaymentList.Where(x => x.RID == 153
                        ).First().RRAmt = sale.RRAmt;
                }
                else
                {
                    // With no matching entry, a new one is built from the sale's identity and
                    // amount fields and appended.
                    YDPaymentInfo ydPaymentInfo = new YDPaymentInfo();
                    ydPaymentInfo.ID = sale.ID;
                    ydPaymentInfo.SID = sale.SID;
                    ydPaymentInfo.BillNo = sale.BillNo;
                    ydPaymentInfo.TableID = sale.TableID;
                    ydPaymentInfo.OtherAmt = sale.OtherAmt;
                    ydPaymentInfo.DscID = sale.DscID;
                    ydPaymentInfo.DscAmt = sale.DscAmt;
                    ydPaymentInfo.DscOperID = sale.DscOperID;
                    ydPaymentInfo.Discount = sale.Discount;
                    ydPaymentInfo.PresentAmt = sale.PresentAmt;
                    ydPaymentInfo.TotalDecAmount = sale.TotalDecAmount;
                    ydPaymentInfo.DecAmt = sale.DecAmt;
                    ydPaymentInfo.Amt = sale.Amt;
                    ydPaymentInfo.RRAmt = sale.RRAmt;
                    GlobalData.YDPaymentList.Add(ydPaymentInfo);
                }
            }
            //生成支付二维码
            if (BaseService.GetShowTableMode(GlobalData.SID)
                == ((int)ShowTableMode.AppOrder).ToString())
            {
                // A QR code is made only when PrePrintGenQRCode is not "0" and the client is
                // online.
                if (GlobalData.SysParainfo.PrePrintGenQRCode != "0")
                {
                    if (GlobalData.main.IsOnLine)
                    {
                        // A third-party order is closed before the code is generated. A negative
                        // result shows a message and returns at once, so nothing is printed and
                        // SaleDetailList is not cleared.
                        if (!string.IsNullOrWhiteSpace(
                                GlobalData.BasicHandle.CurrentTable.ThirdOrderID))//代下单不会调云端接口更新订单消息，结账完成后将订单关闭
                        {
                            if (GlobalData.BasicHandle.CloseOrder(
                                    GlobalData.BasicHandle.CurrentTable.
                                        ThirdOrderID) < 0)
                            {
                                CMessageBox.Show(Res.PaymentJDGDSBWNotComplete);
                                return;
                            }
                        }
                        // The code is generated from the sale and SaleMaster.Amt. A blank result
                        // leaves QrCodePath unset, and the receipt prints without a code.
                        string qrCodestr = GlobalData.BasicHandle.GenQrCode(sale,
                            SaleMaster.Amt);
                        if (!string.IsNullOrWhiteSpace(qrCodestr))
                        {
                            sale.QrCodePath = qrCodestr;
                        }
                    }
                }
            }

            //打印结账小票
            if (GlobalData.SysParainfo.JZDUserRepName == "0" ||
                string.IsNullOrWhiteSpace(GlobalData.SysParainfo.JZDUserRepName))
            {
                // The built-in template is used when JZDUserRepName is "0" or blank, and only it
                // receives preprintinfo. Any other value selects the user template.
                LptControl.PrintPaymentInfoHandle(sale, SaleDetailList,
                    SalePayWayList.ToList(), false, false, true, preprintinfo);
            }
            else
            {
                LptControl.PrintUserJZDHandle(sale, SaleDetailList,
                    SalePayWayList.ToList(), false, false, true);
            }

            // The detail list is cleared only after printing, since both print calls read it.
            SaleDetailList.Clear();
            // The print is recorded against the current table's sale only when a table is open.
            if (GlobalData.BasicHandle != null && GlobalData.BasicHandle.CurrentTable != null)
            {
                TableService.UpdatePrintCount(GlobalData.BasicHandle.CurrentTable.SaleID);
            }
            // The window closes after printing only when QR generation is enabled; otherwise it
            // stays open.
            if (GlobalData.SysParainfo.PrePrintGenQRCode != "0")
            {
                Close();
            }

        }
        /// <summary>
        /// 快捷键(翻转)打印
        /// </summary>
        public void ShortCutChgPrint()
        {
            // IsChecked is a nullable bool, so a null state stays null when negated.
            cbxChgPrint.IsChecked = !cbxChgPrint.IsChecked;
        }
        #endregion
        #region private函数
        /// <summary>
        /// Appends a pay-way row for the other amount when it is nonzero and the list exists. Both
        /// the paid and received amounts equal SaleMaster.OtherAmt.
        /// </summary>
        private void AddOtherAmItemToSalePayWayList(decimal MaxValue)
        {
            if (GlobalData.main.SaleMaster.OtherAmt != 0 && SalePayWayList != null)
            {
                salePayWayInfo otherAmtItem = new salePayWayInfo();
                otherAmtItem.PayID = DbService.GetPayId(PayWayResources.
                    Instance.OtherAmtPayCode, GlobalData.SID);
                otherAmtItem.PayName = PayWayResources.
                    Instance.OtherAmtPayName;
                otherAmtItem.PayAmt = GlobalData.main.SaleMaster.OtherAmt;
                otherAmtItem.RRAmt = GlobalData.main.SaleMaster.OtherAmt;
                SalePayWayList.Add(otherAmtItem);
            }
        }
        /// <summary>
        /// Applies a deduction of decMaxValue to SaleMaster and adds a matching pay-way row. With
        /// table temporary payment enabled and rows that carry a WXPartnerID, those rows count as
        /// prepaid: the prepaid sum is first taken off RRAmt and set as DecAmt. Example:
        /// decMaxValue 50 and prepaid 30 take RRAmt down by 30, then by 20 more, give DecAmt 50 and
        /// add a row of 20. If prepaid is 60, decMaxValue stays 50 and the full 50 is still
        /// deducted again.
        /// </summary>
        private void AddDecItemToSalePayWayList(decimal decMaxValue)
        {
            if (GlobalData.SysParainfo.TableTempPayment == "1" &&
                GlobalData.main.tableInfo.temppaymentflag == 1 &&
                SalePayWayList.Any(x => x.WXPartnerID != null))
            {
                // Sum over nullable decimals skips nulls and returns 0 rather than null, so .Value
                // does not throw here.
                decimal prepaidAmt = SalePayWayList.
                    Where(x => x.WXPartnerID != null).Sum(y => y.RRAmt).Value;
                if (prepaidAmt != 0)
                {
                    GlobalData.main.SaleMaster.RRAmt -= prepaidAmt;
                    GlobalData.main.SaleMaster.DecAmt = prepaidAmt;
                }
                // When the prepaid sum covers the deduction exactly, the method returns before
                // adding a row or setting deratereason.
                if (prepaidAmt == decMaxValue)
                {
                    return;
                }
                else if (decMaxValue > prepaidAmt) //分摊
                {
                    decMaxValue = decMaxValue - prepaidAmt;
                }
            }

            GlobalData.main.SaleMaster.RRAmt -= decMaxValue;
            GlobalData.main.SaleMaster.DecAmt += decMaxValue;
            // The reason is recorded even when the remaining deduction is zero and no row is
            // added.
            GlobalData.main.SaleMaster.deratereason = DerateReason;
            if (decMaxValue != 0 && SalePayWayList != null)
            {
                salePayWayInfo decItem = new salePayWayInfo();
                decItem.PayID = DbService.GetPayId(PayWayResources.
                    Instance.DecAmtPayCode, GlobalData.SID);
                decItem.PayName = PayWayResources.Instance.DecAmtPayName;
                decItem.PayAmt = decMaxValue;
                decItem.RRAmt = decMaxValue;
                SalePayWayList.Add(decItem);
            }
        }

        /// <summary>
        /// Loads payments already recorded for the table into SalePayWayList and updates the due
        /// amount. Example: Amt 100, RRAmt 0 and records of 30 and 20 give RRAmt 50 and DueinAmt
        /// 50, which is shown in TxtNow.
        /// </summary>
        private void SyncPaidMoneyBarCodeTablePayMx(int tableId)
        {
            if (tableId <= 0)
            {
                return;
            }
            List<saleMasterInfo> saleList = TableService.GetMasterInfoByTable(tableId);
            // Nothing is synced unless exactly one master belongs to the table; zero or several
            // masters leave the lists unchanged.
            if (saleList == null || saleList.Count != 1)
            {
                return;
            }

            saleMasterInfo saleinfo = saleList[0];
            var barCodeTablePayMxList = TableService.GetAppPayRecordInfo(saleinfo.ID);
            if (barCodeTablePayMxList == null || barCodeTablePayMxList.Count <= 0)
            {
                return;
            }
            decimal payAmt = 0;

            foreach (barCodeTablePayMxInfo paymx in barCodeTablePayMxList)
            {
                // Each record becomes one pay-way row for its net amount, and the same amount goes
                // into the running total.
                salePayWayInfo paywayinfo = new salePayWayInfo(paymx, paymx.NetAmount);
                SalePayWayList.Add(paywayinfo);
                payAmt += paymx.NetAmount;
            }

            SaleMaster.RRAmt = SaleMaster.RRAmt + payAmt;
            // The due amount is recomputed from the new received total. GetPayText then refreshes
            // the payment text from the updated state.
            SaleMaster.DueinAmt = SaleMaster.Amt - SaleMaster.RRAmt;
            TxtNow.Text = SaleMaster.DueinAmt.ToString();
            GetPayText();
        }
        #endregion
    }

}
