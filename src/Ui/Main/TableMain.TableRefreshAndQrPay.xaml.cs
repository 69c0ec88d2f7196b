/*
 * Keeps the table screen's data current and settles a sale once a scanned QR payment is confirmed.
 * RefreshTableInfo reads the open bills from TableService and copies each bill's status, guest and
 * amount data onto the matching entry of AllTableList. It also clears tables whose pending-clear
 * window has run out, and recounts tables by status for the selected table type. RefreshItemInfo
 * pages MDishItemsList into the detail grid. TimerRefreshItemInfo checks a QR code's payment state
 * and passes a confirmed result to leshuaPaymentOk, which rebuilds the bill's totals, saves it,
 * clears or flags the table, reloads AllTableList and plays a voice prompt.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using log4net.Repository.Hierarchy;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ZXing;
using ZXing.Common;
using Lierda.WPFHelper;
using System.Timers;
using System.Drawing.Text;
using System.Linq;
using QRCode = System.Drawing.Image;
using System.Windows.Documents;
using System.Windows.Forms;
using ThoughtWorks.QRCode.Codec;
using System.Windows.Markup;

namespace ZalroDex.Ui.Main
{
    public partial class TableMain : NewWindow
    {
        #region 按钮方法

        //监控随意取餐码支付
        void TimerRefreshTableInfo(object sender, ElapsedEventArgs e)
        {

        }
        #endregion

        //刷新餐桌信息
        void RefreshTableInfo()
        {
            // CurrentTable is pointed at the AllTableList entry with the same ID. These values
            // come from the list as it stood before the loop below updates its entries, so they
            // reflect the previous refresh. Nothing changes when no entry matches.
            if (CurrentTable != null)
            {
                tableInfo table = AllTableList.FirstOrDefault(m => { return m.ID == CurrentTable.ID; });
                if (table != null)
                {
                    CurrentTable = table;
                    // AmountHandle works through a ref parameter, and a property can't be passed
                    // by ref, so the amount is copied into a local, handled and written back.
                    decimal amt;
                    amt = CurrentTable.Amt;
                    AmountHandleService.AmountHandle(ref amt);
                    CurrentTable.Amt = amt;
                    TotalServiceAmt = CurrentTable.SaleServiceAmt;
                    // The discount is how far the original total plus the service charge exceeds
                    // the payable amount. For example, an original total of 100 plus a service
                    // charge of 10 against a table amount of 95 gives a discount of 15.
                    TotalDiscountAmt = this.TotalOrgAmt + this.TotalServiceAmt - Convert.ToDecimal(this.CurrentTable.Amt);
                }
            }

            // The dish grid is reset to page one. Any exception it throws is dropped, so the table
            // refresh below still runs.
            try
            {
                RefreshItemInfo(dishRowsPerPage, 1);
            }
            catch
            {
            }
            var masters = TableService.GetSqlMasterList();
            // A null master list is handled as "no open bills". Every table whose status isn't 0
            // is reset, and all tables are counted as free.
            if (masters == null)
            {
                #region 刷新桌台信息
                foreach (tableInfo table in AllTableList)
                {
                    if (table.TableStatus != 0)
                    {
                        resetTableInfo(table);
                    }
                }
                AllTableCount = AllTableList.Count;
                FreeTableCount = AllTableList.Count;
                HangTableCount = 0;
                PrintTableCount = 0;
                OccupyTableCount = 0;
                #endregion
            }
            else
            {
                #region 刷新桌台信息
                foreach (tableInfo table in AllTableList)
                {
                    // Bills are matched to tables by comparing the string forms of TableID and ID,
                    // and the first matching bill is taken.
                    saleMasterInfo master = masters.FirstOrDefault(m =>
                    {
                        return m.TableID.ToString() == table.ID.ToString();
                    });
                    if (master != null)
                    {
                        // A hang flag wins over a print count, and a print count wins over plain
                        // occupancy. The pending-clear flag below then overrides all three.
                        if (master.HangDishFlag == 1)
                        {
                            table.TableStatus = (int)table1statuesflag.Hang;
                        }
                        else if (master.PrintCount > 0)
                        {
                            table.TableStatus = (int)table1statuesflag.Printed;
                        }
                        else
                        {
                            table.TableStatus = (int)table1statuesflag.Occupy;
                        }
                        #region 估清
                        if (master.tobeclearedflag == 1)
                        {
                            table.TableStatus = (int)table1statuesflag.ToBeCleared;
                            // For example, with a parameter of 30 and a payment made 45 minutes
                            // ago, 45 > 30, so the bill is cleared and the table reset. The
                            // continue then skips copying that bill's data onto the table.
                            int minutes = Convert.ToInt16(GlobalData.SysParainfo.TableToBeClearedMinutes);
                            TimeSpan span = new TimeSpan();
                            span = DateTime.Now - master.PayTime;
                            if (span.TotalMinutes > minutes)
                            {
                                LogHelper.NotesToFile("(system)" + table.Name + "估清占用超时，系统自动清台");
                                TableService.ClearTables(master);
                                resetTableInfo(table);
                                continue;
                            }
                        }
                        #endregion
                        //客数
                        table.ActPerson = master.PersonNum;
                        //开台员
                        table.OperCode = master.OperCode;
                        //账单号
                        table.BillNo = master.BillNo;
                        //开台时间
                        table.OpenTime = master.CreateTime;
                        // The table's amount is only rewritten when the bill has an RRAmt.
                        // Otherwise Amt keeps whatever it held before.
                        if (master.RRAmt != null)
                        {
                            decimal amount = master.RRAmt.Value;
                            // When the temporary-payment parameter matches and the bill carries
                            // the temporary-payment flag, the amount is re-read from the details
                            // without the temporary payment.
                            if (GlobalData.SysParainfo.TableTempPayment == Brivizo2.Char(-205730.ToInt()) && master.temppaymentflag == 1)
                            {
                                // A failed read is logged by the service; the bill's own amount
                                // then stays shown instead of zero.
                                try
                                {
                                    amount = TableService.GetDetailRRAmtWithOutTempPayment(master.ID);
                                }
                                catch
                                {
                                }
                            }
                            // A nonzero service charge is stored and added on top, so an amount of
                            // 88 with a service charge of 12 shows 100. When the charge is zero,
                            // SaleServiceAmt keeps its earlier value and only the amount is shown.
                            decimal serviceAmt = TableService.GetTableServiceAmt(table.ID, master, table);
                            if (serviceAmt != 0)
                            {
                                table.SaleServiceAmt = serviceAmt;
                                table.Amt = amount + table.SaleServiceAmt;
                            }
                            else
                            {
                                table.Amt = amount;
                            }
                        }
                        table.SaleID = master.ID;
                        table.UnionTableID = master.UnionTableID;
                        table.UnionTableNo = master.UnionTableNo;
                        table.ThirdOrderID = master.ThirdOrderID;
                        table.BillType = master.BillType;
                        table.RefundBillNo = master.RefundBillNo;
                        table.serveid = master.serveid;
                        table.lockmachno = master.lockmachno;

                        table.Remark = master.Remark;
                        table.tobeclearedflag = master.tobeclearedflag;
                        table.MemberID = master.MemberID;
                        table.temppaymentflag = master.temppaymentflag;
                        //添加桌台押金计算
                        table.TableDepositAmount = DepositService.GetDepositTotalAmt(master.ID);
                        if (GlobalData.SysParainfo.TableShowWaiter == Brivizo2.Char(904816.ToInt()))
                        {
                            // The waiter list is loaded on first need and kept in ServicerList for
                            // later tables and refreshes. If the load returns null, it is tried
                            // again for the next table.
                            if (ServicerList == null)
                            {
                                ServicerList = DbService.GetServeflaglist(GlobalData.SID);
                            }
                            if (ServicerList != null)
                            {
                                var person = ServicerList.FirstOrDefault(m => { return m.ID == master.serveid; });
                                if (person != null)
                                {
                                    table.servicename = person.Name;
                                }
                                else
                                {
                                    // A serveid with no matching waiter blanks the name, so a
                                    // stale waiter from an earlier bill isn't shown.
                                    table.servicename = "";
                                }
                            }
                        }

                        // Rounding runs again after the service charge is added, so the stored Amt
                        // is the handled total.
                        var amttemp = table.Amt;
                        AmountHandleService.AmountHandle(ref amttemp);
                        table.Amt = amttemp;
                    }
                    else
                    {
                        // A table with no bill but with a reservation entry of the same Code keeps
                        // its status and takes the reservation's guest details. Every other table
                        // without a bill is reset.
                        if (TableService.ReverseTableList != null && TableService.ReverseTableList.FirstOrDefault(m => { return m.Code == table.Code; }) != null)
                        {
                            var vipOrder = TableService.ReverseTableList.FirstOrDefault(m => { return m.Code == table.Code; });
                            if (vipOrder != null)
                            {
                                table.reverseCustName = vipOrder.reverseCustName;
                                table.reverseMobile = vipOrder.reverseMobile;
                                table.reverseCometime = vipOrder.reverseCometime;
                            }
                        }
                        else
                        {
                            resetTableInfo(table);
                        }
                    }
                }
                // No selected type, or a type with ID 0, means the counts cover every table. The
                // raw status codes 0, 1, 4 and 3 are counted as free, hung, printed and occupied.
                if (currentTableType == null || currentTableType.ID == 0)
                {
                    AllTableCount = AllTableList.Count;
                    FreeTableCount = AllTableList.FindAll(m => m.TableStatus == 0).Count;
                    HangTableCount = AllTableList.FindAll(m => m.TableStatus == 1).Count;
                    PrintTableCount = AllTableList.FindAll(m => m.TableStatus == 4).Count;
                    OccupyTableCount = AllTableList.FindAll(m => m.TableStatus == 3).Count;
                }
                else
                {
                    AllTableCount = AllTableList.FindAll(m => m.TypeID == currentTableType.ID).Count;
                    FreeTableCount = AllTableList.FindAll(m => m.TableStatus == 0 && m.TypeID == currentTableType.ID).Count;
                    HangTableCount = AllTableList.FindAll(m => m.TableStatus == 1 && m.TypeID == currentTableType.ID).Count;
                    PrintTableCount = AllTableList.FindAll(m => m.TableStatus == 4 && m.TypeID == currentTableType.ID).Count;
                    OccupyTableCount = AllTableList.FindAll(m => m.TableStatus == 3 && m.TypeID == currentTableType.ID).Count;
                }
                #endregion
            }
        }

        void RefreshItemInfo(int pageSize, int pageIndex)
        {
            // The page count is the ceiling of the item count over the page size. For example, 23
            // items at 10 per page give 3 pages. A pageSize of zero throws
            // DivideByZeroException.
            int itemTotal = MDishItemsList.Count;
            int pageCount = 0;
            if (itemTotal % pageSize == 0)
            {
                pageCount = itemTotal / pageSize;
            }
            else
            {
                pageCount = itemTotal / pageSize + 1;
            }

            // Take followed by Skip selects one page. For example, page 2 at 10 rows takes the
            // first 20 items and skips 10, which shows items 11 to 20. The last page may be
            // shorter.
            DataGridMxInfo.ItemsSource = MDishItemsList.Take(pageSize * pageIndex).Skip(pageSize * (pageIndex - 1));
            // The page counters are kept as strings for display.
            totalPage = pageCount.ToString();
            currentPage = pageIndex.ToString();
        }
        private void TimerRefreshItemInfo(string qrcode, tableInfo table)
        {
            // Only a successful query with status 2 leads to the sale being saved. Any other
            // result leaves the table untouched.
            var queryResult = ZalroDex.Service.LeshuaService.PayQuery(qrcode);
            if (queryResult.Success && queryResult.status == 2)
            {
                leshuaPaymentOk(table, queryResult);
            }
        }

        private void leshuaPaymentOk(tableInfo table, ZalroDex.Service.LeshuaService.LeshuaPaymentResult lePaymentResult, PaymentService.PaymentResult paymentResult = null)
        {
            // The bill is reloaded from the table's SaleID. Nothing is saved when the bill has no
            // master row or no detail rows.
            long saleid = table.SaleID;
            List<saleMasterInfo> masters = ZalroDex.Service.TableService.GetMasterInfo(saleid);
            if (masters.Count <= 0)
                return;
            saleMasterInfo masterinfo = masters[0];
            List<saleDetailInfo> detailinfolist = ZalroDex.Service.TableService.GetDetailInfo(saleid);
            if (detailinfolist.Count <= 0)
            {
                return;
            }
            // The master totals are rebuilt as sums over the detail rows. For example, two rows
            // with RRAmt 30 and 20 give a master RRAmt of 50.
            masterinfo.RRAmt = detailinfolist.Sum(m => m.RRAmt);
            masterinfo.Amt = detailinfolist.Sum(m => m.Amt);
            masterinfo.PresentAmt = detailinfolist.Sum(m => m.PresentAmt);
            masterinfo.DscAmt = detailinfolist.Sum(m => m.DscAmt);
            masterinfo.OtherAmt = detailinfolist.Sum(m => m.OtherAmt);
            masterinfo.AddAmt = detailinfolist.Sum(m => m.AddAmt);
            // The first open YDPayment entry (RID 153, written by the pre-print in Payment) replaces the summed totals, then it is removed from
            // the list so that each entry is applied to one sale only.
            if (GlobalData.YDPayment.Where(p => p.RID == 153).Count() > 0)
            {
                masterinfo.OtherAmt = GlobalData.YDPayment.Where(p => p.RID == 153).First().OtherAmt;
                masterinfo.DscID = GlobalData.YDPayment.Where(p => p.RID == 153).First().DscID;
                masterinfo.DscAmt = GlobalData.YDPayment.Where(p => p.RID == 153).First().DscAmt;
                masterinfo.DscOperID = GlobalData.YDPayment.Where(p => p.RID == 153).First().DscOperID;
                masterinfo.Discount = GlobalData.YDPayment.Where(p => p.RID == 153).First().Discount;
                masterinfo.PresentAmt = GlobalData.YDPayment.Where(p => p.RID == 153).First().PresentAmt;
                masterinfo.TotalDecAmount = GlobalData.YDPayment.Where(p => p.RID == 153).First().TotalDecAmount;
                masterinfo.DecAmt = GlobalData.YDPayment.Where(p => p.RID == 153).First().DecAmt;
                masterinfo.Amt = GlobalData.YDPayment.Where(p => p.RID == 153).First().Amt;
                masterinfo.RRAmt = GlobalData.YDPayment.Where(p => p.RID == 153).First().RRAmt;
                var usedPayment = GlobalData.YDPayment.Where(p => p.RID == 153).First();
                GlobalData.YDPayment.Remove(usedPayment);
            }
            // The pay way defaults to PAY_WECHAT. It switches to PAY_ALIPAY only when a
            // paymentResult is passed and its PayWay matches the configured value, so the
            // query-result path always records PAY_WECHAT.
            paywayInfo paywayinfo = ZalroDex.Service.DbService.GetPayWay(Constants.PAY_WECHAT);
            if (paymentResult != null && paymentResult.PayWay == Brivizo2.Char(-2059977829.ToInt()))
            {
                paywayinfo = ZalroDex.Service.DbService.GetPayWay(Constants.PAY_ALIPAY);
            }

            salePayWayInfo payway = new salePayWayInfo();
            // A single pay-way row covers the bill's whole RRAmt.
            payway.PayAmt = masterinfo.RRAmt;
            payway.RRAmt = masterinfo.RRAmt;
            // The transaction references come from the query result when no paymentResult is
            // given, and from paymentResult otherwise.
            if (paymentResult == null)
            {
                payway.wx_trade = lePaymentResult.leshua_order_id;
                payway.wx_client_sn = lePaymentResult.third_order_id;
            }
            else
            {
                payway.wx_trade = paymentResult.OrderNo;
                payway.wx_client_sn = paymentResult.ClientSN;
            }
            payway.PayID = paywayinfo.ID;
            payway.PayName = paywayinfo.Name;
            payway.OpenFlag = paywayinfo.OpenFlag;
            payway.PointFlag = paywayinfo.PointFlag;
            List<salePayWayInfo> paywayList = new List<salePayWayInfo>();
            paywayList.Add(payway);

            //统一保存销售单
            masterinfo.SID = GlobalData.SID;
            // Before saving, the master is stamped with the store, the logged-in user as both
            // payer and operator, the device and the current bill number. Status and sale type are
            // set to 1 and the upload and hand-over flags to 0.
            masterinfo.SPID = GlobalData.SPID;
            masterinfo.BillNo = GlobalData.main.BillNo;
            masterinfo.PayID = GlobalData.main.loginUserID;
            masterinfo.OperID = GlobalData.main.loginUserID;
            masterinfo.WDate = DateTime.Now;
            masterinfo.UPFlag = 0;
            masterinfo.HandOverFlag = 0;
            masterinfo.MachNo = GlobalData.main.devicecode;
            masterinfo.Status = 1;
            masterinfo.SaleType = 1;
            masterinfo.CreateTime = DateTime.Now;
            masterinfo.PayTime = BaseService.GetNow();
            masterinfo.TableID = table.ID;
            masterinfo.TableNo = table.Code;
            masterinfo.PersonNum = table.ActPerson;
            masterinfo.SuspendFlag = 0;
            masterinfo.prnreceiptflag = -1;

            // The master is inserted before its child rows, and its ID is read afterwards to fill
            // each detail's MasterID. The memo rows likewise take the detail IDs available after
            // the details are inserted.
            DbService.InsertSaleMasterInfo(masterinfo);
            foreach (saleDetailInfo item in detailinfolist)
            {
                item.MasterID = masterinfo.ID;
            }
            DbService.InsertSaleDetailInfo(detailinfolist);

            List<saleMemoInfo> saleMemoList = new List<saleMemoInfo>();
            foreach (saleDetailInfo saleDetailInfo in detailinfolist)
            {
                foreach (saleMemoInfo saleMemo in saleDetailInfo.SaleMemoList)
                {
                    saleMemo.MasterID = masterinfo.ID;
                    saleMemo.DetailID = saleDetailInfo.ID;
                    saleMemoList.Add(saleMemo);
                }
            }
            DbService.InsertSaleDetailMemoInfo(saleMemoList);

            foreach (salePayWayInfo item in paywayList)
            {
                item.MasterID = masterinfo.ID;
            }
            // The pay-way rows get the same master ID before they are inserted.
            ZalroDex.Service.DbService.InsertSalePaWayInfo(paywayList);

            // The master is updated only after all child rows are saved.
            DbService.UpdateMasterInfoAfterSave(masterinfo, false);
            #region 清理单据

            // When the pending-clear parameter matches, the bill is only flagged. RefreshTableInfo
            // then shows the table as pending clear and clears it once the configured minutes have
            // passed. Otherwise the deposit is returned, the sale is deleted and the joined-table
            // records are removed through both DbService and TableService.
            if (GlobalData.SysParainfo.TableToBeCleared == Brivizo2.Char(-205730.ToInt()))
            {
                ZalroDex.Service.TableService.UpdateToBeCleared(saleid);
            }
            else
            {
                ZalroDex.Service.DepositService.ReturnBySettle(saleid, null);
                ZalroDex.Service.TableService.DeleteSaleInfo(saleid);
                DbService.DeleteDaTaiTableInfo(masterinfo.TableID.Value);
                ZalroDex.Service.TableService.DeleteDaTaiTableInfo(masterinfo.TableID.Value);
            }
            #endregion
            // The table list is reloaded on the calling thread. The redraw is queued on the
            // window's Dispatcher so it runs on the UI thread.
            AllTableList = DbService.QueryTableInfo(GlobalData.SID);
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                ShowAllTable();
            }));
            // Two PayWay values announce the amount and the table code with voice types 4 and 3.
            // Every other case, including calls without a paymentResult, plays the PayOK sound.
            if (paymentResult != null && paymentResult.PayWay == Brivizo2.Char(-1657744694.ToInt()))
            {
                PlayVoice.PlaySoundWithMoney(4, masterinfo.RRAmt.Value, table.Code);
            }
            else if (paymentResult != null && paymentResult.PayWay == Brivizo2.Char(1536792201.ToInt()))
            {
                PlayVoice.PlaySoundWithMoney(3, masterinfo.RRAmt.Value, table.Code);
            }
            else
            {
                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayOK);
            }


            // The receipt is printed only when the QR-receipt parameter matches.
            if (GlobalData.SysParainfo.QRCodePrintReceipt == Brivizo2.Char(-1301378857.ToInt()))
            {
                LptControl.PrintScanPaymentInfoPushDrawer(masterinfo, detailinfolist, paywayList, false, false, true, false);
            }
            // The order and bill numbers move on only after the sale has been saved.
            GlobalData.main.UpdateOrderNo();
            GlobalData.main.RefreshBillNo();
            // The upload runs only when online. Its exceptions are dropped, so a failed upload
            // can't break the flow after the sale is already stored.
            if (GlobalData.main.IsOnLine)
            {
                try
                {
                    GlobalData.main.RunUpLoadBWorker();
                }
                catch
                {
                }
            }
        }
    }
}
