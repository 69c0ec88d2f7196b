/*
 * Shows products as a grid of tiles and marks the ones that have stock-warning (估清) records.
 * Window_Loaded measures the panels, builds the category rows, loads the warning records from one
 * of two sources by show-table mode, shows the products and then runs LoadGQ, which adds every
 * product with a record to the list panel. A barcode search refills lstSource through
 * DbService.QueryProducts and rebuilds the current tile page with InitProductControls before
 * ShowProduct. lstSource, productWarnInfoList, ListSource, isLoadWarn and the page fields are
 * shared by these steps, and the warning list must be loaded before any of them reads it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Speech.Synthesis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using Lierda.WPFHelper;
using Newtonsoft.Json.Linq;
using Window = System.Windows.Window;

namespace ZalroDex.Ui.Main
{
    public partial class GuQing : NewWindow
    {
        #region 属性声明
        /// <summary>
        /// Height left for product tiles. It starts as ShowPanel's height, loses 65 in the two-row
        /// category layout, and InitProductControls divides it by the row count.
        /// </summary>
        private double tableHight;
        /// <summary>
        /// Category scroller width, plus 130 when the two-row category layout is on.
        /// </summary>
        private double buttonWidth;
        /// <summary>
        /// InitProductControls treats 1 as the first page, and compares this with MaxPageIndex to
        /// decide whether a page-down tile is added.
        /// </summary>
        private int PageIndex = 0;                  //当前页码
        /// <summary>
        /// Tile slots per page. InitProductControls keeps one slot for paging on page 1 and two on
        /// later pages, so 50 gives 49 products and then 48.
        /// </summary>
        private int PageCount = 50;                  //一页可显示个数
        private int curPageIndex = 0;               //当前页索引
        private typeInfo CategoriesInfoTemp;        //当前分类
        private int MaxPageIndex = 0;               //末页索引
        private long showDays = 1;                 //近期(700)
        private long SID = SyncData.SID;
        private long shopId = SyncData.Company;
        private bool productFrame = true;          //用于反复、重复加载商品分类
        private bool tableTypeFrame = true;        //用于反复、重复加载商品分类(桌台分类)
        private bool serviceFrame = true;
        private bool typeFrame = true;
        private bool InitProductFrame = true;      //反复查询商品信息
        /// <summary>
        /// Stays true until Window_Loaded finishes. While it is true, InitProductControls leaves
        /// warning data off the tiles, because LoadGQ applies it during load.
        /// </summary>
        private bool isLoadWarn = true;             //用于判断是否查询商品预警记录
        private bool isBusy = false;
        private bool isChanged = false;
        private bool isListSelectEnabled = true;             //列表选择事件可用
        private bool isAllCheckEnabled = true;             //全选框事件可用
        private bool isQtyInputEnabled = true;             //数量输入事件可用
        private bool isSettingAllCheck = false;            //全选设置中
        private bool isRowCheckEnabled = true;
        private bool isPageProductsAdded = false;            //当前页商品已全部添加
        private bool isFirstProductLoad = true;             //首次加载商品
        private List<productInfo> allProducts = new List<productInfo>(); //所有商品
        private long tempID;
        private string inputProductCode = string.Empty;
        /// <summary>
        /// Raises NotifyPropertyChanged so bound controls update. TxtBarCode_KeyUp passes this text
        /// to DbService.QueryProducts as the search code.
        /// </summary>
        public virtual string InputProductCode
        {
            get { return inputProductCode; }
            set
            {
                inputProductCode = value;
                NotifyPropertyChanged(nameof(InputProductCode));
            }
        }

        /// <summary>
        /// Rebuilt on each InitProductControls call: product tiles first, then any page-up and
        /// page-down tiles.
        /// </summary>
        private List<UserControl> lstProductPage;
        /// <summary>
        /// ShowProductType copies lstCategories2 into CategoriesPanel and lstCategories3 into
        /// CategoriesPanel2.
        /// </summary>
        private List<UserControl> lstCategories2;
        private List<UserControl> lstCategories3;

        /// <summary>
        /// 点击“套餐搭配”的套餐列表
        /// </summary>
        private List<productInfo> lstsuitproductSet;
        /// <summary>
        /// 选择的要添加的商品属性列表
        /// </summary>
        public List<suitProductInfo> AddSuitProductList;
        /// <summary>
        /// 左边栏宽度
        /// </summary>
        private double WGridX;

        /// <summary>
        /// Current query result. Each tile's Tag holds its position in this list, so a tile's index
        /// is only valid until the next query refills it.
        /// </summary>
        List<productInfo> lstSource; //保存查询的商品
        /// <summary>
        /// Warning records picked for the list panel. IsChosenProduct and the tile selection state
        /// read each entry's Selected flag, and ShowIntoGQNotesFile logs every entry.
        /// </summary>
        public ObservableCollection<ProductWarnInfo> ListSource;
        public ObservableCollection<ProductWarnInfo> savelist = new ObservableCollection<ProductWarnInfo>();

        /// <summary>
        /// Loaded in Window_Loaded and loaded again by InitProductControls whenever lstSource has
        /// items.
        /// </summary>
        private List<ProductWarnInfo> productWarnInfoList;

        #endregion

        public GuQing()
        {
            this.InitializeComponent();
        }

        #region 事件

        /// <summary>
        /// 回车查询商品
        /// </summary>
        private void GuQing_KeyDown(object sender, KeyEventArgs e)
        {
            //解决按回车键弹出收银窗口的问题

            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                // Runs the same search as the search button. The null arguments are harmless
                // because TxtBarCode_KeyUp never reads its arguments.
                GuqingSearch_Click(null, null);
            }

        }


        //窗体加载，如果没有商品类型代码就准备查找并生成窗体，加载窗体、数据、事件
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Wait cursor covers the data loading. It is restored before LoadGQ runs.
            Cursor = Cursors.Wait;

            // ActualWidth and ActualHeight only have layout values once the window is loaded,
            // which is why these sizes are read here and not in the constructor.
            WGridX = listPanel.ActualWidth;
            lstsuitproductSet = new List<productInfo>();
            AddSuitProductList = new List<suitProductInfo>();
            lstSource = new List<productInfo>();
            ListSource = new ObservableCollection<ProductWarnInfo>();
            tableHight = ShowPanel.ActualHeight;
            buttonWidth = CategoriesScroller.ActualWidth;
            // Setting "1" shows the second category row, takes 65 off the tile height for it,
            // hides the sort shortcut and the next-type panel, and widens the button area by 130.
            if (SyncData.SysParainfo.PosMainShow2RowsType == "1")
            {
                gridCategories2.Visibility = Visibility.Visible;
                tableHight = tableHight - 65;
                BtnShortCutSort.Visibility = Visibility.Collapsed;
                panelTypeNext.Visibility = Visibility.Collapsed;
                buttonWidth += 130;
            }
            // 初始商品分类
            InitProductType();
            // 初试商品分类按钮
            InitProductTypeControls();
            // 显示商品分类
            ShowProductType();
            string shomTable = BaseService.GetShowTableMode(SyncData.SID);
            // Mode 1 reads warning data from the main machine, and any other mode reads it through
            // ClientSynRequest. This must run before ShowAllProduct and LoadGQ, which read
            // productWarnInfoList.
            if (shomTable == ((int)ShowTableMode.Sqlite).ToString())
            {
                productWarnInfoList = TableService.TGetProductWarnData();
            }
            else
            {
                productWarnInfoList = ClientSynRequest.GetProductWarnData();
            }
            // The warning list is already loaded at this point, so product display can match tiles
            // against it.
            ShowAllProduct();
            Cursor = Cursors.Arrow;

            // LoadGQ runs while isLoadWarn is still true. Clearing the flag afterwards lets later
            // page builds apply warning data to each tile.
            LoadGQ();
            isLoadWarn = false;
        }

        /// <summary>
        /// For each product in lstSource that has warning records, takes the one with the latest
        /// updatetime, marks the product as 估清 and unselected, sets the quantity left, and adds it
        /// to the list panel through addlistPanel. For example, warnqty 5 and saleqty 5 leave 0.
        /// Products without records get IsGQ false.
        /// </summary>
        public void LoadGQ()
        {
            foreach (productInfo info in lstSource)
            {
                if (productWarnInfoList.Where(p => p.productid == info.ID).Count() > 0)
                {
                    info.PWInfo = productWarnInfoList.Where(p => p.productid == info.ID).OrderByDescending(t => t.updatetime).First();
                    info.PWInfo.IsNew = false;
                    info.IsSelected = false;
                    info.IsGQ = true;
                    info.leftOqty = info.PWInfo.warnqty - info.PWInfo.saleqty;
                    addlistPanel(info);
                }
                else
                {
                    info.IsGQ = false;
                }
            }
        }
        /// <summary>
        /// 向下翻滚商品分类
        /// </summary>
        private void CategoriesDownButton_Click(object sender, RoutedEventArgs e)
        {
            // Scrolls 100 units back, toward the start. The scroller is chosen by the same two-row
            // setting that Window_Loaded uses.
            double offsetX1;
            double offsetX2;
            if (SyncData.SysParainfo.PosMainShow2RowsType != "1")
            {
                offsetX1 = CategoriesScroller.HorizontalOffset;
                offsetX2 = CategoriesScroller.ContentHorizontalOffset;
                CategoriesScroller.ScrollToHorizontalOffset(offsetX1 - 100);
            }
            else
            {
                offsetX1 = CategoriesScroller2.HorizontalOffset;
                offsetX2 = CategoriesScroller2.ContentHorizontalOffset;
                CategoriesScroller2.ScrollToHorizontalOffset(offsetX1 - 100);
            }

        }

        /// <summary>
        /// 向上翻滚商品分类
        /// </summary>
        private void CategoriesUpButton_Click(object sender, RoutedEventArgs e)
        {
            // Same as the down button, but moves 100 units forward.
            double offsetX1;
            double offsetX2;
            if (SyncData.SysParainfo.PosMainShow2RowsType != "1")
            {
                offsetX1 = CategoriesScroller.HorizontalOffset;
                offsetX2 = CategoriesScroller.ContentHorizontalOffset;
                CategoriesScroller.ScrollToHorizontalOffset(offsetX1 + 100);
            }
            else
            {
                offsetX1 = CategoriesScroller2.HorizontalOffset;
                offsetX2 = CategoriesScroller2.ContentHorizontalOffset;
                CategoriesScroller2.ScrollToHorizontalOffset(offsetX1 + 100);
            }

        }

        /// <summary>
        /// 商品排序
        /// </summary>
        private void ProductSortButton_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the sort popup. Labels are refreshed only when it opens.
            Pop_Sort.IsOpen = !Pop_Sort.IsOpen;
            if (Pop_Sort.IsOpen)
            {
                // All four labels are reset before the prefix is added, so only the button for the
                // stored sort setting carries the marker.
                string prefix = "¡";
                string str = ProductService.GetProductSortBy(SyncData.SID);
                BtnProductSortBy1.Content = "灵活排序";
                BtnProductSortBy2.Content = "按商品分类";
                BtnProductSortBy3.Content = "按商品名称";
                BtnProductSortBy4.Content = "按商品助记符";
                // The button name is built from the stored setting, so "2" finds
                // BtnProductSortBy2. If no button has that name, no label gets the prefix.
                string strname = "BtnProductSortBy" + str;
                Button btn = VisualHelperTreeExtension.GetChildByName<Button>(gridSort, strname);
                if (btn != null)
                {
                    btn.Content = prefix + btn.Content?.ToString();
                }
            }
        }

        /// <summary>
        /// 商品排序方式
        /// </summary>
        private void ProductSortByButton_Click(object sender, RoutedEventArgs e)
        {
            // Clicks whose original source is not a Button are ignored.
            Button curButton = e.OriginalSource as Button;
            if (curButton == null)
            {
                return;
            }

            // The Tag holds the sort code to store.
            string strTag = curButton.Tag.ToString();
            switch (strTag)
            {
                // Tag "4" opens the ProductSort dialog and returns without saving a new setting.
                // Products reload only if the dialog returns true and the setting read before it
                // opened was already "4".
                case "4":
                    string str = ProductService.GetProductSortBy(SyncData.SID);
                    SyncData.ProductSort = new ProductSort();
                    bool? dialogResult = SyncData.ProductSort.ShowDialog();
                    if (dialogResult == true)
                    {
                        if (str == "4")
                        {
                            ShowAllProduct();
                        }
                    }
                    Pop_Sort.IsOpen = false;
                    return;
                // Tag "5" first calls InsertProductSortInfo for the company, then falls through to
                // be saved and reloaded like the other codes.
                case "5":
                    ProductService.InsertProductSortInfo(SyncData.Company);
                    //灵活排序		
                    break;
            }
            // Stores the chosen code as the sort setting, then reloads the products in that order.
            ProductService.SetProductSortBy(SyncData.SID, strTag);
            ShowAllProduct();
            Pop_Sort.IsOpen = false;
        }





        /// <summary>
        /// 输入商品条码、查询
        /// </summary>
        private void TxtBarCode_KeyUp(object sender, KeyEventArgs e)
        {
            // Any exception from the query or the tile build is swallowed. A failed search leaves
            // the screen in whatever state it reached before the failure.
            try
            {
                //根据输入的条码查询商品信息
                DbService.QueryProducts(lstSource, SyncData.Company, InputProductCode, false);
                //更新查询结果
                hideAllColor();
                //初始化商品滚动窗体
                InitProductControls(curPageIndex, PageCount);
                //显示商品滚动窗口
                ShowProduct();
            }
            catch
            {
                //忽略异常
            }
        }


        /// <summary>
        /// 查询商品
        /// </summary>
        private void GuqingSearch_Click(object sender, RoutedEventArgs e)
        {
            // Shares the barcode search path, so the button and the Enter key behave the same.
            TxtBarCode_KeyUp(sender, null);
        }

        /// <summary>
        /// 取消商品分类的选中
        /// </summary>
        private void hideAllColor()
        {
            // Clears the highlight on the current category, because search results no longer
            // belong to it.
            if (CategoriesInfoTemp != null)
            {
                CategoriesInfoTemp.IsSelected = false;
            }
        }

        /// <summary>
        /// 已选中的估清商品
        /// </summary>
        private bool IsChosenProduct(ProductWarnInfo info)
        {
            // True only when ListSource has a selected entry with the same productid.
            return ListSource.Any(np => np.Selected && np.productid == info.productid);
        }

        /// <summary>
        /// 估清列表写入估清日志
        /// </summary>
        private void ShowIntoGQNotesFile()
        {
            // Writes one log line per entry, whether or not the entry is selected.
            foreach (ProductWarnInfo item in ListSource)
            {
                GQNotesHelper.NotesToFile("【" + item.productName + "】估清数量：" + item.warnqty);
            }
        }

        // 关闭
        private void pictureClose_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        #region 商品分类
        ///<summary>
        /// 显示商品分类
        ///</summary>
        public void ShowProductType()
        {
            // Each panel is cleared before the cells are added again. A WPF element can have only
            // one parent, so adding a cell that is still in the panel would throw.
            CategoriesPanel.Children.Clear();
            foreach (UserControl cell in lstCategories2)
            {
                CategoriesPanel.Children.Add(cell);
            }

            CategoriesPanel2.Children.Clear();
            foreach (UserControl cell in lstCategories3)
            {
                CategoriesPanel2.Children.Add(cell);
            }
        }
        /// <summary>
        /// 所有商品分类
        /// </summary>
        private List<typeInfo> productTypes;
        /// <summary>
        /// 初始商品分类信息
        /// </summary>
        public void InitProductType()
        {
            // Setting "2" loads every product type. Any other value uses the overload with
            // argument 1.
            if ("2".Equals(SyncData.SysParainfo.SystemTwoLevelCategories))
            {
                productTypes = DbService.QueryProductType(SyncData.Company).ToList();
            }
            else
            {
                //querystock是1 
                productTypes = DbService.QueryProductType(SyncData.Company, 1);
            }
        }

        #endregion

        #region "右边，所有商品"



        /// <summary>
        /// 查询所有商品，初始商品按钮，显示窗体
        /// </summary>
        /// <param name="startIndex"></param>
        /// <param name="goodscount"></param>
        public void InitProductControls(int startIndex, int goodscount)
        {
            // Both parameters are overwritten below from PageIndex and PageCount, so the values
            // passed in are not used.
            lstProductPage = new List<UserControl>();
            double panelWidth = ShowPanel.ActualWidth;
            // Column and row counts come from settings via int.Parse, so a non-numeric setting
            // throws a FormatException. For example, a width of 800 with 5 columns gives tiles 160
            // wide.
            int columnCount = int.Parse(SyncData.SysParainfo.ShowGoodsCount);
            double buttonXWidth = (panelWidth - 0) / columnCount;
            ShowPanel.ItemWidth = panelWidth / columnCount;

            int rowCount = int.Parse(SyncData.SysParainfo.ShowGoodsRowCount);
            double panelHeight = tableHight;
            double buttonYWidth = (panelHeight - 0) / rowCount;
            ShowPanel.ItemHeight = panelHeight / rowCount;

            // Worked pages with PageCount 50: page 1 shows indices 0–48, page 2 starts at
            // (2−1)*48+1 = 49 and shows 48 products up to 96, and page 3 starts at 97.
            if (PageIndex == 1)
            {
                goodscount = PageCount - 1; //大于百个要生成翻页图片商品 ，显示商品个数少一个
            }
            else
            {
                goodscount = PageCount - 2; //若不是第一页，则要生出上一页下一页两个翻页按钮
            }

            if (PageIndex == 1)
            {
                startIndex = 0;//若是第一页，显示的商品序号从0开始
            }
            else
            {

                startIndex = (PageIndex - 1) * goodscount + 1;//若不是第一页，显示的商品角标=当前页面*可显示数量+1 （+1为预留空给翻页按钮）

            }
            // The warning records are fetched again only when there are products to show.
            if (lstSource.Count != 0)
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                }));


                // The warning data is fetched again on every page build, so tiles reflect the
                // latest records. Mode 1 reads from the main machine, and any other mode reads
                // through ClientSynRequest.
                string shomTable = BaseService.GetShowTableMode(SyncData.SID);
                if (shomTable == ((int)ShowTableMode.Sqlite).ToString())
                {
                    productWarnInfoList = TableService.TGetProductWarnData();
                }
                else
                {
                    productWarnInfoList = ClientSynRequest.GetProductWarnData();
                }
            }

            string style = "myStyle2";
            // The loop also stops at the end of lstSource, so the last page can be shorter than
            // goodscount.
            for (int itemcurIndex = startIndex; itemcurIndex < (startIndex + goodscount) && itemcurIndex < lstSource.Count; itemcurIndex++)
            {
                lstSource[itemcurIndex].ShowFontSize = int.Parse(SyncData.SysParainfo.WordsModeFontSize);
                // Skipped while isLoadWarn is true, because LoadGQ applies the warning data on the
                // first load.
                if (!isLoadWarn)
                {
                    if (productWarnInfoList.Where(p => p.productid == lstSource[itemcurIndex].ID).Count() > 0)
                    {
                        // A product can have several warning records. The one with the latest
                        // updatetime wins, and the quantity left is warnqty minus saleqty. For
                        // example, warnqty 10 and saleqty 3 leaves 7.
                        lstSource[itemcurIndex].PWInfo = productWarnInfoList.Where(p => p.productid == lstSource[itemcurIndex].ID).OrderByDescending(t => t.updatetime).First();
                        lstSource[itemcurIndex].PWInfo.IsNew = false;
                        lstSource[itemcurIndex].IsSelected = false;
                        lstSource[itemcurIndex].IsGQ = true;
                        lstSource[itemcurIndex].leftOqty = lstSource[itemcurIndex].PWInfo.warnqty - lstSource[itemcurIndex].PWInfo.saleqty;
                        // When the product also appears in ListSource, its tile selection follows
                        // the Selected flag of the first matching entry. Otherwise it stays false
                        // from the line above.
                        if (ListSource.Count(x => x.productid == lstSource[itemcurIndex].ID) > 0)
                        {
                            lstSource[itemcurIndex].IsSelected = ListSource.Where(x => x.productid == lstSource[itemcurIndex].ID).First().Selected ? lstSource[itemcurIndex].IsSelected = true : lstSource[itemcurIndex].IsSelected = false;
                        }
                    }
                    else
                    {
                        lstSource[itemcurIndex].IsGQ = false;
                    }
                }

                // The tile shows the productInfo through the myStyle2 template. Its Tag stores the
                // lstSource index for the click handler.
                UserControl userControl = new UserControl();
                userControl.Tag = itemcurIndex;
                userControl.Content = lstSource[itemcurIndex];
                userControl.ToolTip = lstSource[itemcurIndex].Name;
                userControl.ContentTemplate = (DataTemplate)FindResource(style);

                userControl.Width = buttonXWidth;
                userControl.Height = buttonYWidth;
                userControl.MouseLeftButtonUp += new MouseButtonEventHandler(ProductControl_MouseLeftButtonUp);
                lstProductPage.Add(userControl); //往集合lstProductPage加
            }

            // The page-up and page-down tiles go after the products and fill the slots held back
            // when goodscount was reduced.
            if (PageIndex > 1)
            {
                UserControl btnPageUp = new UserControl();
                btnPageUp.ToolTip = "";
                btnPageUp.ContentTemplate = (DataTemplate)FindResource("myStyle2Up"); //商品具体样式
                btnPageUp.Width = buttonXWidth;
                btnPageUp.Height = buttonYWidth;
                btnPageUp.MouseLeftButtonUp += new MouseButtonEventHandler(PageUp_MouseLeftButtonUp);
                lstProductPage.Add(btnPageUp); //往集合lstProductPage加
            }

            // A page-down tile appears only while there are later pages, that is, while PageIndex
            // is below MaxPageIndex.
            if (PageIndex < MaxPageIndex)
            {
                UserControl btnPageDown = new UserControl();
                btnPageDown.ToolTip = "";
                btnPageDown.ContentTemplate = (DataTemplate)FindResource("myStyle2Down");
                btnPageDown.Width = buttonXWidth;
                btnPageDown.Height = buttonYWidth;
                btnPageDown.MouseLeftButtonUp += new MouseButtonEventHandler(PageDown_MouseLeftButtonUp);
                lstProductPage.Add(btnPageDown); //往集合lstProductPage加
            }
        }
        #endregion
    }
}
