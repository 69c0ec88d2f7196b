/*
 * Builds the main point-of-sale window's controls in code. InitializeComponent creates 32 key
 * bindings and gives each a key gesture and the name of a shortcut handler. All of them run
 * through one shared RoutedCommand. It then builds the panels, buttons and popups, wires their
 * click handlers, and calls LayoutComponent. Small helpers play a prompt sound, refresh take-out
 * orders and match temp-suit items.
 */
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
        /// These bindings are created in declaration order, which must match the shortCuts array,
        /// because the loop pairs them by index.
        /// </summary>
        internal KeyBinding payKeyBinding;
        internal KeyBinding fastPayKeyBinding;
        internal KeyBinding suspendKeyBinding;
        internal KeyBinding reCallKeyBinding;
        internal KeyBinding discountKeyBinding;
        internal KeyBinding presentKeyBinding;
        internal KeyBinding memoKeyBinding;
        internal KeyBinding priceKeyBinding;
        internal KeyBinding memberReadKeyBinding;
        internal KeyBinding vipKeyBinding;
        internal KeyBinding changeShiftsKeyBinding;
        internal KeyBinding delKeyBinding;
        internal KeyBinding cancelAllKeyBinding;
        internal KeyBinding refundKeyBinding;
        internal KeyBinding productKeyBinding;
        internal KeyBinding reportKeyBinding;
        internal KeyBinding parameterKeyBinding;
        internal KeyBinding stockMgmtKeyBinding;
        internal KeyBinding promotionMgmtKeyBinding;
        internal KeyBinding toGoKeyBinding;
        internal KeyBinding toGoMgmtKeyBinding;
        internal KeyBinding hurryKeyBinding;
        internal KeyBinding suspendDishKeyBinding;
        internal KeyBinding packKeyBinding;
        internal KeyBinding drawerKeyBinding;
        internal KeyBinding takeOutKeyBinding;
        internal KeyBinding memberClearKeyBinding;
        internal KeyBinding menuKeyBinding;
        internal KeyBinding closeKeyBinding;
        internal KeyBinding numberKeyBinding;
        internal KeyBinding otherKeyBinding;
        internal KeyBinding minWindowKeyBinding;

        /// <summary>
        /// Set as the window's Background, so changing this brush's ImageSource changes the window
        /// background.
        /// </summary>
        internal ImageBrush backgroundImageBrush;

        private void InitializeComponent()
        {
            payKeyBinding = AddShortcutKeyBinding();
            fastPayKeyBinding = AddShortcutKeyBinding();
            suspendKeyBinding = AddShortcutKeyBinding();
            reCallKeyBinding = AddShortcutKeyBinding();
            discountKeyBinding = AddShortcutKeyBinding();
            presentKeyBinding = AddShortcutKeyBinding();
            memoKeyBinding = AddShortcutKeyBinding();
            priceKeyBinding = AddShortcutKeyBinding();
            memberReadKeyBinding = AddShortcutKeyBinding();
            vipKeyBinding = AddShortcutKeyBinding();
            changeShiftsKeyBinding = AddShortcutKeyBinding();
            delKeyBinding = AddShortcutKeyBinding();
            cancelAllKeyBinding = AddShortcutKeyBinding();
            refundKeyBinding = AddShortcutKeyBinding();
            productKeyBinding = AddShortcutKeyBinding();
            reportKeyBinding = AddShortcutKeyBinding();
            parameterKeyBinding = AddShortcutKeyBinding();
            stockMgmtKeyBinding = AddShortcutKeyBinding();
            promotionMgmtKeyBinding = AddShortcutKeyBinding();
            toGoKeyBinding = AddShortcutKeyBinding();
            toGoMgmtKeyBinding = AddShortcutKeyBinding();
            hurryKeyBinding = AddShortcutKeyBinding();
            suspendDishKeyBinding = AddShortcutKeyBinding();
            packKeyBinding = AddShortcutKeyBinding();
            drawerKeyBinding = AddShortcutKeyBinding();
            takeOutKeyBinding = AddShortcutKeyBinding();
            memberClearKeyBinding = AddShortcutKeyBinding();
            menuKeyBinding = AddShortcutKeyBinding();
            closeKeyBinding = AddShortcutKeyBinding();
            numberKeyBinding = AddShortcutKeyBinding();
            otherKeyBinding = AddShortcutKeyBinding();
            minWindowKeyBinding = AddShortcutKeyBinding();

            // Each key binding carries the name of the ShortCut method it calls; the last three get
            // their keys (*, /, PgUp) in Window_Loaded.
            RoutedCommand shortCutCommand = new RoutedCommand();
            string[] shortCuts = { "F1 ShortCutPay", "F2 ShortCutFastPay", "F3 ShortCutSuspend", "F4 ShortCutReCall",
                "F5 ShortCutDiscount", "F6 ShortCutPresent", "F7 ShortCutMemo", "F8 ShortCutPrice", "F9 ShortCutMemberRead",
                "F11 ShortCutVIP", "F12 ShortCutChangeShifts", "Delete ShortCutDel", "Escape ShortCutCancelAll",
                "Ctrl+R ShortCutRefund", "Ctrl+P ShortCutProduct", "Ctrl+T ShortCutReport", "Ctrl+S ShortCutParameter",
                "Ctrl+K ShortCutStockMgmt", "Ctrl+M ShortCutPromotionMgmt", "Ctrl+G ShortCutToGo", "Ctrl+O ShortCutToGoMgmt",
                "Ctrl+H ShortCutHurry", "Ctrl+U ShortCutSuspendDish", "Ctrl+B ShortCutPack", "Ctrl+D ShortCutDrawer",
                "Ctrl+E ShortCutTakeOut", "Ctrl+L ShortCutMemberClear", "Ctrl+N ShortCutMenu", "Ctrl+Q ShortCutClose",
                "Multiply ShortCutNumber", "Divide ShortCutOther", "PageUp ShortCutMinWindow" };
            for (int i = 0; i < 32; i++)
            {
                string[] shortCut = shortCuts[i].Split(' ');
                KeyBinding keyBinding = (KeyBinding)InputBindings[i];
                keyBinding.Gesture = (KeyGesture)new KeyGestureConverter().ConvertFromInvariantString(shortCut[0]);
                keyBinding.Command = shortCutCommand;
                keyBinding.CommandParameter = shortCut[1];
            }
            CommandBinding commandBinding = new CommandBinding(shortCutCommand);
            commandBinding.CanExecute += ShortCut_CanExecute;
            commandBinding.Executed += ShortCut_Execute;
            CommandBindings.Add(commandBinding);

            backgroundImageBrush = new ImageBrush();
            Background = backgroundImageBrush;

            pop_Printer = new Popup();
            DataGridPrinter = new DataGrid();
            DataGridPrinter.SelectionChanged += DataGridPrinter_SelectionChanged;
            pop_Printer.Child = DataGridPrinter;

            TopPanel = new DockPanel();
            logImage = new Image();
            logImage.MouseLeftButtonDown += Image_MouseLeftButtonDown;
            DisCount = new Label();
            TxtMachNo = new TextBlock();
            TxtOperator = new TextBlock();
            TxtExpiration = new TextBlock();
            TxtShowTime = new TextBlock();
            TakeOutPanel = new StackPanel();
            BtnShortCutTakeOut = new Button();
            BtnCheckPrinter = new Button();
            BtnCheckPrinter.Click += BtnPrin_Click;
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
            BtnTableOrderUp.Click += PageUp_MouseLeftButtonUp_1;
            BtnTableOrderDown = new Button();
            BtnTableOrderDown.Click += PageDown_MouseLeftButtonUp_1;
            BtnShortCutCancelAll = new Button();
            BtnShortCutRefund = new Button();
            BtnShortCutSuspend = new Button();
            BtnOrderUp = new Button();
            BtnOrderUp.Click += PageUp_MouseLeftButtonUp_1;
            BtnOrderDown = new Button();
            BtnOrderDown.Click += PageDown_MouseLeftButtonUp_1;
            txtBillNo = new TextBlock();
            txtTableBillNo = new TextBlock();
            txtTableReserveBillNo = new TextBlock();
            txtDetailRRAmt = new TextBlock();
            panelServiceAmt = new StackPanel();
            Button serviceAmtButton = new Button();
            panelServiceAmt.Children.Add(serviceAmtButton);

            DockCategories = new DockPanel();
            gridCategories1 = new Grid();
            sp1 = new StackPanel();
            Button categoryButton = new Button();
            categoryButton.Click += CategoryPageUp_MouseLeftButtonUp;
            sp1.Children.Add(categoryButton);
            CategoriesScroller = new ScrollViewer();
            CategoriesPanel = new StackPanel();
            panelTypeNext = new StackPanel();
            Button typeNextButton = new Button();
            typeNextButton.Click += CategoryPageDown_MouseLeftButtonUp;
            panelTypeNext.Children.Add(typeNextButton);
            BtnShortCutSort = new Button();
            BtnShortCutSort.Click += BtnProductSort_Click;
            gridCategories2 = new Grid();
            CategoriesScroller2 = new ScrollViewer();
            CategoriesPanel2 = new StackPanel();
            panelTypeNext2 = new StackPanel();
            Button typeNextButton2 = new Button();
            typeNextButton2.Click += CategoryPageDown_MouseLeftButtonUp;
            panelTypeNext2.Children.Add(typeNextButton2);
            BtnShortCutSort2 = new Button();
            BtnShortCutSort2.Click += BtnProductSort_Click;
            GoodsScroller = new ScrollViewer();
            ShowPanel = new WrapPanel();

            gridPay = new Grid();
            BtnFastPay1 = new Button();
            BtnFastPay1.Click += BtnConfirm_Cash;
            BtnFastPay2 = new Button();
            BtnFastPay2.Click += BtnConfirm_Cash;
            BtnFastPay3 = new Button();
            BtnFastPay3.Click += BtnConfirm_Cash;
            BtnFastPay4 = new Button();
            BtnFastPay4.Click += BtnConfirm_Cash;
            BtnFastPay5 = new Button();
            BtnFastPay5.Click += BtnConfirm_Cash;
            BtnFastPay6 = new Button();
            BtnFastPay6.Click += BtnConfirm_Member;
            BtnFastPay7 = new Button();
            BtnFastPay7.Click += BtnTableSign_Click;
            BtnFastPay8 = new Button();
            BtnFastPay8.Click += BtnTableSignWeChatPay_Click;
            panelFastFood = new StackPanel();
            BtnShortCutOther = new Button();
            BtnShortCutToGo = new Button();
            BtnShortCutFastPay = new Button();
            BtnShortCutPay = new Button();
            BtnFastAliPay = new Button();
            BtnFastAliPay.Click += BtnTableSign_Click;
            BtnFastWechatPay = new Button();
            BtnFastWechatPay.Click += BtnTableSignWeChatPay_Click;

            pop_TableOper = new Popup();
            btnAllCallDish = new Button();
            btnAllCallDish.Click += TableCallDish_Click;
            btnAllHangDish = new Button();
            btnAllHangDish.Click += TableHang_Click;
            btnAllRefundDish = new Button();
            btnAllRefundDish.Click += ReturnBill_Click;
            btnAllHurryDish = new Button();
            btnAllHurryDish.Click += HurryDish_Click;
            btnAllRefundMemo = new Button();
            btnAllRefundMemo.Click += TableRemark_Click;
            pop_TabletherOper = new Popup();
            BtnTableSupplement = new Button();
            BtnTableSupplement.Click += btnSupplement_Click;
            btnNewTempSuit = new Button();
            btnNewTempSuit.Click += btnSuitDish_Click;
            panelTableOrder = new StackPanel();
            BtnTableOther = new Button();
            BtnTableOther.Click += TableOtherOper_Click;
            BtnTableHang = new Button();
            BtnTableHang.Click += btnOperation_Click;
            BtnTableOrder = new Button();
            BtnTableOrder.Click += btnTableEnter_Click;
            BtnTableCancel = new Button();
            BtnTableCancel.Click += BtnTableCancel_Click;
            panelTableOrderFastFood = new StackPanel();
            btnTableFastFoodPay = new Button();
            BtnTableFastFoodCancel = new Button();
            BtnTableFastFoodCancel.Click += BtnTableCancel_Click;
            panelTableOrderToGo = new StackPanel();
            btnTableToGo = new Button();
            btnTableToGo.Click += BtnTableOrderToGo_Click;
            BtnTableToGoCancel = new Button();
            BtnTableToGoCancel.Click += BtnTableCancel_Click;
            panelTableReserveOrder = new StackPanel();
            btnTableReserveOrder = new Button();
            btnTableReserveOrder.Click += btnReserveToSales_Click;
            BtnTableReserveCancel = new Button();
            BtnTableReserveCancel.Click += btnCancelReserveToBill_Click;

            TxtBarCode = new NewBox();
            showKeyboard = new Button();

            Pop_Other = new Popup();
            gridPopOther = new Grid();
            GQIssue = new Button();
            GQIssue.Click += GuQing_Click;
            btnMemberIssue = new Button();
            btnMemberIssue.Click += NewMember;
            btnMemberRecharge = new Button();
            btnMemberRecharge.Click += MemberRechargeFunction;
            btnMemberSearch = new Button();
            btnMemberSearch.Click += MemberQueryFunction;
            btnSaleQuery = new Button();
            btnSaleQuery.Click += SellSearchFunction;
            btnFastFoodTempSuit = new Button();
            btnFastFoodTempSuit.Click += btnSuitDish_Click;
            gridPopOther.Children.Add(GQIssue);
            gridPopOther.Children.Add(btnMemberIssue);
            gridPopOther.Children.Add(btnMemberRecharge);
            gridPopOther.Children.Add(btnMemberSearch);
            gridPopOther.Children.Add(btnSaleQuery);
            gridPopOther.Children.Add(btnFastFoodTempSuit);
            Pop_Other.Child = gridPopOther;

            Pop_Sort = new Popup();
            gridSort = new Grid();
            gridSort.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(Btn_Consume_Click));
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

            LayoutComponent();
        }

        /// <summary>
        /// Appends to InputBindings, so the setup loop's InputBindings[i] reaches these bindings
        /// only if nothing was added before them.
        /// </summary>
        private KeyBinding AddShortcutKeyBinding()
        {
            KeyBinding keyBinding = new KeyBinding();
            InputBindings.Add(keyBinding);
            return keyBinding;
        }

        private void PlayPromptSound()
        {
            // The sound file's path is built from the application's base directory.
            mediaPlayer.Open(new Uri(AppDomain.CurrentDomain.BaseDirectory + B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-2123160014 ^ -778929430 ^ 1357327102), UriKind.RelativeOrAbsolute));
            mediaPlayer.Play();
        }

        private void TakeOutRefreshCallback()
        {
            RefreshTakeOut();
        }

        private void TakeOutUpdateCallback()
        {
            RefreshTakeOut();
        }

        private bool IsCurrentTempSuitItem(ZalroDex.Entity.billItemInfo item)
        {
            // True only when the item's TempID equals the current tempID field and its SuitFlag is
            // exactly 1.
            return item.TempID == tempID && item.SuitFlag == 1;
        }
    }
}
