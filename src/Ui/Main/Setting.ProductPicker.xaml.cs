/*
 * Lets the user bind dishes to a printer: category buttons are built from typeItems, clicking one
 * loads that category's products into productItems, and the current page of them is wrapped in
 * productControls and copied into ShowPanel. Selection lives on each productInfo's IsSelected
 * flag, set by clicks, the select-all box and the code entry box, and is summarised in
 * SelProductInfo. The save buttons insert printProductInfo rows for currProductPrinter, skipping
 * dishes already present in PrintProductDetailList. RefreshProductByType sets pageCount and resets
 * currPage, so it must run before the page buttons give meaningful pages.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// Setting.xaml 的交互逻辑
    /// </summary>
    public partial class Setting : NewWindow
    {
        /// <summary>
        /// currPage is incremented before the range check. With pageCount 3 on page 3 it becomes 4
        /// and is set back to 3. With an empty category pageCount is 0, so the counter ends at 0.
        /// </summary>
        public void PageDown_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            currPage++;
            // Past the last page the counter is pulled back to pageCount, so paging stays within
            // range and the controls are not rebuilt.
            if (currPage <= pageCount)
            {
                // The controls are rebuilt before ShowProduct, which only copies productControls into
                // the panel.
                InitProductControls(pageStartIndex, pageSize);
                ShowProduct();
            }
            else
            {
                currPage = pageCount;
            }

            // The page label is refreshed in both branches, so it always shows the value currPage
            // was clamped to.
            PageShowInfo = "共：" + pageCount + "页 ,当前: " + currPage + "页";
        }
        //商品的点击事件，该事件用于改变商品显示的颜色
        public void Goods_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The productInfo is reached through the clicked control's Content, so toggling
            // IsSelected changes the shared item itself, and that flag survives paging because
            // controls are rebuilt around the same objects.
            if (((productInfo)((UserControl)sender).Content).IsSelected)
            {
                ((productInfo)((UserControl)sender).Content).IsSelected = false;
            }
            else
            {
                ((productInfo)((UserControl)sender).Content).IsSelected = true;
            }
            if (currShownType != null)
            {
                int selectedCount = 0;
                // Counts selections over every item of the loaded category, not only the current
                // page.
                foreach (var item in productItems)
                {
                    if (item.IsSelected)
                    {
                        selectedCount++;
                    }
                }
                SelProductInfo = currShownType.Name + "已选择" + selectedCount + "个,共" + productItems.Count + "个商品";
            }
        }
        /// <summary>
        /// Clears and refills ShowPanel from productControls, so it must follow InitProductControls
        /// to show the current page.
        /// </summary>
        public void ShowProduct()
        {
            ShowPanel.Children.Clear();
            foreach (UserControl item in productControls)
            {
                ShowPanel.Children.Add(item);
            }
        }
        /// <summary>
        /// 确定->保存选择的商品
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // A printer must be chosen first, because each inserted row takes
            // currProductPrinter.ID.
            if(currProductPrinter == null)
            {
                CMessageBox.Show(Constants.InputPrintFirst);
                return;
            }
            // Only products of the loaded category are saved, including selected ones on pages not
            // currently shown.
            foreach (productInfo item in productItems)
            {
                if (item.IsSelected)
                {
                    // A dish already bound (its productdetailid) is skipped, so re-saving never
                    // adds a duplicate; the other dishes of its type can still be bound.
                    var printProduct = (from p in PrintProductDetailList.ToList() where p.productdetailid == item.ID select p).FirstOrDefault();
                    if (printProduct == null)
                    {
                        printProduct = new printProductInfo();
                        // IType is 2 for dish-level bindings; ProductID receives the category ID
                        // (TypeID) while productdetailid holds the dish ID.
                        printProduct.IType = 2;
                        printProduct.SID = GlobalData.SID;
                        printProduct.PrinterID = currProductPrinter.ID;
                        printProduct.ProductID = item.TypeID;
                        printProduct.productdetailid = item.ID;
                        DbService.InsertPrintProductInfo(printProduct);
                    }
                }
            }
            // LoadPrintProductInfo runs once after all inserts, not after each one.
            LoadPrintProductInfo();
            CMessageBox.Show("保存成功");
        }
        /// <summary>
        /// 全选
        /// </summary>
        private void chkAllProduct_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so comparing with true treats an indeterminate state
            // like unchecked.
            if (chkAllProduct.IsChecked == true)
            {
                foreach (var item in productItems)
                {
                    item.IsSelected = true;
                }
                if (currShownType != null)
                {
                    // After select-all the selected count equals the total, so productItems.Count
                    // is used for both numbers.
                    SelProductInfo = currShownType.Name + "已选择" + productItems.Count + "个,共" + productItems.Count + "个商品";
                }
            }
            else
            {
                foreach (var item in productItems)
                {
                    item.IsSelected = false;
                }
                if (currShownType != null)
                {
                    SelProductInfo = currShownType.Name + "已选择" + 0 + "个,共" + productItems.Count + "个商品";
                }
            }
        }
        /// <summary>
        /// 输入条码
        /// </summary>
        private void TxtBarCode_KeyUp(object sender, KeyEventArgs e)
        {
            // Acts only on Return with non-blank input; other keys and whitespace-only text do
            // nothing.
            if (e.Key == Key.Return && !string.IsNullOrWhiteSpace(InputProductCode))
            {
                var code = InputProductCode.Trim();
                // The code is upper-cased, and Spell and Name are compared exactly, so a match
                // needs the stored value in the same case.
                code = code.ToUpper();
                if (currShownType != null)
                {
                    if (productItems.Where((p) => p.Spell == code || p.Name == code).Count() > 0)
                    {
                        foreach (var item in productItems)
                        {
                            if (item.Spell == code || item.Name == code)
                            {
                                item.IsSelected = true;
                                // Only the first matching item is selected; an entry never clears
                                // a selection.
                                break;
                            }
                        }
                        int selectedCount = 0;
                        foreach (var item in productItems)
                        {
                            if (item.IsSelected)
                            {
                                selectedCount++;
                            }
                        }
                        SelProductInfo = currShownType.Name + "已选择" + selectedCount + "个,共" + productItems.Count + "个商品";
                    }
                    else
                    {
                        // Shown when no item in the loaded category matches either field.
                        CMessageBox.Show(currShownType.Name+"没有此商品信息");
                    }
                }
                else
                {
                    CMessageBox.Show("请选择商品种类");
                }                
            }
        }
        private void TxtBarCode_KeyDown(object sender, KeyEventArgs e)
        {
         
        }
        /// <summary>
        /// 全部保存
        /// </summary>
        private void btnOkAll_Click(object sender, RoutedEventArgs e)
        {
            if (currProductPrinter == null)
            {
                CMessageBox.Show(Constants.InputPrintFirst);
                return;
            }
            List<productInfo> products = new List<productInfo>();
            // Loads every product for GlobalData.SPID, so this ignores the shown category and the
            // selection flags.
            products = DbService.QueryProducts(GlobalData.SPID, false);//查询所有的商品
            foreach (productInfo item in products)
            {
                // Same check as the selected save: a dish already bound is skipped.
                var printProduct = (from p in PrintProductDetailList.ToList() where p.productdetailid == item.ID select p).FirstOrDefault();
                if (printProduct == null)
                {
                    printProduct = new printProductInfo();
                    printProduct.IType = 2;
                    printProduct.SID = GlobalData.SID;
                    printProduct.PrinterID = currProductPrinter.ID;
                    printProduct.ProductID = item.TypeID;
                    printProduct.productdetailid = item.ID;
                    DbService.InsertPrintProductInfo(printProduct);
                }
            }
            LoadPrintProductInfo();
            CMessageBox.Show("保存所有商品成功");
        }
        /// <summary>
        /// 删除打印机绑定商品
        /// </summary>
        private void btnDelAllProduct_Click(object sender, RoutedEventArgs e)
        {
            string ShowRemove = "确定删除所有打印商品？";
            // Deletion runs only on Yes. DelPrintProductInfo is called with no printer argument.
            CMessageBoxResult result = CMessageBox.Show(ShowRemove, "提示", CMessageBoxButton.YesNO);
            if (result == CMessageBoxResult.Yes)
            {
                DbService.DelPrintProductInfo();
                LoadPrintProductInfo();
                CMessageBox.Show("删除成功");
            }
            else
            {
                return;
            }
        }

        //商品分类
        public void InitProductType()
        {
            typeItems = DbService.QueryProductType(GlobalData.SPID).ToList();
        }

        //生成分类按钮；两行显示时，第一行放不下的放到第二行
        public void InitProductTypeControls()
        {
            typeControlsRow1 = new List<UserControl>();
            typeControlsRow2 = new List<UserControl>();
            // The cast truncates: a width of 500 gives 5 types per row, so with 7 types and
            // two-row mode on, the 6th and 7th go to row 2.
            int typesPerRow = (int)(categoriesWidth / 90);
            int i = 0;
            foreach (typeInfo p in typeItems)
            {
                i++;
                UserControl typeControl = new UserControl();
                typeControl.Content = p;
                typeControl.ContentTemplate = (DataTemplate)FindResource("SettingTypeTemplate");
                // Each loop iteration captures its own p, so every button refreshes with its own
                // category.
                typeControl.MouseLeftButtonUp += (s, e) => RefreshProductByType(p);
                // When PosMainShow2RowsType is not "1", every type goes into row 1 and row 2 stays
                // empty.
                if (GlobalData.SysParainfo.PosMainShow2RowsType == "1" && i > typesPerRow)
                {
                    typeControlsRow2.Add(typeControl);
                }
                else
                {
                    typeControlsRow1.Add(typeControl);
                }
            }
        }

        /// <summary>
        /// Both panels are cleared before refilling, so repeated calls never duplicate buttons.
        /// </summary>
        public void ShowProductType()
        {
            CategoriesPanel.Children.Clear();
            foreach (UserControl item in typeControlsRow1)
            {
                CategoriesPanel.Children.Add(item);
            }
            CategoriesPanel2.Children.Clear();
            foreach (UserControl item in typeControlsRow2)
            {
                CategoriesPanel2.Children.Add(item);
            }
        }

        //按分类显示商品，ID 为 0 时显示全部商品
        public void RefreshProductByType(typeInfo type)
        {
            currShownType = type;
            // A category ID of 0 loads all products; otherwise the query is filtered by ID and
            // PID.
            productItems = type.ID == 0 ? DbService.QueryProducts(GlobalData.SPID, false) : DbService.QueryProducts(GlobalData.SPID, type.ID, type.PID, false);
            currPage = 1;
            // Ceiling division: 25 items at 10 per page gives (25+9)/10 = 3 pages; 0 items gives 0
            // pages.
            pageCount = (productItems.Count + pageSize - 1) / pageSize;
            InitProductControls(pageStartIndex, pageSize);
            ShowProduct();
            PageShowInfo = "共：" + pageCount + "页 ,当前: " + currPage + "页";
        }

        //当前页（currPage，从 1 起）的商品按钮，每页 goodscount 个
        public void InitProductControls(int startIndex, int goodscount)
        {
            productControls = new List<UserControl>();
            // The passed start index is replaced by one derived from currPage: page 3 at 10 per
            // page skips 20 items.
            startIndex = (currPage - 1) * goodscount;
            foreach (productInfo p in productItems.Skip(startIndex).Take(goodscount))
            {
                UserControl item = new UserControl();
                item.Content = p;
                item.ContentTemplate = (DataTemplate)FindResource("SettingGoodsTemplate");
                // Every rebuild creates new controls with a fresh handler, and Skip/Take simply
                // yields fewer items on a short last page.
                item.MouseLeftButtonUp += Goods_MouseLeftButtonUp;
                productControls.Add(item);
            }
        }

        public void PageUp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Decrementing below 1 resets currPage to 1 without rebuilding, leaving the first page
            // as it is.
            currPage--;
            if (currPage > 0)
            {
                InitProductControls(pageStartIndex, pageSize);
                ShowProduct();
            }
            else
            {
                currPage = 1;
            }
            PageShowInfo = "共：" + pageCount + "页 ,当前: " + currPage + "页";
        }
    }
}
