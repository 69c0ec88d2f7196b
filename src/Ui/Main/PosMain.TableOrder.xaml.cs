/*
 * Switches the point-of-sale window between its to-go and reservation table layouts, and handles
 * the table-order buttons: placing or adding to an order, supplementing, cancelling, sending to
 * take-out and changing a line price. The buttons that finish a table session call TableCancel.
 * TableCancel recalculates and unlocks a saved table and refreshes the table screen. It then
 * clears the session fields tableInfo, memberInfo and ReserveMaster, hides this window and shows
 * GlobalShare.tableMain again. Much of the behaviour branches on the store's Gq show-table mode,
 * and the cancelledByUser flag carries from the cancel button into TableCancel to pick its refresh
 * path. A logo click opens the head-office back office in the default handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NS_ENT = ZalroDex.Entity;
using NS_SER = ZalroDex.Service;
using UI_SER = ZalroDex.Ui.Service;
using UI_UTL = ZalroDex.Ui.Utils;
using ZalroDex.Controls;
using System.Net.NetworkInformation;
using System.Data;
using System.Threading;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using ZalroDex.Entity;
using ZalroDex.Service;
using System.Configuration;
using ZalroDex.Ui.Utils;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// PosMain.xaml 的交互逻辑
    /// </summary>
    public partial class PosMain : NewWindow
    {
        /// <summary>
        /// 点餐状态切换到点餐状态
        /// </summary>
        public void SetTableToGoMode()
        {
            NoteUtil.NotesToFile("点餐模式");
            //设置收银模式为餐饮模式
            enumPosMainModeType = NS_SER.EnumPosMainModeType.TableToGo;
            // Table modes always trade as sales, and BtnTableOrderToGo_Click returns early when
            // type is anything else.
            type = NS_SER.tradetype.sale;
            panelFastFood.Visibility = Visibility.Collapsed;

            BtnShortCutCancelAll.Visibility = Visibility.Collapsed;
            BtnShortCutRefund.Visibility = Visibility.Collapsed;
            BtnShortCutSuspend.Visibility = Visibility.Collapsed;

            isshowchange = Visibility.Collapsed;
            //业务界面
            panelTableOrder.Visibility = Visibility.Collapsed;
            panelTableOrderFastFood.Visibility = Visibility.Collapsed;

            panelTableInfo.Visibility = Visibility.Collapsed;
            txtTableBillNo.Visibility = Visibility.Collapsed;
            BtnOrderUp.Visibility = Visibility.Collapsed;
            BtnOrderDown.Visibility = Visibility.Collapsed;
            panelTableInfo.Visibility = Visibility.Collapsed;
            ShowPriceButton = false;
            panelTableOrderToGo.Visibility = Visibility.Visible;
            txtBillNo.Visibility = Visibility.Visible;
            panelTableOrderUpDown.Visibility = Visibility.Visible;
            BtnTableShortCutSuspend.Visibility = Visibility.Collapsed;
            // Both table up and down buttons are pinned to the same 190 width in the to-go and
            // reservation modes.
            BtnTableOrderUp.Width = 190;
            BtnTableOrderUp.MaxWidth = 190;
            BtnTableOrderDown.Width = 190;
            BtnTableOrderDown.MaxWidth = 190;

            panelTableReserveOrder.Visibility = Visibility.Collapsed;
            txtTableReserveBillNo.Visibility = Visibility.Collapsed;

            // Only to-go mode refreshes the Gq warn data on entry; SetTableReserveMode has no such
            // step.
            if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)EnumShowTableMode.Gq).ToString())
            {
                TableUpdateGQ();
            }

            // Focus returns to the barcode box only after the panels are swapped, so the next scan
            // lands there.
            TxtBarCodeGetFocus();
        }

        /// <summary>
        /// 切换到点餐模式，预定开台
        /// </summary>
        public void SetTableReserveMode()
        {
            NoteUtil.NotesToFile("预订模式");
            //设置收银模式为餐饮模式
            enumPosMainModeType = NS_SER.EnumPosMainModeType.TableReserve;
            type = NS_SER.tradetype.sale;
            panelFastFood.Visibility = Visibility.Collapsed;

            BtnShortCutCancelAll.Visibility = Visibility.Collapsed;
            BtnShortCutRefund.Visibility = Visibility.Collapsed;
            BtnShortCutSuspend.Visibility = Visibility.Collapsed;

            isshowchange = Visibility.Collapsed;
            //业务界面
            panelTableOrder.Visibility = Visibility.Collapsed;
            panelTableOrderToGo.Visibility = Visibility.Collapsed;

            panelTableInfo.Visibility = Visibility.Collapsed;
            txtTableBillNo.Visibility = Visibility.Collapsed;
            txtBillNo.Visibility = Visibility.Collapsed;
            BtnOrderUp.Visibility = Visibility.Collapsed;
            BtnOrderDown.Visibility = Visibility.Collapsed;
            panelTableInfo.Visibility = Visibility.Collapsed;
            BtnTableShortCutSuspend.Visibility = Visibility.Collapsed;
            BtnTableOrderUp.Width = 190;
            BtnTableOrderUp.MaxWidth = 190;
            BtnTableOrderDown.Width = 190;
            BtnTableOrderDown.MaxWidth = 190;
            ShowPriceButton = false;

            // Reservation mode shows its own panel and bill number and hides txtBillNo, which
            // to-go mode shows.
            panelTableReserveOrder.Visibility = Visibility.Visible;
            txtTableReserveBillNo.Visibility = Visibility.Visible;
            panelTableOrderUpDown.Visibility = Visibility.Visible;
            TxtBarCodeGetFocus();
        }

        public void BtnTableCancel_Click(object sender, RoutedEventArgs e)
        {
            NoteUtil.NotesToFile("餐桌取消");
            //删除内存里面的订单
            delBillItemsList.Clear();
            GlobalShare.tableMain.IsTableUp = false;
            // Set before TableCancel so it takes the user-cancel branch, which calls TableUpdateGQ
            // in Gq mode and then resets the flag to false.
            cancelledByUser = true;
            TableCancel();
            // RefreshCT runs here only when isback is set; the order and supplement paths call it
            // themselves after TableCancel.
            if (isback)
            {
                GlobalShare.tableMain.RefreshCT();
            }
        }
        /// <summary>
        /// Ends the table session. The cancelledByUser flag picks the refresh path: false pushes
        /// the in-memory lines through TUpdateGQ and, in Gq mode, starts the upload worker; true
        /// only calls TableUpdateGQ in Gq mode. It then resets member, reservation and union state
        /// and returns to the table screen.
        /// </summary>
        public void TableCancel()
        {
            ClearStatusCanCel();
            // Only a table with a saved sale, SaleID above 0, has a master row to recalculate and
            // unlock.
            if (tableInfo != null && tableInfo.SaleID > 0)
            {
                NS_SER.TableService.RefreshMasterAmount(tableInfo.SaleID);
                //餐桌未点单按取消时，该台状态变为空台
                NS_SER.TableService.unLockTable(tableInfo.SaleID);
            }

            GlobalShare.tableMain.RefreshDishList();
            if (!cancelledByUser)
            {
                // After ordering or supplementing, the remaining lines go to TUpdateGQ in any
                // show-table mode; an empty list is skipped.
                if (MBillItemsList.Count() > 0)
                {
                    TUpdateGQ(MBillItemsList);
                }
                if (NS_SER.BaseService.GetShowTableMode(GlobalData.SID) == ((int)EnumShowTableMode.Gq).ToString())
                {
                    if (GlobalShare.tableMain != null)
                    {
                        GlobalShare.tableMain.RunUpLoadGQDatasBWorker();
                    }
                }
            }
            else
            {
                if (NS_SER.BaseService.GetShowTableMode(GlobalData.SID) == ((int)EnumShowTableMode.Gq).ToString())
                {
                    TableUpdateGQ();
                }
                cancelledByUser = false;
            }
            // InitialPanel and the welcome tags run only when lines are still in memory.
            if (MBillItemsList.Count > 0)
            {
                InitialPanel();
                ShowWelcomeTags(true, 0);

            }
            // From here the session is reset; tableInfo is null afterwards, so callers must read
            // it before calling TableCancel.
            tableInfo = null;
            UnionTableOperFlag = 0;
            this.Visibility = Visibility.Hidden;
            memberInfo = null;
            SaleMaster.MemberID = 0;
            ReserveMaster = null;
            memberChanged = false;
            GlobalShare.tableMain.NoSelectCurrentTable();
            GlobalShare.tableMain.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// Finds the warn row for each line and passes the first match to TableService.TUpdateGQDT;
        /// lines with no match are skipped. A line with a spec matches on product alone when
        /// MoreSpecRateGuQing is "1", otherwise on product and spec: for product 5 with spec 2,
        /// setting "1" takes the first row of product 5 whatever its spec, while any other setting
        /// needs specid 2.
        /// </summary>
        public void TUpdateGQ(ObservableCollection<NS_ENT.billItemInfo> MBillItemsList)
        {
            foreach (var item in MBillItemsList)
            {
                if (item.SpecID != 0)
                {
                    if (GlobalData.SysParainfo.MoreSpecRateGuQing == "1")
                    {
                        if (GetProductWarnData.Where(p => p.productid == item.ID).Count() > 0)
                        {
                            TableService.TUpdateGQDT(GetProductWarnData.Where(p => p.productid == item.ID).First());
                        }
                    }
                    else
                    {
                        if (GetProductWarnData.Where(p => p.productid == item.ID && p.specid == item.SpecID).Count() > 0)
                        {
                            TableService.TUpdateGQDT(GetProductWarnData.Where(p => p.productid == item.ID && p.specid == item.SpecID).First());
                        }
                    }
                }
                else
                {
                    if (GetProductWarnData.Where(p => p.productid == item.ID).Count() > 0)
                    {
                        TableService.TUpdateGQDT(GetProductWarnData.Where(p => p.productid == item.ID).First());
                    }
                }
            }
        }

        private void btnTableEnter_Click(object sender, RoutedEventArgs e)
        {
            // SaleID 0 logs a new order and any other value logs added dishes; tableInfo must be
            // non-null here.
            if (tableInfo.SaleID == 0)
            {
                NoteUtil.NotesToFile("下单" + tableInfo.Name + "餐桌");
            }
            else
            {
                NoteUtil.NotesToFile("加菜" + tableInfo.Name + "餐桌");
            }
            {
                //餐桌进入订单内，删除的信息实际删除
                if (NS_SER.BaseService.GetShowTableMode(GlobalData.SID) == ((int)EnumShowTableMode.Gq).ToString())
                {
                    // In Gq mode, lines removed during the session are deleted from the database
                    // only now, when the order is entered.
                    if (delBillItemsList.Count() > 0)
                    {
                        NS_SER.TableService.deltsaledetailinfo(delBillItemsList);
                    }
                    // Status 3 is set only when the current table's description equals the fixed
                    // Gq status text.
                    if (GlobalShare.tableMain.CurrentTable != null && GlobalShare.tableMain.CurrentTable.TableStatusDesc == "国清模式")
                    {
                        GlobalShare.tableMain.CurrentTable.TableStatus = 3;
                    }
                }
                // Pending deletions are dropped in every mode, so outside Gq mode they are never
                // written.
                delBillItemsList.Clear();
                // A changed member first saves the ordered details again and clears the flag, so
                // this runs once per change.
                if (memberChanged)
                {
                    memberChanged = false;
                    SaveOrderedDetails();
                }
                NS_ENT.billItemInfo OrderedGood = this.MBillItemsList.FirstOrDefault(p => p.GoodsNum > decimal.Zero);
                // With no line above zero quantity, the session is cancelled in place of an order.
                if (OrderedGood == null)
                {
                    NoteUtil.NotesToFile("点餐点击加入，没有商品，清空");
                    TableCancel();
                    GlobalShare.tableMain.RefreshCT();
                }
                else
                {
                    if (UnionTableOperFlag == 1)
                    {
                        // OrderedGood is non-null here, so the quantity test always holds and only
                        // RRAmt decides: a master amount of zero or less turns the union order
                        // into a single-table order.
                        if (MBillItemsList.Where(p => p.GoodsNum > 0).Count() > 0 && SaleMaster.RRAmt <= 0)
                        {
                            CMessageBox.Show("请先点单再进行并台操作！");
                            NoteUtil.NotesToFile("未点单进行并台操作，已改为独立餐台下单");
                            UnionTableOperFlag = 0;
                        }
                    }
                    // A negative duplicate check stops before anything is saved and leaves the
                    // window open with its lines.
                    if (CheckDuplicateItem() < 0) { return; }
                    if (UnionTableOperFlag == 1)
                    {
                        // The union path ends the session without CompleteReverseBill, so a
                        // reservation is not completed here.
                        if (NS_SER.TableService.UnionOrder(tableInfo, SaleMaster, MBillItemsList.ToList()) > 0)
                        {
                            NoteUtil.NotesToFile(tableInfo.Name + "餐桌下单成功。");
                            TableCancel();
                        }
                    }
                    else
                    {
                        if (NS_SER.TableService.Order(tableInfo, SaleMaster, MBillItemsList.ToList()) > 0)
                        {
                            NoteUtil.NotesToFile(tableInfo.Name + "餐桌下单成功。");
                            // CompleteReverseBill must run before TableCancel, which sets
                            // tableInfo to null.
                            CompleteReverseBill();
                            TableCancel();
                        }
                    }
                    // Card records are cleared whether or not the order call succeeded; a failed
                    // call leaves the window open with its lines.
                    if (orderedCardRecords != null)
                    {
                        orderedCardRecords.Clear();
                    }
                    GlobalShare.tableMain.RefreshCT();
                }
            }
        }

        /// <summary>
        /// Completes the table's reservation through ReserveService, but only when ReverseBillID is
        /// not blank. It then removes the table from TableService.ReverseTableList by table ID; a
        /// missing list or table is left alone.
        /// </summary>
        private void CompleteReverseBill()
        {
            if (!string.IsNullOrWhiteSpace(tableInfo.ReverseBillID))
            {
                UI_SER.ReserveService reserveService = new UI_SER.ReserveService();
                reserveService.Complete(tableInfo.ReverseBillID);
                if (NS_SER.TableService.ReverseTableList != null)
                {
                    NS_ENT.tableInfo rtableInfo = NS_SER.TableService.ReverseTableList.FirstOrDefault(p => p.ID == tableInfo.ID);
                    if (rtableInfo != null)
                    {
                        NS_SER.TableService.ReverseTableList.Remove(rtableInfo);
                    }
                }
            }
        }
        /// <summary>
        /// 加菜设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOperation_Click(object sender, RoutedEventArgs e)
        {
            // Each click flips the operations popup between open and closed.
            pop_TableOper.IsOpen = !pop_TableOper.IsOpen;
        }

        /// <summary>
        /// Returns -1 in Gq mode when the current line has SqlFlag 1, the flag UpdateDetail treats
        /// as a saved detail row, and 1 otherwise. CurrentBillItem is read without a null check.
        /// </summary>
        private int CheckEditBillItem()
        {
            if (NS_SER.BaseService.GetShowTableMode(GlobalData.SID) == ((int)EnumShowTableMode.Gq).ToString() && CurrentBillItem.SqlFlag == 1) { return -1; }
            return 1;
        }

        /// <summary>
        /// Returns -1 in Gq mode when the current line's quantity is negative, and 1 otherwise;
        /// CurrentBillItem must be set.
        /// </summary>
        private int CheckSubtractBillItem()
        {
            if (NS_SER.BaseService.GetShowTableMode(GlobalData.SID) == ((int)EnumShowTableMode.Gq).ToString() && CurrentBillItem.GoodsNum < 0) { return -1; }
            return 1;
        }

        private void btnSupplement_Click(object sender, RoutedEventArgs e)
        {
            // A supplement needs a line with quantity above zero and a non-zero SqlFlag; otherwise
            // only the warning is shown and the session stays open.
            NS_ENT.billItemInfo OrderedGood = this.MBillItemsList.FirstOrDefault(p => p.GoodsNum > decimal.Zero && p.SqlFlag != 0);
            if (OrderedGood == null)
            {
                CMessageBox.Show(Constants.TableSupplementWarning);
            }
            else
            {
                NoteUtil.NotesToFile("行点");
                if (UnionTableOperFlag == 1)
                {
                    // The session ends only when the supplement call returns above zero; on
                    // failure the window keeps its lines.
                    if (NS_SER.TableService.UnionSupplement(tableInfo, SaleMaster, MBillItemsList.ToList()) > 0)
                    {
                        TableCancel();
                    }
                }
                else
                {
                    if (NS_SER.TableService.Supplement(tableInfo, SaleMaster, MBillItemsList.ToList()) > 0)
                    {
                        TableCancel();
                    }
                }
                // The table screen is refreshed after every supplement attempt, whether it
                // succeeded or not.
                GlobalShare.tableMain.RefreshCT();
            }
        }




        private void BtnTableOrderToGo_Click(object sender, RoutedEventArgs e)
        {
            if (MBillItemsList.Count > 0)
            {
                // A non-sale trade type returns with no message and keeps the session open.
                if (type != tradetype.sale)
                {
                    return;
                }
                NoteUtil.NotesToFile("去外卖");
                GlobalShare.toGo = new ToGo();
                GlobalShare.toGo.ShowDialog();
                // TableCancel runs after the take-out dialog closes, whatever the dialog returned.
                TableCancel();
            }
            else
            {
                CMessageBox.Show(Constants.NoGoodsSelected);
            }
        }


        /// <summary>
        /// Writes a price or amount change back to the database, but only in Gq mode and only for a
        /// line with SqlFlag 1. The detail row is built from the line, with its ID taken from
        /// DetailID.
        /// </summary>
        private void UpdateDetail(NS_ENT.billItemInfo billItemInfo)
        {
            if (NS_SER.BaseService.GetShowTableMode(GlobalData.SID) == ((int)EnumShowTableMode.Gq).ToString())
            {
                if (billItemInfo.SqlFlag == 1)
                {
                    NS_ENT.saleDetailInfo model = new NS_ENT.saleDetailInfo(billItemInfo);
                    model.ID = billItemInfo.DetailID;
                    // The master total is recalculated only when the update reports a positive
                    // result.
                    if (NS_SER.TableService.UpdateDetail(model, 0) > 0)
                    {
                        NS_SER.TableService.RefreshMasterAmount(model.MasterID);
                    }
                }
            }
        }
        /// <summary>
        /// 快捷键修改价格
        /// </summary>
        public void ShortCutPrice()
        {
            // With no current line the shortcut does nothing.
            if (CurrentBillItem != null)
            {
                if (!NS_SER.BaseService.CheckPermission(EnumPermission.PriceChange))
                {
                    CMessageBox.Show(Constants.ModulePermitWarning);
                    // A null from UserAuth means authorization was cancelled; any other result
                    // goes on to the price dialog.
                    if (NS_SER.BaseService.UserAuth(EnumPermission.PriceChange) == null)
                        return;//取消授权，返回
                }
                NoteUtil.NotesToFile("当前修改" + CurrentBillItem.GoodsName + "价格，当前价格为" + CurrentBillItem.GoodsPrice.ToString());
                Settle priceDialog = new Settle(EnumSettle.CurProductPrice, Constants.Price, CurrentBillItem);
                if (priceDialog.ShowDialog() == true)
                {
                    // The line is recalculated before the bill total so the total uses the new
                    // line amount.
                    CurrentBillItem.Caluate();
                    CalculateTotalAmount();
                    // Only Gq-mode lines with SqlFlag 1 are written back; other lines change in
                    // memory only.
                    UpdateDetail(CurrentBillItem);

                    NoteUtil.NotesToFile("\r\n" + CurrentBillItem.GoodsName + "的价格修改为：" + CurrentBillItem.GoodsPrice.ToString());
                }
            }
        }

        //餐桌等，点这个logo进入后台
        private void Image_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Offline, the click does nothing.
            if (!GlobalData.main.IsOnLine) return;
            string ssoURI = ConfigurationManager.AppSettings["SSOURI"];
            if (!string.IsNullOrWhiteSpace(ssoURI))
            {
                // The configured SSOURI is cut at its first "/log" and given "/store/login", so a
                // value ending in "base/login" becomes "base/store/login". This also overwrites
                // Constants.PosSSOURI for later clicks.
                int idx = ssoURI.IndexOf("/log");
                Constants.PosSSOURI = ssoURI.Substring(0, idx) + "/store/login";
            }
            string posSSOURI = "";
            // OEMID 0 uses PosSSOURI, an OEM with a prefix gets a login path built from that
            // prefix, and any other OEM uses PosSSOURI_ZX.
            if (OEMService.OEMID == 0)
            {
                posSSOURI = Constants.PosSSOURI;
            }
            else if (OEMService.OemModel != null && !string.IsNullOrWhiteSpace(OEMService.OemModel.prefix))
            {
                posSSOURI = "http://sso.example:8090/OEM/" + OEMService.OemModel.prefix + "/store/login";
            }
            else
            {
                posSSOURI = Constants.PosSSOURI_ZX;
            }
            NoteUtil.NotesToFile("打开总部后台");
            // The login account, user code and password are appended as escaped query values; a
            // null from any getter becomes an empty value.
            posSSOURI = posSSOURI + "?UserName=" + Uri.EscapeDataString(BaseService.GetLoginAccount() ?? "") + "&LoginCode=" + Uri.EscapeDataString(BaseService.GetLoginUserCode() ?? "") + "&Password=" + Uri.EscapeDataString(BaseService.GetLoginPW() ?? "");
            // Process.Start with a URL string hands it to the default handler.
            System.Diagnostics.Process.Start(posSSOURI);
        }

    }
}
