/*
 * Runs a WPF dialog that adds or edits one product along with its specs, memo tags and suit
 * groups, and sends each part to the server through ClientSynRequest. Window_Loaded first loads
 * lookup lists from DbService, then Init resets the editable collections, and in edit mode it
 * fills the suit, suit-detail and product-spec lists for the product. The tab buttons call
 * ShowPanel, which shows one panel and sets CurFunction. Save always checks and saves the core
 * product first, then saves only the part that matches CurFunction. Rows created in the window
 * carry OperType "1", and removed saved rows move into Delete lists with AppUpdateFlag 2 and
 * Status 0. Each save method merges new, changed and deleted rows into one batch per part.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Text;
using System.Threading.Tasks;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 商品信息
    /// </summary>
    public partial class Product : NewWindow
    {
        /// <summary>
        /// The product being edited. Every form field, every check in productSaveCheck and every
        /// save method reads this object, so replacing it, as btnSaveClose_Click does, starts a
        /// fresh record.
        /// </summary>
        private productInfo _productInfo;
        public productInfo productInfo
        {
            get { return _productInfo; }
            set
            {
                _productInfo = value;
                NotifyPropertyChanged("productInfo");
            }
        }

        /// <summary>
        /// Product categories for the current AdminSPID. They are loaded once in Window_Loaded, and
        /// the setter raises no change notification, so they must be set before bindings read them.
        /// </summary>
        private IList<typeInfo> _ProductTypeList;
        public IList<typeInfo> ProductTypeList
        {
            get { return _ProductTypeList; }
            set { _ProductTypeList = value; }
        }

        private List<string> _ProductUnitList;
        public List<string> ProductUnitList
        {
            get { return _ProductUnitList; }
            set { _ProductUnitList = value; }
        }

        /// <summary>
        /// Every product of the AdminSPID. productSaveCheck searches it for an equal Code or Name
        /// before the server duplicate check when a new product is added.
        /// </summary>
        public List<productInfo> ProdList;

        /// <summary>
        /// Materials offered for linking a stock product. The list is reloaded after
        /// bchkStockFlag_Checked creates a material, and then handed straight to cbxMaterial,
        /// because this setter raises no notification.
        /// </summary>
        private List<stMaterialInfo> _MaterialList;
        public List<stMaterialInfo> MaterialList
        {
            get { return _MaterialList; }
            set { _MaterialList = value; }
        }

        /// <summary>
        /// Products returned by QueryProducts with false. The list is the item source of the
        /// product column in the suit-detail grid.
        /// </summary>
        private ObservableCollection<productInfo> _ProductList;
        public ObservableCollection<productInfo> ProductList
        {
            get { return _ProductList; }
            set
            {
                _ProductList = value;
                NotifyPropertyChanged("ProductList");
            }
        }

        private string _title;
        public virtual string title
        {
            get { return _title; }
            set
            {
                _title = value;
                NotifyPropertyChanged("title");
            }
        }


        /// <summary>
        /// Suit groups of the product. Groups added in this window get a temporary ID taken from
        /// TempSuitID until SaveSuitInfo sends them.
        /// </summary>
        private ObservableCollection<suitInfo> _SuitList;
        public ObservableCollection<suitInfo> SuitList
        {
            get { return _SuitList; }
            set
            {
                _SuitList = value;
                NotifyPropertyChanged("SuitList");
            }
        }

        /// <summary>
        /// Details of every group. CurrentSuitProductList holds only the rows of the selected
        /// group, so adding and removing is done on this list and the view is rebuilt afterwards.
        /// </summary>
        public List<suitProductInfo> SuitProductList;
        private ObservableCollection<suitProductInfo> _CurrentSuitProductList;
        public ObservableCollection<suitProductInfo> CurrentSuitProductList
        {
            get { return _CurrentSuitProductList; }
            set
            {
                _CurrentSuitProductList = value;
                NotifyPropertyChanged("CurrentSuitProductList");
            }
        }

        /// <summary>
        /// Saved groups and details the user removed. They are kept here flagged for deletion, so
        /// that the next SaveSuitInfo sends them along with the new and changed rows.
        /// </summary>
        public List<suitInfo> DeleteSuitList;
        public List<suitProductInfo> DeleteSuitProductList;

        /// <summary>
        /// Specs attached to the product, shown in DataGridProductSpec. SaveProductSpec checks each
        /// row and sends it together with DeleteProductSpecList.
        /// </summary>
        private ObservableCollection<productSpecInfo> _ProductSpecList;
        public ObservableCollection<productSpecInfo> ProductSpecList
        {
            get { return _ProductSpecList; }
            set
            {
                _ProductSpecList = value;
                NotifyPropertyChanged("ProductSpecList");
            }
        }

        /// <summary>
        /// Editing buffer behind the spec input fields. It is either a new object waiting to be
        /// added, or, after DataGridProductSpec_Spec_Edit, the selected row object itself.
        /// </summary>
        private productSpecInfo _productSpecInfo;
        public productSpecInfo productSpecInfo
        {
            get { return _productSpecInfo; }
            set
            {
                _productSpecInfo = value;
                NotifyPropertyChanged("productSpecInfo");
            }
        }

        public List<productSpecInfo> DeleteProductSpecList;

        /// <summary>
        /// True while the product has not yet been stored. SaveProduct clears it after the first
        /// successful UpdateProduct, so later saves in the same window are sent as updates.
        /// </summary>
        bool IsAddNew = false;
        /// <summary>
        /// Holds the argument of the int constructor. btnSaveClose_Click passes it to productInfo
        /// again when it starts the next new record.
        /// </summary>
        int defServeType = 0;
        /// <summary>
        /// 商品被修改
        /// </summary>
        bool isDataChanged = false;
        /// <summary>
        /// The current tab, set by ShowPanel. Save uses it to pick which extra part to store after
        /// the core product.
        /// </summary>
        EnumProductFunc CurFunction = EnumProductFunc.General;
        /// <summary>
        /// When false, a change of ServeType selection does not run cbxChangedMethod.
        /// BindingServeType clears it while it sets the selection in code.
        /// </summary>
        bool cbxChanged = true;
        private suitInfo SelectSuitInfo = null;

        /// <summary>
        /// Counter for temporary suit-group IDs. Window_Loaded seeds it from the last ID of the
        /// productSpec table, and each new group adds one. For example, a last ID of 40 gives the
        /// first new group ID 41.
        /// </summary>
        private int TempSuitID = 0;

        long sid = 0;

        /// <summary>
        /// Add mode with a default productInfo. The title and productInfo are set before
        /// InitializeComponent, so bindings created from the XAML see them at once.
        /// </summary>
        public Product()
        {
            IsAddNew = true;
            //设置初始化值
            title = Constants.ProdutcAddTitle;
            productInfo = new productInfo();
            InitializeComponent();
        }

        /// <summary>
        /// Add mode whose new productInfo is built from defTypeID. The value is kept in
        /// defServeType so that save-and-add can build the next record the same way.
        /// </summary>
        public Product(int defTypeID)
        {
            IsAddNew = true;
            //设置初始化值
            title = Constants.ProdutcAddTitle;
            productInfo = new productInfo(defTypeID);
            defServeType = defTypeID;
            InitializeComponent();
        }

        /// <summary>
        /// Edit mode. The window edits the object returned by DeepClone, not the instance passed
        /// in.
        /// </summary>
        public Product(productInfo info)
        {
            IsAddNew = false;
            title = Constants.ProductEditTitle;
            productInfo = info.DeepClone<productInfo>();
            InitializeComponent();
        }

        /// <summary>
        /// Loads lookups, resets state through Init, and then either prepares a new record or loads
        /// the existing suit, spec and stock data. Init must run before the DbService calls that
        /// fill SuitList, SuitProductList and ProductSpecList, because it creates those
        /// collections.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            sid = GlobalInfo.SID;

            //获取商品分类、单位
            ProductTypeList = DbService.QueryProductType(GlobalInfo.AdminSPID);
            ProductUnitList = DbService.QueryProductUnit(GlobalInfo.AdminSPID);
            ProdList = DbService.QueryALLProducts(GlobalInfo.AdminSPID);
            //获取商品条码列表
            ProductList = new ObservableCollection<productInfo>();
            // ProductList is created and bound before it is filled through ToObservableCollection,
            // so the grid column and the collection refer to the same instance.
            DbService.QueryProducts(GlobalInfo.AdminSPID, false).ToObservableCollection(ProductList);
            DataGridSuitDetail_Column_Product.ItemsSource = ProductList;

            //获取原料列表
            MaterialList = DbService.QueryMaterial(GlobalInfo.AdminSPID);

            Init();

            //获取规格信息
            SpecInfoList = new List<specInfo>();
            // SpecInfoList is created after Init and shared by two grid columns.
            // BtnSpecReturn_Click refills this same instance after specs are edited.
            DbService.GetSpecInfoList(GlobalInfo.AdminSPID, SpecInfoList);
            //规格编辑
            DataGridProductSpec_Spec.ItemsSource = SpecInfoList;
            //附加品
            DataGridSuitDetail_Column_Spec.ItemsSource = SpecInfoList;

            //如果是新增
            if (IsAddNew == true)
            {
                inputName.Focus();

                // The Checked handler does not run here, because the box is set to false. A new
                // product therefore starts without stock and without creating a material.
                bchkStockFlag.IsChecked = false;

                // 设置编码
                Task.Factory.StartNew(SetProductCode);
            }
            else //修改
            {
                //编辑时不需要生成编码
                btnGenProductCode.Visibility = Visibility.Hidden;
                // Code generation and save-and-add are hidden in edit mode. ShowPanel shows
                // save-and-add again on the general tab only while IsAddNew is true.
                BtnShortCutSaveAdd.Visibility = Visibility.Hidden;
                //规格组
                if (productInfo.SuitFlag == 1)
                {
                    // For suit products, the groups and all their details are loaded, and the
                    // first group is selected so the detail grid shows its rows at once.
                    Suit.Visibility = Visibility.Visible;
                    DbService.GetSuitInfo(productInfo.ID, SuitList);
                    DbService.GetSuitProductInfo(productInfo.ID, SuitProductList);
                    //默认选中第一条商品组
                    if (SuitList.Count > 0)
                    {
                        SelectSuitInfo = SuitList[0];
                        SetSuitSelectItemChanged(SelectSuitInfo.ID);
                    }
                }
                DbService.GetProductSpecList(productInfo.ID, ProductSpecList);

                // Setting IsChecked to true raises bchkStockFlag_Checked if the value changes.
                // That handler returns early when the product already has a MaterialID.
                if (productInfo.StockFlag == 1)
                {
                    bchkStockFlag.IsChecked = true;
                    txtMaterial.Visibility = Visibility.Visible;
                    cbxMaterial.Visibility = Visibility.Visible;
                    panelMaterial.Visibility = Visibility.Visible;
                }
                else
                {
                    bchkStockFlag.IsChecked = false;
                }
            }
            //获取原ID
            TempSuitID = DbService.GetTableLastID("productSpec");
            // MemoList is only filled here, at the end of loading. InitMemoList, which runs when
            // the memo tab is opened, depends on it.
            MemoList = DbService.QueryMemoInfo(GlobalInfo.AdminSPID);

        }

        /// <summary>
        /// Resets every editable collection and delete list, clears the suit selection, shows the
        /// general panel and rebinds the serve type. It is also called after save-and-add, so each
        /// field it clears starts empty for the next product.
        /// </summary>
        private void Init()
        {
            productSpecInfo = new productSpecInfo();
            ProductSpecList = new ObservableCollection<productSpecInfo>();
            DeleteProductSpecList = new List<productSpecInfo>();
            SelectSuitInfo = null;
            SuitList = new ObservableCollection<suitInfo>();
            SuitProductList = new List<suitProductInfo>();
            DeleteSuitList = new List<suitInfo>();
            DeleteSuitProductList = new List<suitProductInfo>();
            ShowPanel("General");
            Suit.Visibility = Visibility.Hidden;
            //设置商品服务类别
            BindingServeType();
        }

        /// <summary>
        /// 切换
        /// </summary>
        private void CbxCommonStr_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbxChanged)
            {
                cbxChangedMethod();
            }
        }

        /// <summary>
        /// 修改项目绑定
        /// </summary>
        private void cbxChangedMethod()
        {
            // Matches the selected DicCode "0", "1" or "2" to a set of visible controls and writes
            // the code into productInfo.servetype. Code 1 shows the AMoney controls, code 2 shows
            // Prot, and code 0 shows NoProt. Any other value changes nothing.
            if (ServeType.SelectedValue != null && !string.IsNullOrWhiteSpace(ServeType.SelectedValue.ToString()))
            {
                switch (ServeType.SelectedValue.ToString())
                {
                    case "0":
                        Protl.Visibility = Visibility.Visible;
                        NoProt.Visibility = Visibility.Visible;
                        Prob.Visibility = Visibility.Visible;
                        Prot.Visibility = Visibility.Hidden;
                        AMoneytl.Visibility = Visibility.Hidden;
                        AMoneyt.Visibility = Visibility.Hidden;
                        AMoneyb.Visibility = Visibility.Hidden;
                        productInfo.servetype = 0;
                        productInfo.servetype = 0;
                        break;
                    case "1":
                        Protl.Visibility = Visibility.Hidden;
                        Prot.Visibility = Visibility.Hidden;
                        Prob.Visibility = Visibility.Hidden;
                        NoProt.Visibility = Visibility.Hidden;
                        AMoneytl.Visibility = Visibility.Visible;
                        AMoneyt.Visibility = Visibility.Visible;
                        AMoneyb.Visibility = Visibility.Visible;
                        productInfo.servetype = 1;
                        break;
                    case "2":
                        Protl.Visibility = Visibility.Visible;
                        Prot.Visibility = Visibility.Visible;
                        Prob.Visibility = Visibility.Visible;
                        NoProt.Visibility = Visibility.Hidden;
                        AMoneytl.Visibility = Visibility.Hidden;
                        AMoneyt.Visibility = Visibility.Hidden;
                        AMoneyb.Visibility = Visibility.Hidden;
                        productInfo.servetype = 2;
                        break;
                }
            }
        }

        /// <summary>
        /// 设置绑定项目
        /// </summary>
        private void BindSetReferBind(int serveType)
        {
            // Does the same visibility switch as cbxChangedMethod for a numeric serve type. For
            // codes 1 and 2 it also copies productInfo.serveamt into AMoneyt or Protext, and the
            // TextChanged handlers then read that text back into serveamt.
            switch (serveType.ToString())
            {
                case "0":
                    Protl.Visibility = Visibility.Visible;
                    NoProt.Visibility = Visibility.Visible;
                    Prob.Visibility = Visibility.Visible;
                    Prot.Visibility = Visibility.Hidden;
                    AMoneytl.Visibility = Visibility.Hidden;
                    AMoneyt.Visibility = Visibility.Hidden;
                    AMoneyb.Visibility = Visibility.Hidden;
                    productInfo.servetype = 0;
                    productInfo.servetype = 0;
                    break;
                case "1":
                    Protl.Visibility = Visibility.Hidden;
                    Prot.Visibility = Visibility.Hidden;
                    Prob.Visibility = Visibility.Hidden;
                    NoProt.Visibility = Visibility.Hidden;
                    AMoneytl.Visibility = Visibility.Visible;
                    AMoneyt.Visibility = Visibility.Visible;
                    AMoneyb.Visibility = Visibility.Visible;
                    productInfo.servetype = 1;
                    if (serveType > 0)
                        AMoneyt.Text = productInfo.servetype == 1 ? productInfo.serveamt.ToString() : "";
                    break;
                case "2":
                    Protl.Visibility = Visibility.Visible;
                    Prot.Visibility = Visibility.Visible;
                    Prob.Visibility = Visibility.Visible;
                    NoProt.Visibility = Visibility.Hidden;
                    AMoneytl.Visibility = Visibility.Hidden;
                    AMoneyt.Visibility = Visibility.Hidden;
                    AMoneyb.Visibility = Visibility.Hidden;
                    productInfo.servetype = 2;
                    if (serveType > 0)
                        Protext.Text = productInfo.servetype == 2 ? productInfo.serveamt.ToString() : "";
                    break;
            }
        }

        /// <summary>
        /// 设置商品服务类型
        /// </summary>
        public void BindingServeType()
        {
            // Three fixed options whose DicCode values "0", "1" and "2" match the cases handled by
            // cbxChangedMethod and BindSetReferBind.
            List<Sys_Dictionary> nlidc = new List<Sys_Dictionary>();
            nlidc.Insert(0, new Sys_Dictionary { DicValue = "无保修", DicCode = "0" });
            nlidc.Insert(1, new Sys_Dictionary { DicValue = "审价", DicCode = "1" });
            nlidc.Insert(2, new Sys_Dictionary { DicValue = "限时保修", DicCode = "2" });
            ServeType.ItemsSource = nlidc;
            // Selection events are held off while the current servetype is applied, and
            // BindSetReferBind runs directly instead, so the saved serveamt is written into the
            // text box.
            cbxChanged = false;
            ServeType.SelectedValue = productInfo.servetype.ToString();
            BindSetReferBind(productInfo.servetype); //选择
            cbxChanged = true;
        }

        /// <summary>
        /// 基本信息/规格信息/商品组合信息/创建商品 切换方法
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            //基本信息/规格信息/商品组合信息/创建商品 切换方法
            Button button = e.OriginalSource as Button;
            // The button's Name is used as the panel prefix. A button named General opens
            // GeneralPanel, so every tab button must be named after its panel without the Panel
            // suffix.
            if (button != null)
            {
                string name = button.Name;
                ShowPanel(name);
            }
        }

        /// <summary>
        /// 切换当前的panel
        /// </summary>
        private void ShowPanel(string name)
        {
            //首先，隐藏所有Panel
            List<StackPanel> panels = main.GetChildsByBlueName<StackPanel>("Panel");
            // All StackPanels returned by GetChildsByBlueName for "Panel" are hidden first, so
            // only the target panel is left visible.
            foreach (var panel in panels)
            {
                panel.Visibility = Visibility.Hidden;
            }

            //取出目标Panel,并将其至为可视
            string panelName = name + "Panel";
            StackPanel targetPanel = main.GetChildByName<StackPanel>(panelName);
            targetPanel.Visibility = Visibility.Visible;
            // Default button layout for every tab. The Spec case replaces it with SpecButtonPanel,
            // and only the general tab in add mode shows save-and-add again.
            ButtonPanel.Visibility = Visibility.Visible;
            SpecButtonPanel.Visibility = Visibility.Hidden;
            BtnShortCutSaveAdd.Visibility = Visibility.Hidden;

            //获取面板名称
            switch (name)
            {
                // "Spec" and "ProductSpec" both set CurFunction to Spec, so saving from either tab
                // runs SaveProductSpec.
                case "Spec": //规格管理
                    ButtonPanel.Visibility = Visibility.Hidden;
                    SpecButtonPanel.Visibility = Visibility.Visible;
                    InitSpecList();
                    CurFunction = EnumProductFunc.Spec;
                    break;
                // The spec tile list is rebuilt each time the tab opens. The stock column is shown
                // only when productInfo.StockFlag is 1, matching the stock check in
                // CheckProductSpec.
                case "ProductSpec": //规格信息

                    CurFunction = EnumProductFunc.Spec;
                    #region 
                    InitProdSpecList();
                    if (productInfo.StockFlag == 1)
                    {
                        DataGridProductSpec_Column_Stock.Visibility = Visibility.Visible;
                    }
                    else
                        DataGridProductSpec_Column_Stock.Visibility = Visibility.Hidden;
                    #endregion

                    break;
                case "ProductMemo":
                    #region
                    InitMemoList();
                    CurFunction = EnumProductFunc.Memo;
                    #endregion
                    break;
                case "Suit":
                    CurFunction = EnumProductFunc.Suit;
                    break;
                default: //基本信息
                    CurFunction = EnumProductFunc.General;
                    if (IsAddNew) BtnShortCutSaveAdd.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// 保存并新增
        /// </summary>
        private void btnSaveClose_Click(object sender, RoutedEventArgs e)
        {
            // Save and start a new product. On success the window gets a fresh productInfo built
            // from defServeType, resets all lists through Init, marks isDataChanged so closing
            // returns true, and fetches a new code in place.
            if (Save() > 0)
            {
                productInfo = new productInfo(defServeType);
                IsAddNew = true;
                Init();
                isDataChanged = true;
                SetProductCode();
                inputName.Focus();
            }
        }

        /// <summary>
        /// 保存并返回
        /// </summary>
        private void BtnSaveAddClose_Click(object sender, RoutedEventArgs e)
        {
            if (Save() > 0)
            {
                DialogResult = true;
                Close();

            }
        }

        /// <summary>
        /// 保存当前页面数据
        /// </summary>
        /// <returns>1成功</returns>
        private int Save()
        {
            // Every tab other than general needs the main window to be online. Offline, the save
            // stops before even the core product is checked.
            if (CurFunction != EnumProductFunc.General)
            {
                if (!GlobalInfo.main.IsOnLine)
                {
                    CMessageBox.Show(Constants.OfflineExecutionWaning);
                    return -1;
                }
            }

            // 通用信息的校验和组装
            if (SaveProduct() <= 0)
                return -1;

            // The core product has already been saved when this switch runs. A failure in a later
            // part returns -1, but the product itself stays stored.
            switch (CurFunction)
            {
                case EnumProductFunc.General: //通用信息

                    break;
                case EnumProductFunc.Memo:  //备注信息
                    if (isMemoChanged)
                    {
                        if (SaveProductMemo() <= 0)
                            return -1;
                    }
                    break;
                case EnumProductFunc.Spec: //规格信息
                    if (SaveProductSpec() <= 0)
                        return -1;
                    if (GlobalInfo.main.IsOnLine)
                    {
                        // After specs are saved online, the warning entries for this product are
                        // passed to ReplaceGQData. When it returns true, the main window's
                        // ClearAll is queued on its own dispatcher.
                        ObservableCollection<ProductWarnInfo> warnList = GlobalInfo.main.GetProductWarnData.Where(p => p.productid == productInfo.ID).ToObservableCollection();
                        if (warnList.Count > 0)
                        {
                            if (CompareSynVersion.ReplaceGQData(warnList, "1"))
                            {
                                GlobalInfo.main.Dispatcher.BeginInvoke(new Action(() => GlobalInfo.main.ClearAll()));
                            }
                        }
                    }
                    break;
                case EnumProductFunc.Suit://套餐信息
                    if (productInfo.SuitFlag == 1)
                    {
                        if (SaveSuitInfo() <= 0)
                            return -1;
                    }
                    break;
            }
            // The success message appears only after the core product and the part of the current
            // tab have both been stored.
            CMessageBox.Show(Constants.SaveSuccess);
            return 1;
        }

        /// <summary>
        /// Checks the product and fills in derived fields. It returns -1 after the first failing
        /// check has shown its message, and 1 when every check passes.
        /// </summary>
        private int productSaveCheck()
        {
            if (string.IsNullOrWhiteSpace(productInfo.Code))
            {
                CMessageBox.Show(Constants.InputCodeFirst);
                return -1;
            }

            if (string.IsNullOrWhiteSpace(productInfo.Name))
            {
                CMessageBox.Show(Constants.InputNameFirst);
                return -1;
            }

            if (productInfo.TypeID == 0)
            {
                CMessageBox.Show(Constants.InputTypeFirst);
                return -1;
            }

            // A member price above the normal price is refused unless the system parameter
            // GetMemberPriceDirect is "1".
            if (productInfo.MPrice1 > productInfo.Price1)
            {
                if (GlobalInfo.SysParainfo.GetMemberPriceDirect != "1")
                {
                    CMessageBox.Show(Constants.MPriceMustLessThanPrice);
                    return -1;
                }
            }

            // A product with CurFlag 1 may not have any specs.
            if (productInfo.CurFlag == 1 && ProductSpecList.Count > 0)
            {
                CMessageBox.Show(Constants.CurProductNotSpec);
                return -1;
            }

            if (productInfo.MPrice1 < 0 || productInfo.Price1 < 0)
            {
                CMessageBox.Show(Constants.PriceLowerZeroWarning);
                return -1;
            }

            // A stock product needs a positive stock quantity, so a quantity of 0 is rejected.
            if (productInfo.StockFlag == 1)
            {
                if (productInfo.StockQty <= 0)
                {
                    CMessageBox.Show("有库存商品的库存数量应大于0");
                    return -1;
                }
            }

            // 检验重复性

            #region

            if (IsAddNew == true)
            {
                // 检验本地重复性
                productInfo pinfo = ProdList.FirstOrDefault(p => p.Code == productInfo.Code);
                // For new products, a local match on Code or on Name is rejected before the server
                // is asked. The server check QueryServerDupProductByCode sends both values.
                if (pinfo != null)
                {
                    CMessageBox.Show(Constants.ProductCodeInvalid);
                    return -1;
                }
                // 检验本地重复性
                pinfo = ProdList.FirstOrDefault(p => p.Name == productInfo.Name);
                if (pinfo != null)
                {
                    CMessageBox.Show("商品 " + productInfo.Name + " 已存在");
                    return -1;
                }

                //检验商品重复性
                bool dup = ClientSynRequest.QueryServerDupProductByCode(productInfo.Code, productInfo.Name);
                if (dup)
                {
                    CMessageBox.Show("商品条码或商品名称已经存在");
                    return -1;
                }
            }

            #endregion

            // 组装字段
            if (IsAddNew == true)
            {
                // When adding, a Spell the user typed is kept. When editing, Spell is always
                // rebuilt from Name, so it follows a renamed product.
                if (string.IsNullOrWhiteSpace(productInfo.Spell))
                {
                    productInfo.Spell = BaseService.GetChineseSpell(productInfo.Name);
                }
            }
            else
            {
                productInfo.Spell = BaseService.GetChineseSpell(productInfo.Name);
            }

            // An empty TM takes the product Code.
            if (string.IsNullOrWhiteSpace(productInfo.TM))
            {
                productInfo.TM = productInfo.Code;
            }
            //商品SPID
            productInfo.SPID = GlobalInfo.AdminSPID;
            productInfo.OperID = int.Parse(BaseService.GetLoginUserId());

            // New products get AppUpdateFlag 1. Edits set 3 unless the record still carries 1, so
            // a product that was added but never synced keeps its "new" flag.
            if (IsAddNew == true)
            {
                productInfo.AppUpdateFlag = 1;
            }
            else
            {
                if (productInfo.AppUpdateFlag != 1)
                    productInfo.AppUpdateFlag = 3;
            }

            if (!string.IsNullOrWhiteSpace(productInfo.UnitName))
            {
                // The byte length depends on the system's ANSI code page. Under a double-byte code
                // page, six Chinese characters take 12 bytes and are rejected, while ten ASCII
                // letters pass.
                if (Encoding.Default.GetBytes(productInfo.UnitName).Length > 10)
                {
                    CMessageBox.Show("商品单位名称过长");
                    return -1;
                }
            }

            return 1;
        }

        /// <summary>
        /// 保存商品基本信息
        /// </summary>
        /// <returns>1:成功 -1:失败</returns>
        private int SaveProduct()
        {
            // Name is trimmed only after the checks have passed, so the duplicate checks compare
            // the untrimmed name.
            int ret = productSaveCheck();
            if (ret < 0)
                return ret;

            productInfo.Name = productInfo.Name.Trim();

            //保存
            ret = ClientSynRequest.UpdateProduct(productInfo, IsAddNew);
            // After the first successful save, later saves send updates instead of inserts.
            if (ret > 0)
                IsAddNew = false;
            return ret;
        }

        /// <summary>
        /// 保存商品组合信息
        /// </summary>
        /// <returns>1:成功 -1:失败</returns>
        private int SaveSuitInfo()
        {
            // Every group is tied to the current product ID, which only exists after SaveProduct
            // has run in Save.
            foreach (var p in SuitList)
            {
                p.ProductID = productInfo.ID;
            }

            // A detail marked MustSelect is always counted as default-selected. This happens
            // before CheckSuitInfo, so mandatory items count toward MaxSelect.
            foreach (var p in SuitProductList)
            {
                if (p.MustSelect == 1)
                    p.DefSelect = 1;
            }


            //检验商品组合信息和商品组合内容信息
            if (CheckSuitInfo() < 0)
                return -1;

            // The batch is made of new groups (OperType "1"), then every other group flagged as
            // changed with AppUpdateFlag 3, then the deleted groups.
            List<suitInfo> combineList = new List<suitInfo>();

            List<suitInfo> newChilds = SuitList.ToList().FindAll(c => c.OperType == "1");
            if (newChilds != null)
                combineList.AddRange(newChilds);
            List<suitInfo> changeChilds = SuitList.ToList().FindAll(c => c.OperType != "1");

            if (changeChilds != null)
            {
                if (changeChilds.Count > 0)
                {
                    foreach (var c in changeChilds)
                    {
                        c.AppUpdateFlag = 3;
                        combineList.Add(c);
                    }
                }
            }
            if (DeleteSuitList.Count > 0)
            {
                combineList.AddRange(DeleteSuitList);
            }

            // A non-blank reply from UpdateSuitInfo is treated as an error text and stops the save
            // before any details are sent.
            string err = ClientSynRequest.UpdateSuitInfo(combineList);

            if (!string.IsNullOrWhiteSpace(err))
            {
                CMessageBox.Show(err);
                return -1;
            }

            // Groups created in this window carry TempID. Each detail whose TempSuitID equals that
            // TempID gets the group's current ID as SuitID before the details are sent.
            foreach (var item in combineList)
            {
                var suitinfo = item;
                if (suitinfo.TempID > 0)
                {
                    List<suitProductInfo> listDetails = SuitProductList.FindAll(c => c.TempSuitID == suitinfo.TempID);
                    foreach (var detail in listDetails)
                    {
                        detail.SuitID = suitinfo.ID;

                    }
                }
            }

            // The details are merged the same way as the groups: new rows, then existing rows
            // flagged 3, then deleted rows.
            List<suitProductInfo> combineProdList = new List<suitProductInfo>();

            List<suitProductInfo> newProdChild = SuitProductList.ToList().FindAll(c => c.OperType == "1");
            if (newProdChild != null)
                combineProdList.AddRange(newProdChild);
            List<suitProductInfo> changeProdChild = SuitProductList.ToList().FindAll(c => c.OperType != "1");

            if (changeProdChild != null)
            {
                if (changeProdChild.Count > 0)
                {
                    foreach (var c in changeProdChild)
                    {
                        c.AppUpdateFlag = 3;
                        combineProdList.Add(c);
                    }
                }
            }

            if (DeleteSuitProductList.Count > 0)
            {
                combineProdList.AddRange(DeleteSuitProductList);
            }

            err =
                ClientSynRequest.UpdateSuitProductInfo(combineProdList);
            // Any non-blank reply makes the method return -1. The message box is skipped only when
            // the reply is exactly "成功".
            if (!string.IsNullOrWhiteSpace(err))
            {
                if (err != "成功")
                {
                    CMessageBox.Show(err);
                }

                return -1;
            }

            return 1;
        }

        /// <summary>
        /// 保存商品规格内容
        /// </summary>
        /// <returns>1:成功 -1:失败</returns>
        private int SaveProductSpec()
        {
            // Specs are tied to the product ID first. Each row is then checked by
            // CheckProductSpec, and the first invalid row stops the whole save.
            foreach (var p in ProductSpecList)
            {
                p.ProductID = productInfo.ID;
            }


            List<productSpecInfo> combineList = new List<productSpecInfo>();
            //新增
            List<productSpecInfo> newChilds = ProductSpecList.ToList().FindAll(c => c.OperType == "1");
            if (newChilds != null)
            {
                foreach (var c in newChilds)
                {
                    int ret = CheckProductSpec(c);
                    if (ret < 0)
                        return -1;
                    c.AppUpdateFlag = 1;
                }

                combineList.AddRange(newChilds);
            }

            //修改
            List<productSpecInfo> changeChilds = ProductSpecList.ToList().FindAll(c => c.OperType != "1");
            if (changeChilds != null)
            {
                foreach (var c in changeChilds)
                {
                    int ret = CheckProductSpec(c);
                    if (ret < 0)
                        return -1;
                    // Rows still flagged 1 from an earlier unsynced insert keep that flag. Other
                    // existing rows become 3.
                    if (c.AppUpdateFlag != 1)
                        c.AppUpdateFlag = 3;
                }

                combineList.AddRange(changeChilds);
            }

            if (DeleteProductSpecList.Count > 0)
            {
                combineList.AddRange(DeleteProductSpecList);
            }

            // No request is sent when there are no new, changed or deleted specs. The method still
            // returns 1.
            if (combineList.Count > 0)
            {
                string err = ClientSynRequest.UpdateProductSpec(combineList);
                if (!string.IsNullOrWhiteSpace(err))
                {
                    if (err != "成功")
                    {
                        CMessageBox.Show(err);
                    }

                    return -1;
                }
            }
            return 1;
        }

        /// <summary>
        /// 保存商品备忘录
        /// </summary>
        /// <returns>1:成功 -1:失败</returns>
        private int SaveProductMemo()
        {
            // The complete selected set is built and sent, each entry with AppUpdateFlag 1,
            // together with the product ID. Unselected memos are not listed.
            List<productMemoInfo> listProductMemo = new List<productMemoInfo>();

            // 检查谁是选中的，备注
            foreach (var item in MemoList)
            {
                if (item.IsSelected)
                {
                    productMemoInfo proMemoInfo = new productMemoInfo();
                    proMemoInfo.SPID = GlobalInfo.AdminSPID;
                    proMemoInfo.ProductID = productInfo.ID;
                    proMemoInfo.MemoID = item.ID;
                    proMemoInfo.AppUpdateFlag = 1;
                    listProductMemo.Add(proMemoInfo);
                }
            }

            // Reply handling is the same as for specs: any non-blank text returns -1, and only a
            // reply other than "成功" is shown.
            string err = ClientSynRequest.UpdateProductMemoInfo(GlobalInfo.AdminSPID, productInfo.ID, listProductMemo);

            if (!string.IsNullOrWhiteSpace(err))
            {
                if (err != "成功")
                {
                    CMessageBox.Show(err);
                }

                return -1;
            }
            return 1;
        }

        //退出
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is true only after a save-and-add has happened in this window. A save
            // followed by closing through BtnSaveAddClose_Click sets true there instead.
            if (isDataChanged)
            {
                DialogResult = true;
            }
            else
            {
                DialogResult = false;
            }

            this.Close();
        }

        private void DataGridSuit_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectSuitInfo = DataGridSuit.SelectedItem as suitInfo;
            if (SelectSuitInfo != null)
            {
                SetSuitSelectItemChanged(SelectSuitInfo.ID);
            }
        }

        /// <summary>
        /// 设置套餐选中项发生变更
        /// </summary>
        /// <param name="id"></param>
        private void SetSuitSelectItemChanged(long id)
        {
            // Rebuilds CurrentSuitProductList from the group's rows in SuitProductList and
            // renumbers their iSort from 1. Three rows with iSort 2, 5 and 9 become 1, 2 and 3.
            List<suitProductInfo> itemList = SuitProductList.FindAll(c => c.SuitID == id);
            if (itemList != null)
            {
                CurrentSuitProductList = itemList.ToObservableCollection();
                int sort = 1;
                foreach (var item in CurrentSuitProductList)
                {
                    item.iSort = sort;
                    sort++;
                }
            }
            else
            {
                CurrentSuitProductList = new ObservableCollection<suitProductInfo>();
            }
        }


        //新建套餐组
        private void btnNewSuitSetting_Click(object sender, RoutedEventArgs e)
        {
            // A new group is sorted after the last one. A last iSort of 3 gives 4.
            int iSort = 1;
            if (SuitList.Count > 0)
            {
                iSort = SuitList[SuitList.Count - 1].iSort + 1;
            }

            // ID and TempID both get the next temporary number. BtnAddSuit_Click copies the group
            // ID into each detail's TempSuitID, and SaveSuitInfo uses TempID to map those details
            // onto the stored group.
            TempSuitID++;

            suitInfo suitinfo = new suitInfo();
            suitinfo.ID = TempSuitID;
            suitinfo.TempID = TempSuitID;
            suitinfo.iSort = iSort;
            suitinfo.AppUpdateFlag = 1;
            suitinfo.OperID = int.Parse(BaseService.GetLoginUserId());
            suitinfo.OperType = "1";

            SuitList.Add(suitinfo);
            SetSuitListFocus();
        }

        private void BtnDelSuitSetting_Click(object sender, RoutedEventArgs e)
        {
            if (SelectSuitInfo == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
                return;
            }

            string msg = "确定要删除组 " + SelectSuitInfo.Name + " 吗";
            CMessageBoxResult result = CMessageBox.Show(msg, "提示", CMessageBoxButton.YesNO);
            if (result == CMessageBoxResult.No)
            {
                return;
            }
            // All details of the group are removed first, walking backwards, and then the group
            // itself is removed. Saved rows go into the Delete lists, while unsaved ones are
            // simply dropped.
            List<suitProductInfo> listTemp = SuitProductList.ToList().FindAll(c => c.SuitID == SelectSuitInfo.ID);
            if (listTemp != null)
            {
                for (int i = listTemp.Count; i > 0; i--)
                {
                    DelSuitProductByIndex(listTemp[i - 1]);
                }
            }
            DelSuitListByIndex(SelectSuitInfo);
            SetSuitListFocus();
        }

        /// <summary>
        /// A group created in this window (OperType "1") is only removed from SuitList. A saved
        /// group is flagged with Status 0 and AppUpdateFlag 2 and queued in DeleteSuitList.
        /// </summary>
        private void DelSuitListByIndex(suitInfo suit)
        {
            if (suit.OperType != "1")
            {
                suit.Status = 0;
                suit.AppUpdateFlag = 2;
                DeleteSuitList.Add(suit);
            }

            SuitList.Remove(suit);
        }
        /// <summary>
        /// 设置套餐列表聚焦
        /// </summary>
        private void SetSuitListFocus()
        {
            // Selects the last grid row and scrolls to it, and points SelectSuitInfo at the last
            // group. With an empty list the previous SelectSuitInfo is left unchanged.
            if (SuitList.Count > 0)
            {
                DataGridSuit.SelectedIndex = DataGridSuit.Items.Count - 1;
                DataGridSuit.ScrollIntoView(DataGridSuit.SelectedItem);
                SelectSuitInfo = SuitList[SuitList.Count - 1];
            }
        }

        private void BtnAddSuit_Click(object sender, RoutedEventArgs e)
        {
            if (SelectSuitInfo == null)
            {
                CMessageBox.Show(Constants.SelectSuitInfoFirst);
                return;
            }

            List<productInfo> tempProduct = new List<productInfo>();

            // ChooseProduct gets the tempProduct list and the picks are read from it after the
            // dialog closes. Nothing is added unless the dialog returns true and the list is
            // non-empty.
            GlobalInfo.ChooseProduct = new ChooseProduct(tempProduct);
            bool? dres = GlobalInfo.ChooseProduct.ShowDialog();

            if (dres != true)
            {
                return;
            }

            if (tempProduct.Count <= 0)
            {
                return;
            }

            int iSort = 1;
            foreach (var item in tempProduct)
            {
                // Suit, CurFlag, EditNumFlag and stopped products cannot be group details. A pair
                // of product and spec already in the group is skipped.
                if (item.SuitFlag == 1 || item.CurFlag == 1 || item.EditNumFlag == 1 || item.StopFlag == 1)
                    continue;
                if (CurrentSuitProductList.Count > 0)
                {
                    iSort = CurrentSuitProductList[CurrentSuitProductList.Count - 1].iSort + 1;
                }

                suitProductInfo exitItem = CurrentSuitProductList.FirstOrDefault(c => c.ProductID == item.ID && c.SpecID == item.SpecID);
                if (exitItem != null)
                {
                    continue;
                }

                // Each new detail starts with quantity 1, OperType "1" and AppUpdateFlag 1.
                // SetSuitSelectItemChanged then rebuilds the current list, so the next iSort is
                // taken from its refreshed last row.
                suitProductInfo suitinfo = new suitProductInfo();
                suitinfo.SuitID = SelectSuitInfo.ID;
                suitinfo.TempSuitID = SelectSuitInfo.ID;
                suitinfo.iSort = iSort;
                suitinfo.AppUpdateFlag = 1;
                suitinfo.ProductID = item.ID;
                suitinfo.Qty = 1;
                suitinfo.OperType = "1";
                suitinfo.SpecID = item.SpecID;

                SuitProductList.Add(suitinfo);
                SetSuitSelectItemChanged(SelectSuitInfo.ID);
            }
            // The last detail row is selected and brought into view once every pick has been
            // processed.
            DataGridSuitDetail.SelectedIndex = DataGridSuitDetail.Items.Count - 1;
            if (DataGridSuitDetail.SelectedItem != null)
            {
                DataGridSuitDetail.ScrollIntoView(DataGridSuitDetail.SelectedItem);
            }

        }

        //删除附加品
        private void BtnDelSuitSetting_Click_1(object sender, RoutedEventArgs e)
        {
            suitProductInfo selectSuit = DataGridSuitDetail.SelectedItem as suitProductInfo;
            if (selectSuit == null)
            {
                CMessageBox.Show(Constants.SelectSuitDetailFirst);
                return;
            }

            string msg = "确定要删除附加品吗";
            CMessageBoxResult result = CMessageBox.Show(msg, "提示", CMessageBoxButton.YesNO);
            if (result == CMessageBoxResult.No)
            {
                return;
            }

            // Removing the last detail of a group also removes the group, through
            // DelSuitListByIndex.
            DelSuitProductByIndex(selectSuit);
            SetSuitSelectItemChanged(selectSuit.SuitID);

            if (CurrentSuitProductList.Count <= 0)
            {
                if (SelectSuitInfo != null)
                {
                    DelSuitListByIndex(SelectSuitInfo);
                }

                SetSuitListFocus();
            }
        }

        /// <summary>
        /// Same rule as DelSuitListByIndex: an unsaved detail is dropped, and a saved one is
        /// flagged Status 0 and AppUpdateFlag 2 and queued in DeleteSuitProductList.
        /// </summary>
        private void DelSuitProductByIndex(suitProductInfo suit)
        {
            if (suit.OperType != "1")
            {
                suit.Status = 0;
                suit.AppUpdateFlag = 2;
                DeleteSuitProductList.Add(suit);
            }

            SuitProductList.Remove(suit);
        }

        private void BulletCheckBox_Checked_1(object sender, RoutedEventArgs e)
        {
            Suit.Visibility = Visibility.Visible;
        }

        private void BulletCheckBox_Unchecked_1(object sender, RoutedEventArgs e)
        {
            Suit.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 添加商品规格
        /// </summary>
        private void BtnAddProductSpec_Click(object sender, RoutedEventArgs e)
        {
            // The spec in the editor is added only when the product does not already have that
            // SpecID and CheckProductSpec accepts it. A new empty buffer replaces the added object
            // afterwards.
            productSpecInfo hasFind = ProductSpecList.FirstOrDefault(p => p.SpecID == productSpecInfo.SpecID);
            if (hasFind != null)
                return;

            if (CheckProductSpec(productSpecInfo) < 0)
                return;

            productSpecInfo.OperType = "1";
            ProductSpecList.Add(productSpecInfo);
            productSpecInfo = new productSpecInfo();
        }

        #region

        /// <returns>1:成功，-1:失败</returns>
        private int CheckSuitInfo()
        {
            // An empty SuitList passes. Otherwise every group needs a name and a MaxSelect above
            // 0.
            if (SuitList.Count <= 0)
            {
                return 1;
            }

            //检查组名称是否为空，MaxSelect是否>0
            foreach (var c in SuitList)
            {
                if (string.IsNullOrWhiteSpace(c.Name))
                {
                    CMessageBox.Show(Constants.InputSuitNameFirst);
                    return -1;
                }

                // MaxSelect is raised to cover the quantity of the default-selected rows. With
                // MaxSelect 2 and rows of quantity 1.5 and 2, the sum 3.5 gives a new MaxSelect of
                // 4.
                if (c.MaxSelect > 0)
                {
                    decimal sums = SuitProductList.FindAll(p => p.SuitID == c.ID && p.DefSelect == 1).Sum(p => p.Qty);

                    if (c.MaxSelect < sums)
                    {
                        c.MaxSelect = (int)Math.Ceiling(sums);
                    }
                }
                else if (c.MaxSelect <= 0)
                {
                    CMessageBox.Show("组 " + c.Name + " 最多可选不能小于或等于0");
                    return -1;
                }

                // The number of default-selected rows, rather than their quantity, must not exceed
                // MaxSelect. This check runs after the raise above.
                int count = SuitProductList.Where(p => p.SuitID == c.ID && p.DefSelect == 1).Count();
                if (count > c.MaxSelect)
                {
                    CMessageBox.Show("商品数量不能大于最多可选");
                    return -1;
                }
            }

            return 1;
        }

        /// <summary>
        /// Checks one spec row and returns -1 after the first message, 1 when the row is valid. It
        /// may also change MPrice1.
        /// </summary>
        private int CheckProductSpec(productSpecInfo spec)
        {
            // 检查附加规格:规格、价格、(会员价)、库存
            if (spec.SpecID == 0)
            {
                CMessageBox.Show(Constants.SelectSpecInfoFirst);
                return -1;
            }

            if (spec.Price1 <= 0)
            {
                CMessageBox.Show(Constants.InputSpecPriceFrist);
                return -1;
            }

            // A positive member price must not exceed the spec price. A member price of 0 is
            // replaced by the price, so a price of 12 with member price 0 stores 12 for both.
            if (spec.MPrice1 > decimal.Zero)
            {
                if (spec.MPrice1 > spec.Price1)
                {
                    CMessageBox.Show("规格的会员价 " + spec.MPrice1 + " 不能大于规格价格 " + spec.Price1);
                    return -1;
                }
            }
            else if (spec.MPrice1 == decimal.Zero)
            {
                spec.MPrice1 = spec.Price1;
            }

            // Stock products need a positive stock quantity on each spec, just as productSaveCheck
            // requires one for the product.
            if (productInfo.StockFlag == 1)
            {
                if (spec.StockQty <= 0)
                {
                    CMessageBox.Show("有库存商品的规格库存数量应大于0");
                    return -1;
                }
            }

            return 1;
        }

        #endregion

        /// <summary>
        /// 删除规格
        /// </summary>
        private void DataGridProductSpec_Spec_Delete(object sender, RoutedEventArgs e)
        {
            // Deleting a spec needs the main window to be online. The row leaves the grid at once,
            // and a saved row is flagged and queued for SaveProductSpec.
            if (!GlobalInfo.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            productSpecInfo selectSpecInfo = DataGridProductSpec.SelectedItem as productSpecInfo;
            if (selectSpecInfo == null)
                return;

            if (selectSpecInfo.OperType != "1")
            {
                selectSpecInfo.AppUpdateFlag = 2;
                selectSpecInfo.Status = 0;
                DeleteProductSpecList.Add(selectSpecInfo);
            }

            ProductSpecList.Remove(selectSpecInfo);
        }

        /// <summary>
        /// 编辑规格
        /// </summary>
        private void DataGridProductSpec_Spec_Edit(object sender, RoutedEventArgs e)
        {
            productSpecInfo selectSpecInfo = DataGridProductSpec.SelectedItem as productSpecInfo;
            if (selectSpecInfo == null)
            {
                return;
            }

            BtnAddProductSpec.Visibility = Visibility.Hidden;
            BtnOKProductSpec.Visibility = Visibility.Visible;

            // A saved row becomes OperType "2" when it is edited. It is still sent in the changed
            // group, because only "1" counts as new.
            if (selectSpecInfo.OperType != "1")
            {
                selectSpecInfo.OperType = "2";
            }

            // The editor is bound to the grid row object itself, so changes in the fields change
            // the row directly. BtnOKProductSpec_Click only has to check it and release the
            // buffer.
            productSpecInfo = selectSpecInfo;
        }

        private void BtnOKProductSpec_Click(object sender, RoutedEventArgs e)
        {
            // The row stays in edit mode until CheckProductSpec accepts it. After that the buttons
            // switch back and a new empty buffer detaches the form from the row.
            int ret = CheckProductSpec(productSpecInfo);
            if (ret < 0)
                return;

            BtnAddProductSpec.Visibility = Visibility.Visible;
            BtnOKProductSpec.Visibility = Visibility.Hidden;

            productSpecInfo = new productSpecInfo();
        }

        private void ShowSpecList_Click(object sender, RoutedEventArgs e)
        {
            ShowPanel("Spec");
        }

        /// <summary>
        /// 获取规格信息
        /// </summary>
        public specInfo ShowSelectSpecInfo;
        List<specInfo> _SpecInfoList;
        public List<specInfo> SpecInfoList
        {
            get { return _SpecInfoList; }
            set { _SpecInfoList = value; }
        }

        List<specInfo> _ShowSpecList;
        public List<specInfo> ShowSpecList
        {
            get { return _ShowSpecList; }
            set { _ShowSpecList = value; }
        }

        /// <summary>
        /// When this is non-zero, AddSpecInfo selects the spec with this ID after the list has been
        /// reloaded.
        /// </summary>
        public int LastSpecID = 0;

        /// <summary>
        /// 初始化规格列表
        /// </summary>
        private void InitSpecList()
        {
            // ShowLocalSpecInfoList always inserts the add tile at index 0, so index 0 exists and
            // the first selection is the add tile.
            ShowSpecList = new List<specInfo>();
            ShowLocalSpecInfoList();
            ShowSelectSpecInfo = ShowSpecList[0];
            ShowSelectSpecInfo.IsSelected = true;
        }

        /// <summary>
        /// 显示规格列表
        /// </summary>
        private void ShowLocalSpecInfoList()
        {
            //获得SpeclnfoList
            DbService.GetSpecInfoList(GlobalInfo.AdminSPID, ShowSpecList);

            //添加"添加按钮"
            specInfo buttomSpec = new specInfo();
            buttomSpec.Name = "添加";
            buttomSpec.IsAddButtom = true;
            // The add tile is a specInfo with IsAddButtom set, and clicking it opens the Spec
            // dialog. EditSpecInfo and DelSpecInfo refuse to act on it.
            ShowSpecList.Insert(0, buttomSpec);

            //绑定
            SpecWrapPanel.Children.Clear();
            foreach (specInfo v in ShowSpecList)
            {
                UserControl item = new UserControl();
                item.Content = v;
                item.ContentTemplate = (DataTemplate)this.FindResource("DataTemplate_specInfo_Spec");
                // Each tile is a UserControl holding its specInfo as Content, so the click handler
                // gets the spec back by casting sender.Content.
                item.PreviewMouseLeftButtonUp += Item_PreviewMouseLeftButtonUp_ListPanel_Spec;
                SpecWrapPanel.Children.Add(item);
            }
        }

        /// <summary>
        /// 选中单条规格数据
        /// </summary>
        private void Item_PreviewMouseLeftButtonUp_ListPanel_Spec(object sender, RoutedEventArgs e)
        {
            // Moves the IsSelected mark from the previous tile to the clicked one. When the
            // clicked tile is the add tile, the Spec dialog opens.
            specInfo _specInfo = (specInfo)((UserControl)sender).Content;

            if (ShowSelectSpecInfo != null)
            {
                ShowSelectSpecInfo.IsSelected = false;
            }

            ShowSelectSpecInfo = _specInfo;
            ShowSelectSpecInfo.IsSelected = true;
            if (ShowSelectSpecInfo.IsAddButtom)
            {
                AddSpecInfo();
            }
        }

        /// <summary>
        /// 添加规格
        /// </summary>
        private void AddSpecInfo()
        {
            // The list is reloaded whatever the dialog returns, so a spec saved in the dialog
            // shows up as a tile.
            GlobalInfo.SpecWindow = new Spec();
            GlobalInfo.SpecWindow.ShowDialog();

            //重新获取
            ShowLocalSpecInfoList();

            if (LastSpecID != 0)
            {
                ShowSelectSpecInfo = ShowSpecList.FirstOrDefault(p => p.ID == LastSpecID);
                if (ShowSelectSpecInfo != null)
                {
                    ShowSelectSpecInfo.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// 编辑规格
        /// </summary>
        private void EditSpecInfo()
        {
            int id;
            if (ShowSelectSpecInfo == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
                return;
            }

            //不允许编辑添加按钮
            if (ShowSelectSpecInfo.IsAddButtom)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
                return;
            }

            id = ShowSelectSpecInfo.ID;

            //编辑类型
            GlobalInfo.SpecWindow = new Spec(ShowSelectSpecInfo);
            // The list is reloaded only when the dialog returns true. The spec is then found again
            // by its saved ID, because a reload can replace the objects.
            bool? result = GlobalInfo.SpecWindow.ShowDialog();
            if (result == true)
            {
                ShowLocalSpecInfoList();
            }

            ShowSelectSpecInfo = ShowSpecList.FirstOrDefault(p => p.ID == id);
            if (ShowSelectSpecInfo != null)
            {
                ShowSelectSpecInfo.IsSelected = true;
            }
        }

        /// <summary>
        /// 删除规格
        /// </summary>
        private void DelSpecInfo()
        {
            if (ShowSelectSpecInfo == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
                return;
            }

            //不允许删除添加按钮
            if (ShowSelectSpecInfo.IsAddButtom)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
                return;
            }

            // A delete is sent to the server straight away with AppUpdateFlag 2 and Status 0. A
            // non-blank reply is shown and leaves the list untouched.
            ShowSelectSpecInfo.AppUpdateFlag = 2;
            ShowSelectSpecInfo.Status = 0;

            string ret = ClientSynRequest.UpdateSpecInfo(ShowSelectSpecInfo, false);
            if (!string.IsNullOrWhiteSpace(ret))
            {
                CMessageBox.Show(ret);
                return;
            }

            ShowSpecList.Remove(ShowSelectSpecInfo);
            ShowLocalSpecInfoList();
        }

        /// <summary>
        /// 编辑-执行
        /// </summary>
        private void btnSpecEdit_Click(object sender, RoutedEventArgs e)
        {
            EditSpecInfo();
        }

        /// <summary>
        /// 添加规格
        /// </summary>
        private void BtnOKSpec_Click(object sender, RoutedEventArgs e)
        {
            AddSpecInfo();
        }

        /// <summary>
        /// 删除
        /// </summary>
        private void BtnSpecDel_Click(object sender, RoutedEventArgs e)
        {
            DelSpecInfo();
        }

        /// <summary>
        /// 返回规格列表
        /// </summary>
        private void BtnSpecReturn_Click(object sender, RoutedEventArgs e)
        {
            // Goes back to the product-spec tab and refreshes SpecInfoList for both grid columns.
            // The spec picked in the tile list, unless it is the add tile, goes into the editor's
            // SpecID.
            ShowPanel("ProductSpec");
            DbService.GetSpecInfoList(GlobalInfo.AdminSPID, SpecInfoList);
            if (ShowSelectSpecInfo != null)
            {
                if(!ShowSelectSpecInfo.IsAddButtom)
                    productSpecInfo.SpecID = ShowSelectSpecInfo.ID;
            }
        }

        List<specInfo> _ShowProdSpecList;
        public List<specInfo> ShowProdSpecList
        {
            get { return _ShowProdSpecList; }
            set { _ShowProdSpecList = value; }
        }

        public specInfo ShowSelectProdSpecInfo;
        /// <summary>
        /// 初始化规格列表
        /// </summary>
        private void InitProdSpecList()
        {
            // Same layout as InitSpecList for the product-spec tiles. Index 0 is the add tile,
            // here with an empty name, and it starts out selected.
            ShowProdSpecList = new List<specInfo>();
            ShowLocalProdSpecInfoList();
            ShowSelectProdSpecInfo = ShowProdSpecList[0];
            ShowSelectProdSpecInfo.IsSelected = true;
        }

        /// <summary>
        /// 显示规格列表
        /// </summary>
        private void ShowLocalProdSpecInfoList()
        {
            //获得SpeclnfoList
            DbService.GetSpecInfoList(GlobalInfo.AdminSPID, ShowProdSpecList);

            //添加"添加按钮"
            specInfo buttomSpec = new specInfo();
            buttomSpec.Name = "";
            buttomSpec.IsAddButtom = true;
            ShowProdSpecList.Insert(0, buttomSpec);

            //绑定
            ProdSpecWrapPanel.Children.Clear();
            foreach (specInfo v in ShowProdSpecList)
            {
                UserControl item = new UserControl();
                item.Content = v;
                item.ContentTemplate = (DataTemplate)this.FindResource("DataTemplate_specInfo_ProdSpec");
                item.PreviewMouseLeftButtonUp += Item_PreviewMouseLeftButtonUp_ProdSpec;
                ProdSpecWrapPanel.Children.Add(item);
            }
        }

        /// <summary>
        /// 选中单条规格数据
        /// </summary>
        private void Item_PreviewMouseLeftButtonUp_ProdSpec(object sender, RoutedEventArgs e)
        {
            specInfo _specInfo = (specInfo)((UserControl)sender).Content;

            if (ShowSelectProdSpecInfo != null)
            {
                ShowSelectProdSpecInfo.IsSelected = false;
            }

            ShowSelectProdSpecInfo = _specInfo;
            ShowSelectProdSpecInfo.IsSelected = true;
            // The add tile opens spec management. Any other tile adds that spec to the product at
            // once, unless it is already there, and is checked only later by SaveProductSpec.
            if (ShowSelectProdSpecInfo.IsAddButtom)
            {
                ShowPanel("Spec");
            }
            else
            {
                productSpecInfo hasFind = ProductSpecList.FirstOrDefault(p => p.SpecID == ShowSelectProdSpecInfo.ID);
                if (hasFind != null)
                {
                    return;
                }

                // The current buffer becomes the new row, so any price or stock already typed into
                // the fields is kept with the chosen SpecID.
                productSpecInfo.OperType = "1";

                productSpecInfo.SpecID = ShowSelectProdSpecInfo.ID;
                ProductSpecList.Add(productSpecInfo);
                productSpecInfo = new productSpecInfo();
            }
        }

        #region 商品备注

        /// <summary>
        /// Marks each memo in MemoList that has a stored link to this product with the same MemoID
        /// and SPID, then rebuilds the memo tiles. Marks are only ever set here, never cleared.
        /// </summary>
        private void InitMemoList()
        {
            List<productMemoInfo> selectList = new List<productMemoInfo>();

            DbService.GetProductMemoList(productInfo.ID, selectList);

            if (selectList.Count > 0)
            {
                foreach (var item in MemoList)
                {
                    productMemoInfo findItem = selectList.FirstOrDefault(c => c.MemoID == item.ID && c.SPID == item.SPID);
                    if (findItem != null)
                    {
                        item.IsSelected = true;
                    }
                }
            }

            //绑定
            ProdMemoWrapPanel.Children.Clear();
            foreach (memoInfo memoInfoTemp in MemoList)
            {
                UserControl item = new UserControl();
                item.Content = memoInfoTemp;
                item.ContentTemplate = (DataTemplate)this.FindResource("DataTemplate_memoInfo");
                item.PreviewMouseLeftButtonUp += Item_PreviewMouseLeftButtonUp_ProdMemo;
                ProdMemoWrapPanel.Children.Add(item);
            }
        }

        /// <summary>
        /// Every memo of the AdminSPID, loaded in Window_Loaded. IsSelected on each entry is the
        /// editing state that SaveProductMemo sends.
        /// </summary>
        List<memoInfo> MemoList;

        /// <summary>
        /// Save sends the memo list only when at least one tile was clicked, even if it was clicked
        /// back to its starting state.
        /// </summary>
        bool isMemoChanged = false;
        private void Item_PreviewMouseLeftButtonUp_ProdMemo(object sender, RoutedEventArgs e)
        {
            memoInfo memoInfoT = (memoInfo)((UserControl)sender).Content;
            memoInfoT.IsSelected = !memoInfoT.IsSelected;

            //记录用户是否修改备注
            this.isMemoChanged = true;

        }
        #endregion

        /// <summary>
        /// 添加商品图片
        /// </summary>
        private void BtnSelectImage_Click(object sender, RoutedEventArgs e)
        {
            if (!GlobalInfo.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            //打开图片窗口
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();

            openFileDialog.Multiselect = false;

            openFileDialog.Title = "请选择文件";

            openFileDialog.Filter = "JPEG|*.jpg|GIF|*.gif|BMP|*.bmp";

            if (openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            string localFile = openFileDialog.FileName;

            // The remote object name joins AliyunOSSService.FOLDER, the SID, a timestamp and the
            // picked file name, so repeated uploads of the same file get different names.
            string remoteFile = AliyunOSSService.FOLDER + GlobalInfo.SID.ToString() + BaseService.GetTimeStamp() + openFileDialog.SafeFileName;

            if (AliyunOSSService.UpLoadFileWithMD5(localFile, remoteFile) > 0)
            {
                // The local copy mirrors the remote path under the images folder of the
                // application directory, with forward slashes turned into backslashes.
                string lfile = remoteFile.Replace('/', '\\');

                lfile = AppDomain.CurrentDomain.BaseDirectory + "images" + lfile;

                // Any exception from the local copy is swallowed, and ImageURL is set as long as
                // the upload succeeded.
                try
                {
                    System.IO.File.Copy(localFile, lfile, true);
                }
                catch
                {

                }
                productInfo.ImageURL = remoteFile;
            }
        }

        /// <summary>
        /// 单击自动生成条码
        /// </summary>
        private void LinkGenProductCode_Click(object sender, RoutedEventArgs e)
        {
            SetProductCode();
        }

        /// <summary>
        /// 设置商品编码
        /// </summary>
        private void SetProductCode()
        {
            // When online, the server's maximum code is used. When offline, or when the server
            // returns a blank code, DbService.GenProductCode makes one locally.
            string code = "";
            if (GlobalInfo.main.IsOnLine)
                code = ClientSynRequest.GetMaxProductCode();

            if (string.IsNullOrWhiteSpace(code))
            {
                code = DbService.GenProductCode();
            }

            productInfo.Code = code;
        }

        /// <summary>
        /// Marks the selected detail as default-selected. CheckSuitInfo counts these rows against
        /// the group's MaxSelect.
        /// </summary>
        private void BtnDefSelect_Click(object sender, RoutedEventArgs e)
        {
            suitProductInfo selectSuit = DataGridSuitDetail.SelectedItem as suitProductInfo;

            if (selectSuit != null)
            {
                selectSuit.DefSelect = 1;
            }
        }

        /// <summary>
        /// Turning stock on keeps an existing material link. Otherwise, when online, it creates a
        /// material named after the product and links it. Offline or on failure the box is
        /// unchecked again, which also runs bchkStockFlag_Unchecked.
        /// </summary>
        private void bchkStockFlag_Checked(object sender, RoutedEventArgs e)
        {
            productInfo.StockFlag = 1;
            if (productInfo.MaterialID > 0)
            {
                return;
            }
            if (!GlobalInfo.main.IsOnLine)
            {
                bchkStockFlag.IsChecked = false;
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            stMaterialInfo materialInfo = new stMaterialInfo();
            materialInfo.Name = productInfo.Name;
            materialInfo.UnitName = productInfo.UnitName;
            materialInfo.SPID = GlobalInfo.AdminSPID;
            materialInfo.CreateBy = BaseService.GetLoginUserName();
            materialInfo.CreateTime = BaseService.GetNow();
            // The new material uses the product's current Name and UnitName, so those fields
            // should be filled before the box is checked.
            stMaterialInfo mInfo = StockService.AddMaterial(materialInfo);
            if (mInfo == null)
            {
                productInfo.StockFlag = 0;
                productInfo.MaterialID = 0;
                productInfo.MaterialName = "";
                bchkStockFlag.IsChecked = false;
                CMessageBox.Show("自动创建的原料失败");
                return;
            }
            // 刷新下原料列表
            MaterialList = DbService.QueryMaterial(GlobalInfo.AdminSPID);
            cbxMaterial.ItemsSource = MaterialList;
            productInfo.StockFlag = 1;
            productInfo.MaterialID = mInfo.ID;
            productInfo.MaterialName = mInfo.Name;
            txtMaterial.Visibility = Visibility.Visible;
            cbxMaterial.Visibility = Visibility.Visible;
            panelMaterial.Visibility = Visibility.Visible;
        }

        // 选择关联的原料
        private void BtnChgMaterial_Click(object sender, RoutedEventArgs e)
        {
            // Needs the main window to be online. Only the first chosen material is linked, and
            // the message reminds the user that the link is stored by saving.
            if (!GlobalInfo.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            List<stMaterialInfo> materialChoosed = new List<stMaterialInfo>();
            GlobalInfo.ChooseMaterial = new ChooseMaterial(EnumChooseMaterialType.Product, materialChoosed);
            GlobalInfo.ChooseMaterial.ShowDialog();
            if (materialChoosed.Count > 0)
            {
                productInfo.MaterialID = materialChoosed[0].ID;
                productInfo.MaterialName = materialChoosed[0].Name;

                CMessageBox.Show("请在修改库存数量后，点击\"保存并关闭\"");
            }
        }

        private void bchkStockFlag_Unchecked(object sender, RoutedEventArgs e)
        {
            productInfo.StockFlag = 0;
        }

        /// <summary>
        /// 只允许输入数字
        /// </summary>
        private void txPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Text that is not made of digits is rejected. An empty string also matches this
            // pattern.
            Regex regex = new Regex("^[0-9]*$");
            if (!regex.IsMatch(e.Text))
            {
                e.Handled = true;
            }
            else
            {
                if (string.IsNullOrWhiteSpace(e.Text) || Convert.ToUInt32(e.Text) < 0 || Convert.ToUInt32(e.Text) > 100)
                {
                    e.Handled = true;
                }
                e.Handled = false;
                return;
            }
        }

        /// <summary>
        /// Swallows the Space key at key-down, so spaces cannot be typed into boxes that use this
        /// handler.
        /// </summary>
        private void tNumBox_NoSpacePreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space) e.Handled = true;
        }

        private void tserviceAcount_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // At least one digit is required, so each piece of text input must be all digits to be
            // accepted.
            Regex re = new Regex("^[0-9]+$");

            if (!re.IsMatch(e.Text))
            {
                e.Handled = true;

            }
            else e.Handled = false; ;
        }

        /// <summary>
        /// The days value of serve type 2 is stored only when it parses as 1 to 99. For example,
        /// "30" sets serveamt to 30, while "100" or "0" leaves the previous value.
        /// </summary>
        private void Protext_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(Protext.Text))
            {
                uint days;
                if (uint.TryParse(Protext.Text, out days) && days > 0 && days < 100)
                    productInfo.serveamt = days;
            }
        }

        /// <summary>
        /// The amount of serve type 1 is stored when it parses as a non-zero unsigned number. It
        /// shares serveamt with Protext, so the value of the last edited box wins.
        /// </summary>
        private void AMoneyt_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(AMoneyt.Text))
            {
                uint amount;
                if (uint.TryParse(AMoneyt.Text, out amount) && amount != 0)
                {
                    productInfo.serveamt = amount;
                }
            }
        }
    }
}
