/*
 * Prepares the settings window once it has loaded and switches its pages on demand. Window_Loaded
 * sets which pages show first, loads stored parameters into a fresh parainfo, fills device, print
 * and report option lists from the service classes, binds them to combo boxes and grids, loads
 * ordering-account lists with placeholders, hooks report-designer events, builds the product-type
 * area and creates a BackgroundWorker. nav_Click shows one page by pairing a button's name with a
 * StackPanel named after it, then prepares that page. CBtnSend_Click runs SendMsg under a wait
 * cursor and reports success only when it returns 0.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Linq;
using System.Management;
using System.Media;
using System.Speech.Synthesis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Lierda.WPFHelper;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;


namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// Setting.xaml 的交互逻辑
    /// </summary>

    public partial class Setting : NewWindow
    {
        #region 第二显示屏启动与数据模拟测试

        /// <summary>
        /// 后台工作线程
        /// </summary>
        private BackgroundWorker worker;

        /// <summary>
        /// Runs on a thread-pool thread once the worker is started, so anything TestDisplayData
        /// does to WPF controls would have to be marshalled to the UI thread.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            TestDisplayData(null);
        }

        // 第二显示屏的预览与模拟数据不在本源码中
        private void InitDisplayData(object state)
        {
        }

        private void TestDisplayData(object state)
        {
        }
        #endregion

        #region 餐厅账号设置
        /// <summary>
        /// Makes sure each of the four ordering-account lists has a record to edit. An empty list
        /// gets one new record stamped with the current SID and SPID, and that record also becomes
        /// the list's selected item. The collections must already exist, so this runs only after
        /// Window_Loaded has created them.
        /// </summary>
        void InitRestaurantAccountOpt()
        {
            // On an empty list Count() is 0, so recno becomes 0 + 1 = 1 for the first placeholder.
            if (MealBaseInfoList.Count() < 1)
            {
                // The new record is assigned as the selection before it is added, so the selected
                // item is always a member of the list.
                SelectedMealBaseInfoItem = new  ZalroDex.Entity.MealBaseInfo() { SID = GlobalData.SID, SPID = GlobalData.SPID, recno = MealBaseInfoList.Count() + 1 };
                MealBaseInfoList.Add(SelectedMealBaseInfoItem);
            }

            // Same placeholder rule as above, for the order-info list.
            if (MealOrderInfoList.Count() < 1)
            {
                SelectedMealOrderInfoItem = new ZalroDex.Entity.MealOrderInfo() {SID =GlobalData.SID, SPID = GlobalData.SPID, recno = MealOrderInfoList.Count() + 1 };
                MealOrderInfoList.Add(SelectedMealOrderInfoItem);
            }
            // Same placeholder rule, for the recommended-product list.
            if (RecommendedProductInfoList.Count() < 1)
            {
                SelectedRecommendedProductInfoItem = new ZalroDex.Entity.RecommendedProductInfo() { SID = GlobalData.SID, SPID = GlobalData.SPID, recno = RecommendedProductInfoList.Count() + 1 };
                RecommendedProductInfoList.Add(SelectedRecommendedProductInfoItem);
            }
            // Same placeholder rule, for the short-message list. CustomerRequestList gets no
            // placeholder here.
            if (ShortMessageList.Count() < 1)
            {
                SelectedShortMessageItem = new ZalroDex.Entity.ShortMessage() { SID = GlobalData.SID, SPID = GlobalData.SPID, recno = ShortMessageList.Count() + 1 };
                ShortMessageList.Add(SelectedShortMessageItem);
            }
        }
        #endregion



        #region 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Start state: the general page and, inside the kitchen-print area, the
            // printer-setting sub-panel are visible, and every other page is collapsed.
            GeneralPanel.Visibility = Visibility.Visible;
            ReceiptPanel.Visibility = Visibility.Collapsed;
            CPrnUserDefPanel.Visibility = Visibility.Collapsed;
            MoneyBoxPanel.Visibility = Visibility.Collapsed;
            CPrintPanel.Visibility = Visibility.Collapsed;
            CKTDPanel.Visibility = Visibility.Collapsed;

            PanelPrinterSetting.Visibility = Visibility.Visible;
            PanelPrintProduct.Visibility = Visibility.Collapsed;
            PanelPrintTableType.Visibility = Visibility.Collapsed;
            PanelPrintDish.Visibility = Visibility.Collapsed;
            PanelPrintPara.Visibility = Visibility.Collapsed;

            OtherScreenPanel.Visibility = Visibility.Collapsed;
            ElectronicPanel.Visibility = Visibility.Collapsed;
            CLabelPrnPanel.Visibility = Visibility.Collapsed;
            CMealOrderPanel.Visibility = Visibility.Collapsed;
            UpdateVersionPanel.Visibility = Visibility.Collapsed;
            ShowTypePanel.Visibility = Visibility.Collapsed;

            // SelectedIndex -1 clears any selection, so both combos start empty until their item
            // sources are set further down.
            cbJZDRepName.SelectedIndex = -1;
            comboprtport.SelectedIndex = -1;

            // A custom logo replaces the XAML one only when an OEM id is set and a logo path
            // exists. The path can be relative or absolute.
            if (ZalroDex.Service.OEMService.OEMID > 0 && !string.IsNullOrWhiteSpace(ZalroDex.Service.OEMService.MainLogoPic))
            {
                this.logImage.Source = new BitmapImage(new Uri(ZalroDex.Service.OEMService.MainLogoPic, UriKind.RelativeOrAbsolute));
            }
       
            // Report designer layout: the header checkbox area gets 300 pixels (grid row 4), and
            // the center and end areas (rows 6 and 8) are collapsed to 0.
            SelectRepHeaderScroller.Height = Double.Parse("300");
            GridRepLeft.RowDefinitions[4].Height = new GridLength(Double.Parse("300"), GridUnitType.Pixel);
            SelectRepCenterScroller.Height = Double.Parse("0");
            GridRepLeft.RowDefinitions[6].Height = new GridLength(Double.Parse("0"), GridUnitType.Pixel);
            SelectRepEndScroller.Height = Double.Parse("0");
            GridRepLeft.RowDefinitions[8].Height = new GridLength(Double.Parse("0"), GridUnitType.Pixel);
            categoriesWidth = CategoriesScroller.ActualWidth;

            // With the window as DataContext, XAML bindings resolve against this window's own
            // properties such as info and the option lists assigned below.
            DataContext = this;
          
            Tips = Constants.WelcomeParaSet;


            // A new parainfo is created for every load. The OEM titles are written into it before
            // GetParaSet runs on the same object.
            info = new parainfo();
            LabelPrnInfo = new ZalroDex.Entity.PrnItemInfo();

            if (ZalroDex.Service.OEMService.OEMID > 0)
            {
                info.NoteTitle = ZalroDex.Service.OEMService.OemModel.oem_name;
                info.OtherScreenTitle = ZalroDex.Service.OEMService.OemModel.oem_name;
            }
            ZalroDex.Service.ParaSetService.GetParaSet(info);
     
            // From here on, LabelPrnInfo refers to the same object as GlobalData.LabelPrnInfo. The
            // instance created a few lines above is dropped.
            LabelPrnInfo = GlobalData.LabelPrnInfo;
            // "0" means no label template is chosen. Otherwise the file is read from the Config
            // folder under the application directory, for example BaseDirectory + "Config\" +
            // name.
            if (info.LabelRepName != "0")
            {
                 ZalroDex.Service.PrnRepService.LoadRepByXML(LabelPrnInfo, AppDomain.CurrentDomain.BaseDirectory + @"Config\" + info.LabelRepName);
            }
            // Option lists for the card reader, printer, cash drawer, customer display and scale
            // combos all come from DeviceService.
            CardReaderPorts = ZalroDex.Service.DeviceService.GetCardReaderPorts();
            BaudRate = ZalroDex.Service.DeviceService.GetBaudRate();

            PrinterPorts = ZalroDex.Service.DeviceService.GetPrinterPorts();
            HWinfoPRT = ZalroDex.Service.DeviceService.GetHWinfoPRT();
            DrawerPorts = ZalroDex.Service.DeviceService.GetDrawerPorts();
            OpenCashierBoxCmds = ZalroDex.Service.DeviceService.GetOpenCashierBoxCmds();

            DisplayTypes = ZalroDex.Service.DeviceService.GetDisplayTypes();
            DisplayShowAmtTypes = ZalroDex.Service.DeviceService.GetDisplayShowAmtTypes();
            DisplayPorts = ZalroDex.Service.DeviceService.GetDisplayPorts();
            DisplayBaudRates = ZalroDex.Service.DeviceService.GetDisplayBaudRates();

            DigitalScalePorts = ZalroDex.Service.DeviceService.GetDigitalScalePorts();
            DigitalScaleTypes = ZalroDex.Service.DeviceService.GetDigitalScaleTypes();
            DigitalScaleUnits = ZalroDex.Service.DeviceService.GetDigitalScaleUnits();
            DigitalScaleModes = ZalroDex.Service.DeviceService.GetDigitalScaleModes();


            LeshuaServeTypes= ZalroDex.Service.BaseService.GetLeShuaServerTypes();

            FullDiscountTypes = ZalroDex.Service.BaseService.GetFullDiscountTypes();

            // One status list is shared as ItemsSource by four combo boxes, so they all offer the
            // same choices.
            StatusList = ZalroDex.Service.BaseService.GetFlagStatusList();
            cbDigitalScaleInputPrefix.ItemsSource = StatusList;
            cbDigitalScaleAutoFill.ItemsSource = StatusList;
            cbCBAutoFillPrice.ItemsSource = StatusList;
            cbWholeOrderDiscountPrompt.ItemsSource = StatusList;

  
            //报表设置

            LabelPrintModeList = ZalroDex.Service.PrnRepService.GetLabelPrintMode();
            LabelPrnNameList = ZalroDex.Service.PrnRepService.GetLabelPrnName();
            LabelRepNameList = ZalroDex.Service.PrnRepService.GetLabelRepName();
            PrnPageWidthList = ZalroDex.Service.PrnRepService.GetPrnPageWidth();
            BQDRepNameList = ZalroDex.Service.PrnRepService.GetBQDRepName();
            CDDRepNameList = ZalroDex.Service.PrnRepService.GetCDDRepName();
            KTDRepNameList = ZalroDex.Service.PrnRepService.GetKTDRepName();
            JZDRepNameList = ZalroDex.Service.PrnRepService.GetJZDRepName();
            GetAlignmentList = ZalroDex.Service.PrnRepService.GetItemAlignment();
            GetOverWidthList = ZalroDex.Service.PrnRepService.GetItemOverWidth();
            GetRepPortTypeList = ZalroDex.Service.PrnRepService.GetItemRepPortType();
            GetRepBeiShuList = ZalroDex.Service.PrnRepService.GetItemRepBeiShu();

            // Empty containers for the four report types and the current report item, to be filled
            // by the report designer handlers.
            PrnBQDAllItem = new ZalroDex.Entity.PrnBQDItem();
            PrnJZDAllItem = new ZalroDex.Entity.PrnJZDItem();
            PrnCDDAllItem = new ZalroDex.Entity.PrnCDDItem();
            PrnKTDAllItem = new ZalroDex.Entity.PrnKTDItem();
            PrnRepCurrItemInfo = new ZalroDex.Entity.PrnItemSet();

            // Each option list is shared by two combos: print type, print way and printer type.
            PrintTypeList = BaseService.GetPrintType();
            cbPrintType.ItemsSource = PrintTypeList;
            billcurrPrintType.ItemsSource = PrintTypeList;

            PrintWayList = BaseService.GetPrintWay();
            comboPrintWay.ItemsSource = PrintWayList;
            kitchenCurrPrintType.ItemsSource = PrintWayList;

            PrinterTypeList = ZalroDex.Service.DeviceService.GetPrinterTypeList();
            comboPrinterType.ItemsSource = PrinterTypeList;
            switchPrintModel.ItemsSource = PrinterTypeList;

            // The printer and print-setting collections are created empty here. The kitchen-print
            // page (CPrintPanel) fills the printer list through LoadPrinterList when it is opened.
            PrinterList = new ObservableCollection<ZalroDex.Entity.printInfo>(); //当前机器上打印机清单
            PrintProductList = new ObservableCollection<ZalroDex.Entity.printProductInfo>(); //菜品打印设置
            PrintDishList = new ObservableCollection<ZalroDex.Entity.printProductDetail>();
            PrintProductDetailList = new ObservableCollection<ZalroDex.Entity.printProductInfo>(); //菜品打印设置二级禁售表
            PrintTableTypeList = new ObservableCollection<ZalroDex.Entity.printTableTypeInfo>();  //餐厅打印设置

            // Runs after PrintTableTypeList has been created, so the load has a collection to work
            // with.
            LoadPrintTableTypeInfo();

            //餐厅模块自定义程序

            MealBaseInfoList = new ObservableCollection<ZalroDex.Entity.MealBaseInfo>();
            // All five restaurant collections are created before the query and before
            // InitRestaurantAccountOpt, which both depend on them existing.
            MealOrderInfoList = new ObservableCollection<ZalroDex.Entity.MealOrderInfo>();
            RecommendedProductInfoList = new ObservableCollection<ZalroDex.Entity.RecommendedProductInfo>();
            CustomerRequestList = new ObservableCollection<ZalroDex.Entity.memoInfo>();
            ShortMessageList = new ObservableCollection<ZalroDex.Entity.ShortMessage>();


            // Ordering-account data is loaded only when the meal-order option is on and the table
            // display mode is 1. Load errors are swallowed, so the lists may stay empty and get
            // filled with placeholders below.
            if (GlobalData.SysParainfo.StartBoLiMealOrder == "1" && ZalroDex.Service.BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.Sqlite).ToString())
            {
                // If one query throws, the ones after it are skipped. Lists filled by earlier
                // queries keep their rows.
                try
                {
                    ZalroDex.Service.DbService.QueryMealBaseInfo(GlobalData.SID, GlobalData.SPID, MealBaseInfoList);

                    ZalroDex.Service.DbService.QueryMealOrderInfo(GlobalData.SID, GlobalData.SPID, MealOrderInfoList);

                    ZalroDex.Service.DbService.QueryRecommendedProductInfo(GlobalData.SID, GlobalData.SPID, RecommendedProductInfoList);

                    ZalroDex.Service.DbService.QueryShortMessage(GlobalData.SID, GlobalData.SPID, ShortMessageList);
                }
                catch { }
            }

            // Any list still empty after the optional load gets a single placeholder record.
            InitRestaurantAccountOpt();

            // Sizes come from the window's size at load and are set once here. For example, a
            // 900×1200 window gives panels 680 high and grids 1000 wide. This assumes the window
            // is larger than the subtracted margins.
            PanelPrintProduct.Height = this.ActualHeight - 220;
            printProdGrid.Width = this.ActualWidth - 200;

            PanelPrintDish.Height = this.ActualHeight - 220;
            printDishGrid.Width = this.ActualWidth - 200;

            PanelPrintTableType.Height = this.ActualHeight - 220;
            printGridTableType.Width = this.ActualWidth - 200;


            //正式环境消息 屏幕分辨率自适应宽度
            txtFormalMessage.Height = this.ActualHeight - 635;

            // Each combo gets its own List copied from PrinterList at this moment, when
            // PrinterList is still empty. Later changes to PrinterList do not reach these combos
            // through this assignment.
            comboJZDPrinter.ItemsSource = PrinterList.ToList();
            comboCDDPrinter.ItemsSource = PrinterList.ToList();
            comboKTDPrinter.ItemsSource = PrinterList.ToList();


            // The product-type list is shared by the printer-category combo and the product-type
            // filter combo.
            ProductTypeList = ZalroDex.Service.DbService.QueryProductType(GlobalData.SPID);
            comboCbPrintType.ItemsSource = ProductTypeList;
            comboxProductType.ItemsSource = ProductTypeList;


            // The false argument is passed to QueryProducts as given, and the result becomes the
            // product grid's source.
            ProductList = ZalroDex.Service.DbService.QueryProducts(GlobalData.SPID, false);
            DataGridProduct.ItemsSource = ProductList;


            // Table types are queried by store id (SID), whereas products above use SPID.
            this.TableTypeList = ZalroDex.Service.DbService.QueryTableType(GlobalData.SID); //餐厅类型设置
            tableTypeGrid.ItemsSource = TableTypeList;

            // The two payment-way labels, in this order.
            WxPayWay = new List<string>();
            WxPayWay.Add("微信");
            WxPayWay.Add("支付宝");

            SelYingYeHour = new List<string>();

            int hour, remainder;
            // Builds 48 half-hour slots for business hours, from 00:00 to 23:30. For example, slot=3
            // gives DivRem 1 remainder 1, so "01:30"; slot=4 gives "02:00".
            for (int slot = 0; slot < 48; slot++)
            {
                hour = Math.DivRem(slot, 2, out remainder);
                if (remainder == 0)
                {
                    SelYingYeHour.Add(hour.ToString("00") + ":00");
                }
                else
                {
                    SelYingYeHour.Add(hour.ToString("00") + ":30");
                }
            }
            // The end-time type is fixed to "2" on every load, replacing whatever GetParaSet
            // loaded.
            info.PosEndTimeType = "2";

            // Start and end times both begin as the store's business time returned for this SID.
            info.SelYingYeHour = ZalroDex.Service.BaseService.GetStoreYingYeShiJian(GlobalData.SID);       
             
            info.PosStartTime = info.SelYingYeHour;
            info.PosEndTime = info.SelYingYeHour;

            //报表绑定checkbox事件 
            foreach (UIElement item in SelectRepHeaderPanel.Children)
            {
                if (item is UserPrnCheckBox)
                {
                    ((UserPrnCheckBox)item).Click += UserPrnCheckBox_Click;
                }
            }
            foreach (UIElement item in SelectRepCenterPanel.Children)
            {
                if (item is UserPrnCheckBox)
                {
                    ((UserPrnCheckBox)item).Click += UserPrnCheckBox_Click;
                }
            }
            foreach (UIElement item in SelectRepEndPanel.Children)
            {
                if (item is UserPrnCheckBox)
                {
                    ((UserPrnCheckBox)item).Click += UserPrnCheckBox_Click;
                }
            }

            // Report designer wiring: switching the bill template or width redraws, and the
            // buttons restore the default, preview and save.
            ComboJZDRepName.SelectionChanged += ComboJZDRepName_SelectionChanged;//结账单方案方案切换
            ComboJZDWidth.SelectionChanged += CanvasWidthChangeEvent;  //结账单宽度调整触发
            BtnRepDefault.Click += RecoverRepDefault; //恢复默认模板
            BtnRepPrnTest.Click += Print;  //报表预览 BtnRepPrint
            BtnRepSave.Click += BtnRepSet; //保存报表设置

            ComboCDDRepName.SelectionChanged += ComboCDDRepName_SelectionChanged;
            ComboCDDWidth.SelectionChanged += CanvasCDDWidthChangeEvent;

            ComboKTDRepName.SelectionChanged += ComboKTDRepName_SelectionChanged;

            ComboBQDRepName.SelectionChanged += ComboBQDRepName_SelectionChanged;

            // The pre-print QR code option is shown only in table mode 1 with the ShouQianBa
            // payment platform. Otherwise it keeps its XAML visibility.
            if (ZalroDex.Service.BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.Sqlite).ToString() && BaseService.PaymentPlatform == EnumPaymentPlatform.ShouQianBa)
            {
                txtPrePrintQRCode.Visibility = System.Windows.Visibility.Visible;
                comboxPrePrintQRCode.Visibility = System.Windows.Visibility.Visible;
            }

            // Both values are measured from the laid-out controls. In two-row mode, for example, a
            // 500-pixel panel becomes 435 and the categories area gains 130 pixels, while the
            // second category row is shown and the next-page button is hidden.
            showPanelHeight = ShowPanel.ActualHeight;    //显示区默认高度
            categoriesWidth = CategoriesScroller.ActualWidth;    //显示列默认宽度
            if (GlobalData.SysParainfo.PosMainShow2RowsType == "1") //显示类型设置2行
            {
                gridCategories2.Visibility = Visibility.Visible;
                showPanelHeight -= 65;
                panelTypeNext.Visibility = Visibility.Collapsed;
                categoriesWidth += 130;
            }

            // Product types are built first, then one Grid per type, then the types are shown.
            // Each step uses what the previous one produced.
            InitProductType();

            //生成所有menu对应Grid
            InitProductTypeControls();

            ShowProductType();

            // The worker gets only a DoWork handler here. Its work runs TestDisplayData off the UI
            // thread.
            worker = new BackgroundWorker();    //初始化后台线程
            worker.DoWork += worker_DoWork;
 
        }

        /// <summary>
        /// nav_Click（按钮事件）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nav_Click(object sender, RoutedEventArgs e)
        {
            // Only a click whose original source is a Button switches pages. Other sources leave
            // the current page as it is.
            Button currClick = e.OriginalSource as Button;
            if (currClick != null)
            {
                string currName = currClick.Name;

                // Every StackPanel found under the "CtrlsPanel" lookup is collapsed first, so only
                // one page stays visible afterwards.
                List<StackPanel> lCtrlsPanel = main.GetChildsByBlueName<StackPanel>("CtrlsPanel");
                foreach (var item in lCtrlsPanel)
                {
                    item.Visibility = Visibility.Collapsed;
                }
                // Page lookup relies on naming: a button named "CPrint" opens "CPrintPanel". Every
                // nav button needs a matching StackPanel, otherwise panel is null on the next
                // line.
                string stackpanelName = currClick.Name + "Panel";
                StackPanel panel = main.GetChildByName<StackPanel>(stackpanelName);
                panel.Visibility = Visibility.Visible;
                // The base page hides OK, sets report type 1 and lists the products of the first
                // type, or of an empty typeInfo when there are no types.
                if (stackpanelName == "BasePanel")
                {
                    BtnOK.Visibility = Visibility.Collapsed;
                    Tips = Constants.WelcomePrint;
                    CurrRepType = 1;

                    typeInfo firstType = null;

                    if (typeItems != null && typeItems.Count() > 0)
                    {
                        firstType = typeItems[0];
                    }
                    else
                    {
                        firstType = new typeInfo();
                    }
                    RefreshProductByType(firstType);

                    // On a machine whose main-machine flag is not "1", the shortcut buttons for
                    // adding print products are hidden. The message shows the master machine
                    // number that must be configured.
                    if (BaseService.GetMainMachine(GlobalData.SID) != "1")
                    {
                        BtnShortCutAdd.Visibility = Visibility.Collapsed;
                        BtnShortCutAddPrintProduct.Visibility = Visibility.Collapsed;
                        BtnShortCutAddALLPrintProduct.Visibility = Visibility.Collapsed;
                        txtCPrint.Text = "该电程序消息等外部程序无法推送，请联系门店老板将 设置-自用设备-注册-门店自用信息-设置主机号中。主机号设置为此值:" + BaseService.GetMasterMachNo(GlobalData.SID) + "，退出后重新登录此程序";
                    }

                }
                else
                {
                    // Report type 2 is set only for the custom print page. Other pages keep
                    // whatever CurrRepType was set last.
                    if (stackpanelName == "CPrnUserDefPanel")
                    {
                        CurrRepType = 2;
                    }
                    BtnOK.Visibility = Visibility.Visible;
                    Tips = Constants.WelcomeParaSet;
                    BtnUpLoadCPrint.Visibility = Visibility.Collapsed;
                }
                // Page-specific preparation: the printer list is loaded only for the kitchen-print
                // page, the customer display is prepared only for the second-screen page, and the
                // version page asks the server for a new version.
                if (stackpanelName == "CPrintPanel") //初始化当前机器上打印机清单
                {
                    LoadPrinterList();
                }
                else if (stackpanelName == "OtherScreenPanel") 
                {
                    InitDisplayData(null);
                }
                else if (stackpanelName == "UpdateVersionPanel")
                {
                    LoadVersionInfo();
                }
            }

        }


        /// <summary>
        /// CBtnSend_Click 推送信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CBtnSend_Click(object sender, RoutedEventArgs e)
        {
            // The success box appears only when SendMsg returns 0. Any other value closes the wait
            // cursor without a message.
            int OEMid = info.FDID;
            int XXfdID = info.ZDID;
            int retFlag = -1;
            // SendMsg runs on the UI thread, so the wait cursor covers the whole call before it is
            // reset to the arrow.
            this.Cursor = Cursors.Wait;
            retFlag = SendMsg();
            this.Cursor = Cursors.Arrow;
            if (retFlag == 0)
            {
                CMessageBox.Show(Constants.SaveSuccess);
            }

        }

        // 推送信息的接收方不在本源码中，按未发送返回
        private int SendMsg()
        {
            return -1;
        }

        #endregion

    }
}
