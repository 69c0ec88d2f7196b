/*
 * Checks out a table's bill in two ways and builds a payment QR code for it. The quick pre-print
 * path copies the table into the shared main window and rebuilds its bill from the saved detail
 * lines. It then runs a payment window that is never shown, to finalize the bill, and afterwards
 * cancels the bill. The full payment path locks the table, rebuilds the same bill, shows the
 * payment dialog and unlocks the table at the end. Both paths clear the SaleMaster table fields
 * afterwards, reload AllTableList and redraw the tables. GenQrCode saves a ShouQianBa pre-order
 * code as an image, and CloseOrder closes a LeshuaService order that is still open.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using System.Windows.Controls;
using System.IO;
using System.Web;

using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Lierda.WPFHelper;
using Aliyun.OSS;
using ThoughtWorks.QRCode;
using System.Drawing.Imaging;

namespace ZalroDex.Ui.Main
{
    public partial class TableMain : NewWindow
    {
        /// <summary>
        /// 预结单-简洁模式-快捷操作
        /// </summary>
        /// <param name="table"></param>
        public void ShortCutPrePrint(tableInfo table)
        {
            //模块权限检查
            if (!BaseService.CheckPermission(EnumPermission.PrePrint))
            {
                // Without PrePrint permission a warning is shown and authorization is requested. A
                // null result from UserAuth aborts; any other result lets the pre-print continue.
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.PrePrint) == null)
                    return;
            }

            //是否显示品牌QRcode?
            if (BaseService.GetShowTableMode(WpfUserCtrl.SID) == ((int)EnumTableMode.Simple).ToString()
                && WpfUserCtrl.main.IsOnLine
                && WpfUserCtrl.SysParainfo.PrePrintGenQRCode != ((int)EnumPrePrintGenQRCode.None).ToString())
            {
                //收钱吧才允许
                if (BaseService.PaymentPlatform == EnumPaymentPlatform.ShouQianBa)
                {
                    // The QR type choice is asked only in simple table mode, while online, with a
                    // QR setting other than None and on ShouQianBa. Closing the dialog with false
                    // cancels the pre-print.
                    PrePrintQRBarcodeType prePrintQRBarcodeTypeWin = new PrePrintQRBarcodeType();
                    if (prePrintQRBarcodeTypeWin.ShowDialog() == false)
                        return;
                }
            }

            LogHelper.NotesToFile("[" + table.Name + "]开始买单.");
            var saleid = table.SaleID;
            // A zero SaleID is only logged. The method carries on and still queries details for
            // that ID.
            if (saleid == 0)
            {
                LogHelper.NotesToFile("[" + table.Name + "]查找开台单SaleMasterInfo[ID=" + saleid + "]开台记录失败.");
            }
            // This clone is the main window's current table until it is set back to null at the
            // end of the branch below.
            WpfUserCtrl.main.tableInfo = table.DeepClone();
            //找出桌台关联的serveid
            WpfUserCtrl.serveid = TableService.FoundServeId(table.SaleID, table.BillNo);
            //恢复菜品
            var saleDetails = TableService.GetDetailInfo(saleid);
            // With no saved detail lines the whole bill step is skipped, and only
            // IsCBtableInfocoll runs.
            if (saleDetails.Count > 0)
            {
                foreach (var detail in saleDetails)
                {
                    billItemInfo item = new billItemInfo(detail);
                    // A SuitGroupID of 0 adds the line as a standalone item. Any other value sends
                    // it through the set-item path.
                    if (item.SuitGroupID == 0)
                    {
                        WpfUserCtrl.main.AddBillItems(item);
                    }
                    else
                    {
                        WpfUserCtrl.main.AddSuitBillItem(item);
                    }

                }
                WpfUserCtrl.main.SaleMaster.TableID = table.ID;
                WpfUserCtrl.main.SaleMaster.TableNo = table.Code;
                WpfUserCtrl.main.SaleMaster.PersonNum = table.ActPerson;

                WpfUserCtrl.main.SaleMaster.BillType = table.BillType;

                // Only the first master record found for the table supplies the refund bill number
                // and order number. With none found, those fields keep their current values.
                var masterlist = TableService.GetMasterInfoByTable(table.ID);
                if (masterlist.Count > 0)
                {
                    WpfUserCtrl.main.SaleMaster.RefundBillNo = masterlist[0].RefundBillNo;
                    WpfUserCtrl.main.SaleMaster.ordernumber = masterlist[0].ordernumber;
                }

                // The payment window is not shown. Its Window_Loaded handler is called directly
                // with null arguments before ShortCutPrePrintFinal. An exception from finalizing
                // is only logged, so the window is still closed and the cleanup below still runs.
                Payment paymentWin = new Payment();
                paymentWin.Window_Loaded(null, null);
                try
                {
                    paymentWin.ShortCutPrePrintFinal();
                }
                catch(Exception ex)
                {
                    LogHelper.NotesToFile("[买单] 敲定账单错误 " + ex.ToString());
                }
                paymentWin.Close();
                //清理
                WpfUserCtrl.main.TableCancel();
                // After the main window's bill is cancelled, the table list is reloaded and
                // redrawn. The SaleMaster table fields are then reset so the next order does not
                // carry them.
                AllTableList = DbService.QueryTableInfo(WpfUserCtrl.SID);
                ShowAllTable();

                WpfUserCtrl.main.SaleMaster.TableID = 0;
                WpfUserCtrl.main.SaleMaster.TableNo = "";
                WpfUserCtrl.main.SaleMaster.PersonNum = 0;

                WpfUserCtrl.main.SaleMaster.RefundBillNo = "";
                WpfUserCtrl.main.SaleMaster.ordernumber = "";

                WpfUserCtrl.main.tableInfo = null;
            }

            // Runs whether or not the table had detail lines.
            IsCBtableInfocoll();
        }

        /// <summary>
        /// 转账
        /// </summary>
        /// <param name="master"></param>
        /// <returns></returns>
        public string GenQrCode(saleMasterInfo master, decimal? amountOverride = 0)
        {
            int centsPerYuan = 100;
            string savedQrCodePath = "";

            // Only ShouQianBa produces a code. Other platforms return an empty path.
            if (BaseService.PaymentPlatform == EnumPaymentPlatform.ShouQianBa)
            {
                // The total is the sum of each detail's Price for CurrentTable's sale, not for the
                // master passed in. A sum of zero or less returns "" before any pre-order is made.
                List<saleDetailInfo> details = TableService.GetDetailInfo(CurrentTable.SaleID);
                decimal total = details.Sum(detail => detail.Price);
                if (total <= 0)
                    return "";
                // 桌台预付码类型，仅收钱吧收款，0=当面付的支付二维码 1=聚合付款码
                string payway = "";
                // payway stays empty when the setting is neither Zhifubao nor Weixin.
                if (WpfUserCtrl.SysParainfo.PrePrintGenQRCode == ((int)EnumPrePrintGenQRCode.Zhifubao).ToString())
                    payway = ((int)QianbaPayway.Alipay).ToString();
                else if (WpfUserCtrl.SysParainfo.PrePrintGenQRCode == ((int)EnumPrePrintGenQRCode.Weixin).ToString())
                    payway = ((int)QianbaPayway.Wechatpay).ToString();
                // Amount sent to the pre-order in cents, as a string. With no override, a bill
                // total of 12.34 is sent as "1234". With an override such as 56.70, it is
                // multiplied by centsPerYuan (100) and sent as "5670".
                var precreateResult = PaymentService.ShowQianBa_precreate(master.BillNo, amountOverride == 0 ? Convert.ToInt32(total * 100).ToString() : Convert.ToInt32(amountOverride * centsPerYuan).ToString(), "", payway);
                // On a failed pre-order the message is shown and "" is returned.
                if (!precreateResult.Success)
                {
                    CMessageBox.Show("预下单失败: " + precreateResult.Message);
                    return savedQrCodePath;
                }

                if (!string.IsNullOrWhiteSpace(precreateResult.QrCode))
                {
                    // The image is always written to TableMain\qrcode.png under the current
                    // working directory. The old file is deleted first, so the existence check
                    // below reflects only this save.
                    string baseDir = Directory.GetCurrentDirectory();
                    string path = @"TableMain\qrcode.png";
                    string qrCodePath = baseDir + @"\" + path;
                    if (System.IO.File.Exists(qrCodePath))
                        System.IO.File.Delete(qrCodePath);
                    Directory.CreateDirectory(Path.GetDirectoryName(qrCodePath));
                    using (System.Drawing.Bitmap qrImage = BaseService.CreateQRCode(precreateResult.QrCode))
                    {
                        qrImage.Save(qrCodePath, ImageFormat.Png);
                    }

                    // Only when the file exists is its path returned and ClientSN stored as the
                    // third-party order ID of master.ID. An empty QrCode returns "" and stores
                    // nothing.
                    if (System.IO.File.Exists(qrCodePath))
                    {
                        savedQrCodePath = qrCodePath;
                        TableService.UpdateThirdOrderID(master.ID, precreateResult.ClientSN);
                    }
                }
            }

            return savedQrCodePath;
        }
        /// <summary>
        /// 结单
        /// </summary>
        /// <param name="thirdOrderID"></param>
        /// <returns></returns>
        public int CloseOrder(string thirdOrderID)
        {
            // Returns 1 unless a close is attempted and fails, which gives -1. A failed query or a
            // status other than 0 returns 1 without closing.
            int result = 1;
            var payResult = LeshuaService.PayQuery(thirdOrderID);
            if (payResult.Success && payResult.status == 0)
            {
                var closeResult = LeshuaService.CloseOrder(thirdOrderID);
                if (!closeResult.Success)
                {
                    LogHelper.NotesToFile("关闭乐刷单失败: " + closeResult.Message);
                    result = -1;
                }
            }
            return result;
        }

        private void txt_payment_Click(object sender, RoutedEventArgs e)
        {
            //是否开启临时买单
            if (WpfUserCtrl.SysParainfo.TableTempPayment == "1")
            {
                // With TableTempPayment set to "1", the click only toggles the popup. Otherwise it
                // goes straight to the full payment flow.
                pop_payment.IsOpen = !pop_payment.IsOpen;
            }
            else
            {
                txt_payment_OldClick(sender, e);
            }
            
            return;
        }

        /// <summary>
        /// 支付点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_payment_OldClick(object sender, RoutedEventArgs e)
        {
            // The popup is closed on every entry, including when permission or table checks abort.
            pop_payment.IsOpen = false;
            //模块权限检查
            bool isPermit = BaseService.CheckPermission(EnumPermission.Pay);
            if (!isPermit)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.Pay) == null)
                    return;
            }
            // A negative TableCheck result aborts silently.
            if (TableCheck() < 0)
                return;
            // The checks below use the nextTable snapshot for the free-table test, but
            // CurrentTable for the lock and tobeclearedflag tests.
            tableInfo nextTable = CurrentTable.DeepClone();

            if (TableService.isFreeTable(nextTable))
            {
                Tips = Constants.TableSettleWarning;
                return;
            }
            if (TableService.isLockTable(CurrentTable))
            {
                LogHelper.NotesToFile("[" + CurrentTable.Name + "]当前桌台被其他终端锁定, 拒绝买单.");
                return;
            }

            // A table with tobeclearedflag 1 returns without any message.
            if (CurrentTable.tobeclearedflag == 1)
                return;

            int unionTableID = nextTable.UnionTableID;

            // The union group is taken from AllTableList before payment, because the list is
            // reloaded after the dialog. It is used for the clear-table step at the end.
            List<tableInfo> unionTables = AllTableList.FindAll(p => p.UnionTableID == unionTableID);
            // Items with CurFlag 1 and a GoodsPrice of 0 block checkout until a price is entered.
            List<billItemInfo> openItems = MDishItemsList.ToList().FindAll(s=> s.CurFlag == 1 && s.GoodsPrice == 0);

            if (openItems.Count > 0)
            {
                CMessageBox.Show("账单中有单价菜, 请录入价格准后再结算.");
                return;
            }

            long saleID = nextTable.SaleID;

            // An invalid sale ID or table ID only sets Tips. Otherwise the table is locked by
            // saleID, and the lock is released at the end of this branch.
            if (saleID <= 0)
                Tips = Constants.TableSettleErrorSaleId;
            else if (nextTable.ID <= 0)
                Tips = Constants.TableSettleErrorTableId;
            else
            {
                //买单前锁定桌台
                if (saleID > 0)
                    TableService.lockTable(saleID);

                LogHelper.NotesToFile("[" + nextTable.Name + "]开始买单.");

                WpfUserCtrl.main.tableInfo = nextTable.DeepClone();
                bool paid = false;
                //找出桌台关联的serveid
                WpfUserCtrl.serveid = TableService.FoundServeId(nextTable.SaleID, nextTable.BillNo);
                //恢复菜品
                var saleDetails = TableService.GetDetailInfo(saleID);
                // With no detail lines no dialog opens and paid stays false, but the lock is still
                // released below.
                if (saleDetails.Count > 0)
                {
                    try
                    {
                        foreach (var detail in saleDetails)
                        {
                            billItemInfo item = new billItemInfo(detail);
                            if (item.SuitGroupID == 0)
                            {
                                WpfUserCtrl.main.AddBillItems(item);
                            }
                            else
                            {
                                WpfUserCtrl.main.AddSuitBillItem(item);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // If restoring items fails partway, the bill is discarded and the payment
                        // dialog does not open.
                        LogHelper.NotesToFile("[买单] 填充桌台账单 " + ex.ToString());
                        // This return skips the unlock at the end, so DiscardLoadedBill releases
                        // the lock itself.
                        DiscardLoadedBill(saleID, "[买单] 填充桌台账单 " + ex.Message);
                        return;
                    }

                    WpfUserCtrl.main.SaleMaster.TableID = nextTable.ID;
                    WpfUserCtrl.main.SaleMaster.TableNo = nextTable.Code;
                    WpfUserCtrl.main.SaleMaster.PersonNum = nextTable.ActPerson;

                    WpfUserCtrl.main.SaleMaster.BillType = nextTable.BillType;
                    WpfUserCtrl.main.SaleMaster.serveid = nextTable.serveid;

                    var masterlist = TableService.GetMasterInfoByTable(nextTable.ID);
                    if (masterlist.Count > 0)
                    {
                        WpfUserCtrl.main.SaleMaster.RefundBillNo = masterlist[0].RefundBillNo;
                        WpfUserCtrl.main.SaleMaster.ordernumber = masterlist[0].ordernumber;
                        WpfUserCtrl.main.SaleMaster.Remark = masterlist[0].Remark;

                        // A nonzero MemberID attaches a memberInfo that carries only the ID.
                        if (masterlist[0].MemberID != 0)
                        {
                            WpfUserCtrl.main.memberInfo = new memberInfo
                                                              {
                                                                  ID = masterlist[0].MemberID
                                                              };
                        }
                    }
                    // The dialog is kept in WpfUserCtrl.payment so that txtchange and txtreceived
                    // can bind to it after it closes. IsPayFormOpen is true only while the dialog
                    // is up.
                    WpfUserCtrl.payment = new Payment();
                    BaseService.IsPayFormOpen = true;
                    if (WpfUserCtrl.payment.ShowDialog() == true)
                    {
                        // After a confirmed payment, any stored third-party order is closed, and
                        // CloseOrder's result is ignored.
                        if (!string.IsNullOrWhiteSpace(nextTable.ThirdOrderID))
                        {
                            CloseOrder(nextTable.ThirdOrderID);
                        }
                        //打印账单
                        WpfUserCtrl.main.FinishedPayment();
                        txtchange.DataContext = WpfUserCtrl.payment;
                        txtreceived.DataContext = WpfUserCtrl.payment;
                        isshowchange = Visibility.Visible;
                        NoSelectCurrentTable();
                        //隐藏点菜明细和翻页按钮
                        CBDishMxInfo.Visibility = Visibility.Collapsed;
                        CBPageUpDown.Visibility = Visibility.Collapsed;
                        paid = true;
                    }
                    else
                    {
                        //取消打印账单
                        WpfUserCtrl.main.TableCancel();
                    }
                    // Both outcomes end here: the flag is cleared, the tables are reloaded and
                    // redrawn, and every SaleMaster field set above is reset.
                    BaseService.IsPayFormOpen = false;
                    AllTableList = DbService.QueryTableInfo(WpfUserCtrl.SID);
                    ShowAllTable();

                    WpfUserCtrl.main.SaleMaster.TableID = 0;
                    WpfUserCtrl.main.SaleMaster.TableNo = "";
                    WpfUserCtrl.main.SaleMaster.PersonNum = 0;
                    WpfUserCtrl.main.SaleMaster.serveid = 0;
                    WpfUserCtrl.main.SaleMaster.RefundBillNo = "";
                    WpfUserCtrl.main.SaleMaster.ordernumber = "";
                    WpfUserCtrl.main.SaleMaster.Remark = "";
                    WpfUserCtrl.main.tableInfo = null;
                    WpfUserCtrl.main.memberInfo = null;
                }
                IsCBtableInfocoll();

                // TableROM runs only when exactly one table has this UnionTableID and the payment
                // completed. Groups of two or more tables skip it.
                if (unionTables.Count() <= 1) //单桌付款计算清台指定计时
                {
                    if (unionTables.Count() > 0 && paid)
                        TableService.TableROM(unionTables.First().ID);
                }

                // Releases the lock taken before loading the bill, whether the payment was
                // confirmed or cancelled.
                if (saleID > 0)
                    TableService.unLockTable(saleID);
            }
        }

        /// <summary>
        /// Drops the table bill loaded into the main window for checkout, unlocks it and says why.
        /// </summary>
        private void DiscardLoadedBill(long saleID, string message)
        {
            // Cancels the main window's bill, clears its current table and releases the sale lock,
            // all before the message box is shown.
            GlobalData.main.TableCancel();
            GlobalData.main.tableInfo = null;
            TableService.unLockTable(saleID);
            CMessageBox.Show(message);
        }
    }
}
