/*
 * A WPF window for managing take-away orders, with two panels: one for settling pending orders and
 * one for querying orders by status. Both panels load order rows for the chosen staff filter
 * through DbService into observable lists. They show those rows a page at a time, with the page
 * size taken from the screen work area. Selecting a row in either grid loads that order's detail
 * lines, master record and payment lines into shared properties, which the reprint button reads
 * later. Settling or cancelling an order writes its new status and reloads the settle list;
 * ToGoMgmtType, set by ShowPanel, decides which list, grid and page size the paging and filter
 * handlers use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Data;
using ZalroDex.Entity;
using System.Collections.ObjectModel;
using ZalroDex.Service;
using ZalroDex.Controls;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// ToGoMgmt.xaml 的交互逻辑
    /// </summary>
    public partial class ToGoMgmt :NewWindow
    {
        
        //功能模块类型 外卖结算，外卖查询
        EnumToGoMgmtType ToGoMgmtType;

        /// <summary>
        /// Rows per settle page, derived from the usable screen height with a 35-pixel row height.
        /// For a 1040-pixel work area, (1040 - 180) / 35 = 24.57, Convert.ToInt32 rounds this to
        /// 25, and subtracting 1 gives 24.
        /// </summary>
        private int Num = Convert.ToInt32((SystemParameters.WorkArea.Height - 180d) / 35d) - 1;
        /// <summary>
        /// Rows per query page, computed the same way but reserving 220 pixels. A 1040-pixel work
        /// area gives 820 / 35 = 23.43, which rounds to 23, so the page size is 22.
        /// </summary>
        private int QueryNum = Convert.ToInt32((SystemParameters.WorkArea.Height - 220d) / 35d) - 1;

        /// <summary>
        /// Payment lines of the order last selected in either grid; btnRePrint_Click passes this
        /// list to the receipt printer.
        /// </summary>
        public List<salePayWayInfo> salePayWayList;
        /// <summary>
        /// Status choices for the status column of the settle grid, filled from BaseService in
        /// Window_Loaded.
        /// </summary>
        public ObservableCollection<datagridStatusInfo> ToGoStatusList;

        public ToGoMgmt()
        {
            InitializeComponent();
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The collections are created here, before any data call, because DbService fills the
            // instances passed to it and the paging code reads their counts.
            ToGoMasterList = new ObservableCollection<togoflowInfo>();
            ToGoUserList = new ObservableCollection<Sysparms>();
            SettleDetailList = new ObservableCollection<saleDetailInfo>();
            salePayWayList = new List<salePayWayInfo>();
            ToGoQueryMasterList = new ObservableCollection<togoflowInfo>();
            // Fills ToGoUserList in place.
            DbService.GetToGoUserList(GlobalInfo.SID, ToGoUserList);
            // Reprint is hidden at start because the window opens on the settle panel; Top_Click
            // shows it only for the query panel.
            btnRePrint.Visibility = Visibility.Hidden;
            ToGoStatusList = new ObservableCollection<datagridStatusInfo>();
            // The empty collection built on the line above is replaced by the one BaseService
            // returns, and that returned instance is what the combo column binds to.
            ToGoStatusList = BaseService.GetToGoStatus();
            DataGridComboBoxColumnStatus.ItemsSource = ToGoStatusList;
            // Sizes the settle grid from the window's current height, leaving 223 pixels for the
            // rest of the layout.
            DataGridSettleMaster.Height = this.ActualHeight - 223d;
            //可改LOGO开始
            if (OEMService.OEMID > 0 && !string.IsNullOrWhiteSpace(OEMService.MainLogoPic))
            {
                // Only runs when an OEM id is set and a logo path is given; otherwise the logo
                // from the XAML is kept.
                Uri uri = new Uri(OEMService.MainLogoPic, UriKind.RelativeOrAbsolute);
                BitmapImage bitmap = new BitmapImage(uri);

                logImage.Source = bitmap;
            }
            //可改LOGO结束
            ShowPanel("Settle");
        }

        private void Top_Click(object sender, RoutedEventArgs e)
        {
            // The top buttons share this handler. The clicked button's Name is used both as the
            // panel key and, with "Panel" appended, as the name of the grid to show.
            Button button = e.OriginalSource as Button;
            if (button != null)
            {
                string name = button.Name;
                // The reprint button works only on the query panel, so it is shown for "Query" and
                // hidden for every other panel name.
                if (name.Equals("Query"))
                {
                    btnRePrint.Visibility = Visibility.Visible;
                }
                else
                {
                    btnRePrint.Visibility = Visibility.Hidden;
                }
                ShowPanel(name);
            }
        }
     



        /// <summary>
        /// 显示结算或查询面板
        /// </summary>
        private void ShowPanel(string name)
        {
            string mgmttype = name;
            switch (mgmttype)
            {
                // Only "Settle" and "Query" change the mode. Any other name leaves ToGoMgmtType as
                // it was, but the panel named name + "Panel" is still looked up and shown.
                case "Settle": ToGoMgmtType = EnumToGoMgmtType.Settle; break;
                case "Query": ToGoMgmtType = EnumToGoMgmtType.Query; break;
                default:
                    break;
            }
            // Hides every grid tagged "PanelGrid" first, so that only the requested panel is
            // visible afterwards.
            List<Grid> Grids =  VisualHelperTreeExtension.GetChildsByBlueName<Grid>(main, "PanelGrid");
            foreach (Grid g in Grids)
            {
                g.Visibility = Visibility.Hidden;
            }
            string panelname = name + "Panel";
            Grid controlsGrid = VisualHelperTreeExtension.GetChildByName<Grid>(main, panelname);
            controlsGrid.Visibility = Visibility.Visible;

            // Select-all and unselect-all apply only to the settle list. They are hidden here and
            // shown again only in the Settle case.
            btnSelectAll.Visibility = Visibility.Hidden;
            btnUnSelectAll.Visibility = Visibility.Hidden;
            switch (ToGoMgmtType)
            {
                case EnumToGoMgmtType.Settle:
                    LoadSettleData();
                    btnSelectAll.Visibility = Visibility.Visible;
                    btnUnSelectAll.Visibility = Visibility.Visible;
                    break;
                case EnumToGoMgmtType.Query:
                    LoadQueryData();
                    break;
            }
        }

        /// <summary>
        /// 快捷键 退出
        /// </summary>
        public void ShortCutReturn()
        {
            // When the main window is online, an upload run is started before closing. Any
            // exception from it is swallowed so that the window still closes.
            if (GlobalInfo.main.IsOnLine)
            {
                try
                {
                    GlobalInfo.main.RunUpLoadBWorker();
                }
                catch
                {

                }
            }
            this.Close();
        }

        /// <summary>
        /// The current page number, kept as a string for binding. btnUp_Click and btnNext_Click
        /// read it back with int.Parse.
        /// </summary>
        private string _currentPage;
        public virtual string currentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;
                NotifyPropertyChanged("currentPage");
            }
        }

        /// <summary>
        /// The total page count as a string, set by ShowDataMasterPage and parsed by btnNext_Click
        /// to stop at the last page.
        /// </summary>
        private string _totalPage;
        public virtual string totalPage
        {
            get { return _totalPage; }
            set
            {
                _totalPage = value;
                NotifyPropertyChanged("totalPage");
            }
        }

        /// <summary>
        /// 分页显示数据
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pageIndex"></param>
        private void ShowDataMasterPage(int pageSize, int pageIndex)
        {
            int count = 0;

            // The mode picks which list is counted and which grid is filled, so ToGoMgmtType must
            // already be set before this runs.
            switch (ToGoMgmtType)
            {
                case EnumToGoMgmtType.Settle:
                    count = ToGoMasterList.Count;
                    break;
                case EnumToGoMgmtType.Query:
                    count = ToGoQueryMasterList.Count;
                    break;
            }
            int pagecount = 0;
            //考虑空订单问题
            if (count % pageSize == 0)
            {
                pagecount = count / pageSize;
            }
            else
            {
                pagecount = count / pageSize + 1;
            }

            switch (ToGoMgmtType)
            {
                case EnumToGoMgmtType.Settle:
                    // pageIndex is 1-based. For page 2 of 24, Take(48).Skip(24) gives rows 24 to
                    // 47. The grid gets a LINQ query over the list, not a copy, and the query is
                    // evaluated when the grid reads it.
                    DataGridSettleMaster.ItemsSource = ToGoMasterList.Take(pageSize * (pageIndex)).Skip(pageSize * (pageIndex - 1));
                    break;
                case EnumToGoMgmtType.Query:
                    DataGridQueryMaster.ItemsSource = ToGoQueryMasterList.Take(pageSize * (pageIndex)).Skip(pageSize * (pageIndex - 1));
                    break;
            }

            totalPage = pagecount.ToString();
            currentPage = pageIndex.ToString();
        }
        /// <summary>
        /// 上一页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            // Page 1 is the lower limit, so pressing this on the first page does nothing.
            int pageIndex = int.Parse(currentPage);
            if (pageIndex > 1)
            {
                // The page size must match the one the current panel loaded with: Num for settle
                // and QueryNum for query.
                int pageSize = Num;
                if (ToGoMgmtType == EnumToGoMgmtType.Query)
                {
                    pageSize = QueryNum;
                }
                ShowDataMasterPage(pageSize, pageIndex - 1);
            }
        }
        /// <summary>
        /// 下一页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            int pageIndex = int.Parse(currentPage);
            // Stops at totalPage. When the list is empty, totalPage is "0" and currentPage is "1",
            // so the page never moves forward.
            if (pageIndex < int.Parse(totalPage))
            {
                int pageSize = Num;
                if (ToGoMgmtType == EnumToGoMgmtType.Query)
                {
                    pageSize = QueryNum;
                }
                ShowDataMasterPage(pageSize, pageIndex + 1);
            }
        }

        #region 结算列表
        /// <summary>
        /// The staff filter, held as the text of the highlighted user button. Constants.USER_ALL
        /// and an empty string both load orders for every user.
        /// </summary>
        string selectID = Constants.USER_ALL;
        private void UserSelect_Click(object sender, RoutedEventArgs e)
        {
            Button button = e.OriginalSource as Button;

         
            if (button != null)
            {
                // Clicking the highlighted button again clears its highlight and empties selectID.
                // Because an empty id is passed to the query as-is, this loads the same rows as
                // the all-users choice.
                if (button.Content.ToString() == selectID)//判断是否是重复选择
                {
                    button.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Constants.COLOR_UNSELECT));
                    selectID = "";
                   
                    
                  
                }
                else
                {
                    // Resets all ten user buttons before highlighting the clicked one, so that
                    // only one user button is shown as selected.
                    btnUser0.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Constants.COLOR_UNSELECT));
                    btnUser1.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Constants.COLOR_UNSELECT));
                    btnUser2.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Constants.COLOR_UNSELECT));
                    btnUser3.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Constants.COLOR_UNSELECT));
                    btnUser4.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Constants.COLOR_UNSELECT));
                    btnUser5.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Constants.COLOR_UNSELECT));
                    btnUser6.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Constants.COLOR_UNSELECT));
                    btnUser7.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Constants.COLOR_UNSELECT));
                    btnUser8.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Constants.COLOR_UNSELECT));
                    btnUser9.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Constants.COLOR_UNSELECT));
                    button.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Constants.COLOR_REUSESELECT));
                    selectID = button.Content.ToString();
                    
                }
                // Reloads whichever panel is active with the new filter, starting again from page
                // 1.
                switch (ToGoMgmtType)
                {
                    case EnumToGoMgmtType.Settle:
                        LoadSettleData();
                        break;
                    case EnumToGoMgmtType.Query:
                        LoadQueryData();
                        break;
                }
            }
            
        }
        #endregion
        /// <summary>
        /// 结算批量装载数据
        /// </summary>
        private void LoadSettleData()
        {
            // Maps the all-users marker to an empty id before querying.
            string userID = selectID;
            if (userID == Constants.USER_ALL)
            {
                userID = "";
            }

            // The status argument 1 loads the orders that the settle actions treat as pending,
            // since they act only on Status == 1.
            DbService.GetToGoMaster(GlobalInfo.SID, userID, 1, ToGoMasterList);
            ShowDataMasterPage(Num, 1);
            // Selecting the first row fires settleList_SelectionChanged, which loads that row's
            // details. When there are no rows, the detail list is cleared instead so that it does
            // not show an order that is no longer listed.
            if (DataGridSettleMaster.Items.Count > 0)
            {
                DataGridSettleMaster.SelectedIndex = 0;
            }
            else
            {
                this.SettleDetailList.Clear();
            }
        }


        /// <summary>
        /// The status filter for the query panel. It starts at 0 and is replaced by the Tag of the
        /// status button clicked in datagridStatus_Click.
        /// </summary>
        int queryStatus = 0;

        private void LoadQueryData()
        {
            string userID = selectID;
            if (userID == Constants.USER_ALL)
            {
                userID = "";
            }
            // The query panel shows page 1 with its own smaller page size. Unlike the settle
            // panel, it does not select a row automatically.
            DbService.GetToGoMaster(GlobalInfo.SID, userID, queryStatus, ToGoQueryMasterList);
            ShowDataMasterPage(QueryNum, 1);
        }

        #region 列表选择事件
        private void settleList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DataGridSettleMaster.SelectedItem != null)
            {
                try
                {
                    var master = DataGridSettleMaster.SelectedItem as togoflowInfo;
                    if (master != null)
                    {
                        // Fills the shared SettleDetailList in place and replaces SettleMasterInfo
                        // and salePayWayList. Any failure is ignored and leaves whatever had been
                        // loaded up to that point.
                        DbService.GetSaleDetailInfo(GlobalInfo.SID, master.MasterID, SettleDetailList);
                        SettleMasterInfo = DbService.GetSaleMasterInfo(GlobalInfo.SID, master.MasterID);
                        salePayWayList = DbService.GetSalePayWayInfo(master.MasterID);
                    }
                }
                catch
                {

                }
            }
        }
        private void queryMasterList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DataGridQueryMaster.SelectedItem != null)
            {
                try
                {
                    var master = DataGridQueryMaster.SelectedItem as togoflowInfo;
                    if (master != null)
                    {
                        // Writes into the same detail list, master record and payment list as the
                        // settle grid. Whichever grid was selected last decides what reprint uses.
                        DbService.GetSaleDetailInfo(GlobalInfo.SID, master.MasterID, SettleDetailList);
                        SettleMasterInfo = DbService.GetSaleMasterInfo(GlobalInfo.SID, master.MasterID);
                        salePayWayList = DbService.GetSalePayWayInfo(master.MasterID);
                    }
                }
                catch
                {

                }
            }
        }
        #endregion

        private ObservableCollection<Sysparms> _toGoUserList;
        public ObservableCollection<Sysparms> ToGoUserList
        {
            get { return _toGoUserList; }
            set
            {
                _toGoUserList = value;
                NotifyPropertyChanged("ToGoUserList");
            }
        }
        //当前显示的spmaster
        private ObservableCollection<togoflowInfo> _toGoMasterList;
        /// <summary>
        /// The rows of the settle panel. The batch-settle and select-all handlers work on the whole
        /// list, not only on the page shown.
        /// </summary>
        public ObservableCollection<togoflowInfo> ToGoMasterList
        {
            get { return _toGoMasterList; }
            set
            {
                _toGoMasterList = value;
                NotifyPropertyChanged("ToGoMasterList");
            }
        }
        //查询spmaster
        private ObservableCollection<togoflowInfo> _toGoQueryMasterList;
        public ObservableCollection<togoflowInfo> ToGoQueryMasterList
        {
            get { return _toGoQueryMasterList; }
            set
            {
                _toGoQueryMasterList = value;
                NotifyPropertyChanged("ToGoQueryMasterList");
            }
        }

        /// <summary>
        /// The detail lines of the selected order, shared by both panels and filled in place by
        /// DbService.
        /// </summary>
        public ObservableCollection<saleDetailInfo> SettleDetailList { get; set; }

        /// <summary>
        /// Starts as an empty record so that bindings and reprint have an object before any row is
        /// selected.
        /// </summary>
        private saleMasterInfo _settleMasterInfo = new saleMasterInfo();
        public saleMasterInfo SettleMasterInfo
        {
            get { return _settleMasterInfo; }
            set
            {
                _settleMasterInfo = value;
                NotifyPropertyChanged("SettleMasterInfo");
            }
        }

        //外卖批量结算
        private void btnFastSettle_Click(object sender, RoutedEventArgs e)
        {
            // When the current user lacks the right, a warning is shown and another user may
            // authorise. A null result from UserAuth cancels the action.
            bool hasPermission = BaseService.CheckPermission(EnumPermission.ToGoSettle);
            if (!hasPermission)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.ToGoSettle) == null)
                {
                    return;
                }
            }
            // Only rows that are both pending (Status 1) and checked are settled. The filter runs
            // over the whole list, so checked rows on other pages are included.
            var tgs = ToGoMasterList.ToList().FindAll(c => c.Status == 1 && c.IsSelected);

            if (tgs.Count <= 0)
            {
                CMessageBox.Show(Constants.NoToGoNeedSettle);
                return;
            }
            else
            {
                string message = string.Format(Constants.TogoSettleConfirm);
                CMessageBoxResult result = CMessageBox.Show(message, Constants.SYSTEM_NAME, CMessageBoxButton.YesNO);
                if (result == CMessageBoxResult.No)
                {
                    return;
                }
                // For each order, one cash payment line for its full RRAmt is inserted, the status
                // is set to 2 (settled), and the flow and pay time are written. The list is
                // reloaded only after the whole loop.
                foreach (var t in tgs)
                {
                    if (t.Status == 1)
                    {
                        AddPayInfo(t.MasterID, t.RRAmt, Constants.PAY_CASH);
                        t.Status = 2;
                        DbService.UpdateToGoFlow(t);
                        DbService.UpdatePayTime(t.MasterID);
                    }
                }
                CMessageBox.Show(Constants.OperSuccess);
                LoadSettleData();
            }

        }



        /// <summary>
        /// 作废外卖
        /// </summary>
        /// <param name="toGoMasterID"></param>
        private void ToGoDelete(long toGoMasterID)
        {
            // Loads the order's master record into the main window's SaleMaster, then copies each
            // detail line there as a bill item. Lines with SuitGroupID 0 are added as single items
            // and all others as suit items.
            DbService.GetSaleMasterInfo(GlobalInfo.SID, toGoMasterID, GlobalInfo.main.SaleMaster);
            ObservableCollection<saleDetailInfo> sdL = new ObservableCollection<saleDetailInfo>();
            DbService.GetSaleDetailInfo(GlobalInfo.SID, toGoMasterID, sdL);
            foreach (saleDetailInfo sdi in sdL)
            {
                billItemInfo bii = new billItemInfo(sdi);
                if (bii.SuitGroupID == 0)
                {
                    GlobalInfo.main.AddBillItems(bii, 0 );
                }
                else
                {
                    GlobalInfo.main.AddSuitBillItem(bii);
                }
            }
        }



        /// <summary>
        /// 添加支付类型
        /// </summary>
        /// <param name="masterID"></param>
        /// <param name="payamt"></param>
        /// <param name="paycode"></param>
        private void AddPayInfo(long masterID, decimal payAmt, string payCode)
        {
            // Writes one payment line at a rate of 1, with the received amount equal to the paid
            // amount and no change, voucher or face value.
            decimal rate = 1;
            paywayInfo tmpPayWayInfo = DbService.GetPayWay(payCode);
            salePayWayInfo payway = new salePayWayInfo() { PayID = tmpPayWayInfo.ID, PayName = tmpPayWayInfo.Name, PayAmt = payAmt, Rate = rate, RRAmt = payAmt, ChangeAmt = decimal.Zero, Voucher ="", Face = decimal.Zero, MasterID = masterID };
            List<salePayWayInfo> paywayList = new List<salePayWayInfo>();
            paywayList.Add(payway);
            DbService.InsertSalePaWayInfo(paywayList);
        }


        /// <summary>
        /// 取消单个外卖订单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToGo_Delete(object sender, RoutedEventArgs e)
        {
            // Uses the same permission flow as batch settle, but with the return permission.
            bool hasPermission = BaseService.CheckPermission(EnumPermission.ToGoReturn);
            if (!hasPermission)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.ToGoReturn) == null)
                {
                    return;
                }
            }
            // Acts on the row selected in the settle grid. When no row is selected, the user is
            // told to select one first and nothing else happens.
            togoflowInfo tgf = DataGridSettleMaster.SelectedItem as togoflowInfo;
            if (tgf == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);

            }
            else
            {
                GlobalInfo.RemarkWin = new Remark(EnumRemarkType.ToGoReturn);
                bool? dialogResult = GlobalInfo.RemarkWin.ShowDialog();
                if (dialogResult == true)
                {
                    // The remark dialog must return true before anything is written. The order
                    // then gets status 3, and ToGoReturnReason is appended to its existing remark.
                    tgf.Status = 3;
                    tgf.Remark = tgf.Remark + ToGoReturnReason;
                    DbService.UpdateToGoFlow(tgf);
                    //合并状态 0没合并 1是合并 2是拆分
                    DbService.UpdateStatus(tgf.MasterID, 0);
                    CMessageBox.Show(Constants.OperSuccess);
                    LoadSettleData();
                }
            }
        }
        /// <summary>
        /// Text appended to an order's remark when it is cancelled. It is empty until assigned, so
        /// the remark stays unchanged unless some value has been set.
        /// </summary>
        public string ToGoReturnReason = "";
        /// <summary>
        /// 结算单个外卖订单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToGo_Settle(object sender, RoutedEventArgs e)
        {
            bool hasPermission = BaseService.CheckPermission(EnumPermission.ToGoSettle);
            if (!hasPermission)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.ToGoSettle) == null)
                {
                    return;
                }
            }
            // Settles the one order selected in the settle grid through the full payment dialog
            // instead of cash only.
            togoflowInfo tgf = DataGridSettleMaster.SelectedItem as togoflowInfo;
            if (tgf == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);

            }
            else
            {
                //每次进入结算前，先将IsPayFormOpen=true；
                //保证整个妆修支付模块对应的内存中的细单均不操作到子集细单
                GlobalInfo.main.SaleMaster.ID = tgf.MasterID;
                // The main window's SaleMaster id and total must be set before the payment dialog
                // opens, because the dialog is given nothing else about the order.
                GlobalInfo.main.TotalAmount = tgf.RRAmt;
                GlobalInfo.payment = new Payment(EnumPaymentType.JustPayWay);
                // Stays true only while the payment dialog is open and is reset to false after it
                // closes, whether the payment succeeded or was cancelled.
                BaseService.IsPayFormOpen = true;
                bool? result = GlobalInfo.payment.ShowDialog();
                if (result == true)
                {
                    // Cash is the order amount minus any discount left on SaleMaster. For example,
                    // RRAmt 100 with DecAmt 5 gives 95, and with no DecAmt the cash is the full
                    // 100.
                    decimal cash = decimal.Zero;
                    if (GlobalInfo.main.SaleMaster.DecAmt == null)
                    {
                        cash = tgf.RRAmt;
                    }
                    else
                    {
                        cash = tgf.RRAmt - GlobalInfo.main.SaleMaster.DecAmt.Value;
                    }
                    tgf.Status = 2;//2 为结算
                    DbService.UpdateToGoFlow(tgf);
                    DbService.UpdatePayMoneyInfo(tgf.MasterID, GlobalInfo.main.SaleMaster.DecAmt.GetValueOrDefault(), cash);
                    // Clears the member chosen during payment so that it does not carry over to
                    // the next sale in the main window.
                    GlobalInfo.main.memberInfo = null;
                    CMessageBox.Show(Constants.OperSuccess);
                    LoadSettleData();
                }
              
                BaseService.IsPayFormOpen = false;
            }
        }

        private void datagridStatus_Click(object sender, RoutedEventArgs e)
        {
            Button button = e.OriginalSource as Button;
            if (button != null)
            {
                string btnName = button.Name;
                // Each status button carries its status number in Tag. The Tag is parsed with
                // int.Parse, so it must hold an integer.
                string status = button.Tag.ToString();
                // Resets every button tagged "datagridStatus", then highlights the clicked one by
                // looking it up by name, so that only one status shows as selected.
                List<Button> Buttons = VisualHelperTreeExtension.GetChildsByBlueName<Button>(statusgrid, "datagridStatus");
                foreach (Button b in Buttons)
                {
                    b.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Constants.COLOR_UNSELECT));
                }
                string buttonName = btnName;
                Button settleDataBtn = VisualHelperTreeExtension.GetChildByName<Button>(statusgrid, buttonName);
                settleDataBtn.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Constants.COLOR_REUSESELECT));
                queryStatus = int.Parse(status);//每条数据本身就有一个Status值
                LoadQueryData();
            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            // Checks only pending rows (Status 1), across the whole list. The grid's own row
            // selection is also set to all rows.
            foreach (var tg in ToGoMasterList)
            {
                if (tg.Status == 1)
                {
                    tg.IsSelected = true;
                }
            }
            DataGridSettleMaster.SelectAll();
        }
        private void btnUnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            // Flips the checks: a checked row becomes unchecked, and an unchecked pending row
            // becomes checked. The grid's row selection is then cleared.
            foreach (var tg in ToGoMasterList)
            {
                if (tg.IsSelected)
                {
                    tg.IsSelected = false;
                }
                else if (tg.Status == 1)
                {
                    tg.IsSelected = true;
                }
            }
            DataGridSettleMaster.UnselectAll();
        }

        /// <summary>
        /// Same check logic as btnSelectAll_Click, but leaves the grid's row selection alone.
        /// </summary>
        private void btnSelectAllX_Click(object sender, RoutedEventArgs e)
        {
            foreach (var tg in ToGoMasterList)
            {
                if (tg.Status == 1)
                {
                    tg.IsSelected = true;
                }
            }
        }
        /// <summary>
        /// Same flip as btnUnSelectAll_Click, but leaves the grid's row selection alone.
        /// </summary>
        private void btnUnSelectAllX_Click(object sender, RoutedEventArgs e)
        {
            foreach (var tg in ToGoMasterList)
            {
                if (tg.IsSelected)
                {
                    tg.IsSelected = false;
                }
                else if (tg.Status == 1)
                {
                    tg.IsSelected = true;
                }
            }
        }


        /// <summary>
        /// 重印小票
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRePrint_Click(object sender, RoutedEventArgs e)
        {

            // Reprints the order last loaded into SettleMasterInfo, which may come from either
            // grid. The lookup uses the first flow row returned for that id.
            List<togoflowInfo> tl = DbService.GetSaleToGoFlowInfo(this.SettleMasterInfo.ID);
            if (tl != null && tl.Count > 0)
            {
                // Only settled orders (status 2) are reprinted. For any other status, a message
                // says that the new-order print already covered each item.
                if (tl[0].Status == 2)
                {
                    this.SettleMasterInfo.PrintReceiptType = 1;
                    // Adds the delivery details to the receipt: the trimmed address, name and
                    // mobile number.
                    this.SettleMasterInfo.ToGoInfo = " 预留 " + tl[0].Address.Trim() + "  " + tl[0].Name + "  " + tl[0].Mobile;
                    List<saleDetailInfo> sdilist = new List<saleDetailInfo>();
                    sdilist = SettleDetailList.ToList<saleDetailInfo>();
                    // Prints from the detail lines and payment lines loaded when the row was
                    // selected, not from a fresh query.
                    LptControl.PrintPaymentInfoPushDrawerByOldMode(this.SettleMasterInfo, sdilist, salePayWayList,true, false, true, false, false);

                }
                else
                {
                    CMessageBox.Show("新订单的打印已经包含了每一个品项的制作打印,无需再次打印！");
                    return;
                }

            }

        }


    }
}
