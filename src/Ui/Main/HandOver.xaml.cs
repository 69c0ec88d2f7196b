/*
 * Builds a shift hand-over or sale-count receipt as plain text, shows it line by line as an
 * on-screen preview, and can print it or save it as a hand-over record. Window_Loaded fills
 * queryInfo with the store, the logged-in user and a time range, creates the shared collections,
 * and opens the first panel. ShowPanel picks current or history mode and calls LoadData, which
 * hands one query to LoadHandOverInfo. That method refills the shared collections, adds each
 * payment section into the RRAmt of the shared PayWayList objects, sets the four total properties
 * and rebuilds printstring. BtnHandOver_Click saves those totals as a handoverMasterInfo record,
 * and the checkbox and combo handlers reload the receipt and store display settings through
 * SaveFlag.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Online;
using ZalroDex.Service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;


namespace ZalroDex.Ui.Main {
    
    
    /// <summary>
    /// HandOver
    /// </summary>
    public partial class HandOver : ZalroDex.Controls.NewWindow {
        
        /// <summary>
        /// Shared by all instances and exposed as is by ProductSortTypeList for the sort selector.
        /// LoadHandOverInfo compares productSortType against two specific strings and uses
        /// descending amount order for any other value.
        /// </summary>
        private static Dictionary<string, string> productSortTypeList = new Dictionary<string, string>() {
            { Str(unchecked(-(-1670387989)) ^ 1670382093), Str(-205728044 ^ -205876318) },
            { Str(260099690 ^ 260101216), Str(unchecked(-231619338 - -573989263) ^ 342778625) },
            { Str(853602643 ^ 853543561), Str(-499796386 ^ -499911732) }
        };
        
        /// <summary>
        /// Backing field of printstring. LoadHandOverInfo rebuilds the full receipt text in it, and
        /// the print and hand-over buttons send that text to the printer.
        /// </summary>
        private string printText;
        /// <summary>
        /// Query for the live or sale-count view. Window_Loaded creates it, LoadData and
        /// ComboxDateList_SelectionChanged narrow its dates, and BtnHandOver_Click reads its period
        /// and user.
        /// </summary>
        private queryInfo currentQuery;
        /// <summary>
        /// Query for the history record that is shown. LoadHistory and DataGridOld_SelectionChanged
        /// overwrite its fields from a handoverMasterInfo before each history load.
        /// </summary>
        private queryInfo oldQuery;
        /// <summary>
        /// Sale headers and pay-way rows for the current query. DbService fills both collections in
        /// place at the start of each LoadHandOverInfo, so bindings keep the same instances.
        /// </summary>
        private ObservableCollection<saleMasterInfo> SaleMasterList;
        private ObservableCollection<salePayWayInfo> SalePayWayList;
        /// <summary>
        /// Loaded once in Window_Loaded. Each paywayInfo's RRAmt serves as that pay way's running
        /// total across every receipt section. LoadHandOverInfo sets it back to zero at the start
        /// of every load, because the same objects stay alive between loads.
        /// </summary>
        private List<paywayInfo> PayWayList;
        /// <summary>
        /// Member recharge, extra-payment and deposit payment rows.
        /// MemberOnlineService.QuerySalePaySummary fills them, and only when the main window
        /// reports being online.
        /// </summary>
        private List<salePayWayInfo> rechargePayList;
        private List<salePayWayInfo> extraPayList;
        private List<salePayWayInfo> depositPayList;
        /// <summary>
        /// Product summary, returned-item and per-type groupings printed at the end of the receipt.
        /// Each one is cleared and reloaded only when its flag is set and the window is not in
        /// amount-input mode.
        /// </summary>
        private ObservableCollection<saleDetailInfo> saleDetailGroupList;
        private ObservableCollection<saleDetailInfo> retireDetailGroupList;
        private ObservableCollection<saleDetailInfo> typeDetailGroupList;
        /// <summary>
        /// Detail rows ordered by product type. They are used only when PrnDetailByDishType selects
        /// the per-type layout.
        /// </summary>
        private ObservableCollection<saleDetailInfo> saleDetailByTypeList;
        private ObservableCollection<handoverMasterInfo> handOverMasterOldList;
        /// <summary>
        /// The mode that decides the header variant, history-only lines and print-text replacement.
        /// ShowPanel sets it to Current or History, and LoadData switches Current to SaleCount when
        /// the window was built for sale counting.
        /// </summary>
        private EnumHandOverType handOverType;
        private string titleText;
        
        /// <summary>
        /// Net sales, hand-over-flagged sales, recharge credited amount and hand-over-flagged
        /// recharge payments. LoadHandOverInfo sets them, and BtnHandOver_Click copies them into
        /// Amt, RRAmt, MAmt and MRRAmt of the saved record.
        /// </summary>
        private decimal totalAmtValue = default(decimal);
        private decimal totalRRAmtValue = default(decimal);
        private decimal totalMAmtValue = default(decimal);
        private decimal totalMRRAmtValue = default(decimal);
        /// <summary>
        /// Set by LoadHandOverInfo from whether any receipt body was produced. While it is true,
        /// printing is skipped and hand-over is refused.
        /// </summary>
        private bool isEmpty = true;
        /// <summary>
        /// Set only by the EnumHandOverType constructor. It turns the current view into a
        /// sale-count report with a selectable date range and no hand-over button.
        /// </summary>
        private bool isSaleCount = false;
        private string tipsText = string.Empty;
        /// <summary>
        /// When 1, the cashier types the handed-over amount. The receipt then hides money figures
        /// and the detail groups, and ends with the typed amount.
        /// </summary>
        private int inputAmountFlagValue = 0;
        private string inputAmountText = "";
        private Visibility summaryFlagVisibility = Visibility.Visible;
        /// <summary>
        /// Default sort key. Window_Loaded replaces it with the stored HANDOVER_PRODUCT_SORT
        /// parameter when one exists.
        /// </summary>
        private string productSortTypeValue = Str(-904818320 ^ -904819846);
        private int isHandOver = 0;
        /// <summary>
        /// Refund and returned-item refund rows per pay way. LoadHandOverInfo clears them, then
        /// replaces them with the lists from a successful online refund query.
        /// </summary>
        private List<queryRefundinfo> refundList = new List<queryRefundinfo>();
        private List<queryRefundinfo> retireRefundList = new List<queryRefundinfo>();
        /// <summary>
        /// Stays false until ContentRendered. This keeps the sort selector's first selection
        /// change, raised while the window is set up, from reloading and saving the sort.
        /// </summary>
        private bool isRendered = false;
        
        /// <summary>
        /// Each notifying property here stores its value and then raises NotifyPropertyChanged with
        /// the name Str returns, so bound controls refresh. LoadHandOverInfo appends to printstring
        /// piece by piece, so every append raises one notification.
        /// </summary>
        public virtual string printstring {
            get { return printText; }
            set {
                printText = value;
                NotifyPropertyChanged(Str(~1362267712 ^ -1362407663));
            }
        }
        
        /// <summary>
        /// Replaced with a new instance in Window_Loaded. LoadHandOverInfo reads its RetireFlag and
        /// TypeFlag even when it is building a history receipt from queryOldInfo.
        /// </summary>
        public queryInfo queryInfo {
            get { return currentQuery; }
            set {
                currentQuery = value;
                NotifyPropertyChanged(Str(-1995282544 ^ -1995155112));
            }
        }
        
        public queryInfo queryOldInfo {
            get { return oldQuery; }
            set {
                oldQuery = value;
                NotifyPropertyChanged(Str(2137961983 ^ 172226751 ^ 1965781918));
            }
        }
        
        public ObservableCollection<handoverMasterInfo> HandOverMasterOldList {
            get { return handOverMasterOldList; }
            set {
                handOverMasterOldList = value;
                NotifyPropertyChanged(Str(1927668741 ^ 1927535359));
            }
        }
        
        /// <summary>
        /// Plain auto-properties with no change notification. Window_Loaded fills them and then
        /// hands them to the controls as ItemsSource directly.
        /// </summary>
        public ObservableCollection<userInfo> UserList { get; set; }
        
        public decimal totalamt {
            get { return totalAmtValue; }
            set {
                totalAmtValue = value;
                NotifyPropertyChanged(Str(2136746716 << 3 ^ -85497400));
            }
        }
        
        public decimal totalrramt {
            get { return totalRRAmtValue; }
            set {
                totalRRAmtValue = value;
                NotifyPropertyChanged(Str(-1548958500 ^ -1549075488));
            }
        }
        
        public decimal totalmamt {
            get { return totalMAmtValue; }
            set {
                totalMAmtValue = value;
                NotifyPropertyChanged(Str(260099690 ^ 260501822));
            }
        }
        
        public decimal totalmrramt {
            get { return totalMRRAmtValue; }
            set {
                totalMRRAmtValue = value;
                NotifyPropertyChanged(Str(260099690 ^ 260501760));
            }
        }
        
        public virtual string title {
            get { return titleText; }
            set {
                titleText = value;
                NotifyPropertyChanged(Str(unchecked(1391775453 - 215707134) ^ 1176458753));
            }
        }
        
        public ObservableCollection<datagridStatusInfo> ReportDateList { get; set; }
        
        public virtual string Tips {
            get { return tipsText; }
            set {
                tipsText = value;
                NotifyPropertyChanged(Str(unchecked(2021651704 - -250700012) ^ -2022215356));
            }
        }
        
        /// <summary>
        /// Decides the amount-input mode. The constructors set it before or after
        /// InitializeComponent, depending on the overload.
        /// </summary>
        public int inputAmountFlag {
            get { return inputAmountFlagValue; }
            set {
                inputAmountFlagValue = value;
                NotifyPropertyChanged(Str(-1497953819 ^ -1498335647));
            }
        }
        
        /// <summary>
        /// Raw text of the typed hand-over amount. Callers parse it with decimal.TryParse, so empty
        /// or non-numeric text counts as 0.
        /// </summary>
        public string inputHandOverAmount {
            get { return inputAmountText; }
            set {
                inputAmountText = value;
                NotifyPropertyChanged(Str(-1631943242 ^ -1631798768));
            }
        }
        
        /// <summary>
        /// Window_Loaded collapses this in amount-input mode, because the product summary is not
        /// printed in that mode anyway.
        /// </summary>
        public Visibility SummaryFlagVisibility {
            get { return summaryFlagVisibility; }
            set {
                summaryFlagVisibility = value;
                NotifyPropertyChanged(Str(~1827200324 ^ -1827594901));
            }
        }
        
        public Dictionary<string, string> ProductSortTypeList {
            get { return productSortTypeList; }
        }
        
        public virtual string productSortType {
            get { return productSortTypeValue; }
            set {
                productSortTypeValue = value;
                NotifyPropertyChanged(Str(1446293685 ^ 1446154059));
            }
        }
        
        /// <summary>
        /// Leaves isSaleCount false and inputAmountFlag 0, so the window opens in the normal
        /// hand-over view with amounts shown.
        /// </summary>
        public HandOver() {
            InitializeComponent();
        }
        
        /// <summary>
        /// SaleCount mode forces amounts to be shown whatever TurnWorkMoney says. Any other type
        /// turns on input mode only when TurnWorkMoney equals the string compared here. The flags
        /// are set before InitializeComponent, so bindings see them from the start.
        /// </summary>
        public HandOver(EnumHandOverType enumhand) {
            if (enumhand == EnumHandOverType.SaleCount) {
                isSaleCount = true;
                inputAmountFlag = 0;
            } else if (AppContext.CurrentSession.SysParainfo.TurnWorkMoney == Str(-2099596578 ^ -2099598906)) {
                inputAmountFlag = 1;
            }
            InitializeComponent();
        }
        
        /// <summary>
        /// Calls InitializeComponent first and then sets the input flag, so its change notification
        /// reaches controls that are already created. ishandOver is only stored.
        /// </summary>
        public HandOver(int ishandOver) {
            InitializeComponent();
            isHandOver = ishandOver;
            if (AppContext.CurrentSession.SysParainfo.TurnWorkMoney == Str(-322483279 ^ -322482007)) {
                inputAmountFlag = 1;
            }
        }
        
        /// <summary>
        /// Looks up each label, format string and compared setting value in this class by integer
        /// key through StringTable.StringLookup.
        /// </summary>
        private static string Str(int key) {
            return StringTable.StringLookup.hheRtKlwyHj(key);
        }
        
        /// <summary>
        /// Builds a receipt rule line. It passes an empty string, the receipt width parsed from
        /// ReceiptLength and the fill text for fillKey to SubStringByCharRight, then appends the
        /// text for endKey. int.Parse throws if ReceiptLength is not an integer.
        /// </summary>
        private static string SeparatorLine(int fillKey, int endKey) {
            return StringExtensions.SubStringByCharRight(string.Empty, int.Parse(AppContext.CurrentSession.SysParainfo.ReceiptLength), Str(fillKey)) + Str(endKey);
        }
        
        /// <summary>
        /// The order matters. queryInfo, the collections, PayWayList and productSortType must all
        /// be ready before ShowPanel, because ShowPanel runs the first LoadHandOverInfo. The
        /// int.Parse calls throw if the service returns non-numeric flag or user id text.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            queryOldInfo = new queryInfo();
            queryInfo = new queryInfo();
            queryInfo.SID = AppContext.CurrentSession.SID;
            queryInfo.SPID = AppContext.CurrentSession.SPID;
            // Loads the three stored print flags for this store. The summary, retire and type
            // groups of the receipt depend on them.
            queryInfo.SummaryFlag = int.Parse(BaseService.GetHandOverSummaryFlag(AppContext.CurrentSession.SID));
            queryInfo.RetireFlag = int.Parse(BaseService.GetHandOverRetireFlag(AppContext.CurrentSession.SID));
            queryInfo.TypeFlag = int.Parse(BaseService.GetHandOverTypeFlag(AppContext.CurrentSession.SID));
            queryInfo.UserID = int.Parse(BaseService.GetLoginUserId());
            queryInfo.UserCode = BaseService.GetLoginUserCode();
            // Display name shown in the receipt header, made of the user code, the text from Str,
            // the user name and a closing piece of text.
            queryInfo.UserName = queryInfo.UserCode + Str(-334522638 ^ -334529990) + BaseService.GetLoginUserName() + Str(451824431 ^ 451848161);
            // The period runs from the time DbService.GetHandOverTime returns for this store and
            // user up to now. Both ends are formatted as strings, and BtnHandOver_Click later
            // turns them back into dates with Convert.ToDateTime.
            queryInfo.MaxDate = DateTime.Now.ToString(Str(-904818320 ^ -904813566));
            queryInfo.MinDate = DbService.GetHandOverTime(AppContext.CurrentSession.SID, queryInfo.UserID).ToString(Str(-856794977 ^ -856789523));
            SaleMasterList = new ObservableCollection<saleMasterInfo>();
            SalePayWayList = new ObservableCollection<salePayWayInfo>();
            PayWayList = DbService.GetPayWay();
            rechargePayList = new List<salePayWayInfo>();
            extraPayList = new List<salePayWayInfo>();
            depositPayList = new List<salePayWayInfo>();
            saleDetailGroupList = new ObservableCollection<saleDetailInfo>();
            retireDetailGroupList = new ObservableCollection<saleDetailInfo>();
            typeDetailGroupList = new ObservableCollection<saleDetailInfo>();
            saleDetailByTypeList = new ObservableCollection<saleDetailInfo>();
            HandOverMasterOldList = new ObservableCollection<handoverMasterInfo>();
            UserList = new ObservableCollection<userInfo>();
            Sysparms sortParam = DbService.GetParams(AppContext.CurrentSession.SID, Constants.HANDOVER_PRODUCT_SORT);
            // Falls back to the field's default when no sort parameter is stored.
            productSortType = sortParam != null ? sortParam.Keyvalue : productSortType;
            // Opens the initial panel, which triggers the first receipt load. UserList and
            // ReportDateList are filled only after this call.
            ShowPanel(Str(unchecked(-(-1393282815)) ^ 1393397471));
            DbService.GetUserList(AppContext.CurrentSession.SID, "", UserList);
            userColumn.ItemsSource = UserList;
            ReportDateList = BaseService.GetReportDate();
            comboxDateList.ItemsSource = ReportDateList;
            // In amount-input mode the cursor goes straight to the amount box.
            if (inputAmountFlag == 1) {
                inputText.Focus();
                SummaryFlagVisibility = Visibility.Collapsed;
            }
        }
        
        /// <summary>
        /// Uses the clicked button's Name as the panel key, so each menu button's name must match
        /// one of the keys ShowPanel checks and a StackPanel named with the panel suffix.
        /// </summary>
        private void MenuButton_Click(object sender, RoutedEventArgs e) {
            Button button = e.OriginalSource as Button;
            if (button != null) {
                ShowPanel(button.Name);
            }
        }
        
        /// <summary>
        /// Sets the mode from the key: one name selects Current, another selects History, and any
        /// other name leaves handOverType unchanged. History needs the HandOverRecord permission.
        /// Without it the user sees a warning and is asked to authorize, and a null result from
        /// UserAuth returns before any panel changes. Next, every StackPanel found by
        /// GetChildsByBlueName is collapsed, only the one named name plus the suffix is shown, and
        /// the data is reloaded.
        /// </summary>
        private void ShowPanel(string name) {
            if (name == Str(-1619068812 ^ -1619478444)) {
                handOverType = EnumHandOverType.Current;
            } else if (name == Str(-899077481 ^ -898667867)) {
                if (!BaseService.CheckPermission(EnumPermission.HandOverRecord)) {
                    CMessageBox.Show(Constants.ModulePermitWarning);
                    if (BaseService.UserAuth(EnumPermission.HandOverRecord) == null) {
                        return;
                    }
                }
                handOverType = EnumHandOverType.History;
            }
            List<StackPanel> panels = VisualHelperTreeExtension.GetChildsByBlueName<StackPanel>(main, Str(~1362267712 ^ -1362404315));
            foreach (StackPanel panel in panels) {
                panel.Visibility = Visibility.Collapsed;
            }
            StackPanel selected = VisualHelperTreeExtension.GetChildByName<StackPanel>(main, name + Str(427746888 ^ 427346898));
            selected.Visibility = Visibility.Visible;
            LoadData();
        }
        
        /// <summary>
        /// Resets the receipt text, the title and the hand-over button before each mode's load. A
        /// SaleCount value already in handOverType matches neither case, so it gets only this
        /// reset.
        /// </summary>
        private void LoadData() {
            printstring = string.Empty;
            title = Str(-148279062 ^ 514179842 ^ -376769620);
            BtnHandOver.Visibility = Visibility.Collapsed;
            switch (handOverType) {
            case EnumHandOverType.Current:
                // In sale-count mode the Current case becomes SaleCount. The menu is hidden, the
                // search panel is shown, and the period is replaced by the report start and end
                // times from BaseService.
                if (isSaleCount) {
                    title = Str(~-638688398 ^ 638674727);
                    labelUser.Text = Str(unchecked(272304374 + -1430059478) ^ -1158131860);
                    handOverType = EnumHandOverType.SaleCount;
                    MenuButtonPanel.Visibility = Visibility.Collapsed;
                    SearchPanel.Visibility = Visibility.Visible;
                    BtnHandOver.Visibility = Visibility.Collapsed;
                    queryInfo.UserCode = BaseService.GetLoginUserCode();
                    queryInfo.MaxDate = BaseService.GetReportEndTime();
                    queryInfo.MinDate = BaseService.GetReportStartTime();
                } else {
                    // Only the normal current view offers the hand-over button.
                    BtnHandOver.Visibility = Visibility.Visible;
                }
                LoadHandOverInfo(queryInfo, false);
                break;
            case EnumHandOverType.History:
                LoadHistory();
                break;
            }
        }
        
        /// <summary>
        /// Loads the stored hand-over records and shows the receipt for the first one, if the grid
        /// and the list both have rows. DeepClone copies the record first, so reading it does not
        /// touch the bound list item.
        /// </summary>
        private void LoadHistory() {
            DbService.GetHandOverMasterInfo(AppContext.CurrentSession.SID, 0, HandOverMasterOldList);
            if (DataGridOld.Items.Count > 0) {
                if (HandOverMasterOldList.Count > 0) {
                    handoverMasterInfo master = ObjectCopierExtensions.DeepClone<handoverMasterInfo>(HandOverMasterOldList[0]);
                    queryOldInfo.SID = master.SID;
                    queryOldInfo.SPID = master.SPID;
                    queryOldInfo.MinDate = master.StartTime.ToString(Str(unchecked(-231619338 - -573989263) ^ 342365175));
                    queryOldInfo.MaxDate = master.EndTime.ToString(Str(1932186767 ^ 1932190205));
                    queryOldInfo.UserID = master.OperID;
                    // History always prints the product summary, whatever the stored summary flag
                    // says.
                    queryOldInfo.SummaryFlag = 1;
                    queryOldInfo.PayAmt = master.PayAmt;
                    userInfo user = DbService.GetUserInfo(AppContext.CurrentSession.SID, queryOldInfo.UserID);
                    // If the operator is no longer found, UserCode and UserName keep whatever
                    // values queryOldInfo held before.
                    if (user != null) {
                        queryOldInfo.UserCode = user.Code;
                        queryOldInfo.UserName = user.Code + Str(-2080827907 ^ -2080769739) + user.Name + Str(1932186767 ^ 1932146753);
                    }
                    LoadHandOverInfo(queryOldInfo, true);
                }
            }
        }
        
        /// <summary>
        /// Closes the window with a false dialog result and no record saved.
        /// </summary>
        private void BtnSCancel_Click(object sender, RoutedEventArgs e) {
            DialogResult = false;
            Close();
        }
        
        /// <summary>
        /// Rebuilds the receipt for the given query. First it refreshes the shared data, then
        /// builds the body section by section (sales, table temporary payments, recharges, extra
        /// payments, refunds, returned-item refunds, deposits, payment summary, detail groups), and
        /// finally prepends the header and shows the preview. isHistory picks the stored PayAmt and
        /// the history preview panel.
        /// </summary>
        private void LoadHandOverInfo(queryInfo query, bool isHistory = false) {
            Tips = "";
            DbService.GetSaleMasterInfo(query, SaleMasterList);
            DbService.GetSalePayWayInfo(query, SalePayWayList);
            refundList.Clear();
            retireRefundList.Clear();
            // Recharge, extra, deposit and refund data come only from the online member service.
            // When offline, Tips shows a notice and those sections use the lists as they stand
            // after the clearing above.
            if (AppContext.CurrentSession.MainWindow.IsOnLine) {
                MemberOnlineService.QuerySalePaySummary(query, rechargePayList, extraPayList, depositPayList);
                BusinessResult result = MemberOnlineService.QuerySaleRefund(query.MinDate, query.MaxDate, query.UserCode);
                if (result.Success) {
                    // ArrayData is read by position: index 0 holds sale refunds and index 1 holds
                    // returned-item refunds. The casts throw if the service returns other types.
                    refundList = (List<queryRefundinfo>)result.ArrayData[0];
                    retireRefundList = (List<queryRefundinfo>)result.ArrayData[1];
                }
            } else {
                Tips = Str(-334522638 ^ -334899542);
            }
            
            saleDetailGroupList.Clear();
            // Product summary rows are loaded only when the query asks for them and amounts are
            // shown. One sort key orders by product name, another by type and then name, and any
            // other value orders by descending RRAmt. ToList copies the sorted rows before
            // ToObservableCollection rewrites the same collection.
            if (query.SummaryFlag == 1 && inputAmountFlag != 1) {
                DbService.GetSaleDetailGroupList(query, saleDetailGroupList);
                if (productSortType == Str(unchecked(553515579 + 1642175732) ^ -2099278793)) {
                    WindowExtensions.ToObservableCollection<saleDetailInfo>(saleDetailGroupList.OrderBy(x => x.ProductName).ToList(), saleDetailGroupList);
                } else if (productSortType == Str(unchecked(1547282068 + -739177282) ^ 808077448)) {
                    WindowExtensions.ToObservableCollection<saleDetailInfo>(saleDetailGroupList.OrderBy(x => x.TypeID).ThenBy(x => x.ProductName).ToList(), saleDetailGroupList);
                } else {
                    WindowExtensions.ToObservableCollection<saleDetailInfo>(saleDetailGroupList.OrderByDescending(x => x.RRAmt).ToList(), saleDetailGroupList);
                }
            }
            retireDetailGroupList.Clear();
            // The retire and type groups follow the flags of the live queryInfo, not the query
            // argument, so history receipts use the current checkbox state for these two groups.
            if (queryInfo.RetireFlag == 1 && inputAmountFlag != 1) {
                DbService.GetRetireDetailGroupList(query, retireDetailGroupList);
                WindowExtensions.ToObservableCollection<saleDetailInfo>(retireDetailGroupList.OrderByDescending(x => x.RRAmt).ToList(), retireDetailGroupList);
            }
            typeDetailGroupList.Clear();
            if (queryInfo.TypeFlag == 1 && inputAmountFlag != 1) {
                DbService.GetSaleDetailGroupListByType(query, typeDetailGroupList);
                WindowExtensions.ToObservableCollection<saleDetailInfo>(typeDetailGroupList.OrderByDescending(x => x.RRAmt).ToList(), typeDetailGroupList);
            }
            
            decimal saleCount = 0;
            decimal saleAmt = 0;
            decimal returnCount = 0;
            decimal returnAmt = 0;
            printstring = string.Empty;
            string header = string.Empty;
            // Fixed column widths for quantity and amount. The name column gets the rest: with
            // ReceiptLength 32, nameWidth is 32 - 8 - 8 = 16.
            int qtyWidth = 8;
            int amtWidth = 8;
            string numberFormat = Str(unchecked(1391775453 - 215707134) ^ 1176326309);
            decimal saleHandOverAmt = 0;
            decimal refundHandOverAmt = 0;
            decimal memberHandOverAmt = 0;
            decimal extraHandOverAmt = 0;
            decimal tempHandOverAmt = 0;
            decimal retireHandOverAmt = 0;
            decimal depositHandOverAmt = 0;
            totalamt = decimal.Zero;
            totalrramt = decimal.Zero;
            totalmamt = decimal.Zero;
            totalmrramt = decimal.Zero;
            // Gross sales are the sum of Amt plus AddAmt over all sale headers. Amt.Value throws
            // if any header has a null Amt.
            decimal totalSale = 0;
            int personCount = 0;
            foreach (saleMasterInfo master in SaleMasterList) {
                totalSale += master.Amt.Value + master.AddAmt;
            }
            bool showAmount = inputAmountFlag != 1;
            int nameWidth = int.Parse(AppContext.CurrentSession.SysParainfo.ReceiptLength) - qtyWidth - amtWidth;
            // Sets each pay way's running total back to zero, because every section below adds to
            // or subtracts from these same objects.
            foreach (paywayInfo payWay in PayWayList) {
                payWay.RRAmt = decimal.Zero;
            }
            
            // The sale-count and hand-over headers differ only in their label texts. The header is
            // built apart from the body and is prepended only when the body is not empty.
            if (handOverType == EnumHandOverType.SaleCount) {
                header += Str(1526653169 ^ 1526243449);
                header += SeparatorLine(~-2059977829 ^ 2059936414, 931777023 ^ 931736247);
                header = header + Str(-1237288466 ^ -1236911758) + BaseService.GetLoginStoreName() + Str(unchecked(2021651704 - -250700012) ^ -2022238898) + BaseService.GetDeviceCode(AppContext.CurrentSession.SID) + Str(877966167 ^ 877940767);
                header = header + Str(1987583447 ^ 1987992987) + query.UserName + Str(956755755 ^ 956697699);
                header = header + Str(-546624155 ^ -546476579) + DateTime.Now.ToString(Str(493905581 ^ 493900767)) + Str(1987583447 ^ 1987640991);
                header = header + Str(853602643 ^ 853979541) + query.MinDate + Str(unchecked(-139142657 + 299401010) ^ 160283257);
                header = header + Str(-1497953819 ^ -1498330831) + query.MaxDate + Str(-546624155 ^ -546582995);
            } else {
                header += Str(unchecked(2113564 - 1349080554) ^ -1347376432);
                header += SeparatorLine(1014093560 ^ 1014050818, 919037772 ^ 919045124);
                header = header + Str(-2080827907 ^ -2080418463) + BaseService.GetLoginStoreName() + Str(720064197 ^ 720178799) + BaseService.GetDeviceCode(AppContext.CurrentSession.SID) + Str(-1301378855 ^ -1301386351);
                header = header + Str(853602643 ^ 853979553) + query.UserName + Str(-1639355269 ^ -1639346381);
                header = header + Str(1932186767 ^ 1932301367) + DateTime.Now.ToString(Str(956755755 ^ 956750425)) + Str(1572586717 ^ 1572546453);
                header = header + Str(48625501 ^ 48478107) + query.MinDate + Str(-346378035 ^ -346401915);
                header = header + Str(unchecked(152882073 - 827726992) ^ -675221539) + query.MaxDate + Str(-2123160014 ^ -778929430 ^ 1356971920);
            }
            
            // The sales section, including the totals it sets, is built only when there is at
            // least one sale header. Otherwise totalamt and totalrramt keep the zero set above.
            if (SaleMasterList.Count > 0) {
                foreach (saleMasterInfo master in SaleMasterList) {
                    personCount += master.PersonNum;
                }
                // Prints the PayTime of the last and then the first sale header. Which of them is
                // the earliest depends on the order in which DbService fills SaleMasterList.
                printstring = printstring + Str(-1505313199 ^ -792637446 ^ 1988211029) + SaleMasterList[SaleMasterList.Count - 1].PayTime.ToString(Str(-463017529 << 1 ^ -926030084)) + Str(-1995282544 ^ -1995275048);
                printstring = printstring + Str(451824431 ^ 451414563) + SaleMasterList[0].PayTime.ToString(Str(1893371979 ^ 1893377337)) + Str(unchecked(-163186110 - 818411546) ^ -981540512);
                // Sum over a nullable selector skips nulls and gives 0 for no values, so .Value is
                // safe here. Service charge and minimum-spend difference lines appear only when
                // they are not zero.
                decimal serviceAmt = SaleMasterList.Sum(x => x.ServiceAmt).Value;
                if (serviceAmt != decimal.Zero) {
                    printstring = printstring + Str(unchecked(1547282068 + -739177282) ^ 808251976) + serviceAmt.ToString(Str(-1497953819 ^ -1497892281)) + Str(-1476663072 ^ 929248564 ^ -1869070692);
                }
                decimal minSalesDiffAmt = SaleMasterList.Sum(x => x.minsalesdiffamt);
                if (minSalesDiffAmt != decimal.Zero) {
                    printstring = printstring + Str(-499796386 ^ -499910794) + minSalesDiffAmt.ToString(Str(1927668741 ^ 1927616423)) + Str(~1362267712 ^ -1362259209);
                }
                if (showAmount) {
                    // Average per person, dividing by 1 when no persons were recorded. For
                    // example, totalSale 300 over 4 persons prints 75.
                    decimal averageAmt = totalSale / (personCount == 0 ? 1 : personCount);
                    printstring = printstring + Str(853602643 ^ 853979239) + personCount.ToString() + Str(~1362267712 ^ -1362415361) + averageAmt.ToString(Str(~-245955654 ^ 245895143)) + Str(-1791192739 ^ 967898168 ^ -1400076755);
                    printstring = printstring + Str(558801887 ^ 558424719) + SaleMasterList.Count.ToString() + Str(1526653169 ^ 1526243757) + totalSale.ToString(Str(1446293685 ^ 1446265623)) + Str(-1759092418 << 4 ^ 1919348904);
                } else {
                    printstring = printstring + Str(-970110377 ^ -970257565) + personCount.ToString() + Str(unchecked(272304374 + -1430059478) ^ -1157698456);
                    printstring = printstring + Str(unchecked(2113564 - 1349080554) ^ -1347376286) + SaleMasterList.Count.ToString() + Str(1572586717 ^ 1572546453);
                }
                printstring += SeparatorLine(-2005952033 ^ -2005958875, unchecked(-91352728 + 1410979662) ^ 1319570430);
                
                decimal otherPayTotal = 0;
                // Splits each pay way's rows by the sign of RRAmt. For rows +50, +30 and -20 this
                // gives positiveAmt 80 (count 2), negativeAmt 20 after Abs (count 1), netAmt 60
                // and netCount 3. Rows with an RRAmt of zero count toward payCount but toward
                // neither side, so a pay way with only such rows prints nothing.
                foreach (paywayInfo payWay in PayWayList) {
                    decimal payCount = SalePayWayList.Count(x => payWay.ID == x.PayID);
                    if (payCount > 0) {
                        decimal positiveAmt = SalePayWayList.Where(x => payWay.ID == x.PayID && x.RRAmt > 0).Sum(x => x.RRAmt).Value;
                        decimal positiveCount = SalePayWayList.Count(x => payWay.ID == x.PayID && x.RRAmt > 0);
                        decimal negativeAmt = SalePayWayList.Where(x => payWay.ID == x.PayID && x.RRAmt < 0).Sum(x => x.RRAmt).Value;
                        decimal negativeCount = SalePayWayList.Count(x => payWay.ID == x.PayID && x.RRAmt < 0);
                        decimal netAmt = positiveAmt + negativeAmt;
                        decimal netCount = positiveCount + negativeCount;
                        negativeAmt = Math.Abs(negativeAmt);
                        if (positiveCount > 0 || negativeCount > 0) {
                            printstring = printstring + payWay.Name.Trim() + Str(877966167 ^ 877851195);
                            // The two pay codes matched here print one net line, and their net
                            // amount goes into otherPayTotal instead of the sale and return
                            // counts. That net amount then shows up in the favour total.
                            if (payWay.Code == Str(-1639355269 ^ -1639339421) || payWay.Code == Str(-1791192739 ^ 967898168 ^ -1400232941)) {
                                if (showAmount) {
                                    printstring = printstring + Str(unchecked(272304374 + -1430059478) ^ -1158132130) + netCount.ToString() + Str(897941220 ^ 897793896) + netAmt.ToString(Str(2137961983 ^ 172226751 ^ 1965932258)) + Str(-1357550151 ^ -1357541647);
                                } else {
                                    printstring = printstring + Str(47748840 ^ 48158614) + netCount.ToString() + Str(1245345175 << 5 ^ 1196315048);
                                }
                                otherPayTotal += netAmt;
                            } else {
                                // Every other pay way prints separate sale and return lines and
                                // feeds saleCount, saleAmt, returnCount and returnAmt.
                                if (positiveCount > 0) {
                                    if (showAmount) {
                                        printstring = printstring + Str(-2080827907 ^ -2080418685) + positiveCount.ToString() + Str(1446293685 ^ 1446179129) + positiveAmt.ToString(Str(unchecked(-163186110 - 818411546) ^ -981536374)) + Str(919037772 ^ 919045124);
                                    } else {
                                        printstring = printstring + Str(~-1906676256 ^ 1906561889) + positiveCount.ToString() + Str(2136746716 << 3 ^ -85871192);
                                    }
                                    saleCount += positiveCount;
                                    saleAmt += positiveAmt;
                                }
                                if (negativeCount > 0) {
                                    if (showAmount) {
                                        printstring = printstring + Str(~-245955654 ^ 246332893) + negativeCount.ToString() + Str(unchecked(1789250806 + 1077110418) ^ -1428196860) + negativeAmt.ToString(Str(438055886 ^ 438091884)) + Str(1788918407 ^ -1239425108 ^ -591427997);
                                    } else {
                                        printstring = printstring + Str(568956209 ^ 569365673) + negativeCount.ToString() + Str(778854616 ^ 778863504);
                                    }
                                    returnCount += negativeCount;
                                    returnAmt += negativeAmt;
                                }
                            }
                            // Net for this pay way, for example 80 - 20 = 60. It goes into
                            // saleHandOverAmt only when HandOverFlag is 1, but it is always added
                            // to the pay way's running total for the summary.
                            decimal handOverAmt = positiveAmt - negativeAmt;
                            if (payWay.HandOverFlag == 1) {
                                saleHandOverAmt += handOverAmt;
                            }
                            payWay.RRAmt += handOverAmt;
                        }
                    }
                }
                
                // Splits discounts on sale headers by sign. The negative amount stays signed, so
                // it lowers favourTotal later.
                decimal discountPlusAmt = SaleMasterList.Where(x => x.DscAmt > 0).Sum(x => x.DscAmt).Value;
                decimal discountPlusCount = SaleMasterList.Count(x => x.DscAmt > 0);
                decimal discountMinusAmt = SaleMasterList.Where(x => x.DscAmt < 0).Sum(x => x.DscAmt).Value;
                decimal discountMinusCount = SaleMasterList.Count(x => x.DscAmt < 0);
                if (discountPlusCount > 0 || discountMinusCount > 0) {
                    printstring = printstring + Str(438055886 ^ 437940840);
                    if (discountPlusCount > 0) {
                        printstring = printstring + Str(-1237288466 ^ -1236911984) + discountPlusCount.ToString() + Str(~152060431 ^ -152437636) + discountPlusAmt.ToString(Str(1223298926 ^ 1223359692)) + Str(unchecked(1005210203 - -1317596438) ^ -1972120519);
                    }
                    if (discountMinusCount > 0) {
                        printstring = printstring + Str(1245345175 << 5 ^ 1195963256) + discountMinusCount.ToString() + Str(-346378035 ^ -346230463) + discountMinusAmt.ToString(Str(unchecked(-(-1670387989)) ^ 1670441655)) + Str(797571752 ^ 797514208);
                    }
                }
                
                // Gifted amounts are split by sign in the same way as discounts.
                decimal presentPlusAmt = SaleMasterList.Where(x => x.PresentAmt > 0).Sum(x => x.PresentAmt).Value;
                decimal presentPlusCount = SaleMasterList.Count(x => x.PresentAmt > 0);
                decimal presentMinusAmt = SaleMasterList.Where(x => x.PresentAmt < 0).Sum(x => x.PresentAmt).Value;
                decimal presentMinusCount = SaleMasterList.Count(x => x.PresentAmt < 0);
                if (presentPlusCount > 0 || presentMinusCount > 0) {
                    printstring = printstring + Str(~1827200324 ^ -1827577073);
                    if (presentPlusCount > 0) {
                        printstring = printstring + Str(-499796386 ^ -499910880) + presentPlusCount.ToString() + Str(-1393908339 ^ -342608648 ^ 1199100153) + presentPlusAmt.ToString(Str(720064197 ^ 720092519)) + Str(-2082827164 ^ 1635740240 ^ -492495492);
                    }
                    if (presentMinusCount > 0) {
                        printstring = printstring + Str(194991111 ^ 194581919) + presentMinusCount.ToString() + Str(unchecked(-(-1536781661)) ^ 1537158353) + presentMinusAmt.ToString(Str(unchecked(1005210203 - -1317596438) ^ -1972124461)) + Str(853602643 ^ 853545499);
                    }
                }
                printstring += SeparatorLine(245842632 ^ 245867570, -970110377 ^ -970086113);
                // The count line adds sales and returns. For example, 5 sales and 2 returns print
                // 7.
                printstring = printstring + Str(-334522638 ^ -334899408) + (saleCount + returnCount).ToString() + Str(-1995282544 ^ -1995275048);
                if (showAmount) {
                    printstring = printstring + Str(47748840 ^ 48158512) + saleCount.ToString() + Str(-904818320 ^ -904408836) + saleAmt.ToString(Str(-546624155 ^ -546578745)) + Str(~-2059977829 ^ 2059937580);
                    printstring = printstring + Str(-2005952033 ^ -2006329287) + returnCount.ToString() + Str(245842632 ^ 245433156) + returnAmt.ToString(Str(1893371979 ^ 1893360617)) + Str(~-245955654 ^ 245899021);
                    printstring = printstring + Str(438055886 ^ 437940794) + (saleAmt - returnAmt).ToString(Str(-1497953819 ^ -1497892281)) + Str(~1827200324 ^ -1827159565);
                    // Favour total is the signed sum of gifts, discounts and the net of the two
                    // special pay codes. For example, discount 10, gifts 5 and special pay 15 give
                    // 30.
                    decimal favourTotal = presentPlusAmt + presentMinusAmt + discountPlusAmt + discountMinusAmt + otherPayTotal;
                    printstring = printstring + Str(unchecked(-91352728 + 1410979662) ^ 1319361410) + favourTotal.ToString(Str(919037772 ^ 919049454)) + Str(-1497953819 ^ -1497896275);
                } else {
                    printstring = printstring + Str(1171221285 << 6 ^ 1943832728) + saleCount.ToString() + Str(-334522638 ^ -334531142);
                    printstring = printstring + Str(-1791192739 ^ 967898168 ^ -1400232829) + returnCount.ToString() + Str(1171221285 << 6 ^ 1943677448);
                }
                
                decimal toGoAmt = 0;
                // Takeaway orders count only when their flow record exists and has Status 1. Each
                // flagged header costs one DbService call, and RRAmt.Value throws if RRAmt is
                // null.
                List<saleMasterInfo> toGoList = SaleMasterList.ToList().FindAll(x => x.ToGoFlag == 1);
                int toGoCount = 0;
                foreach (saleMasterInfo master in toGoList) {
                    togoflowInfo flow = DbService.GetToGoFlowInfo(master.ID);
                    if (flow != null && flow.Status == 1) {
                        toGoAmt += master.RRAmt.Value;
                        toGoCount++;
                    }
                }
                if (toGoAmt > decimal.Zero) {
                    printstring += SeparatorLine(1171221285 << 6 ^ 1943678906, unchecked(1391775453 - 215707134) ^ 1176077207);
                    printstring = printstring + Str(1245345175 << 5 ^ 1195962594) + toGoCount.ToString() + Str(-2123160014 ^ -778929430 ^ 1356971920);
                    printstring = printstring + Str(258866693 ^ -2012454401 ^ -2023236116) + toGoAmt.ToString(Str(unchecked(152882073 - 827726992) ^ -674866005)) + Str(846165523 ^ 846173531);
                }
                // These two totals are saved by BtnHandOver_Click: net sales, and the net of pay
                // ways with HandOverFlag 1.
                totalamt = saleAmt - returnAmt;
                totalrramt = saleHandOverAmt;
                printstring += SeparatorLine(1026195506 ^ 1026189000, 897941220 ^ 897949100);
            }
            
            // The table temporary-payment section appears only when both the TableTempPayment
            // setting and the table display mode equal the compared values. Rows are matched to
            // pay ways by Code, and rows with an unknown code are skipped. CPoint serves as the
            // count.
            if (AppContext.CurrentSession.SysParainfo.TableTempPayment == Str(unchecked(-(356217232)) ^ -356215448) && BaseService.GetShowTableMode(AppContext.CurrentSession.SID) == Str(1987583447 ^ 1987577551)) {
                List<salePayWayInfo> tempPayList = TableService.GetTempPaymentListByHandOver(query);
                if (tempPayList != null && tempPayList.Count > 0) {
                    printstring = printstring + Str(572543690 ^ -117857758 ^ -622873918);
                    decimal tempAmt = 0;
                    decimal tempCount = 0;
                    foreach (salePayWayInfo salePayWay in tempPayList) {
                        paywayInfo payWay = PayWayList.FirstOrDefault(x => x.Code == salePayWay.PayCode);
                        if (payWay != null) {
                            printstring = printstring + payWay.Name.Trim() + Str(~1223423606 ^ -1223538459);
                            if (showAmount) {
                                printstring = printstring + Str(730917450 ^ 731294516) + salePayWay.CPoint.ToString() + Str(unchecked(-1901888068 - -1873848578) ^ -28154062) + salePayWay.RRAmt.Value.ToString(Str(2034057018 ^ 2034093208)) + Str(-1995282544 ^ -1995275048);
                            } else {
                                printstring = printstring + Str(558801887 ^ 558424737) + salePayWay.CPoint.ToString() + Str(47748840 ^ 47740320);
                            }
                            tempAmt += salePayWay.RRAmt.Value;
                            tempCount += (decimal)salePayWay.CPoint;
                            if (payWay.HandOverFlag == 1) {
                                tempHandOverAmt += salePayWay.RRAmt.Value;
                            }
                            payWay.RRAmt += salePayWay.RRAmt.Value;
                        }
                    }
                    // Closing count and amount lines for the temporary payments. The amount line
                    // appears only when amounts are shown.
                    printstring = printstring + Str(-1752539932 ^ -1752514644);
                    printstring = printstring + Str(568956209 ^ 569366283) + tempCount.ToString(Str(897941220 ^ 897710852)) + Str(778854616 ^ 778863504);
                    if (showAmount) {
                        printstring = printstring + Str(1171221285 << 6 ^ 1943833354) + tempAmt.ToString(Str(-595522639 ^ -595227055)) + Str(1171221285 << 6 ^ 1943677448);
                    }
                    printstring += SeparatorLine(~-638688398 ^ 638679671, -1301378855 ^ -1301386351);
                }
            }
            
            // RRAmt is the credited amount and PayAmt is the amount paid. For RRAmt 120 and PayAmt
            // 100, giftAmt is 20 and gets its own line. The hand-over and pay-way totals use only
            // PayAmt, and the totals are computed even when the lines are hidden.
            if (rechargePayList.Count > 0) {
                if (showAmount) {
                    printstring = printstring + Str(~170015733 ^ -170162608);
                }
                decimal rechargeAmt = 0;
                decimal rechargePayAmt = 0;
                foreach (salePayWayInfo salePayWay in rechargePayList) {
                    paywayInfo payWay = PayWayList.FirstOrDefault(x => x.ID == salePayWay.PayID);
                    if (payWay != null) {
                        rechargeAmt += salePayWay.RRAmt.Value;
                        rechargePayAmt += salePayWay.PayAmt.Value;
                        decimal giftAmt = salePayWay.RRAmt.Value - salePayWay.PayAmt.Value;
                        if (showAmount) {
                            if (giftAmt > decimal.Zero) {
                                printstring = printstring + payWay.Name + Str(-2005952033 ^ -2006209957) + salePayWay.PayAmt.Value.ToString(Str(48625501 ^ 48329405)) + Str(258866693 ^ -2012454401 ^ -2023236208) + giftAmt.ToString(Str(unchecked(152882073 - 827726992) ^ -675140887)) + Str(877966167 ^ 877940767);
                            } else {
                                printstring = printstring + payWay.Name + Str(~1827200324 ^ -1827466945) + salePayWay.PayAmt.Value.ToString(Str(493905581 ^ 494199629)) + Str(-302047094 ^ -1966342204 ^ 1731476486);
                            }
                        }
                        if (payWay.HandOverFlag == 1) {
                            memberHandOverAmt += salePayWay.PayAmt.Value;
                        }
                        payWay.RRAmt += salePayWay.PayAmt.Value;
                    }
                }
                if (showAmount) {
                    printstring = printstring + Str(1987583447 ^ 1987640991);
                    printstring = printstring + Str(~-967877185 ^ 968286262) + rechargePayAmt.ToString(Str(unchecked(-(-1670387989)) ^ 1670683893)) + Str(-346378035 ^ -346401915);
                    if (rechargeAmt - rechargePayAmt > decimal.Zero) {
                        printstring = printstring + Str(-1548958500 ^ -1549105580) + (rechargeAmt - rechargePayAmt).ToString(Str(unchecked(-(-1536781661)) ^ 1537075389)) + Str(730917450 ^ 730859778);
                    }
                    printstring = printstring + Str(1572586717 ^ 1572701767) + rechargeAmt.ToString(Str(unchecked(-(1863142102)) ^ -1862913846)) + Str(-1548958500 ^ -1548998764);
                    printstring += SeparatorLine(unchecked(-(-1536781661)) ^ 1536789415, ~-74286402 ^ 74278409);
                }
                // totalmamt saves the credited amount, gift included. totalmrramt saves only the
                // paid amount of pay ways with HandOverFlag 1.
                totalmamt = rechargeAmt;
                totalmrramt = memberHandOverAmt;
            }
            
            // Extra payments are summed by PayAmt. Rows whose PayID matches no pay way are left
            // out of every total.
            if (extraPayList.Count > 0) {
                if (showAmount) {
                    printstring = printstring + Str(568956209 ^ 569366427);
                }
                decimal extraAmt = 0;
                foreach (salePayWayInfo salePayWay in extraPayList) {
                    paywayInfo payWay = PayWayList.FirstOrDefault(x => x.ID == salePayWay.PayID);
                    if (payWay != null) {
                        extraAmt += salePayWay.PayAmt.Value;
                        if (showAmount) {
                            printstring = printstring + payWay.Name + Str(1223298926 ^ 1223572714) + salePayWay.PayAmt.Value.ToString(Str(-956426680 ^ -956656728)) + Str(47748840 ^ 47740320);
                        }
                        if (payWay.HandOverFlag == 1) {
                            extraHandOverAmt += salePayWay.PayAmt.Value;
                        }
                        payWay.RRAmt += salePayWay.PayAmt.Value;
                    }
                }
                if (showAmount) {
                    printstring = printstring + Str(-1759092418 << 4 ^ 1919348904);
                    printstring = printstring + Str(-1393908339 ^ -342608648 ^ 1199100879) + extraAmt.ToString(Str(-515757550 >> 5 ^ -15821648)) + Str(47748840 ^ 47740320);
                    printstring += SeparatorLine(unchecked(-(-1393282815)) ^ 1393240069, -1219561468 ^ -1219617972);
                }
            }
            
            // A pay way's refund is used only when exactly one refund row matches its ID;
            // otherwise it counts as 0. The amount is made positive with Abs and then subtracted.
            // For one row with payamt -25, refundAmt is 25 and refundHandOverAmt drops by 25.
            if (refundList.Count > 0) {
                decimal refundCountTotal = 0;
                decimal refundAmtTotal = 0;
                if (showAmount) {
                    printstring = printstring + Str(unchecked(-(-1670387989)) ^ 1670798303);
                }
                foreach (paywayInfo payWay in PayWayList) {
                    decimal refundAmt = Math.Abs(refundList.Count(x => x.payid == payWay.ID) == 1 ? refundList.First(x => x.payid == payWay.ID).payamt : decimal.Zero);
                    decimal refundCount = refundList.Count(x => x.payid == payWay.ID) == 1 ? refundList.First(x => x.payid == payWay.ID).paycount : 0;
                    if (refundCount > 0) {
                        if (showAmount) {
                            printstring = printstring + payWay.Name.Trim() + Str(1609293630 ^ 1609408082);
                            printstring = printstring + Str(931777023 ^ 932154149) + refundCount.ToString() + Str(1014093560 ^ 1014469648) + refundAmt.ToString(Str(~1223423606 ^ -1223362005)) + Str(-899077481 ^ -899036705);
                        }
                        refundCountTotal += refundCount;
                        refundAmtTotal += refundAmt;
                    }
                    if (payWay.HandOverFlag == 1) {
                        refundHandOverAmt -= refundAmt;
                    }
                    payWay.RRAmt -= refundAmt;
                }
                if (showAmount) {
                    printstring = printstring + Str(32247355 ^ 32132291) + refundCountTotal.ToString() + Str(-856794977 ^ -856769577);
                    printstring = printstring + Str(-546624155 ^ -546476435) + refundAmtTotal.ToString() + Str(unchecked(-1798343430 - 553916424) ^ 1942732730);
                    printstring += SeparatorLine(-1301378855 ^ -1301385693, ~-638688398 ^ 638681029);
                }
            }
            
            // Returned-item refunds use the same one-row-per-pay-way rule. Unlike sale refunds,
            // they are added to both retireHandOverAmt and the pay way's running total.
            if (retireRefundList.Count > 0) {
                decimal retireCountTotal = 0;
                decimal retireAmtTotal = 0;
                if (showAmount) {
                    printstring = printstring + Str(427746888 ^ 427337040);
                }
                foreach (paywayInfo payWay in PayWayList) {
                    decimal retireAmt = Math.Abs(retireRefundList.Count(x => x.payid == payWay.ID) == 1 ? retireRefundList.First(x => x.payid == payWay.ID).payamt : decimal.Zero);
                    decimal retireCount = retireRefundList.Count(x => x.payid == payWay.ID) == 1 ? retireRefundList.First(x => x.payid == payWay.ID).paycount : 0;
                    if (retireCount > 0) {
                        if (showAmount) {
                            printstring = printstring + payWay.Name.Trim() + Str(~-221757819 ^ 221347862);
                            printstring = printstring + Str(unchecked(1391775453 - 215707134) ^ 1176445939) + retireCount.ToString() + Str(74391441 << 2 ^ 297418696) + retireAmt.ToString(Str(unchecked(1660839907 - -2132043019) ^ -502120628)) + Str(-79274683 ^ -2018818130 ^ 2095970723);
                        }
                        retireCountTotal += retireCount;
                        retireAmtTotal += retireAmt;
                    }
                    if (payWay.HandOverFlag == 1) {
                        retireHandOverAmt += retireAmt;
                    }
                    payWay.RRAmt += retireAmt;
                }
                if (showAmount) {
                    printstring = printstring + Str(-275751573 ^ -275374511) + retireCountTotal.ToString() + Str(1755544455 ^ 1755551951);
                    printstring = printstring + Str(-1639355269 ^ -1638977743) + retireAmtTotal.ToString() + Str(931777023 ^ 931736247);
                    printstring += SeparatorLine(unchecked(152882073 - 827726992) ^ -674870797, 2034057018 ^ 2034097266);
                }
            }
            
            // The deposit section appears only when the table display mode equals the compared
            // value. It matches pay ways by Code as the temporary payments do, and sums PayAmt
            // with CPoint as the count.
            if (BaseService.GetShowTableMode(AppContext.CurrentSession.SID) == Str(-346378035 ^ -346379307)) {
                List<salePayWayInfo> depositList = DepositService.GetDepositAmtListByHandOver(query);
                if (depositList != null && depositList.Count > 0) {
                    printstring = printstring + Str(unchecked(553515579 + 1642175732) ^ -2099653515);
                    decimal depositAmt = 0;
                    decimal depositCount = 0;
                    foreach (salePayWayInfo salePayWay in depositList) {
                        paywayInfo payWay = PayWayList.FirstOrDefault(x => x.Code == salePayWay.PayCode);
                        if (payWay != null) {
                            printstring = printstring + payWay.Name.Trim() + Str(unchecked(-(1863142102)) ^ -1862994874);
                            if (showAmount) {
                                printstring = printstring + Str(-595522639 ^ -595113265) + salePayWay.CPoint.ToString() + Str(-346378035 ^ -346230463) + salePayWay.PayAmt.Value.ToString(Str(-1028686033 << 4 ^ 720830802)) + Str(1231295656 ^ 616302344 ^ 1842933992);
                            } else {
                                printstring = printstring + Str(1893371979 ^ 1893519669) + salePayWay.CPoint.ToString() + Str(-1219561468 ^ -1219617972);
                            }
                            depositAmt += salePayWay.PayAmt.Value;
                            depositCount += (decimal)salePayWay.CPoint;
                            if (payWay.HandOverFlag == 1) {
                                depositHandOverAmt += salePayWay.PayAmt.Value;
                            }
                            payWay.RRAmt += salePayWay.PayAmt.Value;
                        }
                    }
                    printstring = printstring + Str(unchecked(-91352728 + 1410979662) ^ 1319570430);
                    printstring = printstring + Str(unchecked(1660839907 - -2132043019) ^ -501969020) + depositCount.ToString(Str(-1465673322 ^ -1465443210)) + Str(-177202488 ^ -177145472);
                    if (showAmount) {
                        printstring = printstring + Str(-302047094 ^ -1966342204 ^ 1731370036) + depositAmt.ToString(Str(unchecked(-1798343430 - 553916424) ^ 1943001362)) + Str(unchecked(-(1899834594)) ^ -1899876266);
                    }
                    printstring += SeparatorLine(-1759092418 << 4 ^ 1919350042, 48625501 ^ 48567317);
                }
            }
            
            // The payment summary lists only pay ways whose running total ended above zero. The
            // PAY_FAVOURABLE pay way also prints the sum of Face from its sale rows.
            if (showAmount) {
                printstring = printstring + Str(~-967139017 ^ 966991170);
                foreach (paywayInfo payWay in PayWayList) {
                    if (payWay.RRAmt > decimal.Zero) {
                        if (payWay.Code == Constants.PAY_FAVOURABLE) {
                            decimal faceAmt = SalePayWayList.Where(x => x.PayID == payWay.ID).Sum(x => x.Face).Value;
                            printstring = printstring + payWay.Name.Trim() + Str(493905581 ^ 494163241) + payWay.RRAmt.ToString(Str(~-979574087 ^ 979627748)) + Str(-1301378855 ^ -1301755069) + faceAmt.ToString(Str(~-967139017 ^ 967159146)) + Str(unchecked(1391775453 - 215707134) ^ 1176077207);
                        } else {
                            printstring = printstring + payWay.Name.Trim() + Str(unchecked(-(-1670387989)) ^ 1670654609) + payWay.RRAmt.ToString(Str(-1357550151 ^ -1357537765)) + Str(-970110377 ^ -970086113);
                        }
                    }
                }
                printstring = printstring + Str(-2082827164 ^ 1635740240 ^ -492495492);
                printstring = printstring + Str(~-979574087 ^ 979721964) + totalrramt.ToString(Str(~-967139017 ^ 966908712)) + Str(-275751573 ^ -275374381) + totalmrramt.ToString(Str(~-967139017 ^ 966908712)) + Str(~1362267712 ^ -1362259209);
                // Temporary, deposit, refund and returned-item amounts are printed as absolute
                // values. Extra payments are printed only when positive.
                if (tempHandOverAmt != decimal.Zero) {
                    printstring = printstring + Str(1014093560 ^ 1014469936) + Math.Abs(tempHandOverAmt).ToString(Str(unchecked(272304374 + -1430059478) ^ -1157985600)) + Str(-1257003718 ^ -1095951098 ^ 197024628);
                }
                if (depositHandOverAmt != decimal.Zero) {
                    printstring = printstring + Str(unchecked(-(-1536781661)) ^ 1537158795) + Math.Abs(depositHandOverAmt).ToString(Str(-2005952033 ^ -2006246337)) + Str(unchecked(2113564 - 1349080554) ^ -1347024518);
                }
                if (extraHandOverAmt > decimal.Zero) {
                    printstring = printstring + Str(-1393908339 ^ -342608648 ^ 1199100561) + extraHandOverAmt.ToString(Str(-546624155 ^ -546330491)) + Str(~170015733 ^ -170055870);
                }
                if (refundHandOverAmt != decimal.Zero) {
                    printstring = printstring + Str(-904818320 ^ -904408446) + Math.Abs(refundHandOverAmt).ToString(Str(853602643 ^ 853832883)) + Str(-1685348000 ^ -1685372376);
                }
                if (retireHandOverAmt != decimal.Zero) {
                    printstring = printstring + Str(unchecked(1660839907 - -2132043019) ^ -501970706) + Math.Abs(retireHandOverAmt).ToString(Str(~900177986 ^ -899884451)) + Str(1927668741 ^ 1927612237);
                }
                // The online deposit-pay total is printed on its own line and is not part of
                // handOverTotal.
                if (depositPayList != null && depositPayList.Count > 0) {
                    decimal depositPayAmt = depositPayList.Sum(x => x.RRAmt).Value;
                    printstring = printstring + Str(568956209 ^ 569364799) + depositPayAmt.ToString(Str(451824431 ^ 451595983)) + Str(-1639355269 ^ -1639346381);
                }
                // Refunds come in as a negative refundHandOverAmt, so they lower the total. For
                // example, 500 + 100 - 30 = 570. A negative result prints as 0. This figure is
                // printed only; the saved record uses the separate totals.
                decimal handOverTotal = totalrramt + totalmrramt + refundHandOverAmt + extraHandOverAmt + tempHandOverAmt + retireHandOverAmt + depositHandOverAmt;
                printstring = printstring + Str(-2080827907 ^ -2080419363) + (handOverTotal < decimal.Zero ? decimal.Zero : handOverTotal).ToString(Str(-275751573 ^ -275457909)) + Str(~-245955654 ^ 246331499);
            } else {
                // In input mode the receipt ends with the typed amount, or 0 if it does not parse.
                // History receipts show the stored PayAmt instead.
                decimal handOverAmount;
                decimal.TryParse(inputHandOverAmount, out handOverAmount);
                if (isHistory) {
                    handOverAmount = query.PayAmt;
                }
                printstring = printstring + Str(260099690 ^ 260475472) + handOverAmount.ToString(Str(-1548958500 ^ -1548994690)) + Str(-1639355269 ^ -1639346381);
            }
            
            // Product details are printed in one of two layouts chosen by PrnDetailByDishType.
            // Zero-quantity rows are skipped in both. Names are fitted to nameWidth, and
            // quantities and amounts to their widths, using numberFormat.
            if (saleDetailGroupList.Count > 0) {
                if (AppContext.CurrentSession.SysParainfo.PrnDetailByDishType == Str(74391441 << 2 ^ 297559388)) {
                    DbService.GetSaleDetailListOrderByType(query, saleDetailByTypeList);
                    printstring += SeparatorLine(-302047094 ^ -1966342204 ^ 1731475892, 1730708764 ^ -2123649635 ^ -431764535);
                    printstring += StringExtensions.SubStringByCharRight(Str(730917450 ^ 731058140), nameWidth, Str(1927668741 ^ 1927632679));
                    printstring += StringExtensions.SubStringByCharLeft(Str(955375710 ^ 955324968), qtyWidth, Str(-1657744694 ^ -1657773592));
                    printstring += StringExtensions.SubStringByCharLeft(Str(956755755 ^ 956823641), amtWidth, Str(~1827200324 ^ -1827171943));
                    printstring += Str(-715587513 << 6 ^ 1447096968);
                    printstring += SeparatorLine(955375710 ^ 955319972, -1465673322 ^ -1465681186);
                    // The per-type layout prints a heading before the first non-zero row of each
                    // product type. Rows whose TypeID matches no type from QueryProductType are
                    // left out. Its total line shows totalSale rather than a sum of the printed
                    // rows.
                    List<typeInfo> typeList = DbService.QueryProductType(AppContext.CurrentSession.SPID).ToList();
                    foreach (typeInfo productType in typeList) {
                        int index = 1;
                        foreach (saleDetailInfo detail in saleDetailByTypeList.ToList().FindAll(x => x.TypeID == productType.ID)) {
                            if (detail.Qty == decimal.Zero) {
                                continue;
                            }
                            if (index == 1) {
                                printstring = printstring + Str(~-638688398 ^ 638782397) + productType.Name;
                                printstring += Str(~900177986 ^ -900154123);
                            }
                            printstring += StringExtensions.SubStringByCharRight(detail.ProductName, nameWidth, Str(~152060431 ^ -152105262));
                            printstring += StringExtensions.SubStringByCharLeft(string.Format(numberFormat, detail.Qty), qtyWidth, Str(unchecked(-(1863142102)) ^ -1863186936));
                            printstring += StringExtensions.SubStringByCharLeft(string.Format(numberFormat, detail.Amt + detail.AddAmt), amtWidth, Str(-1755853253 ^ -1755874023));
                            printstring += Str(877966167 ^ 877940767);
                            index++;
                        }
                    }
                    printstring += Str(2137961983 ^ 172226751 ^ 1965927944);
                    printstring = printstring + Str(unchecked(-231619338 - -573989263) ^ 342778573) + string.Format(numberFormat, totalSale) + Str(853602643 ^ 853545499);
                } else {
                    printstring += SeparatorLine(unchecked(1547282068 + -739177282) ^ 808080808, unchecked(-1470947981 + -148398779) ^ -1619371536);
                    printstring += StringExtensions.SubStringByCharRight(Str(568956209 ^ 569012391), nameWidth, Str(783437531 ^ 783482361));
                    printstring += StringExtensions.SubStringByCharLeft(Str(349566984 ^ 349504126), qtyWidth, Str(-515757550 >> 5 ^ -16080270));
                    printstring += StringExtensions.SubStringByCharLeft(Str(-177202488 ^ -177140294), amtWidth, Str(unchecked(1660839907 - -2132043019) ^ -502104116));
                    printstring += Str(-1219561468 ^ -1219617972);
                    printstring += SeparatorLine(unchecked(1789250806 + 1077110418) ^ -1428564622, -595522639 ^ -595465991);
                    // The flat layout totals Amt plus AddAmt of the rows it prints.
                    decimal detailTotal = 0;
                    foreach (saleDetailInfo detail in saleDetailGroupList) {
                        if (detail.Qty == decimal.Zero) {
                            continue;
                        }
                        printstring += StringExtensions.SubStringByCharRight(detail.ProductName, nameWidth, Str(-1995282544 ^ -1995254606));
                        printstring += StringExtensions.SubStringByCharLeft(string.Format(numberFormat, detail.Qty), qtyWidth, Str(-322483279 ^ -322439021));
                        printstring += StringExtensions.SubStringByCharLeft(string.Format(numberFormat, detail.Amt + detail.AddAmt), amtWidth, Str(-84318665 ^ 569175192 ^ -619366003));
                        detailTotal += detail.Amt + detail.AddAmt;
                        printstring += Str(-1685348000 ^ -1685372376);
                    }
                    printstring += Str(-334522638 ^ -334531142);
                    printstring = printstring + Str(1987583447 ^ 1987991967) + string.Format(numberFormat, detailTotal) + Str(unchecked(2113564 - 1349080554) ^ -1347024518);
                }
            }
            
            // The returned-item table prints every row, including zero-quantity ones, and totals
            // Amt plus AddAmt.
            if (retireDetailGroupList.Count > 0) {
                printstring += SeparatorLine(-346378035 ^ -346401225, 1755544455 ^ 1755551951);
                printstring += Str(-1257003718 ^ -1095951098 ^ 196672616);
                printstring += SeparatorLine(-1639355269 ^ -1639347583, ~-2059977829 ^ 2059937580);
                printstring += StringExtensions.SubStringByCharRight(Str(unchecked(1547282068 + -739177282) ^ 808015556), nameWidth, Str(unchecked(-231619338 - -573989263) ^ 342398375));
                printstring += StringExtensions.SubStringByCharLeft(Str(-1301378855 ^ -1301384529), qtyWidth, Str(1171221285 << 6 ^ 1943698018));
                printstring += StringExtensions.SubStringByCharLeft(Str(-1631943242 ^ -1631874364), amtWidth, Str(48625501 ^ 48579711));
                printstring += Str(-515757550 >> 5 ^ -16059880);
                printstring += SeparatorLine(~900177986 ^ -900155065, -463017529 << 1 ^ -926076730);
                decimal retireTotal = 0;
                foreach (saleDetailInfo detail in retireDetailGroupList) {
                    printstring += StringExtensions.SubStringByCharRight(detail.ProductName, nameWidth, Str(unchecked(-(356217232)) ^ -356237998));
                    printstring += StringExtensions.SubStringByCharLeft(string.Format(numberFormat, detail.Qty), qtyWidth, Str(unchecked(1005210203 - -1317596438) ^ -1972140973));
                    printstring += StringExtensions.SubStringByCharLeft(string.Format(numberFormat, detail.Amt + detail.AddAmt), amtWidth, Str(-1639355269 ^ -1639325863));
                    retireTotal += detail.Amt + detail.AddAmt;
                    printstring += Str(-515757550 >> 5 ^ -16059880);
                }
                printstring += Str(-1995282544 ^ -1995275048);
                printstring = printstring + Str(-1791192739 ^ 967898168 ^ -1400233725) + string.Format(numberFormat, retireTotal) + Str(unchecked(-(356217232)) ^ -356225736);
            }
            
            // The per-type table uses the same columns and total as the returned-item table.
            if (typeDetailGroupList.Count > 0) {
                printstring += SeparatorLine(1014093560 ^ 1014050818, -1791192739 ^ 967898168 ^ -1400076755);
                printstring += StringExtensions.SubStringByCharRight(Str(-595522639 ^ -595111993), nameWidth, Str(-899077481 ^ -899049035));
                printstring += StringExtensions.SubStringByCharLeft(Str(1245345175 << 5 ^ 1196312726), qtyWidth, Str(-1639355269 ^ -1639325863));
                printstring += StringExtensions.SubStringByCharLeft(Str(unchecked(-(-1726033777)) ^ 1725970435), amtWidth, Str(~-74286402 ^ 74266211));
                printstring += Str(2136746716 << 3 ^ -85871192);
                printstring += SeparatorLine(1245345175 << 5 ^ 1196315674, 47748840 ^ 47740320);
                decimal typeTotal = 0;
                foreach (saleDetailInfo detail in typeDetailGroupList) {
                    printstring += StringExtensions.SubStringByCharRight(detail.ProductName, nameWidth, Str(-79274683 ^ -2018818130 ^ 2095950281));
                    printstring += StringExtensions.SubStringByCharLeft(string.Format(numberFormat, detail.Qty), qtyWidth, Str(558801887 ^ 558764285));
                    printstring += StringExtensions.SubStringByCharLeft(string.Format(numberFormat, detail.Amt + detail.AddAmt), amtWidth, Str(-1631943242 ^ -1631963500));
                    typeTotal += detail.Amt + detail.AddAmt;
                    printstring += Str(unchecked(152882073 - 827726992) ^ -674870207);
                }
                printstring += Str(-1685348000 ^ -1685372376);
                printstring = printstring + Str(194991111 ^ 194580559) + string.Format(numberFormat, typeTotal) + Str(unchecked(-1901888068 - -1873848578) ^ -27998730);
            }
            
            // If the body has content, the header goes in front, history adds one extra line, and
            // the footer is appended. Otherwise only the empty-receipt notice is produced. isEmpty
            // records which case happened, for the print and hand-over buttons.
            if (!string.IsNullOrEmpty(printstring)) {
                printstring = header + printstring;
                if (handOverType == EnumHandOverType.History) {
                    printstring += Str(1446293685 ^ 1446180043);
                }
                printstring += SeparatorLine(unchecked(-(-1670387989)) ^ 1670447087, -1465673322 ^ -1465681186);
                printstring += Str(unchecked(-(1899834594)) ^ -1899718774);
                printstring += Str(-2123160014 ^ -778929430 ^ 1356971920);
                printstring += Str(unchecked(152882073 - 827726992) ^ -674870207);
                printstring += Str(-515757550 >> 5 ^ -16059880);
                isEmpty = false;
            } else {
                printstring += SeparatorLine(955375710 ^ 955319972, ~-638688398 ^ 638681029);
                printstring += Str(unchecked(1005210203 - -1317596438) ^ -1972014125);
                printstring += SeparatorLine(438055886 ^ 438097204, -79274683 ^ -2018818130 ^ 2095970723);
                printstring += Str(unchecked(-(-1670387989)) ^ 1670445661);
                printstring += Str(unchecked(-(-1536781661)) ^ 1536790037);
                printstring += Str(1052746822 ^ 1052722958);
                isEmpty = true;
            }
            // History and live receipts are shown in separate preview panels.
            if (isHistory) {
                ShowPrintPreview(printstring, HistoryPnlPrnView);
            } else {
                ShowPrintPreview(printstring, PnlPrnView);
            }
        }
        
        /// <summary>
        /// Marks the touch boundary feedback as handled, so the window does not move when a touch
        /// scroll reaches its end.
        /// </summary>
        private void preventPixelScroll(object sender, ManipulationBoundaryFeedbackEventArgs e) {
            e.Handled = true;
        }
        
        /// <summary>
        /// The handlers run only while their checkbox has focus, so changes made by binding or code
        /// do not reload or save. Each reloads the live receipt and then saves the matching
        /// queryInfo flag: 1 for summary, 2 for type, 3 for retire.
        /// </summary>
        private void BulletCheckBox_Unchecked_1(object sender, RoutedEventArgs e) {
            if (cbxSummaryFlag.IsFocused) {
                LoadHandOverInfo(queryInfo, false);
                SaveFlag(1);
            }
        }
        
        private void BulletCheckBox_Checked_1(object sender, RoutedEventArgs e) {
            if (cbxSummaryFlag.IsFocused) {
                LoadHandOverInfo(queryInfo, false);
                SaveFlag(1);
            }
        }
        
        private void BulletCheckBox_Checked_2(object sender, RoutedEventArgs e) {
            if (cbxTypeFlag.IsFocused) {
                LoadHandOverInfo(queryInfo, false);
                SaveFlag(2);
            }
        }
        
        private void BulletCheckBox_Unchecked_2(object sender, RoutedEventArgs e) {
            if (cbxTypeFlag.IsFocused) {
                LoadHandOverInfo(queryInfo, false);
                SaveFlag(2);
            }
        }
        
        /// <summary>
        /// Prints only a non-empty receipt. In Current mode one piece of text is replaced before
        /// printing, and the preview is left as it is. bPrnHandOver is set before the printer call.
        /// </summary>
        private void BtnPrint_Click(object sender, RoutedEventArgs e) {
            if (!isEmpty) {
                string text = printstring;
                if (handOverType == EnumHandOverType.Current) {
                    text = text.Replace(Str(1014093560 ^ 1014470170), Str(-1752539932 ^ -1752426404));
                }
                BaseService.bPrnHandOver = true;
                LptControl.PrintCheckAccountInfo(new StringBuilder(text), 1);
            }
        }
        
        /// <summary>
        /// Refuses when the receipt is empty. When TurnWorkMoney equals the compared value, a zero
        /// or negative amount needs a Yes to go on, and an amount above MaxPriceNumber is refused.
        /// The receipt is then rebuilt so it matches the data at the moment of hand-over.
        /// </summary>
        private void BtnHandOver_Click(object sender, RoutedEventArgs e) {
            if (isEmpty) {
                CMessageBox.Show(Constants.NothingNoHandOver);
                return;
            }
            decimal amount;
            decimal.TryParse(inputHandOverAmount, out amount);
            if (AppContext.CurrentSession.SysParainfo.TurnWorkMoney == Str(-79274683 ^ -2018818130 ^ 2095907315)) {
                if (amount == decimal.Zero) {
                    if (CMessageBox.Show(Constants.HandOverAmtZeroWarning, Str(~1827200324 ^ -1827577089), CMessageBoxButton.YesNO) != CMessageBoxResult.Yes) {
                        return;
                    }
                } else if (amount < decimal.Zero) {
                    if (CMessageBox.Show(Str(-1293099474 ^ -1293247776), Str(-1301378855 ^ -1301755747), CMessageBoxButton.YesNO) != CMessageBoxResult.Yes) {
                        return;
                    }
                } else if (amount > Constants.MaxPriceNumber) {
                    CMessageBox.Show(Str(unchecked(1005210203 - -1317596438) ^ -1972014205) + Constants.MaxPriceNumber.ToString());
                    return;
                }
                LoadHandOverInfo(queryInfo, false);
            }
            string message = Str(-2005952033 ^ -2006328103);
            // Only an explicit No cancels; any other result goes on and saves.
            CMessageBoxResult result = CMessageBox.Show(message, Str(897941220 ^ 897875906), CMessageBoxButton.YesNO);
            if (result == CMessageBoxResult.No) {
                return;
            }
            // The record takes the live period back from its strings (Convert.ToDateTime throws on
            // text it cannot parse), the operator, the four totals and the typed amount, which is
            // 0 if it does not parse. UpFlag 0 marks it as not yet uploaded.
            handoverMasterInfo master = new handoverMasterInfo();
            master.SID = AppContext.CurrentSession.SID;
            master.SPID = AppContext.CurrentSession.SPID;
            master.StartTime = Convert.ToDateTime(queryInfo.MinDate);
            master.EndTime = Convert.ToDateTime(queryInfo.MaxDate);
            master.OperID = queryInfo.UserID;
            master.DBAmt = decimal.Zero;
            master.Amt = totalamt;
            master.RRAmt = totalrramt;
            master.MAmt = totalmamt;
            master.MRRAmt = totalmrramt;
            master.CreateTime = DateTime.Now;
            master.MachID = int.Parse(BaseService.GetDeviceID(AppContext.CurrentSession.SID));
            master.UpFlag = 0;
            master.MachNo = BaseService.GetDeviceCode(AppContext.CurrentSession.SID);
            master.PayAmt = amount;
            DbService.InsertHandOverMasterInfo(master);
            // When online, the hand-over data is uploaded. On a machine with the matching table
            // mode and main-machine setting, table dishes are also uploaded on a background STA
            // thread, which does not keep the process alive.
            if (AppContext.CurrentSession.MainWindow.IsOnLine) {
                ClientSynRequest.UploadHandOverInfo();
                if (BaseService.GetShowTableMode(AppContext.CurrentSession.SID) == Str(~-1906676256 ^ 1906673927) && BaseService.GetMainMachine(AppContext.CurrentSession.SID) == Str(~-2059977829 ^ 2059984764)) {
                    Thread uploadThread = new Thread(() => TableService.UpLoadTableDish(true, null));
                    uploadThread.SetApartmentState(ApartmentState.STA);
                    uploadThread.IsBackground = true;
                    uploadThread.Start();
                }
            }
            // The receipt is printed automatically only when HandOverPrint equals the compared
            // value. After that, the session exits whatever the result of the upload or print.
            if (AppContext.CurrentSession.SysParainfo.HandOverPrint == Str(unchecked(-(356217232)) ^ -356215448)) {
                BaseService.bPrnHandOver = true;
                LptControl.PrintCheckAccountInfo(new StringBuilder(printstring), 1);
            }
            AppContext.CurrentSession.Exit();
        }
        
        /// <summary>
        /// Builds the history query from the selected record in the same way as LoadHistory, but
        /// without copying it first. A cleared selection is ignored.
        /// </summary>
        private void DataGridOld_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            handoverMasterInfo master = DataGridOld.SelectedItem as handoverMasterInfo;
            if (master == null) {
                return;
            }
            queryOldInfo.SID = master.SID;
            queryOldInfo.SPID = master.SPID;
            queryOldInfo.MinDate = master.StartTime.ToString(Str(unchecked(-139142657 + 299401010) ^ 160263235));
            queryOldInfo.MaxDate = master.EndTime.ToString(Str(-205728044 ^ -205724762));
            queryOldInfo.UserID = master.OperID;
            queryOldInfo.SummaryFlag = 1;
            queryOldInfo.PayAmt = master.PayAmt;
            userInfo user = DbService.GetUserInfo(AppContext.CurrentSession.SID, queryOldInfo.UserID);
            if (user != null) {
                queryOldInfo.UserCode = user.Code;
                queryOldInfo.UserName = user.Code + Str(451824431 ^ 451848167) + user.Name + Str(-84318665 ^ 569175192 ^ -619354527);
            }
            LoadHandOverInfo(queryOldInfo, true);
        }
        
        private void BtnSaleQuery_Click(object sender, RoutedEventArgs e) {
            LoadHandOverInfo(queryInfo, false);
        }
        
        /// <summary>
        /// Only in sale-count mode, the report date service sets the period from queryInfo.Flag,
        /// and the receipt is then rebuilt.
        /// </summary>
        private void ComboxDateList_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (isSaleCount) {
                string minDate = "";
                string maxDate = "";
                ReportDateService.GetReportDate(queryInfo.Flag, ref minDate, ref maxDate);
                queryInfo.MinDate = minDate;
                queryInfo.MaxDate = maxDate;
                LoadHandOverInfo(queryInfo, false);
            }
        }
        
        private void BulletCheckBox_Checked_3(object sender, RoutedEventArgs e) {
            if (cbxRetireFlag.IsFocused) {
                LoadHandOverInfo(queryInfo, false);
                SaveFlag(3);
            }
        }
        
        private void BulletCheckBox_Unchecked3(object sender, RoutedEventArgs e) {
            if (cbxRetireFlag.IsFocused) {
                LoadHandOverInfo(queryInfo, false);
                SaveFlag(3);
            }
        }
        
        /// <summary>
        /// Splits the text on '\n' and adds one TextBlock per line at the fixed preview font size.
        /// A line containing the marker text loses its last character. Children are cleared first,
        /// so each load replaces the old preview.
        /// </summary>
        private void ShowPrintPreview(string text, WrapPanel panel) {
            List<string> lines = new List<string>(text.Split(new char[] { '\n' }));
            panel.Children.Clear();
            foreach (string line in lines) {
                PrnTicketInfo ticket = new PrnTicketInfo();
                if (line.Contains(Str(2137961983 ^ 172226751 ^ 1965994224))) {
                    ticket.sPrnLineStr = line.Substring(0, line.Length - 1);
                } else {
                    ticket.sPrnLineStr = line;
                }
                ticket.iUnderLine = 0;
                ticket.iPrnFontNo = 12;
                ticket.iSolid = 0;
                ticket.iHeigtTimes = 0;
                TextBlock block = new TextBlock();
                block.FontFamily = new FontFamily(Str(853602643 ^ 853852539));
                block.FontSize = (double)ticket.iPrnFontNo.Value;
                block.Text = ticket.sPrnLineStr;
                block.Margin = new Thickness(5d, 2d, 0d, 0d);
                panel.Children.Add(block);
            }
        }
        
        /// <summary>
        /// Saves one setting for this store: 1 summary flag, 2 type flag, 3 retire flag, 4 product
        /// sort. Any other kind passes an empty list to UpdateSysParams.
        /// </summary>
        private void SaveFlag(int kind) {
            List<Sysparms> parms = new List<Sysparms>();
            switch (kind) {
            case 1:
                parms.Add(new Sysparms(AppContext.CurrentSession.SID, Constants.HANDOVER_SUMMARY_PRINT, queryInfo.SummaryFlag.ToString()));
                break;
            case 2:
                parms.Add(new Sysparms(AppContext.CurrentSession.SID, Constants.HANDOVER_TYPE_PRINT, queryInfo.TypeFlag.ToString()));
                break;
            case 3:
                parms.Add(new Sysparms(AppContext.CurrentSession.SID, Constants.HANDOVER_RETIRE_PRINT, queryInfo.RetireFlag.ToString()));
                break;
            case 4:
                parms.Add(new Sysparms(AppContext.CurrentSession.SID, Constants.HANDOVER_PRODUCT_SORT, productSortType));
                break;
            }
            DbService.UpdateSysParams(parms);
        }
        
        /// <summary>
        /// Ignored until the window has rendered. After that, each sort change reloads the live
        /// receipt and saves the sort.
        /// </summary>
        private void comboxSort_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (isRendered) {
                LoadHandOverInfo(queryInfo, false);
                SaveFlag(4);
            }
        }
        
        private void NewWindow_ContentRendered(object sender, EventArgs e) {
            isRendered = true;
        }
        
        /// <summary>
        /// Opens the print-settings dialog, either by type or for products by type, and reloads the
        /// receipt only when the dialog returns true.
        /// </summary>
        private void BtnSetTypePrn_Click(object sender, RoutedEventArgs e) {
            TypeHandOverPrn dialog = new TypeHandOverPrn(EnumTypeHandOverPrn.Type);
            if (dialog.ShowDialog() == true) {
                LoadHandOverInfo(queryInfo, false);
            }
        }
        
        private void BtnSetProductPrnByType_Click(object sender, RoutedEventArgs e) {
            TypeHandOverPrn dialog = new TypeHandOverPrn(EnumTypeHandOverPrn.ProductByPrint);
            if (dialog.ShowDialog() == true) {
                LoadHandOverInfo(queryInfo, false);
            }
        }
    }
}
