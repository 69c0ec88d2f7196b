using ZalroDex.Biz.Main;
using ZalroDex.Controls;
using ZalroDex.Core;
using log4net;
using log4net.Repository.Hierarchy;
using Lierda.WPFHelper.Model;
using Newtonsoft.Json.Linq;
using NPOI.HPSF;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using TAlex.WPF.Controls;
using static ZalroDex.Ui.Main.Setting;
using static ZalroDex.Ui.Main.Setting.DeleteRepCheck;

namespace ZalroDex.Ui.Main
{
    //系统设置
    public partial class Setting : NewWindow
    {
        internal KeyBinding shortcutKeyBinding;
        internal StackPanel TopPanel;
        internal System.Windows.Controls.Image logImage;
        internal Grid main;
        internal Button BtnUpLoadLog;
        internal Button General;
        internal Button MoneyBox;
        internal Button OtherScreen;
        internal Button Electronic;
        internal Button Receipt;
        internal Button CPrint;
        internal Button CKTD;
        internal Button CLabelPrn;
        internal Button CMealOrder;
        internal Button ShowType;
        internal Button UpdateVersion;
        internal Button CPrnUserDef;
        internal StackPanel GeneralPanel;
        internal Button btnSetTypeDiscount;
        internal Button btnUploadBgImage;
        internal TextBlock txtPrePrintQRCode;
        internal ComboBox comboxPrePrintQRCode;
        internal StackPanel ReceiptPanel;
        internal Grid gridReceipt;
        internal Button receiptGeneral;
        internal Button receiptTitile;
        internal Button BtnJZDUserDef;
        internal StackPanel receiptPanel1;
        internal TextBlock txtJZDRepName;
        internal ComboBox cbJZDRepName;
        internal ComboBox comboprtport;
        internal ComboBox comboprtname;
        internal TextBlock txtPrnTestIP;
        internal NumericUpDown up2;
        internal TextBox txtMaster;
        internal TextBox txtDetail;
        internal NumericUpDown up1;
        internal Button BtnPrinterCheck;
        internal Button BtnRestoreReceipt;
        internal StackPanel receiptPanel2;
        internal Button btnHeadLogo;
        internal Button btnEndLogo;
        internal StackPanel MoneyBoxPanel;
        internal Button DrawerCheck;
        internal Button DispalyCheck;
        internal StackPanel CPrintPanel;
        internal Button BtnShortCutAdd;
        internal Button BtnPrinterSetting;
        internal Button BtnPrintProduct;
        internal Button BtnPrintDish;
        internal Button BtnPrintTableType;
        internal Button BtnPrintPara;
        internal Button BtnCDDUserDef;
        internal TextBlock txtCPrint;
        internal Grid PanelPrinterSetting;
        internal DataGrid DataGridPrint;
        internal DataGridComboBoxColumn printColumn1;
        internal DataGridComboBoxColumn printColumn2;
        internal DataGridComboBoxColumn printColumn3;
        internal DataGridComboBoxColumn printColumn4;
        internal DataGridComboBoxColumn printColumn5;
        internal StackPanel PanelPrintTableType;
        internal Grid printGridTableType;
        internal DataGrid DataGridPrintTableType;
        internal DataGridComboBoxColumn printTableTypeColumn1;
        internal DataGridComboBoxColumn printTableTypeColumn2;
        internal ScrollViewer SelectPrintTableTypeScroller;
        internal WrapPanel SelectPrintTableTypePanel;
        internal WrapPanel SelectTableTypePanel;
        internal Button BtnShortCutAddPrintTableType;
        internal Button BtnShortCutAddALLPrintTableType;
        internal StackPanel PanelPrintProduct;
        internal Grid printProdGrid;
        internal DataGrid DataGridPrintProduct;
        internal DataGridComboBoxColumn printProductColumn1;
        internal DataGridComboBoxColumn printProductColumn2;
        internal ScrollViewer SelectPrintScroller;
        internal WrapPanel SelectPrintPanel;
        internal WrapPanel SelectProdTypePanel;
        internal Button BtnShortCutAddPrintProduct;
        internal Button BtnShortCutAddALLPrintProduct;
        internal StackPanel PanelPrintDish;
        internal Grid printDishGrid;
        internal DataGrid DataGridProduct;
        internal DataGridComboBoxColumn printDishColumn1;
        internal DataGridComboBoxColumn printDishColumn2;
        internal DataGridComboBoxColumn printDishColumn3;
        internal ScrollViewer SelectPrintDishScroller;
        internal WrapPanel SelectPrintDishPanel;
        internal DockPanel DockCategories;
        internal Grid gridCategories1;
        internal StackPanel sp1;
        internal ScrollViewer CategoriesScroller;
        internal StackPanel CategoriesPanel;
        internal StackPanel panelTypeNext;
        internal Grid gridCategories2;
        internal ScrollViewer CategoriesScroller2;
        internal StackPanel CategoriesPanel2;
        internal StackPanel panelTypeNext2;
        internal ScrollViewer GoodsScroller;
        internal WrapPanel ShowPanel;
        internal NewBox TxtBarCode;
        internal Button showKeyboard;
        internal BulletCheckBox chkAllProduct;
        internal Button BtnAddProduct;
        internal Button BtnAddAllProduct;
        internal Button BtnDelAllProduct;
        internal StackPanel PanelPrintPara;
        internal ComboBox FD;
        internal ComboBox ZD;
        internal ComboBox FDSuit;
        internal ComboBox ZDSuit;
        internal StackPanel CMealOrderPanel;
        internal TabControl tabMealOrderSet;
        internal Grid PanelMealBaseSetting;
        internal DataGrid DataGridMealBase;
        internal Grid PanelMealOrderSetting;
        internal DataGrid DataGridMealOrder;
        internal DataGrid DataGridRecommended;
        internal DataGrid DataGridCustomerRequest;
        internal DataGrid DataGridShortMessage;
        internal StackPanel CKTDPanel;
        internal Button BtnKTDShortCutAdd;
        internal Button BtnKTDPrinterSetting;
        internal Button BtnKTDPrintPara;
        internal Button BtnKTDUserDef;
        internal TextBlock txtCKTD;
        internal Grid PanelKTDPrinterSetting;
        internal DataGrid DataGridKTD;
        internal DataGridComboBoxColumn ktdPrintColumn1;
        internal DataGridComboBoxColumn ktdPrintColumn2;
        internal DataGridComboBoxColumn ktdPrintColumn3;
        internal DataGridComboBoxColumn ktdPrintColumn4;
        internal DataGridComboBoxColumn ktdPrintColumn5;
        internal StackPanel KTDPanelPrintPara;
        internal StackPanel OtherScreenPanel;
        internal Grid gridOtherScreen;
        internal NewBox picPath;
        internal Button btnPicPath;
        internal NewBox mediaPath;
        internal Button btnMediaPath;
        internal StackPanel ElectronicPanel;
        internal Grid gridElectronic;
        internal StackPanel CLabelPrnPanel;
        internal Grid gridBQD;
        internal Button BQDGeneral;
        internal Button BtnBQDUserDef;
        internal StackPanel BQDPanel1;
        internal StackPanel sPnlBQDRepName;
        internal ComboBox cbBQDRepName;
        internal ComboBox comboPrnType;
        internal ComboBox comboPrnName;
        internal ComboBox comboRepName;
        internal Button BtnPrnTest;
        internal Button BtnSaveRep;
        internal StackPanel CPrnUserDefPanel;
        internal Button BtnCDDSet;
        internal Button BtnKTDSet;
        internal Button BtnJZDSet;
        internal Button BtnBQDSet;
        internal Button BtnBackSet;
        internal StackPanel PnlRepSet;
        internal Grid GridRepPrnALL;
        internal ComboBox ComboCDDRepName;
        internal ComboBox ComboKTDRepName;
        internal ComboBox ComboJZDRepName;
        internal ComboBox ComboBQDRepName;
        internal Grid GridRepLeft;
        internal ComboBox ComboCDDWidth;
        internal ComboBox comboCDDPrnPortType;
        internal ComboBox ComboKTDWidth;
        internal ComboBox comboKTDPrnPortType;
        internal ComboBox ComboJZDWidth;
        internal ComboBox comboJZDPrnPortType;
        internal ComboBox ComboBQDWidth;
        internal ComboBox comboBQDPrnPortType;
        internal StackPanel PnlDrvInfo;
        internal ComboBox comboDrvTestName;
        internal StackPanel PnlNetInfo;
        internal NewBox boxTestIP;
        internal Button BtnRepDefault;
        internal Button BtnDelRep;
        internal Button BtnRepExport;
        internal Button BtnRepImport;
        internal Button BtnRepPrnTest;
        internal StackPanel PnlHeadArea;
        internal ScrollViewer SelectRepHeaderScroller;
        internal WrapPanel SelectRepHeaderPanel;
        internal StackPanel PnlCenterArea;
        internal ScrollViewer SelectRepCenterScroller;
        internal WrapPanel SelectRepCenterPanel;
        internal StackPanel PnlEndArea;
        internal ScrollViewer SelectRepEndScroller;
        internal WrapPanel SelectRepEndPanel;
        internal StackPanel PnlBottomArea;
        internal TextBlock TxtRepCurrItem;
        internal Canvas RepCanvasPreview;
        internal Grid GridRepRight;
        internal Button BtnRepUpOrder;
        internal Button BtnRepDownOrder;
        internal BulletCheckBox chkRepAutoWrap;
        internal ComboBox comboRepAlignment;
        internal ComboBox comboRepOverLine;
        internal StackPanel RepSetA1;
        internal TextBlock RepUseDefShowTxt;
        internal StackPanel RepDriverFontSetPnl;
        internal StackPanel RepNetFontSetPnl;
        internal TextBlock TxtRepFontNo;
        internal NumericUpDown NumRepFontNo;
        internal TextBlock TxtRepFontTimes;
        internal ComboBox NumRepFontTimes;
        internal StackPanel RepNumDigitsSet;
        internal Button BtnRepSave;
        internal StackPanel ShowTypePanel;
        internal Grid gridShowType;
        internal DataGrid DataGrid;
        internal StackPanel UpdateVersionPanel;
        internal Grid gridUpdateVersion;
        internal TextBox txtTestMessage;
        internal TextBox txtFormalMessage;
        internal Button btnDownTestVer;
        internal Button btnDownFormalVer;
        internal Button btnMoreLog;
        internal Button BtnUpLoadCPrint;
        internal Button BtnDownLoadCPrint;
        internal Button BtnHttpTest;
        internal Button BtnOK;
        internal Button BtnShortCutReturn;

        //界面元素与事件
        private void InitializeLayout()
        {
            // One KeyBinding is registered on the window. Neither its gesture nor its command is
            // set here.
            shortcutKeyBinding = new KeyBinding();
            InputBindings.Add(shortcutKeyBinding);
            // Adds six CommandBindings that all share the same CanExecute and Executed handlers.
            // No Command is assigned here, so those handlers cannot tell the bindings apart by
            // which binding raised them.
            for (int i = 0; i < 6; i++)
            {
                CommandBinding binding = new CommandBinding();
                binding.CanExecute += ShortCut_CanExecute;
                binding.Executed += ShortCut_Execute;
                CommandBindings.Add(binding);
            }

            TopPanel = new StackPanel();
            logImage = new System.Windows.Controls.Image();
            main = new Grid();
            BtnUpLoadLog = new Button();
            BtnUpLoadLog.Click += BtnUpLoadLog_Click;
            StackPanel menuPanel = new StackPanel();
            // Click bubbles up from any ButtonBase inside this panel to MenuPanel_Click. That is
            // why the menu buttons below (General through CPrnUserDef) get no Click handler of
            // their own. Any button placed in this panel reaches that handler.
            menuPanel.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(MenuPanel_Click));
            General = new Button();
            MoneyBox = new Button();
            OtherScreen = new Button();
            Electronic = new Button();
            Receipt = new Button();
            CPrint = new Button();
            CKTD = new Button();
            CLabelPrn = new Button();
            CMealOrder = new Button();
            ShowType = new Button();
            UpdateVersion = new Button();
            CPrnUserDef = new Button();

            //通用设置
            GeneralPanel = new StackPanel();
            btnSetTypeDiscount = new Button();
            btnSetTypeDiscount.Click += btnSetTypeDiscount_Click;
            btnUploadBgImage = new Button();
            btnUploadBgImage.Click += btnUploadBgImage_Click;
            txtPrePrintQRCode = new TextBlock();
            comboxPrePrintQRCode = new ComboBox();

            //结账单
            ReceiptPanel = new StackPanel();
            gridReceipt = new Grid();
            receiptGeneral = new Button();
            receiptGeneral.Click += receiptGeneral_Click;
            receiptTitile = new Button();
            receiptTitile.Click += receiptTitile_Click;
            BtnJZDUserDef = new Button();
            BtnJZDUserDef.Click += BtnJZDUserDef_Click;
            receiptPanel1 = new StackPanel();
            txtJZDRepName = new TextBlock();
            cbJZDRepName = new ComboBox();
            // These SelectionChanged handlers are attached before any items are filled. Filling
            // the lists or setting a selection later will run them.
            cbJZDRepName.SelectionChanged += cbJZDRepName_SelectionChanged;
            comboprtport = new ComboBox();
            comboprtport.SelectionChanged += comboprtport_SelectionChanged;
            comboprtname = new ComboBox();
            txtPrnTestIP = new TextBlock();
            up2 = new NumericUpDown();
            txtMaster = new TextBox();
            txtDetail = new TextBox();
            up1 = new NumericUpDown();
            BtnPrinterCheck = new Button();
            BtnPrinterCheck.Click += BtnPrinterCheck_Click;
            BtnRestoreReceipt = new Button();
            BtnRestoreReceipt.Click += BtnRestoreReceipt_Click;
            receiptPanel2 = new StackPanel();
            btnHeadLogo = new Button();
            btnHeadLogo.Click += btnHeadLogo_Click;
            btnEndLogo = new Button();
            btnEndLogo.Click += btnEndLogo_Click;

            //钱箱与客显
            MoneyBoxPanel = new StackPanel();
            DrawerCheck = new Button();
            DrawerCheck.Click += DrawerCheck_Click;
            DispalyCheck = new Button();
            DispalyCheck.Click += DispalyCheck_Click;

            //厨打
            CPrintPanel = new StackPanel();
            BtnShortCutAdd = new Button();
            BtnPrinterSetting = new Button();
            BtnPrinterSetting.Click += BtnPrinterSetting_Click;
            BtnPrintProduct = new Button();
            BtnPrintProduct.Click += BtnPrintProduct_Click;
            BtnPrintDish = new Button();
            BtnPrintDish.Click += BtnPrintDish_Click;
            BtnPrintTableType = new Button();
            BtnPrintTableType.Click += BtnPrintTableType_Click;
            BtnPrintPara = new Button();
            BtnPrintPara.Click += BtnPrintPara_Click;
            BtnCDDUserDef = new Button();
            BtnCDDUserDef.Click += BtnCDDUserDef_Click;
            txtCPrint = new TextBlock();
            PanelPrinterSetting = new Grid();
            // Written fully qualified because this class has a field named DataGrid, so the short
            // name is kept unambiguous.
            DataGridPrint = new System.Windows.Controls.DataGrid();
            printColumn1 = new DataGridComboBoxColumn();
            printColumn2 = new DataGridComboBoxColumn();
            printColumn3 = new DataGridComboBoxColumn();
            printColumn4 = new DataGridComboBoxColumn();
            printColumn5 = new DataGridComboBoxColumn();
            PanelPrintTableType = new StackPanel();
            printGridTableType = new Grid();
            DataGridPrintTableType = new System.Windows.Controls.DataGrid();
            printTableTypeColumn1 = new DataGridComboBoxColumn();
            printTableTypeColumn2 = new DataGridComboBoxColumn();
            SelectPrintTableTypeScroller = new ScrollViewer();
            SelectPrintTableTypePanel = new WrapPanel();
            SelectTableTypePanel = new WrapPanel();
            BtnShortCutAddPrintTableType = new Button();
            BtnShortCutAddALLPrintTableType = new Button();
            BtnShortCutAddALLPrintTableType.Click += BtnShortCutAddALLPrintTableType_Click;
            PanelPrintProduct = new StackPanel();
            printProdGrid = new Grid();
            DataGridPrintProduct = new System.Windows.Controls.DataGrid();
            printProductColumn1 = new DataGridComboBoxColumn();
            printProductColumn2 = new DataGridComboBoxColumn();
            SelectPrintScroller = new ScrollViewer();
            SelectPrintPanel = new WrapPanel();
            SelectProdTypePanel = new WrapPanel();
            BtnShortCutAddPrintProduct = new Button();
            BtnShortCutAddALLPrintProduct = new Button();
            BtnShortCutAddALLPrintProduct.Click += BtnShortCutAddALLPrintProduct_Click;
            PanelPrintDish = new StackPanel();
            printDishGrid = new Grid();
            DataGridProduct = new System.Windows.Controls.DataGrid();
            printDishColumn1 = new DataGridComboBoxColumn();
            printDishColumn2 = new DataGridComboBoxColumn();
            printDishColumn3 = new DataGridComboBoxColumn();
            SelectPrintDishScroller = new ScrollViewer();
            SelectPrintDishPanel = new WrapPanel();
            DockCategories = new DockPanel();
            gridCategories1 = new Grid();
            sp1 = new StackPanel();
            // The previous button, like the next buttons below, is a local that is never stored in
            // a field. It can only be reached through the handler it raises.
            Button categoriesPrevButton = new Button();
            categoriesPrevButton.Click += CategoriesPrev_Click;
            CategoriesScroller = new ScrollViewer();
            CategoriesPanel = new StackPanel();
            panelTypeNext = new StackPanel();
            Button categoriesNextButton = new Button();
            // CategoriesNext_Click serves both category rows, because categoriesNextButton2 is
            // wired to it too. It must work out from the sender which scroller to move.
            categoriesNextButton.Click += CategoriesNext_Click;
            gridCategories2 = new Grid();
            CategoriesScroller2 = new ScrollViewer();
            CategoriesPanel2 = new StackPanel();
            panelTypeNext2 = new StackPanel();
            Button categoriesNextButton2 = new Button();
            categoriesNextButton2.Click += CategoriesNext_Click;
            GoodsScroller = new ScrollViewer();
            ShowPanel = new WrapPanel();
            // UserControl has no Click event, so paging listens for the release of the left mouse
            // button instead.
            UserControl pageUp = new UserControl();
            pageUp.MouseLeftButtonUp += PageUp_MouseLeftButtonUp;
            UserControl pageDown = new UserControl();
            pageDown.MouseLeftButtonUp += PageDown_MouseLeftButtonUp;
            TxtBarCode = new NewBox();
            showKeyboard = new Button();
            chkAllProduct = new BulletCheckBox();
            BtnAddProduct = new Button();
            BtnAddProduct.Click += BtnAddProduct_Click;
            BtnAddAllProduct = new Button();
            BtnAddAllProduct.Click += BtnAddAllProduct_Click;
            BtnDelAllProduct = new Button();
            BtnDelAllProduct.Click += BtnDelAllProduct_Click;
            PanelPrintPara = new StackPanel();
            FD = new ComboBox();
            // FD and ZD are handled when they load. FDSuit and ZDSuit get no handler here.
            FD.Loaded += FD_Loaded;
            ZD = new ComboBox();
            ZD.Loaded += ZD_Loaded;
            FDSuit = new ComboBox();
            ZDSuit = new ComboBox();

            //点餐设置
            CMealOrderPanel = new StackPanel();
            tabMealOrderSet = new TabControl();
            PanelMealBaseSetting = new Grid();
            DataGridMealBase = new System.Windows.Controls.DataGrid();
            PanelMealOrderSetting = new Grid();
            DataGridMealOrder = new System.Windows.Controls.DataGrid();
            DataGridRecommended = new System.Windows.Controls.DataGrid();
            DataGridCustomerRequest = new System.Windows.Controls.DataGrid();
            DataGridShortMessage = new System.Windows.Controls.DataGrid();

            //客退单
            CKTDPanel = new StackPanel();
            BtnKTDShortCutAdd = new Button();
            BtnKTDPrinterSetting = new Button();
            // Reuses the kitchen printing handler, so BtnPrinterSetting_Click has to tell from the
            // sender whether the kitchen or the return-slip grid is meant.
            BtnKTDPrinterSetting.Click += BtnPrinterSetting_Click;
            BtnKTDPrintPara = new Button();
            // Shares BtnPrintPara_Click with BtnPrintPara for the same reason.
            BtnKTDPrintPara.Click += BtnPrintPara_Click;
            BtnKTDUserDef = new Button();
            BtnKTDUserDef.Click += BtnKTDUserDef_Click;
            txtCKTD = new TextBlock();
            PanelKTDPrinterSetting = new Grid();
            DataGridKTD = new System.Windows.Controls.DataGrid();
            ktdPrintColumn1 = new DataGridComboBoxColumn();
            ktdPrintColumn2 = new DataGridComboBoxColumn();
            ktdPrintColumn3 = new DataGridComboBoxColumn();
            ktdPrintColumn4 = new DataGridComboBoxColumn();
            ktdPrintColumn5 = new DataGridComboBoxColumn();
            KTDPanelPrintPara = new StackPanel();

            //副屏
            OtherScreenPanel = new StackPanel();
            gridOtherScreen = new Grid();
            picPath = new NewBox();
            btnPicPath = new Button();
            btnPicPath.Click += btnPicPath_Click;
            mediaPath = new NewBox();
            btnMediaPath = new Button();
            btnMediaPath.Click += btnMediaPath_Click;
            ElectronicPanel = new StackPanel();
            gridElectronic = new Grid();

            //标签打印
            CLabelPrnPanel = new StackPanel();
            gridBQD = new Grid();
            BQDGeneral = new Button();
            BtnBQDUserDef = new Button();
            BtnBQDUserDef.Click += BtnBQDUserDef_Click;
            BQDPanel1 = new StackPanel();
            sPnlBQDRepName = new StackPanel();
            cbBQDRepName = new ComboBox();
            // All three label-printer combos react to selection changes. Filling one of them
            // programmatically can therefore run its handler.
            cbBQDRepName.SelectionChanged += cbBQDRepName_SelectionChanged;
            comboPrnType = new ComboBox();
            comboPrnType.SelectionChanged += comboPrnType_SelectionChanged;
            comboPrnName = new ComboBox();
            comboRepName = new ComboBox();
            comboRepName.SelectionChanged += comboRepName_SelectionChanged;
            BtnPrnTest = new Button();
            BtnPrnTest.Click += BtnPrnTest_Click;
            BtnSaveRep = new Button();
            BtnSaveRep.Click += BtnSaveRep_Click;

            //自定义打印模板
            CPrnUserDefPanel = new StackPanel();
            StackPanel repSetPanel = new StackPanel();
            // As with menuPanel, clicks from any button in this panel bubble to RepSetPanel_Click.
            repSetPanel.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(RepSetPanel_Click));
            BtnCDDSet = new Button();
            BtnKTDSet = new Button();
            BtnJZDSet = new Button();
            BtnBQDSet = new Button();
            BtnBackSet = new Button();
            // BtnBackSet also has its own Click handler. If it sits inside repSetPanel, one click
            // runs both BtnBackSet_Click and RepSetPanel_Click.
            BtnBackSet.Click += BtnBackSet_Click;
            PnlRepSet = new StackPanel();
            GridRepPrnALL = new Grid();
            ComboCDDRepName = new ComboBox();
            ComboKTDRepName = new ComboBox();
            ComboJZDRepName = new ComboBox();
            ComboBQDRepName = new ComboBox();
            GridRepLeft = new Grid();
            ComboCDDWidth = new ComboBox();
            comboCDDPrnPortType = new ComboBox();
            ComboKTDWidth = new ComboBox();
            comboKTDPrnPortType = new ComboBox();
            ComboJZDWidth = new ComboBox();
            comboJZDPrnPortType = new ComboBox();
            ComboBQDWidth = new ComboBox();
            comboBQDPrnPortType = new ComboBox();
            PnlDrvInfo = new StackPanel();
            comboDrvTestName = new ComboBox();
            PnlNetInfo = new StackPanel();
            boxTestIP = new NewBox();
            BtnRepDefault = new Button();
            BtnDelRep = new Button();
            BtnDelRep.Click += BtnDelRep_Click;
            BtnRepExport = new Button();
            BtnRepExport.Click += BtnRepExport_Click;
            BtnRepImport = new Button();
            BtnRepImport.Click += BtnRepImport_Click;
            BtnRepPrnTest = new Button();
            PnlHeadArea = new StackPanel();
            // The header area reacts only to the left mouse button. The center and end areas below
            // use MouseDown, so they react to any mouse button.
            PnlHeadArea.MouseLeftButtonDown += PnlHeadArea_MouseLeftButtonDown;
            SelectRepHeaderScroller = new ScrollViewer();
            SelectRepHeaderPanel = new WrapPanel();
            PnlCenterArea = new StackPanel();
            PnlCenterArea.MouseDown += PnlCenterArea_MouseDown;
            SelectRepCenterScroller = new ScrollViewer();
            SelectRepCenterPanel = new WrapPanel();
            PnlEndArea = new StackPanel();
            PnlEndArea.MouseDown += PnlEndArea_MouseDown;
            SelectRepEndScroller = new ScrollViewer();
            SelectRepEndPanel = new WrapPanel();
            PnlBottomArea = new StackPanel();
            TxtRepCurrItem = new TextBlock();
            RepCanvasPreview = new Canvas();
            GridRepRight = new Grid();
            BtnRepUpOrder = new Button();
            BtnRepUpOrder.Click += BtnRepUpOrder_Click;
            BtnRepDownOrder = new Button();
            BtnRepDownOrder.Click += BtnRepDownOrder_Click;
            chkRepAutoWrap = new BulletCheckBox();
            comboRepAlignment = new ComboBox();
            comboRepOverLine = new ComboBox();
            RepSetA1 = new StackPanel();
            RepUseDefShowTxt = new TextBlock();
            RepDriverFontSetPnl = new StackPanel();
            RepNetFontSetPnl = new StackPanel();
            TxtRepFontNo = new TextBlock();
            NumRepFontNo = new NumericUpDown();
            TxtRepFontTimes = new TextBlock();
            NumRepFontTimes = new ComboBox();
            RepNumDigitsSet = new StackPanel();
            BtnRepSave = new Button();

            //显示方式
            ShowTypePanel = new StackPanel();
            gridShowType = new Grid();
            // Assigns the field named DataGrid, using the qualified type name.
            DataGrid = new System.Windows.Controls.DataGrid();

            //版本更新
            UpdateVersionPanel = new StackPanel();
            gridUpdateVersion = new Grid();
            txtTestMessage = new TextBox();
            txtFormalMessage = new TextBox();
            btnDownTestVer = new Button();
            btnDownTestVer.Click += btnDownTestVer_Click;
            btnDownFormalVer = new Button();
            btnDownFormalVer.Click += btnDownFormalVer_Click;
            btnMoreLog = new Button();
            btnMoreLog.Click += btnMoreLog_Click;
            BtnUpLoadCPrint = new Button();
            BtnUpLoadCPrint.Click += BtnUpLoadCPrint_Click;
            BtnDownLoadCPrint = new Button();
            BtnDownLoadCPrint.Click += BtnDownLoadCPrint_Click;
            BtnHttpTest = new Button();
            BtnHttpTest.Click += BtnHttpTest_Click;
            BtnOK = new Button();
            BtnOK.Click += BtnOK_Click;
            BtnShortCutReturn = new Button();
        }
    }
}
