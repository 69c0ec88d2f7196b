/*
 * Drives the table screen's actions on the selected table held in CurrentTable: loading its sale
 * lines into a dish list with per-type totals, opening a free table (optionally with a
 * reservation), entering the order window for an occupied one, splitting a table into sub-tables,
 * and pre-printing. A double click resolves the table from the clicked control and routes free
 * tables (SaleID 0) to an opening path and occupied ones to the ordering path. Those paths fill
 * the shared order window GlobalData.main with bill items, call SetTableMode and show it while
 * hiding GlobalData.tableGrid. Every action that reads CurrentTable first passes TableCheck, which
 * also resets Tips. TempID is shared between the load loops and is cleared after each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Ui.Main.ReserveManage;
using ZalroDex.Controls;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// TableMain.xaml 的交互逻辑
    /// </summary>
    public partial class TableMain : NewWindow
    {
        /// <summary>
        /// 根据当前餐桌时间，刷新菜品列表
        /// </summary>
        public void RefreshDishList()
        {
            // Both lists are cleared and the detail and paging panels hidden before any early
            // return, so a null table or one without a sale (SaleID <= 0) leaves an empty, hidden
            // list instead of the previous table's dishes.
            this.MDishItemsList.Clear();
            this.MDishItemsTypeList.Clear();
            this.CBDishMxInfo.Visibility = System.Windows.Visibility.Collapsed;
            this.CBPageUpDown.Visibility = System.Windows.Visibility.Collapsed;
            if (this.CurrentTable == null || this.CurrentTable.SaleID <= 0)
            {
                return;
            }
             System.Collections.Generic.List<ZalroDex.Entity.saleDetailInfo> list = new System.Collections.Generic.List<ZalroDex.Entity.saleDetailInfo>();
            // When the temp-payment parameter is "1" and this table's temppaymentflag is 1,
            // details come from the variant that leaves out temp-paid lines; otherwise every
            // detail of the sale is loaded.
            if (GlobalData.SysParainfo.TableTempPayment == "1" && this.CurrentTable.temppaymentflag == 1)
            {
                list = ZalroDex.Service.TableService.GetDetailInfoWithOutTempPayment(this.CurrentTable.SaleID);
            }
            else
            {
                list = ZalroDex.Service.TableService.GetDetailInfo(this.CurrentTable.SaleID);
            }
           

            if (list == null)
            {
                return;
            }

            foreach (var detail in list)
            {
                // With NotShowRefundItem set to "1", lines with a negative quantity are skipped,
                // so they count neither in the dish list nor in the type totals.
                if (GlobalData.SysParainfo.NotShowRefundItem == "1" && detail.Qty < 0)
                {
                    continue;
                }
                billItemInfo billItem = new billItemInfo();
                billItem.GoodsName = detail.ProductName;
                billItem.ID = detail.ProductID;
                billItem.GoodsNum = detail.Qty;
                billItem.GoodsAmount = detail.RRAmt;
                billItem.AddAmt = detail.AddAmt;
                billItem.Discount = detail.Discount;
                billItem.DscAmt = detail.DscAmt;
                billItem.Discount = detail.Discount;
                billItem.OtherAmt = detail.OtherAmt;
                billItem.SuitFlag = detail.SuitFlag;
                billItem.PresentFlag = detail.PresentFlag;
                billItem.HurryFlag =detail.HurryFlag;
                billItem.HangDishFlag = detail.HangDishFlag;
                billItem.CallDishFlag = detail.CallDishFlag;
                billItem.HangPrnFlag = detail.HangPrnFlag;
                billItem.CallPrnFlag = detail.CallPrnFlag;
                billItem.CancelID = detail.CancelID;
                billItem.CancelTime = detail.CancelTime;
                billItem.CurFlag = detail.CurFlag;
                billItem.EditNumFlag = detail.EditNumFlag;
                billItem.FavourID = detail.FavourID;
                billItem.FavourFlag = detail.FavourFlag;
                billItem.SpecpriceFlag = detail.SpecpriceFlag;
                billItem.PackFlag = detail.PackFlag;
                billItem.PresentAmt = detail.PresentAmt;
                billItem.AddAmt = detail.AddAmt;
                billItem.PrintFlag = detail.PrintFlag;
                billItem.LabelFlag = detail.LabelFlag;
                billItem.DscFlag = detail.DscFlag;
                billItem.PromFlag = detail.PromFlag;
                billItem.GoodsPrice = detail.Price;
                billItem.GoodsPriceOrg = detail.PriceOrg;
                billItem.SubQty = detail.SubQty;
                billItem.TypeID = detail.TypeID;
                billItem.datatype = detail.datatype;
                if (detail.SaleMemoList != null && detail.SaleMemoList.Count > 0)
                {
                    billItem.SaleMemoList.AddRange(detail.SaleMemoList);
                }
                // Caluate runs only after every field and the memo list have been copied, so it
                // works on the completed item before the item is listed.
                billItem.Caluate();
                this.MDishItemsList.Add(billItem);

                // MDishItemsTypeList keeps one summary row per TypeID: the first dish of a type
                // becomes that row, and later dishes of the type add their GoodsNum and
                // GoodsAmount to it. Example: two type-5 dishes with quantities 2 and 3 and
                // amounts 20 and 36 yield one type-5 row showing 5 and 56.
                billItemInfo typeObj = this.MDishItemsTypeList.FirstOrDefault(w => w.TypeID == detail.TypeID);
                if (typeObj != null)
                {
                    typeObj.GoodsNum += billItem.GoodsNum;
                    typeObj.GoodsAmount += billItem.GoodsAmount;
                }
                else
                {
                    typeObj = billItem.DeepClone();
                    // TypeID 0 gets a fixed label; other types take their name from
                    // ProductTypeList, and if that list is null or lacks the ID the row keeps the
                    // first dish's name.
                    if (typeObj.TypeID == 0)
                    {
                        typeObj.GoodsName = "桌台再加";
                    }
                    else
                    {
                        if (this.ProductTypeList != null)
                        {
                            var typeinfo = this.ProductTypeList.FirstOrDefault(w => w.ID == detail.TypeID);
                            if (typeinfo != null)
                            {
                                typeObj.GoodsName = typeinfo.Name;
                            }
                        }
                    }
                    this.MDishItemsTypeList.Add(typeObj);
                }
            }
            // The first page is drawn with dishRowsPerPage rows; the panels reappear only when at
            // least one dish was added, so a sale whose lines were all filtered out keeps them
            // hidden.
            RefreshItemInfo(dishRowsPerPage, 1);

            if (MDishItemsList.Count() > 0)
            {
                this.CBDishMxInfo.Visibility = System.Windows.Visibility.Visible;
                this.CBPageUpDown.Visibility = System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// 双击餐桌
        /// </summary>
        public void Table_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            UserControl userControl = sender as UserControl;
            // The table entity is read from the control's Content; content that is not a tableInfo
            // ends the handler without marking the event handled.
            var tableInfo = userControl.Content as tableInfo;
            if (tableInfo == null)
            {
                return;
            }
            TableLButtonDown(tableInfo);
            // Marking the event handled stops the double click from being processed further up the
            // element tree.
            e.Handled = true;
        }
        /// <summary>
        /// 左键按下时的操作
        /// </summary>
        private void TableLButtonDown(tableInfo tableInfo)
        {
            // SaleID 0 marks a free table. With the open-then-order parameter "1", opening goes
            // through Btn_TableReverse_Click, which also handles reservations and shows the order
            // window; otherwise TableFounding shows the opening dialog.
            if (tableInfo.SaleID == 0)//空餐桌
            {
                if (GlobalData.SysParainfo.IsSOpenTableJOrder == "1")//开台后立即录单
                {
                    if (GlobalData.SysParainfo.DoubleClickedTableOrder == "1")//双击餐桌进入录单页面
                    {
                       // With double-click ordering on, IsOrder is cleared before opening; if
                       // opening throws, the message is logged and IsOrder is put back to true.
                       GlobalData.main.IsOrder = false;
                    }

                    try
                    {
                        //桌台操作--开台
                        Btn_TableReverse_Click(null, null);
                    }
                    catch (Exception e)
                    {
                        LogHelper.NotesToFile("桌台开台操作发生异常：" + e.Message);
                        GlobalData.main.IsOrder = true;
                    }
                }
                else
                {
                    TableFounding();
                }
            }
            else//非空餐桌
            {
                if (GlobalData.SysParainfo.DoubleClickedTableOrder == "1")//双击餐桌进入录单页面
                {
                    // For an occupied table the flag is set before the parameterless
                    // TableLButtonDown enters the order window.
                    _doubleClickedTable = true;
                }
                TableLButtonDown();
            }
        }

        /// <summary>
        /// 显示桌台
        /// </summary>
        public void ShowAllTable()
        {
            // Tables with StopFlag 1 are left out, and startIndex goes back to 0 so the display
            // restarts at the first table; all redraw work runs on the calling thread.
            tableList = AllTableList.FindAll(w => w.StopFlag != 1);//forbidden状态的餐桌起用前不显示
            startIndex = 0;
            RefreshTableInfo();
            InitProductControls(startIndex, endIndex);
            ShowProduct();
        }

        public void ShowAllTableForThead()
        {
            tableList = AllTableList.FindAll(w => w.StopFlag != 1);//forbidden状态的餐桌起用前不显示
            startIndex = 0;
            // Same filtering as ShowAllTable, but the redraw is queued to InitData through
            // Dispatcher.BeginInvoke, so the method returns before InitData runs and the UI work
            // happens on the dispatcher thread.
            this.Dispatcher.BeginInvoke(new Action(InitData));
        }
        #region 事件
        /// <summary>
        /// 餐桌是否存在以及空闲检查
        /// </summary>
        /// <returns>-1为存在问题,1为正常</returns>
        private int TableCheck()
        {
            // Tips is cleared on each call so an old warning does not stay once a table is
            // selected. Only a null CurrentTable fails, returning -1 with TableWarning; each
            // caller here checks this before reading CurrentTable.
            Tips = "";
            if (this.CurrentTable == null)
            {
                Tips = Constants.TableWarning;
                return -1;
            }
            return 1;
        }
        /// <summary>
        /// 餐台拆分事件(按菜品)
        /// </summary>
        private void Btn_TableSplit_Click(object sender, RoutedEventArgs e)
        {
            table_split_bymenu();
        }

        /// <summary>
        /// 餐台拆分事件(按菜品)
        /// </summary>
        private void table_split_bymenu()
        {
            if (TableCheck() < 0)
            {
                return;
            }
            // Guards run in this order: a table with a UnionTableNo is refused, then one whose
            // TableStatus is not 3, then one already marked DaTaiFlag 1; each refusal shows a
            // message and changes nothing.
            if (!string.IsNullOrWhiteSpace(this.CurrentTable.UnionTableNo))
            {
                CMessageBox.Show("拆分父台无效");
                return;
            }
            if (this.CurrentTable.TableStatus != 3)
            {
                CMessageBox.Show("当前餐桌不是开台状态,无法操作");
                return;
            }
            if (this.CurrentTable.DaTaiFlag == 1)
            {
                CMessageBox.Show("当前餐桌已处拆分状态,无法操作");
                return;
            }
            // Sub-table IDs encode their parent: the parent ID sits in the lower six digits and
            // the sub-table number in the millions, so this table's sub-tables are those whose
            // lower six digits are its ID.
            List<tableInfo> tList = TableService.GetDaTaiTableList().FindAll(W => W.ID % 1000000 == this.CurrentTable.ID);
            if (tList == null)
            {
                tList = new List<tableInfo>();
            }
            // A parent may have at most seven sub-tables, so with seven existing the split is
            // refused.
            if (tList.Count >= 7)
            {
                CMessageBox.Show("某个桌台最多可以拆分到7个子台");
                return;
            }
            // The new ID adds (sno + 1) million to the parent ID. Example: parent 12 with sno 2
            // gives 3000012, whose lower six digits are 12 again, so the filter above finds it on
            // the next split.
            int sno = TableService.GetDaTaiTableCountNew(tList);
            int newNo = this.CurrentTable.ID + (sno + 1) * 1000000;
            //选好餐桌后，修改餐桌相关状态为拆分状态并刷新桌台
            this.CurrentTable.OrgTableID = this.CurrentTable.ID;
            this.CurrentTable.ID = newNo;
            TableService.UpdateDaTaiTableInfo(this.CurrentTable, sno);

            GlobalData.TableDaTai = new TableDaTai(this.CurrentTable);
            // Either outcome reloads AllTableList from the database and redraws; on cancel the
            // records created under newNo are first deleted through both DbService and
            // TableService.
            if (GlobalData.TableDaTai.ShowDialog() == true)
            {
                //刷新餐桌列表
                this.AllTableList = DbService.QueryTableInfo(GlobalData.SID);
                this.ShowAllTable();
            }
            else
            {
                DbService.DeleteDaTaiTableInfo(newNo);
                TableService.DeleteDaTaiTableInfo(newNo);
                this.AllTableList = DbService.QueryTableInfo(GlobalData.SID);
                this.ShowAllTable();
            }
        }
        /// <summary>
        /// 微信桌台扫码点餐事件处理
        /// </summary>
        private void btn_tableWX_Click(object sender, RoutedEventArgs e)
        {
            // Without Founding permission a warning is shown and UserAuth is asked; a null result
            // stops the action, any other result lets it go on as if permitted.
            if (!BaseService.CheckPermission(EnumPermission.Founding))
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.Founding) == null)
                {
                    return;
                }
            }
            this.TableFounding();
            // IsCBtableInfocoll runs after TableFounding whether or not a table was actually
            // opened.
            IsCBtableInfocoll();
        }

        /// <summary>
        /// 开台处理
        /// </summary>
        public void TableFounding()
        {
            if (TableCheck() < 0)
            {
                return;
            }
            // Only TableStatus 0 can be opened; other statuses, and a negative ReverseTableCheck
            // result, return without a message from this method.
            if (this.CurrentTable.TableStatus != 0)
            {
                return;
            }
            if (TableService.ReverseTableCheck(this.CurrentTable, true) < 0)
            {
                return;
            }
            LogHelper.NotesToFile("开台--已列票" + this.CurrentTable.Name + ",开始开台");
            // The dialog is kept in GlobalData.TableFounding and shown modally; its result is not
            // acted on here.
            GlobalData.TableFounding = new TableFounding(this.CurrentTable);
            if (GlobalData.TableFounding.ShowDialog() == true)
            {
            }
        }
        /// <summary>
        /// 桌台操作--点餐
        /// </summary>
        private void Btn_TableFounding_Click(object sender, RoutedEventArgs e)
        {
            TableLButtonDown();
            IsCBtableInfocoll();
        }

        /// <summary>
        /// 刷新当前餐桌显示
        /// </summary>
        public void RefreshCT()
        {
            try
            {
                // Re-runs the left-button-up handler with CurrentTable as sender and null event
                // args; any exception is swallowed, so a failed refresh reports nothing.
                Table_MouseLeftButtonUp(this.CurrentTable, null);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 桌台操作-餐台就餐
        /// </summary>
        private void TableLButtonDown()
        {
            // The first matching case only logs and leaves the table screen as it is: no table, a
            // free table (also setting FreeTableWarning), a locked bill, or tobeclearedflag 1.
            if (TableCheck() < 0)
            {
                LogHelper.NotesToFile("餐台信息取反：" + (this.CurrentTable == null ? "Null" : this.CurrentTable.Name) + "||");
            }
            else if (TableService.isFreeTable(this.CurrentTable))
            {
                LogHelper.NotesToFile("餐台空闲中：" + this.CurrentTable.Name + "||");
                this.Tips = Constants.FreeTableWarning;
            }
            else if (TableService.isLockTable(this.CurrentTable))
            {
                LogHelper.NotesToFile("账单被锁住，请解锁后重试" + this.CurrentTable.Name + "||");
            }
            else if (this.CurrentTable.tobeclearedflag == 1)
            {
                LogHelper.NotesToFile("已经预结算了" + this.CurrentTable.Name + "||");
            }
            else
            {
                LogHelper.NotesToFile("选择餐台：" + this.CurrentTable.Name + "||开始就餐中...");
                // The table grid is hidden and the order window gets this table before its sale
                // lines are resolved and loaded.
                GlobalData.tableGrid.Visibility = Visibility.Hidden;
                GlobalData.main.tableInfo = this.CurrentTable;
                long saleId = this.CurrentTable.SaleID;
                // When the table carries an amount but SaleID is 0, the sale ID is taken from the
                // first master record found for the table ID.
                if (this.CurrentTable.Amt != 0 && saleId == 0)
                {
                    var masterList = TableService.GetMasterInfoByTable(this.CurrentTable.ID);
                    if (masterList.Count > 0)
                    {
                        saleId = masterList[0].ID;
                    }
                }
                if (saleId > 0)
                {
                    var masters = TableService.GetMasterInfo(saleId);//modify for推桌带会员
                    if (masters != null && masters.Count() > 0)
                    {
                        // A member on the sale's first master is loaded and its ID placed on the
                        // order window's SaleMaster, so the member stays attached when the bill is
                        // reopened.
                        if (masters[0].MemberID > 0)
                        {
                            GlobalData.main.memberInfo = DbService.GetMemberInfo(GlobalData.StoreID, masters[0].MemberID);

                            GlobalData.main.SaleMaster.MemberID = masters[0].MemberID;

                        }
                    }

                    // Each detail becomes a bill item: with temp payment on for this table, items
                    // carrying a temppaymentid are skipped; items with SuitGroupID 0 are added
                    // singly with mode 1; others go through AddSuitBillItem, stamped with TempID
                    // when it is non-zero.
                    var list = TableService.GetDetailInfo(saleId);
                    if (list.Count > 0)
                    {
                        foreach (var item in list)
                        {
                            billItemInfo info = new billItemInfo(item);
                            if (GlobalData.SysParainfo.TableTempPayment == "1" && GlobalData.main.tableInfo.temppaymentflag == 1 && !string.IsNullOrWhiteSpace(info.temppaymentid))
                            {
                                continue;
                            }
                            else if (info.SuitGroupID == 0)
                            {
                                GlobalData.main.AddBillItems(info, 1);
                            }
                            else
                            {
                                if (TempID != 0)
                                {
                                    info.TempID = TempID;
                                }
                                GlobalData.main.AddSuitBillItem(info);
                            }
                        }
                        // TempID is cleared after the loop so a value used for this load does not
                        // carry over to a later load.
                        TempID = 0;
                    }
                }
                else
                {
                    // No sale ID was found: the free-table warning is set and the method returns
                    // before SetTableMode and Show.
                    this.Tips = Constants.FreeTableWarning;
                    LogHelper.NotesToFile("桌台点餐操作--SaleID<=0" + this.CurrentTable.Name + "||");
                    return;
                }
                // SetTableMode runs after all items are added and before the window is shown.
                GlobalData.main.SetTableMode();
                GlobalData.main.Show();
            }
        }
        /// <summary>
        /// 桌台操作--开台，含预订处理
        /// </summary>
        private void Btn_TableReverse_Click(object sender, RoutedEventArgs e)
        {
            // Same guards as TableFounding, except that FoundingCheck replaces ReverseTableCheck,
            // and an OpenFounding permission step follows that UserAuth can satisfy.
            if (TableCheck() < 0)
            {
                return;
            }
            else if (this.CurrentTable.TableStatus != 0)
            {
                return;
            }
            else if (TableService.FoundingCheck(this.CurrentTable, true) < 0)
            {
                return;
            }
            else if (!BaseService.CheckPermission(EnumPermission.OpenFounding))
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.OpenFounding) == null)
                {
                    return;
                }
            }
            LogHelper.NotesToFile("选择餐台：" + this.CurrentTable.Name + ",开始预订...");
            tableInfo reservedTable = null;
            var isRefund = false;
            List<t_reserve_detail_Model> reserveDetailList = null;
            // reservedTable is the entry in ReverseTableList with this table's ID and a non-null
            // ReverseBillID; without one the table is opened with no reservation data.
            if (ZalroDex.Service.TableService.ReverseTableList != null && ZalroDex.Service.TableService.ReverseTableList.Count() > 0)
            {
                reservedTable = TableService.ReverseTableList.FirstOrDefault(w => w.ReverseBillID != null && w.ID == this.CurrentTable.ID);
            }
            if (reservedTable != null)
            {
                if (CMessageBox.Show("餐桌" + this.CurrentTable.Name + "已预定，预订电台是？", CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
                {
                    // A No answer opens the table without reservation data; Yes loads the
                    // reservation masters for the table.
                    isRefund = true;
                }
                if (isRefund)
                {
                    BusinessResult reserveResult = reserveService.GetMasterByTable(this.CurrentTable.ID);
                    if (reserveResult.Success)
                    {
                        if (reserveResult.Data != null)
                        {
                            var list = (List<t_reserve_master_Model>)reserveResult.Data;
                            t_reserve_master_Model reserveMaster = null;
                            if (list != null && list.Count() > 0)
                            {
                                // With one master it is used directly; with several the user picks
                                // in ReserveSelect, and cancelling that dialog ends the action
                                // before the table is opened. A failed or empty result opens the
                                // table without reservation data.
                                if (list.Count() == 1)
                                {
                                    reserveMaster = list[0];
                                }
                                else
                                {
                                    ReserveManage.ReserveSelect select = new ReserveSelect(list);
                                    if (select.ShowDialog() == true)
                                    {
                                        if (select.selectMaster != null)
                                            reserveMaster = select.selectMaster;
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }
                                if (reserveMaster != null)
                                {
                                    LogHelper.NotesToFile("选择餐台：" + this.CurrentTable.Name + ",预定单号:" + reserveMaster.billid);
                                    // The reservation's bill ID is written to CurrentTable, and
                                    // its person count replaces the table's only when above 0;
                                    // both are set before Founding is called.
                                    this.CurrentTable.ReverseBillID = reserveMaster.billid;
                                    this.CurrentTable.Person = reserveMaster.personnum > 0 ? reserveMaster.personnum : this.CurrentTable.Person;
                                    //如果该单已经处理过，那么明细表已有数据，不能在open函数里生成预订消费明细
                                    if (reserveMaster.detaillist != null)
                                    {
                                        reserveDetailList = reserveMaster.detaillist;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The order window is filled and shown only when Founding with 0 returns a positive
            // value; otherwise only IsCBtableInfocoll runs.
            if (TableService.Founding(this.CurrentTable, 0) > 0)
            {
                GlobalData.tableGrid.Visibility = Visibility.Hidden;
                GlobalData.main.tableInfo = this.CurrentTable;
                GlobalData.main.SetTableMode();
                // Lines from GetOriginalByTable are added with mode 0, while the reservation
                // details below follow the same single-or-suit split as TableLButtonDown.
                var list = TableService.GetOriginalByTable(this.CurrentTable.ID);
                foreach (var item in list)
                {
                    billItemInfo info = new billItemInfo(item);
                    GlobalData.main.AddBillItems(info, 0);
                }

                if (reserveDetailList != null && reserveDetailList.Count() > 0)
                {
                    foreach (var item in reserveDetailList)
                    {
                        billItemInfo info = new billItemInfo(item);

                        if (info.SuitGroupID == 0)
                        {
                            GlobalData.main.AddBillItems(info, 1);
                        }
                        else
                        {
                            if (TempID != 0)
                            {
                                info.TempID = TempID;
                            }
                            GlobalData.main.AddSuitBillItem(info);
                        }
                        // SqlFlag is set to 0 on each reservation item after it has been handed to
                        // the order window.
                        info.SqlFlag = 0;
                    }
                    TempID = 0;
                }


                // serveid is reset to 0 on the order window's SaleMaster before the window is
                // shown.
                GlobalData.main.SaleMaster.serveid = 0;
                GlobalData.main.Show();
            }
            IsCBtableInfocoll();
        }

        private void Btn_TableFoundingPre_Click(object sender, RoutedEventArgs e)
        {
            // The permission check comes before TableCheck, so a user without PrePrint is asked
            // for authorization even when no table is selected.
            if (!BaseService.CheckPermission(EnumPermission.PrePrint))
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.PrePrint) == null)
                {
                    return;
                }
            }
            if (TableCheck() < 0)
            {
                return;
            }
            // The checks and the pre-print run on the DeepClone of CurrentTable rather than on
            // CurrentTable itself.
            tableInfo tableCopy = this.CurrentTable.DeepClone();
            // A free table gets TablePrePrintWarning, a table without dishes gets
            // EmptyTableWarning and a log entry, and only otherwise does ShortCutPrePrint run.
            if (TableService.isFreeTable(tableCopy))
            {
                this.Tips = Constants.TablePrePrintWarning;
                return;
            }
            else if (TableService.isEmptyTable(tableCopy))
            {
                LogHelper.NotesToFile("桌台再加检查无菜品信息");
                this.Tips = Constants.EmptyTableWarning;
                return;
            }
            else
            {
                ShortCutPrePrint(tableCopy);
            }
        }
        #endregion
    }
}
