/*
 * Holds the state behind the table-management window, mostly as properties that call
 * NotifyPropertyChanged with their own name in each setter, so XAML bindings can read them by
 * those names. Several properties are thin wrappers over private fields that code can also change
 * directly without any notification. It also declares three timers, four background workers, a
 * reservation service, paging counters and lists of tables, products and sale records. Field
 * initializers run before the constructor body, so the workers, the service and the initial
 * display strings all exist before InitializeComponent loads the XAML.
 */
using ZalroDex.Common;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using ZalroDex.Ui.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// TableMain.xaml 的交互逻辑
    /// </summary>
    public partial class TableMain : NewWindow
    {
        /// <summary>
        /// The three timers are not created here and stay null after construction; they are
        /// System.Timers.Timer, whose Elapsed event fires on a thread-pool thread, so any handler
        /// that touches controls must marshal to the UI thread.
        /// </summary>
        private System.Timers.Timer timer;//计时器
        public System.Timers.Timer CheckTableTimer;//计时器
        public System.Timers.Timer PayQueryTimer;//支付查询定时器
        /// <summary>
        /// startIndex and endIndex begin 50 apart (0 and 50), a window over a list; whether
        /// endIndex is inclusive depends on the code that reads them.
        /// </summary>
        int startIndex = 0;//开始序号
        int endIndex = 50;//结束序号
        int productTotalCount = 0;//获取产品信息总数量
        int productShowCount = 0;//获取当前显示产品信息数量
        /// <summary>
        /// Both list totals are held as double, not int, unlike the counts above.
        /// </summary>
        double productListTotal = 0;//产品列表的总数
        double dishListTotal = 0;//菜品列表信息的总数
        /// <summary>
        /// A separate reference from currentTable; assigning one does not change the other.
        /// </summary>
        private ZalroDex.Entity.tableInfo selectedTable;//桌位对象

        /// <summary>
        /// Backed by currentTable, which is declared further down; field order in a class does not
        /// matter in C#.
        /// </summary>
        public ZalroDex.Entity.tableInfo CurrentTable
        {
            get { return currentTable; }
            // The setter raises the notification even when the same table is assigned again,
            // because there is no equality check; the same holds for every setter here.
            set { currentTable = value; NotifyPropertyChanged("CurrentTable"); }
        }


        /// <summary>
        /// A plain public field, so changes to it reach no binding.
        /// </summary>
        public long TempID = 0;

        ZalroDex.Entity.tableTypeInfo currentTableType;//桌位类型对象

        /// <summary>
        /// Holds the product and table tiles as UserControl rather than a specific tile type.
        /// </summary>
        List<UserControl> productControls;//产品列表

        List<ZalroDex.Entity.tableTypeInfo> tableTypeList;

        List<UserControl> tableControls;//桌位列表

        /// <summary>
        /// AllTableList is public and tableList is private, and nothing here makes one a subset of
        /// the other; they are independent references.
        /// </summary>
        public List<ZalroDex.Entity.tableInfo> AllTableList;
        List<ZalroDex.Entity.tableInfo> tableList;//桌位列表

        /// <summary>
        /// Starts true, so the window counts as online until it is set otherwise.
        /// </summary>
        bool isOnLine = true;
        public virtual bool IsOnLine
        {
            get { return isOnLine; }
            set { isOnLine = value; NotifyPropertyChanged("IsOnLine"); }
        }
        ZalroDex.Entity.tableInfo currentTable;//桌位信息

        string storeName;//门店名称
        /// <summary>
        /// The lower-case name is the binding path; the string passed to NotifyPropertyChanged must
        /// stay identical to it, or a bound view will not refresh.
        /// </summary>
        public virtual string storename
        {
            get { return storeName; }
            set { storeName = value; NotifyPropertyChanged("storename"); }
        }
        string showTime;//时间
        public virtual string ShowTime
        {
            get { return showTime; }
            set { showTime = value; NotifyPropertyChanged("ShowTime"); }
        }
        string inputProductCode = string.Empty;//输入产品条形码
        public virtual string InputProductCode
        {
            get { return inputProductCode; }
            set { inputProductCode = value; NotifyPropertyChanged("InputProductCode"); }
        }

        string tips;//提示信息
        public virtual string Tips
        {
            get { return tips; }
            set { tips = value; NotifyPropertyChanged("Tips"); }
        }

        int freeTableCount;//当前空闲的桌位数
        public virtual int FreeTableCount
        {
            get { return freeTableCount; }
            set { freeTableCount = value; NotifyPropertyChanged("FreeTableCount"); }
        }
        int printTableCount;//等待结账的桌位数
        public virtual int PrintTableCount
        {
            get { return printTableCount; }
            set { printTableCount = value; NotifyPropertyChanged("PrintTableCount"); }
        }
        int hangTableCount;//挂单台数
        public virtual int HangTableCount
        {
            get { return hangTableCount; }
            set { hangTableCount = value; NotifyPropertyChanged("HangTableCount"); }
        }
        int occupyTableCount;//正在使用的桌位数
        public virtual int OccupyTableCount
        {
            get { return occupyTableCount; }
            set { occupyTableCount = value; NotifyPropertyChanged("OccupyTableCount"); }
        }
        int allTableCount;//所有桌位数
        public virtual int AllTableCount
        {
            get { return allTableCount; }
            set { allTableCount = value; NotifyPropertyChanged("AllTableCount"); }
        }

        /// <summary>
        /// Left at the enum default, which for Visibility is Visible, while countAmtVisibility
        /// below starts Collapsed.
        /// </summary>
        System.Windows.Visibility showChangeVisibility;
        public virtual System.Windows.Visibility isshowchange
        {
            get { return showChangeVisibility; }
            set { showChangeVisibility = value; NotifyPropertyChanged("isshowchange"); }
        }

        System.Windows.Visibility countAmtVisibility = System.Windows.Visibility.Collapsed;
        public virtual System.Windows.Visibility isshowCountAmtVisibility
        {
            get { return countAmtVisibility; }
            set { countAmtVisibility = value; NotifyPropertyChanged("isshowCountAmtVisibility"); }
        }
        /// <summary>
        /// Each summary string starts as a literal passed through SubStringByCharRight with its own
        /// width, 50 here and 30 or 20 below, and keeps that text until a setter replaces it.
        /// </summary>
        string toDaySumAmt = StringExtensions.SubStringByCharRight("暂无营业数据", 50);
        public virtual string ToDaySumAmt
        {
            get { return toDaySumAmt; }
            set { toDaySumAmt = value; NotifyPropertyChanged("ToDaySumAmt"); }
        }

        string toDayHasSettleAmt = StringExtensions.SubStringByCharRight("0", 30);
        public virtual string ToDayHasSettleAmt
        {
            get { return toDayHasSettleAmt; }
            set { toDayHasSettleAmt = value; NotifyPropertyChanged("ToDayHasSettleAmt"); }
        }
        /// <summary>
        /// The "One" variants repeat the same starting text with width 20 instead of 30.
        /// </summary>
        string toDayHasSettleAmtOne = StringExtensions.SubStringByCharRight("0", 20);
        public virtual string ToDayHasSettleAmtOne
        {
            get { return toDayHasSettleAmtOne; }
            set { toDayHasSettleAmtOne = value; NotifyPropertyChanged("ToDayHasSettleAmtOne"); }
        }
        string toDayNoSettleAmt = StringExtensions.SubStringByCharRight("0", 30);
        public virtual string ToDayNoSettleAmt
        {
            get { return toDayNoSettleAmt; }
            set { toDayNoSettleAmt = value; NotifyPropertyChanged("ToDayNoSettleAmt"); }
        }
        string toDayNoSettleAmtOne = StringExtensions.SubStringByCharRight("0", 20);
        public virtual string ToDayNoSettleAmtOne
        {
            get { return toDayNoSettleAmtOne; }
            set { toDayNoSettleAmtOne = value; NotifyPropertyChanged("ToDayNoSettleAmtOne"); }
        }

        /// <summary>
        /// The four totals are decimal and start at zero.
        /// </summary>
        decimal totalNum;//产品数量
        public virtual decimal TotalNum
        {
            get { return totalNum; }
            set { totalNum = value; NotifyPropertyChanged("TotalNum"); }
        }
        decimal totalOrgAmt;//产品原有金额
        public virtual decimal TotalOrgAmt
        {
            get { return totalOrgAmt; }
            set { totalOrgAmt = value; NotifyPropertyChanged("TotalOrgAmt"); }
        }
        decimal totalDiscountAmt;//折扣金额
        public virtual decimal TotalDiscountAmt
        {
            get { return totalDiscountAmt; }
            set { totalDiscountAmt = value; NotifyPropertyChanged("TotalDiscountAmt"); }
        }
        decimal totalServiceAmt;//服务费金额
        public virtual decimal TotalServiceAmt
        {
            get { return totalServiceAmt; }
            set { totalServiceAmt = value; NotifyPropertyChanged("TotalServiceAmt"); }
        }

        /// <summary>
        /// An ObservableCollection without a wrapping property, so replacing the whole collection
        /// here is never announced.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<ZalroDex.Entity.saleMasterInfo> saleMasterList;//产品销售明细

        /// <summary>
        /// Assigning a new collection raises the notification for the new reference; adding or
        /// removing items within an existing ObservableCollection is announced by the collection
        /// itself, not by this setter.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ZalroDex.Entity.billItemInfo> MDishItemsList
        {
            get { return dishItemsList; }
            set { dishItemsList = value; NotifyPropertyChanged("MDishItemsList"); }
        }
        System.Collections.ObjectModel.ObservableCollection<ZalroDex.Entity.billItemInfo> dishItemsList;//菜品账单
        public System.Collections.ObjectModel.ObservableCollection<ZalroDex.Entity.billItemInfo> MDishItemsTypeList
        {
            get { return dishItemsTypeList; }
            set { dishItemsTypeList = value; NotifyPropertyChanged("MDishItemsTypeList"); }
        }
        System.Collections.ObjectModel.ObservableCollection<ZalroDex.Entity.billItemInfo> dishItemsTypeList;//菜品浏览列表
        /// <summary>
        /// Page numbers are stored as text, not as numbers.
        /// </summary>
        public virtual string currentPage
        {
            get { return currentPageText; }
            set { currentPageText = value; NotifyPropertyChanged("currentPage"); }
        }
        string currentPageText;//当前显示页面
        public virtual string totalPage
        {
            get { return totalPageText; }
            set { totalPageText = value; NotifyPropertyChanged("totalPage"); }
        }
        string totalPageText;//总页数

        string memberInfo;//会员信息


        public virtual string showMemberInfo
        {
            get { return memberInfo; }
            set { memberInfo = value; NotifyPropertyChanged("showMemberInfo"); }
        }

        /// <summary>
        /// Starts Visible, unlike countAmtVisibility.
        /// </summary>
        System.Windows.Visibility payPlugInSetupVisibility = System.Windows.Visibility.Visible;
        public System.Windows.Visibility PayPlugInSetupVisibility
        {
            get { return payPlugInSetupVisibility; }
            set { payPlugInSetupVisibility = value; NotifyPropertyChanged("PayPlugInSetupVisibility"); }
        }

        /// <summary>
        /// The workers are created but not wired to handlers here; a BackgroundWorker throws
        /// InvalidOperationException if RunWorkerAsync is called while it is still busy.
        /// </summary>
        System.ComponentModel.BackgroundWorker backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
        System.ComponentModel.BackgroundWorker backgroundWorker2 = new System.ComponentModel.BackgroundWorker();
        System.ComponentModel.BackgroundWorker backgroundWorker3 = new System.ComponentModel.BackgroundWorker();

        /// <summary>
        /// Created once with the window and shared by everything in it.
        /// </summary>
        ReserveService reserveService = new ReserveService();
        /// <summary>
        /// 当前是否为双击了桌位
        /// </summary>
        public bool _doubleClickedTable = false;

        /// <summary>
        /// Declared apart from the other three workers but created the same way.
        /// </summary>
        System.ComponentModel.BackgroundWorker backgroundWorker4 = new System.ComponentModel.BackgroundWorker();

        int workCount = 0;

        long currentId = 0;

        /// <summary>
        /// Starts true for the window's first load.
        /// </summary>
        bool isFirstLoad = true;

        /// <summary>
        /// Set to the local time when the window object is constructed.
        /// </summary>
        System.DateTime lastActionTime = System.DateTime.Now;

        /// <summary>
        /// Expression-bodied accessors with no change notification, unlike the other properties.
        /// </summary>
        public System.Collections.Generic.IList<ZalroDex.Entity.typeInfo> ProductTypeList
        {
            get => productTypeList;
            set => productTypeList = value;
        }

        /// <summary>
        /// The attribute hides this backing field from the debugger's variable views; the value is
        /// still visible through ProductTypeList.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Collections.Generic.IList<ZalroDex.Entity.typeInfo> productTypeList;

        /// <summary>
        /// Starts as an empty string, not null.
        /// </summary>
        string currentCode = "";
        public List<ZalroDex.Entity.userInfo> ServicerList;
        /// <summary>
        /// The fields from here down have no initializers, so they start null, zero or false.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<ZalroDex.Entity.printInfo> printerList;
        private int dishRowsPerPage;
        private bool isProcessing;
        /// <summary>
        /// A List distinct from the saleMasterList collection above; nothing here keeps the two in
        /// sync.
        /// </summary>
        private System.Collections.Generic.List<ZalroDex.Entity.saleMasterInfo> saleMasterInfoList;
        /// <summary>
        /// currentQuery and lastQuery are two separate references that both begin null.
        /// </summary>
        private ZalroDex.Entity.queryInfo currentQuery;
        private ZalroDex.Entity.queryInfo lastQuery;

        /// <summary>
        /// Does nothing beyond loading the XAML; timers, lists and bound values not initialized
        /// above are left for later assignment.
        /// </summary>
        public TableMain()
        {
            InitializeComponent();
        }
    }
}
