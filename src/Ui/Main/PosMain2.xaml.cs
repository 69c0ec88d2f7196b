/*
 * Handles the point-of-sale window's order commands: sold-out settings, holding and releasing a
 * table's dishes, cancelling an unsent order and hurrying sent dishes. It also handles window
 * upkeep: minimising, closing and the background image. Most commands first check the lines in
 * MBillItemsList by SqlFlag (0 unsent, 1 sent) and refuse with a message when the state does not
 * fit. Several paths branch on the show-table mode from BaseService.GetShowTableMode. Mode 1 reads
 * sold-out data from TableService and exits the application when this window closes, while other
 * modes read it from ClientSynRequest. The sold-out refreshes here go through OnlineUpdateGQ or
 * TableUpdateGQ, which replace GetProductWarnData and then call UpdateGQ to mark the product
 * tiles.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace ZalroDex.Ui.Main
{
    public partial class PosMain : ZalroDex.Controls.NewWindow
    {
        private void GuQing_Click(object a, RoutedEventArgs c)
        {
            // A user without the sold-out permission is warned and then asked for an authorising
            // login. The method continues only if UserAuth returns a non-null result, so a
            // higher-ranked user can approve the action on the spot.
            if (!BaseService.CheckPermission(EnumPermission.foodGQ))
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.foodGQ) == null)
                {
                    return;
                }
            }

            // In show-table mode 1, sold-out settings need the restaurant to be open for
            // business.
            if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.Sqlite).ToString())
            {
                if (!this.IsOnLine)
                {
                    CMessageBox.Show("餐厅未开启营业，不提供沽清设置！");
                    return;
                }
            }

            // Unsent lines on the order block the setting, except in mode 2.
            if (MBillItemsList.Count > 0 && BaseService.GetShowTableMode(GlobalData.SID) != ((int)ShowTableMode.AppOrder).ToString())
            {
                CMessageBox.Show("点菜单有未提交商品，提交后才能设置沽清！");
                return;
            }

            // The dialog is kept in GlobalData so other code can reach it. ShowDialog blocks, so
            // the refresh below runs only after the dialog closes and sees the settings just
            // saved.
            GlobalData.guQing = new GuQing();
            GlobalData.guQing.ShowDialog();
            // The refresh source depends on the mode. Mode 1 reads from the table service, and
            // other modes read from the client sync request, but only while online.
            if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.Sqlite).ToString())
            {
                this.TableUpdateGQ();
            }
            else
            {
                if (this.IsOnLine)
                    this.OnlineUpdateGQ();
            }
        }
        /// <summary>
        /// Only mode 1 refreshes here. Other modes are refreshed through OnlineUpdateGQ.
        /// </summary>
        public void BeginInvokeUpdateGQData()
        {
            if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.Sqlite).ToString())
            {
                TableUpdateGQ();
            }
        }
        /// <summary>
        /// Marks each product tile with its sold-out state from GetProductWarnData. It does nothing
        /// unless both flag2 and IsUpdateGQ are set. Every tile is first reset to not sold out, so
        /// a product whose warning row was removed loses its mark on the next refresh.
        /// </summary>
        public void UpdateGQ()
        {
            if (flag2 && IsUpdateGQ)
            {
                try
                {
                    foreach (var item in this.ShowPanel.Children)
                    {
                        // Only tiles tagged "商品" carry a productInfo as their content, so
                        // other children are skipped before the cast.
                        if (((System.Windows.Controls.UserControl)item).Tag.ToString() == "商品")
                        {
                            var prod = (ZalroDex.Entity.productInfo)((UserControl)item).Content;
                            if (prod == null) continue;
                            prod.IsGQ = false;
                            // Only products with at least one warning row are marked. Everything
                            // below reads the rows already loaded into GetProductWarnData, so
                            // callers must fill that list first.
                            if (this.GetProductWarnData.Where(a => a.productid == prod.ID).Count() > 0)
                            {
                                bool ischeck = true;
                                List<productSpecInfo> list = new List<productSpecInfo>();
                                DbService.GetProductSpecListWithName(prod.ID, list);
                                // MoreSpecRateGuQing "0" treats the product as a whole. The
                                // product takes the largest remaining quantity among all its rows:
                                // rows with leftOqty 5 and 2 give 5. Per-spec marks are not set in
                                // this branch.
                                if (GlobalData.SysParainfo.MoreSpecRateGuQing == "0")
                                {
                                    prod.IsGQ = true;
                                    prod.leftOqty = this.GetProductWarnData.Where(a => a.productid == prod.ID).OrderByDescending(a => a.leftOqty).First().leftOqty;
                                    prod.prodSpecList = list.ToList();
                                }
                                else
                                {
                                    if (list.Count() > 0)
                                    {
                                        foreach (var p in list)
                                        {
                                            // Spec rows are matched on the product and the
                                            // spec's SpecID. The matching row's
                                            // quantity and the row itself are copied onto the
                                            // spec.
                                            if (this.GetProductWarnData.Where(a => a.productid == prod.ID && a.specid == p.SpecID).Count() > 0)
                                            {
                                                ischeck = true;
                                                p.IsGQ = true;
                                                p.leftOqty = this.GetProductWarnData.Where(a => a.productid == prod.ID && a.specid == p.SpecID).First().leftOqty;
                                                p.PWInfo = this.GetProductWarnData.Where(a => a.productid == prod.ID && a.specid == p.SpecID).First();
                                            }
                                            else
                                                continue;
                                        }
                                    }
                                    // Worked case: rows (specid 0, leftOqty 4) and (specid 7,
                                    // leftOqty 9) give 4, because the product-level row sorts
                                    // first even though 9 is larger.
                                    if (ischeck)
                                    {
                                        prod.IsGQ = true;
                                        // The remaining quantity comes from the product-level
                                        // rows, those with specid 0, or from the spec rows when
                                        // the product has none. The largest value is taken, as
                                        // in the per-product case.
                                        prod.leftOqty = this.GetProductWarnData.Where(a => a.productid == prod.ID).OrderByDescending(a => a.specid == 0).ThenByDescending(a => a.leftOqty).First().leftOqty;
                                    }
                                    // The spec list is attached in both branches, so each spec's
                                    // IsGQ, leftOqty and PWInfo set above travel with the tile's
                                    // product.
                                    prod.prodSpecList = list.ToList();
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
        /// <summary>
        /// Loads the sold-out data from the client sync request and then remarks the tiles. The
        /// list must be replaced before UpdateGQ runs, because UpdateGQ only reads it.
        /// </summary>
        public void OnlineUpdateGQ()
        {
            GetProductWarnData = ClientSynRequest.GetProductWarnData();
            this.UpdateGQ();
        }
        /// <summary>
        /// Mode 1 counterpart of OnlineUpdateGQ. It loads the rows from TableService and then calls
        /// UpdateGQ in the same order.
        /// </summary>
        public void TableUpdateGQ()
        {
            GetProductWarnData = TableService.TGetProductWarnData();
            this.UpdateGQ();
        }

        private void Order_Click(object a, RoutedEventArgs c)
        {
            // Only sets the IsOrder flag. Whatever acts on it is handled elsewhere in the class.
            this.IsOrder = true;
        }

        private void NewWindow_Closed(object sender, EventArgs e)
        {
            // When the window closes, this flag is always cleared. In mode 1, closing this
            // window also exits the application.
            GlobalData.PosMainActive = false;
            if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.Sqlite).ToString())
            {
                GlobalData.Exit();
            }
        }

        private void TableCallDish_Click(object a, RoutedEventArgs c)
        {
            // Releasing held dishes needs at least one sent line (SqlFlag 1) and no unsent line
            // (SqlFlag 0). Unsent lines must be cancelled separately first.
            var b = MBillItemsList.FirstOrDefault(x => x.SqlFlag == 1);
            // Worked case: if every line has SqlFlag 0, b is null and the method stops. If some
            // lines are sent and one is unsent, c1 is found and the method stops at the second
            // check.
            if(b == null)
            {
                CMessageBox.Show("没有已发送的商品！不允许进行此操作！");
                return;
            }
            var c1 = MBillItemsList.FirstOrDefault(x => x.SqlFlag == 0);
            if(c1!=null)
            {
                CMessageBox.Show("手牌中存在有尚未发送的已点菜,请单独点击取消牌子重新进行点菜操作！");
                return;
            }
            // Only lines that were held (HangDishFlag 1) are flagged for release. Their remark
            // text is rebuilt so it reflects the new flag.
            foreach (var item in MBillItemsList)
            {
                if (item.HangDishFlag == 1)
                {
                    item.CallDishFlag = 1;
                    item.RemarkWords = this.GetRemarkWords(item);
                }
            }
            LogHelper.NotesToFile("餐桌取消挂单操作");
            // Joined tables (UnionTableOperFlag 1) go through the union variant of the service
            // call. In both branches the table view is cleared only when the call reports more
            // than zero affected rows. The table overview is refreshed either way.
            if (this.UnionTableOperFlag == 1)
            {
                if (TableService.UnionTableCallDish(this.tableInfo, this.SaleMaster, this.MBillItemsList.ToList()) > 0)
                {
                    this.TableCancel();
                }
            }
            else
            {
                if (TableService.TableCallDish(this.tableInfo, this.SaleMaster, this.MBillItemsList.ToList()) > 0)
                {
                    this.TableCancel();
                }
            }

            GlobalData.tableMain.RefreshCT();
        }
        /// <summary>
        /// 餐桌点菜单传菜方法
        /// </summary>
        private void TableHang_Click(object a, RoutedEventArgs c)
        {
            // Holding needs at least one unsent line. It also returns with a warning when any
            // line, sent or unsent, has HangDishFlag other than 1.
            var a1 = MBillItemsList.FirstOrDefault(x => x.SqlFlag == 0);
            if (a1 == null)
            {
                CMessageBox.Show(Constants.TableHangWarning);
                return;
            }
            var a2 = MBillItemsList.FirstOrDefault(x => x.HangDishFlag != 1);
            if (a2 != null)
            {
                CMessageBox.Show(Constants.TalbeRefundHangWarning);
                return;
            }
            LogHelper.NotesToFile("餐桌挂单传菜操作");
            // Only unsent lines (SqlFlag 0) are flagged as held. Sent lines keep their flags, and
            // each changed line gets its remark text rebuilt.
            foreach (var item in MBillItemsList)
            {
                if (item.SqlFlag == 0)
                {
                    item.HangDishFlag = 1;
                    item.RemarkWords = this.GetRemarkWords(item);
                }
            }
            // As with releasing, joined tables use UnionHang, and TableCancel runs only on a
            // positive result. RefreshCT then updates the table overview regardless of that
            // result.
            if (this.UnionTableOperFlag == 1)
            {
                if (TableService.UnionHang(this.tableInfo, this.SaleMaster, this.MBillItemsList.ToList()) > 0)
                {
                    this.TableCancel();
                }
            }
            else
            {
                if (TableService.Hang(this.tableInfo, this.SaleMaster, this.MBillItemsList.ToList()) > 0)
                {
                    this.TableCancel();
                }
            }

            GlobalData.tableMain.RefreshCT();
        }
        private void ReturnBill_Click(object a, RoutedEventArgs c)
        {
            // isReturningBill is true only while ReturnBill runs. The catch logs and swallows the
            // exception, so the flag is cleared even when the cancellation fails part way.
            this.isReturningBill = true;
            try
            {
                this.ReturnBill();
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("==w520unWIdJ" + ex.ToString());
            }
            this.isReturningBill = false;
        }
        private void ReturnBill()
        {
            // An empty or null order list ends the method quietly. A list with no unsent lines is
            // refused, because sent dishes must be refunded through checkout instead.
            if (this.MBillItemsList == null || this.MBillItemsList.Count <= 0)
            {
            }
            else
            {
                if (this.MBillItemsList.Where(a => a.SqlFlag == 0).Count() <= 0)
                {
                    CMessageBox.Show("餐台已点菜，不能退单，请结账退单！");
                    return;
                }
                bool flag = BaseService.CheckPermission(EnumPermission.ReturnProduct);
                if (!flag)
                {
                    CMessageBox.Show(Constants.ModulePermitWarning);
                    if (BaseService.UserAuth(EnumPermission.ReturnProduct) == null)
                    {
                        return;
                    }
                }
                if (CMessageBox.Show("确认退单吗？", "提示", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                {
                    return;
                }
                string str = "";
                // With retireflag "1" and at least one reason configured, the user must pick a
                // reason. Cancelling the picker aborts the whole cancellation. With no reasons
                // configured it goes ahead with an empty reason.
                if (GlobalData.SysParainfo.retireflag == "1")
                {
                    var sLst = DbService.GetSOReasonList(1);
                    if (sLst.Count() > 0)
                    {
                        SelectSOReason selectReason = new SelectSOReason(sLst, "退单");
                        if (selectReason.ShowDialog() == true)
                        {
                            str = selectReason.SelectReason;
                        }
                        else
                        {
                            return;
                        }
                    }
                }

                 LogHelper.NotesToFile("退单操作开始：");
                // The loop runs over a copy, so lines can be removed from MBillItemsList inside
                // the loop without breaking the enumeration.
                List<billItemInfo> list = new List<billItemInfo>();
                list.AddRange(this.MBillItemsList);
                foreach (billItemInfo item in list)
                {
                    // Lines with no quantity, or whose quantity is already fully subtracted, are
                    // skipped. For example, GoodsNum 3 with SubQty 3 gives 0 and the line is
                    // skipped.
                    if (item.GoodsNum <= 0)
                    {
                        continue;
                   }
                    else
                    {
                        if (item.GoodsNum - item.SubQty <= 0)
                        {
                            continue;
                        }

                        // The chosen reason is written only when one was picked, so lines keep any
                        // earlier retirereason when no reason was chosen.
                        if (!string.IsNullOrWhiteSpace(str))
                        {
                            item.retirereason = str;
                        }

                         LogHelper.NotesToFile("商品行：" + item.GoodsName + "  GoodsNum:" + item.GoodsNum.ToString() + "  SubQty:" + item.SubQty.ToString() + "    GoodsAmount" + item.GoodsAmount.ToString());
                        // MBT, tempID and removedSuitQty are shared with RemoveBillItems and the
                        // suit calculations. They are reset for each line so no values carry over
                        // from the previous one.
                        MBT = 0;
                        tempID++;
                        removedSuitQty = 0;
                        // For a set meal (SuitFlag 1), the parent line goes first. Its child lines
                        // are those with the same SuitID and TempID and a SuitGroupID above zero.
                        // They are removed by walking backward, so removing one does not shift the
                        // indexes still to be visited.
                        if (item.SuitFlag == 1)
                        {
                            long parentID = item.SuitID;
                            long parenttempid = item.TempID;
                            MBT = 0;

                            removedSuitQty = item.GoodsNum;
                            RemoveBillItems(MBillItemsList.IndexOf(item), 0, 0, true);
                            if (MBillItemsList.Count > 0)
                            {
                                for (int i = MBillItemsList.Count - 1; i >= 0; i--)
                                {
                                    if (MBillItemsList[i].SuitID == parentID && MBillItemsList[i].TempID == parenttempid && MBillItemsList[i].SuitGroupID > 0)
                                    {
                                        RemoveBillItems(i, MBT, 0, true);
                                    }
                                }
                            }
                            // If the count gathered in MBT does not equal the parent's original
                            // quantity, the suit detail quantities of the first matching remaining
                            // line are recalculated.
                            if ((decimal)MBT != removedSuitQty)
                            {
                                billItemInfo BItem = MBillItemsList.FirstOrDefault(IsSameProductAndSpecAsCurrentItem);
                                if (BItem != null)
                                {
                                    this.CalcSuitDetailGoodsNums(BItem, 0, 0);
                                }
                            }
                            MBT = 0;
                            removedSuitQty = 0;
                        }
                        else
                        {
                            RemoveBillItems(MBillItemsList.IndexOf(item), 0, 0, true);
                        }
                        // Totals are recalculated after each line, so the displayed amount stays
                        // correct even if a later line throws.
                        this.CalculateTotalAmount();
                        this.LoadX2X(item, 0);
                    }
                }

                // After the loop, the selection is cleared and focus returns to the barcode box,
                // ready for the next entry.
                if (this.CurrentBillItem != null)
                {
                    this.CurrentBillItem.IsSelected = false;
                }
                this.CurrentBillItem = null;
                this.SelectSuitBillItem = null;
                TxtBarCodeGetFocus();
            }
        }

        public void SetReLogin()
        {
            // Shows the logged-in user as "(code)name" in the operator box. It is meant to be
            // called after a new user logs in.
            this.TxtOperator.Text = "(" + BaseService.GetLoginUserCode() + ")" + BaseService.GetLoginUserName();
        }

        private void NewWindow_StateChanged(object sender, EventArgs e)
        {
            // Minimising first closes the sub-dish input windows (subject to the keyboard setting)
            // and records the state in WindowMinimizedFlag. Any other state clears that flag.
            if (this.WindowState == System.Windows.WindowState.Minimized)
            {
                this.SaveProdInput();
                WindowMinimizedFlag = true;
            }
            else
            {
                WindowMinimizedFlag = false;
            }
        }

        private void SaveProdInput()
        {
            // With LongShowKeyboard "0", every open window with the exact title "输入子菜" is closed.
            // With any other value they are left open.
            if (GlobalData.SysParainfo.LongShowKeyboard == "0")
            {
                foreach (Window win in App.Current.Windows)
                {
                    string name = win.Title;
                    if (name == "输入子菜")
                    {
                        win.Close();
                    }
                }
            }
        }

        private void TableRemark_Click(object a, RoutedEventArgs c)
        {
            if (this.tableInfo != null)
            {
                LogHelper.NotesToFile("顾客备注开始");
                GlobalData.memoWindow = new Memo(EnumWindowMemo.TableRemark);
                GlobalData.memoWindow.ShowDialog();
            }
            else
            {
                CMessageBox.Show(Constants.TableWarning);
            }
        }
        private void HurryDish_Click(object a, RoutedEventArgs c)
        {
            // Any exception from hurrying is written to the log and not passed on to the caller.
            try
            {
                this.HurryDish();
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("==He3Z5wA6eY" + ex.ToString());
            }
        }
        private void HurryDish()
        {
            // Hurrying asks for confirmation first, because it reprints the items not yet served.
            // An empty or null list ends the method quietly.
            if (this.MBillItemsList == null || this.MBillItemsList.Count <= 0)
            {
            }
            else
            {
                CMessageBoxResult confirmResult = CMessageBox.Show("催菜会重新打印未上菜的商品，确认进行催菜吗?", Constants.Prompt, CMessageBoxButton.YesNO);
                if (confirmResult != CMessageBoxResult.Yes)
                {
                    return;
                }
                 LogHelper.NotesToFile("催菜操作");
                foreach (var item in this.MBillItemsList)
                {
                    // Only sent lines (SqlFlag 1) with some quantity left and no promotion flag
                    // are hurried. Lines with zero quantity, fully subtracted lines, promotion
                    // lines and unsent lines are skipped.
                    if (item.GoodsNum == 0)
                    {
                        continue;
                    }
                    else
                    {
                        if (item.GoodsNum - item.SubQty <= 0)
                        {
                            continue;
                        }

                        if (item.PromFlag == 1)
                        {
                            continue;
                        }
                        if (item.SqlFlag != 1)
                        {
                            continue;
                        }
                        item.HurryFlag = 1;
                        item.HurryPrnFlag = 1;
                        // A line that was held and already released has both flags cleared, so
                        // hurrying does not bring back its held state. Each hurried line is then
                        // saved through UpdateDetail.
                        if (item.CallDishFlag == 1)
                        {
                            item.HangDishFlag = 0;
                            item.CallDishFlag = 0;
                        }
                        item.RemarkWords = this.GetRemarkWords(item);
                         LogHelper.NotesToFile("催菜商品：" + item.GoodsName);
                        this.UpdateDetail(item);
                    }
                }
            }
        }
        private void LoadPosMainBgImage()
        {
            string bgFilePath = "";
            // Types "1" and "2" use the bundled image. Type "3" (the image chosen in Settings) needs
            // a configured path that exists on disk. Otherwise the current background is left
            // unchanged.
            if (GlobalData.SysParainfo.PosMainBgImageType == "1")
            {
                bgFilePath = "pack://application:,,,/ZalroDex;component/Images/NoPicture.jpg";
            }
            else if (GlobalData.SysParainfo.PosMainBgImageType == "2")
            {
                bgFilePath = "pack://application:,,,/ZalroDex;component/Images/NoPicture.jpg";
            }
            else if (GlobalData.SysParainfo.PosMainBgImageType == "3")
            {
                if (!string.IsNullOrWhiteSpace(GlobalData.SysParainfo.PosMainBgImagePath) && System.IO.File.Exists(GlobalData.SysParainfo.PosMainBgImagePath))
                {
                    bgFilePath = GlobalData.SysParainfo.PosMainBgImagePath;
                }
            }

            // An empty path, as when type 3 has no valid file or the type is not recognised,
            // leaves the current background in place. RelativeOrAbsolute lets the same Uri call
            // take either the pack URI or a disk path.
            if (!string.IsNullOrWhiteSpace(bgFilePath))
            {
                var bitmap = new BitmapImage(new Uri(bgFilePath, UriKind.RelativeOrAbsolute));
                backgroundImageBrush.ImageSource = bitmap;
            }
        }

        private void NewWindow_Activated(object sender, EventArgs e)
        {
        }

        private void TableOtherOper_Click(object a,RoutedEventArgs c)
        {
            // Each click flips the popup, so the same button both opens and closes the extra table
            // actions.
            pop_TabletherOper.IsOpen = !pop_TabletherOper.IsOpen;
        }
    }
}
