/*
 * Runs a stock-shortage picking screen: category buttons load products, which are paged into
 * controls in ShowPanel, and clicking a product adds, selects, unselects or removes its entries in
 * ListSource, the collection bound to listPanel. Shortage records live in productWarnInfoList,
 * which each product click reloads before reading, and addlistPanel merges them into ListSource
 * for one product. ProductPageinit sets PageCount, PageIndex and MaxPageIndex; InitProductControls
 * then builds the page and ShowProduct puts it on screen, and every category or paging change runs
 * these in that order. After each change to ListSource, WGridX is copied onto every entry and the
 * list is bound again.
 */
using System; 
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Controls;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// GuQing.xaml 的交互逻辑
    /// </summary> 
    public partial class GuQing : NewWindow
    {
        /// <summary>
        /// 商品列表添加数据
        /// </summary>
        public void addlistPanel(productInfo product)
        {
            // Nothing is added until shortage data is loaded; with an empty productWarnInfoList,
            // ListSource is left as it is.
            if (productWarnInfoList.Count() > 0)
            {
                List<productSpecInfo> specList = new List<productSpecInfo>();//根所有商品信息
                string productNamewithSpec =string.Empty;

              
                // Both calls are given the same specList to fill; the lookups below take only the
                // first spec matching an ID.
                ZalroDex.Service.DbService.GetProductSpecList(product.ID, specList); 
                DbService.GetProductSpecListWithName(product.ID, specList);

                // The per-spec path is taken when the product has two or more shortage records, or
                // one record that names a spec (specid not 0); one record with specid 0 goes to
                // the whole-product branch below.
                if (productWarnInfoList.Where(Pi => Pi.productid == product.ID).Count() > 1 || productWarnInfoList.Where(Pi => Pi.productid == product.ID).First().specid != 0)
                {

                    // Spec entries are added only for products that have specs and a SuitFlag
                    // other than 1; otherwise this branch adds nothing.
                    if (specList.Count > 0 && product.SuitFlag != 1)//如果是多规格的组合商品
                    {
                        // Entries are added only while none of this product's spec entries are in
                        // ListSource, so a repeat call for the same product adds no duplicates.
                        if (ListSource.Where(Pi => (Pi.productid == product.ID && Pi.specid != 0)).Count() == 0)
                        {
                            List<ProductWarnInfo> pwList = productWarnInfoList.Where(Pi => Pi.productid == product.ID).ToList();
                            foreach (var pw in pwList)
                            {
                                // A record whose spec ID is not in specList is still added, but
                                // keeps the name and price it already had.
                                if (specList.Where(Pi => Pi.ID == pw.specid).Count() > 0)
                                {
                                    // Example: product "Tea" with spec "Large" gives "Tea/Large",
                                    // and the price is that spec's Price1 as text.
                                    pw.productName = product.Name + "/" + specList.Where(Pi => Pi.ID == pw.specid).First().Name;
                                    pw.Price = specList.Where(Pi => Pi.ID == pw.specid).First().Price1.ToString();
                                }
                                ListSource.Add(pw);
                            }
                        }
                    }
                }
                else if (productWarnInfoList.Where(Pi => Pi.productid == product.ID).Count() == 1)
                {
                    // A single whole-product record is added once, named and priced from the
                    // product itself.
                    if (ListSource.Where(Pi => (Pi.productid == product.ID)).Count() == 0)
                    {
                        ProductWarnInfo pw = productWarnInfoList.Where(Pi => Pi.productid == product.ID).First();
                        pw .productName = product.Name;
                        pw.Price = product.Price1.ToString();
                        ListSource.Add(pw);
                    }
                } 
                foreach (var item in ListSource)
                {
                    // Older entries get the current WGridX too, not only the ones just added.
                    item.WGridX = WGridX;
                }
                listPanel.ItemsSource = ListSource;

                double lastoffset = OrderScroller.VerticalOffset;//  获取上一次的滚动位置
                double extheight = OrderScroller.ExtentHeight;//获取上一次滚条的高
                // Scrolling to the extent height moves the view to the end, where the new entries
                // were appended.
                OrderScroller.ScrollToVerticalOffset(extheight);//设置滚条位置
            }
        }
 

        /// <summary>
        /// 点击商品控件
        /// </summary>
        private void ProductControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The sender's Content must be a productInfo; any other content makes the cast throw.
            productInfo product = (productInfo)((UserControl)sender).Content;
            List<productSpecInfo> prosList = new List<productSpecInfo>();
            productInfo newproduct = new productInfo();
            string CName = string.Empty;
            // specid_GQ stays 0 unless the spec dialog returns a spec, and 0 sends the product
            // down the single-item paths below.
            int specid_GQ = 0;
            specid_GQ = 0;
            // Mode 1 reads shortage data from the main machine, any other mode asks the
            // server, so this click always works on fresh shortage data.
            if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.Sqlite).ToString())
            {
                productWarnInfoList = TableService.TGetProductWarnData();//在主机获取缺货信息
            }
            else
            {
                productWarnInfoList = ClientSynRequest.GetProductWarnData(); //网络获取缺货信息
            }
            //获取商品规格 
            ZalroDex.Service.DbService.GetProductSpecListWithName(product.ID, prosList);
            // 如果已经添加过了 则不再添加
            foreach (productSpecInfo pc in prosList)
            {
                // The spec flags are copied only when the product is already in the list; each
                // spec takes the selected state of its own entry and the shortage record of its own spec.
                if (ListSource.Where(i => i.productid == product.ID).Count() > 0)
                {
                    // A spec is marked selected only when its own entry exists and is Selected.
                    if (ListSource.Where(i => i.productid == product.ID && i.specid == pc.ID && i.Selected).Count() > 0)
                    {
                        pc.IsSelected = true;
                    }
                    else
                    {
                        pc.IsSelected = false;
                    }

                    if (productWarnInfoList.Where(Pi => Pi.productid == product.ID && Pi.specid == pc.ID).Count() > 0)
                    {
                        pc.IsGQ = true;
                        // leftOqty and PWInfo both come from the first shortage record for this
                        // product and spec.
                        pc.leftOqty = productWarnInfoList.Where(Pi => Pi.productid == product.ID && Pi.specid == pc.ID).First().leftOqty;
                        pc.PWInfo = productWarnInfoList.Where(Pi => Pi.productid == product.ID && Pi.specid == pc.ID).First();
                    }
                }
            }
            //Pc和产品规格关联
            if (CStatic.SysParainfo.MoreSpecRateGuQing != "2")
            {
                // The dialog opens only when MoreSpecRateGuQing is not "2" and the product has
                // specs and a SuitFlag other than 1; otherwise specid_GQ stays 0.
                if (prosList.Count > 0 && product.SuitFlag != 1)//如果是多规格的组合商品
                {
                    SpecSelect ss = new SpecSelect("~2漏~计~~%格");
                    ss.ISGQprodSpecList = prosList;
                    ss.newproduct = product;
                    // Cancelling leaves the list untouched; on OK the dialog's name, spec ID,
                    // product and spec list replace the local ones, so the IsSelected flags set in
                    // it drive the multi-spec branch below.
                    if (ss.ShowDialog() == true)
                    {
                        CName = ss.CName;
                        specid_GQ = ss.SpecID;
                        newproduct = ss.newproduct;
                        prosList = ss.ISGQprodSpecList;
                    }
                    else
                    {
                        return;
                    }

                }
            }
            // Example: with specid_GQ 0 any entry for the product counts, so nothing is added;
            // with specid_GQ 5 only an entry with specid 5 counts, so another spec of the same
            // product can still be added.
            if (ListSource.Where(i => (i.productid == product.ID && (specid_GQ == 0 || i.specid == specid_GQ))).Count() == 0) //产品列表里面没有这个商品(或没有选中的规格)
            {
                if (specid_GQ == 0)//单规格商品
                { 
                    // A short product puts its own PWInfo in the list, with Selected, name and
                    // price set first.
                    if (product.IsGQ) //缺货商品
                    {
                         product.PWInfo.Selected = true;
                        product.PWInfo.productName = product.Name;
                        product.PWInfo.Price = product.Price1.ToString();
                        ListSource.Add(product.PWInfo);
                        product.IsSelected = true;
                    }
                    else //非缺货商品
                    {
                        // A product with no shortage record gets a fresh entry with warnqty and
                        // saleqty 0, marked IsNew and IsWarnChange, using product.ID as both id
                        // and productid.
                        ListSource.Add(new ProductWarnInfo()
                        {
                            IsWarnChange = true,
                            Selected = true,
                            id = product.ID,
                            productid = product.ID,
                            sid = SID,
                            spid = shopId,
                            IsNew = true,
                            productName = product.Name,
                            specid = product.SpecID,
                            warnqty = 0,
                            saleqty = 0,
                            Price = product.Price1.ToString()
                        });
                        product.IsSelected = true;
                    }

                }
                else //多规格商品
                {
                    // The chosen spec is looked up in prosList; its IsGQ decides whether the
                    // product's shortage record is reused or a new entry is made.
                    if (prosList.Where(i => i.ID == specid_GQ).First().IsGQ)
                    {
                        newproduct.PWInfo.Selected = true;
                        newproduct.PWInfo.productName = CName;
                        // This entry is priced from GoodsPrice, while the new entry below uses
                        // Price1.
                        newproduct.PWInfo.Price = newproduct.GoodsPrice.ToString();
                        ListSource.Add(newproduct.PWInfo);
                        product.IsSelected = true;
                    } 
                    else
                    {
                        // The new entry takes the dialog's CName and the chosen spec ID.
                        ListSource.Add(new ProductWarnInfo()
                        {
                            Selected = true,
                            IsWarnChange = true,

                            id = newproduct.ID,
                            productid = newproduct.ID,
                            sid = SID,
                            spid = shopId,
                            IsNew = true,
                            
                            productName = CName,
                            specid = specid_GQ,
                            warnqty = 0,
                            saleqty = 0,
                            Price = newproduct.Price1.ToString()
                        });
                        product.IsSelected = true;
                    }
                } 
                double lastoffset = OrderScroller.VerticalOffset;
                double extheight = OrderScroller.ExtentHeight;
                // The view scrolls to the end, where the added entry sits.
                OrderScroller.ScrollToVerticalOffset(extheight);
            }
            else  //产品列表里面有这个商品1
            {
                // For a single-spec product a click toggles: unselected selects its first entry;
                // selected clears Selected on a short product's entry but removes a non-short
                // product's entry.
                if (specid_GQ == 0) //单规格商品
                {
                    if (product.IsSelected == false)
                    {
                        // IsC only holds the result of the conditional; the assignment inside it
                        // is what sets Selected on the first entry.
                        bool IsC = (ListSource.Where(Pi => Pi.productid == product.ID).Count() > 0) ? ListSource.Where(Pi => Pi.productid == product.ID).First().Selected = true : false;
                        product.IsSelected = true;
                    }
                    else if (product.IsSelected == true)
                    {
                        if (product.IsGQ)
                        {
                            bool IsC = (ListSource.Where(Pi => Pi.productid == product.ID).Count() > 0) ? ListSource.Where(Pi => Pi.productid == product.ID).First().Selected = false : false;
                        }
                        else
                        {
                            // Removal happens only with exactly one entry; with two or more
                            // nothing is removed, yet the product is still marked unselected
                            // below.
                            if (ListSource.Where(Pi => Pi.productid == product.ID).Count() == 1)
                            {
                                ListSource.Remove(ListSource.Where(Pi => Pi.productid == product.ID).First());
                            }
                        }
                        product.IsSelected = false;
                    } 
                }
                else //多规格商品
                {
                    // Each spec's IsSelected, as returned by the dialog, decides its entry:
                    // unselected short specs stay but are cleared, other unselected specs are
                    // removed, and selected specs are marked selected and changed; entries are
                    // matched by specid alone.
                    foreach (productSpecInfo ps in prosList)
                    {
                        if (ps.IsSelected== false)
                        {
                            if (ps.IsGQ)
                            {
                                // A sold-out spec may have no entry in the list; then there is
                                // nothing to unselect.
                                if (ListSource.Where(Pi => Pi.specid == ps.ID).Count() > 0)
                                {
                                    ListSource.Where(Pi => Pi.specid == ps.ID).First().Selected = false;
                                    ListSource.Where(Pi => Pi.specid == ps.ID).First().IsWarnChange = false;
                                }
                            } 
                            else
                            {
                                // As with single-spec products, a spec entry is removed only when
                                // exactly one entry has that specid.
                                if (ListSource.Where(Pi => Pi.specid == ps.ID).Count() == 1)
                                {
                                    ListSource.Remove(ListSource.Where(Pi => Pi.specid == ps.ID).First());
                                }
                            }
                            // isListSelectEnabled is set false and then true with nothing in between, so
                            // the list ends with it true either way.
                            isListSelectEnabled = false;

                            isListSelectEnabled = true;
                        }
                        else
                        {
                            // A spec is selected here only when it has an entry: a picked spec
                            // without one went to the branch above that adds it.
                            ListSource.Where(Pi => Pi.specid == ps.ID).First().Selected = true;
                            isListSelectEnabled = false;
                            ListSource.Where(Pi => Pi.specid == ps.ID).First().IsWarnChange = true;
                            isListSelectEnabled = true;

                        }
                    }
                    
                    // The product control stays selected while at least one of its specs is
                    // selected.
                    if (prosList.Where(i => i.IsSelected == true).Count() > 0)
                    {
                        product.IsSelected = true;
                    }
                    else
                    {
                        product.IsSelected = false; 
                    }

                }
            }
  
            // Entries added or changed above get the current WGridX before the list is bound
            // again.
            foreach (var item in ListSource)
            {
                item.WGridX = WGridX;
            }       
            listPanel.ItemsSource = ListSource;
            // Any unselected entry hides BtnAllChoose and shows BtnAllCancel; when all entries are
            // selected, or the list is empty, the reverse holds.
            if (ListSource.Where(i => i.Selected == false).Count() > 0)
            {
                BtnAllChoose.Visibility = Visibility.Hidden;
                BtnAllCancel.Visibility = Visibility.Visible;
            }
            else
            {
                BtnAllChoose.Visibility = Visibility.Visible;
                BtnAllCancel.Visibility = Visibility.Hidden;
            }
            // The typed code is cleared and focus goes back to the barcode box, ready for the next
            // entry.
            InputProductCode = "";
            TxtBarCode.Focus();
        }
        /// <summary>
        /// 上
        /// </summary>
        private void pageUp_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            //向上滚动
            isListSelectEnabled = false;
            // isAllCheckEnabled is cleared while AllCheck is reset, likely so the checkbox handler
            // ignores this change; it is set again straight after.
            isAllCheckEnabled = false;
            AllCheck.IsChecked = false;
            isAllCheckEnabled = true;
            // Example: offset 500 with a viewport of 300 scrolls to 200.
            double lastoffset = OrderScroller.VerticalOffset;
            double viewheight = OrderScroller.ViewportHeight;
            OrderScroller.ScrollToVerticalOffset(lastoffset - viewheight);

            isListSelectEnabled = true;
        }

        /// <summary>
        /// 下
        /// </summary>
        private void pagedowm_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            //向下滚动
            isListSelectEnabled = false;
            // As on page up, AllCheck is reset while isAllCheckEnabled is false, and list
            // selection is off during the scroll.
            isAllCheckEnabled = false;
            AllCheck.IsChecked = false;
            isAllCheckEnabled = true;
            double lastoffset = OrderScroller.VerticalOffset;
            double viewheight = OrderScroller.ViewportHeight;
            // Example: offset 200 with a viewport of 300 scrolls to 500.
            OrderScroller.ScrollToVerticalOffset(lastoffset + viewheight);

            isListSelectEnabled = true;
        }

        /// <summary>
        /// 商品中类上
        /// </summary>
        public void PageUp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Example: at PageIndex 1 this gives 0, which is not above 0, so PageIndex goes back
            // to 1 and nothing is reloaded.
            PageIndex--;
            if (PageIndex > 0)
            {
                // The page index passed in is curPageIndex, not PageIndex, so which page is shown
                // depends on how InitProductControls uses these fields.
                InitProductControls(curPageIndex, PageCount);
                ShowProduct();
            }
            else
            {
                PageIndex = 1;
            }
        }

        /// <summary>
        /// 商品中类下
        /// </summary>
        public void PageDown_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The index moves first and is pulled back if it passes MaxPageIndex.
            PageIndex++;
            // Going past the last page, MaxPageIndex, snaps back to it without reloading.
            if (PageIndex <= MaxPageIndex)
            {
                InitProductControls(curPageIndex, PageCount);
                ShowProduct();
            }
            else
            {
                PageIndex = MaxPageIndex;
            }
        }

        /// <summary>
        /// 初始化 商品大分类列表
        /// </summary>
        public void InitProductTypeControls()
        {
            #region 初始化点击列表数据

            // Both button lists are rebuilt from nothing on each call.
            lstCategories2 = new List<UserControl>();
            lstCategories3 = new List<UserControl>();

            // The first button is an "all shortage" type with ID 0, which the click handler turns
            // into a query for every product of its SPID.
            UserControl guqtype = new UserControl();
            typeInfo guqtinfo = new typeInfo();
            guqtinfo.Name = "全部缺货";
            guqtinfo.ID = 0;
            guqtinfo.SPID = CStatic.Company;
            guqtype.Content = guqtinfo;
            guqtype.ContentTemplate = (DataTemplate)this.FindResource("MainDataTempalteType");
            guqtype.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(UserControl_MouseLeftButtonUp);
            //如果不是第一次添加
            if (sp1.Children.Count >1)
            {
                // sp1 keeps its first child; every later child is removed before the all-shortage
                // button is added again.
                sp1.Children.RemoveRange(1, sp1.Children.Count-1);
            }
            sp1.Children.Add(guqtype);
            // Each type button is taken as 90 units wide, so this is how many fit in one row of
            // width buttonWidth.
            int buttonsPerRow = (int)(buttonWidth / 90);//计算两行情况下，一行显示不下的按钮个数
            // i starts at 1, so the all-shortage button counts as the first place in the row.
            // Example: buttonWidth 450 gives 5 per row, and in two-row mode the fifth type (i = 6)
            // onward goes to lstCategories3.
            int i = 1;
            foreach (var p in productTypes)
            {
                i++;
                UserControl pload = new UserControl();
                pload.Content = p;
                pload.ContentTemplate = (DataTemplate)this.FindResource("MainDataTempalte");
                pload.PreviewMouseLeftButtonUp += UserControl_MouseLeftButtonUp;
                //两行显示，用于计算一行显示不下的按钮
                if (CStatic.SysParainfo.PosMainShow2RowsType == "1" && i > buttonsPerRow)
                {
                    lstCategories3.Add(pload);
                }
                else
                {
                    lstCategories2.Add(pload);
                }
            }
            // The all-shortage type is inserted at index 0, which is the entry ShowAllProduct
            // reads as productTypes[0].
            productTypes.Insert(0,guqtinfo);
            #endregion
        }

        /// <summary>
        /// 点击商品分类
        /// </summary>
        void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The previous type is cleared before the new one is set, so only one type shows as
            // selected.
            typeInfo currentT = (typeInfo)((UserControl)sender).Content;
            if (CategoriesInfoTemp != null)
            {
                CategoriesInfoTemp.IsSelected = false;
            }
            currentT.IsSelected = true;
            CategoriesInfoTemp = currentT;
            // ID 0 loads all products of the SPID, ID 999999 keeps only those with SuitFlag 1, and
            // any other ID queries by ID and PID.
            if (currentT.ID == 0)//全部商品
            {

                lstSource = DbService.QueryProducts(currentT.SPID, false);
            }
            else if (currentT.ID == 999999)//组合商品
            {

                lstSource = DbService.QueryProducts(currentT.SPID, false).FindAll(p => p.SuitFlag == 1);
            }
            else
            {

                lstSource = DbService.QueryProducts(currentT.SPID, currentT.ID, currentT.PID,false);
            }
            //商品分成多页，当前第几页
            curPageIndex = 0;
            ProductPageinit();
            InitProductControls(curPageIndex, PageCount);
            ShowProduct();
        }

        /// <summary>
        /// 显示商品
        /// </summary>
        public void ShowProduct()
        {
            // The panel is cleared first, so the new page replaces the old one instead of being
            // appended.
            ShowPanel.Children.Clear();
            foreach (UserControl p in lstProductPage)
            {
                ShowPanel.Children.Add(p);
            }
        }
        /// <summary>
        /// 清除显示
        /// </summary>
        public void ClearProduct()
        {
            ShowPanel.Children.Clear();
        }

        /// <summary>
        /// 显示所有商品
        /// </summary>
        public void ShowAllProduct()
        {
            // productTypes[0] must exist; once InitProductTypeControls has run it is the ID 0
            // type.
            CategoriesInfoTemp = productTypes[0];
            CategoriesInfoTemp.IsSelected = true;
            lstSource = DbService.QueryProducts(CategoriesInfoTemp.SPID, false);
            // GoodsName is filled from Name only on the first load; the flag then stops later
            // calls from doing it again.
            if (isFirstProductLoad)
            {
                foreach (var p in lstSource)
                {
                    p.GoodsName = p.Name;
                }
                isFirstProductLoad = false;
            }
            curPageIndex = 0;
            ProductPageinit();
            InitProductControls(curPageIndex, PageCount);
            ShowProduct();
            // allProducts is refilled with the full product list each time all products are shown.
            allProducts.Clear();
            allProducts.AddRange(lstSource);
        }
        void ProductPageinit()
        {
            //商品分成多页，每页显示个数:行列数
            PageCount = int.Parse(CStatic.SysParainfo.ShowGoodsCount) * int.Parse(CStatic.SysParainfo.ShowGoodsRowCount);

            PageIndex = 1;
            //商品分页数
            if (lstSource.Count < PageCount)
            {
                MaxPageIndex = 1;
            }
            else
            {
                double iProductCountPage = lstSource.Count - PageCount + 1;   //小于第一页显示的个数就显示一页
                // Later pages are counted as holding PageCount − 2 products. Example: PageCount 10
                // and 25 products give 25 − 10 + 1 = 16, 16 / 8 = 2, ceiling 2, plus 1 = 3 pages.
                MaxPageIndex = (int)Math.Ceiling(iProductCountPage / (PageCount - 2)) + 1;
            }
        }
    }
}
