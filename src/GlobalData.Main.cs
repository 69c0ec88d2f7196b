/*
 * Adds more project-wide aliases for ZalroDex.GlobalData and keeps one static reference per main
 * window and dialog, so any code can reach the current instance. Each window lives in a private
 * object field and is exposed by a property of its real type whose getter casts the field back.
 * Extra properties under other names forward to the same field, some with setters and some
 * read-only. Because every slot is static and single, assigning a new window replaces the previous
 * reference, and a slot reads null until it is first set.
 */
global using main = ZalroDex.GlobalData;
global using WpfUserCtrl = ZalroDex.GlobalData;
global using GlobalVar = ZalroDex.GlobalData;
global using SysAppInfo = ZalroDex.GlobalData;
global using BusiConfig = ZalroDex.GlobalData;
global using AppReg = ZalroDex.GlobalData;
global using SysVar = ZalroDex.GlobalData;
global using GlobalShare = ZalroDex.GlobalData;
global using SysMainInfo = ZalroDex.GlobalData;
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
        private static object _main;
        /// <summary>
        /// The typed setter stores a PosMain in the object field and the getter casts it back. A
        /// field that was never set, or was set to null, comes back as null, so this property is
        /// null until a window is assigned.
        /// </summary>
        public static PosMain main { get { return (PosMain)_main; } set { _main = value; } }
        /// <summary>
        /// MainWindow and mainWindow are read-only names for main and cannot assign, so a new main
        /// window is installed only through main.
        /// </summary>
        public static PosMain MainWindow => main;
        public static PosMain mainWindow => main;

        /// <summary>
        /// 桌台界面
        /// </summary>
        private static object _tableMain;
        /// <summary>
        /// The table screen follows the same object-field pattern, and every table name below reads
        /// this one field.
        /// </summary>
        public static TableMain tableMain { get { return (TableMain)_tableMain; } set { _tableMain = value; } }
        /// <summary>
        /// posDeskShowMainWindow forwards both get and set to tableMain, so assigning through it
        /// changes what every table alias returns.
        /// </summary>
        public static TableMain posDeskShowMainWindow { get => tableMain; set => tableMain = value; }
        /// <summary>
        /// tableGrid, tbUnitType, TableListView and EditTable each return the whole TableMain
        /// window, the same object as tableMain, not a grid or any other part of it.
        /// </summary>
        public static TableMain tableGrid => tableMain;
        public static TableMain tbUnitType => tableMain;
        public static TableMain TableListView => tableMain;
        public static TableMain EditTable => tableMain;

        /// <summary>
        /// 启动时的等待窗口
        /// </summary>
        private static object _LoadingWindow;
        /// <summary>
        /// This stays null until a LoadingWait is assigned.
        /// </summary>
        public static LoadingWait LoadingWindow { get { return (LoadingWait)_LoadingWindow; } set { _LoadingWindow = value; } }

        /// <summary>
        /// 客显（第二屏）
        /// </summary>
        private static object _PosSecondMain1;
        public static PosSecondMain PosSecondMain1 { get { return (PosSecondMain)_PosSecondMain1; } set { _PosSecondMain1 = value; } }
        /// <summary>
        /// CustomerScreen, SecondScreen, sendmes, TWD, FrmTwo and screenManager are six read-only
        /// names for PosSecondMain1, and all of them return null while no second screen is set.
        /// </summary>
        public static PosSecondMain CustomerScreen => PosSecondMain1;
        public static PosSecondMain SecondScreen => PosSecondMain1;
        public static PosSecondMain sendmes => PosSecondMain1;
        public static PosSecondMain TWD => PosSecondMain1;
        public static PosSecondMain FrmTwo => PosSecondMain1;
        public static PosSecondMain screenManager => PosSecondMain1;

        /// <summary>
        /// These are plain static flags with no window behind them. They start false and keep the
        /// last value assigned, shared across the whole process.
        /// </summary>
        public static bool AutoCashierDevice;
        public static bool FaceSwip;
        public static bool PosMainActive;

        private static object _payment;
        /// <summary>
        /// PaymentWindow forwards get and set to payment, and ReceiveInfo only reads it.
        /// tempPaymentWindow below has its own field, so two Payment windows can be referenced at
        /// once.
        /// </summary>
        public static Payment payment { get { return (Payment)_payment; } set { _payment = value; } }
        public static Payment PaymentWindow { get => payment; set => payment = value; }
        public static Payment ReceiveInfo => payment;
        /// <summary>
        /// YDPayment is a read-only name that returns whatever YDPaymentList returns; it has no
        /// field of its own.
        /// </summary>
        public static System.Collections.Generic.List<Entity.YDPaymentInfo> YDPayment => YDPaymentList;

        private static object _member;
        /// <summary>
        /// memberWindow forwards both ways to member, as memberReChargeWindow and MemberReadWindow
        /// do for their own slots, so setting either name of a pair changes both.
        /// </summary>
        public static Member member { get { return (Member)_member; } set { _member = value; } }
        public static Member memberWindow { get => member; set => member = value; }
        private static object _memberReCharge;
        public static MemberReCharge memberReCharge { get { return (MemberReCharge)_memberReCharge; } set { _memberReCharge = value; } }
        public static MemberReCharge memberReChargeWindow { get => memberReCharge; set => memberReCharge = value; }
        private static object _memberRead;
        public static MemberRead memberRead { get { return (MemberRead)_memberRead; } set { _memberRead = value; } }
        public static MemberRead MemberReadWindow { get => memberRead; set => memberRead = value; }
        private static object _checkPassword;
        public static MemberPWDCheck checkPassword { get { return (MemberPWDCheck)_checkPassword; } set { _checkPassword = value; } }
        private static object _MemberMgmtWindow;
        public static MemberMgmt MemberMgmtWindow { get { return (MemberMgmt)_MemberMgmtWindow; } set { _MemberMgmtWindow = value; } }
        private static object _SaleQuery;
        public static SaleQuery SaleQuery { get { return (SaleQuery)_SaleQuery; } set { _SaleQuery = value; } }
        public static SaleQuery saleQueryWindow { get => SaleQuery; set => SaleQuery = value; }
        private static object _memo;
        public static Memo memo { get { return (Memo)_memo; } set { _memo = value; } }
        public static Memo memoWindow { get => memo; set => memo = value; }
        private static object _specSelect;
        public static SpecSelect specSelect { get { return (SpecSelect)_specSelect; } set { _specSelect = value; } }
        private static object _elecShow;
        public static ElecShow elecShow { get { return (ElecShow)_elecShow; } set { _elecShow = value; } }
        /// <summary>
        /// wfcRT is a read-only name for elecShow.
        /// </summary>
        public static ElecShow wfcRT => elecShow;
        private static object _alipay;
        public static Alipay alipay { get { return (Alipay)_alipay; } set { _alipay = value; } }
        private static object _weChat;
        public static WeChat weChat { get { return (WeChat)_weChat; } set { _weChat = value; } }
        private static object _toGo;
        public static ToGo toGo { get { return (ToGo)_toGo; } set { _toGo = value; } }
        private static object _ToGoMgmtWindow;
        public static ToGoMgmt ToGoMgmtWindow { get { return (ToGoMgmt)_ToGoMgmtWindow; } set { _ToGoMgmtWindow = value; } }
        /// <summary>
        /// toGoMgmtWindow differs from ToGoMgmtWindow only in case and forwards both get and set to
        /// it.
        /// </summary>
        public static ToGoMgmt toGoMgmtWindow { get => ToGoMgmtWindow; set => ToGoMgmtWindow = value; }
        private static object _logging;
        public static LogLoading logging { get { return (LogLoading)_logging; } set { _logging = value; } }
        public static LogLoading logForm { get => logging; set => logging = value; }
        private static object _SuitChooseProduct;
        public static SuitChooseProduct SuitChooseProduct { get { return (SuitChooseProduct)_SuitChooseProduct; } set { _SuitChooseProduct = value; } }
        public static SuitChooseProduct SuitProduct { get => SuitChooseProduct; set => SuitChooseProduct = value; }
        private static object _suitChgProduct;
        public static SuitChgProduct suitChgProduct { get { return (SuitChgProduct)_suitChgProduct; } set { _suitChgProduct = value; } }
        private static object _TakeOut;
        public static TakeOut TakeOut { get { return (TakeOut)_TakeOut; } set { _TakeOut = value; } }
        /// <summary>
        /// takeOut and TakeOut differ only in the case of the first letter, and both reach the one
        /// _TakeOut field.
        /// </summary>
        public static TakeOut takeOut { get => TakeOut; set => TakeOut = value; }
        private static object _ProductSort;
        public static ProductSort ProductSort { get { return (ProductSort)_ProductSort; } set { _ProductSort = value; } }
        /// <summary>
        /// productsortinfos is a plain public list field with no window behind it and no tie to the
        /// ProductSort slot; it stays null until assigned.
        /// </summary>
        public static System.Collections.Generic.List<Entity.productSortInfo> productsortinfos;
        private static object _PRintlogQuery;
        public static PrintLogQuery PRintlogQuery { get { return (PrintLogQuery)_PRintlogQuery; } set { _PRintlogQuery = value; } }
        /// <summary>
        /// printLogQuery forwards both ways to PRintlogQuery; the two names differ only in case.
        /// </summary>
        public static PrintLogQuery printLogQuery { get => PRintlogQuery; set => PRintlogQuery = value; }
        private static object _tableChangeWindow;
        public static TableChange tableChangeWindow { get { return (TableChange)_tableChangeWindow; } set { _tableChangeWindow = value; } }
        private static object _tableUnionWindow;
        public static TableUnion tableUnionWindow { get { return (TableUnion)_tableUnionWindow; } set { _tableUnionWindow = value; } }
        private static object _tempPaymentWindow;
        /// <summary>
        /// This slot has the same window type as payment but its own field, so clearing or
        /// replacing one Payment slot leaves the other untouched.
        /// </summary>
        public static Payment tempPaymentWindow { get { return (Payment)_tempPaymentWindow; } set { _tempPaymentWindow = value; } }
        private static object _TableDaTai;
        public static TableDaTai TableDaTai { get { return (TableDaTai)_TableDaTai; } set { _TableDaTai = value; } }
        private static object _TableFounding;
        public static TableFounding TableFounding { get { return (TableFounding)_TableFounding; } set { _TableFounding = value; } }
        /// <summary>
        /// tableFounding differs from TableFounding only in the case of the first letter and
        /// forwards both ways to it.
        /// </summary>
        public static TableFounding tableFounding { get => TableFounding; set => TableFounding = value; }
        private static object _tableProductChange;
        public static TableProductChange tableProductChange { get { return (TableProductChange)_tableProductChange; } set { _tableProductChange = value; } }
        private static object _tableProductCopy;
        public static TableProductCopy tableProductCopy { get { return (TableProductCopy)_tableProductCopy; } set { _tableProductCopy = value; } }
        private static object _userFuncDef;
        public static UserFuncDef userFuncDef { get { return (UserFuncDef)_userFuncDef; } set { _userFuncDef = value; } }
        private static object _guQing;
        public static GuQing guQing { get { return (GuQing)_guQing; } set { _guQing = value; } }
        private static object _reserveMgmt;
        /// <summary>
        /// The window type sits in the nested ReserveManage namespace, so it is written with its
        /// partial path.
        /// </summary>
        public static Ui.Main.ReserveManage.ReserveMgmt reserveMgmt { get { return (Ui.Main.ReserveManage.ReserveMgmt)_reserveMgmt; } set { _reserveMgmt = value; } }
        private static object _PosMenuWindow;
        public static PosMenu PosMenuWindow { get { return (PosMenu)_PosMenuWindow; } set { _PosMenuWindow = value; } }
        /// <summary>
        /// posmenu forwards both ways to PosMenuWindow.
        /// </summary>
        public static PosMenu posmenu { get => PosMenuWindow; set => PosMenuWindow = value; }
        private static object _BaseDataWindow;
        public static BaseData BaseDataWindow { get { return (BaseData)_BaseDataWindow; } set { _BaseDataWindow = value; } }
        private static object _HandOverWindow;
        public static HandOver HandOverWindow { get { return (HandOver)_HandOverWindow; } set { _HandOverWindow = value; } }
        private static object _PromotionMgmtWindow;
        public static ProdPromotion PromotionMgmtWindow { get { return (ProdPromotion)_PromotionMgmtWindow; } set { _PromotionMgmtWindow = value; } }
        private static object _ReportWindow;
        public static Report ReportWindow { get { return (Report)_ReportWindow; } set { _ReportWindow = value; } }
        private static object _SettingWindow;
        public static Setting SettingWindow { get { return (Setting)_SettingWindow; } set { _SettingWindow = value; } }
        private static object _StockMgmtWindow;
        /// <summary>
        /// The property is named StockMgmtWindow but typed StockOut, and both the cast and the
        /// setter use StockOut.
        /// </summary>
        public static StockOut StockMgmtWindow { get { return (StockOut)_StockMgmtWindow; } set { _StockMgmtWindow = value; } }
        private static object _ActiveLockScreen;
        /// <summary>
        /// Like every slot here, it holds at most one instance; assigning another lock screen drops
        /// the reference to the previous one.
        /// </summary>
        public static LockScreen ActiveLockScreen { get { return (LockScreen)_ActiveLockScreen; } set { _ActiveLockScreen = value; } }
    }
}
