/*
 * Maintains the list of hot-sale product tiles in a paged grid, where products can be added,
 * reordered or removed and the changes are then saved. Items come from the service on load and can
 * be added by barcode scan, a product chooser dialog or a top-sales dialog; each add gets the next
 * sort number and is flagged as new. Reordering swaps or resets isort values, then re-sorts the
 * list and redraws from page 1. Removed rows go to a separate list, so Save can insert new rows,
 * update changed ones and mark stored removed rows with status -1. The grid is rebuilt from
 * HotSales and curPage after every change, always as InitPage, then InitProductControls, then
 * ShowProduct.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Controls;
using ZalroDex.Resources;

namespace ZalroDex.Ui.Main
{
    public partial class ProductHotSetting : NewWindow
    {
        /// <summary>
        /// Tiles for the page being shown, rebuilt by InitProductControls and copied into ShowPanel
        /// by ShowProduct.
        /// </summary>
        List<UserControl> controls;
        /// <summary>
        /// One-based index of the page on screen; InitPage resets it to 1 and the page buttons step
        /// it.
        /// </summary>
        private int curPage = 0;
        /// <summary>
        /// Despite the name, this holds the number of grid slots on one page (row * col) once
        /// InitPage has run.
        /// </summary>
        private int totalPage = 50; //数量
        /// <summary>
        /// Never changed from 0; it is passed as startIndex, which InitProductControls replaces
        /// with a value computed from curPage.
        /// </summary>
        private int page = 0;
        /// <summary>
        /// Number of pages needed for HotSales, worked out in InitPage and used to decide whether a
        /// next-page tile is added.
        /// </summary>
        private int totalPageCount = 0;
        /// <summary>
        /// These defaults are replaced from the window size in InitRowCol before the first layout.
        /// </summary>
        private int row = 5;
        private int col = 5;
        /// <summary>
        /// Working list in display order; tile i on page 1 is HotSales[i]. Reordering rebuilds it
        /// sorted by isort.
        /// </summary>
        private List<t_product_hot_Model> HotSales = new List<t_product_hot_Model>();
        /// <summary>
        /// Rows taken out since the last save; Save sends the stored ones (id &gt; 0) as status -1
        /// updates, then empties this list.
        /// </summary>
        private List<t_product_hot_Model> removedHotSales = new List<t_product_hot_Model>();
        /// <summary>
        /// The selected tile's model; its IsSelected flag is cleared whenever another item becomes
        /// current, so only this one is drawn selected.
        /// </summary>
        public t_product_hot_Model CurrentProductHotSale = null;
        /// <summary>
        /// Read by btnBack_Click to choose the dialog result.
        /// </summary>
        private bool IsSaveSuccess = false;
        private string _InputProductCode = string.Empty;
        /// <summary>
        /// Scanned or typed code; the setter raises a change notification so a bound text box
        /// follows the value.
        /// </summary>
        public virtual string InputProductCode
        {
            get { return _InputProductCode; }
            set
            {
                _InputProductCode = value;
                NotifyPropertyChanged("InputProductCode");
            }
        }
        public ProductHotSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sizes the grid from the window before loading, because InitRowCol reads ActualWidth and
        /// ActualHeight, which are only set once the window is laid out.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            HotSales = new List<t_product_hot_Model>();
            InitRowCol();
            Init();
            if (HotSales != null && HotSales.Count > 0)
            {
                CurrentProductHotSale = HotSales[0];
                CurrentProductHotSale.IsSelected = true;
            }
            TxtBarCode.Focus();
        }

        /// <summary>
        /// Works out how many 108 x 88 tiles fit, keeping 100 pixels of height for other controls.
        /// Example: a 1024 x 768 window gives row = (668 / 88) = 7 and col = 1024 / 108 = 9.
        /// </summary>
        private void InitRowCol()
        {
            //宽度
            int width = 108;
            //高度
            int height = 88;
            row = (int)((ActualHeight - 100) / height);
            col = (int)(ActualWidth / width);
        }

        /// <summary>
        /// Loads the saved items from the service, replacing HotSales, and draws page 1.
        /// </summary>
        private void Init()
        {
            HotSales = HotSaleProductService.GetProductHotSale();
            InitPage();
            InitProductControls(page, totalPage);
            ShowProduct();
        }

        /// <summary>
        /// Redraws from page 1 without reloading, used after the list changes in place.
        /// </summary>
        private void RefreshProducts()
        {
            InitPage();
            InitProductControls(page, totalPage);
            ShowProduct();
        }

        /// <summary>
        /// 初始化总页面数等
        /// </summary>
        private void InitPage()
        {
            // Page 1 uses one slot for the next button, and later pages use two for previous and
            // next, so the page count below subtracts those slots.
            totalPage = col * row ;
            curPage = 1;

            // With 25 slots, 24 items fit on one page; 25 items give ceiling(1 / 23) + 1 = 2
            // pages; 48 items give ceiling(24 / 23) + 1 = 3 pages.
            totalPageCount = HotSales.Count < totalPage ? 1 : (int)Math.Ceiling((HotSales.Count - totalPage+1) / (double)(totalPage-2))+1;
        }

        /// <summary>
        /// Builds one tile per item on curPage plus paging tiles; the two arguments are overwritten
        /// with values derived from curPage and totalPage.
        /// </summary>
        public void InitProductControls(int startIndex, int goodscount)
        {
            controls = new List<UserControl>();
            double width = ShowPanel.ActualWidth;
            int col = this.col;
            double controlwidth = (width - 0) / col;
            ShowPanel.ItemWidth = width / col;

            int row = this.row;
            double height = ShowPanel.ActualHeight;
            double controlheight = (height - 0) / row;
            ShowPanel.ItemHeight = height / row;
            // Page 1 shows totalPage - 1 items (one slot for next); other pages show totalPage - 2
            // (previous and next).
            if (curPage == 1)
            {
                goodscount = totalPage - 1;
            }
            else
            {
                goodscount = totalPage - 2;
            }
            if (curPage == 1)
            {
                startIndex = 0;
            }
            else
            {
                // The +1 accounts for page 1 holding one more item than the others. With 25 slots,
                // page 2 starts at 23 + 1 = 24 and page 3 at 2 * 23 + 1 = 47.
                startIndex = (curPage - 1) * goodscount + 1;
            }
            // The Count bound stops the last page short when it is not full.
            for (int i = startIndex; i < startIndex + goodscount && i < HotSales.Count; i++)
            {
                // Parses the configured font size into each model for the item template; a
                // non-numeric setting throws here.
                HotSales[i].ShowFontSize = int.Parse(AppGlobalInfo.SysParainfo.WordsModeFontSize);
                UserControl control = new UserControl();
                control.Content = HotSales[i];
                // The model is the tile's Content, which Goods_MouseLeftButtonUp reads back to
                // find the clicked item.
                control.ContentTemplate = (DataTemplate)FindResource("ItemTemplate");
                control.Width = controlwidth;
                control.Height = controlheight;
                control.MouseLeftButtonUp += Goods_MouseLeftButtonUp;
                controls.Add(control);
            }
            // The previous tile follows the item tiles, and the next tile comes after it, so both
            // sit at the end of the grid.
            if (curPage > 1)
            {
                UserControl frontPage = new UserControl();
                frontPage.ToolTip = "上一页";
                frontPage.ContentTemplate = (DataTemplate)FindResource("FrontPageTemplate");
                frontPage.Width = controlwidth;
                frontPage.Height = controlheight;
                frontPage.MouseLeftButtonUp += PageUp_MouseLeftButtonUp;
                controls.Add(frontPage);
            }
            // No next tile on the last page, which is why a single page can use every slot for
            // items.
            if (curPage < totalPageCount)
            {
                UserControl afterPage = new UserControl();
                afterPage.ToolTip = "下一页";
                afterPage.ContentTemplate = (DataTemplate)FindResource("AfterPageTemplate");
                afterPage.Width = controlwidth;
                afterPage.Height = controlheight;
                afterPage.MouseLeftButtonUp += PageDown_MouseLeftButtonUp;
                controls.Add(afterPage);
            }
        }

        /// <summary>
        /// Moves the selection to the clicked tile's model, clearing the old one first so only one
        /// tile shows as selected.
        /// </summary>
        public void Goods_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var goods = (t_product_hot_Model)((UserControl)sender).Content;
            if (CurrentProductHotSale != null)
            {
                CurrentProductHotSale.IsSelected = false;
            }
            CurrentProductHotSale = goods;
            CurrentProductHotSale.IsSelected = true;
        }


     
        /// <summary>
        /// Only curPage changes; totalPageCount is kept because the list itself is unchanged.
        /// </summary>
        public void PageUp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            curPage--;
            InitProductControls(page, totalPage);
            ShowProduct();
        }

        /// <summary>
        /// The next tile is only added while curPage &lt; totalPageCount, so this stays within the
        /// page count.
        /// </summary>
        public void PageDown_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            curPage++;
            InitProductControls(page, totalPage);
            ShowProduct();
        }



        /// <summary>
        /// Replaces the panel's children with the current tile list.
        /// </summary>
        public void ShowProduct()
        {
            ShowPanel.Children.Clear();
            foreach (var item in controls)
            {
                ShowPanel.Children.Add(item);
            }
        }


        /// <summary>
        /// Enter submits the code; the box is cleared afterwards even when the code was rejected.
        /// </summary>
        private void TxtBarCode_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    {
                        OnScanEnter();
                        InputProductCode = "";
                        break;
                    }
            }
        }

        /// <summary>
        /// Adds the product matching the entered code, unless it is unknown or already in the list,
        /// then selects it and redraws from page 1.
        /// </summary>
        private void OnScanEnter()
        {
            InputProductCode = InputProductCode.Trim();
            if (String.IsNullOrWhiteSpace(InputProductCode)) return;
            productInfo barCode = null;
            List<productInfo> scanSum = new List<productInfo>();
            // Fills scanSum with matches for the code; only the first match is used.
            DbService.QueryProducts(scanSum, AppGlobalInfo.SPID, InputProductCode, false);
            if (scanSum.Count() > 0) barCode = scanSum[0];
            if (barCode == null)
            {
                CMessageBox.Show(StringResources.GoodsInfononexistence + InputProductCode + ".");
                return;
            }
            // Duplicates are detected by product id, so the same product can't appear twice.
            var item = HotSales.FirstOrDefault(c => c.productid == barCode.ID);
            if (item != null)
            {
                CMessageBox.Show(StringResources.GoodsInfoExists + item.name + ".");
                return;
            }

            AddGoodsInfo(barCode);

            // The newly added item is last in HotSales, so it becomes the selection, though the
            // view returns to page 1.
            if (CurrentProductHotSale != null)
            {
                CurrentProductHotSale.IsSelected = false;
            }
            if (HotSales != null && HotSales.Count > 0)
            {
                CurrentProductHotSale = HotSales.Last();
                if (CurrentProductHotSale != null)
                {
                    CurrentProductHotSale.IsSelected = true;
                }
            }
            InitPage();
            InitProductControls(page, totalPage);
            ShowProduct();
            TxtBarCode.Focus();
        }

        /// <summary>
        /// Appends a new row with the next sort number. Example: existing isort values 3, 7 and 5
        /// give 8; an empty list gives 1.
        /// </summary>
        private void AddGoodsInfo(productInfo barCode, int saleqty=0)
        {
            int sort = 0;
            if (HotSales.Count > 0)
            {
                sort = HotSales.Max(c => c.isort);

            }
            sort ++;

            // appupdateflag 1 marks a row Save must insert (together with id == 0); reorder and
            // remove keep a 1 instead of overwriting it.
            HotSales.Add(new t_product_hot_Model
            {
                appupdateflag = 1,
                spid = AppGlobalInfo.SPID,
                sid=AppGlobalInfo.SID,
                productid = barCode.ID,
                code = barCode.Code,
                name = barCode.Name,
                price1 = barCode.Price1,
                isort = sort,
                status = 1,
                saleqty = saleqty,
                macno = BaseService.GetDeviceCode(AppGlobalInfo.SPID),
                createtime = BaseService.GetNow(),
                updatetime = BaseService.GetNow(),
                operid = Int32.Parse(BaseService.GetLoginUserId())
            });
        }

        /// <summary>
        /// Opens the chooser with a list it then reads after the dialog closes; products already
        /// present are skipped.
        /// </summary>
        private void BtnSelectProduct_Click(object sender, RoutedEventArgs e)
        {
            var productInfos = new List<productInfo>();
            // The dialog is also stored in AppGlobalInfo.ChooseProduct.
            AppGlobalInfo.ChooseProduct = new ChooseProduct(productInfos);
            bool? dialog = AppGlobalInfo.ChooseProduct.ShowDialog();
            if (dialog != true) return;
            if (productInfos.Count<=0) return;
            foreach (var item in productInfos)
            {
                var listitem = HotSales.FirstOrDefault(c => c.productid == item.ID);
                if (listitem != null) continue;
                AddGoodsInfo(item);
            }
            if (CurrentProductHotSale != null)
            {
                CurrentProductHotSale.IsSelected = false;
            }
            if (HotSales != null && HotSales.Count > 0)
            {
                CurrentProductHotSale = HotSales.Last();
                if (CurrentProductHotSale != null)
                {
                    CurrentProductHotSale.IsSelected = true;
                }
            }
            InitPage();
            InitProductControls(page, totalPage);
            ShowProduct();
            TxtBarCode.Focus();
        }
        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            // The result follows IsSaveSuccess; the OK path sets DialogResult itself after saving.
            if (IsSaveSuccess)
            {
                DialogResult = true;
            }
            else
            {
                DialogResult = false;
            }
            Close();
        }

        /// <summary>
        /// Reorders one item by changing isort, re-sorts HotSales, redraws from page 1 and
        /// reselects the moved item by product id. An unknown mode string returns before anything
        /// changes.
        /// </summary>
        private void RemoveToNextOrUp(t_product_hot_Model item,String upOrDown)
        {
            if (HotSales.Count <= 0) return;
            var curgoodsid = item.productid;
            int minSortOrder = 0;
            int maxSortOrder = 0;
            switch (upOrDown)
            {
                // Places the item before all others with min - 1, so isort can reach 0 or go
                // negative, e.g. min 1 gives 0.
                case "RemoveToStart":
                    {
                        minSortOrder = HotSales.Min(c => c.isort);
                        // A row still flagged 1 keeps that flag so Save inserts it instead of
                        // updating; other rows get 3, which Save treats as an update.
                        item.isort = minSortOrder - 1;
                        if (item.appupdateflag != 1)
                        item.appupdateflag = 3;
                        item.updatetime = BaseService.GetNow();
                        break;
                    }
                case "RemoveToEnd":
                    {
                        maxSortOrder = HotSales.Max(c => c.isort);
                        item.isort = maxSortOrder + 1;
                        if (item.appupdateflag != 1)
                        item.appupdateflag = 3;
                        item.updatetime = BaseService.GetNow();
                        break;
                    }
                // Swaps isort with the list neighbour; this matches the on-screen order because
                // HotSales is kept sorted after each reorder. Nothing happens for the first item.
                case "RemoveToUp":
                    {
                        var currentIndex = HotSales.IndexOf(item);
                        if (currentIndex > 0)
                        {
                            var curSortOrder = item.isort;
                            var upgoods = HotSales[currentIndex - 1];
                            item.isort = upgoods.isort;
                            if (item.appupdateflag != 1)
                            item.appupdateflag = 3;
                            item.updatetime = BaseService.GetNow();
                            upgoods.isort = curSortOrder;
                            if (upgoods.appupdateflag != 1)
                            upgoods.appupdateflag = 3;
                            upgoods.updatetime = BaseService.GetNow();
                        }
                        break;
                    }
                case "RemoveToNext":
                    {
                        var currentIndex = HotSales.IndexOf(item);
                        // The last item has no next neighbour, so it stays put.
                        if (currentIndex < HotSales.Count - 1)
                        {
                            var curSortOrder = item.isort;
                            var nextgoods = HotSales[currentIndex + 1];
                            item.isort = nextgoods.isort;
                            if (item.appupdateflag != 1)
                            item.appupdateflag = 3;
                            item.updatetime = BaseService.GetNow();
                            nextgoods.isort = curSortOrder;
                            if (nextgoods.appupdateflag != 1)
                            nextgoods.appupdateflag = 3;
                            nextgoods.updatetime = BaseService.GetNow();
                        }
                        break;
                    }
                default:
                    return;
            }
            // Re-sorting turns the changed isort values into the new list and tile order.
            HotSales = HotSales.OrderBy(c => c.isort).ToList();
            RefreshProducts();
            if(CurrentProductHotSale!=null)
                CurrentProductHotSale.IsSelected = false;
            // Reselects by product id because the sort built a new list, and the item's index has
            // changed.
            CurrentProductHotSale = HotSales.FirstOrDefault(c => c.productid== curgoodsid);
            if (CurrentProductHotSale != null)
            {
                CurrentProductHotSale.IsSelected = true;
            }
        }


        private void BtnRemoveToStart_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentProductHotSale != null)
            {
                RemoveToNextOrUp(CurrentProductHotSale, "RemoveToStart");
            }
        }

        private void BtnRemoveToUp_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentProductHotSale != null)
            {
                RemoveToNextOrUp(CurrentProductHotSale, "RemoveToUp");
            }
        }

        private void BtnRemoveToNext_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentProductHotSale != null)
            {
                RemoveToNextOrUp(CurrentProductHotSale, "RemoveToNext");
            }
        }

        private void BtnRemoveToEnd_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentProductHotSale != null)
            {
                RemoveToNextOrUp(CurrentProductHotSale, "RemoveToEnd");
            }
        }



        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // After a confirmed save, the result is set to true and, when online, the upload runs
            // on a background STA thread so the window doesn't wait for it.
            if (CMessageBox.Show(StringResources.ConfirmSaveTip, StringResources.TipInfoCaption, CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
            {
                if (Save())
                {
                    CMessageBox.Show(Constants.SaveSuccess);
                    DialogResult = true;
                    if (AppGlobalInfo.main.IsOnLine)
                    {
                        try
                        {
                            // The catch covers creating and starting the thread; the upload itself
                            // runs outside it.
                            Thread newThread = new Thread(new ThreadStart(() => 
                                                           HotSaleProductService.UploadHotSaleProducts()));
                            newThread.SetApartmentState(ApartmentState.STA);
                            newThread.IsBackground = true;
                            newThread.Start();

                        }
                        catch (Exception tex)
                        {
                            LogTextHelper.NotesToFile("维护快捷键：" + tex.Message);
                        }
                    }
                }
                else
                {
                    CMessageBox.Show(Constants.SaveFail);
                }
            }
        }

        /// <summary>
        /// Writes pending changes through the service in two passes: inserts for new rows, then one
        /// update batch for changed rows and removed rows.
        /// </summary>
        private bool Save()
        {
            // New rows are flag 1 with no stored id.
            var productHotSales = HotSales.ToList().FindAll(c => c.appupdateflag == 1 && c.id == 0);
            if (productHotSales != null && productHotSales.Count > 0)
            {
                HotSaleProductService.InsertProductHotSale(productHotSales);
            }
            // Stored rows with any nonzero flag, from a reorder or an earlier add, are sent as
            // updates.
            var upProductHotSales = HotSales.ToList().FindAll(c => c.appupdateflag > 0 && c.id > 0);
            // Removed rows that were never stored (id 0) are just dropped, since there is nothing
            // in storage to mark.
            var removeupProductHot = removedHotSales.FindAll(c => c.id > 0);
            foreach (var item in removeupProductHot)
            {
                item.status = -1;
                // Removed rows are marked status -1 and, unless flagged 1, flag 2.
                if (item.appupdateflag != 1)
                item.appupdateflag = 2;
            }
            upProductHotSales.AddRange(removeupProductHot);
            if (upProductHotSales.Count > 0)
            {
                HotSaleProductService.UpdateProductHotSale(upProductHotSales);
            }
            // Emptied so that a second save does not send the same removals again.
            removedHotSales.Clear();
            return true;
        }

        /// <summary>
        /// After confirmation, moves every item to the removed list and leaves nothing selected.
        /// </summary>
        private void BtnClear_Click(object sender, RoutedEventArgs e)
        {
            if (HotSales.Count <= 0) return;
            if (CMessageBox.Show(StringResources.ConfirmDeleteTip, StringResources.TipInfoCaption, CMessageBoxButton.YesNO) != CMessageBoxResult.Yes) return;
            removedHotSales.AddRange(HotSales);
            HotSales.Clear();
            RefreshProducts();
            CurrentProductHotSale = null;
        }

        /// <summary>
        /// Removes the selected item, then selects the first remaining one, if any.
        /// </summary>
        private void BtnRemove_Click(object sender, RoutedEventArgs e)
        {
            if (HotSales.Count <= 0) return;
            if (CurrentProductHotSale == null)
            {
                CMessageBox.Show("请先选择要删除的商品。");
                return;
            }
            CurrentProductHotSale.IsSelected = false;
            // Kept in removedHotSales so Save can mark a stored row as removed.
            removedHotSales.Add(CurrentProductHotSale);
            HotSales.Remove(CurrentProductHotSale);
            RefreshProducts();
            if (HotSales.Count > 0)
            {
                CurrentProductHotSale = HotSales[0];
                CurrentProductHotSale.IsSelected = true;
            }
        }


        /// <summary>
        /// Adds the items ticked in the top-sales dialog, skipping products already listed; the
        /// dialog's item objects are taken into HotSales as they are.
        /// </summary>
        private void BtnHotProduct_Click(object sender, RoutedEventArgs e)
        {
            ProductHotTopSales window = new ProductHotTopSales();
            bool? dialog = window.ShowDialog();
            if (dialog != true) return;
            // Returns if the dialog was cancelled or nothing was ticked.
            if (window.HotProductList==null||window.HotProductList.Where(c=>c.IsSelected).Count()<=0)return;
            int sorder = 0;
            if (HotSales.Count > 0)
            {
                // Sort numbers continue from the current maximum, one per added item, as in
                // AddGoodsInfo.
                sorder = HotSales.Max(c => c.isort);
            }
            foreach (var item in window.HotProductList)
            {
                if (!item.IsSelected)continue;
                var listitem = HotSales.FirstOrDefault(c => c.productid == item.productid);
                if (listitem != null) continue;
                listitem = item;
                sorder++;
                // These fields are filled in on the dialog's object, and fields not set here keep
                // the values from that dialog.
                listitem.appupdateflag = 1;
                listitem.spid = AppGlobalInfo.SPID;
                listitem.sid = AppGlobalInfo.SID;
                listitem.isort = sorder;
                listitem.status = 1;
                listitem.macno = BaseService.GetDeviceCode(AppGlobalInfo.SPID);
                listitem.createtime = BaseService.GetNow();
                listitem.updatetime = BaseService.GetNow();
                listitem.operid = Int32.Parse(BaseService.GetLoginUserId());
                HotSales.Add(listitem);
            }
            if (CurrentProductHotSale != null)
            {
                CurrentProductHotSale.IsSelected = false;
            }
            if (HotSales != null && HotSales.Count > 0)
            {
                CurrentProductHotSale = HotSales.Last();
                if (CurrentProductHotSale != null)
                {
                    CurrentProductHotSale.IsSelected = true;
                }
            }
            // Redraws from page 1 with the last added item selected and focus back in the barcode
            // box.
            InitPage();
            InitProductControls(page, totalPage);
            ShowProduct();
            TxtBarCode.Focus();
        }
    }
}
