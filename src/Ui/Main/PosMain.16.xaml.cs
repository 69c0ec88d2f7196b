using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ZalroDex.Controls;
using Button = System.Windows.Controls.Button;
using Image = System.Windows.Controls.Image;

namespace ZalroDex.Ui.Main
{
    public partial class PosMain : NewWindow
    {
        /// <summary>
        /// Thirty-two shortcut slots, each filled by AddShortcutKeyBinding in InitializeComponent;
        /// the count must match the command binding loop there.
        /// </summary>
        internal KeyBinding shortcutKeyBinding1;
        internal KeyBinding shortcutKeyBinding2;
        internal KeyBinding shortcutKeyBinding3;
        internal KeyBinding shortcutKeyBinding4;
        internal KeyBinding shortcutKeyBinding5;
        internal KeyBinding shortcutKeyBinding6;
        internal KeyBinding shortcutKeyBinding7;
        internal KeyBinding shortcutKeyBinding8;
        internal KeyBinding shortcutKeyBinding9;
        internal KeyBinding shortcutKeyBinding10;
        internal KeyBinding shortcutKeyBinding11;
        internal KeyBinding shortcutKeyBinding12;
        internal KeyBinding shortcutKeyBinding13;
        internal KeyBinding shortcutKeyBinding14;
        internal KeyBinding shortcutKeyBinding15;
        internal KeyBinding shortcutKeyBinding16;
        internal KeyBinding shortcutKeyBinding17;
        internal KeyBinding shortcutKeyBinding18;
        internal KeyBinding shortcutKeyBinding19;
        internal KeyBinding shortcutKeyBinding20;
        internal KeyBinding shortcutKeyBinding21;
        internal KeyBinding shortcutKeyBinding22;
        internal KeyBinding shortcutKeyBinding23;
        internal KeyBinding shortcutKeyBinding24;
        internal KeyBinding shortcutKeyBinding25;
        internal KeyBinding shortcutKeyBinding26;
        internal KeyBinding shortcutKeyBinding27;
        internal KeyBinding shortcutKeyBinding28;
        internal KeyBinding shortcutKeyBinding29;
        internal KeyBinding shortcutKeyBinding30;
        internal KeyBinding shortcutKeyBinding31;
        internal KeyBinding shortcutKeyBinding32;

        /// <summary>
        /// Assigned as the window background in InitializeComponent, so setting its ImageSource
        /// changes the backdrop.
        /// </summary>
        internal ImageBrush backgroundImageBrush;

        /// <summary>
        /// Holds DataGridPrinter as its child; selecting a row raises the grid's SelectionChanged
        /// handler.
        /// </summary>
        internal Popup pop_Printer;
        internal DataGrid DataGridPrinter;

        internal DockPanel TopPanel;
        internal Image logImage;
        internal Label DisCount;
        internal TextBlock TxtMachNo;
        internal TextBlock TxtOperator;
        internal TextBlock TxtExpiration;
        internal TextBlock TxtShowTime;
        internal StackPanel TakeOutPanel;
        internal Button BtnShortCutTakeOut;
        internal Button BtnCheckPrinter;
        internal Button BtnShortCutMessage;
        internal Button BtnShortCutChangeData;
        internal Button BtnShortCutMinWindow;
        internal Button BtnShortCutMenu;

        internal StackPanel panelTableInfo;
        internal Button btnShortCutMemberRead;
        internal Button btnShortCutMemberClear;
        internal ScrollViewer OrderScroller;
        internal StackPanel OrderPanel;
        internal Grid PaymentFinishedTipsGrid;
        internal TextBlock txtPayment;
        internal TextBlock txtreceived;
        internal TextBlock txtchange;
        internal StackPanel panelTableOrderUpDown;
        internal Button BtnTableShortCutSuspend;
        /// <summary>
        /// Table and non-table scroll buttons share the same up and down handlers.
        /// </summary>
        internal Button BtnTableOrderUp;
        internal Button BtnTableOrderDown;
        internal Button BtnShortCutCancelAll;
        internal Button BtnShortCutRefund;
        internal Button BtnShortCutSuspend;
        internal Button BtnOrderUp;
        internal Button BtnOrderDown;
        internal TextBlock txtBillNo;
        internal TextBlock txtTableBillNo;
        internal TextBlock txtTableReserveBillNo;
        internal TextBlock txtDetailRRAmt;
        internal StackPanel panelServiceAmt;

        internal DockPanel DockCategories;
        internal Grid gridCategories1;
        internal StackPanel sp1;
        internal ScrollViewer CategoriesScroller;
        internal StackPanel CategoriesPanel;
        internal StackPanel panelTypeNext;
        internal Button BtnShortCutSort;
        internal Grid gridCategories2;
        internal ScrollViewer CategoriesScroller2;
        internal StackPanel CategoriesPanel2;
        internal StackPanel panelTypeNext2;
        internal Button BtnShortCutSort2;
        internal ScrollViewer GoodsScroller;
        internal WrapPanel ShowPanel;

        internal Grid gridPay;
        /// <summary>
        /// Fast pay buttons 1 to 5 share one click handler; 6, 7 and 8 each have their own.
        /// </summary>
        internal Button BtnFastPay1;
        internal Button BtnFastPay2;
        internal Button BtnFastPay3;
        internal Button BtnFastPay4;
        internal Button BtnFastPay5;
        internal Button BtnFastPay6;
        internal Button BtnFastPay7;
        internal Button BtnFastPay8;
        internal StackPanel panelFastFood;
        internal Button BtnShortCutOther;
        internal Button BtnShortCutToGo;
        internal Button BtnShortCutFastPay;
        internal Button BtnShortCutPay;
        /// <summary>
        /// Shares its click handler with BtnFastPay7.
        /// </summary>
        internal Button BtnFastAliPay;
        /// <summary>
        /// Shares its click handler with BtnFastPay8.
        /// </summary>
        internal Button BtnFastWechatPay;

        internal Popup pop_TableOper;
        internal Button btnAllCallDish;
        internal Button btnAllHangDish;
        internal Button btnAllRefundDish;
        internal Button btnAllHurryDish;
        internal Button btnAllRefundMemo;
        internal Popup pop_TabletherOper;
        internal Button BtnTableSupplement;
        internal Button btnNewTempSuit;
        internal StackPanel panelTableOrder;
        internal Button BtnTableOther;
        internal Button BtnTableHang;
        internal Button BtnTableOrder;
        /// <summary>
        /// The fast-food and to-go cancel buttons reuse this cancel handler; the reserve cancel
        /// button has its own.
        /// </summary>
        internal Button BtnTableCancel;
        internal StackPanel panelTableOrderFastFood;
        internal Button btnTableFastFoodPay;
        internal Button BtnTableFastFoodCancel;
        internal StackPanel panelTableOrderToGo;
        internal Button btnTableToGo;
        internal Button BtnTableToGoCancel;
        internal StackPanel panelTableReserveOrder;
        internal Button btnTableReserveOrder;
        internal Button BtnTableReserveCancel;

        internal NewBox TxtBarCode;
        internal Button showKeyboard;

        /// <summary>
        /// The six extra operation buttons live in gridPopOther, which is this popup's child.
        /// </summary>
        internal Popup Pop_Other;
        internal Grid gridPopOther;
        internal Button GQIssue;
        internal Button btnMemberIssue;
        internal Button btnMemberRecharge;
        internal Button btnMemberSearch;
        internal Button btnSaleQuery;
        internal Button btnFastFoodTempSuit;

        /// <summary>
        /// Clicks from any sort button inside gridSort reach one handler through the routed Click
        /// event added on the grid.
        /// </summary>
        internal Popup Pop_Sort;
        internal Grid gridSort;
        internal Button BtnProductSortBy1;
        internal Button BtnProductSortBy2;
        internal Button BtnProductSortBy3;
        internal Button BtnProductSortBy4;
        internal Button BtnDefineSort4;

        private void InitializeComponent()
        {
            shortcutKeyBinding1 = AddShortcutKeyBinding();
            shortcutKeyBinding2 = AddShortcutKeyBinding();
            shortcutKeyBinding3 = AddShortcutKeyBinding();
            shortcutKeyBinding4 = AddShortcutKeyBinding();
            shortcutKeyBinding5 = AddShortcutKeyBinding();
            shortcutKeyBinding6 = AddShortcutKeyBinding();
            shortcutKeyBinding7 = AddShortcutKeyBinding();
            shortcutKeyBinding8 = AddShortcutKeyBinding();
            shortcutKeyBinding9 = AddShortcutKeyBinding();
            shortcutKeyBinding10 = AddShortcutKeyBinding();
            shortcutKeyBinding11 = AddShortcutKeyBinding();
            shortcutKeyBinding12 = AddShortcutKeyBinding();
            shortcutKeyBinding13 = AddShortcutKeyBinding();
            shortcutKeyBinding14 = AddShortcutKeyBinding();
            shortcutKeyBinding15 = AddShortcutKeyBinding();
            shortcutKeyBinding16 = AddShortcutKeyBinding();
            shortcutKeyBinding17 = AddShortcutKeyBinding();
            shortcutKeyBinding18 = AddShortcutKeyBinding();
            shortcutKeyBinding19 = AddShortcutKeyBinding();
            shortcutKeyBinding20 = AddShortcutKeyBinding();
            shortcutKeyBinding21 = AddShortcutKeyBinding();
            shortcutKeyBinding22 = AddShortcutKeyBinding();
            shortcutKeyBinding23 = AddShortcutKeyBinding();
            shortcutKeyBinding24 = AddShortcutKeyBinding();
            shortcutKeyBinding25 = AddShortcutKeyBinding();
            shortcutKeyBinding26 = AddShortcutKeyBinding();
            shortcutKeyBinding27 = AddShortcutKeyBinding();
            shortcutKeyBinding28 = AddShortcutKeyBinding();
            shortcutKeyBinding29 = AddShortcutKeyBinding();
            shortcutKeyBinding30 = AddShortcutKeyBinding();
            shortcutKeyBinding31 = AddShortcutKeyBinding();
            shortcutKeyBinding32 = AddShortcutKeyBinding();

            for (int i = 0; i < 32; i++)
            {
                CommandBinding commandBinding = new CommandBinding();
                commandBinding.CanExecute += ShortCut_CanExecute;
                commandBinding.Executed += ShortCut_Execute;
                CommandBindings.Add(commandBinding);
            }

            backgroundImageBrush = new ImageBrush();
            Background = backgroundImageBrush;

            pop_Printer = new Popup();
            DataGridPrinter = new DataGrid();
            DataGridPrinter.SelectionChanged += UOxOyf4s1S;
            pop_Printer.Child = DataGridPrinter;

            TopPanel = new DockPanel();
            logImage = new Image();
            logImage.MouseLeftButtonDown += cSGO6Nuo7R;
            DisCount = new Label();
            TxtMachNo = new TextBlock();
            TxtOperator = new TextBlock();
            TxtExpiration = new TextBlock();
            TxtShowTime = new TextBlock();
            TakeOutPanel = new StackPanel();
            BtnShortCutTakeOut = new Button();
            BtnCheckPrinter = new Button();
            BtnCheckPrinter.Click += rdeOmV78Su;
            BtnShortCutMessage = new Button();
            BtnShortCutChangeData = new Button();
            BtnShortCutMinWindow = new Button();
            BtnShortCutMenu = new Button();

            panelTableInfo = new StackPanel();
            btnShortCutMemberRead = new Button();
            btnShortCutMemberClear = new Button();
            OrderScroller = new ScrollViewer();
            OrderPanel = new StackPanel();
            PaymentFinishedTipsGrid = new Grid();
            txtPayment = new TextBlock();
            txtreceived = new TextBlock();
            txtchange = new TextBlock();
            panelTableOrderUpDown = new StackPanel();
            BtnTableShortCutSuspend = new Button();
            BtnTableOrderUp = new Button();
            BtnTableOrderUp.Click += I8jgITPpoq;
            BtnTableOrderDown = new Button();
            BtnTableOrderDown.Click += yBWgMBPt7U;
            BtnShortCutCancelAll = new Button();
            BtnShortCutRefund = new Button();
            BtnShortCutSuspend = new Button();
            BtnOrderUp = new Button();
            BtnOrderUp.Click += I8jgITPpoq;
            BtnOrderDown = new Button();
            BtnOrderDown.Click += yBWgMBPt7U;
            txtBillNo = new TextBlock();
            txtTableBillNo = new TextBlock();
            txtTableReserveBillNo = new TextBlock();
            txtDetailRRAmt = new TextBlock();
            panelServiceAmt = new StackPanel();
            Button serviceAmtButton = new Button();
            serviceAmtButton.Click += YjqOuOh37m;
            panelServiceAmt.Children.Add(serviceAmtButton);

            DockCategories = new DockPanel();
            gridCategories1 = new Grid();
            sp1 = new StackPanel();
            Button categoryButton = new Button();
            categoryButton.Click += ceBgFGHXPf;
            sp1.Children.Add(categoryButton);
            CategoriesScroller = new ScrollViewer();
            CategoriesPanel = new StackPanel();
            panelTypeNext = new StackPanel();
            Button typeNextButton = new Button();
            typeNextButton.Click += MK4gWgf1LB;
            panelTypeNext.Children.Add(typeNextButton);
            BtnShortCutSort = new Button();
            BtnShortCutSort.Click += Yb6O1DbkPD;
            gridCategories2 = new Grid();
            CategoriesScroller2 = new ScrollViewer();
            CategoriesPanel2 = new StackPanel();
            panelTypeNext2 = new StackPanel();
            Button typeNextButton2 = new Button();
            typeNextButton2.Click += MK4gWgf1LB;
            panelTypeNext2.Children.Add(typeNextButton2);
            BtnShortCutSort2 = new Button();
            BtnShortCutSort2.Click += Yb6O1DbkPD;
            GoodsScroller = new ScrollViewer();
            ShowPanel = new WrapPanel();

            gridPay = new Grid();
            BtnFastPay1 = new Button();
            BtnFastPay1.Click += SPKgzFxDhC;
            BtnFastPay2 = new Button();
            BtnFastPay2.Click += SPKgzFxDhC;
            BtnFastPay3 = new Button();
            BtnFastPay3.Click += SPKgzFxDhC;
            BtnFastPay4 = new Button();
            BtnFastPay4.Click += SPKgzFxDhC;
            BtnFastPay5 = new Button();
            BtnFastPay5.Click += SPKgzFxDhC;
            BtnFastPay6 = new Button();
            BtnFastPay6.Click += BlbORKwMeI;
            BtnFastPay7 = new Button();
            BtnFastPay7.Click += x3tODGvFFu;
            BtnFastPay8 = new Button();
            BtnFastPay8.Click += dKdOEIWdZf;
            panelFastFood = new StackPanel();
            BtnShortCutOther = new Button();
            BtnShortCutToGo = new Button();
            BtnShortCutFastPay = new Button();
            BtnShortCutPay = new Button();
            BtnFastAliPay = new Button();
            BtnFastAliPay.Click += x3tODGvFFu;
            BtnFastWechatPay = new Button();
            BtnFastWechatPay.Click += dKdOEIWdZf;

            pop_TableOper = new Popup();
            btnAllCallDish = new Button();
            btnAllCallDish.Click += OmTOp13xJX;
            btnAllHangDish = new Button();
            btnAllHangDish.Click += BklOxnUNEv;
            btnAllRefundDish = new Button();
            btnAllRefundDish.Click += llSOJEKFmr;
            btnAllHurryDish = new Button();
            btnAllHurryDish.Click += YGQOq3aO87;
            btnAllRefundMemo = new Button();
            btnAllRefundMemo.Click += e9iOOEXQT4;
            pop_TabletherOper = new Popup();
            BtnTableSupplement = new Button();
            BtnTableSupplement.Click += oINOQULDJR;
            btnNewTempSuit = new Button();
            btnNewTempSuit.Click += WJoObeO9BP;
            panelTableOrder = new StackPanel();
            BtnTableOther = new Button();
            BtnTableOther.Click += YrLONsY0I2;
            BtnTableHang = new Button();
            BtnTableHang.Click += lyHO0NXv6f;
            BtnTableOrder = new Button();
            BtnTableOrder.Click += R2WOAVEyZb;
            BtnTableCancel = new Button();
            BtnTableCancel.Click += BtnTableCancel_Click;
            panelTableOrderFastFood = new StackPanel();
            btnTableFastFoodPay = new Button();
            BtnTableFastFoodCancel = new Button();
            BtnTableFastFoodCancel.Click += BtnTableCancel_Click;
            panelTableOrderToGo = new StackPanel();
            btnTableToGo = new Button();
            btnTableToGo.Click += feLOjXmJCk;
            BtnTableToGoCancel = new Button();
            BtnTableToGoCancel.Click += BtnTableCancel_Click;
            panelTableReserveOrder = new StackPanel();
            btnTableReserveOrder = new Button();
            btnTableReserveOrder.Click += uwBOUhphvD;
            BtnTableReserveCancel = new Button();
            BtnTableReserveCancel.Click += p3OOS7Kt0m;

            TxtBarCode = new NewBox();
            showKeyboard = new Button();

            Pop_Other = new Popup();
            gridPopOther = new Grid();
            GQIssue = new Button();
            GQIssue.Click += b36O40wEZl;
            btnMemberIssue = new Button();
            btnMemberIssue.Click += VHEg8ki1Rt;
            btnMemberRecharge = new Button();
            btnMemberRecharge.Click += ChUgPGhPIn;
            btnMemberSearch = new Button();
            btnMemberSearch.Click += Sg7gr6LRds;
            btnSaleQuery = new Button();
            btnSaleQuery.Click += CPBg9kCcOK;
            btnFastFoodTempSuit = new Button();
            btnFastFoodTempSuit.Click += WJoObeO9BP;
            gridPopOther.Children.Add(GQIssue);
            gridPopOther.Children.Add(btnMemberIssue);
            gridPopOther.Children.Add(btnMemberRecharge);
            gridPopOther.Children.Add(btnMemberSearch);
            gridPopOther.Children.Add(btnSaleQuery);
            gridPopOther.Children.Add(btnFastFoodTempSuit);
            Pop_Other.Child = gridPopOther;

            Pop_Sort = new Popup();
            gridSort = new Grid();
            gridSort.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(dP4OB1k8Z0));
            BtnProductSortBy1 = new Button();
            BtnProductSortBy2 = new Button();
            BtnProductSortBy3 = new Button();
            BtnProductSortBy4 = new Button();
            BtnDefineSort4 = new Button();
            gridSort.Children.Add(BtnProductSortBy1);
            gridSort.Children.Add(BtnProductSortBy2);
            gridSort.Children.Add(BtnProductSortBy3);
            gridSort.Children.Add(BtnProductSortBy4);
            gridSort.Children.Add(BtnDefineSort4);
            Pop_Sort.Child = gridSort;
        }

        /// <summary>
        /// Creates an empty key binding and registers it on the window at once, so its key and
        /// command can be set later without registering it again.
        /// </summary>
        private KeyBinding AddShortcutKeyBinding()
        {
            KeyBinding keyBinding = new KeyBinding();
            InputBindings.Add(keyBinding);
            return keyBinding;
        }

        private void DeferredAction1()
        {
            Xd2gnJh1a0();
        }

        private void DeferredAction2()
        {
            YldgUerBtj();
        }

        private void DeferredAction3()
        {
            NWwgad1Zxu();
        }

        private void DeferredAction4()
        {
            b3Lgj6e9P3();
        }

        private void PlayPromptSound()
        {
            // The sound path is the application base directory joined to a name returned at run
            // time, so the file must sit beside the executable; the player object is opened again
            // on every prompt.
            c7SnXnLfO6.Open(new Uri(AppDomain.CurrentDomain.BaseDirectory + B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-2123160014 ^ -778929430 ^ 1357327102), UriKind.RelativeOrAbsolute));
            // Play starts from the just-opened source, so calling this while a sound is playing
            // restarts the prompt.
            c7SnXnLfO6.Play();
        }

        /// <summary>
        /// Both takeaway callbacks only reload the takeaway list.
        /// </summary>
        private void TakeOutRefreshCallback()
        {
            RefreshTakeOut();
        }

        private void TakeOutUpdateCallback()
        {
            RefreshTakeOut();
        }

        /// <summary>
        /// True when the bill line belongs to the temporary set meal now being built.
        /// </summary>
        private bool IsCurrentTempSuitItem(ZalroDex.Entity.billItemInfo item)
        {
            // A line counts only if it has both the current temporary suit ID and SuitFlag 1; a
            // line with a matching ID but another flag is left out.
            return item.TempID == DZXq4eBkbY && item.SuitFlag == 1;
        }
    }
}
