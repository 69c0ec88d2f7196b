/*
 * Runs the table-selection screen of a point-of-sale window. It loads table types and tables from
 * the local database, builds one UserControl per type and per table, and pages the table grid.
 * Shared fields tie the steps together: a filter (type button or search text) fills tableList;
 * CalculatePageCount sets endIndex and totalPageCount and resets to page 1; InitProductControls
 * builds the current page's tiles; ShowProduct puts them into ShowPanel. InitialBasePara must run
 * before paging, because every page calculation parses the column and row counts it fills.
 * Clicking a table selects it and shows its totals, member and dishes, and a quick second click on
 * the same table hands it to TableLButtonDown.
 */
using ZalroDex.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ZalroDex.Controls;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// Description of TableMain.xaml
    /// </summary>
    public partial class TableMain : NewWindow
    {
        /// <summary>
        /// Returns the in-memory table to an empty state by zeroing its sale, union, reservation,
        /// lock, member and deposit fields. Code, Name and TypeID are not touched. The click
        /// handler uses it after clearing a refunded table, so the object it is still working with
        /// matches the cleared state.
        /// </summary>
        private void resetTableInfo(tableInfo table)
        {
            table.TableStatus = 0;
            table.ActPerson = 0;
            // default(DateTime) is DateTime.MinValue, which serves here as the no-time value.
            table.OpenTime = default(DateTime);
            table.OperCode = "";
            table.BillNo = "";
            table.Amt = 0;
            table.SaleID = 0;
            table.UnionTableID = 0;
            table.UnionTableNo = "";
            table.ThirdOrderID = "";
            table.RefundBillNo = "";
            table.SaleServiceAmt = 0;
            table.lockmachno = "";
            table.tobeclearedflag = 0;
            table.MemberID = 0;
            table.reverseCustName = "";
            table.reverseMobile = "";
            table.temppaymentflag = 0;
            table.servicename = "";
            table.reverseCometime = default(DateTime);
            table.TableDepositAmount = 0;  
        }


        /// <summary>
        /// 快捷菜单键：同步
        /// </summary>
        public void ShortCutChangeData()
        {
            // Sync is refused offline. The method warns and returns before the cursor is changed,
            // so this path has no cursor to restore.
            if (!GlobalVar.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            LogFiler.NotesToFile(Constants.ShortCutChangeDataClick);
            this.Cursor = Cursors.Wait;
            //弹出同步框

            GlobalVar.logForm = new LogLoading();
            // ShowDialog blocks until the loading window closes, so the flag reset and local
            // reload below run only after it is dismissed.
            GlobalVar.logForm.ShowDialog();

            BaseService.IsDataExChangeing = false;
            //获取本地数据库数据
            this.AllTableList = DbService.QueryTableInfo(GlobalVar.SID);
            // The order matters: InitTableType fetches the types, InitTableTypeControls builds
            // their buttons and inserts the All entry, ShowTableType places the buttons, and then
            // ShowAllTable works from the freshly queried AllTableList.
            this.InitTableType();
            this.InitTableTypeControls();
            this.ShowTableType();
            this.ShowAllTable();

            //刷新菜品

            GlobalVar.main.RefreshProduct();

            this.Cursor = Cursors.Arrow;

        }

        /// <summary>
        /// 快捷键：最小化
        /// </summary>
        public void ShortCutMinWindow()
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        /// <summary>
        /// 快捷键：菜单
        /// </summary>
        public void ShortCutMenu()
        {
            // The menu is modal. The discount check and ShowCountAmt are read after it closes, so
            // they reflect the parameter values current at that moment.
            GlobalVar.posmenu = new PosMenu();
            GlobalVar.posmenu.ShowDialog();
            this.IsDisCount();
            // Only the exact string "1" shows the total amount. Any other value, including null,
            // collapses it.
            if (GlobalVar.SysParainfo.ShowCountAmt == "1")
            {
                isshowCountAmtVisibility = Visibility.Visible;
            }
            else
            {
                isshowCountAmtVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 桌台搜索
        /// </summary>
        private void TxtBarCode_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // A type ID of 0 means no type filter. This covers both no type being selected and the
            // synthetic All entry being current.
            int typeID = 0;
            if (this.currentTableType != null)
            {
                typeID = this.currentTableType.ID;
            }

            // Matching is by prefix on Code or Name (case-sensitive) or on FastCode
            // (case-insensitive), always limited to the current type. Example: typing "a1" matches
            // a FastCode of "A12" but not a Code of "A12".
            string code = this.InputProductCode;
            if (code.Length > 0)
            {
                this.tableList = this.AllTableList.FindAll(p => ((p.TypeID == typeID || typeID == 0) && p.Code.StartsWith(code) ||
                                                                        (p.TypeID == typeID || typeID == 0) && p.Name.StartsWith(code) ||
                                                                        (p.TypeID == typeID || typeID == 0) && p.FastCode.ToLower().StartsWith(code.ToLower())));
            }
            else
            {
                // Empty input restores the whole list for the current type.
                this.tableList = this.AllTableList.FindAll(p => (p.TypeID == typeID || typeID == 0));
            }

            // Every new search returns to page 1. CalculatePageCount resets currentPageIndex and
            // endIndex before the tiles are rebuilt.
            startIndex = 0;
            CalculatePageCount();
            this.InitProductControls(startIndex, endIndex);
            this.ShowProduct();

        }

        //桌台列表类型按钮向左滚动
        private void sp1_leftClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Each arrow moves the type strip by 100 device-independent units. ScrollViewer clamps
            // the offset, so going past either end stops at the edge.
            double offset = CategoriesScroller.HorizontalOffset;
            CategoriesScroller.ScrollToHorizontalOffset(offset - 100);
        }

        //桌台列表类型按钮向右滚动
        private void sp1_rightClick(object sender, System.Windows.RoutedEventArgs e)
        {
            double offset = CategoriesScroller.HorizontalOffset;
            CategoriesScroller.ScrollToHorizontalOffset(offset + 100);
        }

        /// <summary>
        /// 初始化基础参数
        /// </summary>
        public void InitialBasePara()
        {

            // Loads stored parameters into the shared SysParainfo before the zero checks below
            // read them.
            ParaSetService.GetParaSet(GlobalVar.SysParainfo);

            //默认参数保存
            if (GlobalVar.SysParainfo.ShowTableCount == "0" || GlobalVar.SysParainfo.ShowTableRowCount == "0")
            {
                int widgetWidth = 148;
                int widgetHeight = 128;

                // Each tile is taken as 148 by 128, after 200 units of height and 400 of width are
                // subtracted. Example: a 1024 by 768 window gives (768 - 200) / 128 = 4 rows and
                // (1024 - 400) / 148 = 4 columns after truncation.
                int rows = (int)((this.ActualHeight - 200) / (widgetHeight * 1.0));
                int columns = (int)((this.ActualWidth - 400) / widgetWidth);

                GlobalVar.SysParainfo.ShowTableCount = columns.ToString();
                GlobalVar.SysParainfo.ShowTableRowCount = rows.ToString();


                Sysparms tableCountParam = new Sysparms(GlobalVar.SID, Constants.SHOW_TABLE_COUNT, GlobalVar.SysParainfo.ShowTableCount, "int");
                DbService.InsertSysParams(tableCountParam);

                Sysparms rowCountParam = new Sysparms(GlobalVar.SID, Constants.SHOW_TABLE_ROW_COUNT, GlobalVar.SysParainfo.ShowTableRowCount, "int");
                DbService.InsertSysParams(rowCountParam);
            }

            // CalculatePageCount recomputes endIndex from columns times rows, so this value is
            // overwritten before it is used for paging.
            this.endIndex = int.Parse(GlobalVar.SysParainfo.ShowTableCount) * 8;

        }

        /// <summary>
        /// 初始化桌
        /// </summary>
        public void InitTableType()
        {
            // ToList gives a mutable list, which InitTableTypeControls needs so it can insert the
            // All entry at index 0.
            this.tableTypeList = DbService.QueryTableType(GlobalVar.SID).ToList();
        }

        /// <summary>
        ///初始化桌类型菜单控件 
        /// </summary>
        public void InitTableTypeControls()
        {
            // Despite its name, productControls holds the type buttons here, and ShowTableType
            // reads it.
            this.productControls = new List<UserControl>();

            UserControl allType = new UserControl();
            // The All entry is a synthetic type with ID 0, which the type click handler and the
            // search both treat as no type filter.
            var tmpTypeInfo = new tableTypeInfo()
            {
                Name = "All",
                ID = 0,
                SPID = GlobalVar.SPID,
                SID = GlobalVar.SID,
            };
            allType.Content = tmpTypeInfo;
            allType.ContentTemplate = (DataTemplate)this.FindResource("TableTypeCategoryTemplate");
            allType.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(TableType_MouseLeftButtonUp);
            // Child 0 of sp1 is kept and everything after it is removed, so repeated calls do not
            // stack duplicate All buttons.
            if (this.sp1.Children.Count > 1)
            {
                this.sp1.Children.RemoveRange(1, this.sp1.Children.Count - 1);
            }
            // The "All" button goes into sp1 directly and is not added to productControls, so
            // ShowTableType never moves it into CategoriesPanel.
            this.sp1.Children.Add(allType);

            foreach (tableTypeInfo t in this.tableTypeList)
            {
                UserControl ucType = new UserControl();
                ucType.Content = t;
                ucType.ContentTemplate = (DataTemplate)this.FindResource("TableTypeCategoryTemplate");
                ucType.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(TableType_MouseLeftButtonUp);

                this.productControls.Add(ucType);
            }

            // The entry is inserted after the loop, so it gets no second button in CategoriesPanel
            // but still appears first in tableTypeList.
            this.tableTypeList.Insert(0, tmpTypeInfo);
        }


        /// <summary>
        /// 桌类型按钮事件
        /// </summary>
        void TableType_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Content is the tableTypeInfo the control was built with, which lets this one handler
            // serve the All button and every type button.
            tableTypeInfo tableType = (tableTypeInfo)((UserControl)sender).Content;

            // Only one type is selected at a time: the old one is cleared before the new one is
            // marked and stored.
            if (this.currentTableType != null)
            {
                this.currentTableType.IsSelected = false;
            }
            tableType.IsSelected = true;

            this.currentTableType = tableType;

            // ID 0 shows every table; any other type shows its own tables, as its counts do.
            if (tableType.ID == 0)
            {
                this.tableList = this.AllTableList.FindAll(
                    p => p.SPID == p.SPID || p.SPID == 0);
            }
            else
            {
                this.tableList = this.AllTableList.FindAll(
                    p => p.TypeID == tableType.ID);
            }

            // Changing type always returns to page 1, with the page count recalculated for the new
            // list.
            this.startIndex = 0;
            this.CalculatePageCount();
            this.InitProductControls(this.startIndex, endIndex);
            this.ShowProduct();
        }


        /// <summary>
        /// 显示桌类型菜单控件
        /// </summary>
        public void ShowTableType()
        {
            // Clearing first makes a rebuild replace the buttons instead of appending to them.
            this.CategoriesPanel.Children.Clear();

            foreach (UserControl ucType in this.productControls)
            {
                this.CategoriesPanel.Children.Add(ucType);
            }
        }

        /// <summary>
        /// 计算分页
        /// </summary>
        private void CalculatePageCount()
        {
            // endIndex is the number of grid slots per page, columns times rows. Example: 4
            // columns and 2 rows give 8. int.Parse throws if either stored value is not a number.
            this.endIndex = int.Parse(GlobalVar.SysParainfo.ShowTableCount)
                      * int.Parse(GlobalVar.SysParainfo.ShowTableRowCount);

            // Every recalculation restarts at page 1.
            this.currentPageIndex = 1;

            // When there are fewer tables than slots, everything fits on one page. If the count
            // equals endIndex, the else branch gives 2 pages, because page 1 holds only
            // endIndex - 1 tables.
            if (this.tableList.Count < this.endIndex)
            {
                this.totalPageCount = 1;
            }
            else
            {
                // Page 1 shows up to endIndex - 1 tables (one slot is kept for page-down) and
                // every later page shows endIndex - 2 (page-up and page-down). The count
                // therefore takes the tables left after page 1 and divides them into pages of size
                // endIndex - 2. Example: 8 slots and 20 tables gives ceil(13 / 6) + 1 = 4 pages.
                totalPageCount = (int)Math.Ceiling((this.tableList.Count - this.endIndex + 1) * 1.0 / (this.endIndex - 2)) + 1;
            }
        }

        /// <summary>
        /// 初始化桌控件
        /// </summary>
        /// <param name="startIndex">开始</param>
        /// <param name="tableCount">显示的Table数量</param>
        public void InitProductControls(int startIndex, int tableCount)
        {
            this.Tips = "";
            this.tableControls = new List<UserControl>();

            // WrapPanel 宽度
            var parentWidth = this.ShowPanel.ActualWidth;
            // Tile sizes divide ShowPanel's current ActualWidth and ActualHeight evenly.
            // ActualWidth and ActualHeight are 0 until layout has run, so this needs a laid-out
            // panel. Example: a 600-wide panel with 4 columns gives tiles 150 wide.
            var columnCount = int.Parse(GlobalVar.SysParainfo.ShowTableCount);
            //每页几列
            var itemWidth = (parentWidth - 0) / columnCount;
            ShowPanel.ItemWidth = parentWidth / columnCount;
            this.tableItemWidth = itemWidth;

            var parentHeight = this.ShowPanel.ActualHeight;
            var rowCount = int.Parse(GlobalVar.SysParainfo.ShowTableRowCount);
            var itemHeight = (parentHeight - 0) / rowCount;
            this.ShowPanel.ItemHeight = parentHeight / rowCount;
            this.tableItemHeight = itemHeight;

            // These values replace the tableCount and startIndex arguments, so callers' values are
            // ignored. They must stay in step with the page formula in CalculatePageCount.
            if (this.currentPageIndex == 1)
            {
                tableCount = (this.endIndex - 1);
            }
            else
            {
                tableCount = (this.endIndex - 2);
            }

            if (currentPageIndex == 1)
            {
                startIndex = 0;
            }
            else
            {
                // Page 1 holds tableCount + 1 tables, and every later page holds tableCount
                // tables. The start is offset by 1 to match. Example: with 8 slots, page 1 covers
                // indices 0..6, page 2 covers 7..12 and page 3 covers 13..18.
                startIndex = (currentPageIndex - 1) * tableCount + 1;
            }

            // Only the exact CMD_TRUE value turns on the found-time display for the tiles.
            bool isShowFoundTimes = false;

            if (GlobalVar.SysParainfo.ShowTableFoundTimes == Constants.CMD_TRUE)
            {
                isShowFoundTimes = true;
            }

            //填充当前页面的桌列表
            for (int i = startIndex; i < startIndex + tableCount && i < this.tableList.Count; i++)
            {
                // Font size is parsed again for every tile, and int.Parse throws if the stored
                // value is not a number.
                this.tableList[i].ShowTableFontSize = int.Parse(GlobalVar.SysParainfo.ShowTableFontSize);
                this.tableList[i].showfoundtimes = isShowFoundTimes;
                UserControl tmpUserControl = new UserControl();
                tmpUserControl.Content = this.tableList[i];
                tmpUserControl.ToolTip = this.tableList[i].Name;
                tmpUserControl.ContentTemplate = (DataTemplate)this.FindResource("TableSelectTemplate");
                tmpUserControl.Width = itemWidth;
                tmpUserControl.Height = itemHeight;
                tmpUserControl.MouseLeftButtonUp += new MouseButtonEventHandler(Table_MouseLeftButtonUp);

                this.tableControls.Add(tmpUserControl);
            }

            // The paging tiles are added after the tables, so they take the last slots of the
            // grid. Page-up appears only after page 1 and page-down only before the last page,
            // which is why the page sizes keep one or two slots free.
            if (this.currentPageIndex > 1)
            {
                //前翻页
                UserControl ucPageUp = new UserControl();
                ucPageUp.ToolTip = "PageUpTip";
                ucPageUp.ContentTemplate = (DataTemplate)this.FindResource("TableSelectTemplatePageUp");
                ucPageUp.Width = itemWidth;
                ucPageUp.Height = itemHeight;
                ucPageUp.MouseLeftButtonUp += new MouseButtonEventHandler(PageUp_MouseLeftButtonUp);

                this.tableControls.Add(ucPageUp);
            }

            if (this.currentPageIndex < this.totalPageCount)
            {
                //后翻页
                UserControl ucPageDown = new UserControl();
                ucPageDown.ToolTip = "PageDownTip";
                ucPageDown.ContentTemplate = (DataTemplate)this.FindResource("TableSelectTemplatePageDown");
                ucPageDown.Width = itemWidth;
                ucPageDown.Height = itemHeight;
                ucPageDown.MouseLeftButtonUp += new MouseButtonEventHandler(PageDown_MouseLeftButtonUp);

                this.tableControls.Add(ucPageDown);
            }

        }

        /// <summary>
        /// 显示桌列表
        /// </summary>
        public void ShowProduct()
        {
            // Replaces the panel's children with tableControls in order, so it must follow
            // InitProductControls to show the page just built.
            this.ShowPanel.Children.Clear();

            foreach (UserControl userControl in this.tableControls)
            {
                this.ShowPanel.Children.Add(userControl);
            }
        }

        /// <summary>
        /// 按钮页面上翻页
        /// </summary>
        public void PageUp_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // The page-up tile exists only when currentPageIndex is above 1, so the index does
                // not drop below 1 through it. The new index alone decides which tables the
                // rebuild shows.
                this.currentPageIndex--;
                this.InitProductControls(this.startIndex, this.endIndex);
                this.ShowProduct();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 按钮页面下翻页
        /// </summary>
        public void PageDown_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {

                // The page-down tile exists only while currentPageIndex is below totalPageCount,
                // so the index stays within the page count.
                this.currentPageIndex++;
                this.InitProductControls(this.startIndex, this.endIndex);
                this.ShowProduct();
            }
            catch
            {
            }
        }
        
        private void clearCkxInfo()
        {
        }


        /// <summary>
        /// 鼠标点击桌台
        /// </summary>
        public void Table_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            tableInfoCollapse = false;

            // A null event argument marks a direct call in which sender is the tableInfo itself. A
            // mouse click passes the tile control, whose Content holds the table.
            tableInfo clickTable = e != null ? (tableInfo)((UserControl)sender).Content : (tableInfo)sender;

            List<saleDetailInfo> details = new List<saleDetailInfo>();

            if (clickTable == null)
                return;

            //如果是退菜执行完成的桌台，点击后直接清台
            if (clickTable.TableStatus == (int)Constants.TableStatus.refund_not_print && clickTable.SaleID > 0)
            {
                var masterInfos = TableService.GetMasterInfo(clickTable.SaleID);

                // Clearing needs the sale's first master record, so nothing is offered when none
                // is found.
                if (masterInfos != null && masterInfos.Count > 0)
                {
                    if (CMessageBox.Show("Table:" + clickTable.Name + "refund order is confirmed. If you want to clear this table, click yes.", CMessageBoxButton.YesNO)
                        == CMessageBoxResult.Yes)
                    {
                        LogFiler.NotesToFile("table:" + clickTable.Name + "refund order confirmed and clear this table.");

                        //修改本地桌台状态
                        TableService.ClearTables(masterInfos[0]);
                        // The clicked object is reset as well, because the code below still reads
                        // its SaleID, MemberID and UnionTableNo, which are now zero or empty.
                        this.resetTableInfo(clickTable);

                        //查询数据库桌台信息
                        this.AllTableList = DbService.QueryTableInfo(GlobalVar.SID);

                        //显示桌台
                        this.ShowAllTable();
                    }
                }
            }

            // The time since the previous click and whether it hit the same table Code are
            // measured. Both are then stored for the next click.
            DateTime nowTime = DateTime.Now;
            TimeSpan speed = nowTime - this.lastActionTime;
            bool isSameCode = (clickTable.Code==this.currentCode)?true:false;
            this.lastActionTime = nowTime;
			this.currentCode = clickTable.Code;
            //双击开台

                int value = 0;
                // The interval comes from TableDoubleClickms. A missing, non-numeric or zero value
                // falls back to 500 ms. Example: two clicks 300 ms apart on the same table count
                // as a double click under the default.
                int.TryParse(GlobalVar.SysParainfo.TableDoubleClickms, out value);
                if (value == 0)
                {
                    value = 500;
                }
                if (speed.TotalMilliseconds <= value && isSameCode == true)
                {
                    // A double click goes to TableLButtonDown and skips the selection, totals and
                    // panel updates below.
                    this.TableLButtonDown(clickTable);
                }
                else
                {

                    // Only a table with a sale has details to load. When temporary payment is
                    // enabled and the table is flagged, the detail query without the temporary
                    // payment is used.
                    if (clickTable.SaleID > 0)
                    {
                        //获取Sale master withoutTempPayment
                        if (GlobalVar.SysParainfo.TableTempPayment == Constants.CMD_TRUE &&
                            clickTable.temppaymentflag == 1)
                        {
                            details = TableService.GetDetailInfoWithOutTempPayment(clickTable.SaleID);
                        }
                        else//获取Sale master
                        {
                            details = TableService.GetDetailInfo(clickTable.SaleID);
                        }
                    }

                    // Selection is exclusive: the previous table's flag is cleared before the new
                    // one is set.
                    if (this.selectedTable != null)
                    {                       
                        this.selectedTable.IsSelected = false;
                    }
                    clickTable.IsSelected = true;                          
                    this.selectedTable = clickTable;

                    this.CurrentTable = this.selectedTable;
                    this.Tips = "";
                    isshowchange = Visibility.Collapsed;

                    // Totals start from zero plus the table's service amount, so a table without
                    // details shows only its service amount.
                    this.TotalNum = 0;
                    this.TotalOrgAmt = 0;
                    this.TotalDiscountAmt = 0;
                    this.TotalServiceAmt = this.CurrentTable.SaleServiceAmt;

                    if (details != null && details.Count > 0)
                    {
                        // Quantity counts only rows not marked deleted, while the original amount
                        // sums all rows. The discount is what remains when the table's Amt is
                        // taken from original plus service. Example: original 100, service 10 and
                        // Amt 95 give a discount of 15.
                        TotalNum = details.Where(p => p.IsDeleted == false).Sum(p => p.Qty);
                        TotalOrgAmt = details.Sum(p => p.OrgAmt);

                        TotalDiscountAmt = TotalOrgAmt + TotalServiceAmt - Convert.ToDecimal(this.CurrentTable.Amt);
                    }

                    // isshowchange was collapsed just above, so the second condition holds here
                    // and only UnionTableNo decides which panel shows.
                    if (!string.IsNullOrWhiteSpace(clickTable.UnionTableNo) && isshowchange != Visibility.Visible)
                    {                       
                        // A table in a union shows the union panel instead of the dish list. The
                        // panel lists the names and count of every table in AllTableList that
                        // shares its UnionTableNo.
                        CBtableInfo.Visibility = Visibility.Visible;
                        CBDishMxInfo.Visibility = Visibility.Collapsed;
                        CBPageUpDown.Visibility = Visibility.Collapsed;

                        //合并桌台名称
                        List<tableInfo> unionTables = this.AllTableList.Where(p => p.UnionTableNo == clickTable.UnionTableNo).ToList();
                        string names = "";
                        foreach (tableInfo t in unionTables)
                        {
                            if (names.Length + t.UnionTableNo.Length < 368)
                            {
                                names = names + "" + t.Name + "";
                            }
                            else
                            {
                                names = names + "" + t.Name + "";
                            }
                        }
                        PstText.Text = names;
                        PstTextCount.Text = "数量：" + unionTables.Count().ToString() + "张桌台";
                    }
                    else
                    {
                        // A table outside any union shows its dish list, and the union panel is
                        // hidden.
                        this.RefreshDishList();

                        CBtableInfo.Visibility = Visibility.Collapsed;
                    } 

                    //会员信息清空
                    showMemberInfo = "";
                                       
                    // The member label was cleared just above. It is filled only when the table
                    // has a member and the lookup finds a card, as card number, a dash, then card
                    // name.
                    if (clickTable.MemberID > 0)
                    {
                        var card = DbService.GetMemberInfo(GlobalData.StoreID, clickTable.MemberID);
                        if (card != null)
                        {
                            showMemberInfo = card.CardNo + " - " + card.CardName;
                        }
                    }
            }

        }
    }
}
