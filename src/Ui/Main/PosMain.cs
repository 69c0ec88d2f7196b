/*
 * Holds the state and wiring of a sales window: the current sale, its bill lines and totals,
 * member, table, reservation, trade type and many display flags, most exposed as properties whose
 * setters raise change notifications for bound controls. Win32 declarations and message constants
 * let the window find other windows and exchange messages with them. The constructor starts a
 * local socket server on port 9999 and passes each of its events to the socket print service. A
 * one-shot dispatcher tick hooks this window's native message loop and then starts the meal-order
 * program, handing it this window's handle.
 */
using ZalroDex.Utils;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace ZalroDex.Ui.Main
{
    public partial class PosMain : ZalroDex.Controls.NewWindow
    {
        /// <summary>
        /// Thread-pool timer: its Elapsed handlers run off the UI thread, so any code they run that
        /// touches WPF elements has to go through the dispatcher.
        /// </summary>
        private System.Timers.Timer timer;
        /// <summary>
        /// Public so other windows can read or fill the list of suit products being added; nothing
        /// here creates it, so it stays null until some code assigns it.
        /// </summary>
        public System.Collections.Generic.List<ZalroDex.Entity.suitProductInfo> AddSuitProductList;
        /// <summary>
        /// Product caches and the category and product control lists that show them; none has an
        /// initializer, so each is null until loaded.
        /// </summary>
        private System.Collections.Generic.List<ZalroDex.Entity.productInfo> allProductsList;
        private System.Collections.Generic.List<ZalroDex.Entity.productInfo> productList2;
        private System.Collections.Generic.List<System.Windows.Controls.UserControl> categoryControls;
        private System.Collections.Generic.List<ZalroDex.Entity.productInfo> productList3;
        private System.Collections.Generic.List<string> orderedCardRecords;
        private System.Collections.Generic.List<ZalroDex.Entity.typeInfo> typeList;
        private System.Collections.Generic.List<System.Windows.Controls.UserControl> secondRowCategoryControls;
        private System.Collections.Generic.List<System.Windows.Controls.UserControl> productControls;
        /// <summary>
        /// Second thread-pool timer, public so outside code can start or stop it; the same rule
        /// about the UI thread applies to its handlers.
        /// </summary>
        public System.Timers.Timer UpLoadPaymentTimer;
        private System.Collections.Generic.List<ZalroDex.Entity.productInfo> ProductList;
        private string storeNameValue;
        /// <summary>
        /// Backing store for MBillItemsList. The collection raises its own events when lines are
        /// added or removed, while assigning a new collection through the property raises the
        /// property notification.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<ZalroDex.Entity.billItemInfo> billItemsList;
        private System.Windows.Visibility lianXiZhiPanVisibility;
        private System.Windows.Visibility showChangeVisibility;
        private string showTime;
        /// <summary>
        /// Hidden from debugger variable windows; read it through the type property, which goes
        /// through GetTradeType.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ZalroDex.Service.tradetype tradeType;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ZalroDex.Service.tradetype tradeType1;
        private ZalroDex.Entity.memberInfo member;
        private System.Collections.Generic.List<ZalroDex.Entity.takeoutOrderMasterInfo> takeOutOrderMasterList;
        private ZalroDex.Entity.tableInfo table;
        private System.Collections.Generic.List<ZalroDex.Entity.ProductWarnInfo> productWarnData;
        private ZalroDex.Entity.queryInfo query;
        private ZalroDex.Entity.t_reserve_master_Model reserveMaster;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Collections.ObjectModel.ObservableCollection<ZalroDex.Entity.prodPromotionMasterInfo> promMasterList;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.IntPtr windowHandle;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.IntPtr mealOrderWindowHandle;
        /// <summary>
        /// Public background worker, so other code can start it and attach its handlers.
        /// </summary>
        public System.ComponentModel.BackgroundWorker BWWeXinDishNotify;
        /// <summary>
        /// Player object kept as a field so it stays referenced for as long as this window needs
        /// it.
        /// </summary>
        private System.Windows.Media.MediaPlayer mediaPlayer;
        private System.Collections.ObjectModel.ObservableCollection<ZalroDex.Entity.printInfo> printerList;
        public const int WMA_InterPro = 1280;
        /// <summary>
        /// Standard Windows message id for WM_COPYDATA, which passes a block of data from one
        /// process's window to another.
        /// </summary>
        public const int WM_COPYDATA = 0x004A;
        /// <summary>
        /// Store, device and operator identity, held as plain public fields with no change
        /// notification.
        /// </summary>
        public long storeid;
        public long parentstoreid;
        public string devicecode;
        public int loginUserID;
        private double productAreaHeight;
        private double categoryAreaWidth;
        private ZalroDex.Entity.typeInfo currentType;
        public ZalroDex.Entity.productInfo CurrentProduct;
        public ZalroDex.Entity.billItemInfo CurrentBillItem;
        public ZalroDex.Entity.billItemInfo SelectSuitBillItem;
        /// <summary>
        /// Win32 lookup of a top-level window by class name and/or title; it returns IntPtr.Zero
        /// when no window matches.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string className, string windowName);
        /// <summary>
        /// Win32 search among the child windows of parentHandle, starting after childAfter; it
        /// returns IntPtr.Zero when nothing matches.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindowEx")]
        private static extern IntPtr FindWindowEx(IntPtr parentHandle, System.IntPtr childAfter, string className, string windowName);
        /// <summary>
        /// Win32 SendMessage blocks until the target window's procedure has handled the message, so
        /// a target that hangs stalls the calling thread.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, int msg, System.IntPtr wParam, System.IntPtr lParam);
        /// <summary>
        /// Win32 call that returns the handle of the window that currently has the user's focus.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern IntPtr GetForegroundWindow();
        /// <summary>
        /// Backing field starts as a new saleMasterInfo, so this property is not null unless a
        /// caller assigns null.
        /// </summary>
        public ZalroDex.Entity.saleMasterInfo SaleMaster
        {
            get => saleMaster;
            set
            {
                saleMaster = value;
                // Every set raises the notification, even when the new value equals the old one.
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(730917450 ^ 731287010));
            }
        }
        /// <summary>
        /// Starts true from the field initializer; the setter always notifies, so bound indicators
        /// refresh on every assignment.
        /// </summary>
        public virtual bool IsOnLine
        {
            get
            {
                return isOnLine;
            }
            set
            {
                isOnLine = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-163186110 - 818411546) ^ -981961752));
            }
        }
        public virtual string storename
        {
            get
            {
                return storeNameValue;
            }
            set
            {
                storeNameValue = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(1863142102)) ^ -1863006978));
            }
        }
        /// <summary>
        /// Has no field initializer, so it reads null until a collection is assigned; replacing the
        /// whole collection raises the notification, while changes inside it raise the collection's
        /// own events.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ZalroDex.Entity.billItemInfo> MBillItemsList
        {
            get => billItemsList;
            set
            {
                billItemsList = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-595522639 ^ -595101093));
            }
        }
        /// <summary>
        /// Starts as an empty collection, so callers can add to it without a null check.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ZalroDex.Entity.billItemInfo> delBillItemsList
        {
            get => delBillItems;
            set
            {
                delBillItems = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(853602643 ^ 853967705));
            }
        }
        /// <summary>
        /// Setting this visibility notifies bound elements so they show or hide as soon as it
        /// changes.
        /// </summary>
        public virtual System.Windows.Visibility LianXiZhiPanVisibility
        {
            get
            {
                return lianXiZhiPanVisibility;
            }
            set
            {
                lianXiZhiPanVisibility = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(572543690 ^ -117857758 ^ -622863586));
            }
        }
        /// <summary>
        /// Bill totals all start at 0 and are plain stored values; the setters store what they are
        /// given and compute nothing from the bill lines.
        /// </summary>
        public virtual decimal TotalAmount
        {
            get => totalAmount;
            set
            {
                totalAmount = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(877966167 ^ 877828091));
            }
        }
        public virtual decimal TotalDiscountAmt
        {
            get => totalDiscountAmt;
            set
            {
                totalDiscountAmt = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1423232281 ^ -1788620334 ^ -1045336347));
            }
        }
        public virtual decimal TotalServiceAmt
        {
            get => totalServiceAmt;
            set
            {
                totalServiceAmt = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-1321073240 - 841696502) ^ 2131800800));
            }
        }
        public virtual decimal TotalOrgAmt
        {
            get => totalOrgAmt;
            set
            {
                totalOrgAmt = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-1470947981 + -148398779) ^ -1619212084));
            }
        }
        public virtual decimal TotalNum
        {
            get => totalNum;
            set
            {
                totalNum = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1726033777)) ^ 1726438911));
            }
        }
        /// <summary>
        /// Starts at 0; the setter stores whatever count it is given without range checks.
        /// </summary>
        public virtual int SuspendCount
        {
            get => suspendCount;
            set
            {
                suspendCount = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(349566984 ^ 349407914));
            }
        }
        /// <summary>
        /// Starts as string.Empty rather than null.
        /// </summary>
        public virtual string BillNo
        {
            get => billNo;
            set
            {
                billNo = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(74391441 << 2 ^ 297552116));
            }
        }
        /// <summary>
        /// Starts as string.Empty; each assignment notifies bindings, so a bound input shows the
        /// new code at once.
        /// </summary>
        public virtual string InputProductCode
        {
            get => inputProductCode;
            set
            {
                inputProductCode = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1301378855 ^ -1301760813));
            }
        }
        /// <summary>
        /// Visibility setting for a bound element; like the others, the setter notifies on every
        /// set.
        /// </summary>
        public virtual System.Windows.Visibility isshowchange
        {
            get
            {
                return showChangeVisibility;
            }
            set
            {
                showChangeVisibility = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1393282815)) ^ 1393409089));
            }
        }
        /// <summary>
        /// The setter stores the given string and notifies; nothing shown here formats the time or
        /// refreshes it on a schedule.
        /// </summary>
        public virtual string ShowTime
        {
            get => showTime;
            set
            {
                showTime = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-231619338 - -573989263) ^ 342774879));
            }
        }
        /// <summary>
        /// Private accessor pair around tradeType; the public type property reads and writes only
        /// through these.
        /// </summary>
        private ZalroDex.Service.tradetype GetTradeType()
        {
            return tradeType;
        }
        private void SetTradeType(ZalroDex.Service.tradetype value)
        {
            tradeType = value;
        }
        /// <summary>
        /// Writes go through SetTradeType and then notify, so bindings see the new trade type after
        /// it is stored.
        /// </summary>
        public virtual ZalroDex.Service.tradetype type
        {
            get
            {
                return GetTradeType();
            }
            set
            {
                SetTradeType(value);
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(2113564 - 1349080554) ^ -1346976738));
            }
        }
        /// <summary>
        /// Same accessor pattern for tradeType1, kept separate from tradeType.
        /// </summary>
        private ZalroDex.Service.tradetype GetTradeType1()
        {
            return tradeType1;
        }
        private void SetTradeType1(ZalroDex.Service.tradetype value)
        {
            tradeType1 = value;
        }
        /// <summary>
        /// Second trade type, stored and notified independently of type.
        /// </summary>
        public virtual ZalroDex.Service.tradetype type1
        {
            get
            {
                return GetTradeType1();
            }
            set
            {
                SetTradeType1(value);
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1223298926 ^ 1223458176));
            }
        }
        /// <summary>
        /// Backing field has no initializer, so this is null until a member is assigned.
        /// </summary>
        public ZalroDex.Entity.memberInfo memberInfo
        {
            get => member;
            set
            {
                member = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-970110377 ^ -970259381));
            }
        }
        /// <summary>
        /// Starts false. It is stored separately from isBillEmpty, and nothing here keeps the two
        /// in step.
        /// </summary>
        public bool HasBillItem
        {
            get => hasBillItem;
            set
            {
                hasBillItem = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(2136746716 << 3 ^ -85515236));
            }
        }
        /// <summary>
        /// Starts false; the setter notifies so bound controls can react when printers are found.
        /// </summary>
        public bool HasPrinter
        {
            get => hasPrinter;
            set
            {
                hasPrinter = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(558801887 ^ 558420169));
            }
        }
        /// <summary>
        /// Starts as an empty collection; replacing it notifies, and adding to it raises the
        /// collection's own events.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> FastPayText
        {
            get => fastPayText;
            set
            {
                fastPayText = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1572586717 ^ 1572714483));
            }
        }
        public System.Collections.Generic.List<ZalroDex.Entity.takeoutOrderMasterInfo> TakeOutOrderMasterList
        {
            get => takeOutOrderMasterList;
            set
            {
                takeOutOrderMasterList = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(258866693 ^ -2012454401 ^ -2023232334));
            }
        }
        /// <summary>
        /// Starts at 0; it is a separate number from the order list, so code has to update both
        /// together.
        /// </summary>
        public virtual int TakeOutCount
        {
            get => takeOutCount;
            set
            {
                takeOutCount = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(956755755 ^ 956341331));
            }
        }
        public ZalroDex.Entity.tableInfo tableInfo
        {
            get => table;
            set
            {
                table = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1932186767 ^ 1932306203));
            }
        }
        /// <summary>
        /// Plain getter and setter with no notification, so bindings do not refresh when a new list
        /// is assigned.
        /// </summary>
        public System.Collections.Generic.List<ZalroDex.Entity.ProductWarnInfo> GetProductWarnData
        {
            get => productWarnData;
            set => productWarnData = value;
        }
        public ZalroDex.Entity.queryInfo x2xqueryInfo
        {
            get => query;
            set
            {
                query = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1755853253 ^ -1756250735));
            }
        }
        public ZalroDex.Entity.t_reserve_master_Model ReserveMaster
        {
            get => reserveMaster;
            set
            {
                reserveMaster = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(48625501 ^ 48465051));
            }
        }
        /// <summary>
        /// Starts Visible from its field initializer.
        /// </summary>
        public System.Windows.Visibility PayPlugInSetupVisibility
        {
            get
            {
                return payPlugInSetupVisibility;
            }
            set
            {
                payPlugInSetupVisibility = value;
                NotifyPropertyChanged(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(1547282068 + -739177282) ^ 808246052));
            }
        }
        /// <summary>
        /// These three properties raise no change notification; they only read or write their
        /// backing fields.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ZalroDex.Entity.prodPromotionMasterInfo> PromMasterList { get => promMasterList; set => promMasterList = value; }
        public System.IntPtr winHandle { get => windowHandle; set => windowHandle = value; }
        public System.IntPtr mealorderHandle { get => mealOrderWindowHandle; set => mealOrderWindowHandle = value; }
        /// <summary>
        /// Starts true, meaning no bill lines yet.
        /// </summary>
        private bool isBillEmpty = true;
        /// <summary>
        /// Counters and flags with starting values; each begins at the value shown.
        /// </summary>
        private int clockTickCount = 0;
        public bool IsUpdateGQ = true;
        private bool flag2 = true;
        private int maxTableNo = 0;
        /// <summary>
        /// Paging state: pages of 50 items, with page numbers counting from 1, not 0.
        /// </summary>
        private int pageSize = 50;
        private long pageIndex = 1L;
        private int typePageIndex = 1;
        private int randomDigit = 0;
        private int counter4 = 0;
        private long pageIndex2 = 1L;
        /// <summary>
        /// Null until some code creates a player for it.
        /// </summary>
        public System.Windows.Media.MediaPlayer TakeOutPlayer = null;
        private bool memberChanged = false;
        private bool cancelledByUser = false;
        private bool isReturningBill = false;
        /// <summary>
        /// Dispatcher timers raise Tick on the UI thread, so their handlers can touch controls
        /// directly; each is created here but not started.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer focusTimer = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Workers are created up front; their DoWork and completion handlers have to be attached
        /// before RunWorkerAsync is called.
        /// </summary>
        private System.ComponentModel.BackgroundWorker onlineCheckWorker = new System.ComponentModel.BackgroundWorker();
        private System.ComponentModel.BackgroundWorker uploadWorker = new System.ComponentModel.BackgroundWorker();
        private System.Windows.Threading.DispatcherTimer dispatcherTimer2 = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// One print service instance shared by the window and public for other code.
        /// </summary>
        public ZalroDex.Service.PrintService MainPrintService = new ZalroDex.Service.PrintService();
        public bool IsOrder = true;
        private bool isDeletingByShortCut = false;
        /// <summary>
        /// Starts as an empty list, distinct from takeOutOrderMasterList, which has no initializer.
        /// </summary>
        private System.Collections.Generic.List<ZalroDex.Entity.takeoutOrderMasterInfo> takeOutOrderList = new System.Collections.Generic.List<ZalroDex.Entity.takeoutOrderMasterInfo>();
        private ZalroDex.Entity.saleMasterInfo saleMaster = new ZalroDex.Entity.saleMasterInfo();
        public bool PayUpdateGQ = false;
        private bool isOnLine = true;
        private System.Collections.ObjectModel.ObservableCollection<ZalroDex.Entity.billItemInfo> delBillItems = new System.Collections.ObjectModel.ObservableCollection<ZalroDex.Entity.billItemInfo>();
        private decimal totalAmount = 0;
        private decimal totalDiscountAmt = 0;
        private decimal totalServiceAmt = 0;
        private decimal totalOrgAmt = 0;
        private decimal totalNum = 0;
        private int suspendCount = 0;
        private string billNo = string.Empty;
        private int counter5 = 0;
        private string inputProductCode = string.Empty;
        private bool hasBillItem = false;
        private bool hasPrinter = false;
        private System.Collections.ObjectModel.ObservableCollection<string> fastPayText = new System.Collections.ObjectModel.ObservableCollection<string>();
        /// <summary>
        /// Public decimal starting at 0.
        /// </summary>
        public decimal Weight = 0;
        private System.Windows.Threading.DispatcherTimer dispatcherTimer3 = new System.Windows.Threading.DispatcherTimer();
        private int takeOutCount = 0;
        private System.Windows.Visibility payPlugInSetupVisibility = System.Windows.Visibility.Visible;
        /// <summary>
        /// Public option flags and mode settings; each one's default is set by its initializer
        /// here.
        /// </summary>
        public int UnionTableOperFlag = 0;
        public bool ShowPriceButton = false;
        /// <summary>
        /// Window mode defaults to FastFood until some code changes it.
        /// </summary>
        public ZalroDex.Service.EnumPosMainModeType enumPosMainModeType = ZalroDex.Service.EnumPosMainModeType.FastFood;
        public decimal TableRefundNums = 0;
        private int counter6 = 0;
        public string TableRefundReason = "";
        private ZalroDex.Entity.typeInfo selectedType = null;
        public bool WindowMinimizedFlag = false;
        public bool calcServiceAmt = true;
        private string text1 = "";
        private string text2 = "";
        /// <summary>
        /// Dispatcher timers, created here but not started.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer zhiPanTimer = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Timer whose tick, MealOrderTimer_Tick, stops it first, so each start gives at most one
        /// tick.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer mealOrderTimer = new System.Windows.Threading.DispatcherTimer();
        private System.Windows.Threading.DispatcherTimer dispatcherTimer5 = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// Socket helper owned by this window; the constructor subscribes to its event and opens
        /// the server.
        /// </summary>
        private ZalroDex.Utils.SocektHelpers socketHelper = new ZalroDex.Utils.SocektHelpers();
        private int counter7 = 0;
        private bool flag7 = false;
        public int MBT = 0;
        /// <summary>
        /// Decimal quantity starting at 0.
        /// </summary>
        private decimal removedSuitQty = 0;
        public bool isback = true;
        /// <summary>
        /// Keyboard shortcut bindings of the window, held as fields so code can reach them by name.
        /// </summary>
        internal System.Windows.Input.KeyBinding keyBinding1;
        internal System.Windows.Input.KeyBinding keyBinding2;
        internal System.Windows.Input.KeyBinding keyBinding3;
        internal System.Windows.Input.KeyBinding keyBinding4;
        internal System.Windows.Input.KeyBinding keyBinding5;
        internal System.Windows.Input.KeyBinding keyBinding6;
        internal System.Windows.Input.KeyBinding keyBinding7;
        internal System.Windows.Input.KeyBinding keyBinding8;
        internal System.Windows.Input.KeyBinding keyBinding9;
        internal System.Windows.Input.KeyBinding keyBinding10;
        internal System.Windows.Input.KeyBinding keyBinding11;
        internal System.Windows.Input.KeyBinding keyBinding12;
        internal System.Windows.Input.KeyBinding keyBinding13;
        internal System.Windows.Input.KeyBinding keyBinding14;
        internal System.Windows.Input.KeyBinding keyBinding15;
        internal System.Windows.Input.KeyBinding keyBinding16;
        internal System.Windows.Input.KeyBinding keyBinding17;
        internal System.Windows.Input.KeyBinding keyBinding18;
        internal System.Windows.Input.KeyBinding keyBinding19;
        internal System.Windows.Input.KeyBinding keyBinding20;
        internal System.Windows.Input.KeyBinding keyBinding21;
        internal System.Windows.Input.KeyBinding keyBinding22;
        internal System.Windows.Input.KeyBinding keyBinding23;
        internal System.Windows.Input.KeyBinding keyBinding24;
        internal System.Windows.Input.KeyBinding keyBinding25;
        internal System.Windows.Input.KeyBinding keyBinding26;
        internal System.Windows.Input.KeyBinding keyBinding27;
        internal System.Windows.Input.KeyBinding keyBinding28;
        internal System.Windows.Input.KeyBinding keyBinding29;
        internal System.Windows.Input.KeyBinding keyBinding30;
        internal System.Windows.Input.KeyBinding keyBinding31;
        internal System.Windows.Input.KeyBinding keyBinding32;
        /// <summary>
        /// Named popups, panels, text blocks and buttons of the window that the rest of the class
        /// uses by name.
        /// </summary>
        internal System.Windows.Media.ImageBrush imageBrush;
        internal System.Windows.Controls.Primitives.Popup pop_Printer;
        internal System.Windows.Controls.DataGrid DataGridPrinter;
        internal System.Windows.Controls.DockPanel TopPanel;
        internal System.Windows.Controls.Image logImage;
        internal System.Windows.Controls.Label DisCount;
        internal System.Windows.Controls.TextBlock TxtMachNo;
        internal System.Windows.Controls.TextBlock TxtOperator;
        internal System.Windows.Controls.TextBlock TxtExpiration;
        internal System.Windows.Controls.TextBlock TxtShowTime;
        internal System.Windows.Controls.StackPanel TakeOutPanel;
        internal System.Windows.Controls.Button BtnShortCutTakeOut;
        internal System.Windows.Controls.Button BtnCheckPrinter;
        internal System.Windows.Controls.Button BtnShortCutMessage;
        internal System.Windows.Controls.Button BtnShortCutChangeData;
        internal System.Windows.Controls.Button BtnShortCutMinWindow;
        internal System.Windows.Controls.Button BtnShortCutMenu;
        internal System.Windows.Controls.StackPanel panelTableInfo;
        internal System.Windows.Controls.Button btnShortCutMemberRead;
        internal System.Windows.Controls.Button btnShortCutMemberClear;
        internal System.Windows.Controls.ScrollViewer OrderScroller;
        internal System.Windows.Controls.StackPanel OrderPanel;
        internal System.Windows.Controls.Grid PaymentFinishedTipsGrid;
        internal System.Windows.Controls.TextBlock txtPayment;
        internal System.Windows.Controls.TextBlock txtreceived;
        internal System.Windows.Controls.TextBlock txtchange;
        internal System.Windows.Controls.StackPanel panelTableOrderUpDown;
        internal System.Windows.Controls.Button BtnTableShortCutSuspend;
        internal System.Windows.Controls.Button BtnTableOrderUp;
        internal System.Windows.Controls.Button BtnTableOrderDown;
        internal System.Windows.Controls.Button BtnShortCutCancelAll;
        internal System.Windows.Controls.Button BtnShortCutRefund;
        internal System.Windows.Controls.Button BtnShortCutSuspend;
        internal System.Windows.Controls.Button BtnOrderUp;
        internal System.Windows.Controls.Button BtnOrderDown;
        internal System.Windows.Controls.TextBlock txtBillNo;
        internal System.Windows.Controls.TextBlock txtTableBillNo;
        internal System.Windows.Controls.TextBlock txtTableReserveBillNo;
        internal System.Windows.Controls.TextBlock txtDetailRRAmt;
        internal System.Windows.Controls.StackPanel panelServiceAmt;
        internal System.Windows.Controls.DockPanel DockCategories;
        internal System.Windows.Controls.Grid gridCategories1;
        internal System.Windows.Controls.StackPanel sp1;
        internal System.Windows.Controls.ScrollViewer CategoriesScroller;
        internal System.Windows.Controls.StackPanel CategoriesPanel;
        internal System.Windows.Controls.StackPanel panelTypeNext;
        internal System.Windows.Controls.Button BtnShortCutSort;
        internal System.Windows.Controls.Grid gridCategories2;
        internal System.Windows.Controls.ScrollViewer CategoriesScroller2;
        internal System.Windows.Controls.StackPanel CategoriesPanel2;
        internal System.Windows.Controls.StackPanel panelTypeNext2;
        internal System.Windows.Controls.Button BtnShortCutSort2;
        internal System.Windows.Controls.ScrollViewer GoodsScroller;
        internal System.Windows.Controls.WrapPanel ShowPanel;
        internal System.Windows.Controls.Grid gridPay;
        internal System.Windows.Controls.Button BtnFastPay1;
        internal System.Windows.Controls.Button BtnFastPay2;
        internal System.Windows.Controls.Button BtnFastPay3;
        internal System.Windows.Controls.Button BtnFastPay4;
        internal System.Windows.Controls.Button BtnFastPay5;
        internal System.Windows.Controls.Button BtnFastPay6;
        internal System.Windows.Controls.Button BtnFastPay7;
        internal System.Windows.Controls.Button BtnFastPay8;
        internal System.Windows.Controls.StackPanel panelFastFood;
        internal System.Windows.Controls.Button BtnShortCutOther;
        internal System.Windows.Controls.Button BtnShortCutToGo;
        internal System.Windows.Controls.Button BtnShortCutFastPay;
        internal System.Windows.Controls.Button BtnShortCutPay;
        internal System.Windows.Controls.Button BtnFastAliPay;
        internal System.Windows.Controls.Button BtnFastWechatPay;
        internal System.Windows.Controls.Primitives.Popup pop_TableOper;
        internal System.Windows.Controls.Button btnAllCallDish;
        internal System.Windows.Controls.Button btnAllHangDish;
        internal System.Windows.Controls.Button btnAllRefundDish;
        internal System.Windows.Controls.Button btnAllHurryDish;
        internal System.Windows.Controls.Button btnAllRefundMemo;
        internal System.Windows.Controls.Primitives.Popup pop_TabletherOper;
        internal System.Windows.Controls.Button BtnTableSupplement;
        internal System.Windows.Controls.Button btnNewTempSuit;
        internal System.Windows.Controls.StackPanel panelTableOrder;
        internal System.Windows.Controls.Button BtnTableOther;
        internal System.Windows.Controls.Button BtnTableHang;
        internal System.Windows.Controls.Button BtnTableOrder;
        internal System.Windows.Controls.Button BtnTableCancel;
        internal System.Windows.Controls.StackPanel panelTableOrderFastFood;
        internal System.Windows.Controls.Button btnTableFastFoodPay;
        internal System.Windows.Controls.Button BtnTableFastFoodCancel;
        internal System.Windows.Controls.StackPanel panelTableOrderToGo;
        internal System.Windows.Controls.Button btnTableToGo;
        internal System.Windows.Controls.Button BtnTableToGoCancel;
        internal System.Windows.Controls.StackPanel panelTableReserveOrder;
        internal System.Windows.Controls.Button btnTableReserveOrder;
        internal System.Windows.Controls.Button BtnTableReserveCancel;
        internal ZalroDex.Controls.NewBox TxtBarCode;
        internal System.Windows.Controls.Button showKeyboard;
        internal System.Windows.Controls.Primitives.Popup Pop_Other;
        internal System.Windows.Controls.Grid gridPopOther;
        internal System.Windows.Controls.Button GQIssue;
        internal System.Windows.Controls.Button btnMemberIssue;
        internal System.Windows.Controls.Button btnMemberRecharge;
        internal System.Windows.Controls.Button btnMemberSearch;
        internal System.Windows.Controls.Button btnSaleQuery;
        internal System.Windows.Controls.Button btnFastFoodTempSuit;
        internal System.Windows.Controls.Primitives.Popup Pop_Sort;
        internal System.Windows.Controls.Grid gridSort;
        internal System.Windows.Controls.Button BtnProductSortBy1;
        internal System.Windows.Controls.Button BtnProductSortBy2;
        internal System.Windows.Controls.Button BtnProductSortBy3;
        internal System.Windows.Controls.Button BtnProductSortBy4;
        internal System.Windows.Controls.Button BtnDefineSort4;
        /// <summary>
        /// Flag of the generated component loading pattern.
        /// </summary>
        private bool contentLoaded;

        /// <summary>
        /// Builds the window's controls first, then wires the socket helper and opens its server.
        /// </summary>
        public PosMain()
        {
            InitializeComponent();
            // Subscribing before OpenServer means an event raised once the server is listening
            // already has a handler.
            socketHelper.MyEvent += new SocektHelpers.MyEventHandler(SocketHelper_MyEvent);
            // Listens on local port 9999; whatever OpenServer does when the port is already taken
            // follows that helper.
            socketHelper.OpenServer(9999);
        }
        /// <summary>
        /// One-shot step: it connects this window's native message loop and then launches the
        /// meal-order program with this window's handle.
        /// </summary>
        private void MealOrderTimer_Tick(object sender, System.EventArgs e)
        {
            // Stopped first so the tick does not repeat.
            mealOrderTimer.Stop();
            // Clears the old meal-order handle, so a handle left from an earlier run is not used.
            mealorderHandle = System.IntPtr.Zero;
            // The handle is IntPtr.Zero until the window has a native window, so this tick needs
            // the window to be already shown.
            winHandle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            // FromHwnd gives the HwndSource that owns this handle; for a zero or unknown handle it
            // gives null, and the AddHook call below would then fail.
            System.Windows.Interop.HwndSource hwndSource = System.Windows.Interop.HwndSource.FromHwnd(winHandle);
            // The hook is installed before the program is started, so messages that reach this
            // window afterwards pass through WpfHandleWinowMsg.
            hwndSource.AddHook(new System.Windows.Interop.HwndSourceHook(WpfHandleWinowMsg));
            // Passes true and this window's handle as a decimal string, so the started program
            // gets this window's handle.
            ZalroDex.Service.BaseService.StartOrEndMealOrderExe(true, winHandle.ToString());
        }
        /// <summary>
        /// The event arguments are not used; each event only triggers a print pass over the helper.
        /// </summary>
        private void SocketHelper_MyEvent(object sender, MyEventArgs e)
        {
            // Hands the helper itself to the socket print service, which reads from it to do the
            // printing.
            ZalroDex.Service.SocketPrintService.SocketPrint(socketHelper);
        }
    }
}
