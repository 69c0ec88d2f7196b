global using main = ZalroDex.GlobalData;
global using WpfUserCtrl = ZalroDex.GlobalData;
global using GlobalVar = ZalroDex.GlobalData;
global using SysAppInfo = ZalroDex.GlobalData;
global using BusiConfig = ZalroDex.GlobalData;
global using AppReg = ZalroDex.GlobalData;
global using SysVar = ZalroDex.GlobalData;
global using GlobalShare = ZalroDex.GlobalData;
global using SysMainInfo = ZalroDex.GlobalData;
global using Cshell = ZalroDex.GlobalData;
using ZalroDex.Controls;
using ZalroDex.Ui.Main;

namespace ZalroDex
{
    /// <summary>
    /// 主窗口和主界面打开的窗口
    /// </summary>
    public partial class GlobalData
    {
        /// <summary>
        /// 主窗口（收银界面）
        /// </summary>
        public static PosMain main;
        public static PosMain MainWindow => main;

        public static long ParentSID => SPID;

        /// <summary>
        /// 桌台界面
        /// </summary>
        public static TableMain tableMain;
        public static TableMain posDeskShowMainWindow { get => tableMain; set => tableMain = value; }
        public static TableMain tableGrid => tableMain;
        public static TableMain tbUnitType => tableMain;
        public static TableMain TableListView => tableMain;
        public static TableMain EditTable => tableMain;

        /// <summary>
        /// 启动时的等待窗口
        /// </summary>
        public static LoadingWait LoadingWindow;

        /// <summary>
        /// 客显（第二屏）
        /// </summary>
        public static PosSecondMain PosSecondMain1;
        public static PosSecondMain CustomerScreen => PosSecondMain1;
        public static PosSecondMain SecondScreen => PosSecondMain1;
        public static PosSecondMain sendmes => PosSecondMain1;
        public static PosSecondMain TWD => PosSecondMain1;
        public static PosSecondMain FrmTwo => PosSecondMain1;

        public static bool AutoCashierDevice;
        public static bool FaceSwip;
        public static bool PosMainActive;

        public static Payment payment;
        public static Payment PaymentWindow { get => payment; set => payment = value; }
        public static Payment ReceiveInfo => payment;

        public static Member member;
        public static Member memberWindow { get => member; set => member = value; }
        public static MemberReCharge memberReCharge;
        public static MemberReCharge memberReChargeWindow { get => memberReCharge; set => memberReCharge = value; }
        public static MemberRead memberRead;
        public static MemberRead MemberReadWindow { get => memberRead; set => memberRead = value; }
        public static MemberPWDCheck checkPassword;
        public static MemberMgmt MemberMgmtWindow;
        public static SaleQuery SaleQuery;
        public static SaleQuery saleQueryWindow { get => SaleQuery; set => SaleQuery = value; }
        public static Memo memo;
        public static Memo memoWindow { get => memo; set => memo = value; }
        public static SpecSelect specSelect;
        public static ElecShow elecShow;
        public static Alipay alipay;
        public static WeChat weChat;
        public static ToGo toGo;
        public static ToGoMgmt ToGoMgmtWindow;
        public static ToGoMgmt toGoMgmtWindow { get => ToGoMgmtWindow; set => ToGoMgmtWindow = value; }
        public static LogLoading logging;
        public static LogLoading logForm { get => logging; set => logging = value; }
        public static SuitChooseProduct SuitChooseProduct;
        public static SuitChooseProduct SuitProduct { get => SuitChooseProduct; set => SuitChooseProduct = value; }
        public static SuitChgProduct suitChgProduct;
        public static TakeOut TakeOut;
        public static TakeOut takeOut { get => TakeOut; set => TakeOut = value; }
        public static ProductSort ProductSort;
        public static System.Collections.Generic.List<Entity.productSortInfo> productsortinfos;
        public static PrintLogQuery PRintlogQuery;
        public static PrintLogQuery printLogQuery { get => PRintlogQuery; set => PRintlogQuery = value; }
        public static TableChange tableChangeWindow;
        public static TableUnion tableUnionWindow;
        public static Payment tempPaymentWindow;
        public static TableDaTai TableDaTai;
        public static TableFounding TableFounding;
        public static TableFounding tableFounding { get => TableFounding; set => TableFounding = value; }
        public static TableProductChange tableProductChange;
        public static TableProductCopy tableProductCopy;
        public static UserFuncDef userFuncDef;
        public static GuQing guQing;
        public static Ui.Main.ReserveManage.ReserveMgmt reserveMgmt;
        public static PosMenu PosMenuWindow;
        public static PosMenu posmenu { get => PosMenuWindow; set => PosMenuWindow = value; }
        public static BaseData BaseDataWindow;
        public static HandOver HandOverWindow;
        public static ProdPromotion PromotionMgmtWindow;
        public static Report ReportWindow;
        public static Setting SettingWindow;
        public static StockOut StockMgmtWindow;
        public static LockScreen ActiveLockScreen;
    }
}
