/*
 * Runs a sales bill query window. It loads sale bills either a page at a time from the local
 * database or, when QrySerBill is set, all at once from the server within a three-day range that
 * it pages in memory. Picking a bill fills SaleDetailList and SalePayWayList, and every reprint,
 * return and reversal handler then acts on those shared lists for whichever bill is selected. A
 * whole-bill return reverses each payment through RefundPayments, then UpdatePaymentDB builds and
 * saves negated master, detail, memo and pay rows in a fixed order before the refund receipt
 * prints. A partial return hands the bill to a separate dialog, and a table reversal asks the
 * server to refund before it writes a repriced copy of the bill.
 */
using System;
using System.Windows.Controls;
using ZalroDex.Service;
using ZalroDex.Online;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using ZalroDex.Controls;
using ZalroDex.Entity;
using System.Linq;
using System.Threading;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// SaleQuery.xaml 的交互逻辑
    /// </summary>
    public partial class SaleQuery : ZalroDex.Controls.NewWindow
    {
        #region 属性
        /// <summary>
        /// Backing field for the search criteria. Window_Loaded builds it with the store IDs and
        /// the report date range, and the setter raises a change notice so bindings that use
        /// DataContext = this pick up the new object.
        /// </summary>
        private ZalroDex.Entity.queryInfo _queryinfo;
        /// <summary>
        /// 查询条件
        /// </summary>
        public ZalroDex.Entity.queryInfo queryinfo
        {
            get { return _queryinfo; }
            set
            {
                _queryinfo = value;
                this.NotifyPropertyChanged("queryinfo");
            }
        }

        /// <summary>
        /// Holds the operator list shown by both operator columns. The setter raises no change
        /// notice, so only the instance assigned before the ItemsSource bindings in Window_Loaded
        /// is ever displayed.
        /// </summary>
        private ObservableCollection<userInfo> _UserList;
        private ObservableCollection<userInfo> UserList
        {
            get { return _UserList; }
            set
            {
                _UserList = value;
            }
        }

        /// <summary>
        /// Backing store for the spec lookup list, filled once in Window_Loaded and bound as the
        /// spec column's ItemsSource. The property raises no change notice.
        /// </summary>
        private List<specInfo> _specInfoList { get; set; }
        public List<specInfo> SpecInfoList
        {
            get { return _specInfoList; }
            set
            {
                _specInfoList = value;
            }
        }

        /// <summary>
        /// In local mode this holds only the current page, refilled in place by DbService on each
        /// load. In server mode it holds every fetched bill, and UpdatePageServer shows a slice of
        /// it.
        /// </summary>
        private ObservableCollection<saleMasterInfo> _SaleMasterList;
        public ObservableCollection<saleMasterInfo> SaleMasterList
        {
            get { return _SaleMasterList; }
            set
            {
                _SaleMasterList = value;
                this.NotifyPropertyChanged("SaleMasterList");
            }
        }

        /// <summary>
        /// Detail lines of the selected bill. The local path refills this same collection, while
        /// the server path replaces it with a new filtered collection. BuildSaleDetailJson negates
        /// these very objects during a whole-bill return.
        /// </summary>
        private ObservableCollection<saleDetailInfo> _SaleDetailList;
        public ObservableCollection<saleDetailInfo> SaleDetailList
        {
            get { return _SaleDetailList; }
            set
            {
                _SaleDetailList = value;
                this.NotifyPropertyChanged("SaleDetailList");
            }
        }

        /// <summary>
        /// Pay lines of the selected bill. RefundPayments writes refund IDs and balances onto these
        /// objects, and BuildSalePayWayJson negates them and can switch their pay way, so after a
        /// return they no longer match the stored bill.
        /// </summary>
        private ObservableCollection<salePayWayInfo> _SalePayWayList;
        public ObservableCollection<salePayWayInfo> SalePayWayList
        {
            get { return _SalePayWayList; }
            set
            {
                _SalePayWayList = value;
                this.NotifyPropertyChanged("SalePayWayList");
            }
        }

        /// <summary>
        /// Memo lines of every bill fetched from the server. The server search clears this list and
        /// then fills it together with the other All lists.
        /// </summary>
        private ObservableCollection<saleMemoInfo> _AllSaleMemoList;
        public ObservableCollection<saleMemoInfo> AllSaleMemoList
        {
            get { return _AllSaleMemoList; }
            set
            {
                _AllSaleMemoList = value;
                this.NotifyPropertyChanged("AllSaleMemoList");
            }
        }

        /// <summary>
        /// Detail lines of every fetched server bill. When a bill is selected in server mode, this
        /// list is filtered by MasterID to give SaleDetailList.
        /// </summary>
        private ObservableCollection<saleDetailInfo> _AllSaleDetailList;
        public ObservableCollection<saleDetailInfo> AllSaleDetailList
        {
            get { return _AllSaleDetailList; }
            set
            {
                _AllSaleDetailList = value;
                this.NotifyPropertyChanged("AllSaleDetailList");
            }
        }
        /// <summary>
        /// Pay lines of every fetched server bill. In server mode it is filtered by MasterID in the
        /// same way as the detail list.
        /// </summary>
        private ObservableCollection<salePayWayInfo> _AllSalePayWayList;
        public ObservableCollection<salePayWayInfo> AllSalePayWayList
        {
            get { return _AllSalePayWayList; }
            set
            {
                _AllSalePayWayList = value;
                this.NotifyPropertyChanged("AllSalePayWayList");
            }
        }
        /// <summary>
        /// Current page number kept as text. The paging buttons read it back with int.Parse, so it
        /// must always hold digits. A fresh local query sets it to "1", and UpdatePageServer sets
        /// it after each page change.
        /// </summary>
        private string _currentPage;
        public virtual string currentPage
        {
            get { return this._currentPage; }
            set
            {
                this._currentPage = value;
                this.NotifyPropertyChanged("currentPage");
            }
        }

        /// <summary>
        /// Page count kept as text. BtnNext_Click parses it as the upper bound. A local query sets
        /// it only when loading page 0, and server mode sets it in UpdatePageServer.
        /// </summary>
        private string _totalPage;
        public virtual string totalPage
        {
            get
            {
                return _totalPage;
            }
            set
            {
                this._totalPage = value;
                this.NotifyPropertyChanged("totalPage");
            }
        }
        /// <summary>
        /// State of the detail grid's select-all box. It starts true and is set back to true on
        /// every bill selection, together with every detail row's IsSelected.
        /// </summary>
        private bool _selectALL = true;
        public virtual bool selectALL
        {
            get
            {
                return _selectALL;
            }
            set
            {
                _selectALL = value;
                this.NotifyPropertyChanged("selectALL");
            }
        }
        /// <summary>
        /// Chooses the server path in SaleMasterLoad, UpdatePageServer, the selection handler and
        /// BtnRefund_Click. SaleMasterLoad resets it to false when the machine is offline.
        /// </summary>
        private bool _QrySerBill = false;
        //查询服务器单据
        public virtual bool QrySerBill
        {
            get { return _QrySerBill; }
            set
            {
                _QrySerBill = value;
                this.NotifyPropertyChanged("QrySerBill");
            }
        }

        /// <summary>
        /// The header totals over the whole result. A local query takes them from the aggregate it
        /// gets back, and a server query sums them over every fetched bill, not just the visible
        /// page.
        /// </summary>
        private decimal _HeaderTotalRRAmt;
        public virtual decimal HeaderTotalRRAmt
        {
            get { return _HeaderTotalRRAmt; }
            set
            {
                _HeaderTotalRRAmt = value;
                this.NotifyPropertyChanged("HeaderTotalRRAmt");
            }
        }

        /// <summary>
        /// In local mode this is Amt + AddAmt + ServiceAmt from the query result, for example 100 +
        /// 5 + 10 = 115. In server mode it is the sum of each bill's ReportTotaAmt.
        /// </summary>
        private decimal _HeaderTotalAmt;
        public virtual decimal HeaderTotalAmt
        {
            get { return _HeaderTotalAmt; }
            set
            {
                _HeaderTotalAmt = value;
                this.NotifyPropertyChanged("HeaderTotalAmt");
            }
        }

        private decimal _HeaderTotalDscAmt;
        public virtual decimal HeaderTotalDscAmt
        {
            get { return _HeaderTotalDscAmt; }
            set
            {
                _HeaderTotalDscAmt = value;
                this.NotifyPropertyChanged("HeaderTotalDscAmt");
            }
        }

        private decimal _HeaderTotalPresentAmt;
        public virtual decimal HeaderTotalPresentAmt
        {
            get { return _HeaderTotalPresentAmt; }
            set
            {
                _HeaderTotalPresentAmt = value;
                this.NotifyPropertyChanged("HeaderTotalPresentAmt");
            }
        }

        private decimal _HeaderTotalDecAmt;
        public virtual decimal HeaderTotalDecAmt
        {
            get { return _HeaderTotalDecAmt; }
            set
            {
                _HeaderTotalDecAmt = value;
                this.NotifyPropertyChanged("HeaderTotalDecAmt");
            }
        }

        private decimal _HeaderTotalOtherAmt;
        public virtual decimal HeaderTotalOtherAmt
        {
            get { return _HeaderTotalOtherAmt; }
            set
            {
                _HeaderTotalOtherAmt = value;
                this.NotifyPropertyChanged("HeaderTotalOtherAmt");
            }
        }

        /// <summary>
        /// Quantity and amount totals of the selected bill's details, recomputed on each selection
        /// change.
        /// </summary>
        private decimal _DetailTotalQty;
        public virtual decimal DetailTotalQty
        {
            get { return _DetailTotalQty; }
            set
            {
                _DetailTotalQty = value;
                this.NotifyPropertyChanged("DetailTotalQty");
            }
        }

        private decimal _DetailTotalAmt;
        public virtual decimal DetailTotalAmt
        {
            get { return _DetailTotalAmt; }
            set
            {
                _DetailTotalAmt = value;
                this.NotifyPropertyChanged("DetailTotalAmt");
            }
        }

        private decimal _HeaderTotalServiceAmt;
        public virtual decimal HeaderTotalServiceAmt
        {
            get { return _HeaderTotalServiceAmt; }
            set
            {
                _HeaderTotalServiceAmt = value;
                this.NotifyPropertyChanged("HeaderTotalServiceAmt");
            }
        }

        private decimal _HeaderTotalMinDiffAmt;
        public virtual decimal HeaderTotalMinDiffAmt
        {
            get { return _HeaderTotalMinDiffAmt; }
            set
            {
                _HeaderTotalMinDiffAmt = value;
                this.NotifyPropertyChanged("HeaderTotalMinDiffAmt");
            }
        }

        /// <summary>
        /// Starts collapsed. Window_Loaded shows it only when the table mode setting equals
        /// ShowTableMode.Sqlite.
        /// </summary>
        private Visibility _LocalBillNoVisibility = Visibility.Collapsed;
        public Visibility LocalBillNoVisibility
        {
            get
            {
                return _LocalBillNoVisibility;
            }
            set
            {
                _LocalBillNoVisibility = value;
                this.NotifyPropertyChanged("LocalBillNoVisibility");
            }
        }

        /// <summary>
        /// Lookup lists from BaseService, used as ItemsSource for the sale type and bill type
        /// columns and for the bill type filter box.
        /// </summary>
        private ObservableCollection<datagridStatusInfo> saleTypeList;
        private ObservableCollection<datagridStatusInfo> billTypeList;

        //退货单据
        private saleMasterInfo returnMaster;
        /// <summary>
        /// Working buffers for a whole-bill return. The Build methods clear and refill them with
        /// the same objects held by SaleDetailList and SalePayWayList, not copies.
        /// PrintRefundReceipt reads them after UpdatePaymentDB.
        /// </summary>
        private List<saleDetailInfo> returnDetailList;
        private List<saleMemoInfo> returnMemoList;
        private List<salePayWayInfo> returnPayWayList;
        // Pay lines RefundPayments has already handled, so a retry after a failure does not reverse them again.
        private readonly HashSet<salePayWayInfo> refundedPayLines = new HashSet<salePayWayInfo>();

        #endregion

        /// <summary>
        /// Only builds the XAML. All collections and lookups are created in Window_Loaded, so they
        /// stay null until the window has loaded.
        /// </summary>
        public SaleQuery()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Cleared before each whole or partial return and set from the reason dialog.
        /// BuildSaleDetailJson copies it into every return detail's retirereason.
        /// </summary>
        public string RetireReason = "";
        /// <summary>
        /// Rows per page come from the work area height: (Height − 200) / 35, rounded by
        /// Convert.ToInt32, minus 1. For a height of 1040 this gives 840 / 35 = 24, so 23 rows. For
        /// 1050 it gives 24.29, which rounds to 24, so again 23 rows.
        /// </summary>
        int rowsPerPage = Convert.ToInt32((SystemParameters.WorkArea.Height - 200) / 35) - 1;
        #region 初始化
        /// <summary>
        /// Every collection is created before the first SaleMasterLoad, because the load and the
        /// selection handler fill existing collections in place rather than creating them. The date
        /// range defaults to the report start and end times, and TypeFlag starts at 0.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SaleMasterList = new ObservableCollection<saleMasterInfo>();
            SaleDetailList = new ObservableCollection<saleDetailInfo>();
            SalePayWayList = new ObservableCollection<salePayWayInfo>();

            AllSaleDetailList = new ObservableCollection<saleDetailInfo>();
            AllSalePayWayList = new ObservableCollection<salePayWayInfo>();
            AllSaleMemoList = new ObservableCollection<saleMemoInfo>();

            SpecInfoList = new List<specInfo>();

            queryinfo = new ZalroDex.Entity.queryInfo();
            queryinfo.SID = GlobalData.SID;
            queryinfo.SPID = GlobalData.SPID;
            queryinfo.MaxDate = ZalroDex.Service.BaseService.GetReportEndTime();
            queryinfo.MinDate = ZalroDex.Service.BaseService.GetReportStartTime();
            queryinfo.TypeFlag = 0;
            this.DataContext = this;


            UserList = new ObservableCollection<userInfo>();
            // GetUserList fills the collection passed to it, so the same instance becomes the
            // ItemsSource of both operator columns.
            DbService.GetUserList(GlobalData.SID, "", UserList);
            masterHeaderOper.ItemsSource = UserList;
            detailOper.ItemsSource = UserList;

            DbService.GetSpecInfoList(GlobalData.SPID, SpecInfoList);
            this.SpecIDColumn.ItemsSource = SpecInfoList;

            saleTypeList = BaseService.GetSaleTypeList();
            masterHeaderSaleType.ItemsSource = saleTypeList;

            billTypeList = BaseService.GetBillTypeList();
            masterHeaderBillType.ItemsSource = this.billTypeList;

            comboxBillTypeList.ItemsSource = this.billTypeList;

            // Created once per window and reused by every whole-bill return, since the Build
            // methods overwrite these instead of making new ones.
            returnMaster = new ZalroDex.Entity.saleMasterInfo();
            returnDetailList = new List<saleDetailInfo>();
            returnMemoList = new List<saleMemoInfo>();
            returnPayWayList = new List<salePayWayInfo>();

            //初始加载表数据
            SaleMasterLoad();
           
            // Runs after the first load so the reversal button is hidden before the user can press
            // it.
            formDispose();
            // Grid heights follow the window's height. A window 900 high gives a master grid of
            // 710, a detail grid of 560, and a fixed 115 for the pay grid.
            DataGriSaleMaster.Height = this.ActualHeight - 190;
            DataGriSaleDetail.Height = DataGriSaleMaster.Height - 150;
            DataGridSalePayway.Height = 115;

            // The local bill number column appears only in table mode 1.
            if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.Sqlite).ToString())
            {
                LocalBillNoVisibility = Visibility.Visible;
            }
            else
            {
                LocalBillNoVisibility = Visibility.Collapsed;
            }

            // For the three payment platforms listed here, a tip tells the user that the refund
            // goes through the network.
            if (BaseService.PaymentPlatform == EnumPaymentPlatform.LeShua || BaseService.PaymentPlatform == EnumPaymentPlatform.ShouQianBa || BaseService.PaymentPlatform == EnumPaymentPlatform.NorvaNo)
            {
                txtTips.Text = Constants.THE_REFUND_WILL_BE_WORKED_OUT_THROUGH_THE_NETWORK;
            }
        }

        /// <summary>
        /// Hides the reversal button unless the table mode setting equals ShowTableMode.Sqlite,
        /// using the same test as the bill number column.
        /// </summary>
        private void formDispose()
        {
            // The 反结账 button is shown only in table mode 1.
            if (BaseService.GetShowTableMode(GlobalData.SID) != ((int)ShowTableMode.Sqlite).ToString())
            {
                BtnRefund.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        /// <summary>
        /// pageNum 0 means a fresh query. It resets currentPage to "1" and recomputes totalPage and
        /// every header total. Any other page only reloads that page's rows. The server branch
        /// ignores pageNum, fetches everything, and shows page 1.
        /// </summary>
        private void SaleMasterLoad(int pageNum = 0)
        {
            if (!QrySerBill)
            {
                if (pageNum == 0)
                {
                    currentPage = "1";
                }

                // Fills SaleMasterList with one page and returns aggregates for the whole query.
                // The totals are copied only on a fresh query with a non-null result, so paging
                // keeps the earlier totals.
                ZalroDex.Entity.queryResultInfo queryResult = ZalroDex.Service.DbService.GetSaleMasterInfoNorvaNoTime(queryinfo, SaleMasterList, pageNum, rowsPerPage);
                if (pageNum == 0 && queryResult != null)
                {
                    int billCount = queryResult.Count;

                    // Rounds up. For example, 47 bills at 23 per page gives 47 / 23 = 2, plus 1
                    // for the remainder of 1, so 3 pages.
                    int page = billCount / rowsPerPage + (billCount % rowsPerPage > 0 ? 1 : 0);
                    totalPage = page.ToString();
                    HeaderTotalRRAmt = queryResult.RRAmt;
                    HeaderTotalAmt = queryResult.Amt + queryResult.AddAmt + queryResult.ServiceAmt;
                    HeaderTotalDscAmt = queryResult.DscAmt;
                    HeaderTotalPresentAmt = queryResult.PresentAmt;
                    HeaderTotalDecAmt = queryResult.DecAmt;
                    HeaderTotalOtherAmt = queryResult.OtherAmt;
                    HeaderTotalServiceAmt = queryResult.ServiceAmt;
                    HeaderTotalMinDiffAmt = queryResult.minsalesdiffamt;
                }

                DataGriSaleMaster.ItemsSource = SaleMasterList;
            }
            else
            {
                // A server search needs the machine to be online. Clearing QrySerBill sends the
                // next search back to the local path.
                if (!GlobalData.main.IsOnLine)
                {
                    ZalroDex.Controls.CMessageBox.Show("在线模式才能查询服务器账单");
                    QrySerBill = false;
                    return;
                }
                DateTime max = Convert.ToDateTime(queryinfo.MaxDate);
                DateTime min = Convert.ToDateTime(queryinfo.MinDate);
                // TimeSpan.Days counts only whole days, so a range of 3 days and 23 hours passes
                // and a range of 4 days is refused.
                if ((max - min).Days > 3)
                {
                    CMessageBox.Show("从服务器搜索单据时只能指定3天范围");
                    return;
                }

                int result = 0;
                // Clears all four lists first so bills from an earlier search do not mix with this
                // one. The server call then fills them and returns a count, and a count of 0 or
                // less ends the load.
                SaleMasterList.Clear();
                AllSaleDetailList.Clear();
                AllSaleMemoList.Clear();
                AllSalePayWayList.Clear();
                result = ClientSynRequest.GetSaleMasterInfo(queryinfo.MinDate, queryinfo.MaxDate, queryinfo.Note, queryinfo.Note2, "", SaleMasterList, AllSaleDetailList, AllSaleMemoList, AllSalePayWayList, queryinfo.TypeFlag, queryinfo.Note3, queryinfo.Cardno);
                if (result <= 0)
                {
                    CMessageBox.Show("未从服务器搜索到相关单据");
                    return;
                }

                // Shows the first page of the fetched bills and sets totalPage and currentPage
                // from the full list count.
                UpdatePageServer(rowsPerPage, 1);

                // Summing nullable amounts skips null entries and always gives a value, so .Value
                // can read it even when the list is empty.
                HeaderTotalRRAmt = SaleMasterList.Sum(b => b.RRAmt).Value;
                HeaderTotalAmt = SaleMasterList.Sum(b => b.ReportTotaAmt);

                HeaderTotalDscAmt = SaleMasterList.Sum(b => b.DscAmt).Value;
                HeaderTotalPresentAmt = SaleMasterList.Sum(b => b.PresentAmt).Value;

                HeaderTotalDecAmt = SaleMasterList.Sum(b => b.DecAmt).Value;
                HeaderTotalOtherAmt = SaleMasterList.Sum(b => b.OtherAmt).Value;

                HeaderTotalServiceAmt = SaleMasterList.Sum(b => b.ServiceAmt).Value;
                HeaderTotalMinDiffAmt = SaleMasterList.Sum(b => b.minsalesdiffamt);
            }

            // Selecting the first row raises SelectionChanged, which loads that bill's details and
            // pay lines.
            if (SaleMasterList.Count > 0)
            {
                DataGriSaleMaster.SelectedIndex = 0;
            }
        }
        #endregion

        //退出返回
        private void BtnReturn_Click(object sender, RoutedEventArgs e)
        {

            Close();
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSaleQuery_Click(object sender, RoutedEventArgs e)
        {
            // Page 0 makes this a fresh query, so the page number and the totals are reset.
            SaleMasterLoad(0);
        }

        /// <summary>
        /// 订单Grid选中改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGriSaleMaster_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Loads the detail and pay lines for the newly selected bill, then recomputes the
            // detail totals and reselects every detail row.
            if (DataGriSaleMaster.SelectedItem != null)
            {
                try
                {

                    var master = DataGriSaleMaster.SelectedItem as saleMasterInfo;
                    if (master != null)
                    {
                        if (!QrySerBill)
                        {
                            // Local mode fills the shared collections in place by master ID. Pay
                            // lines linked to a member then get that member's card number for
                            // display, and a line whose member is not found keeps its CardNo.
                            ZalroDex.Service.DbService.GetSaleDetailInfo(GlobalData.SID, master.ID, SaleDetailList);
                            ZalroDex.Service.DbService.GetSalePayWayInfo(master.ID, SalePayWayList);
                            foreach (var it in SalePayWayList)
                            {
                                if (it.MemberID > 0)
                                {
                                    var member = ZalroDex.Service.DbService.GetMemberInfo(GlobalData.SPID, it.MemberID);
                                    if (member != null)
                                    {
                                        it.CardNo = member.CardNo;
                                    }
                                }
                            }
                        }
                        else
                        {

                            // Server mode filters the in-memory server lists by MasterID into new
                            // collections. The property setters raise change notices, so the grids
                            // pick up the new lists.
                            SalePayWayList = new ObservableCollection<salePayWayInfo>(AllSalePayWayList.ToList().FindAll(c => c.MasterID == master.ID));
                            SaleDetailList = new ObservableCollection<saleDetailInfo>(AllSaleDetailList.ToList().FindAll(c => c.MasterID == master.ID));

                            // Server rows are renumbered from 1 in list order. A bill with three
                            // details shows them as 1, 2 and 3, and its pay lines are numbered the
                            // same way.
                            int payWaySeq = 1;
                            int detailNo = 1;
                            foreach (var it in SaleDetailList)
                            {
                                it.Seq = detailNo;
                                detailNo++;
                            }
                            foreach (var it in SalePayWayList)
                            {
                                if (it.MemberID > 0)
                                {
                                    var member = ZalroDex.Service.DbService.GetMemberInfo(GlobalData.SPID, it.MemberID);
                                    if (member != null)
                                    {
                                        it.CardNo = member.CardNo;
                                    }
                                }
                                it.Seq = payWaySeq;
                                payWaySeq++;
                            }
                        }

                        //计算底部汇总
                        DetailTotalQty = SaleDetailList.Sum(c => c.Qty);
                        DetailTotalAmt = SaleDetailList.Sum(c => c.RRAmt);
                        // Every detail starts selected, so a kitchen reprint or label reprint
                        // covers the whole bill unless the user clears some rows.
                        selectALL = true;
                        GridViewSelectedAll(true);
                    }
                }
                catch
                {

                }
            }
        }


        /// <summary>
        /// Moves back one page only while above page 1. Page 1 is the floor.
        /// </summary>
        private void BtnUp_Click(object sender, RoutedEventArgs e)
        {
            int page = int.Parse(currentPage);
            if (page > 1)
            {
                UpdatePageServer(this.rowsPerPage, page - 1);
            }
        }

        /// <summary>
        /// Moves forward only while below totalPage. In local mode that value comes from the last
        /// fresh query.
        /// </summary>
        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            int page = int.Parse(currentPage);
            if (page < int.Parse(totalPage))
            {
                UpdatePageServer(this.rowsPerPage, page + 1);
            }
        }

        /// <summary>
        /// nPage rounds up from the size of SaleMasterList, which matters only in server mode,
        /// where the list holds every bill. In local mode the page is fetched again through
        /// SaleMasterLoad with a nonzero page, so the totals are kept.
        /// </summary>
        private void UpdatePageServer(int pageSize, int page)
        {
            int count = SaleMasterList.Count;
            int nPage = 0;
            if (count % pageSize == 0)
            {
                nPage = count / pageSize;
            }
            else
            {
                nPage = count / pageSize + 1;
            }

            if (!QrySerBill)
            {
                SaleMasterLoad(page);
            }
            else
            {
                // Take then Skip picks one page. With pageSize 23 and page 2, it takes the first
                // 46 rows and skips 23, leaving rows 24 to 46. The ItemsSource is a lazy query
                // over SaleMasterList.
                DataGriSaleMaster.ItemsSource = SaleMasterList.Take(pageSize * page).Skip(pageSize * (page - 1));
                totalPage = nPage.ToString();
            }
            // Set on both paths after the page change, which keeps the paging buttons' bounds in
            // step.
            currentPage = page.ToString();
        }
        /// <summary>
        /// 重打小票——收银重打小票参数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void BtnReceiptRePrint_Click(object sender, RoutedEventArgs e)
        {
            // Permission pattern shared by the handlers here. Without the permission the user sees
            // a warning and is offered authorization, and a null result from UserAuth stops the
            // action.
            bool permit = BaseService.CheckPermission(EnumPermission.BillRePrint);
            if (!permit)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.BillRePrint) == null)
                {
                    return;
                }
            }

            var master = DataGriSaleMaster.SelectedItem as saleMasterInfo;
            if (master == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst); return;
            }

            // Reprinting needs a selected bill and a Yes answer. The printing itself then happens
            // off the UI thread.
            var box = CMessageBox.Show(Constants.RePrintReceiptWarning, this.Title, CMessageBoxButton.YesNO);
            if (box != ZalroDex.Controls.CMessageBoxResult.Yes)
            {
                return;
            }

            LogHelper.NotesToFile(master.BillNo + " reprint receipts to see if this can be reprinted");

            // Printing runs on a separate thread. The lambda reads the selected bill's detail and
            // pay lists when the thread runs.
            var th = new Thread(
               () =>
               {
                   #region 重打小票
                   // A JZDUserRepName of "0" or blank uses the standard payment receipt. Any other
                   // value uses the JZD receipt handler. Both handlers are called with the same
                   // flags.
                   if (GlobalData.SysParainfo.JZDUserRepName == "0" || string.IsNullOrWhiteSpace(GlobalData.SysParainfo.JZDUserRepName))
                   {
                       ZalroDex.Service.LptControl.PrintPaymentInfoHandle(master, SaleDetailList.ToList(), SalePayWayList.ToList(), true, false, false);
                   }
                   else
                   {
                       ZalroDex.Service.LptControl.PrintUserJZDHandle(master, SaleDetailList.ToList(), SalePayWayList.ToList(), true, false, false);
                   }
                   #endregion
               }
              );
            // SetApartmentState must be called before Start. IsBackground lets the process exit
            // even while a print is still running.
            th.SetApartmentState(ApartmentState.STA);
            th.IsBackground = true;
            th.Start();
        }

        /// <summary>
        /// 重打厨打——选中的产品重新发送打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnRePrint_Click(object sender, RoutedEventArgs e)
        {
            // Kitchen reprint for the selected details only. It needs a permission, a selected
            // bill whose Status is not 0, a Yes answer, and at least one ticked detail row.
            bool permit = BaseService.CheckPermission(EnumPermission.BillRePrint);
            if (!permit)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.BillRePrint) == null)
                {
                    return;
                }
            }

            var master = DataGriSaleMaster.SelectedItem as saleMasterInfo;
            if (master == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst); return;
            }

            if (master.Status == 0)
            {
                CMessageBox.Show(Constants.RefundBillCannotRePrint); return;
            }

            var box = CMessageBox.Show(Constants.RePrintWarning, this.Title, CMessageBoxButton.YesNO);
            if (box != ZalroDex.Controls.CMessageBoxResult.Yes)
            {
                return;
            }

            // FindAll always returns a list, so the count test is what catches a bill with no
            // ticked rows.
            var selectedDetails = SaleDetailList.ToList().FindAll(c => c.IsSelected);
            if (selectedDetails == null || selectedDetails.Count <= 0)
            {
                CMessageBox.Show(Constants.SelectReprintProductFirst); return;
            }

            // Hands the bill and the chosen details to SocketPrintService.SavePrintLog, then
            // reports that the data has been sent.
            SocketPrintService.SavePrintLog(master, selectedDetails);
            CMessageBox.Show(Constants.DataHadSend);
        }
        #region 函数
        /// <summary>
        /// Sets IsSelected on every detail of the current bill. The selection handler calls it with
        /// true.
        /// </summary>
        private void GridViewSelectedAll(bool isSelected)
        {
            foreach (var it in SaleDetailList)
            {
                it.IsSelected = isSelected;
            }
        }
        private void BulletCheckBox_Checked_1(object sender, RoutedEventArgs e)
        {
        }

        private void BulletCheckBox_Unchecked_1(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region 整单退
        /// <summary>
        /// Whole-bill return. Its order is: permission, wallet-payment guard, selected bill, not
        /// itself a return, not already returned, no partly withdrawn items, confirmation, wallet
        /// warning, reason, reversing payments, saving the return records, marking the original,
        /// printing and reloading.
        /// </summary>
        private void BtnBillReturn_Click(object sender, RoutedEventArgs e)
        {
            bool permit = BaseService.CheckPermission(EnumPermission.BillReturn);
            if (!permit)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.BillReturn) == null)
                {
                    return;
                }
            }
            // Checks the pay lines before it checks the selected bill. A pay line whose PayID
            // matches no pay way ends the handler without a message.
            var payways = DbService.GetPayWay();
            foreach (var it in SalePayWayList)
            {
                var payWay = payways.FirstOrDefault(c => c.ID == it.PayID);
                if (payWay == null)
                {
                    return;
                }


                if (payWay.Code == Constants.PAY_WECHAT || payWay.Code == Constants.PAY_ALIPAY)
                {
                    string sn = BaseService.GetWoSaiTerminalSN(GlobalData.SID);
                    string key = BaseService.GetWoSaiTerminalKey(GlobalData.SID);
                    // The guard applies only when a terminal SN and key are set and the line has a
                    // trade number but no refund number. On the listed platform, with the T0 mode
                    // parameter equal to T0_MASTER_KEYVALUE, the return is refused and the user is
                    // sent to the retry screen.
                    if (!String.IsNullOrWhiteSpace(sn) && !String.IsNullOrWhiteSpace(key))
                    {
                        if (!string.IsNullOrWhiteSpace(it.wx_trade) && string.IsNullOrWhiteSpace(it.wx_refund))
                        {
                            if (!String.IsNullOrWhiteSpace(DbService.GetParams(GlobalData.SID, Constants.T0_MODE).Keyvalue))
                            {
                                if (BaseService.PaymentPlatform == EnumPaymentPlatform.LeShua && DbService.GetParams(GlobalData.SID, Constants.T0_MODE).Keyvalue == Constants.T0_MASTER_KEYVALUE)
                                {
                                    CMessageBox.Show("不能退刷卡支付的T0单据，请前往“退货/重打印”失败重试界面操作");
                                    return;
                                }
                            }
                        }
                    }

                }
            }

            var master = DataGriSaleMaster.SelectedItem as saleMasterInfo;
            if (master == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
                return;
            }

            // SaleType 2 is what BuildSaleMasterJson gives a return bill, so a return bill cannot
            // itself be returned.
            if (master.SaleType == 2)
            {
                CMessageBox.Show(Constants.RefundBillWarning);
                return;
            }

            //先去服务器拉取单据看是否被退
            ObservableCollection<saleDetailInfo> detailList = new ObservableCollection<saleDetailInfo>();
            ObservableCollection<salePayWayInfo> payWayList = new ObservableCollection<salePayWayInfo>();
            ObservableCollection<saleMemoInfo> memoList = new ObservableCollection<saleMemoInfo>();
            ObservableCollection<saleMasterInfo> masterList = new ObservableCollection<saleMasterInfo>();

            ObservableCollection<saleDetailInfo> refundDetailList = new ObservableCollection<saleDetailInfo>();
            ObservableCollection<salePayWayInfo> refundPayWayList = new ObservableCollection<salePayWayInfo>();
            ObservableCollection<saleMemoInfo> refundMemoList = new ObservableCollection<saleMemoInfo>();
            ObservableCollection<saleMasterInfo> refundMasterList = new ObservableCollection<saleMasterInfo>();
            int result = 0;
            if (GlobalData.main.IsOnLine)
            {
                result = 0;
                masterList.Clear();
                detailList.Clear();
                memoList.Clear();
                payWayList.Clear();

                refundMasterList.Clear();
                refundDetailList.Clear();
                refundMemoList.Clear();
                refundPayWayList.Clear();

                // Online, this fetches the original bill from the server by its number within one
                // second of its pay time. A failed fetch or an empty result stops the return.
                result = ClientSynRequest.GetSaleMasterInfo(master.PayTime.AddSeconds(-1).ToString(Constants.DATEFORMATSEC), master.PayTime.AddSeconds(1).ToString(Constants.DATEFORMATSEC), master.BillNo, "", "", masterList, detailList, memoList, payWayList, 0, "", "");
                if (result <= 0)
                {
                    CMessageBox.Show(master.BillNo + " failed to get bill from server!"); return;
                }
                if (masterList.Count() <= 0)
                {
                    CMessageBox.Show("service does not get this bill.");
                    return;
                }

                // Runs a second query over one day either side of the pay time, passing BillNo in
                // the slot that SaleMasterLoad leaves empty. Its return value is not checked. A
                // first hit with a non-blank RefundBillNo counts as an earlier return.
                result = ClientSynRequest.GetSaleMasterInfo(master.PayTime.AddDays(-1).ToString(Constants.DATEFORMATSEC), master.PayTime.AddDays(1).ToString(Constants.DATEFORMATSEC), "", "", master.BillNo, refundMasterList, refundDetailList, refundMemoList, refundPayWayList, 0, "", "");
                if (refundMasterList.Count() > 0 && !string.IsNullOrWhiteSpace(refundMasterList[0].RefundBillNo))
                {
                    CMessageBox.Show(Constants.BillHadRefunded);
                    return;
                }
            }
            else
            {
                // Offline, the local database alone decides whether this bill was already
                // returned.
                if (DbService.CheckRefundBill(master.BillNo))
                {
                    CMessageBox.Show(Constants.BillHadRefunded);
                    return;
                }
            }
            //存在已退菜明细,不允许退货
            if (GlobalData.main.IsOnLine)
            {
                // Any detail with a withdrawn quantity above 0 blocks a whole return. Online, the
                // server's copy of the details is checked, and offline the grid's local details
                // are checked.
                var refundedDetail = detailList.FirstOrDefault(c => c.SubQty > 0);
                if (refundedDetail != null)
                {
                    CMessageBox.Show("订单包含已退菜明细，请到退菜主界面操作后再走退货"); return;
                }
            }
            else
            {
                var refundedDetail = SaleDetailList.FirstOrDefault(c => c.SubQty > 0);
                if (refundedDetail != null)
                {
                    CMessageBox.Show("订单包含已退菜明细，请到退菜主界面操作后再走退货"); return;
                }
            }

            var confirmResult = CMessageBox.Show(Constants.RefundBillConfirmFirst + master.BillNo + Constants.REFUND_QUESTION, this.Title, CMessageBoxButton.YesNO);
            if (confirmResult == ZalroDex.Controls.CMessageBoxResult.Yes)
            {
                // For bills with a wallet trade number, when OrderReturnAmt is "0" a warning
                // naming the first such pay line is shown. Only an explicit false from ShowDialog
                // cancels the return, so a null result carries on.
                if (SalePayWayList.Where(c => !string.IsNullOrWhiteSpace(c.wx_trade)).Count() > 0)
                {
                    if (GlobalData.SysParainfo.OrderReturnAmt == "0")
                    {
                        var warning = new AlipayReturnWarning(SalePayWayList.Where(c => !string.IsNullOrWhiteSpace(c.wx_trade)).First().PayName);
                        var warningResult = warning.ShowDialog();
                        if (warningResult == false)
                        {
                            return;
                        }
                    }
                }

                RetireReason = "";

                // With retireflag "1", a reason must be picked if any reasons exist, and closing
                // the dialog cancels the return. With no reasons set up, the return goes ahead
                // with an empty reason.
                if (GlobalData.SysParainfo.retireflag == "1")
                {
                    var reasons = DbService.GetSOReasonList(1);
                    if (reasons.Count() > 0)
                    {
                        var reasonWindow = new SelectSOReason(reasons, "SaleQueryR");
                        var reasonResult = reasonWindow.ShowDialog();
                        if (reasonResult == true)
                        {
                            RetireReason = reasonWindow.SelectReason;
                        }
                        else
                        {
                            return;
                        }
                    }
                }

                LogHelper.NotesToFile(Constants.RefundBillConfirmFirst + master.BillNo + " confirmed refund,asking refund from the server");


                // true also returns member card balances. A result of −1 saves nothing, and pay
                // lines that were already reversed stay in refundedPayLines, so pressing the
                // button again reverses only the rest.
                if (RefundPayments(master, true) > 0)
                {
                    //服务器正常返回，系统继续执行
                    bool saved = UpdatePaymentDB(master);
                    // The original bill is marked as returned whatever UpdatePaymentDB reported.
                    ZalroDex.Service.DbService.UpdateMasterRefund(master.ID, false);

                    // Printing must follow UpdatePaymentDB, because it reads returnMaster and the
                    // return lists that the Build methods fill.
                    PrintRefundReceipt();

                    // Runs after BuildSaleMasterJson has taken GlobalData.main.BillNo for the
                    // return bill.
                    GlobalData.main.UpdateOrderNo();
                    GlobalData.main.InitData();
                    // The payments are already reversed, so a failed save is reported, not retried.
                    CMessageBox.Show(saved ? Constants.OperSuccess : "退款已完成，但退货记录保存失败！");
                    // A fresh query, page 0, so the list and header totals show the new return
                    // bill.
                    SaleMasterLoad();
                }
                // Inside this Yes branch the prefix is always empty.
                LogHelper.NotesToFile((confirmResult == ZalroDex.Controls.CMessageBoxResult.Yes ? "" : "cancel") + master.BillNo + " ended refund server asking");
            }
        }

        /// <summary>
        /// 整单退货调用服务器返现接口,成功返回1,失败返回-1
        /// </summary>
        /// <param name="master"></param>
        /// <returns></returns>
        private int RefundPayments(saleMasterInfo master, bool memberRefundFlag)
        {
            // Converts an amount to units of one hundredth for the payment APIs. For example,
            // RRAmt 12.34 becomes "1234". Convert.ToInt32 rounds any further fraction to the
            // nearest whole number.
            int rateofchange = 100;
            var payways = DbService.GetPayWay();
            // Pay lines are handled in list order, and the first failure returns −1 right away.
            // When the loop finishes, the result is 1.
            foreach (var it in SalePayWayList)
            {
                var payWay = payways.FirstOrDefault(c => c.ID == it.PayID);
                // Skips lines whose pay way is unknown and lines already reversed in an earlier
                // attempt.
                if (payWay == null || refundedPayLines.Contains(it))
                {
                    continue;
                }

                if (payWay.Code == Constants.PAY_MEMBER_CARD)
                {
                    // Member card balances are returned only when memberRefundFlag is true.
                    // BtnRefund_Click passes false and lets the server refund handle the card.
                    if (it.MemberID > 0 && memberRefundFlag)
                    {
                        var memberModel = DbService.GetMemberInfo(GlobalData.SPID, it.MemberID);
                        if (memberModel == null)
                        {
                            CMessageBox.Show("user doesn't exist.");
                            return -1;
                        }
                        // The member's PayID is set to the line's PayID before the balance is
                        // returned. A negative result from ReturnMemberBalance fails the whole
                        // refund.
                        memberModel.PayID = it.PayID;

                        if (MemberOnlineService.ReturnMemberBalance(memberModel, it.RRAmt.Value, 0) < 0)
                        {
                            return -1;
                        }
                        // Copies memberModel.NowMoney onto the pay line once ReturnMemberBalance
                        // has finished.
                        it.MemberNowMoney = memberModel.NowMoney;
                    }
                }
                else if (payWay.Code == Constants.PAY_WECHAT || payWay.Code == Constants.PAY_ALIPAY)
                {
                    // With OrderReturnAmt "1", the method returns 1 as soon as it reaches the
                    // first wallet line. That line is not recorded as reversed, and any later
                    // lines are not visited.
                    if (GlobalData.SysParainfo.OrderReturnAmt == "1")
                    {
                        LogHelper.NotesToFile("except pay way call return api and print!");
                        return 1;
                    }
                    #region 微信、支付宝退款逻辑

                    string sn = BaseService.GetWoSaiTerminalSN(GlobalData.SID);
                    string key = BaseService.GetWoSaiTerminalKey(GlobalData.SID);
                    // When the terminal SN or key is blank, the wallet line is not sent to any
                    // platform but is still added to refundedPayLines at the end of the loop.
                    if (!String.IsNullOrWhiteSpace(sn) && !String.IsNullOrWhiteSpace(key))
                    {
                        // A wallet line needs a trade number and no refund number yet. Otherwise
                        // the line is refused as an invalid refund.
                        if (!string.IsNullOrWhiteSpace(it.wx_trade) && string.IsNullOrWhiteSpace(it.wx_refund))
                        {
                            switch (BaseService.PaymentPlatform)
                            {
                                case EnumPaymentPlatform.ShouQianBa:
                                    // The request number is the date digits followed by six
                                    // literal zeros. The result's OrderNo is stored as the line's
                                    // refund number.
                                    string refundMoney = Convert.ToInt32(it.RRAmt * rateofchange).ToString();
                                    string outRequestNo = DateTime.Now.ToString("yyyyMMdd000000");
                                    var sqbResult = PaymentService.ShowQianBav2_refund(it.wx_trade, outRequestNo, refundMoney);
                                    if (sqbResult.Success)
                                    {
                                        it.wx_refund = sqbResult.OrderNo;
                                    }
                                    else
                                    {
                                        CMessageBox.Show("fail,detail:" + sqbResult.Message);
                                        return -1;
                                    }
                                    break;
                                case EnumPaymentPlatform.LeShua:
                                    // A direct success stores refund_id. On failure, a RespCode or
                                    // ResultCode that is present but not the success code ends the
                                    // refund. When neither code is given, the outcome is asked for
                                    // with RefundQuery.
                                    var leshuaResult = LeshuaService.Refund(it.wx_client_sn, it.wx_trade, Convert.ToInt32(it.RRAmt * rateofchange).ToString());
                                    if (leshuaResult.Success)
                                    {
                                        it.wx_refund = leshuaResult.refund_id;
                                    }
                                    else
                                    {
                                        if (!string.IsNullOrWhiteSpace(leshuaResult.RespCode) && !leshuaResult.RespCode.Equals(Constants.LESHUA_REPSCODE_SUCCESS))
                                        {
                                            CMessageBox.Show("leshua，detail:" + leshuaResult.Message);
                                            return -1;
                                        }
                                        else if (!string.IsNullOrWhiteSpace(leshuaResult.ResultCode) && !leshuaResult.ResultCode.Equals(Constants.LESHUA_RESULTCODE_SUCCESS))
                                        {
                                            CMessageBox.Show("leshua不支持的请求/响应，detail:" + leshuaResult.Message);
                                            return -1;
                                        }
                                        else
                                        {
                                            leshuaResult = LeshuaService.RefundQuery(it.wx_client_sn, it.wx_trade, leshuaResult);
                                            if (leshuaResult.Success)
                                            {
                                                // Accepts status 10, 11 or 0. Status 10 makes the
                                                // inner test false and the negation true, while
                                                // status 5 makes every part false, so it is
                                                // rejected.
                                                if (!(leshuaResult.status != 11 && leshuaResult.status != 10) || leshuaResult.status == 0)
                                                {
                                                    it.wx_refund = leshuaResult.refund_id;
                                                }
                                                else
                                                {
                                                    CMessageBox.Show("leshua，请求超时，未接受到银行退款结果，请运营人员查明原因，待条件允许时重新提交退款，detail:" + leshuaResult.Message);
                                                    return -1;
                                                }
                                            }
                                            else
                                            {
                                                CMessageBox.Show("leshua，detail:" + leshuaResult.Message);
                                                return -1;
                                            }
                                        }
                                    }
                                    break;
                                case EnumPaymentPlatform.NorvaNo:
                                    // Passes the amount in units of one hundredth twice. The
                                    // refund number comes from leshua_order_id, and the failure
                                    // handling and the RefundQuery status rule are the same as in
                                    // the previous case.
                                    var norvaNoResult = NorvaNoService.Refund(it.wx_client_sn, it.wx_trade, Convert.ToInt32(it.RRAmt * rateofchange).ToString(), Convert.ToInt32(it.RRAmt * rateofchange).ToString());
                                    if (norvaNoResult.Success)
                                    {
                                        it.wx_refund = norvaNoResult.leshua_order_id;
                                    }
                                    else
                                    {
                                        if (!string.IsNullOrWhiteSpace(norvaNoResult.RespCode) && !norvaNoResult.RespCode.Equals(Constants.NORVANO_REPSCODE_SUCCESS))
                                        {
                                            CMessageBox.Show("汇付宝，detail:" + norvaNoResult.Message);
                                            return -1;
                                        }
                                        else if (!string.IsNullOrWhiteSpace(norvaNoResult.ResultCode) && !norvaNoResult.ResultCode.Equals(Constants.NORVANO_RESULTCODE_SUCCESS))
                                        {
                                            CMessageBox.Show("汇付宝退款申请,不支持的请求/响应，detail:" + norvaNoResult.Message);
                                            return -1;
                                        }
                                        else
                                        {
                                            norvaNoResult = NorvaNoService.RefundQuery(it.wx_client_sn, it.wx_trade, norvaNoResult);
                                            if (norvaNoResult.Success)
                                            {
                                                if (!(norvaNoResult.status != 11 && norvaNoResult.status != 10) || norvaNoResult.status == 0)
                                                {
                                                    it.wx_refund = norvaNoResult.leshua_order_id;
                                                }
                                                else
                                                {
                                                    CMessageBox.Show("汇付宝，退款结果查询，请求超时，未接受到银行退款结果，请运营人员查明原因，待条件允许时重新提交退款，detail:" + norvaNoResult.Message);
                                                    return -1;
                                                }
                                            }
                                            else
                                            {
                                                CMessageBox.Show("汇付宝，退款结果查询，detail:" + norvaNoResult.Message);
                                                return -1;
                                            }
                                        }
                                    }
                                    break;
                                default:
                                    // Any other platform fails the refund without a message.
                                    return -1;
                            }
                        }
                        else
                        {
                            CMessageBox.Show(Constants.InvalidRefund);
                            return -1;
                        }
                    }
                    #endregion
                }
                else if (payWay.Code == Constants.PAY_POINT_AMT)//会员积分支付
                {
                    if (it.MemberID > 0)
                    {
                        var memberModel = DbService.GetMemberInfo(GlobalData.SPID, it.MemberID);
                        if (memberModel == null)
                        {
                            CMessageBox.Show(Constants.InvalidMemberTip);
                            return -1;
                        }

                        var result = MemberService.MemberPoint(memberModel, it.CPoint, "");
                        if (result <= 0)
                        {
                            return -1;
                        }
                        it.MemberNowMoney = memberModel.NowMoney;
                    }
                }
                else if (payWay.Code == Constants.PAY_MEMBER_OVER)
                {
                    // Unlike the member card case, this one does not depend on memberRefundFlag,
                    // so it runs during a table reversal as well.
                    if (it.MemberID > 0)
                    {
                        //会员退款，更新退款会员金额
                        var memberModel = DbService.GetMemberInfo(GlobalData.SPID, it.MemberID);
                        if (memberModel == null)
                        {
                            CMessageBox.Show(Constants.InvalidMemberTip);
                            return -1;
                        }
                        memberModel.PayID = it.PayID;

                        if (MemberOnlineService.ReturnMemberBalance(memberModel, it.RRAmt.Value, 0) < 0)
                        {
                            return -1;
                        }
                        it.MemberNowMoney = memberModel.NowMoney;
                        //写入日志
                        LogHelper.NotesToFile(">RefundPayments>" + memberModel.CardNo + "@" + it.RRAmt);
                    }
                }
                else if (payWay.Code == Constants.PAY_GIFT)
                {
                    //调用劵服务
                    if (!string.IsNullOrWhiteSpace(it.Voucher))
                    {
                        if (MemberService.CouponRolling(master.BillNo, it.Voucher) < 0)
                        {
                            return -1;
                        }

                        LogHelper.NotesToFile("RefundPayments>" + it.Voucher + " successfully refund");
                    }
                }
                // Lines whose code matches no case here, for example cash, are recorded as
                // reversed without any call.
                refundedPayLines.Add(it);
            }
            return 1;
        }
        public bool UpdatePaymentDB(saleMasterInfo master)
        {
            try
            {
                // Order matters. Detail rows take returnMaster.ID, and memos take the detail IDs.
                // Both are read after the earlier inserts, which presumably assign the IDs.
                // The result is false when any of the refund records failed to insert.
                BuildSaleMasterJson(master);
                bool saved = DbService.InsertSaleMasterInfo(returnMaster);

                BuildSaleDetailJson();
                saved &= DbService.InsertSaleDetailInfo(returnDetailList);

                BuildSaleDetailMemoJson();
                saved &= DbService.InsertSaleDetailMemoInfo(returnMemoList);

                BuildSalePayWayJson();
                saved &= DbService.InsertSalePaWayInfo(returnPayWayList);
                //更新桌台已上数量
                DbService.UpdateSaleDetailSubQty(master);

                DbService.UpdateMasterInfoAfterSave(master, false);

                // Receives the negated details. The stock update uses the absolute quantity, so
                // the sign makes no difference there.
                UpdateSaleDetailGQDT(returnDetailList);

                // Online, uploads start after the local save. Exceptions during the upload are
                // ignored and do not change the result.
                if (GlobalData.main.IsOnLine)//退货时上传数据给服务器
                {
                    try
                    {
                        GlobalData.main.RunUpLoadBWorker();
                        if (GlobalData.tableMain != null)
                        {
                            GlobalData.tableMain.RunUpLoadGQDatasBWorker();
                        }
                    }
                    catch { }
                }
                return saved;
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("Save failed:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes onto the single returnMaster object created in Window_Loaded. It takes a new bill
        /// number, the current operator and now as its times, and a link back to the original
        /// through RefundBillNo.
        /// </summary>
        public void BuildSaleMasterJson(saleMasterInfo master)
        {
            // Multiplying by −1 negates each amount. RRAmt 88 becomes −88, and a null nullable
            // amount stays null.
            int rateofchange = -1;
            try
            {
                returnMaster.SID = GlobalData.SID;
                returnMaster.SPID = GlobalData.SPID;
                returnMaster.BillNo = GlobalData.main.BillNo;
                returnMaster.PayID = GlobalData.main.loginUserID;

                returnMaster.OperID = GlobalData.main.loginUserID;
                returnMaster.WDate = System.DateTime.Now;
                returnMaster.UPFlag = 0;
                returnMaster.HandOverFlag = 0;
                returnMaster.MachNo = GlobalData.main.devicecode;
                returnMaster.DscID = 0;
                returnMaster.DscOperID = 0;
                returnMaster.Discount = 0;
                returnMaster.Status = 1;
                // SaleType 2 is the value the return and reversal handlers test to refuse
                // returning a return bill.
                returnMaster.SaleType = 2;
                returnMaster.CreateTime = System.DateTime.Now;
                returnMaster.MemberID = master.MemberID;

                returnMaster.RRAmt = master.RRAmt * rateofchange;
                returnMaster.Amt = master.Amt * rateofchange;
                returnMaster.AddAmt = master.AddAmt * (-1);
                returnMaster.DscAmt = master.DscAmt * rateofchange;
                returnMaster.PresentAmt = master.PresentAmt * rateofchange;
                returnMaster.OtherAmt = master.OtherAmt * rateofchange;

                returnMaster.PayTime = BaseService.GetNow();
                returnMaster.TableID = master.TableID;
                returnMaster.TableNo = master.TableNo;//桌台编号
                returnMaster.PersonNum = master.PersonNum;
                returnMaster.RefundBillNo = master.BillNo;//退货单的原单号
                returnMaster.DecAmt = master.DecAmt * rateofchange;
                returnMaster.ServiceAmt = master.ServiceAmt * rateofchange;
                returnMaster.minsalesdiffamt = master.minsalesdiffamt * -1;
                returnMaster.prnreceiptflag = -1;
                returnMaster.serveid = master.serveid;
            }
            catch
            {
            }
        }
        /// <summary>
        /// 生成退货单明细
        /// </summary>
        public void BuildSaleDetailJson()
        {
            int rateofchange = -1;
            try
            {
                returnDetailList.Clear();
                foreach (var it in this.SaleDetailList)
                {
                    // Takes returnMaster.ID, so UpdatePaymentDB must have inserted the return
                    // master before calling this method.
                    it.MasterID = returnMaster.ID;
                    //全部退，修改相应的值即可.
                    it.Qty = it.Qty * rateofchange;
                    it.Amt = it.Amt * rateofchange;
                    it.RRAmt = it.RRAmt * rateofchange;
                    it.AddAmt = it.AddAmt * rateofchange;
                    it.DscAmt = it.DscAmt * rateofchange;
                    it.PresentAmt = it.PresentAmt * rateofchange;
                    it.OtherAmt = it.OtherAmt * rateofchange;
                    it.DecAmt = it.DecAmt * rateofchange;
                    // Every return detail gets the same reason, taken from RetireReason.
                    it.retirereason = RetireReason;
                    returnDetailList.Add(it);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 生成主单明细备注Json
        /// </summary>
        public void BuildSaleDetailMemoJson()
        {
            returnMemoList.Clear();
            foreach (var it in returnDetailList)
            {
                foreach (var jt in it.SaleMemoList)
                {
                    jt.MasterID = it.MasterID;
                    jt.DetailID = it.ID;
                    returnMemoList.Add(jt);
                }
            }
        }
        /// <summary>
        /// Negates each pay line's RRAmt and PayAmt in place and repoints it at returnMaster.ID.
        /// </summary>
        public void BuildSalePayWayJson()
        {
            int rateofchange = -1;
            returnPayWayList.Clear();
            var payways = DbService.GetPayWay();

            foreach (var it in SalePayWayList)
            {
                it.MasterID = returnMaster.ID;
                it.RRAmt = it.RRAmt * rateofchange;
                it.PayAmt = it.PayAmt * rateofchange;
                // With OrderReturnAmt "0", wallet lines are recorded under the cash pay way. When
                // no cash pay way exists, a new paywayInfo with the cash code and the name "Cash"
                // is used, and its ID is whatever that new object holds.
                if (GlobalData.SysParainfo.OrderReturnAmt == "0")
                {
                    var payway = payways.FirstOrDefault(c => c.ID == it.PayID);
                    if (payway != null && (payway.Code == Constants.PAY_WECHAT || payway.Code == Constants.PAY_ALIPAY))
                    {
                        var cashway = payways.FirstOrDefault(c => c.Code == Constants.PAY_CASH);
                        if (cashway == null)
                        {
                            cashway = new paywayInfo { Code = Constants.PAY_CASH, Name = "Cash" };
                        }
                        it.PayCode = cashway.Code;
                        it.PayID = cashway.ID;
                        it.PayName = cashway.Name;
                    }
                }
                returnPayWayList.Add(it);
            }
        }
        #endregion


        /// <summary>
        /// （桌台）部分退货——选择需退货的具体产品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnBillPartReturn_Click(object sender, RoutedEventArgs e)
        {
            bool permit = BaseService.CheckPermission(EnumPermission.PartReturn);
            if (!permit)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.PartReturn) == null)
                {
                    return;
                }
            }

            //提前拉取服务器单据看是否被退.
            ObservableCollection<saleDetailInfo> detailList = new ObservableCollection<saleDetailInfo>();
            ObservableCollection<salePayWayInfo> payWayList = new ObservableCollection<salePayWayInfo>();
            ObservableCollection<saleMemoInfo> memoList = new ObservableCollection<saleMemoInfo>();
            ObservableCollection<saleMasterInfo> masterList = new ObservableCollection<saleMasterInfo>();

            ObservableCollection<saleDetailInfo> refundDetailList = new ObservableCollection<saleDetailInfo>();
            ObservableCollection<salePayWayInfo> refundPayWayList = new ObservableCollection<salePayWayInfo>();
            ObservableCollection<saleMemoInfo> refundMemoList = new ObservableCollection<saleMemoInfo>();
            ObservableCollection<saleMasterInfo> refundMasterList = new ObservableCollection<saleMasterInfo>();
            var master = DataGriSaleMaster.SelectedItem as saleMasterInfo;
            if (master == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
                return;
            }

            if (master.SaleType == 2)
            {
                CMessageBox.Show(Constants.RefundBillWarning);
                return;
            }

            int result = 0;
            if (GlobalData.main.IsOnLine)
            {
                result = 0;
                masterList.Clear();
                detailList.Clear();
                memoList.Clear();
                payWayList.Clear();

                refundMasterList.Clear();
                refundDetailList.Clear();
                refundMemoList.Clear();
                refundPayWayList.Clear();
                // The same pair of server queries as the whole-bill return: the bill itself within
                // one second of its pay time, then any return bill within one day.
                result = ClientSynRequest.GetSaleMasterInfo(master.PayTime.AddSeconds(-1).ToString(Constants.DATEFORMATSEC), master.PayTime.AddSeconds(1).ToString(Constants.DATEFORMATSEC), master.BillNo, "", "", masterList, detailList, memoList, payWayList, 0, "", "");
                if (result <= 0)
                {
                    CMessageBox.Show(master.BillNo + Constants.AcquireBillFailed); return;
                }
                if (masterList.Count() <= 0)
                {
                    CMessageBox.Show("service does not get this bill.");
                    return;
                }

                result = ClientSynRequest.GetSaleMasterInfo(master.PayTime.AddDays(-1).ToString(Constants.DATEFORMATSEC), master.PayTime.AddDays(1).ToString(Constants.DATEFORMATSEC), "", "", master.BillNo, refundMasterList, refundDetailList, refundMemoList, refundPayWayList, 0, "", "");
                if (refundMasterList.Count() > 0 && !string.IsNullOrWhiteSpace(refundMasterList[0].RefundBillNo))
                {
                    CMessageBox.Show(Constants.BillHadRefunded);
                    return;
                }
            }
            else
            {
                if (DbService.CheckRefundBill(master.BillNo))
                {
                    CMessageBox.Show(Constants.BillHadRefunded);
                    return;
                }
            }
            // The refusal text depends on the table mode. The check applies to both online and
            // offline bills.
            if (master.DecAmt != 0)
            {
                string warning = string.Empty;
                if (BaseService.GetShowTableMode(GlobalData.SID) == Constants.DATAIL_MODE)
                {
                    warning = Constants.PART_RELIEF_ISNOT_POSSIBLE_WHEN_BILL_IS_AN_AGREEMENT;

                }
                else
                {
                    warning = Constants.PART_RELIEF_ISNOT_POSSIBLE_WHEN_TICKET_IS_AN_AGREEMENT;
                }
                CMessageBox.Show(warning);
            }
            else
            {
                RetireReason = "";
                if (GlobalData.SysParainfo.retireflag == "1")
                {
                    var reasons = DbService.GetSOReasonList(1);
                    if (reasons.Count() > 0)
                    {
                        var reasonWindow = new SelectSOReason(reasons, "SaleQueryP");
                        var reasonResult = reasonWindow.ShowDialog();
                        if (reasonResult == true)
                        {
                            RetireReason = reasonWindow.SelectReason;
                        }
                        else
                        {
                            return;
                        }
                    }

                }

                LogHelper.NotesToFile("Ask for partial refunds from the server" + master.BillNo + "");
                if (GlobalData.main.IsOnLine)
                {
                    // Server details arrive without their memos. Each memo is attached to the
                    // detail with the same DetailID and MasterID, and the memo list is created on
                    // first use.
                    if (detailList != null && memoList != null && memoList.Count() > 0)
                    {
                        var memos = memoList.ToList();
                        foreach (var detail in detailList)
                        {
                            var memolist = memos.FindAll(c => c.DetailID == detail.DetailID && c.MasterID == detail.MasterID);
                            foreach (var memo in memolist)
                            {
                                if (detail.SaleMemoList == null)
                                {
                                    detail.SaleMemoList = new List<saleMemoInfo>();
                                }

                                detail.SaleMemoList.Add(memo);
                            }
                        }
                    }

                    // Online, the server's details go to the dialog, and offline the grid's
                    // details do. The pay lines always come from the grid. A true result reloads
                    // the bill list.
                    GlobalData.SaleRefundWin = new SaleRefund(master, detailList, SalePayWayList);
                }
                else
                {
                    GlobalData.SaleRefundWin = new SaleRefund(master, SaleDetailList, SalePayWayList);
                }
                var dialogResult = GlobalData.SaleRefundWin.ShowDialog();
                if (dialogResult == true)
                {
                    SaleMasterLoad();
                }
            }
        }

        /// <summary>
        /// 重打标签——单个产品重新打印标签
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnReLabPrint_Click(object sender, RoutedEventArgs e)
        {
            bool permit = BaseService.CheckPermission(EnumPermission.BillRePrint);
            if (!permit)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.BillRePrint) == null)
                {
                    return;
                }
            }

            var master = DataGriSaleMaster.SelectedItem as saleMasterInfo;
            if (master == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst); return;
            }

            var box = CMessageBox.Show(Constants.RePrinLabelWarning, this.Title, CMessageBoxButton.YesNO);
            if (box != ZalroDex.Controls.CMessageBoxResult.Yes)
            {
                return;
            }

            var th = new Thread(
               () =>
               {
                   #region 直连打印机本地重打标签
                   ZalroDex.Service.LptControl.PrintLabelInfoHandle(master, SaleDetailList.Where(c => c.IsSelected == true).ToList(), true, false, false);
                   #endregion
               }
              );
            th.SetApartmentState(ApartmentState.STA);
            th.IsBackground = true;

            th.Start();
        }

        /// <summary>
        /// 整单退菜
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnRefund_Click(object sender, RoutedEventArgs e)
        {
            bool permit = BaseService.CheckPermission(EnumPermission.Refund);
            if (!permit)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);

                if (BaseService.UserAuth(EnumPermission.Refund) == null)
                {
                    return;
                }
            }

            // The same wallet-payment guard as the whole-bill return, except that a pay line with
            // an unknown pay way is skipped here instead of ending the handler.
            var payways = DbService.GetPayWay();
            foreach (var it in SalePayWayList)
            {
                var payWay = payways.FirstOrDefault(c => c.ID == it.PayID);
                if (payWay == null)
                {
                    continue;
                }

                if (payWay.Code == Constants.PAY_WECHAT || payWay.Code == Constants.PAY_ALIPAY)
                {
                    string sn = BaseService.GetWoSaiTerminalSN(GlobalData.SID);
                    string key = BaseService.GetWoSaiTerminalKey(GlobalData.SID);
                    if (!String.IsNullOrWhiteSpace(sn) && !String.IsNullOrWhiteSpace(key))
                    {
                        if (!string.IsNullOrWhiteSpace(it.wx_trade) && string.IsNullOrWhiteSpace(it.wx_refund))
                        {
                            if (!String.IsNullOrWhiteSpace(DbService.GetParams(GlobalData.SID, Constants.T0_MODE).Keyvalue))
                            {
                                if (BaseService.PaymentPlatform == EnumPaymentPlatform.LeShua && DbService.GetParams(GlobalData.SID, Constants.T0_MODE).Keyvalue == Constants.T0_MASTER_KEYVALUE)
                                {
                                    CMessageBox.Show("不能退刷卡支付的T0单据，请前往“退货/重打印”失败重试界面操作");
                                    return;
                                }
                            }
                        }
                    }

                }
            }

            var master = DataGriSaleMaster.SelectedItem as saleMasterInfo;
            if (master == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
                return;
            }

            if (master.SaleType == 2)
            {
                CMessageBox.Show(Constants.RefundBillWarning);
                return;
            }

            // Only the local database is checked for an earlier return.
            if (DbService.CheckRefundBill(master.BillNo))
            {
                CMessageBox.Show(Constants.BillHadRefunded);
                return;
            }

            // A TableID of 0 means the bill has no table, so there is nothing to reverse.
            if (master.TableID == 0)
            {
                CMessageBox.Show(Constants.TableInvalid);
                return;
            }

            if (QrySerBill)
            {
                //非单机同机器且不同门店ID修改
                //防止同桌台ID造成修改到其他门店数据
                if (BaseService.GetDeviceCode(GlobalData.SID) != master.MachNo)
                {
                    CMessageBox.Show("退货需在" + master.MachNo + "机器才可以进行操作！");
                    return;
                }
            }

            //限制将上班之前的单退掉
            var handOverTime = DbService.GetHandOverTime(GlobalData.SID, master.OperID);
            if (master.PayTime < handOverTime)
            {
                CMessageBox.Show(Constants.UnableToReturnTableBillNotCurrentLogin);
                return;
            }

            //判断桌台是否还有其他账单
            var openBills = TableService.GetMasterInfoByTable(master.TableID.Value);
            if (openBills.Count > 0)
            {
                CMessageBox.Show(Constants.RefundBillConfirmFirst + master.TableNo + Constants.OTHER_CUSTOMERS_ON_THIS_TABLE);
                return;
            }

            var hasRefund = DbService.CheckSettleRefund(master.ID);
            if (hasRefund == true)
            {
                CMessageBox.Show(Constants.HANDLE_SETTLE_AGREE_NO_REFUND);
                return;
            }

            // With antisetflag "1", a reason must be picked from reason list 5 when it has
            // entries. It is passed to the server refund.
            string refundReason = "";
            if (GlobalData.SysParainfo.antisetflag == "1")
            {
                var reasons = DbService.GetSOReasonList(5);
                if (reasons.Count() > 0)
                {
                    var reasonWindow = new SelectSOReason(reasons, "SaleQueryI");
                    var reasonResult = reasonWindow.ShowDialog();
                    if (reasonResult == true)
                    {
                        refundReason = reasonWindow.SelectReason;
                    }
                    else
                    {
                        return;
                    }

                }
            }

            var confirmText = Constants.RefundBillConfirmFirst + master.BillNo + Constants.RefundBillConfirmSecond;
            var box = CMessageBox.Show(confirmText, this.Title, CMessageBoxButton.YesNO);
            if (box != ZalroDex.Controls.CMessageBoxResult.Yes)
            {
                return;
            }
            // A bill with no details stops silently after the confirmation.
            if (SaleDetailList.Count() <= 0)
            {
                return;
            }
            if (SalePayWayList.Where(c => !string.IsNullOrWhiteSpace(c.wx_trade)).Count() > 0)
            {
                if (GlobalData.SysParainfo.OrderReturnAmt == "0")
                {
                    var warning = new AlipayReturnWarning(SalePayWayList.Where(c => !string.IsNullOrWhiteSpace(c.wx_trade)).First().PayName);
                    var warningResult = warning.ShowDialog();
                    if (warningResult == false)
                    {
                        return;
                    }
                }
            }

            // TableIDs above 1000000 pack an area and a table. For 3000012, the table is 3000012 %
            // 1000000 = 12 and the area is 3000012 / 1000000 − 1 = 2. The table record is updated
            // with the full ID and that area.
            if (master.TableID > 1000000)
            {
                int tableID = (master.TableID ?? 0) % 1000000;
                var tableinfo = DbService.QueryTableInfoByID(tableID);
                if (tableinfo != null)
                {
                    int areaID = (master.TableID ?? 0) / 1000000 - 1;
                    tableinfo.OrgTableID = tableID;
                    tableinfo.ID = master.TableID ?? 0;
                    TableService.UpdateDaTaiTableInfo(tableinfo, areaID);
                }
                else
                {
                    // When table 12 is not found, the lookup uses the text from the last '_' in
                    // TableNo, including the underscore, so "A_5" looks up "_5". The first match
                    // is updated with the count from GetDaTaiTableCount.
                    var tablist = DbService.QuerySpecTableInfo(master.TableNo.Substring(master.TableNo.LastIndexOf('_')));
                    if (tablist != null)
                    {
                        int daTableCount = TableService.GetDaTaiTableCount(master.TableNo);
                        tablist[0].ID = master.TableID ?? 0;
                        TableService.UpdateDaTaiTableInfo(tablist[0], daTableCount);

                    }
                }
            }

            LogHelper.NotesToFile("Refund:" + master.BillNo + ",In agreement with the issue of whole refund, this order return involves alternative refunds, the server runs refund logic in sequence");
            var memberPayWay = DbService.GetPayWay(Constants.PAY_MEMBER_CARD);//会员
            // Finds the first pay line paid by member card. Whether one exists helps decide
            // whether the server must refund.
            var memberPay = SalePayWayList.FirstOrDefault(mem => mem.PayID == memberPayWay.ID); //会员信息
            bool existsOnServer = false;
            // An unsent local bill (UPFlag 0) still counts as a server bill when the server finds
            // it by number and amount.
            if (master.UPFlag == 0 && GlobalData.main.IsOnLine)
            {
                if (ClientSynRequest.queryMasterByBillno(master.BillNo, master.RRAmt.Value) > 0)
                {
                    existsOnServer = true;
                }
            }
            // The server refund is needed when the bill was uploaded, or has a member card line,
            // or came from a server search, or exists on the server. An unsent local bill with no
            // member card line skips it and goes straight to the local reversal.
            if ((!(master.UPFlag <= 0 && memberPay == null) || QrySerBill == true) || existsOnServer == true)
            {
                if (GlobalData.main.IsOnLine == false)
                {
                    CMessageBox.Show(Constants.OfflineExecutionWaning);
                    return;
                }
                else
                {
                    // When SaleRefund fails, the server is asked whether the bill was refunded
                    // anyway. Only a status of 1 lets the reversal continue.
                    if (ClientSynRequest.SaleRefund(master.BillNo, master.RRAmt.Value, refundReason) < 0)
                    {
                        var refundStatus = ClientSynRequest.queryBillnoYNRefund(master.BillNo, master.RRAmt.Value);
                        if (refundStatus != 1)
                        {
                            return;
                        }
                    }
                }
            }
            // false here leaves member card balances to the server refund above.
            if (RefundPayments(master, false) > 0)
            {
                // Server-sourced bills are marked through UpdateMasterRefundByServer, and local
                // bills through UpdateMasterRefund with true.
                if (QrySerBill)
                {
                    DbService.UpdateMasterRefundByServer(master);
                }
                else
                {
                    DbService.UpdateMasterRefund(master.ID, true);
                }

                // A deep copy of the bill, with its pay and write times cleared to default
                // DateTime values, new creation time, current operator, UPFlag 0, and no payer or
                // member. BillType is 1 and RefundBillNo points at the original.
                var refundMaster = master.DeepClone();
                refundMaster.PayTime = new DateTime();
                refundMaster.WDate = new DateTime();
                refundMaster.CreateTime = BaseService.GetNow();
                refundMaster.OperID = int.Parse(BaseService.GetLoginUserId());
                refundMaster.UPFlag = 0;
                refundMaster.OperCode = BaseService.GetLoginUserCode();
                refundMaster.PayID = 0;

                refundMaster.MemberID = 0;
                refundMaster.RefundBillNo = master.BillNo;
                refundMaster.ToGoUser = "";
                refundMaster.BillType = 1;
                refundMaster.RRAmt = SaleDetailList.Sum(b => b.RRAmt);
                // The details take refundMaster.ID, which they read after InsertMaster.
                TableService.InsertMaster(refundMaster);

                var priceChanged = false;
                var refundDetails = new List<saleDetailInfo>();
                foreach (var it in SaleDetailList)
                {
                    var detail = it.DeepClone();
                    detail.CreateTime = BaseService.GetNow();
                    detail.MasterID = refundMaster.ID;
                    if (detail.ProductID == 0)//临时菜不做二次打折
                    {
                        detail.DscFlag = 1;
                    }
                    //直接使用菜品价格，解决会员价部分退款后全退为折扣价的问题
                    if (master.MemberID > 0 || (detail.Discount > 0 && detail.Discount < 100))
                    {
                        priceChanged = true;
                        detail.Price = detail.PriceOrg;
                        detail.Discount = 100;
                        detail.DscFlag = DbService.GenProductdscflag(detail.ProductID);
                        if (GlobalData.SysParainfo.FullDiscount == Constants.FULL_DISCOUNT)
                        {
                            if (detail.DscFlag == 1)
                            {
                                // TryParse sets discount to 0 on failure, and 0 is ignored. For
                                // example, FullDisPercent "90" gives a discount of 90, while "abc"
                                // leaves the row at 100.
                                int discount = 100;
                                int.TryParse(GlobalData.SysParainfo.FullDisPercent, out discount);
                                if (discount != 100 && discount > 0)
                                {
                                    detail.Discount = discount;
                                }
                            }
                        }

                        // Promotion rows, and rows that another row points to through
                        // PromProductID, keep their stored amounts. Every other repriced row is
                        // recalculated by billItemInfo, which sets Amt and RRAmt to its
                        // GoodsAmount.
                        if (detail.PromFlag == 1 || SaleDetailList.ToList().FindAll(c => c.PromProductID == detail.ID).Count() > 0)
                        { }

                        else
                        {
                            //计算金额
                            var bill = new billItemInfo(detail);
                            bill.Caluate();
                            detail.Amt = bill.GoodsAmount;
                            detail.DscAmt = bill.DscAmt;
                            detail.RRAmt = bill.GoodsAmount;
                            detail.OtherAmt = bill.OtherAmt;
                        }
                    }

                    refundDetails.Add(detail);
                }
                // A non-short-circuit |, which gives the same result as ||. The master totals are
                // recomputed from the repriced details before the details are inserted.
                if (master.MemberID > 0 | priceChanged)
                {
                    refundMaster.RRAmt = refundDetails.Sum(b => b.RRAmt);
                    refundMaster.Amt = refundDetails.Sum(b => b.Amt);
                    refundMaster.DscAmt = refundDetails.Sum(b => b.DscAmt);
                    refundMaster.OtherAmt = refundDetails.Sum(b => b.OtherAmt);
                    TableService.UpdateRefundMasterRRAmt(refundMaster);
                }

                // Memos are copied after InsertDetail so each copy can take its detail's ID.
                TableService.InsertDetail(refundDetails);
                var refundMemos = new List<saleMemoInfo>();
                foreach (var it in refundDetails)
                {
                    foreach (var jt in it.SaleMemoList)
                    {
                        var memo = jt.DeepClone();
                        memo.MasterID = it.MasterID;
                        memo.DetailID = it.ID;

                        refundMemos.Add(memo);
                    }
                }
                TableService.InsertMemo(refundMemos);

                LogHelper.NotesToFile("Refund:" + master.BillNo + ",A whole order return: processed successfully");

                this.Close();
            }
        }

        /// <summary>
        /// Prints the return receipt and queues a print log. A bill without a table (TableID null
        /// or 0) always prints. A table bill prints only when BillReturnPrintReceipt is "0", so
        /// table 5 with the setting "1" prints nothing.
        /// </summary>
        private void PrintRefundReceipt()
        {
            bool print = false;
            if (returnMaster.TableID == null || returnMaster.TableID == 0)
            {
                print = true;
            }
            if (returnMaster.TableID != null && returnMaster.TableID > 0 && GlobalData.SysParainfo.BillReturnPrintReceipt == "0")
            {
                print = true;
            }

            if (!print)
            {
                return;
            }

            //打印退货小票
            ZalroDex.Service.LptControl.PrintPaymentInfoPushDrawer(returnMaster, returnDetailList, returnPayWayList, false, false, true, false);

            // The print log gets a copy with ProdChgFlag 2, which leaves returnMaster itself
            // unchanged.
            var master = returnMaster.DeepClone();
            master.ProdChgFlag = 2;
            SocketPrintService.SavePrintLog(master, returnDetailList);
        }

        /// <summary>
        /// Flips selectALL and gives every detail row the new value, so the header box and the rows
        /// always change together.
        /// </summary>
        private void CheckBoxSelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (selectALL)
            {
                selectALL = false;
                foreach (var it in SaleDetailList)
                {
                    it.IsSelected = false;
                }
            }
            else
            {
                selectALL = true;
                foreach (var it in SaleDetailList)
                {
                    it.IsSelected = true;
                }
            }
        }
        /// <summary>
        /// Gives stock back to the product warning counts. It returns early when the list is empty,
        /// when no warning data is loaded, or when either setting named below is off.
        /// </summary>
        private void UpdateSaleDetailGQDT(List<saleDetailInfo> list)
        {
            if (list == null || list.Count() <= 0)
            {
                return;
            }
            if (GlobalData.main.GetProductWarnData == null)
            {
                return;
            }
            // Stock counts are given back only in table mode 1 (main machine), and only when
            // ReturnGQByRefundFlag is on.
            if (BaseService.GetShowTableMode(GlobalData.SID) != Constants.DATAIL_MODE)
            {
                return;
            }
            if (GlobalData.SysParainfo.ReturnGQByRefundFlag != Constants.ON)
            {
                return;
            }

            List<ProductWarnInfo> changedWarnings = new List<ProductWarnInfo>();
            foreach (var it in list)
            {
                // Matches on both product and spec. Rows with no matching warning entry are
                // skipped.
                var warnInfo = GlobalData.main.GetProductWarnData.FirstOrDefault(c => c.productid == it.ProductID && c.specid == it.SpecID);
                if (warnInfo != null)
                {
                    // The absolute quantity is used, so a return detail of −2 lowers a saleqty of
                    // 10 to 8. A product on two lines is lowered twice and saved twice with the
                    // final value.
                    warnInfo.saleqty -= Math.Abs(it.Qty);
                    changedWarnings.Add(warnInfo);
                }
            }

            if (changedWarnings.Count() > 0)
            {
                foreach (var it in changedWarnings)
                {
                    TableService.TUpdateGQDT(it);
                }
            }
        }
    }
}
