/*
 * Queries sale bills from the server for a date range of at most three days, shows them a page at
 * a time, and lists the details and pay lines of the selected bill. A search fills one master list
 * and three flat lists of details, memos and pay lines. Selecting a bill filters the flat lists by
 * its ID into the lists the lower grids bind to. A whole-bill return first reverses each pay line
 * through PayWayRefund, then saves a negated copy of the bill through the Build methods in a fixed
 * order. Reopening a table bill reverses its payments and inserts a copy as an open bill on the
 * same table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.ObjectModel;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Online;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// ServerSaleQuery.xaml 的交互逻辑
    /// </summary>
    public partial class ServerSaleQuery : NewWindow
    {
        /// <summary>
        /// Holds the search criteria the window binds to. Window_Loaded fills in the store IDs and
        /// the default report time range, and SearchSale passes its dates and Note fields to the
        /// server query.
        /// </summary>
        private queryInfo m_queryinfo;
        public queryInfo queryinfo
        {
            get { return m_queryinfo; }
            set
            {
                m_queryinfo = value;
                NotifyPropertyChanged("queryinfo");
            }
        }

        /// <summary>
        /// Operators loaded once on load, used as the lookup source of the operator column.
        /// </summary>
        private ObservableCollection<userInfo> UserList { get; set; }
        public List<specInfo> SpecInfoList { get; set; }

        /// <summary>
        /// Holds every bill the last search returned. The master grid only shows the page slice
        /// that ShowPage builds, while the header totals are summed over the whole list.
        /// </summary>
        private ObservableCollection<saleMasterInfo> m_SaleMasterList;
        public ObservableCollection<saleMasterInfo> SaleMasterList
        {
            get { return m_SaleMasterList; }
            set
            {
                m_SaleMasterList = value;
                NotifyPropertyChanged("SaleMasterList");
            }
        }

        /// <summary>
        /// Detail lines of the selected bill only. Each selection rebuilds it as a new collection,
        /// and reprint, whole-bill return, part return and reopening all read this list rather than
        /// the full one.
        /// </summary>
        private ObservableCollection<saleDetailInfo> m_SaleDetailList;
        public ObservableCollection<saleDetailInfo> SaleDetailList
        {
            get { return m_SaleDetailList; }
            set
            {
                m_SaleDetailList = value;
                NotifyPropertyChanged("SaleDetailList");
            }
        }

        /// <summary>
        /// Pay lines of the selected bill. PayWayRefund reverses exactly these lines, and the
        /// pre-checks in the return and reopen handlers walk the same list.
        /// </summary>
        private ObservableCollection<salePayWayInfo> m_SalePayWayList;
        public ObservableCollection<salePayWayInfo> SalePayWayList
        {
            get { return m_SalePayWayList; }
            set
            {
                m_SalePayWayList = value;
                NotifyPropertyChanged("SalePayWayList");
            }
        }

        /// <summary>
        /// The three All lists hold the memos, details and pay lines of every bill in the search as
        /// flat lists. SearchSale refills them, and selection filters them by MasterID.
        /// </summary>
        private ObservableCollection<saleMemoInfo> m_AllSaleMemoList;
        public ObservableCollection<saleMemoInfo> AllSaleMemoList
        {
            get { return m_AllSaleMemoList; }
            set
            {
                m_AllSaleMemoList = value;
                NotifyPropertyChanged("AllSaleMemoList");
            }
        }

        private ObservableCollection<saleDetailInfo> m_AllSaleDetailList;
        public ObservableCollection<saleDetailInfo> AllSaleDetailList
        {
            get { return m_AllSaleDetailList; }
            set
            {
                m_AllSaleDetailList = value;
                NotifyPropertyChanged("AllSaleDetailList");
            }
        }

        private ObservableCollection<salePayWayInfo> m_AllSalePayWayList;
        public ObservableCollection<salePayWayInfo> AllSalePayWayList
        {
            get { return m_AllSalePayWayList; }
            set
            {
                m_AllSalePayWayList = value;
                NotifyPropertyChanged("AllSalePayWayList");
            }
        }

        /// <summary>
        /// Page numbers are kept as strings for display. ShowPage writes both, and the paging
        /// buttons parse them back with int.Parse.
        /// </summary>
        private string m_currentPage;
        public virtual string currentPage
        {
            get { return m_currentPage; }

            set
            {
                m_currentPage = value;
                NotifyPropertyChanged("currentPage");
            }
        }
        private string m_totalPage;
        public virtual string totalPage
        {
            get { return m_totalPage; }

            set
            {
                m_totalPage = value;
                NotifyPropertyChanged("totalPage");
            }
        }
        
        /// <summary>
        /// Bound select-all flag. Selecting a bill resets it to true, together with every detail's
        /// IsSelected.
        /// </summary>
        private bool m_selectALL = true;
        public virtual bool selectALL
        {
            get { return m_selectALL; }
            set
            {
                m_selectALL = value;
                NotifyPropertyChanged("selectALL");
            }
        }

        /// <summary>
        /// The six header totals cover all bills of the search, not just the shown page. They are
        /// only recomputed when the server query returns a positive result, so an empty or failed
        /// search leaves the previous values.
        /// </summary>
        private decimal m_HeaderTotalRRAmt;
        public virtual decimal HeaderTotalRRAmt
        {
            get { return m_HeaderTotalRRAmt; }

            set
            {
                m_HeaderTotalRRAmt = value;
                NotifyPropertyChanged("HeaderTotalRRAmt");
            }
        }
        private decimal m_HeaderTotalAmt;
        public virtual decimal HeaderTotalAmt
        {
            get { return m_HeaderTotalAmt; }

            set
            {
                m_HeaderTotalAmt = value;
                NotifyPropertyChanged("HeaderTotalAmt");
            }
        }
        private decimal m_HeaderTotalDscAmt;
        public virtual decimal HeaderTotalDscAmt
        {
            get { return m_HeaderTotalDscAmt; }

            set
            {
                m_HeaderTotalDscAmt = value;
                NotifyPropertyChanged("HeaderTotalDscAmt");
            }
        }
        private decimal m_HeaderTotalPresentAmt;
        public virtual decimal HeaderTotalPresentAmt
        {
            get { return m_HeaderTotalPresentAmt; }

            set
            {
                m_HeaderTotalPresentAmt = value;
                NotifyPropertyChanged("HeaderTotalPresentAmt");
            }
        }
        private decimal m_HeaderTotalDecAmt;
        public virtual decimal HeaderTotalDecAmt
        {
            get { return m_HeaderTotalDecAmt; }

            set
            {
                m_HeaderTotalDecAmt = value;
                NotifyPropertyChanged("HeaderTotalDecAmt");
            }
        }
        private decimal m_HeaderTotalOtherAmt;
        public virtual decimal HeaderTotalOtherAmt
        {
            get { return m_HeaderTotalOtherAmt; }

            set
            {
                m_HeaderTotalOtherAmt = value;
                NotifyPropertyChanged("HeaderTotalOtherAmt");
            }
        }

        /// <summary>
        /// Totals of the selected bill's details, quantity and RRAmt, recomputed on each selection.
        /// </summary>
        private decimal m_DetailTotalQty;
        public virtual decimal DetailTotalQty
        {
            get { return m_DetailTotalQty; }

            set
            {
                m_DetailTotalQty = value;
                NotifyPropertyChanged("DetailTotalQty");
            }
        }
        private decimal m_DetailTotalAmt;
        public virtual decimal DetailTotalAmt
        {
            get { return m_DetailTotalAmt; }

            set
            {
                m_DetailTotalAmt = value;
                NotifyPropertyChanged("DetailTotalAmt");
            }
        }

        private ObservableCollection<datagridStatusInfo> MasterStatusList;
        /// <summary>
        /// The refund targets are created once on load and reused for every whole-bill return in
        /// this window. The Build methods overwrite their fields and refill the lists, so any
        /// master field they do not set keeps its value from an earlier return.
        /// </summary>
        private saleMasterInfo RefundSaleMaster;
        private List<saleDetailInfo> RefundSaleDetailList;
        private List<saleMemoInfo> RefundSaleMemoList;
        private List<salePayWayInfo> RefundSalePayWayList;
        // Pay lines PayWayRefund has already handled, so a retry after a failure does not reverse them again.
        private readonly HashSet<salePayWayInfo> RefundedPayLines = new HashSet<salePayWayInfo>();

        /// <summary>
        /// Rows that fit the work area. Convert.ToInt32 rounds to the nearest integer, so a
        /// 1000-pixel work area gives (1000 - 165) / 35 = 23.86, rounded to 24, minus 1 = 23 rows
        /// per page.
        /// </summary>
        int rowsPerPage = Convert.ToInt32((System.Windows.SystemParameters.WorkArea.Height - 165) / 35) - 1;

        public ServerSaleQuery()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            masterHeaderTableNo.Visibility = Visibility.Collapsed;
            masterHeaderTableName.Visibility = Visibility.Collapsed;
            // Every list is created before SearchSale runs, because SearchSale clears the master
            // and All lists and selection reads the rest.
            SaleMasterList = new ObservableCollection<saleMasterInfo>();
            SaleDetailList = new ObservableCollection<saleDetailInfo>();
            SalePayWayList = new ObservableCollection<salePayWayInfo>();
            AllSaleDetailList = new ObservableCollection<saleDetailInfo>();
            AllSalePayWayList = new ObservableCollection<salePayWayInfo>();
            AllSaleMemoList = new ObservableCollection<saleMemoInfo>();
            SpecInfoList = new List<specInfo>();
            queryinfo = new queryInfo();
            queryinfo.SID = Program.SID;
            queryinfo.SPID = Program.SPID;
            queryinfo.MaxDate = BaseService.GetReportEndTime();
            queryinfo.MinDate = BaseService.GetReportStartTime();
            // The window is its own binding source, so the grids and the totals bind to the
            // properties above.
            this.DataContext = this;
            UserList = new ObservableCollection<userInfo>();
            DbService.GetUserList(Program.SID, "", UserList);
            OperIDColumn.ItemsSource = UserList;
            //沽清 - 规格列表数据源
            DbService.GetSpecInfoList(Program.SPID, SpecInfoList);
            SpecIDColumn.ItemsSource = SpecInfoList;
            MasterStatusList = BaseService.GetSaleTypeList();
            MasterStatusColumn.ItemsSource = MasterStatusList;
            // The refund targets must exist before any return, since BuildSaleMasterJson writes
            // into RefundSaleMaster without creating it.
            RefundSaleMaster = new saleMasterInfo();
            RefundSaleDetailList = new List<saleDetailInfo>();
            RefundSaleMemoList = new List<saleMemoInfo>();
            RefundSalePayWayList = new List<salePayWayInfo>();
            // The first search runs on load with the default range, and CheckPermission runs after
            // it.
            SearchSale();
            CheckPermission();
            //自适应调整账单列表的高度，赋值会有上下浮动
            DataGriSaleMaster.Height = this.ActualHeight - 130 - 60;
            DataGriSaleDetail.Height = DataGriSaleMaster.Height - 110 - 20;
            DataGridSalePayway.Height = 115 + 10;
        }

        /// <summary>
        /// Unchecking reopening of table bills is hidden unless the table display mode is 1; the
        /// other buttons are not affected here.
        /// </summary>
        private void CheckPermission()
        {
            if (BaseService.GetShowTableMode(Program.SID) != ((int)ShowTableMode.Sqlite).ToString())
            {
                BtnRefund.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Runs the server query for the current criteria and refills the master and All lists. It
        /// then shows page 1, selects the first bill and recomputes the header totals.
        /// </summary>
        private void SearchSale()
        {
            #region 限制时间
            // When the main window reports offline, this window closes and the local query window
            // opens as a modal dialog in its place.
            if (!Program.main.IsOnLine)
            {
                CMessageBox.Show("服务器已经断开，系统自动切换到本地账单查询模式");
                Close();
                Program.SaleQuery = new SaleQuery();//本地查询
                Program.SaleQuery.ShowDialog();
            }
            DateTime maxDate = Convert.ToDateTime(queryinfo.MaxDate);
            DateTime minDate = Convert.ToDateTime(queryinfo.MinDate);
            // TimeSpan.Days counts only whole days, so a span of 3 days 23 hours passes as 3 while
            // 4 days is refused. On refusal the lists are left untouched.
            if ((maxDate - minDate).Days > 3)
            {
                CMessageBox.Show("云账单的查询时段不能超过三天");
                return;
            }
            #endregion
            int result = 0;
            // The lists are cleared in place, not replaced, because the server call fills the
            // exact instances passed to it.
            SaleMasterList.Clear();
            AllSaleDetailList.Clear();
            AllSaleMemoList.Clear();
            AllSalePayWayList.Clear();
            result = ClientSynRequest.GetSaleMasterInfo(queryinfo.MinDate, queryinfo.MaxDate, queryinfo.Note, queryinfo.Note2, "", SaleMasterList, AllSaleDetailList, AllSaleMemoList, AllSalePayWayList, 0, queryinfo.Note3);
            // A result of zero or less ends the search after clearing, leaving paging, selection
            // and header totals as they were.
            if (result <= 0)
                return;
            // Paging must run before index 0 is selected, because the grid's items are the page
            // slice that ShowPage assigns.
            ShowPage(rowsPerPage, 1);
            if (SaleMasterList.Count > 0)
                DataGriSaleMaster.SelectedIndex = 0;
            // Sum over nullable decimals skips nulls and returns 0 for an empty list, never null,
            // so .Value does not throw here.
            HeaderTotalRRAmt = SaleMasterList.Sum(c => c.RRAmt).Value;
            HeaderTotalAmt = SaleMasterList.Sum(c => c.ReportTotaAmt);
            HeaderTotalDscAmt = SaleMasterList.Sum(c => c.DscAmt).Value;
            HeaderTotalPresentAmt = SaleMasterList.Sum(c => c.PresentAmt).Value;
            HeaderTotalDecAmt = SaleMasterList.Sum(c => c.DecAmt).Value;
            HeaderTotalOtherAmt = SaleMasterList.Sum(c => c.OtherAmt).Value;
        }

        private void BtnReturn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnServerSaleQuery_Click(object sender, RoutedEventArgs e)
        {
            SearchSale();
        }

        /// <summary>
        /// Rebuilds the lower grids for the selected bill. It filters the All lists by the bill's
        /// ID, numbers the lines from 1, fills in member card numbers and reselects every detail.
        /// Any exception is swallowed.
        /// </summary>
        private void DataGriSaleMaster_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DataGriSaleMaster.SelectedItem != null)
            {
                try
                {
                    int payWaySeq = 1;
                    int detailNo = 1;
                    saleMasterInfo master = DataGriSaleMaster.SelectedItem as saleMasterInfo;
                    if (master != null)
                    {
                        // New collections are assigned rather than cleared, so the property
                        // setters notify the grids. The objects inside are the same ones the All
                        // lists hold.
                        SalePayWayList = new ObservableCollection<salePayWayInfo>(AllSalePayWayList.ToList().FindAll(c => c.MasterID == master.ID));
                        SaleDetailList = new ObservableCollection<saleDetailInfo>(AllSaleDetailList.ToList().FindAll(c => c.MasterID == master.ID));
                        // Seq is display numbering only and restarts at 1 for each selected bill,
                        // so a bill with three details gets 1, 2 and 3.
                        foreach (saleDetailInfo item in SaleDetailList)
                        {
                            item.Seq = detailNo;
                            detailNo++;
                        }
                        foreach (salePayWayInfo item in SalePayWayList)
                        {
                            // Pay lines with a member get the card number from the local member
                            // record. When no local record is found, CardNo stays as it was.
                            if (item.MemberID > 0)
                            {
                                memberInfo memberInfo = DbService.GetMemberInfo(Program.SPID, (long)item.MemberID);
                                if (memberInfo != null)
                                {
                                    item.CardNo = memberInfo.CardNo;
                                }
                            }
                            item.Seq = payWaySeq;
                            payWaySeq++;
                        }

                        DetailTotalQty = SaleDetailList.Sum(c => c.Qty);
                        DetailTotalAmt = SaleDetailList.Sum(c => c.RRAmt);
                        // Selecting a bill checks every detail, so a reprint sends all lines
                        // unless the user unchecks some.
                        selectALL = true;
                        SelectALLProduct(true);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Moves one page back. It relies on ShowPage having set currentPage, and does nothing on
        /// page 1.
        /// </summary>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            int CurrentPage = int.Parse(currentPage);
            if (CurrentPage > 1)
            {
                ShowPage(rowsPerPage, CurrentPage - 1);
            }
        }

        /// <summary>
        /// Moves one page forward while the current page is below totalPage. With no bills
        /// totalPage is "0", so nothing happens.
        /// </summary>
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            int CurrentPage = int.Parse(currentPage);
            if (CurrentPage < int.Parse(totalPage))
            {
                ShowPage(rowsPerPage, CurrentPage + 1);
            }
        }

        /// <summary>
        /// pageIndex is 1-based. Example: 50 bills at 24
        /// per page gives 3 pages, and page 2 is Take(48).Skip(24), which is bills 25 to 48. With
        /// no bills, totalpage is 0.
        /// </summary>
        void ShowPage(int pageSize, int pageIndex)
        {
            int count = SaleMasterList.Count;
            int totalpage = 0;
            // Rounds the page count up: an exact multiple gives count / pageSize, and any
            // remainder adds one page.
            if (count % pageSize == 0)
            {
                totalpage = count / pageSize;
            }
            else
            {
                totalpage = count / pageSize + 1;
            }
            // The grid gets a LINQ query over the master list rather than the collection itself,
            // so it shows only the slice for pageIndex. A page past the end yields no rows.
            DataGriSaleMaster.ItemsSource = SaleMasterList.Take(pageSize * (pageIndex)).Skip(pageSize * (pageIndex - 1));
            totalPage = totalpage.ToString();
            currentPage = pageIndex.ToString();
        }

        /// <summary>
        /// Reprints the selected bill's receipt after a permission check and a confirmation.
        /// Printing runs on its own thread, so the window stays usable.
        /// </summary>
        private void BtnReceiptRePrint_Click(object sender, RoutedEventArgs e)
        {
            // Without the permission, a warning is shown and UserAuth is asked. Only a null result
            // from it ends the handler; otherwise the action goes on.
            if (!BaseService.CheckPermission(EnumPermission.BillRePrint))
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.BillRePrint) == null)
                    return;
            }
            saleMasterInfo master = DataGriSaleMaster.SelectedItem as saleMasterInfo;
            if (master == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
            }
            else
            {
                CMessageBoxResult result = CMessageBox.Show(Constants.RePrintReceiptWarning, "提示", CMessageBoxButton.YesNO);
                if (result == CMessageBoxResult.Yes)
                {
                    // The lambda reads SaleDetailList and SalePayWayList when the thread runs,
                    // taking ToList copies at that moment.
                    System.Threading.Thread th = new System.Threading.Thread(() =>
                    {
                        // A blank report name or the default-format name uses the built-in
                        // receipt; any other name uses the user-defined template.
                        if (Program.SysParainfo.JZDUserRepName == "默认格式" || string.IsNullOrWhiteSpace(Program.SysParainfo.JZDUserRepName))
                        {
                            LptControl.PrintPaymentInfoHandle(master, SaleDetailList.ToList(), SalePayWayList.ToList(), true, false, false, null);
                        }
                        else
                        {
                            LptControl.PrintUserJZDHandle(master, SaleDetailList.ToList(), SalePayWayList.ToList(), true, false, false);
                        }
                    });
                    // The apartment state has to be set before Start. As a background thread, it
                    // does not keep the process alive on exit.
                    th.SetApartmentState(System.Threading.ApartmentState.STA);
                    th.IsBackground = true;
                    th.Start();
                }
            }
        }

        /// <summary>
        /// Resends the checked detail lines of the selected bill as a print log. Bills with Status
        /// 0 are refused before the confirmation.
        /// </summary>
        private void BtnRePrint_Click(object sender, RoutedEventArgs e)
        {
            if (!BaseService.CheckPermission(EnumPermission.BillRePrint))
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.BillRePrint) == null)
                    return;
            }
            saleMasterInfo master = DataGriSaleMaster.SelectedItem as saleMasterInfo;
            if (master == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
            }
            else
            {
                if (master.Status == 0)
                {
                    CMessageBox.Show(Constants.RefundBillCannotRePrint);
                    return;
                }
                CMessageBoxResult result = CMessageBox.Show(Constants.RePrintWarning, "提示", CMessageBoxButton.YesNO);
                if (result == CMessageBoxResult.Yes)
                {
                    // Only checked details are sent. FindAll returns an empty list when none are
                    // checked, and that case shows the select-first message below.
                    List<saleDetailInfo> detailist = SaleDetailList.ToList().FindAll(c => c.IsSelected);
                    if (detailist == null)
                    {
                        CMessageBox.Show(Constants.SelectReprintProductFirst);
                    }
                    else
                    {
                        if (detailist.Count() > 0)
                        {
                            // The log carries the bill and only the checked lines, and a message
                            // confirms it was sent.
                            SocketPrintService.SavePrintLog(master, detailist);
                            CMessageBox.Show(Constants.DataHadSend);
                        }
                        else
                        {
                            CMessageBox.Show(Constants.SelectReprintProductFirst);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets IsSelected on every detail of the selected bill. The checkbox handlers below pass
        /// true or false.
        /// </summary>
        private void SelectALLProduct(bool select)
        {
            foreach (saleDetailInfo detail in SaleDetailList)
            {
                detail.IsSelected = select;
            }
        }

        private void BulletCheckBox_Checked_1(object sender, RoutedEventArgs e)
        {
            SelectALLProduct(true);
        }

        private void BulletCheckBox_Unchecked_1(object sender, RoutedEventArgs e)
        {
            SelectALLProduct(false);
        }

        /// <summary>
        /// Returns a whole bill. After the checks, PayWayRefund reverses its payments,
        /// UpdatePaymentDB saves a negated refund bill, a refund receipt is printed and the search
        /// runs again.
        /// </summary>
        private void BtnBillReturn_Click(object sender, RoutedEventArgs e)
        {
            if (!BaseService.CheckPermission(EnumPermission.ReturnProduct))
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.ReturnProduct) == null)
                    return;
            }
            #region 微信订单撤单

            // Pre-check over the pay lines of the shown bill, run before the selected bill is
            // read.
            var PayWayList = DbService.GetPayWay();
            foreach (salePayWayInfo item in SalePayWayList)
            {
                var PayWayInfo = PayWayList.FirstOrDefault(c => c.ID == item.PayID);
                // A pay line whose pay ID is not in the local pay-way table ends the handler
                // without a message.
                if (PayWayInfo == null) return;
                // Only lines with code "05" or "06", a configured terminal SN and key, a trade
                // number and no refund number reach the T0 check.
                if (PayWayInfo.Code == "06" || PayWayInfo.Code == "05")
                {
                    string SN = BaseService.GetWoSaiTerminalSN(Program.SID);
                    string TerminalKey = BaseService.GetWoSaiTerminalKey(Program.SID);
                    if (!string.IsNullOrWhiteSpace(SN) && !string.IsNullOrWhiteSpace(TerminalKey))
                    {
                        if (!string.IsNullOrWhiteSpace(item.wx_trade) && string.IsNullOrWhiteSpace(item.wx_refund))
                        {
                            // The refusal needs a non-blank T0_MODE value, one specific configured
                            // payment platform and a T0_MODE of "0"; any other combination passes.
                            if (!string.IsNullOrWhiteSpace(DbService.GetParams(Program.SID, Constants.T0_MODE).Keyvalue))
                            {
                                //乐刷的扫码付款没有type字段,账单会变T0模式，导致整单退款失败
                                if (BaseService.PaymentPlatform == EnumPaymentPlatform.LeShua && DbService.GetParams(Program.SID, Constants.T0_MODE).Keyvalue == "0")//乐刷
                                {
                                    CMessageBox.Show("支付接口为T+0,不支持反结账!");
                                    return;
                                }
                            }
                        }

                    }

                }
            }

            #endregion
            saleMasterInfo master = DataGriSaleMaster.SelectedItem as saleMasterInfo;
            if (master == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
            }
            else
            {
                // SaleType 2 marks a refund bill, which cannot itself be returned.
                if (master.SaleType == 2)//退单
                {
                    CMessageBox.Show(Constants.RefundBillWarning);
                    return;
                }
                if (DbService.CheckRefundBill(master.BillNo))//已经走过整单退或者部分退
                {
                    CMessageBox.Show(Constants.BillHadRefunded);
                    return;
                }
                //单据存在部分退货时，应禁止执行整单退货操作
                saleDetailInfo detailRefund = SaleDetailList.FirstOrDefault(c => c.SubQty > 0);
                // Any detail with SubQty above zero means part of the bill was already returned,
                // and that blocks the whole-bill path.
                if (detailRefund != null)
                {
                    CMessageBox.Show("当前订单已有部分退款，不能再使用整单退！");
                    return;
                }

                CMessageBoxResult result = CMessageBox.Show("【" + master.BillNo + "】是否确定整单退菜？", "提示", CMessageBoxButton.YesNO);
                if (result != CMessageBoxResult.Yes)
                    return;

                Log4NetService.NotesToFile("【" + master.BillNo + "】" + "开始执行整单退货...");
                // With handleMember true, PayWayRefund also returns member stored value locally
                // for code "02" lines. On -1 nothing is saved and only the closing log line is
                // written.
                if (PayWayRefund(master,true) > 0)
                {
                    // UpdatePaymentDB must run before RefundReceiptCPrint, which prints from the
                    // refund targets it fills.
                    bool saved = UpdatePaymentDB(master);
                    // The original bill is marked refunded after the save attempt, whatever that
                    // attempt returned.
                    DbService.UpdateMasterRefund(master.ID,false);
                    RefundReceiptCPrint();
                    // The main window's bill number is refreshed after the refund bill took
                    // Program.main.BillNo as its own number.
                    Program.main.UpdateOrderNo();
                    Program.main.InitData();
                    // The payments are already reversed, so a failed save is reported, not retried.
                    CMessageBox.Show(saved ? Constants.OperSuccess : "退款已完成，但退货记录保存失败！");
                    // Searching again reloads the bills from the server and resets the lower
                    // grids.
                    SearchSale();
                }
                Log4NetService.NotesToFile("【" + master.BillNo + "】" + "执行整单退货完毕");
            }
        }

        /// <summary>
        /// Reverses each pay line of the shown bill by its pay-way code. It returns -1 at the first
        /// failure and 1 when every line is handled. Lines reversed before a failure stay reversed,
        /// because earlier lines are not rolled back, and a retry skips them.
        /// </summary>
        private int PayWayRefund(saleMasterInfo master,bool handleMember)
        {
            var PayWayList = DbService.GetPayWay();
            foreach (salePayWayInfo item in SalePayWayList)
            {
                var PayWayInfo = PayWayList.FirstOrDefault(c => c.ID == item.PayID);
                // Lines with an unknown pay ID are skipped without being recorded. Lines already
                // in RefundedPayLines are skipped, so a retry does not reverse them twice.
                if (PayWayInfo == null || RefundedPayLines.Contains(item)) continue;
                switch (PayWayInfo.Code)
                {
                    case "02":
                        // With handleMember false, member stored value is not returned here.
                        // BtnRefund_Click refunds it through the server first.
                        if (item.MemberID > 0 && handleMember)//会员卡
                        {
                            memberInfo memberInfo = DbService.GetMemberInfo(Program.SPID, (long)item.MemberID);
                            if (memberInfo == null)
                            {
                                CMessageBox.Show("会员在本地不存在！");
                                return -1;
                            }
                            else
                            {
                                // The line's PayID is copied onto the member record before
                                // ReturnMemberBalance. A result below zero stops the loop with -1.
                                memberInfo.PayID = item.PayID;
                                if (MemberOnlineService.ReturnMemberBalance(memberInfo, (decimal)item.RRAmt, 0) < 0)
                                {
                                    return -1;
                                }
                            }
                        }
                        break;
                    case "05"://wx
                    case "06"://zfb
                        // For codes "05" and "06", a blank terminal SN or key means nothing is
                        // reversed, yet the line still counts as handled and is recorded below.
                        string SN = BaseService.GetWoSaiTerminalSN(Program.SID);
                        string TerminalKey = BaseService.GetWoSaiTerminalKey(Program.SID);
                        if (!string.IsNullOrWhiteSpace(SN) && !string.IsNullOrWhiteSpace(TerminalKey))
                        {
                            // Only a line with a trade number and no refund number is reversed.
                            // Otherwise the bill is reported as already refunded and the loop
                            // stops.
                            if (!string.IsNullOrWhiteSpace(item.wx_trade) && string.IsNullOrWhiteSpace(item.wx_refund))
                            {
                                switch (BaseService.PaymentPlatform)
                                {
                                    case EnumPaymentPlatform.ShouQianBa:
                                        // The amount is sent in hundredths: an RRAmt of 12.34
                                        // gives "1234". Convert.ToInt32 rounds half to even, so
                                        // 12.345 becomes 1234.5 and then 1234.
                                        string amount = Convert.ToInt32((item.RRAmt * 100)).ToString();
                                        // The refund order number is the current time to the
                                        // second.
                                        string orderno = DateTime.Now.ToString("yyyyMMddHHmmss");
                                        PaymentService.PaymentResult refundResult = PaymentService.ShowQianBav2_refund(item.wx_trade, orderno, amount);
                                        if (refundResult.Success)
                                        {
                                            // Storing the refund number on the line makes the
                                            // check above treat it as already refunded on any
                                            // later pass.
                                            item.wx_refund = refundResult.OrderNo;
                                        }
                                        else
                                        {
                                            CMessageBox.Show("收钱吧退款失败:" + refundResult.Message);
                                            return -1;
                                        }
                                        break;
                                    case EnumPaymentPlatform.LeShua:
                                        // The other two platforms refund by client serial and
                                        // trade number, and store the returned refund ID on the
                                        // line in the same way.
                                        LeshuaService.LeshuaPaymentResult leshuaResult = LeshuaService.Refund(item.wx_client_sn, item.wx_trade);
                                        if (leshuaResult.Success)
                                        {
                                            item.wx_refund = leshuaResult.refund_id;
                                        }
                                        else
                                        {
                                            CMessageBox.Show("乐刷退款失败:" + leshuaResult.Message);
                                            return -1;
                                        }
                                        break;
                                    case EnumPaymentPlatform.NorvaNo:
                                        NorvaNoService.NorvaNoResult norvaNoResult = NorvaNoService.Refund(item.wx_client_sn, item.wx_trade);
                                        if (norvaNoResult.Success)
                                        {
                                            item.wx_refund = norvaNoResult.refund_id;
                                        }
                                        else
                                        {
                                            CMessageBox.Show("退款失败:" + norvaNoResult.Message);
                                            return -1;
                                        }
                                        break;
                                    // A platform not listed here returns -1 without a message.
                                    default: return -1;
                                }
                            }
                            else
                            {
                                CMessageBox.Show("当前单据已退款！");
                                return -1;
                            }
                        }
                        break;
                    case "08"://后付会员
                        // Code "08" lines with a member call MemberPoint with CPoint cast to
                        // Int32. A missing local member, or a result of zero or less, stops the
                        // loop with -1.
                        if (item.MemberID > 0)
                        {
                            memberInfo _memberInfo = DbService.GetMemberInfo(Program.SPID, (long)item.MemberID);
                            if (_memberInfo == null)
                            {
                                CMessageBox.Show("会员在本地不存在！");
                                return -1;
                            }
                            else
                            {
                                if (MemberService.MemberPoint(_memberInfo, (Int32)item.CPoint, "取消积分抵现") <= 0)
                                {
                                    return -1;
                                }
                            }
                        }
                        break;
                    // Any other pay code has nothing to reverse and is recorded as handled.
                    default: break;
                }
                // A line is recorded only after its case succeeds, so a line that failed is tried
                // again on the next call.
                RefundedPayLines.Add(item);
            }
            // Reached only when no line failed; an empty pay list also gives 1.
            return 1;
        }

        /// <summary>
        /// Saves the negative refund bill locally in the order master, details, memos, pay ways,
        /// and then updates SubQty on the original. Each build step reads what the step before it
        /// produced. Any exception is only logged, so a partial save is possible; the result is
        /// false when a record failed to save.
        /// </summary>
        public bool UpdatePaymentDB(saleMasterInfo master)
        {
            try
            {
                // The master is built and inserted first, because the detail and pay lines read
                // RefundSaleMaster.ID after that insert.
                BuildSaleMasterJson(master);
                // The &= operator evaluates both sides, so every insert runs even after an earlier
                // one returned false.
                bool saved = DbService.InsertSaleMasterInfo(RefundSaleMaster);
                BuildSaleDetailJson();
                saved &= DbService.InsertSaleDetailInfo(RefundSaleDetailList);
                BuildSaleDetailMemoJson();
                saved &= DbService.InsertSaleDetailMemoInfo(RefundSaleMemoList);
                BuildSalePayWayJson();
                saved &= DbService.InsertSalePaWayInfo(RefundSalePayWayList);
                // The SubQty update's result is not part of the returned value.
                DbService.UpdateSaleDetailSubQty(master);
                //退货存储完后，启用B线程上传服务器
                if (Program.main.IsOnLine)
                {
                    // The upload runs only when online. An exception from starting it is swallowed
                    // and does not change the result.
                    try
                    {
                        Program.main.RunUpLoadBWorker();
                    }
                    catch
                    {
                    }
                }
                return saved;
            }
            catch (Exception ex)
            {
                // An exception skips the remaining inserts and returns false.
                Log4NetService.NotesToFile("整单退款保存异常:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Fills RefundSaleMaster from the original as a refund bill: SaleType 2, Status 1, a fresh
        /// time stamp, the current user and device, and every amount negated. For example, an RRAmt
        /// of 58.00 becomes -58.00. Any exception is swallowed.
        /// </summary>
        public void BuildSaleMasterJson(saleMasterInfo master)
        {
            try
            {
                RefundSaleMaster.SID = Program.SID;
                RefundSaleMaster.SPID = Program.SPID;
                // The bill number comes from the main window's current BillNo, and RefundBillNo
                // links back to the original.
                RefundSaleMaster.BillNo = Program.main.BillNo;
                RefundSaleMaster.PayID = Program.main.loginUserID;
                RefundSaleMaster.OperID = Program.main.loginUserID;
                RefundSaleMaster.WDate = DateTime.Now;
                RefundSaleMaster.UPFlag = 0;
                RefundSaleMaster.HandOverFlag = 0;
                RefundSaleMaster.MachNo = Program.main.devicecode;

                // Discount rate fields are zeroed; the discount amount itself is carried over
                // negated below.
                RefundSaleMaster.DscID = 0;
                RefundSaleMaster.DscOperID = 0;
                RefundSaleMaster.Discount = 0;
                RefundSaleMaster.Status = 1;
                RefundSaleMaster.SaleType = 2;
                RefundSaleMaster.CreateTime = DateTime.Now;

                // The member ID is copied, so the refund bill keeps the original's member.
                RefundSaleMaster.MemberID = master.MemberID;
                // Negating a nullable amount keeps null as null.
                RefundSaleMaster.RRAmt = master.RRAmt * -1;//实收
                RefundSaleMaster.Amt = master.Amt * -1;//账单总金额
                RefundSaleMaster.AddAmt = master.AddAmt * -1;//附加收费
                RefundSaleMaster.DscAmt = master.DscAmt * -1;//折扣金额
                RefundSaleMaster.PresentAmt = master.PresentAmt * -1;//赠送
                RefundSaleMaster.OtherAmt = master.OtherAmt * -1;//抹零
                RefundSaleMaster.PayTime = BaseService.GetNow();//结账时间
                RefundSaleMaster.TableID = master.TableID;
                RefundSaleMaster.TableNo = master.TableNo;
                RefundSaleMaster.PersonNum = master.PersonNum;
                RefundSaleMaster.RefundBillNo = master.BillNo;//原账单号
                RefundSaleMaster.DecAmt = master.DecAmt * -1;//去零头
            }
            catch { }
        }

        /// <summary>
        /// Negates the shown detail objects in place and collects them. They are the same objects
        /// held in SaleDetailList and AllSaleDetailList, so those show negative values afterwards,
        /// and running this twice on the same list would flip the signs back. Any exception is
        /// swallowed, which can leave the list partly negated.
        /// </summary>
        public void BuildSaleDetailJson()
        {
            try
            {
                RefundSaleDetailList.Clear();
                //退货直接赋值不用那么多动作了
                foreach (saleDetailInfo detail in SaleDetailList)
                {
                    // MasterID takes RefundSaleMaster.ID, so the master must be inserted before
                    // this runs.
                    detail.MasterID = RefundSaleMaster.ID;
                    // A Qty of 2 becomes -2, and an Amt of 30 becomes -30.
                    detail.Qty = detail.Qty * -1;
                    detail.Amt = detail.Amt * -1;
                    detail.RRAmt = detail.RRAmt * -1;
                    detail.AddAmt = detail.AddAmt * -1;
                    detail.DscAmt = detail.DscAmt * -1;
                    detail.PresentAmt = detail.PresentAmt * -1;
                    detail.OtherAmt = detail.OtherAmt * -1;
                    detail.DecAmt = detail.DecAmt * -1;
                    RefundSaleDetailList.Add(detail);
                }
            }
            catch { }
        }

        /// <summary>
        /// Collects the memos of each refund detail and points them at the refund master and the
        /// detail's ID. The memo objects are changed in place. It must follow BuildSaleDetailJson,
        /// since it reads RefundSaleDetailList.
        /// </summary>
        public void BuildSaleDetailMemoJson()
        {
            RefundSaleMemoList.Clear();
            foreach (saleDetailInfo detail in RefundSaleDetailList)
            {
                foreach (saleMemoInfo item in detail.SaleMemoList)
                {
                    // detail.MasterID was already set to RefundSaleMaster.ID by
                    // BuildSaleDetailJson.
                    item.MasterID = detail.MasterID;
                    item.DetailID = detail.ID;
                    RefundSaleMemoList.Add(item);
                }
            }
        }

        /// <summary>
        /// Negates RRAmt and PayAmt on the shown pay lines in place and moves them under the refund
        /// master. These are the same objects PayWayRefund recorded in RefundedPayLines.
        /// </summary>
        public void BuildSalePayWayJson()
        {
            RefundSalePayWayList.Clear();
            foreach (salePayWayInfo item in SalePayWayList)
            {
                item.MasterID = RefundSaleMaster.ID;
                // A line that paid 20 becomes -20 on both amounts.
                item.RRAmt = item.RRAmt * -1;
                item.PayAmt = item.PayAmt * -1;
                RefundSalePayWayList.Add(item);
            }
        }

        /// <summary>
        /// Opens the part-return dialog on the selected bill. The search runs again only when the
        /// dialog returns true.
        /// </summary>
        private void BtnBillPartReturn_Click(object sender, RoutedEventArgs e)
        {
            if (!BaseService.CheckPermission(EnumPermission.ReturnProduct))
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.ReturnProduct) == null)
                    return;
            }
            saleMasterInfo master = DataGriSaleMaster.SelectedItem as saleMasterInfo;
            if (master == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
            }
            else
            {
                if (master.SaleType == 2)//退单
                {
                    CMessageBox.Show(Constants.RefundBillWarning);
                    return;
                }
                if (DbService.CheckRefundBill(master.BillNo))//已经走过整单退或者部分退
                {
                    CMessageBox.Show(Constants.BillHadRefunded);
                    return;
                }
                // The dialog gets the same detail and pay list instances the grids show.
                Program.SaleRefundWin = new SaleRefund(master, SaleDetailList, SalePayWayList);
                bool? dialogResult = Program.SaleRefundWin.ShowDialog();
                if (dialogResult == true)
                {
                    SearchSale();//部分退货完成，刷新界面
                }
            }
        }

        /// <summary>
        /// Reprints labels for all details of the selected bill on a background STA thread, after a
        /// permission check and a confirmation.
        /// </summary>
        private void BtnReLabPrint_Click(object sender, RoutedEventArgs e)
        {
            if (!BaseService.CheckPermission(EnumPermission.BillRePrint))
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.BillRePrint) == null)
                    return;
            }
            saleMasterInfo master = DataGriSaleMaster.SelectedItem as saleMasterInfo;
            if (master == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
            }
            else
            {
                CMessageBoxResult result = CMessageBox.Show(Constants.RePrinLabelWarning, "提示", CMessageBoxButton.YesNO);
                if (result == CMessageBoxResult.Yes)
                {
                    System.Threading.Thread th = new System.Threading.Thread(() =>
                    {
                        LptControl.PrintLabelInfoHandle(master, SaleDetailList.ToList(), true, false, false);
                    });
                    th.SetApartmentState(System.Threading.ApartmentState.STA);
                    th.IsBackground = true;
                    th.Start();
                }
            }
        }

        /// <summary>
        /// Reopens a paid table bill. After the checks below, it refunds on the server when needed
        /// and reverses pay lines without member stored value. It then marks the original refunded,
        /// inserts a copy as an open bill on the same table and closes the window.
        /// </summary>
        private void BtnRefund_Click(object sender, RoutedEventArgs e)
        {
            if (!BaseService.CheckPermission(EnumPermission.Refund))
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.Refund) == null)
                    return;
            }

            #region 微信订单撤单
            // Same pay-line pre-check as the whole-bill return, including the silent exit on an
            // unknown pay ID.
            var PayWayList = DbService.GetPayWay();
            foreach (salePayWayInfo item in SalePayWayList)
            {
                var PayWayInfo = PayWayList.FirstOrDefault(c => c.ID == item.PayID);
                if (PayWayInfo == null) return;
                if (PayWayInfo.Code == "06" || PayWayInfo.Code == "05")
                {
                    string SN = BaseService.GetWoSaiTerminalSN(Program.SID);
                    string TerminalKey = BaseService.GetWoSaiTerminalKey(Program.SID);
                    if (!string.IsNullOrWhiteSpace(SN) && !string.IsNullOrWhiteSpace(TerminalKey))
                    {
                        if (!string.IsNullOrWhiteSpace(item.wx_trade) && string.IsNullOrWhiteSpace(item.wx_refund))
                        {
                            if (!string.IsNullOrWhiteSpace(DbService.GetParams(Program.SID, Constants.T0_MODE).Keyvalue))
                            {
                                //乐刷的扫码付款没有type字段,账单会变T0模式，导致整单退款失败
                                if (BaseService.PaymentPlatform == EnumPaymentPlatform.LeShua && DbService.GetParams(Program.SID, Constants.T0_MODE).Keyvalue == "0")//乐刷
                                {
                                    CMessageBox.Show("支付接口为T+0,不支持反结账!");
                                    return;
                                }
                            }
                        }

                    }

                }
            }

            #endregion

            saleMasterInfo master = DataGriSaleMaster.SelectedItem as saleMasterInfo;
            if (master == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
            }
            else
            {
                if (master.SaleType == 2)//退单
                {
                    CMessageBox.Show(Constants.RefundBillWarning);
                    return;
                }
                if (DbService.CheckRefundBill(master.BillNo))//已经走过整单退或者部分退
                {
                    CMessageBox.Show(Constants.BillHadRefunded);
                    return;
                }
                // Only bills with a table can be reopened, so a TableID of 0 is refused.
                if (master.TableID == 0)
                {
                    CMessageBox.Show("单据无桌台，不能反结账！");
                    return;
                }
                string machineNumber = "";
                // JudgeLocalBill returns the number of the machine that checked the bill out,
                // which is shown when it is not this one.
                if (!BaseService.JudgeLocalBill(master.BillNo, out machineNumber))
                {
                    CMessageBox.Show("此单非本机结账，请到机号[" + machineNumber + "]操作");
                    return;
                }
                // A bill created before the operator's last hand-over time is refused.
                DateTime handOverTime = DbService.GetHandOverTime(Program.SID, master.OperID);
                if (master.CreateTime < handOverTime)
                {
                    CMessageBox.Show("单据已交班，不能反结账！");
                    return;
                }
                // Any open master on the bill's table means the table is occupied, and that blocks
                // reopening.
                List<saleMasterInfo> tables = TableService.GetMasterInfoByTable(Convert.ToInt32(master.TableID));
                if (tables.Count > 0)
                {
                    CMessageBox.Show("桌台[" + master.TableNo + "]正在被占用，不能反结账！");
                    return;
                }
                if (DbService.CheckSettleRefund(master.ID))
                {
                    CMessageBox.Show("此单做了【部分退菜】或【整单退菜】操作，不能反结账！");
                    return;
                }
                string cmsg = "请确定是否反结账账单[" + master.BillNo + "]?";
                CMessageBoxResult result = CMessageBox.Show(cmsg, "提示", CMessageBoxButton.YesNO);
                if (result != CMessageBoxResult.Yes)
                    return;
                // A bill with no detail lines ends here silently, after the confirmation.
                if (SaleDetailList.Count() <= 0)
                    return;

                //**如果是大台反结账，数量也需要变回来
                if (Convert.ToInt32(master.TableID) > 1000000)
                {
                    // For a TableID above 1000000, the table record matching TableNo gets the
                    // bill's TableID as its ID and is updated with the count from
                    // GetDaTaiTableCount.
                    List<tableInfo> daTaiTable = DbService.QuerySpecTableInfo(master.TableNo);
                    if (daTaiTable != null && daTaiTable.Count > 0)
                    {
                        int daTableCount = TableService.GetDaTaiTableCount(master.TableNo);
                        daTaiTable[0].ID = Convert.ToInt32(master.TableID);
                        TableService.UpdateDaTaiTableInfo(daTaiTable[0], daTableCount);
                    }
                }
                Log4NetService.NotesToFile("【" + master.BillNo + "】" + "开始执行反结账...");
                // Member card pay lines are found by the pay ID of PAY_MEMBER_CARD.
                paywayInfo MemberPay = DbService.GetPayWay(Constants.PAY_MEMBER_CARD);
                salePayWayInfo memberPayWay = SalePayWayList.FirstOrDefault(c => c.PayID == MemberPay.ID);
                // An uploaded bill (UPFlag above 0) or one paid by member card needs the server
                // refund first, and that needs the main window online. A negative server result
                // stops everything before any local change.
                if (master.UPFlag > 0 || memberPayWay != null)
                {
                    if (!Program.main.IsOnLine)
                    {
                        CMessageBox.Show(Constants.OfflineExecutionWaning);
                        return;
                    }
                    if (ClientSynRequest.SaleRefund(master.BillNo, (decimal)master.RRAmt, "") < 0)
                    {
                        return;
                    }
                }
                // PayWayRefund runs after the server refund. A -1 skips every local write below
                // and keeps the window open.
                if (PayWayRefund(master,false) > 0)
                {
                    DbService.UpdateMasterRefund(master.ID,true);

                    //##复制新的账单,同时将退款单的会员信息去掉
                    //##因为退货线程退货之前要退会员卡储值，赠送积分，所以需要会员。退货成功之后需要把原单的会员信息去掉
                    saleMasterInfo newMaster = ObjectCopierExtensions.DeepClone(master);
                    // The clone becomes a new open bill: pay and write times are reset to default,
                    // and the creation time and operator become now and the current user.
                    newMaster.PayTime = default(DateTime);
                    newMaster.WDate = default(DateTime);
                    newMaster.CreateTime = BaseService.GetNow();
                    newMaster.OperID = int.Parse(BaseService.GetLoginUserId());
                    newMaster.UPFlag = 0;
                    newMaster.OperCode = BaseService.GetLoginUserCode();
                    newMaster.PayID = 0;
                    // Member and pay are cleared on the copy, but the member checks below still
                    // read the original's MemberID.
                    newMaster.MemberID = 0;
                    newMaster.RefundBillNo = master.BillNo;
                    newMaster.ToGoUser = "";
                    newMaster.BillType = 1;//1正在使用 2已结账 3取消账单
                    // InsertMaster must run before the details are built, because they take
                    // newMaster.ID as their MasterID.
                    TableService.InsertMaster(newMaster);

                    List<saleDetailInfo> newDetailList = new List<saleDetailInfo>();
                    foreach (saleDetailInfo detail in SaleDetailList)
                    {
                        // Each detail is deep-cloned, so the shown lines keep their values.
                        saleDetailInfo newDetail = ObjectCopierExtensions.DeepClone(detail);
                        newDetail.CreateTime = BaseService.GetNow();
                        newDetail.MasterID = newMaster.ID;
                        //有会员才需要重新计算折扣金额，统一显示折扣金额，没有会员不需要算
                        if (master.MemberID > 0)
                        {
                            // For member bills, each line is repriced from PriceOrg at Discount
                            // 100, and the product's discount flag is fetched again.
                            newDetail.Price = newDetail.PriceOrg;
                            //反结账全部以会员价进行计算,全部重新计算折扣金额
                            newDetail.Discount = 100;
                            newDetail.DscFlag = DbService.GenProductdscflag(newDetail.ProductID);
                            //是否全场折扣和全场折扣比
                            if (Program.SysParainfo.FullDiscount == "1")
                            {
                                if (newDetail.DscFlag == 1)
                                {
                                    Int32 fulldiscount = 100;
                                    // TryParse writes 0 on failure, so a percent that cannot be
                                    // parsed, or one of "0" or "100", leaves Discount at 100,
                                    // while "90" gives 90.
                                    Int32.TryParse(Program.SysParainfo.FullDisPercent, out fulldiscount);
                                    if (fulldiscount != 100 && fulldiscount > 0)//非 100%不打折  0%时做兼容判断
                                    {
                                        newDetail.Discount = fulldiscount;
                                    }
                                }
                            }
                            //非促销菜时重新计算金额和折扣金额
                            if (newDetail.PromFlag != 1 && SaleDetailList.ToList().FindAll(c => c.PromProductID == newDetail.ID).Count() <= 0)
                            {
                                // Lines that are promotional, or that other lines point to as
                                // PromProductID, keep their amounts. The rest are recalculated,
                                // with RRAmt set to the goods amount.
                                billItemInfo item = new billItemInfo(newDetail);
                                item.Caluate();
                                newDetail.Amt = item.GoodsAmount;
                                newDetail.DscAmt = item.DscAmt;
                                newDetail.RRAmt = item.GoodsAmount;
                                newDetail.OtherAmt = item.OtherAmt;
                            }
                        }
                        newDetailList.Add(newDetail);
                    }
                    if (master.MemberID > 0)//会员才用重新计算金额
                    {
                        // For member bills, the copy's totals are summed again from the repriced
                        // lines and saved before the details are inserted. For example, lines of
                        // 20 and 30 give an RRAmt of 50.
                        newMaster.RRAmt = newDetailList.Sum(c => c.RRAmt);
                        newMaster.Amt = newDetailList.Sum(c => c.Amt);
                        newMaster.DscAmt = newDetailList.Sum(c => c.DscAmt);
                        newMaster.OtherAmt = newDetailList.Sum(c => c.OtherAmt);
                        TableService.UpdateRefundMasterRRAmt(newMaster);
                    }
                    // Memos are built after InsertDetail and take each new detail's ID as it
                    // stands at that point.
                    TableService.InsertDetail(newDetailList);
                    List<saleMemoInfo> newMemoList = new List<saleMemoInfo>();
                    foreach (saleDetailInfo detail in newDetailList)
                    {
                        foreach (saleMemoInfo item in detail.SaleMemoList)
                        {
                            // The memos are cloned as well, so the original memo objects keep
                            // their IDs.
                            saleMemoInfo newitem = ObjectCopierExtensions.DeepClone(item);
                            newitem.MasterID = detail.MasterID;
                            newitem.DetailID = detail.ID;
                            newMemoList.Add(newitem);

                        }
                    }
                    TableService.InsertMemo(newMemoList);
                    Log4NetService.NotesToFile("【" + master.BillNo + "】" + "执行反结账完毕");
                    // The window closes only on success; every earlier return leaves it open.
                    Close();
                }
            }
        }

        /// <summary>
        /// Prints the refund receipt and sends a print log only for bills without a positive
        /// TableID. It reads the refund targets filled by UpdatePaymentDB.
        /// </summary>
        private void RefundReceiptCPrint()
        {
            // The expression !(x > 0) is true for a null, zero or negative TableID.
            if (!(RefundSaleMaster.TableID > 0))
            { 
                LptControl.PrintPaymentInfoPushDrawer(RefundSaleMaster, RefundSaleDetailList, RefundSalePayWayList, false, false, true, false);
                // The flag is set on a clone, so RefundSaleMaster itself is left unchanged for
                // later returns.
                saleMasterInfo cloneMaster = ObjectCopierExtensions.DeepClone(RefundSaleMaster);
                cloneMaster.ProdChgFlag = 2;//不打OP的标识 0可以打，1后厨可以打，2不打
                SocketPrintService.SavePrintLog(cloneMaster, RefundSaleDetailList);
            }
        }
    }
}
