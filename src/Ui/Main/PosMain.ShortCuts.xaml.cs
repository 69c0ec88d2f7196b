/*
 * Handles the keyboard and mouse shortcut actions of the point-of-sale main window. These actions
 * delete or return the selected bill line, clear the whole bill, suspend or retrieve a bill, and
 * open modal tool windows behind permission checks. The delete path works on shared window state:
 * MBillItemsList holds the bill rows, CurrentBillItem is the selected row, and OrderPanel shows
 * the rows one panel child later than their list index. Suit deletes also use the MBT and
 * removedSuitQty counters and call RemoveBillItems and CalcSuitDetailGoodsNums.
 * MoreSpecleftOqtyAdd separately adjusts stock-warning figures, both on the product tiles and in
 * GetProductWarnData.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Ui;
using ZalroDex.Ui.Main;
using Dapper;
using Lierda.WPFHelper;
using log4net;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Media;
using System.Speech.Synthesis;
using System.Speech;
using System.Timers;
using System.Web;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Markup;

namespace ZalroDex.Ui.Main
{
    public partial class PosMain : NewWindow
    {
        /// <summary>
        /// Adds a quantity back to the leftOqty of the product tile for bm.ID and subtracts the
        /// same quantity from saleqty of the first warning entry for that product. Nothing changes
        /// when GetProductWarnData is empty or has no entry for bm.ID. The quantity is chosen from
        /// t, ZDSL and tmpspec.
        /// </summary>
        public void MoreSpecleftOqtyAdd(billItemInfo bm, decimal t = 0m, decimal ZDSL = 0m, productSpecInfo tmpspec = null)
        {
            // IsUpdateGQ stays false while the figures change and is set back to true at the end.
            // If any step throws, it stays false.
            this.IsUpdateGQ = false;
            if (this.GetProductWarnData.Count > 0)
            {
                // The foreach casts every ShowPanel child to UserControl, so a child of any other
                // type throws InvalidCastException.
                foreach (UserControl userControl in this.ShowPanel.Children)
                {
                    bool isWarnedProductTile;
                    // Tag.ToString() is called on every child, so each child needs a non-null Tag.
                    // Only children whose Tag equals the product marker string are treated as
                    // product tiles, and their Content is cast to productInfo.
                    if (userControl.Tag.ToString() == "商品")
                    {
                        isWarnedProductTile = (this.GetProductWarnData.Where((ProductWarnInfo lc) => lc.productid == bm.ID).Count<ProductWarnInfo>() > 0);
                    }
                    else
                    {
                        isWarnedProductTile = false;
                    }
                    if (isWarnedProductTile)
                    {
                        // The first warning entry found already has productid == bm.ID, so this
                        // test passes only for the tile whose product ID equals bm.ID.
                        if (this.GetProductWarnData.Where((ProductWarnInfo lc) => lc.productid == bm.ID).First<ProductWarnInfo>().productid == ((productInfo)userControl.Content).ID)
                        {
                            // When t is 0, one unit is added, or tmpspec.StockQty units if a spec
                            // is given. Otherwise ZDSL, when non-zero, replaces GoodsNum. With
                            // t=1, ZDSL=0, GoodsNum=-3 and StockQty=2, the tile gains |-3*2| = 6.
                            // With ZDSL=4 and no spec, it gains 4.
                            if (t == 0m)
                            {
                                if (tmpspec != null)
                                {
                                    ((productInfo)userControl.Content).leftOqty += tmpspec.StockQty;
                                }
                                else
                                {
                                    ((productInfo)userControl.Content).leftOqty += 1;
                                }
                            }
                            else
                            {
                                if (ZDSL == 0m)
                                {
                                    if (tmpspec != null)
                                    {
                                        ((productInfo)userControl.Content).leftOqty += Math.Abs(bm.GoodsNum * tmpspec.StockQty);
                                    }
                                    else
                                    {
                                        ((productInfo)userControl.Content).leftOqty += Math.Abs(bm.GoodsNum);
                                    }
                                }
                                else
                                {
                                    if (tmpspec != null)
                                    {
                                        ((productInfo)userControl.Content).leftOqty += ZDSL * tmpspec.StockQty;
                                    }
                                    else
                                    {
                                        ((productInfo)userControl.Content).leftOqty += ZDSL;
                                    }
                                }
                            }
                        }
                    }
                }
                // The same amounts are subtracted from saleqty of the first matching warning
                // entry. In the example t=1, ZDSL=0, GoodsNum=-3, StockQty=2, saleqty drops by 6.
                // Only the abs-valued branch is guarded against a negative GoodsNum. A negative
                // ZDSL raises saleqty.
                if (this.GetProductWarnData.Where((ProductWarnInfo lc) => lc.productid == bm.ID).Count<ProductWarnInfo>() > 0)
                {
                    if (t == 0m)
                    {
                        if (tmpspec != null)
                        {
                            this.GetProductWarnData.Where((ProductWarnInfo lc) => lc.productid == bm.ID).First<ProductWarnInfo>().saleqty -= tmpspec.StockQty;
                        }
                        else
                        {
                            this.GetProductWarnData.Where((ProductWarnInfo lc) => lc.productid == bm.ID).First<ProductWarnInfo>().saleqty--;
                        }
                    }
                    else
                    {
                        if (tmpspec != null)
                        {
                            if (ZDSL == 0m)
                            {
                                this.GetProductWarnData.Where((ProductWarnInfo lc) => lc.productid == bm.ID).First<ProductWarnInfo>().saleqty = this.GetProductWarnData.Where((ProductWarnInfo lc) => lc.productid == bm.ID).First<ProductWarnInfo>().saleqty - Math.Abs(bm.GoodsNum * tmpspec.StockQty);
                            }
                            else
                            {
                                this.GetProductWarnData.Where((ProductWarnInfo lc) => lc.productid == bm.ID).First<ProductWarnInfo>().saleqty = this.GetProductWarnData.Where((ProductWarnInfo lc) => lc.productid == bm.ID).First<ProductWarnInfo>().saleqty - ZDSL * tmpspec.StockQty;
                            }
                        }
                        else
                        {
                            if (ZDSL == 0m)
                            {
                                this.GetProductWarnData.Where((ProductWarnInfo lc) => lc.productid == bm.ID).First<ProductWarnInfo>().saleqty = this.GetProductWarnData.Where((ProductWarnInfo lc) => lc.productid == bm.ID).First<ProductWarnInfo>().saleqty - Math.Abs(bm.GoodsNum);
                            }
                            else
                            {
                                this.GetProductWarnData.Where((ProductWarnInfo lc) => lc.productid == bm.ID).First<ProductWarnInfo>().saleqty = this.GetProductWarnData.Where((ProductWarnInfo lc) => lc.productid == bm.ID).First<ProductWarnInfo>().saleqty - ZDSL;
                            }
                        }
                    }
                }
            }
            this.IsUpdateGQ = true;
        }

        /// <summary>
        /// Deletes or returns the selected bill line. A suit main line is removed together with its
        /// detail lines. Afterwards totals are recalculated, a matching card record may be dropped,
        /// and the last top-level row is selected.
        /// </summary>
        public void ShortCutDel()
        {
            this.isDeletingByShortCut = true;
            if (this.CurrentBillItem != null && this.MBillItemsList != null)
            {
                // A selected line with quantity 0 is left in place. The method then just clears
                // the flag and ends.
                if (this.CurrentBillItem.GoodsNum != 0m)
                {
                    // A negative CheckSubtractBillItem() stops the delete before any permission
                    // prompt.
                    if (this.CheckSubtractBillItem() < 0)
                    {
                        return;
                    }
                    // This is the return path: CheckEditBillItem() is negative and CallDishFlag
                    // is 0, or the dish is hung, called and printed (all three flags 1). That path
                    // needs ReturnProduct permission, a remaining quantity and a reason. Every
                    // other dish only needs DeleteProduct permission.
                    if (!(this.CheckEditBillItem() >= 0 || this.CurrentBillItem.CallDishFlag != 0) || (this.CurrentBillItem.HangDishFlag == 1 && this.CurrentBillItem.CallDishFlag == 1 && this.CurrentBillItem.CallPrnFlag == 1))
                    {
                        // Lines with a negative quantity are never returned through this path.
                        if (this.CurrentBillItem.GoodsNum < 0m)
                        {
                            return;
                        }
                        if (!BaseService.CheckPermission(EnumPermission.ReturnProduct))
                        {
                            CMessageBox.Show(Constants.ModulePermitWarning);
                            if (BaseService.UserAuth(EnumPermission.ReturnProduct) == null)
                            {
                                return;
                            }
                        }
                        // SubQty is the quantity already returned. With GoodsNum 2 and SubQty 2,
                        // the remainder is 0 and the return is refused.
                        if (this.CurrentBillItem.GoodsNum - this.CurrentBillItem.SubQty <= 0m)
                        {
                            CMessageBox.Show("已处理退菜数量大于或等于菜品数量,暂不支持再此退菜!");
                            return;
                        }
                        if (this.UnionTableOperFlag == 1)
                        {
                            CMessageBox.Show("客户账户汇总退菜中,暂不能删菜!");
                            return;
                        }
                        // Only a line with quantity exactly 1 asks for a yes/no confirmation
                        // before it is returned.
                        if (this.CurrentBillItem.GoodsNum == 1m)
                        {
                            string confirmText = "@您确定要删除菜品 " + this.CurrentBillItem.GoodsName + " 吗?";
                            CMessageBoxResult cmessageBoxResult = CMessageBox.Show(confirmText, "提示", CMessageBoxButton.YesNO);
                            if (cmessageBoxResult != CMessageBoxResult.Yes)
                            {
                                return;
                            }
                        }
                        // The reason is cleared first so an earlier return's reason is not reused.
                        // It stays empty when retireflag is not "Y" or when no reasons are
                        // configured.
                        this.TableRefundReason = "";
                        if (GlobalData.SysParainfo.retireflag == "Y")
                        {
                            ObservableCollection<SOReasonInfo> soreasonList = DbService.GetSOReasonList(1);
                            if (soreasonList.Count<SOReasonInfo>() > 0)
                            {
                                SelectSOReason selectSOReason = new SelectSOReason(soreasonList, "退菜");
                                bool? reasonChosen = selectSOReason.ShowDialog();
                                // ShowDialog returns a nullable bool, so both false and null
                                // (window closed) cancel the return.
                                if (reasonChosen == true)
                                {
                                    this.CurrentBillItem.retirereason = selectSOReason.SelectReason;
                                    this.TableRefundReason = selectSOReason.SelectReason;
                                }
                                else
                                {
                                    return;
                                }
                            }
                        }
                        LogHelper.NotesToFile(this.CurrentBillItem.GoodsName + " @鼠标隐藏 -操作删菜$");
                    }
                    else
                    {
                        if (!BaseService.CheckPermission(EnumPermission.DeleteProduct))
                        {
                            CMessageBox.Show(Constants.ModulePermitWarning);
                            if (BaseService.UserAuth(EnumPermission.DeleteProduct) == null)
                            {
                                return;
                            }
                        }
                    }
                    // Both counters are zeroed before any removal, because RemoveBillItems is
                    // passed MBT and the suit check below compares MBT against removedSuitQty.
                    // tempID is bumped on every delete that gets this far.
                    this.MBT = 0;
                    this.tempID++;
                    this.removedSuitQty = 0m;
                    if (this.CurrentBillItem.SuitFlag == 1)
                    {
                        // SuitID and TempID are read before the main line is removed, because they
                        // are needed afterwards to find that suit's detail lines.
                        long suitID = this.CurrentBillItem.SuitID;
                        long suitTempID = this.CurrentBillItem.TempID;
                        this.MBT = 0;
                        this.removedSuitQty = this.CurrentBillItem.GoodsNum;
                        this.RemoveBillItems(this.MBillItemsList.IndexOf(this.CurrentBillItem), 0, 0m, true);
                        if (this.MBillItemsList.Count<billItemInfo>() > 0)
                        {
                            int itemCount = this.MBillItemsList.Count<billItemInfo>();
                            // Walking from the end means a removal at index i does not shift any
                            // index still to be visited, if RemoveBillItems drops the row at that
                            // index.
                            for (int i = itemCount - 1; i >= 0; i--)
                            {
                                // A detail line belongs to the deleted suit when it has the same
                                // SuitID and TempID and a SuitGroupID above 0. Rows with
                                // SuitGroupID 0 are top-level rows.
                                if (this.MBillItemsList[i].SuitID == suitID && this.MBillItemsList[i].TempID == suitTempID && this.MBillItemsList[i].SuitGroupID > 0)
                                {
                                    this.RemoveBillItems(i, this.MBT, 0m, true);
                                }
                            }
                        }
                        // When MBT and removedSuitQty differ after the removals, the detail quantities
                        // of the first remaining suit main item are recalculated.
                        if (this.MBT != this.removedSuitQty)
                        {
                            billItemInfo billItemInfo = this.MBillItemsList.FirstOrDefault(new Func<billItemInfo, bool>(this.IsCurrentTempSuitItem));
                            if (billItemInfo != null)
                            {
                                this.CalcSuitDetailGoodsNums(billItemInfo, 0, 0);
                            }
                        }
                        // The counters are zeroed again so a later delete starts from a clean
                        // state.
                        this.MBT = 0;
                        this.removedSuitQty = 0m;
                    }
                    else
                    {
                        this.RemoveBillItems(this.MBillItemsList.IndexOf(this.CurrentBillItem), 0, 0m, true);
                    }
                    // Totals are recomputed only after every row of the delete has been removed.
                    this.CalculateTotalAmount();
                    this.LoadX2X(this.CurrentBillItem, 0);
                    // When this option is "Y", the first stored card record whose code matches the
                    // deleted item's GoodsCode is dropped.
                    if (GlobalData.SysParainfo.StartLianXinZhiPan == "Y")
                    {
                        if (this.orderedCardRecords != null && this.CurrentBillItem != null)
                        {
                            string goodsCode = this.CurrentBillItem.GoodsCode;
                            string recordCode = "";
                            string matchedRecord = "";
                            foreach (string record in this.orderedCardRecords)
                            {
                                // Each record must be at least 22 characters long, or Substring
                                // throws. The code is the six characters starting at offset 16,
                                // with spaces trimmed.
                                recordCode = record.Substring(16, 6).Trim();
                                if (recordCode == goodsCode)
                                {
                                    matchedRecord = record;
                                    break;
                                }
                            }
                            // At most one record is removed per delete, even if several records
                            // carry the same code.
                            this.orderedCardRecords.Remove(matchedRecord);
                        }
                    }
                    if (this.CurrentBillItem != null)
                    {
                        this.CurrentBillItem.IsSelected = false;
                    }
                    // The selection is cleared first, and then SelectLastBillItem picks the new
                    // current row.
                    this.CurrentBillItem = null;
                    this.SelectSuitBillItem = null;
                    this.SelectLastBillItem();
                }
            }
            else
            {
                CMessageBox.Show(Constants.NoGoodsSelected);
            }
            // isDeletingByShortCut is set back only on paths that reach this line. The early returns above
            // leave it true.
            this.isDeletingByShortCut = false;
        }

        /// <summary>
        /// Selects the last top-level bill row. Suit detail rows are skipped. If the panel holds no
        /// bill rows, HasBillItem is cleared instead.
        /// </summary>
        private void SelectLastBillItem()
        {
            // Panel child 0 is not a bill row. List index n maps to panel child n + 1, so more
            // than one child means at least one row is shown.
            if (this.OrderPanel.Children.Count > 1)
            {
                int lastRowIndex = 0;
                int index = this.MBillItemsList.Count - 1;
                while (index >= 0)
                {
                    // For rows [A, S, d1, d2], with SuitGroupID values 0, 0, 5, 5, the loop stops
                    // at index 1 (S), and panel child 2 gets focus.
                    if (this.MBillItemsList[index].SuitGroupID == 0)
                    {
                        lastRowIndex = index;
                        break;
                    }
                    index--;
                }
                // If every row is a suit detail, lastRowIndex stays 0 and the first row is
                // selected.
                this.OrderPanel.Children[lastRowIndex + 1].Focus();
                UserControl userControl = this.OrderPanel.Children[lastRowIndex + 1] as UserControl;
                this.CurrentBillItem = (billItemInfo)userControl.Content;
                this.CurrentBillItem.IsSelected = true;
            }
            else
            {
                this.HasBillItem = false;
            }
        }

        /// <summary>
        /// Asks before clearing the whole bill. The table refresh and the clearing of card records
        /// run whether the user confirms or not.
        /// </summary>
        public void ShortCutCancelAll()
        {
            LogHelper.NotesToFile("@鼠标隐藏 -操作重单$");
            if (this.MBillItemsList.Count > 0)
            {
                CMessageBoxResult cmessageBoxResult = CMessageBox.Show(Constants.CancelAllComfirmation, "提示", CMessageBoxButton.YesNO);
                if (cmessageBoxResult == CMessageBoxResult.Yes)
                {
                    // The bill is reset only when rows are still present after the confirmation
                    // dialog closes.
                    if (this.MBillItemsList.Count > 0)
                    {
                        this.InitialPanel();
                        this.ShowWelcomeTags(true, 0);
                    }
                }
            }
            // In Sqlite table mode, the local table view is refreshed. In any other mode, the
            // online view is refreshed, and only while connected.
            if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.Sqlite).ToString())
            {
                this.TableUpdateGQ();
            }
            else
            {
                if (this.IsOnLine)
                {
                    this.OnlineUpdateGQ();
                }
            }
            // Stored card records are emptied so that no record outlives the bill it was read for.
            if (this.orderedCardRecords != null)
            {
                this.orderedCardRecords.Clear();
            }
        }

        /// <summary>
        /// Same reset and table refresh as ShortCutCancelAll, but with no prompt and no log line.
        /// Card records are kept.
        /// </summary>
        public void ClearAll()
        {
            if (this.MBillItemsList.Count > 0)
            {
                this.InitialPanel();
                this.ShowWelcomeTags(true, 0);
            }
            if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.Sqlite).ToString())
            {
                this.TableUpdateGQ();
            }
            else
            {
                if (this.IsOnLine)
                {
                    this.OnlineUpdateGQ();
                }
            }
        }

        /// <summary>
        /// One shortcut with two uses. With rows on the bill it suspends the bill. With an empty
        /// bill it opens the list of suspended bills, if there are any. Both are blocked during a
        /// refund.
        /// </summary>
        public void ShortCutSuspend()
        {
            if (this.type == tradetype.retreat)
            {
                CMessageBox.Show(Constants.RefundingNotSuspend);
            }
            else
            {
                if (this.MBillItemsList.Count > 0)
                {
                    // In table mode, the action is only logged and the bill is left as it is.
                    if (this.enumPosMainModeType == EnumPosMainModeType.Table)
                    {
                        LogHelper.NotesToFile("@鼠标隐藏 -操作挂单$");
                    }
                    else
                    {
                        LogHelper.NotesToFile("@鼠标隐藏 -操作挂单$");
                        // The order matters. The suspend flag and a suspend bill number are set
                        // before the Payment window writes the sale, so the sale is stored as
                        // suspended.
                        this.SaleMaster.SuspendFlag = 1;
                        this.BillNo = DbService.GetSuspendBillBillNo();
                        // The Payment window is created only to call UpdatePaymentDB and is never
                        // shown. The global reference is cleared right after.
                        GlobalData.PaymentWindow = new Payment();
                        GlobalData.PaymentWindow.UpdatePaymentDB();
                        GlobalData.PaymentWindow = null;
                        // The suspended count is refreshed before the window is reset, so the next
                        // empty-bill press sees the new bill.
                        this.ReloadSuspendBill();
                        this.InitData();
                        this.ShowWelcomeTags(true, 0);
                    }
                }
                else
                {
                    // SuspendCount is the figure last loaded by ReloadSuspendBill, not a fresh
                    // query.
                    if (this.SuspendCount > 0)
                    {
                        LogHelper.NotesToFile("@鼠标隐藏 -操作取单$");
                        SuspendBill suspendBill = new SuspendBill();
                        suspendBill.ShowDialog();
                    }
                    else
                    {
                        CMessageBox.Show(Constants.SuspendCountZero);
                    }
                }
            }
        }

        /// <summary>
        /// Reloads the number of suspended bills for the current GlobalData.SID. ShortCutSuspend
        /// uses this number to choose between retrieving and warning.
        /// </summary>
        public void ReloadSuspendBill()
        {
            this.SuspendCount = DbService.GetSuspendBillCount(GlobalData.SID);
        }

        public void ShortCutMenu()
        {
            LogHelper.NotesToFile("@鼠标隐藏 -菜单$");
            GlobalData.PosMenuWindow = new PosMenu();
            GlobalData.PosMenuWindow.ShowDialog();
            // The focus call is queued on the dispatcher, so it runs after the modal menu has
            // closed and returned control.
            base.Dispatcher.BeginInvoke(new Action(this.TxtBarCodeGetFocus), new object[0]);
        }

        public void ShortCutProduct()
        {
            // A module check with no way around it; with no permission, nothing happens and no
            // message is shown.
            if (BaseService.CheckModulePermission(100))
            {
                LogHelper.NotesToFile("@鼠标隐藏 -商品资料$");
                GlobalData.BaseDataWindow = new BaseData();
                GlobalData.BaseDataWindow.ShowDialog();
                // Product types and products are reloaded after the dialog closes, so any edits
                // made there show up on the sale screen.
                this.InitProductType();
                this.InitProductTypeControls();
                this.ShowProductType();
                this.ShowAllProduct();
                if (this.IsOnLine)
                {
                    this.UpdateGQ();
                }
            }
        }

        public void ShortCutDrawer()
        {
            // A missing permission shows a warning and asks for authorization. A null UserAuth
            // result ends the action, and any other result lets it go on. Report, member and
            // return use the same pattern.
            if (!BaseService.CheckPermission(EnumPermission.PushDrawer))
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.PushDrawer) == null)
                {
                    return;
                }
            }
            LogHelper.NotesToFile("@鼠标隐藏 -弹开钱箱$");
            LptControl.PushDrawer();
        }

        public void ShortCutVIP()
        {
            if (!BaseService.CheckPermission(EnumPermission.MemberMgmt))
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.MemberMgmt) == null)
                {
                    return;
                }
            }
            LogHelper.NotesToFile("@鼠标隐藏 -会员管理$");
            GlobalData.MemberMgmtWindow = new MemberMgmt();
            GlobalData.MemberMgmtWindow.ShowDialog();
        }

        public void ShortCutProductOut()
        {
        }

        public void ShortCutChangeShifts()
        {
            // Unlike the drawer, member and report shortcuts, this one offers no authorization
            // prompt. A missing permission only shows the warning.
            if (!BaseService.CheckPermission(EnumPermission.HandOverMgmt))
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
            }
            else
            {
                LogHelper.NotesToFile("@鼠标隐藏 -交接班$");
                GlobalData.HandOverWindow = new HandOver(1);
                GlobalData.HandOverWindow.ShowDialog();
            }
        }

        public void ShortCutReport()
        {
            if (!BaseService.CheckPermission(EnumPermission.ReportCenter))
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.ReportCenter) == null)
                {
                    return;
                }
            }
            LogHelper.NotesToFile("@鼠标隐藏 -报表中心$");
            GlobalData.ReportWindow = new Report();
            GlobalData.ReportWindow.ShowDialog();
        }

        public void ShortCutToGoMgmt()
        {
            LogHelper.NotesToFile("@鼠标隐藏 -外卖订单管理$");
            GlobalData.ToGoMgmtWindow = new ToGoMgmt();
            GlobalData.ToGoMgmtWindow.ShowDialog();
        }

        public void ShortCutParameter()
        {
            if (!BaseService.CheckPermission(EnumPermission.Setting))
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
            }
            else
            {
                LogHelper.NotesToFile("@键盘隐藏 -参数设置$");
                GlobalData.SettingWindow = new Setting();
                GlobalData.SettingWindow.ShowDialog();
            }
        }

        public void ShortCutStockMgmt()
        {
            // This is checked before the permission, so when offline, the permission is never
            // checked.
            if (!this.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
            }
            else
            {
                if (!BaseService.CheckPermission(EnumPermission.StockMgmt))
                {
                    CMessageBox.Show(Constants.ModulePermitWarning);
                }
                else
                {
                    LogHelper.NotesToFile("@鼠标隐藏 -库存管理$");
                    GlobalData.StockMgmtWindow = new StockOut();
                    GlobalData.StockMgmtWindow.ShowDialog();
                }
            }
        }

        public void ShortCutPromotionMgmt()
        {
            if (!this.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
            }
            else
            {
                if (!BaseService.CheckPermission(EnumPermission.PromotionMgmt))
                {
                    CMessageBox.Show(Constants.ModulePermitWarning);
                }
                else
                {
                    LogHelper.NotesToFile("@键盘隐藏 -营销中心$");
                    GlobalData.PromotionMgmtWindow = new ProdPromotion();
                    GlobalData.PromotionMgmtWindow.ShowDialog();
                }
            }
        }

        public void ShortCutMinWindow()
        {
            LogHelper.NotesToFile("@鼠标隐藏 -最小化$");
            this.WindowState = WindowState.Minimized;
            // The flag records that the window was minimized through this shortcut.
            this.WindowMinimizedFlag = true;
        }

        /// <summary>
        /// Closing goes through CloseWindow instead of calling Close directly.
        /// </summary>
        public void ShortCutClose()
        {
            this.CloseWindow();
        }
    }
}
