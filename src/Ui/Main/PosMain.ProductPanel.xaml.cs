/*
 * Resets the current sale, loads product categories into one or two rows of tiles, and shows the
 * products of the chosen category as a paged grid of tiles. InitProductType fills typeList.
 * InitProductTypeControls then builds the category tiles and puts an "all products" entry at index
 * 0 of typeList, which ShowAllProduct reads. A category click goes through RefreshProductByType:
 * it fills ShowProducts, InitPagination resets CurLinID and TotalPages, InitProductControls builds
 * the tiles for the current page, and ShowProduct places them. A product click passes several
 * checks, then merges into or adds a bill line and raises the cached sale quantity in
 * GetProductWarnData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Utils;
using ZalroDex.Ui.Utils;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Web;
using log4net;
using Lierda.WPFHelper;
using System.Windows.Resources;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// PosMain.xaml 的交互逻辑
    /// </summary>
    public partial class PosMain
    {
        #region 初始化数据
        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitData()
        {
            DebugFileUtil.NotesToFile("初始化数据");
            type = tradetype.sale; 
            string flownum = lastid.ToString().PadLeft(4, '0');
            // The bill number has the form user code, device code, 14-digit timestamp and
            // lastid, joined by "-". For example, lastid 7 becomes "0007". PadLeft pads but
            // never shortens, so values of five or more digits keep all their digits.
            BillNo = BaseService.GetLoginUserCode() + "-" + devicecode + "-" + DateTime.Now.ToString("yyyyMMddHHmmss") + "-" + flownum; //初始化单据号

            //清除当前选中商品
            if (CurrentProduct != null)
            {
                // Deselect the old product before dropping the reference, so its tile does not
                // stay highlighted.
                CurrentProduct.IsSelected = false;
            }
            CurrentProduct = null;
            memberInfo = null;
            HasBillItem = false; //明细区没有商品

            //创建销售主信息表对象
            SaleMaster = new saleMasterInfo();

            //初始化购物清单
            InitialPanel();


            //初始化显示数据
            TotalNum = 0; //数量清零
            TotalAmount = 0; //金额清零

            //为新的交易准备
            BaseService.WhechatPayCheckSignSuccess = true;
        }

        //初始化购物清单
        public void InitialPanel()
        {
            // The first child of OrderPanel is set aside and added back after Clear, so only the
            // bill rows that follow it are removed.
            Grid grid = OrderPanel.Children[0] as Grid;
            OrderPanel.Children.Clear();
            OrderPanel.Children.Add(grid);
            // The bill list is emptied before CalculateTotalAmount runs, so the totals are
            // computed over an empty list.
            MBillItemsList.Clear();
            CurrentBillItem = null;
            SelectSuitBillItem = null;
            memberInfo = null;
            HasBillItem = false; //明细区没有商品
            CalculateTotalAmount();

            //清除桌台号
            tableInfo = null;
            UnionTableOperFlag = 0; //因为每个桌子都可以添加并台
            // In dual-screen mode the second screen's panel is reset as well, but only when that
            // window exists.
            if (GlobalData.SysParainfo.OtherScreen == "双屏")
            {
                if (GlobalData.FrmTwo != null)
                {
                    GlobalData.FrmTwo.InitialPanel();
                }
            }
        }


        #region 初始化商品分类
        /// <summary>
		///初始化商品分类
		/// </summary>
        public void InitProductType()
        {
            //根据商品分类是否   1-正常显示-显示全部商品
            if (GlobalData.SysParainfo.ShowProductAllType == "1")
            {
                // With the two-level setting "1" the type query gets only the shop id and its
                // result is copied into a new list. Otherwise the query is called with the extra
                // argument 1.
                if ("1".Equals(GlobalData.SysParainfo.SystemTwoLevelCategories))
                {
                    typeList = DbService.QueryProductType(GlobalData.SPID).ToList();
                }
                else
                {
                    typeList = DbService.QueryProductType(GlobalData.SPID, 1);
                }
            }
            else
            {
                //根据商品分类是否   0-根据商品显示模块设置-显示商品
                typeList = DbService.QueryShowProductType(GlobalData.SPID);
            }

            // The hot-sale pseudo category uses ID -999999, which RefreshProductByType and
            // InitProductControls check for. It is also kept in currentType, so the hot-sale
            // settings dialog can reload it later.
            if (GlobalData.SysParainfo.UseHotSaleProduct == "1")//是否启用热销商品1启用0不启用
            {
                currentType = new typeInfo() { ID = -999999, Name = "热销商品" };
                typeList.Insert(0, currentType);
            }
        }
        #endregion

        #region 初始化商品分类控件
        /// <summary>
        /// 初始化商品分类控件
        /// </summary>
        public void InitProductTypeControls()
        {

            // Both tile lists are rebuilt from scratch on each call. ShowProductType later copies
            // them into the two category panels.
            categoryControls = new List<UserControl>(); ; //商品分类控件列表
            secondRowCategoryControls = new List<UserControl>(); ; //商品分类控件列表
            // The "all products" tile has ID 0, and RefreshProductByType treats that ID as the
            // whole catalog.
            UserControl allProductsTile = new UserControl();
            typeInfo allProductsType = new typeInfo();
            allProductsType.Name = "全部商品";
            allProductsType.ID = 0;
            allProductsType.SPID = GlobalData.SPID;
            allProductsTile.Content = allProductsType;
            allProductsTile.ContentTemplate = (DataTemplate)this.FindResource("商品分类模板");
            allProductsTile.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(ProductType_MouseLeftButtonUp);


            // sp1 keeps its first child. Any tiles added by earlier calls are removed before the
            // new "all products" tile is appended, so repeated calls do not stack tiles.
            if (sp1.Children.Count > 1)
            {
                //移除以前的商品分类   Remove():移除指定的元素.RemoveAt()移除指定位置的元素.RemoveRange(n开始下标,m数量)移除从第n个位置起的m个元素
                sp1.Children.RemoveRange(1, sp1.Children.Count - 1);//保留第一个,移除其余
            }
            sp1.Children.Add(allProductsTile);


            // This is the number of 90-unit-wide tiles that fit in categoryAreaWidth, cut down to
            // an integer. For example, 500 / 90 = 5.55, which gives 5.
            int showRowsCount = (int)(categoryAreaWidth / 90);//商品分类的个数
            int categoryPosition = 1;
            foreach (typeInfo categoryType in typeList)
            {
                categoryPosition++;
                UserControl categoryTile = new UserControl();

                // ProductTypeTemplateWidth is parsed with int.Parse for each category, so a value
                // that is not an integer throws FormatException.
                categoryType.ShowWidth = int.Parse(GlobalData.SysParainfo.ProductTypeTemplateWidth);//分类列表宽度
                categoryTile.Content = categoryType;
                categoryTile.ContentTemplate = (DataTemplate)this.FindResource("商品分类模板");
                categoryTile.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(ProductType_MouseLeftButtonUp);

                // categoryPosition is raised before the check, so the first category has value 2. With
                // categoryAreaWidth 540, showRowsCount is 6 and categories from the fifth onward
                // go to the second panel. When the two-row mode is off, all categories go to the
                // first panel.
                if (GlobalData.SysParainfo.PosMainShow2RowsType == "1" && categoryPosition > showRowsCount)
                {
                    secondRowCategoryControls.Add(categoryTile);
                }
                else
                {
                    categoryControls.Add(categoryTile);
                }
            }

            //加入全部商品
            typeList.Insert(0, allProductsType);
        }

        //商品分类鼠标左键抬起
        private void ProductType_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The tile's Content is the typeInfo it was built with, so the click handler gets its
            // category straight from the sender.
            typeInfo productType = (typeInfo)(sender as UserControl).Content;
            RefreshProductByType(productType);
        }


        /// <summary>
        /// 刷新商品列表
        /// </summary>
        /// <param name="productType"></param>
        public void RefreshProductByType(typeInfo productType)
        {
            // The previous category is deselected before the new one is marked, so only one
            // category is highlighted.
            if (selectedType != null)
            {
                selectedType.IsSelected = false;
            }
            productType.IsSelected = true;
            selectedType = productType;
            // ID 0 means all products. When ShowProductAllType is not "1", the list comes from the
            // display-module query instead of the full product query.
            if (productType.ID == 0)  //在商品分类里面点击的全部商品
            {
                if (GlobalData.SysParainfo.ShowProductAllType != "1")
                {
                    ShowProducts = DbService.QueryProductsByShowType(productType.SPID, false);
                }
                else
                {
                    ShowProducts = DbService.QueryProducts(productType.SPID, false);
                }
            }
            else if (productType.ID == 999999) //快捷套餐商品
            {
                // ID 999999 (positive, unlike the hot-sale ID) loads every product and keeps only
                // those with SuitFlag 1.
                ShowProducts = DbService.QueryProducts(productType.SPID, false).FindAll(p => p.SuitFlag == 1);
            }
            else if (productType.ID == -999999) //热销商品
            {
                ShowProducts = HotSaleProductService.GetProductByHotSale();
            }
            else//其他分类
            {
                // Any other category is queried by shop, its own ID and its PID.
                ShowProducts = DbService.QueryProducts(productType.SPID, productType.ID, productType.PID, false);
            }
            // The order matters here. InitPagination sets Goodscount, CurLinID and TotalPages,
            // which InitProductControls reads, and ShowProduct places the tiles that
            // InitProductControls built.
            StartIndex = 0;
            InitPagination();
            InitProductControls(StartIndex, Goodscount);
            ShowProduct();
        }

        /// <summary>
		///显示商品分类列表
		/// </summary>
        public void ShowProductType()
        {
            // Both panels are cleared and refilled from the lists built by
            // InitProductTypeControls, so that method must run first.
            CategoriesPanel.Children.Clear();
            foreach (UserControl usr in categoryControls)
            {
                CategoriesPanel.Children.Add(usr);
            }

            
            CategoriesPanel2.Children.Clear();
            foreach (UserControl usr in secondRowCategoryControls)
            {
                CategoriesPanel2.Children.Add(usr);
            }
        }
        #endregion
        #endregion

        #region 初始化商品控件
        /// <summary>
        ///初始化商品控件
        /// </summary>
        /// <param name="startIndex"></param>
        /// <param name="goodscount"></param>
        public void InitProductControls(int startIndex, int goodscount)
        {

            // Each tile is sized from the panel's actual width split by ShowGoodsCount. For
            // example, a width of 600 with 5 per row gives tiles 120 wide. ActualWidth is 0 before
            // WPF layout has run.
            productControls = new List<UserControl>();
            double aWidth = ShowPanel.ActualWidth;
            int rowGoodCount = int.Parse(GlobalData.SysParainfo.ShowGoodsCount);
            double itemWidth = (aWidth - 0) / rowGoodCount; //含单边border边框之后的宽度
            ShowPanel.ItemWidth = (aWidth) / rowGoodCount;

            // The height comes from productAreaHeight, not from ShowPanel's own size, and is split
            // by ShowGoodsRowCount.
            double aHeight = productAreaHeight;
            int rowGoodRowCount = int.Parse(GlobalData.SysParainfo.ShowGoodsRowCount);
            double itemHeight = (aHeight - 0) / rowGoodRowCount; //含单边border边框之后的高度
            ShowPanel.ItemHeight = (aHeight) / rowGoodRowCount;


            #region //计算每页显示的商品数
            // The goodscount and startIndex arguments are overwritten here. Page 1 keeps one slot
            // free for the next-page tile, and later pages keep two slots for previous and next.
            if (CurLinID == 1)
            {
                goodscount = Goodscount - 1;  //最后控件显示下一页
            }
            else
            {
                goodscount = Goodscount - 2; //计算出每页的商品数减去上下翻页的数量
            }
            #endregion

            #region //计算起始索引
            //计算起始索引
            if (CurLinID == 1)
            {
                // With Goodscount 12, page 1 shows indices 0–10. Page 2 starts at (2-1)*10+1 = 11
                // and shows 11–20, and page 3 starts at 21.
                startIndex = 0;
            }
            else
            {
                startIndex = (CurLinID - 1) * goodscount + 1; //计算出每页开始的索引值
            }
            #endregion

            #region //根据不同方式显示商品
            string templateKey = "商品模块2";   //默认商品模板

            // PosProductShowMode "2" switches every product tile to the other template.
            if (GlobalData.SysParainfo.PosProductShowMode == "2")
            {
                templateKey = "商品模块3";
            }
            #endregion

            #region //产生商品控件
            // The loop also stops at the end of ShowProducts, so the last page may show fewer
            // products than the slots allow.
            for (int i = startIndex; i < startIndex + goodscount && i < ShowProducts.Count; i++)
            {
                ShowProducts[i].ShowFontSize = int.Parse(GlobalData.SysParainfo.WordsModeFontSize);
                UserControl productTile = new UserControl();
                productTile.Content = ShowProducts[i];
                // The Tag "商品" marks product tiles; the hot-sale settings tile below carries the
                // same tag.
                productTile.Tag = "商品";
                productTile.ToolTip = ShowProducts[i].Name;
                productTile.ContentTemplate = (DataTemplate)this.FindResource(templateKey);
                productTile.Width = itemWidth;
                productTile.Height = itemHeight;
                productTile.MouseLeftButtonUp += new MouseButtonEventHandler(Goods_MouseLeftButtonUp);
                productControls.Add(productTile);
            }
            #endregion

            //产生上一页
            if (CurLinID > 1)
            {
                // The previous-page tile is added after the product tiles, so it comes after them
                // in the panel's order.
                UserControl pageUpTile = new UserControl();
                pageUpTile.ToolTip = "上一页";
                pageUpTile.Tag = "翻页上";
                pageUpTile.ContentTemplate = (DataTemplate)this.FindResource("上一页");
                pageUpTile.Width = itemWidth;
                pageUpTile.Height = itemHeight;
                pageUpTile.MouseLeftButtonUp += new MouseButtonEventHandler(PageUp_MouseLeftButtonUp);
                productControls.Add(pageUpTile);
            }

            //产生下一页
            if (CurLinID < TotalPages)
            {
                // The next-page tile appears only while pages remain after CurLinID.
                UserControl pageDownTile = new UserControl();
                pageDownTile.ToolTip = "下一页";
                pageDownTile.Tag = "翻页下";
                pageDownTile.ContentTemplate = (DataTemplate)this.FindResource("下一页");
                pageDownTile.Width = itemWidth;
                pageDownTile.Height = itemHeight;
                pageDownTile.MouseLeftButtonUp += new MouseButtonEventHandler(PageDown_MouseLeftButtonUp);
                productControls.Add(pageDownTile);
            }

            //设置热销商品
            if (selectedType.ID == -999999 && CurLinID == TotalPages)
            {
                // On the last page of the hot-sale category, an extra tile holding an empty
                // productInfo opens the hot-sale settings instead of adding to the bill.
                // selectedType must be set before this method runs, because its ID is read here.
                UserControl hotSettingTile = new UserControl();
                productInfo placeholderProduct = new productInfo();
                hotSettingTile.Content = placeholderProduct;
                hotSettingTile.ToolTip = "点击设置热销商品";
                hotSettingTile.Tag = "商品";
                hotSettingTile.ContentTemplate = (DataTemplate)this.FindResource("商品模块2");
                hotSettingTile.Width = itemWidth;
                hotSettingTile.Height = itemHeight;
                hotSettingTile.MouseLeftButtonUp += new MouseButtonEventHandler(usr_MouseLeftButtonUp);
                productControls.Add(hotSettingTile);
            }
        }

        //设置热销商品
        private void usr_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The dialog is modal. Only a true result reloads the hot-sale list through
            // currentType.
            ProductHotSetting hotSettingDialog = new ProductHotSetting();
            bool? result = hotSettingDialog.ShowDialog();
            if (result == true)
            {
                RefreshProductByType(currentType);
            }
        }
        #region 显示商品
        /// <summary>
        /// 显示商品
        /// </summary>
        public void ShowProduct()
        {
            // The panel's contents are replaced with the tiles from the last InitProductControls
            // call, and UpdateGQ runs only after they are in place.
            ShowPanel.Children.Clear();
            foreach (UserControl usr in productControls)
            {
                ShowPanel.Children.Add(usr);
            }
            UpdateGQ();
        }

        /// <summary>
        /// 清除商品
        /// </summary>
        public void ClearProduct()
        {
            ShowPanel.Children.Clear();
        }

        /// <summary>
        /// 显示全部商品
        /// </summary>
        public void ShowAllProduct()
        {
            // isAllProducts stays false while the list is reloaded and becomes true only after
            // allProductsList has been refilled.
            isAllProducts = false;
            // typeList[0] is the "all products" entry that InitProductTypeControls inserts at the
            // front, even when a hot-sale entry was inserted earlier.
            selectedType = typeList[0];
            selectedType.IsSelected = true;
            if (GlobalData.SysParainfo.ShowProductAllType != "1")
            {
                ShowProducts = DbService.QueryProductsByShowType(selectedType.SPID, false);
            }
            else
            {
                ShowProducts = DbService.QueryProducts(selectedType.SPID, false);
            }
            StartIndex = 0;
            InitPagination();
            InitProductControls(StartIndex, Goodscount);
            ShowProduct();
            // allProductsList is refilled with the same product references as ShowProducts, after
            // the grid is shown.
            allProductsList.Clear();
            allProductsList.AddRange(ShowProducts);
            isAllProducts = true;
        }

        /// <summary>
        /// 套餐选择商品界面显示全部商品
        /// </summary>
        public void MealShowAllProduct()
        {
            // This loads the full product list for the set-meal picker, whatever
            // ShowProductAllType is set to.
            MealSuitProduct = DbService.QueryProducts(GlobalData.SPID, false);
        }

        /// <summary>
        ///上一页鼠标左键抬起
        /// </summary>
        public void PageUp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // CurLinID is decremented first. If it drops below 1, it is put back to 1 and nothing
            // is rebuilt. InitProductControls recomputes the start index from CurLinID, so the
            // StartIndex passed in has no effect.
            CurLinID--;
            if (CurLinID >= 1)
            {
                //如果没小于1，那么切换到新的一页
                InitProductControls(StartIndex, Goodscount);
                ShowProduct();
            }
            else
            {
                CurLinID = 1;
            }
        }


        /// <summary>
        /// 下一页鼠标左键抬起
        /// </summary>
        public void PageDown_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Like paging up, but a page past TotalPages is clamped back to TotalPages without a
            // rebuild.
            CurLinID++;
            if (CurLinID <= TotalPages)
            {
                InitProductControls(StartIndex, Goodscount);
                ShowProduct();
            }
            else
            {
                CurLinID = TotalPages;
            }
        }
        /// <summary>
        /// 初始化分页
        /// </summary>
        private void InitPagination()
        {
            // Goodscount is the number of tile slots per page: tiles per row times rows.
            Goodscount = int.Parse(GlobalData.SysParainfo.ShowGoodsCount) * int.Parse(GlobalData.SysParainfo.ShowGoodsRowCount);

            CurLinID = 1;
            // Fewer products than slots fit on one page; an exactly equal count goes to the branch
            // below.
            if (ShowProducts.Count < Goodscount)
            {
                TotalPages = 1;
            }
            else
            {
                //计算有几页，然后向上取整
                double products = ShowProducts.Count - Goodscount + 1;
                // The first page holds Goodscount-1 products and later pages hold Goodscount-2
                // each. For example, with 30 products and 12 slots: 30-12+1 = 19, 19/10 rounds up
                // to 2, plus 1 gives 3 pages.
                TotalPages = (int)Math.Ceiling(products / (Goodscount - 2)) + 1;
            }
        }

        #endregion

        #region// 商品鼠标左键抬起                                                                                   
        /// <summary>
        /// 商品鼠标左键抬起
        /// </summary>
        public void Goods_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            #region //点击商品清单后，要选择商品
            // In order mode "2", the first click while IsOrder is false only turns IsOrder on and
            // refocuses the barcode box; no item is added.
            if (GlobalData.SysParainfo.IsSOpenTableJOrder == "2")
            {
                if (!IsOrder)
                {
                    IsOrder = true;
                    TxtBarCodeGetFocus();
                    return;
                }
            }
            #endregion

            #region //双击桌台后不点单
            // A pending double-click on a table uses up this click. The flag is cleared so that
            // the next click orders normally.
            if (GlobalData.EditTable != null)
            {
                if (GlobalData.EditTable._doubleClickedTable)
                {
                    GlobalData.EditTable._doubleClickedTable = false;
                    TxtBarCodeGetFocus();
                    return;
                }
            }
            #endregion

            productInfo product = (productInfo)(sender as UserControl).Content;

            // Products with StopFlag 1 show a message and are never added.
            if (product.StopFlag == 1)//点击已经停售的商品
            {
                CMessageBox.Show(Constants.ProductHasStop);
                return;
            }

            #region 更新缓存库存
            
            // OnlineUpdateGQ runs only when IsOnLine is true; IsGQ on its own triggers nothing
            // here.
            if(product.IsGQ|| IsOnLine)
            {
                if (IsOnLine)
                {
                    OnlineUpdateGQ();
                }
            }
            #endregion

            #region //检查粒度终端是否有库存
            //判断所有粒度是否有库存
            if (GlobalData.SysParainfo.MoreSpecRateGuQing != "1")
            {
                // Zero or negative stock blocks the product only if it is flagged IsGQ or has an
                // entry in GetProductWarnData; other products pass even at zero stock.
                if (product.leftOqty <= 0)
                {
                    if (product.IsGQ || (GetProductWarnData != null && GetProductWarnData.Where(g => g.productid == product.ID).Count() > 0))
                    {
                        CMessageBox.Show("该商品没有库存!");
                        return;
                    }
                }
            }
            else
            {
                // In per-spec stock mode, the block applies only to a product with no spec rows,
                // under the same zero-stock and IsGQ or warn-data conditions.
                List<productSpecInfo> specList = new List<productSpecInfo>();
                DbService.GetProductSpecList(product.ID, specList);
                if (specList.Count <= 0 && product.leftOqty <= 0)
                {
                    if (product.IsGQ || (GetProductWarnData != null && GetProductWarnData.Where(g => g.productid == product.ID).Count() > 0))
                    {
                        CMessageBox.Show("该粒度没有库存!");
                        return;
                    }
                }
            }
            #endregion

            #region //检查开桌台是否成功
            // A negative result from CheckerTable ends the click before anything is selected or
            // added.
            if (CheckerTable(product) < 0)
            {
                return;
            }
            #endregion

            if (CurrentProduct != null)
            {
                CurrentProduct.IsSelected = false;
            }
            CurrentProduct = product;
            CurrentProduct.IsSelected = true;
            // AddSuitProductList is emptied before the set-meal dialog can fill it for this
            // product.
            AddSuitProductList.Clear();

            #region 点击修改明细数量时触发
            if (CurrentProduct.SuitFlag == 1) //说明是套餐主商品
            {
                // For a set-meal main product, the child-product picker is shown modally, and only
                // an explicit false result stops here.
                GlobalData.SuitChooseProduct = new SuitChooseProduct(CurrentProduct);//选择子商品界面
                bool? result = GlobalData.SuitChooseProduct.ShowDialog();
                if (result == false)
                {
                    return;
                }
            }

            decimal GoodsNum;
            string BarCode = product.Code;   //根据筛选出来的商品 赋予商品条码，将来根据条码模糊查询出属于此商品的项

            // An existing bill line is matched by GoodsCode equal to the product's Code; the first
            // match wins.
            billItemInfo CurBillItem = MBillItemsList.FirstOrDefault(c => c.GoodsCode == BarCode);  //查询购物篮里面是否有当前商品，有则赋值。没有则为null
            // Lines merge only when SystemAutoAccumCount is "0". Otherwise each click adds a new
            // line, even for a product already in the bill. GoodsNum holds the quantity this click
            // adds and is used below to update stock.
            bool mergeIntoExistingLine = (CurBillItem != null && GlobalData.SysParainfo.SystemAutoAccumCount == "0");
            if (mergeIntoExistingLine)
            {
                CurBillItem.GoodsNum++;      //购物篮中已有该商品,数量加1
                GoodsNum = 1;
                UpdateBillItems(CurBillItem);       //更新购物篮中的商品明细项
            }
            else
            {
                //创建一条新的购物篮明细项
                CurBillItem = new billItemInfo(product);

                AddBillItems(CurBillItem, 0);

                GoodsNum = CurBillItem.GoodsNum;       //购物篮该商品数量 明细项的商品数量变为1,代表已经有了对应项小计
            }
            DebugFileUtil.NotesToFile("CurBillItem.GoodsName：" + CurBillItem.GoodsName + ",CurBillItem.GoodsNum：" + CurBillItem.GoodsNum + "，CurBillItem.GoodsAmountOrgWithAdd：" + CurBillItem.GoodsAmountOrgWithAdd);
            LoadX2X(CurBillItem,0);     //加载商品到购物篮

            //修改库存
            if (CurGQFlag == 1)
            {
                // Cached stock is changed only when CurGQFlag is 1, and the flag is reset to 0
                // afterwards.
                if (GlobalData.SysParainfo.MoreSpecRateGuQing == "1")
                {
                    //粒度更新库存判断
                    if (GetProductWarnData.Where(x => x.productid == product.ID).Count() > 0)//套餐起作用
                    {
                        if (CurBillItem.prodSpecList != null && CurBillItem.prodSpecList.Count() > 0)
                        {
                            // When the bill line has a spec matching product.SpecID, saleqty grows
                            // by GoodsNum times the spec's StockQty taken as an absolute value;
                            // for example, 1 × 0.5 adds 0.5. Otherwise it grows by GoodsNum.
                            productSpecInfo spe = CurBillItem.prodSpecList.Where(p => p.SpecID == product.SpecID).FirstOrDefault();

                            if (spe != null)
                            {
                                 GetProductWarnData.Where(x => x.productid == product.ID).First().saleqty += Math.Abs(GoodsNum * spe.StockQty);

                            }
                            else
                            {
                                GetProductWarnData.Where(x => x.productid == product.ID).First().saleqty += GoodsNum;

                            }
                        }
                        else
                        {
                            GetProductWarnData.Where(x => x.productid == product.ID).First().saleqty += GoodsNum;

                        }
                        //更新库存信息
                        UpdateGQ();
                    }
                }
                else //粒度判断
                {
                    // Without per-spec stock, the first warn-data entry for the product grows by
                    // GoodsNum, and then UpdateGQ runs.
                    if (GetProductWarnData.Where(x => x.productid == product.ID).Count() > 0)//套餐起作用
                    {
                        GetProductWarnData.Where(x => x.productid == product.ID).First().saleqty += GoodsNum;

                        //更新库存信息
                        UpdateGQ();
                    }
                }
                CurGQFlag = 0;
            }
            VisibleNumSpe(CurBillItem);
            #endregion

            // Focus returns to the barcode box on the success path too, as on the early returns
            // above.
            TxtBarCodeGetFocus();
        }
        #endregion
        #endregion
    }
}
