/*
 * Shows one of eight report panels (sales, refund, flow, handover, member, member issue, cargo and
 * service fee), each with its own query conditions, result list and footer totals. Window_Loaded
 * creates the lists and query objects, gives every query the same starting date range, then shows
 * and loads the sales panel. Dropdown sources are loaded afterwards through the dispatcher, and
 * isAvailable turns true only once that finishes, so the guarded selection and checkbox handlers
 * stay idle until then. A menu click goes through ShowPanel, which sets reportType, shows the
 * matching panel and calls LoadData to run that report's load method. Most load methods let the
 * report service fill a list, show page one through LoadSalesummaryData and sum footer totals; the
 * pager buttons reuse that method with the page size Num. Export writes the full list through
 * separate export grids, and two print handlers format the flow and member lists as fixed-width
 * receipt text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Common.CardReader;
using ZalroDex.Controls;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Text;
using ZalroDex.Entity.deliver;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// Report.xaml 的交互逻辑
    /// </summary>
    public partial class Report : NewWindow
    {
        /// <summary>
        /// Builds only the XAML-defined visual tree; the report lists and most query objects are
        /// created later in Window_Loaded, so the properties that wrap them are null until the
        /// window has loaded.
        /// </summary>
        public Report()
        {
            InitializeComponent();
        }
        #region 属性

        //报表类型
        private EnumReportType reportType;

        //当前页
        private string currentpage;

        /// <summary>
        /// Current page number kept as text for display; the pager buttons parse it back with
        /// Int32.Parse, so it must hold a number, which LoadSalesummaryData provides every time it
        /// shows a page.
        /// </summary>
        public virtual string currentPage
        {
            get { return currentpage; }
            set
            {
                currentpage = value;
                NotifyPropertyChanged("currentPage");
            }
        }

        //总页数
        private string totalpage;

        /// <summary>
        /// Page count as text, written together with currentPage by LoadSalesummaryData; the
        /// next-page button compares the two after parsing, so with 0 pages no further page is ever
        /// loaded.
        /// </summary>
        public virtual string totalPage
        {
            get { return totalpage; }
            set
            {
                totalpage = value;
                NotifyPropertyChanged("totalPage");
            }
        }

        //销售汇总条件
        private queryInfo salequeryinfo;

        /// <summary>
        /// Sales report conditions: created in Window_Loaded, given SID and SPID by LoadData, read
        /// for SummaryFlag by LoadSalesummary and for Flag by the sales date dropdown.
        /// </summary>
        public queryInfo salequeryInfo
        {
            get { return salequeryinfo; }
            set
            {
                salequeryinfo = value;
                NotifyPropertyChanged("salequeryInfo");
            }
        }

        //退款汇总条件
        private queryInfo refundqueryinfo;

        /// <summary>
        /// Refund report conditions; its Flag drives the refund date range and LoadData stamps SID
        /// and SPID before each refund load.
        /// </summary>
        public queryInfo refundqueryInfo
        {
            get { return refundqueryinfo; }
            set
            {
                refundqueryinfo = value;
                NotifyPropertyChanged("refundqueryInfo");
            }
        }

        //流水汇总条件
        private queryInfo flowqueryinfo;

        /// <summary>
        /// Flow report conditions; besides the flow load, BtnPrint_Click_1 reads its SummaryFlag
        /// and date range to build the receipt header and layout.
        /// </summary>
        public queryInfo flowqueryInfo
        {
            get { return flowqueryinfo; }
            set
            {
                flowqueryinfo = value;
                NotifyPropertyChanged("flowqueryInfo");
            }
        }

        //交班汇总条件
        private queryInfo handoverqueryinfo;

        /// <summary>
        /// Handover report conditions, refreshed with SID and SPID in LoadData and with a new date
        /// range by the handover date dropdown.
        /// </summary>
        public queryInfo handoverqueryInfo
        {
            get { return handoverqueryinfo; }
            set
            {
                handoverqueryinfo = value;
                NotifyPropertyChanged("handoverqueryInfo");
            }
        }

        //会员汇总条件
        private queryInfo memberqueryinfo;

        /// <summary>
        /// Member report conditions; LoadData overwrites Note2 and OperID before every member load,
        /// and LoadMembersummary may fill Note from the card reader.
        /// </summary>
        public queryInfo memberqueryInfo
        {
            get { return memberqueryinfo; }
            set
            {
                memberqueryinfo = value;
                NotifyPropertyChanged("memberqueryInfo");
            }
        }

        //会员发行汇总条件
        private queryInfo memberissuequeryinfo;

        /// <summary>
        /// Member issue conditions; SummaryFlag here also chooses which export grid BtnExport_Click
        /// uses for this report.
        /// </summary>
        public queryInfo memberissuequeryInfo
        {
            get { return memberissuequeryinfo; }
            set
            {
                memberissuequeryinfo = value;
                NotifyPropertyChanged("memberissuequeryInfo");
            }
        }

        //送酒明细
        private queryInfo deliverflowqueryinfo = new queryInfo();

        /// <summary>
        /// Unlike the other query objects this one is created with the field, so it exists before
        /// Window_Loaded; QuerydeliverFlow passes only its dates and Note to the delivery service.
        /// </summary>
        public queryInfo deliverflowqueryInfo
        {
            get { return deliverflowqueryinfo; }
            set
            {
                deliverflowqueryinfo = value;
                NotifyPropertyChanged("deliverflowqueryInfo");
            }
        }

        //商品类型
        private ObservableCollection<typeInfo> productTypeList = new ObservableCollection<typeInfo>();

        /// <summary>
        /// Product type dropdown source; the setter replaces the whole collection and raises change
        /// notification, which Window_Loaded relies on when it swaps in the queried list before
        /// inserting the 全部 entry.
        /// </summary>
        public ObservableCollection<typeInfo> ProductTypeList
        {
            get { return productTypeList; }
            set
            {
                productTypeList = value;
                NotifyPropertyChanged("ProductTypeList");
            }
        }

        //支付方式
        private ObservableCollection<paywayInfo> paywayList = new ObservableCollection<paywayInfo>();

        /// <summary>
        /// Payment method dropdown source, replaced in Window_Loaded by the queried list with a 全部
        /// entry at the front.
        /// </summary>
        public ObservableCollection<paywayInfo> PaywayList
        {
            get { return paywayList; }
            set
            {
                paywayList = value;
                NotifyPropertyChanged("PaywayList");
            }
        }

        //服务员
        private ObservableCollection<userInfo> userList = new ObservableCollection<userInfo>();

        /// <summary>
        /// Cash user dropdown source for the store in GlobalData.SID, with a 全部 entry of ID 0 added
        /// first.
        /// </summary>
        public ObservableCollection<userInfo> UserList
        {
            get { return userList; }
            set
            {
                userList = value;
                NotifyPropertyChanged("UserList");
            }
        }

        //销售汇总列表
        public ObservableCollection<reportSaleInfo> ReportSaleList { get; set; }

        //退款汇总列表
        public ObservableCollection<reportSaleInfo> ReportRefundList { get; set; }

        //流水汇总列表
        public ObservableCollection<reportSaleInfo> ReportFlowList { get; set; }

        //交班汇总列表
        public ObservableCollection<reportSaleInfo> ReportHandOverList { get; set; }

        //会员列表
        public ObservableCollection<reportSaleInfo> ReportMemberList { get; set; }

        //会员发行列表
        public ObservableCollection<reportSaleInfo> ReportMemberIssueList { get; set; }

        //报表日期下拉内容
        public ObservableCollection<datagridStatusInfo> ReportDateList { get; set; }

        //销售汇总脚注
        private reportSaleInfo saleFooter = new reportSaleInfo();

        /// <summary>
        /// Replaced as a whole by whatever the sales report service returns, whereas the other
        /// footers keep their object and have amounts overwritten in place.
        /// </summary>
        public reportSaleInfo SaleFooter
        {
            get { return saleFooter; }
            set
            {
                saleFooter = value;
                NotifyPropertyChanged("SaleFooter");
            }
        }

        //退款汇总脚注
        private reportSaleInfo refundFooter = new reportSaleInfo();

        /// <summary>
        /// Only Qty and RRAmt are written, by LoadRefundsummary, as sums over the full refund list.
        /// </summary>
        public reportSaleInfo RefundFooter
        {
            get { return refundFooter; }
            set
            {
                refundFooter = value;
                NotifyPropertyChanged("RefundFooter");
            }
        }

        //流水汇总脚注
        private reportSaleInfo flowFooter = new reportSaleInfo();

        /// <summary>
        /// PayAmt, ChangeAmt and RRAmt are written by LoadFlowsummary; PayAmt also feeds the total
        /// line of the flow receipt printed by BtnPrint_Click_1.
        /// </summary>
        public reportSaleInfo FlowFooter
        {
            get { return flowFooter; }
            set
            {
                flowFooter = value;
                NotifyPropertyChanged("FlowFooter");
            }
        }

        //交班汇总脚注
        private reportSaleInfo handOverFooter = new reportSaleInfo();

        /// <summary>
        /// Holds four sums written after each handover load: Amt, RRAmt, MAmt and MRRAmt over every
        /// row in the handover list.
        /// </summary>
        public reportSaleInfo HandOverFooter
        {
            get { return handOverFooter; }
            set
            {
                handOverFooter = value;
                NotifyPropertyChanged("HandOverFooter");
            }
        }

        //会员汇总脚注
        private reportSaleInfo memberFooter = new reportSaleInfo();

        /// <summary>
        /// Only Amt is used, both under the member grid and as the total line of the member
        /// receipt.
        /// </summary>
        public reportSaleInfo MemberFooter
        {
            get { return memberFooter; }
            set
            {
                memberFooter = value;
                NotifyPropertyChanged("MemberFooter");
            }
        }

        //会员发行脚注
        private reportSaleInfo memberIssueFooter = new reportSaleInfo();

        /// <summary>
        /// PayAmt, MAmt and Amt are written after each member issue load as totals over the whole
        /// list.
        /// </summary>
        public reportSaleInfo MemberIssueFooter
        {
            get { return memberIssueFooter; }
            set
            {
                memberIssueFooter = value;
                NotifyPropertyChanged("MemberIssueFooter");
            }
        }

        //流水类型集合
        private ObservableCollection<object> flowTypeList = new ObservableCollection<object>();

        /// <summary>
        /// Holds anonymous ID/Name objects, hence the object element type; Window_Loaded adds three
        /// entries with IDs 0, 1 and 2, where 0 is the 全部 choice.
        /// </summary>
        public ObservableCollection<object> FlowTypeList
        {
            get { return flowTypeList; }
            set
            {
                flowTypeList = value;
                NotifyPropertyChanged("FlowTypeList");
            }
        }


        //送酒流水类型所选择的值
        private Int32 selectFlowType = 0;

        /// <summary>
        /// QuerydeliverFlow sends no type filter when this is 0 and otherwise sends its number as
        /// text, e.g. 2 becomes "2".
        /// </summary>
        public Int32 SelectFlowType
        {
            get { return selectFlowType; }
            set
            {
                selectFlowType = value;
                NotifyPropertyChanged("SelectFlowType");
            }
        }

        //送酒流水集合
        private ObservableCollection<DeliverFlowInfo> _deliverflowlist = new ObservableCollection<DeliverFlowInfo>();

        /// <summary>
        /// Replaced with a new collection on each non-null delivery result, but cleared in place
        /// when the service returns null.
        /// </summary>
        public ObservableCollection<DeliverFlowInfo> DeliverFlowList
        {
            get { return _deliverflowlist; }
            set
            {
                _deliverflowlist = value;
                NotifyPropertyChanged("DeliverFlowList");
            }
        }

        //底部合计
        private FlowTotalWaterInfo _flowTotalWaterInfo = new FlowTotalWaterInfo();

        /// <summary>
        /// Totals under the delivery grid; QuerydeliverFlow overwrites its four fields on the same
        /// object rather than assigning a new one, so a query never goes through this setter.
        /// </summary>
        public FlowTotalWaterInfo flowTotalWaterInfo
        {
            get { return _flowTotalWaterInfo; }
            set
            {
                _flowTotalWaterInfo = value;
                NotifyPropertyChanged("flowTotalWaterInfo");
            }
        }

        //服务费统计报表条件
        private queryInfo serviceamtqueryinfo;

        /// <summary>
        /// Service fee conditions; LoadServiceAmtberIssuesummary sets SID and SPID on it at each
        /// load.
        /// </summary>
        public queryInfo serviceAmtqueryInfo
        {
            get { return serviceamtqueryinfo; }
            set
            {
                serviceamtqueryinfo = value;
                NotifyPropertyChanged("serviceAmtqueryInfo");
            }
        }

        //服务费统计报表结果集
        private ObservableCollection<saleServiceAmtFlowInfo> _reportServiceAmtList = new ObservableCollection<saleServiceAmtFlowInfo>();

        /// <summary>
        /// Initialized at the field, then replaced with a fresh collection in Window_Loaded before
        /// the first load.
        /// </summary>
        public ObservableCollection<saleServiceAmtFlowInfo> ReportServiceAmtList
        {
            get { return _reportServiceAmtList; }
            set
            {
                _reportServiceAmtList = value;
                NotifyPropertyChanged("ReportServiceAmtList");
            }
        }

        //服务费统计报表统计底部
        private saleServiceAmtFlowInfo serviceAmtFooter = new saleServiceAmtFlowInfo();

        /// <summary>
        /// Only serviceamt is written, as the sum of that field over every service fee row.
        /// </summary>
        public saleServiceAmtFlowInfo ServiceAmtFooter
        {
            get { return serviceAmtFooter; }
            set
            {
                serviceAmtFooter = value;
                NotifyPropertyChanged("ServiceAmtFooter");
            }
        }

        //下拉数据是否已加载
        private bool isAvailable = false;

        //送酒服务
        private DeliverService mService = new DeliverService();

        //每页行数
        private int Num = Convert.ToInt32((SystemParameters.WorkArea.Height - 190) / 35) - 1;

        #endregion

        #region 事件

        //页面加载事件
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The lists must exist before ShowPanel at the end of this handler, since LoadData
            // hands them to the report service and pages them straight away.
            ReportSaleList = new ObservableCollection<reportSaleInfo>();
            ReportRefundList = new ObservableCollection<reportSaleInfo>();
            ReportFlowList = new ObservableCollection<reportSaleInfo>();
            ReportHandOverList = new ObservableCollection<reportSaleInfo>();
            ReportMemberList = new ObservableCollection<reportSaleInfo>();
            ReportMemberIssueList = new ObservableCollection<reportSaleInfo>();
            ReportServiceAmtList = new ObservableCollection<saleServiceAmtFlowInfo>();

            // Fresh query objects for seven reports; the delivery query already exists from its
            // field initializer and is not replaced here.
            salequeryInfo = new queryInfo();
            refundqueryInfo = new queryInfo();
            flowqueryInfo = new queryInfo();
            handoverqueryInfo = new queryInfo();
            memberqueryInfo = new queryInfo();
            memberissuequeryInfo = new queryInfo();
            serviceAmtqueryInfo = new queryInfo();

            // A custom logo is loaded only when OEMService reports a positive OEMID and a
            // non-blank picture path; the path may be relative or absolute.
            if (OEMService.OEMID > 0 && !string.IsNullOrWhiteSpace(OEMService.MainLogoPic))
            {
                logImage.Source = new BitmapImage(new Uri(OEMService.MainLogoPic, UriKind.RelativeOrAbsolute));
            }

            // One date range, computed from the new sales query's Flag, is copied into all eight
            // query objects so every report starts on the same period; each panel's date dropdown
            // later recomputes only its own range.
            string minDate = "";
            string maxDate = "";
            ReportDateService.GetReportDate(salequeryInfo.Flag, ref minDate, ref maxDate);
            
            salequeryInfo.MinDate = minDate;
            salequeryInfo.MaxDate = maxDate;
            refundqueryInfo.MinDate = minDate;
            refundqueryInfo.MaxDate = maxDate;
            flowqueryInfo.MinDate = minDate;
            flowqueryInfo.MaxDate = maxDate;
            handoverqueryInfo.MinDate = minDate;
            handoverqueryInfo.MaxDate = maxDate;
            memberqueryInfo.MinDate = minDate;
            memberqueryInfo.MaxDate = maxDate;
            memberissuequeryInfo.MinDate = minDate;
            memberissuequeryInfo.MaxDate = maxDate;
            deliverflowqueryInfo.MinDate = minDate;
            deliverflowqueryInfo.MaxDate = maxDate;
            serviceAmtqueryInfo.MinDate = minDate;
            serviceAmtqueryInfo.MaxDate = maxDate;



            // Menus are trimmed before the sales panel is shown, and ShowPanel loads the sales
            // report right here, so sales data are in place before the queued dropdown work below
            // runs.
            showMenu();
            ShowPanel("Sale");
            
            // The dropdown setup is queued on the dispatcher and runs after this handler returns;
            // isAvailable stays false until it finishes, so selection and checkbox events raised
            // meanwhile do not reload reports. If any step throws, the message is logged,
            // isAvailable remains false and the guarded handlers stay inert for the life of the
            // window.
            this.Dispatcher.BeginInvoke((Action)delegate
            {
                try
                {
                    //商品类型下拉赋值
                    ProductTypeList = DbService.QueryProductType(GlobalData.SPID).ToObservableCollection();

                    //初始添加全部项
                    typeInfo _typeInitInfo = new typeInfo();
                    // The 全部 entry gets ID 0 and is put at index 0, ahead of every queried type.
                    _typeInitInfo.ID = 0;
                    _typeInitInfo.SPID = GlobalData.SPID;
                    _typeInitInfo.Name = "全部";
                    ProductTypeList.Insert(0, _typeInitInfo);

                    // An extra entry with ID 999 is appended after the queried types, so it sits
                    // last in the list.
                    ProductTypeList.Add(new typeInfo { ID = 999, SPID = GlobalData.SPID, Name = "散装" });

                    //支付方式下拉赋值
                    PaywayList = DbService.GetPayWay().ToObservableCollection();

                    //初始添加全部项
                    paywayInfo _paywayInitInfo = new paywayInfo();
                    // Same pattern as the product types: a 全部 entry with ID 0 placed before the
                    // queried payment methods.
                    _paywayInitInfo.ID = 0;
                    _paywayInitInfo.SPID = GlobalData.SPID;
                    _paywayInitInfo.Name = "全部";
                    PaywayList.Insert(0, _paywayInitInfo);

                    //服务员下拉赋值
                    UserList = DbService.GetCashUserList(GlobalData.SID).ToObservableCollection();

                    //初始添加全部项
                    userInfo _userInitInfo = new userInfo();
                    // The 全部 user entry takes ID 0 and goes in front of the cash users returned
                    // for this store.
                    _userInitInfo.ID = 0;
                    _userInitInfo.SPID = GlobalData.SPID;
                    _userInitInfo.Name = "全部";
                    UserList.Insert(0, _userInitInfo);

                    // ReportDateList is an auto-property without a notifying setter, so the change
                    // is announced by hand before the same list becomes ItemsSource of seven date
                    // dropdowns.
                    ReportDateList = BaseService.GetReportDate();
                    NotifyPropertyChanged("ReportDateList");

                    comboxSaleDateList.ItemsSource = ReportDateList;
                    comboxRefundDateList.ItemsSource = ReportDateList;
                    comboxFlowDateList.ItemsSource = ReportDateList;
                    comboxHandOverDateList.ItemsSource = ReportDateList;
                    comboxMemberDateList.ItemsSource = ReportDateList;
                    comboxMemberIssueDateList.ItemsSource = ReportDateList;
                    comboxServiceAmtDateList.ItemsSource = ReportDateList;

                    // Grid heights follow the main container's current height: the sales and flow
                    // grids get 115 less, the other grids 80 less.
                    DataGridSale.Height = this.main.ActualHeight - 115;
                    DataGridRefund.Height = this.main.ActualHeight - 80;
                    DataGridFlow.Height = this.main.ActualHeight - 115;
                    DataGridHandOver.Height = this.main.ActualHeight - 80;
                    DataGridMember.Height = this.main.ActualHeight - 80;
                    DataGridMemberIssue.Height = this.main.ActualHeight - 80;
                    DataGridMemberIssueSummary.Height = this.main.ActualHeight - 80;

                    this.CargoDetail.Height = this.main.ActualHeight - 80;
                    this.DataGridServiceAmt.Height = this.main.ActualHeight - 80;

                    // Set last, so it only becomes true when every dropdown source above loaded
                    // without throwing.
                    isAvailable = true;
                }
                catch (Exception ex)
                {
                    LogHelper.NotesToFile("请检查网络是否正常" + ex.Message);
                }
            }, new object[0]);

            // These entries are added synchronously, so the delivery type list is filled before
            // the queued dropdown work runs.
            FlowTypeList.Add(new { ID = 0, Name = "全部" });
            FlowTypeList.Add(new { ID = 1, Name = "正常送酒" });
            FlowTypeList.Add(new { ID = 2, Name = "送酒撤销" });
        }

        //根据权限显示菜单
        private void showMenu()
        {
            // Without the member report permission both member menu buttons are collapsed, so the
            // Member and MemberIssue panels cannot be opened from the menu.
            bool hasPermission = BaseService.CheckPermission(EnumPermission.MemberReport);
            if (!hasPermission)
            {
                this.Member.Visibility = System.Windows.Visibility.Collapsed;
                MemberIssue.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        //菜单切换
        private void MenuButton_Click(Object a, RoutedEventArgs c)
        {
            // OriginalSource is used, so only a click whose source is itself a Button goes
            // further; its Name is the panel key, so a menu button must share its name with a
            // panel called Name + "Panel".
            Button button = c.OriginalSource as Button;
            if (button != null)
            {
                string name = button.Name;
                ShowPanel(name);
                // Every menu button is reset to the inactive brush before the clicked one gets the
                // highlight brush; a menu button left out of this reset would keep its highlight
                // after another is chosen.
                Sale.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF3C4B5C"));
                Refund.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF3C4B5C"));
                Flow.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF3C4B5C"));
                this.HandOver.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF3C4B5C"));
                this.Member.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF3C4B5C"));
                MemberIssue.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF3C4B5C"));
                Cargo.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF3C4B5C"));
                ServiceAmt.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF3C4B5C"));
                button.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF1E88E5"));
            }
        }

        private void ShowPanel(String name)
        {
            // An unknown name leaves reportType unchanged, so LoadData below reloads the
            // previously selected report.
            switch (name)
            {
                case "Sale":
                    reportType = EnumReportType.Sale;
                    break;
                case "Refund":
                    reportType = EnumReportType.Refund;
                    break;
                case "Flow":
                    reportType = EnumReportType.Flow;
                    break;
                case "HandOver":
                    reportType = EnumReportType.HandOver;
                    break;
                case "Member":
                    reportType = EnumReportType.Member;
                    break;
                case "MemberIssue":
                    reportType = EnumReportType.MemberIssue;
                    break;
                case "Cargo":
                    reportType = EnumReportType.Cargo;
                    break;
                case "ServiceAmt":
                    reportType = EnumReportType.ServiceAmt;
                    break;
            }
            // Every StackPanel found for "Panel" is collapsed first, then only the one named name
            // + "Panel" is shown, e.g. "Flow" shows FlowPanel.
            List<StackPanel> list = main.GetChildsByBlueName<StackPanel>("Panel");
            foreach (StackPanel panel in list)
                panel.Visibility = System.Windows.Visibility.Collapsed;

            string panelname = name + "Panel";
            StackPanel currentpanel = main.GetChildByName<StackPanel>(panelname);
            currentpanel.Visibility = System.Windows.Visibility.Visible;
            // Each panel switch calls LoadData, which reloads that report with its current query
            // conditions.
            LoadData();
        }

        private void LoadData()
        {
            // Page size = round((work area height - 190) / 35) - 1; e.g. a 1040-pixel work area
            // gives 850 / 35 = 24.29, rounded to 24, so 23 rows per page.
            Num = Convert.ToInt32((SystemParameters.WorkArea.Height - 190) / 35) - 1;
            switch (reportType)
            {
                case EnumReportType.Sale:
                    salequeryInfo.SID = GlobalData.SID;
                    salequeryInfo.SPID = GlobalData.SPID;
                    LoadSalesummary();
                    break;
                case EnumReportType.Refund:
                    refundqueryInfo.SID = GlobalData.SID;
                    refundqueryInfo.SPID = GlobalData.SPID;
                    LoadRefundsummary();
                    break;
                case EnumReportType.Flow:
                    flowqueryInfo.SID = GlobalData.SID;
                    flowqueryInfo.SPID = GlobalData.SPID;
                    // The flow panel reserves 40 more pixels, so the same 1040-pixel area gives
                    // round(810 / 35) - 1 = 23 - 1 = 22 rows.
                    Num = Convert.ToInt32((SystemParameters.WorkArea.Height - 230) / 35) - 1;
                    LoadFlowsummary();
                    break;
                case EnumReportType.HandOver:
                    handoverqueryInfo.SID = GlobalData.SID;
                    handoverqueryInfo.SPID = GlobalData.SPID;
                    LoadHandOversummary();
                    break;
                case EnumReportType.Member:
                    memberqueryInfo.SID = GlobalData.SID;
                    memberqueryInfo.SPID = GlobalData.SPID;
                    memberqueryInfo.Note2 = "2";  //筛选会员销售记录
                    // OperID is reset to 0 on every member load, overriding any operator value
                    // left in the query.
                    memberqueryInfo.OperID = 0;
                    LoadMembersummary();
                    break;
                case EnumReportType.MemberIssue:
                    memberissuequeryInfo.SID = GlobalData.SID;
                    memberissuequeryInfo.SPID = GlobalData.SPID;
                    memberissuequeryInfo.Note2 = "12";  //筛选会员发行记录
                    LoadMemberIssuesummary();
                    break;
                // The delivery report takes no SID or SPID here and does not go through the pager.
                case EnumReportType.Cargo:
                    QuerydeliverFlow();
                    break;
                // The service fee load stamps SID and SPID itself.
                case EnumReportType.ServiceAmt:
                    LoadServiceAmtberIssuesummary();
                    break;
            }
        }

        private void QuerydeliverFlow()
        {
            // 0 stands for all types, so null is sent instead of a filter value.
            string optType = SelectFlowType == 0 ? null : SelectFlowType.ToString();
            // Only the date range, the type text and Note from the delivery query are passed to
            // the service.
            List<DeliverFlowInfo> resultlist = this.mService.GetDeliverRoport(deliverflowqueryInfo.MinDate, deliverflowqueryInfo.MaxDate, optType, deliverflowqueryInfo.Note);

            // On a result the list is replaced and the four totals are summed over all rows; e.g.
            // two rows with productprice 30 and 50 give a ProductpriceTotal of 80.
            if (resultlist != null)
            {
                DeliverFlowList = resultlist.ToObservableCollection();
                flowTotalWaterInfo.ProductpriceTotal = DeliverFlowList.Sum(i => i.productprice);
                flowTotalWaterInfo.ServiceamtTotal = DeliverFlowList.Sum(i => i.serviceamt);
                flowTotalWaterInfo.ServicerramtTotal = DeliverFlowList.Sum(i => i.servicerramt);
                flowTotalWaterInfo.AccessNumber = DeliverFlowList.Sum(i => i.flownum);
            }
            else
            {
                // A null result zeroes the totals and empties the existing list in place rather
                // than replacing it.
                flowTotalWaterInfo.ProductpriceTotal = 0;
                flowTotalWaterInfo.ServiceamtTotal = 0;
                flowTotalWaterInfo.ServicerramtTotal = 0;
                flowTotalWaterInfo.AccessNumber = 0;
                DeliverFlowList.Clear();
            }
        }

        //分页加载表格数据
        private void LoadSalesummaryData(Int32 size, Int32 current)
        {
            // total stays 0 for a report type with no case here, such as Cargo, which then counts
            // 0 pages.
            Int32 total = 0;
            switch (reportType)
            {
                case EnumReportType.Sale:
                    total = ReportSaleList.Count;
                    break;
                case EnumReportType.Refund:
                    total = ReportRefundList.Count;
                    break;
                case EnumReportType.Flow:
                    total = ReportFlowList.Count;
                    break;
                case EnumReportType.HandOver:
                    total = ReportHandOverList.Count;
                    break;
                case EnumReportType.Member:
                    total = ReportMemberList.Count;
                    break;
                case EnumReportType.MemberIssue:
                    total = ReportMemberIssueList.Count;
                    break;
                case EnumReportType.ServiceAmt:
                    total = ReportServiceAmtList.Count;
                    break;
            }
            // shangyiye is the page count rounded up: with 50 rows and 23 per page, 50 % 23 = 4,
            // so 50 / 23 + 1 = 3 pages; 46 rows give exactly 2, and 0 rows give 0.
            Int32 shangyiye = 0;
            if (total % size == 0)
            {
                shangyiye = total / size;
            }
            else
            {
                shangyiye = total / size + 1;
            }
            switch (reportType)
            {
                case EnumReportType.Sale:
                    // Take then Skip selects one page: for page 3 of 23 rows, Take(69).Skip(46)
                    // yields items 46 to 68, or fewer when the list is shorter. The query is
                    // deferred, so it runs over the list when the grid enumerates it.
                    DataGridSale.ItemsSource = ReportSaleList.Take(size * current).Skip((current - 1) * size);
                    break;
                case EnumReportType.Refund:
                    DataGridRefund.ItemsSource = ReportRefundList.Take(size * current).Skip((current - 1) * size);
                    break;
                case EnumReportType.Flow:
                    DataGridFlow.ItemsSource = ReportFlowList.Take(size * current).Skip((current - 1) * size);
                    break;
                case EnumReportType.HandOver:
                    DataGridHandOver.ItemsSource = ReportHandOverList.Take(size * current).Skip((current - 1) * size);
                    break;
                case EnumReportType.Member:
                    DataGridMember.ItemsSource = ReportMemberList.Take(size * current).Skip((current - 1) * size);
                    break;
                case EnumReportType.MemberIssue:
                    DataGridMemberIssue.ItemsSource = ReportMemberIssueList.Take(size * current).Skip((current - 1) * size);
                    // Both member issue grids get the same page; the checkbox handlers decide
                    // which of the two is visible.
                    DataGridMemberIssueSummary.ItemsSource = ReportMemberIssueList.Take(size * current).Skip((current - 1) * size);
                    break;
                case EnumReportType.ServiceAmt:
                    DataGridServiceAmt.ItemsSource = ReportServiceAmtList.Take(size * current).Skip((current - 1) * size);
                    break;
            }

            // The counters are written after the grid source so the pager compares against the
            // page just shown; current is stored even when there are 0 pages.
            totalPage = shangyiye.ToString();
            currentPage = current.ToString();
        }


        private void BtnUp_Click(Object a, RoutedEventArgs c)
        {
            // Moves back one page unless already on the first; relies on currentPage having been
            // set by an earlier load.
            var pageindex = Int32.Parse(currentPage);
            if (pageindex > 1)
            {
                LoadSalesummaryData(Num, pageindex - 1);
            }
        }

        private void Button_Click_4(Object a, RoutedEventArgs c)
        {
            // Moves forward only while the current page is below the page count, so on the last
            // page or with 0 pages nothing happens.
            var pageindex = Int32.Parse(currentPage);
            var pageCont = Int32.Parse(totalPage);
            if (pageindex < pageCont)
            {
                LoadSalesummaryData(Num, pageindex + 1);
            }
        }

        private void BtnShortCutReturn_Click(Object a, RoutedEventArgs c)
        {
            this.Close();
        }

        #region 销售
        //查询数据
        private void BtnSearchSale_Click(Object a, RoutedEventArgs c)
        {
            // Reruns the sales load with the conditions currently in salequeryInfo and shows page
            // 1.
            this.LoadSalesummary();
        }


        //加载表格数据
        private void LoadSalesummary()
        {
            //是否汇总
            if (salequeryInfo.SummaryFlag == 1)
            {
                //设置内容
                this.SaleFooter = ReportDBService.GenSaleSummaryReportData(this.salequeryInfo, this.ReportSaleList);
                //设置隐藏列
                this.DataGridSale_Code.Visibility = System.Windows.Visibility.Collapsed;
                this.DataGridSale_Name.Visibility = System.Windows.Visibility.Collapsed;
                this.DataGridSale_SpecUnit.Visibility = System.Windows.Visibility.Collapsed;

                // The footer cells for the same three fields are hidden along with the grid
                // columns, so grid and footer change together.
                saleFooterCode.Visibility = System.Windows.Visibility.Collapsed;
                saleFooterName.Visibility = System.Windows.Visibility.Collapsed;
                saleFooterSpecUnit.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                //设置内容
                this.SaleFooter = ReportDBService.GenSaleReportData(this.salequeryInfo, this.ReportSaleList);

                //设置显示列
                this.DataGridSale_Code.Visibility = System.Windows.Visibility.Visible;
                this.DataGridSale_Name.Visibility = System.Windows.Visibility.Visible;
                this.DataGridSale_SpecUnit.Visibility = System.Windows.Visibility.Visible;

                // Detail mode shows the three columns and their footer cells again, undoing the
                // summary layout.
                saleFooterCode.Visibility = System.Windows.Visibility.Visible;
                saleFooterName.Visibility = System.Windows.Visibility.Visible;
                saleFooterSpecUnit.Visibility = System.Windows.Visibility.Visible;

            }

            // Every reload goes back to page 1, whatever page was shown before.
            this.LoadSalesummaryData(this.Num, 1);
        }

        private void inputCardStatusMember_KeyUp(Object sender, KeyEventArgs e)
        {
            // Reloads on every key release, without the isAvailable check the dropdown handlers
            // use.
            LoadSalesummary();
        }

        private void BulletCheckBox_Checked_1(Object sender, RoutedEventArgs e)
        {
            // Checking and unchecking both reload; whether summary or detail data come back is
            // decided by salequeryInfo.SummaryFlag inside LoadSalesummary.
            if (isAvailable)
            {
                LoadSalesummary();
            }
        }

        private void BulletCheckBox_Unchecked_1(Object sender, RoutedEventArgs e)
        {
            if (isAvailable)
            {
                LoadSalesummary();
            }
        }

        private void comboxProduct_SelectionChanged(Object a, SelectionChangedEventArgs c)
        {
            // A product type change reloads the sales report once the dropdown data are available.
            if (isAvailable)
            {
                LoadSalesummary();
            }
        }

        private void comboxSaleDateList_SelectionChanged(Object a, SelectionChangedEventArgs c)
        {
            if (isAvailable)
            {
                // The date range is recomputed from this query's Flag before loading, so only the
                // sales range changes and other panels keep theirs.
                string minDate = "";
                string maxDate = "";
                ReportDateService.GetReportDate(salequeryInfo.Flag, ref minDate, ref maxDate);
                salequeryInfo.MinDate = minDate;
                salequeryInfo.MaxDate = maxDate;
                LoadSalesummary();
            }
        }
        #endregion

        #region 退款
        //加载表格数据
        private void LoadRefundsummary()
        {

            //设置内容
            ReportDBService.GenRefundReportData(this.refundqueryInfo, this.ReportRefundList);

            // The page is shown before the footer sums, and both sums cover the whole list rather
            // than the visible page; e.g. Qty 2 and 3 on different pages still total 5.
            this.LoadSalesummaryData(this.Num, 1);

            this.RefundFooter.Qty = this.ReportRefundList.Sum(s => s.Qty);
            this.RefundFooter.RRAmt = this.ReportRefundList.Sum(s => s.RRAmt);
        }

        private void searchRefundSummary_Click(Object a, RoutedEventArgs c)
        {
            this.LoadRefundsummary();
        }

        private void inputRefundProduct_KeyUp(Object sender, KeyEventArgs e)
        {
            // Reloads on every key release in the refund input, without waiting for isAvailable.
            LoadRefundsummary();
        }

        private void comboxRefundDateList_SelectionChanged(Object a, SelectionChangedEventArgs c)
        {
            if (isAvailable)
            {
                string minDate = "";
                string maxDate = "";
                // Only the refund query's range is recomputed here, from its own Flag.
                ReportDateService.GetReportDate(refundqueryInfo.Flag, ref minDate, ref maxDate);
                refundqueryInfo.MinDate = minDate;
                refundqueryInfo.MaxDate = maxDate;
                LoadRefundsummary();
            }
        }
        #endregion

        #region 流水
        //加载表格数据
        private void LoadFlowsummary()
        {
            //是否汇总
            if (flowqueryInfo.SummaryFlag == 1)
            {
                //设置内容
                ReportDBService.GenFlowSummaryReportData(this.flowqueryInfo, this.ReportFlowList);

                //设置隐藏列
                this.flowColOperName.Visibility = System.Windows.Visibility.Collapsed;
                this.flowColBillNo.Visibility = System.Windows.Visibility.Collapsed;
                this.flowColCardNo.Visibility = System.Windows.Visibility.Collapsed;
                this.flowColCreateTime.Visibility = System.Windows.Visibility.Collapsed;
                this.flowColSeatName.Visibility = System.Windows.Visibility.Collapsed;


                // Only the operator and bill number footer cells follow the summary switch; the
                // footer name cell shows 合计 in summary mode and is blanked in detail mode.
                this.flowFooterColOperName.Visibility = System.Windows.Visibility.Collapsed;
                this.flowFooterColBillNo.Visibility = System.Windows.Visibility.Collapsed;

                flowFooterColName.Text = "合计";
            }
            else
            {

                //设置内容
                ReportDBService.GenFlowReportData(this.flowqueryInfo, this.ReportFlowList);

                //设置显示列
                this.flowColOperName.Visibility = System.Windows.Visibility.Visible;
                this.flowColBillNo.Visibility = System.Windows.Visibility.Visible;
                this.flowColCardNo.Visibility = System.Windows.Visibility.Visible;
                this.flowColCreateTime.Visibility = System.Windows.Visibility.Visible;
                this.flowColSeatName.Visibility = System.Windows.Visibility.Visible;


                this.flowFooterColOperName.Visibility = System.Windows.Visibility.Visible;
                this.flowFooterColBillNo.Visibility = System.Windows.Visibility.Visible;

                flowFooterColName.Text = "";

            }


            // Footer sums are taken after paging and run over the whole flow list, not just the
            // shown page.
            this.LoadSalesummaryData(this.Num, 1);

            this.FlowFooter.PayAmt = this.ReportFlowList.Sum(s => s.PayAmt);
            this.FlowFooter.ChangeAmt = this.ReportFlowList.Sum(s => s.ChangeAmt);
            // RRAmt skips rows whose trimmed Name is 退款合计 or 小计, while PayAmt and ChangeAmt above
            // include every row.
            this.FlowFooter.RRAmt = this.ReportFlowList.Where(c => c.Name.Trim() != "退款合计" && c.Name.Trim() != "小计").Sum(s => s.RRAmt);
        }

        private void searchFlowSummary_Click(Object a, RoutedEventArgs c)
        {
            this.LoadFlowsummary();
        }

        private void inputFlow_KeyUp(Object sender, KeyEventArgs e)
        {
            // Reloads on every key release in the flow input, without the isAvailable guard.
            this.LoadFlowsummary();
        }

        private void comboxFlowWay_SelectionChanged(Object a, SelectionChangedEventArgs c)
        {
            // A payment method change reloads the flow report once the dropdown data are
            // available.
            if (isAvailable)
            {
                this.LoadFlowsummary();
            }
        }

        private void BulletCheckBox_Checked_3(Object sender, RoutedEventArgs e)
        {
            // Toggling summary mode switches LoadFlowsummary between the summary and detail
            // service calls and column layouts.
            if (isAvailable)
            {
                this.LoadFlowsummary();
            }
        }

        private void BulletCheckBox_Unchecked_3(Object sender, RoutedEventArgs e)
        {
            if (isAvailable)
            {
                this.LoadFlowsummary();
            }
        }

        private void comboxFlowDateList_SelectionChanged(Object a, SelectionChangedEventArgs c)
        {
            if (isAvailable)
            {
                string minDate = "";
                string maxDate = "";
                // The flow range is recomputed from flowqueryInfo.Flag, which also sets the dates
                // shown on the printed flow receipt.
                ReportDateService.GetReportDate(flowqueryInfo.Flag, ref minDate, ref maxDate);
                flowqueryInfo.MinDate = minDate;
                flowqueryInfo.MaxDate = maxDate;


                this.LoadFlowsummary();
            }
        }

        private void comboxFlowOper_SelectionChanged(Object a, SelectionChangedEventArgs c)
        {
            // An operator change reloads the flow report with the updated conditions.
            if (isAvailable)
            {
                this.LoadFlowsummary();
            }
        }
        #endregion

        #region 交班
        //加载表格数据
        private void LoadHandOversummary()
        {
            //设置内容
            ReportDBService.GenHandOverReportData(this.handoverqueryInfo, this.ReportHandOverList);

            // Footer sums are taken after paging and cover the full handover list.
            this.LoadSalesummaryData(this.Num, 1);

            // All four footer amounts are totals over every handover row, e.g. Amt 100 and 250
            // give 350.
            this.HandOverFooter.Amt = ReportHandOverList.Sum(s => s.Amt);
            this.HandOverFooter.RRAmt = ReportHandOverList.Sum(s => s.RRAmt);
            this.HandOverFooter.MAmt = ReportHandOverList.Sum(s => s.MAmt);
            this.HandOverFooter.MRRAmt = ReportHandOverList.Sum(s => s.MRRAmt);
        }

        private void BtnSearchHandOver_Click(Object a, RoutedEventArgs c)
        {
            LoadHandOversummary();
        }

        private void comboxShift_SelectionChanged(Object a, SelectionChangedEventArgs c)
        {
            // A shift change reloads the handover report once the dropdown data are available.
            if (isAvailable)
            {
                LoadHandOversummary();
            }
        }

        private void comboxHandOverDateList_SelectionChanged(Object a, SelectionChangedEventArgs c)
        {
            if (isAvailable)
            {
                string minDate = "";
                string maxDate = "";
                // Only the handover query's dates change; other reports keep their ranges.
                ReportDateService.GetReportDate(handoverqueryInfo.Flag, ref minDate, ref maxDate);
                handoverqueryInfo.MinDate = minDate;
                handoverqueryInfo.MaxDate = maxDate;
                LoadHandOversummary();
            }
        }

        #endregion

        #region 会员
        //加载表格数据
        private void LoadMembersummary()
        {
            // Offline, a warning is shown and the load stops, leaving the previous list, page and
            // footer untouched.
            if (!GlobalData.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            // A blank search text is replaced with the card number read from the card reader before
            // querying. The read value is also written back to the bound search box.
            if (string.IsNullOrWhiteSpace(memberqueryInfo.Note))
            {
                memberqueryInfo.Note = ICCardReader.ReadCardNo();
            }
            //设置内容
            ReportDBService.GenMemberReportData(this.memberqueryInfo, this.ReportMemberList);

            // Paging happens before the footer sum, which covers the whole member list.
            this.LoadSalesummaryData(this.Num, 1);

            this.MemberFooter.Amt = ReportMemberList.Sum(s => s.Amt);
        }

        private void searchMemberSummary_Click(Object a, RoutedEventArgs c)
        {
            this.LoadMembersummary();
        }

        private void inputMember_KeyUp(Object sender, KeyEventArgs e)
        {
            // An empty search text makes LoadMembersummary read the card, so every key release
            // with a blank box reads the card again.
            this.LoadMembersummary();
        }

        private void comboxMemberDateList_SelectionChanged(Object a, SelectionChangedEventArgs c)
        {
            if (isAvailable)
            {
                string minDate = "";
                string maxDate = "";
                // The member range is recomputed before reloading; the offline guard in
                // LoadMembersummary still applies.
                ReportDateService.GetReportDate(memberqueryInfo.Flag, ref minDate, ref maxDate);
                memberqueryInfo.MinDate = minDate;
                memberqueryInfo.MaxDate = maxDate;
                this.LoadMembersummary();
            }
        }

        #endregion

        #region 会员发行
        private void LoadMemberIssuesummary()
        {
            // Same offline guard and card-read fallback as the member report, applied to
            // memberissuequeryInfo.
            if (!GlobalData.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            if (string.IsNullOrWhiteSpace(memberissuequeryInfo.Note))
            {
                memberissuequeryInfo.Note = ICCardReader.ReadCardNo();
            }
            //设置内容
            ReportDBService.GenMemberIssueReportData(this.memberissuequeryInfo, this.ReportMemberIssueList, null);
            // Both the summary and detail grids are paged from the same list; the service call
            // above passes null as its third argument.
            this.LoadSalesummaryData(this.Num, 1);

            // Three footer totals over the full member issue list: PayAmt, MAmt and Amt.
            this.MemberIssueFooter.PayAmt = ReportMemberIssueList.Sum(s => s.PayAmt);
            this.MemberIssueFooter.MAmt = ReportMemberIssueList.Sum(s => s.MAmt);
            this.MemberIssueFooter.Amt = ReportMemberIssueList.Sum(s => s.Amt);
        }

        private void SearchMemberSummary_Click(Object a, RoutedEventArgs c)
        {
            this.LoadMemberIssuesummary();
        }

        private void inputMemberIssue_KeyUp(Object sender, KeyEventArgs e)
        {
            LoadMemberIssuesummary();
        }

        private void ComboxMemberIssue_SelectionChanged(Object a, SelectionChangedEventArgs c)
        {
            // A selection change reloads the member issue report once the dropdown data are
            // available.
            if (isAvailable)
            {
                LoadMemberIssuesummary();
            }
        }

        private void BulletCheckBox_Checked_2(Object sender, RoutedEventArgs e)
        {
            // The reload waits for isAvailable, but the grid swap below runs every time: checked
            // shows the summary grid and its footer and hides the detail pair.
            if (isAvailable)
            {
                LoadMemberIssuesummary();
            }
            DataGridMemberIssueSummary.Visibility = System.Windows.Visibility.Visible;
            DataGridMemberIssueSummaryFooter.Visibility = System.Windows.Visibility.Visible;

            DataGridMemberIssue.Visibility = System.Windows.Visibility.Collapsed;
            DataGridMemberIssueFooter.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void BulletCheckBox_Unchecked_2(Object sender, RoutedEventArgs e)
        {
            // Unchecking reverses the swap: the detail grid and footer are shown and the summary
            // pair is collapsed.
            if (isAvailable)
            {
                LoadMemberIssuesummary();
            }
            DataGridMemberIssueSummary.Visibility = System.Windows.Visibility.Collapsed;
            DataGridMemberIssueSummaryFooter.Visibility = System.Windows.Visibility.Collapsed;

            DataGridMemberIssue.Visibility = System.Windows.Visibility.Visible;
            DataGridMemberIssueFooter.Visibility = System.Windows.Visibility.Visible;
        }

        private void ComboxMemberIssueDateList_SelectionChanged(Object a, SelectionChangedEventArgs c)
        {
            if (isAvailable)
            {
                string minDate = "";
                string maxDate = "";
                // Only the member issue range is recomputed, from its own Flag, before reloading.
                ReportDateService.GetReportDate(memberissuequeryInfo.Flag, ref minDate, ref maxDate);
                memberissuequeryInfo.MinDate = minDate;
                memberissuequeryInfo.MaxDate = maxDate;
                LoadMemberIssuesummary();
            }
        }
        #endregion

        #region 导出
        private void BtnExport_Click(Object a, RoutedEventArgs c)
        {
            // Exports the full list of the current report, not just the shown page, by binding it
            // to a separate export grid and passing that grid to ExportToExcel; an empty list
            // exports nothing, and Cargo has no case, so export does nothing on that panel.
            ExportToExcel toExcel = new ExportToExcel();
            switch (reportType)
            {
                case EnumReportType.Sale:
                    if (ReportSaleList.Count > 0)
                    {
                        DataGridSaleExport.ItemsSource = ReportSaleList;
                        toExcel.Export(DataGridSaleExport);
                    }

                    break;
                case EnumReportType.Refund:
                    if (ReportRefundList.Count > 0)
                    {
                        DataGridRefundExport.ItemsSource = ReportRefundList;
                        toExcel.Export(DataGridRefundExport);
                    }

                    break;
                case EnumReportType.Flow:
                    if (ReportFlowList.Count > 0)
                    {
                        DataGridFlowExport.ItemsSource = ReportFlowList;
                        toExcel.Export(DataGridFlowExport);
                    }

                    break;
                case EnumReportType.HandOver:
                    if (ReportHandOverList.Count > 0)
                    {
                        DataGridHandOverExport.ItemsSource = ReportHandOverList;
                        toExcel.Export(DataGridHandOverExport);
                    }
                    break;
                case EnumReportType.Member:
                    if (ReportMemberList.Count > 0)
                    {
                        DataGridMemberExport.ItemsSource = ReportMemberList;
                        toExcel.Export(DataGridMemberExport);
                    }
                    break;
                case EnumReportType.MemberIssue:
                    if (ReportMemberIssueList.Count > 0)
                    {
                        // The member issue export picks the summary or detail export grid by
                        // SummaryFlag, the same flag the summary checkbox drives.
                        if (memberissuequeryInfo.SummaryFlag == 1)
                        {
                            DataGridMemberIssueSummaryExport.ItemsSource = ReportMemberIssueList;
                            toExcel.Export(DataGridMemberIssueSummaryExport);
                        }
                        else
                        {
                            DataGridMemberIssueExport.ItemsSource = ReportMemberIssueList;
                            toExcel.Export(DataGridMemberIssueExport);
                        }
                    }
                    break;
                case EnumReportType.ServiceAmt:
                    if (ReportServiceAmtList.Count > 0)
                    {
                        DataGridServiceAmtExport.ItemsSource = ReportServiceAmtList;
                        toExcel.Export(DataGridServiceAmtExport);
                    }
                    break;
            }
        }
        #endregion
        #region 退款合计及小计行不显示找零
        /// <summary>
        /// Rows whose Name equals 退款合计 or 小计 have ChangeAmt set to 0 on the item itself as they
        /// load, so any later read of that item also sees 0; unlike the footer filter, Name is not
        /// trimmed here.
        /// </summary>
        void DataGridFlow_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if (((reportSaleInfo)e.Row.Item).Name.Equals("退款合计") || ((reportSaleInfo)e.Row.Item).Name.Equals("小计"))
            {
                ((reportSaleInfo)e.Row.Item).ChangeAmt = 0.00M;
            }
        }
        #endregion
        #region 自动计算行号

        private void CargoDetail_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the header shows 1 for the first row.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        #endregion

        #region 送酒明细
        private void QueryDeliverFlow_Click(object sender, RoutedEventArgs e)
        {
            // Runs the delivery query with the current type, dates and Note, outside the pager.
            QuerydeliverFlow();
        }

        private void ComboxCargoDateList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isAvailable)
            {
                string minDate = "";
                string maxDate = "";
                // Only the delivery query's range is recomputed before querying again.
                ReportDateService.GetReportDate(deliverflowqueryInfo.Flag, ref minDate, ref maxDate);
                deliverflowqueryInfo.MinDate = minDate;
                deliverflowqueryInfo.MaxDate = maxDate;
                QuerydeliverFlow();
            }
        }

        #endregion

        #region 服务费统计报表
        private void BtnSearchServiceAmt_Click(object sender, RoutedEventArgs e)
        {
            this.LoadServiceAmtberIssuesummary();
        }

        //加载表格数据
        private void LoadServiceAmtberIssuesummary()
        {
            // The service fee query gets SID and SPID here, on every load, since LoadData does not
            // set them for this report.
            serviceAmtqueryInfo.SID= GlobalData.SID;
            serviceAmtqueryInfo.SPID = GlobalData.SPID;
            ReportDBService.GenServiceAmtReportData(this.serviceAmtqueryInfo, this.ReportServiceAmtList);
            this.LoadSalesummaryData(this.Num, 1);
            // The footer total is taken after paging and sums serviceamt over every row.
            this.ServiceAmtFooter.serviceamt = ReportServiceAmtList.Sum(s => s.serviceamt);
        }

        private void ComboxServiceAmtDateList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isAvailable)
            {
                string minDate = "";
                string maxDate = "";
                // The service fee range is recomputed from its own Flag before the reload.
                ReportDateService.GetReportDate(serviceAmtqueryInfo.Flag, ref minDate, ref maxDate);
                serviceAmtqueryInfo.MinDate = minDate;
                serviceAmtqueryInfo.MaxDate = maxDate;
                LoadServiceAmtberIssuesummary();
            }
        }
        #endregion

        private void BtnPrint_Click_1(Object a, RoutedEventArgs c)
        {
            // Nothing is printed before Window_Loaded has created flowqueryInfo.
            if (flowqueryInfo == null)
            {
                return;
            }
            try
            {
                // Header and body are built separately and joined at the end, with the header
                // placed first.
                string orderContent = "";
                string header = "";
                if (flowqueryInfo.SummaryFlag == 1)
                {
                    header += "订单总汇 ";
                }
                else
                {
                    header += "订单明细 ";
                }

                // ReceiptLength is parsed from the system parameters at each use; text that is not
                // a number throws, and the catch below turns that into a message box.
                header += StringExtensions.SubStringByCharRight("", Int32.Parse(GlobalData.SysParainfo.ReceiptLength), "-") + " \n";
                header += "门店名称:" + BaseService.GetLoginStoreName() + "  设备号:" + BaseService.GetDeviceCode(GlobalData.SID) + " \n";
                header += "打印时间:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " \n";
                header += "开始日期:" + flowqueryInfo.MinDate + " \n";
                header += "截至日期:" + flowqueryInfo.MaxDate + " \n";

                orderContent += "" + StringExtensions.SubStringByCharRight("", Int32.Parse(GlobalData.SysParainfo.ReceiptLength), "-") + " \n";
                // Summary receipts use two columns of 16 and ReceiptLength - 16 characters; detail
                // receipts use three of ReceiptLength - 16, 8 and 8. With ReceiptLength 32 that is
                // 16 + 16 or 16 + 8 + 8, both filling one line.
                if (flowqueryInfo.SummaryFlag == 1)
                {
                    orderContent += "" + StringExtensions.SubStringByCharRight("订单号", 16, " ");
                    orderContent += "" + StringExtensions.SubStringByCharLeft(("0").ToString(), Int32.Parse(GlobalData.SysParainfo.ReceiptLength) - 16, " ");
                }
                else
                {
                    orderContent += "" + StringExtensions.SubStringByCharRight("合计", Int32.Parse(GlobalData.SysParainfo.ReceiptLength) - 16, " ");
                    orderContent += "" + StringExtensions.SubStringByCharRight("找零", 8, " ");
                    orderContent += "" + StringExtensions.SubStringByCharLeft(("0").ToString(), 8, " ");

                }
                orderContent += " \n";
                orderContent += "" + StringExtensions.SubStringByCharRight("", Int32.Parse(GlobalData.SysParainfo.ReceiptLength), "-") + " \n";
                string BillNo;
                // Every flow row is printed, not only the current page.
                foreach (var item in ReportFlowList)
                {
                    if (flowqueryInfo.SummaryFlag == 1)
                    {
                        orderContent += "" + StringExtensions.SubStringByCharRight(item.Name, 16, " ");
                        orderContent += "" + StringExtensions.SubStringByCharLeft(item.PayAmt.ToString(), Int32.Parse(GlobalData.SysParainfo.ReceiptLength) - 16, " ");
                    }
                    else
                    {
                        // Bill numbers over 11 characters keep only their last 11; e.g. an
                        // 18-character number drops its first 7.
                        if (item.BillNo.Length > 11)
                        {
                            BillNo = item.BillNo.Substring(item.BillNo.Length - 11);
                        }
                        else
                        {
                            BillNo = item.BillNo;
                        }
                        orderContent += "" + StringExtensions.SubStringByCharRight(BillNo, Int32.Parse(GlobalData.SysParainfo.ReceiptLength) - 16, " ");
                        orderContent += "" + StringExtensions.SubStringByCharRight(item.Name, 8, " ");
                        orderContent += "" + StringExtensions.SubStringByCharLeft(item.PayAmt.ToString(), 8, " ");
                    }

                    orderContent += " \n";
                }
                orderContent += " \n";
                orderContent += "" + StringExtensions.SubStringByCharRight("", Int32.Parse(GlobalData.SysParainfo.ReceiptLength), "-") + " \n";
                // The total line pairs 合计 in a ReceiptLength - 8 column with FlowFooter.PayAmt in
                // the last 8, so it shows the PayAmt sum from the last flow load.
                orderContent += "" + StringExtensions.SubStringByCharRight("合计", Int32.Parse(GlobalData.SysParainfo.ReceiptLength) - 8, " ") + StringExtensions.SubStringByCharLeft(FlowFooter.PayAmt.ToString(), 8, " ") + " \n";
                orderContent = header + orderContent;
                // The assembled text is handed to LptControl; any failure here or above is shown
                // in a message box rather than rethrown.
                LptControl.PrintCheckAccountInfo(new StringBuilder(orderContent), 1);

            }
            catch (Exception ex)
            {
                CMessageBox.Show("送货票打印失败,失败原因：" + ex.Message);
            }
        }

        private void BtnExport_Click_1(Object a, RoutedEventArgs c)
        {
            // Despite the handler name, this prints a member receipt rather than exporting a file,
            // and returns before Window_Loaded has created memberqueryInfo.
            if (memberqueryInfo == null)
            {
                return;
            }

            try
            {
                string orderContent = "";
                string header = "";
                header += "会员明细 ";

                header += StringExtensions.SubStringByCharRight("", Int32.Parse(GlobalData.SysParainfo.ReceiptLength), "-") + " \n";
                header += "门店名称:" + BaseService.GetLoginStoreName() + "  设备号:" + BaseService.GetDeviceCode(GlobalData.SID) + " \n";
                header += "打印时间:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " \n";
                header += "开始日期:" + memberqueryInfo.MinDate + " \n";
                header += "截至日期:" + memberqueryInfo.MaxDate + " \n";

                orderContent += "" + StringExtensions.SubStringByCharRight("", Int32.Parse(GlobalData.SysParainfo.ReceiptLength), "-") + " \n";
                // Columns: card code in ReceiptLength - 16, operator in 8, amount in 8; with
                // ReceiptLength 32 that is 16 + 8 + 8.
                orderContent += "" + StringExtensions.SubStringByCharRight("充值卡号", Int32.Parse(GlobalData.SysParainfo.ReceiptLength) - 16, " ");
                orderContent += "" + StringExtensions.SubStringByCharRight("操作员", 8, " ");
                orderContent += "" + StringExtensions.SubStringByCharLeft("充值金额", 8, " ");
                orderContent += " \n";
                orderContent += "" + StringExtensions.SubStringByCharRight("", Int32.Parse(GlobalData.SysParainfo.ReceiptLength), "-") + " \n";
                // Every row of the member list is printed with Amt in the last column; the total
                // line below uses MemberFooter.Amt from the last member load.
                foreach (var item in ReportMemberList)
                {
                    orderContent += "" + StringExtensions.SubStringByCharRight(item.Code, Int32.Parse(GlobalData.SysParainfo.ReceiptLength) - 16, " ");
                    orderContent += "" + StringExtensions.SubStringByCharRight(item.OperName, 8, " ");
                    orderContent += "" + StringExtensions.SubStringByCharLeft(item.Amt.ToString(), 8, " ");

                    orderContent += " \n";
                }
                orderContent += " \n";
                orderContent += "" + StringExtensions.SubStringByCharRight("", Int32.Parse(GlobalData.SysParainfo.ReceiptLength), "-") + " \n";
                orderContent += "" + StringExtensions.SubStringByCharRight("合计", Int32.Parse(GlobalData.SysParainfo.ReceiptLength) - 8, " ") + StringExtensions.SubStringByCharLeft(MemberFooter.Amt.ToString(), 8, " ") + " \n";
                orderContent = header + orderContent;

                // Printing failures, including a non-numeric ReceiptLength, end in the message box
                // below instead of propagating.
                LptControl.PrintCheckAccountInfo(new StringBuilder(orderContent), 1);
            }
            catch (Exception ex)
            {
                CMessageBox.Show("会员汇总打印失败,失败原因：" + ex.Message);
            }
        }
    }
    #endregion
}
