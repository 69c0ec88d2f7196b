/*
 * Lets the user pick items from the suit groups of one product and hands the chosen items back to
 * the main window. Window_Loaded loads the product's groups and their items from DbService and
 * copies the stock warning data. InitList then fills one numbered panel per group with clickable
 * item controls. A click toggles IsSelected and enforces the group's MaxSelect by summing Qty,
 * while IsCSelected marks at most one focused item per panel, which btnNum_Click needs before it
 * opens the quantity dialog. The confirm button checks stop flags and stock, then writes the
 * selection to GlobalData.main.AddSuitProductList and sets DialogResult.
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
using System.Windows.Media;
using System.Windows.Shapes;

namespace ZalroDex.Ui.Main
{
    public partial class SuitChooseProduct : Controls.NewWindow
    {
        /// <summary>
        /// Set only by the one-argument constructor; Window_Loaded reads its ID and Name, so the
        /// window has to be built with that constructor.
        /// </summary>
        private productInfo productInfo;
        private List< suitInfo> SuitList;
        private List< suitProductInfo> suitProductList;
      /// <summary>
      /// The item last clicked, unless the click was refused for zero stock; it is set even when
      /// the click deselects it, and btnNum_Click uses it as the target for quantity entry.
      /// </summary>
      public suitProductInfo SelectSuitProduct;
        /// <summary>
        /// Replaced in Window_Loaded with a DeepClone of the main window's warning data; InitList
        /// looks up remaining stock here by product ID and spec ID.
        /// </summary>
        private List<ProductWarnInfo> _productWarndata = new List<ProductWarnInfo>();
        /// <summary>
        /// Holds the WrapPanel that InitList is currently filling; only InitList uses it.
        /// </summary>
        WrapPanel panel;
        /// <summary>
        /// Raises NotifyPropertyChanged so a binding picks up the new title, which Window_Loaded
        /// sets after the lists are built.
        /// </summary>
        public virtual string title
        {
            get { return _title; }
            set
            {
                _title = value;
                NotifyPropertyChanged("title");
            }
        }
        private string _title = "";
       
        public SuitChooseProduct()
        {
            this.InitializeComponent();
        }
		 public SuitChooseProduct(productInfo prod)
        {
            _productWarndata = new List<ProductWarnInfo>();
            _title = "";

            productInfo = prod;
            this.InitializeComponent();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _productWarndata = GlobalData.main.GetProductWarnData.DeepClone();
            SuitList = new List<suitInfo>();

            suitProductList = new List<suitProductInfo>();
            DbService.GetSuitInfo(productInfo.ID,SuitList);

            DbService.GetSuitProductInfo(productInfo.ID,suitProductList);

            // Every loaded item gets SuitFlag 1 before it is displayed.
            foreach (var suitProduct in suitProductList)
            {
                suitProduct.SuitFlag = 1;
            }
            // Must run after both lists are filled, since groups and items are matched by SuitID
            // here.
            InitList();
         

            title = "当前产品：" + productInfo.Name;
        }

        /// <summary>
        /// Groups map to XAML elements by position: the nth suit (counting from 1) uses
        /// WrapPanel{n}, txtGroupName{n}, txtGroupDesc{n} and Line{n}. If any of these is missing,
        /// that suit is skipped but index still advances, so the third suit always uses the third
        /// set. Suits beyond the last named panel are not shown.
        /// </summary>
        private void InitList()
        {
            int index = 0;
            foreach (var sp in SuitList)
            {
                var suit = sp;
                index++;
                var wrapP = main.GetChildsByBlueName<WrapPanel>("WrapPanel" + index);
                if (wrapP.Count > 0)
                {
                    var txtp1 = main.GetChildsByBlueName<TextBlock>("txtGroupName" + index);
                    if (txtp1.Count <= 0)
                    {
                        continue;
                    }
                    var txtp2 = main.GetChildsByBlueName<TextBlock>("txtGroupDesc" + index);
                    if (txtp2.Count <= 0)
                    {
                        continue;
                    }
                    var linep = main.GetChildsByBlueName<Line>("Line" + index);
                    if (linep.Count <= 0)
                    {
                        continue;
                    }
                    
                    txtp1[0].Visibility = Visibility.Visible;
                    // A blank name is written back into the suit, so the limit message in
                    // productcontrol_Click also uses the generated name.
                    if (string.IsNullOrWhiteSpace(suit.Name))
                    {
                        suit.Name = "套餐" + index;
                    }
                    txtp1[0].Text = suit.Name;

                    linep[0].Visibility = Visibility.Visible;

                     List<suitProductInfo> suitDetail = this.suitProductList.FindAll(c=>c.SuitID==suit.ID);
                    // The header sums Qty over all items of the group, not only the selected ones;
                    // for example, items with Qty 1, 1 and 2 and MaxSelect 3 show 4/3.
                    if (suit.MaxSelect > 0)
                    {
                        txtp2[0].Visibility = Visibility.Visible;
                        int count = (int)suitDetail.Sum(p => p.Qty);
                        txtp2[0].Text = "(至多选" + count + "/" + suit.MaxSelect + "份）";
                    }
                    panel = wrapP[0];
                    panel.Children.Clear();


                    foreach (var p in suitDetail)
                    {
                        var prod = p;
                        // Stopped items are never preselected, even when they are marked as
                        // default.
                        if (prod.DefSelect == 1 && prod.StopFlag != 1)
                        {
                           prod.IsSelected = true;
                        }

                        // The spec name is appended to Name in place, so the displayed name and
                        // later messages include it.
                        if (!String.IsNullOrWhiteSpace(prod.SpecName))
                        {
                            prod.Name += "(" + prod.SpecName + ")";
                        }
                        var itemcontrol = new UserControl();
                        // Takes the first warning entry with the same product and spec; null means
                        // no stock entry, which the later stock checks treat as no limit.
                        if (this._productWarndata.Where(g => g.productid == prod.ProductID && g.specid == prod.SpecID).Count() > 0)
                        {
                            prod.leftOqty = this._productWarndata.Where(g => g.productid == prod.ProductID && g.specid == prod.SpecID).First().leftOqty.ToString();
                        }
                        else
                        {
                            prod.leftOqty = null;
                        }

                        itemcontrol.Content = prod;
                        // The "template" resource renders the item, and mouse-up is handled in the
                        // preview phase so the click reaches productcontrol_Click.
                        itemcontrol.ContentTemplate = (DataTemplate)this.FindResource("template");
                        itemcontrol.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(productcontrol_Click);
                        panel.Children.Add(itemcontrol);
                    }
                }
            }
        }
        private void productcontrol_Click(object sender, MouseButtonEventArgs e)
        {

            var ctl = (UserControl)sender;
         


            var product = (suitProductInfo)ctl.Content;
            if (product == null)
            {
                return;
            }
               //当前条目已经无库存不允许点击
            if (product.leftOqty != null && Convert.ToDecimal(product.leftOqty) == 0)
            {
                product.IsCSelected = false;
                product.IsSelected = false;
                return;
            
            }

            // The toggle happens before the limit check, so the check below sees this item as
            // already selected.
            product.IsSelected = !product.IsSelected;

            SelectSuitProduct = product;
            if (product.IsSelected)
            {
                // NoCheckbox clears the focus on every sibling first, so only this item stays
                // focused in its panel.
                NoCheckbox(ctl);
                product.IsCSelected = true;
                var suidinfo = SuitList.FirstOrDefault(c =>c.ID==product.SuitID);
                if (suidinfo != null)
                {
                    if (suidinfo.MaxSelect > 0)
                    {
                        // For example, with MaxSelect 2, two other selected items at Qty 1 and
                        // this one at Qty 1, the count is 3, so IsSelected is reverted while
                        // IsCSelected stays true.
                        var spCt = suitProductList.FindAll(c => c.SuitID == suidinfo.ID && c.IsSelected);
                        int count = (int)spCt.Sum(p => p.Qty);
                        if (count > suidinfo.MaxSelect)
                        {
                            product.IsSelected = false;
                            CMessageBox.Show(suidinfo.Name + "，至多只能选择" + suidinfo.MaxSelect + "份！");
                            return;
                        }
                    }
                }
            }
            else
            {
                product.IsCSelected = false;
               
            }

        }


        /// <summary>
        /// Takes the visual parent of the clicked control as its WrapPanel and clears IsCSelected
        /// on the children whose runtime type name is exactly UserControl.
        /// </summary>
        public void NoCheckbox(UserControl ct)
        {
            WrapPanel panl = (WrapPanel)VisualTreeHelper.GetParent(ct);
            foreach (UIElement com in panl.Children)
            {

                if (com.GetType().Name == "UserControl")
                {
                    var pct = (suitProductInfo)((System.Windows.Controls.UserControl)com).Content;

                    pct.IsCSelected = false;
                }
            }

        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {

            // Cleared first, so each early return below leaves the main window with an empty list.
            GlobalData.main.AddSuitProductList.Clear();

            // A selected stopped item blocks the whole confirmation before any stock is checked.
            var nonebtnData = suitProductList.FirstOrDefault(c => c.IsSelected && c.StopFlag == 1);
            if (nonebtnData != null)
            {
                CMessageBox.Show(Constants.SelectStopFlagSuitProdWarning);
                return;
            }

            var productdata = suitProductList.FindAll(c =>  c.IsSelected);
            // Fails when the remaining stock is below the item's Qty; for example, leftOqty "1"
            // with Qty 2 stops here, and items with null leftOqty are never caught.
            var noStockProduct = productdata.FirstOrDefault(c => c.leftOqty != null && Convert.ToDecimal(c.leftOqty) < c.Qty);

            if (noStockProduct != null)
            {
                CMessageBox.Show("产品 " + noStockProduct.Name + " 库存不足，上架库存为" + string.Format(noStockProduct.leftOqty, "0.00") + "(本单开台前的库存量为0时也与此消息显示条件相同，请注意查看本单剩余库存)");
                return;
            }
            // Replaced with a new list built from the current selection.
            GlobalData.main.AddSuitProductList = suitProductList.FindAll(c => c.IsSelected);
            if (GlobalData.main.AddSuitProductList.Count <= 0)
            {
                string warntext = "您没有选择任何套餐中的商品，是否继续加入当前商品？";
                var res = CMessageBox.Show(warntext, "提示", ZalroDex.Controls.CMessageBoxButton.YesNO);
                if (res == Controls.CMessageBoxResult.No)
                {
                    return;
                }
            }
            else
            {
                if(GlobalData.main.AddSuitProductList.Where(p=>p.leftOqty!=null&&Convert.ToDecimal(p.leftOqty)<=0).Count()>0){

                        // Walks backwards so removing an item does not shift the indexes still to
                        // be visited.
                        for (int i = GlobalData.main.AddSuitProductList.Count-1; i >=0; i--)
                        {
                            var temp = GlobalData.main.AddSuitProductList[i];
                            if (temp.leftOqty!=null&&Convert.ToDecimal(temp.leftOqty) <= 0)
                            {
                                GlobalData.main.AddSuitProductList.Remove(temp);
                            }
                        }

                }
                
            }

            // Setting DialogResult to true makes the caller's ShowDialog return true.
            DialogResult = true;
            Close();
            }
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // A false result tells the caller to ignore AddSuitProductList.
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Scrolls up by one viewport height; btnNext_Click does the same downwards.
        /// </summary>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            var height = PanelScroller.VerticalOffset;
            var height2 = PanelScroller.ViewportHeight;

            PanelScroller.ScrollToVerticalOffset(height - height2);
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            var height = PanelScroller.VerticalOffset;
            var height2 = PanelScroller.ViewportHeight;

            PanelScroller.ScrollToVerticalOffset(height + height2);
        }

        private void btnNum_Click(object sender, RoutedEventArgs e)
        {

            // A focused item is needed; SelectSuitProduct alone can still point to an item that
            // was deselected.
            if (this.SelectSuitProduct == null||this.suitProductList.Where(c=>c.IsCSelected).Count()==0)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
                return;
            }
            int tempCount = 0;
            // When the focused dish is selected, the quantity limit is the group maximum minus
            // what the other selected dishes use. For example, with a maximum of 3 and 2 other
            // dishes at Qty 1, the limit is 1. With no group limit the quantity limit is
            // effectively unlimited.
            if (this.SelectSuitProduct.IsCSelected)
            {
                var suidinfo = SuitList.FirstOrDefault(c => c.ID == this.SelectSuitProduct.SuitID);
                if (suidinfo != null)
                {
                    if (suidinfo.MaxSelect > 0)
                    {
                        var spCt = suitProductList.FindAll(c => c.SuitID == suidinfo.ID && c.IsSelected);
                        spCt.Remove(this.SelectSuitProduct);
                        int count = (int)spCt.Sum(p => p.Qty);
                        tempCount = suidinfo.MaxSelect - count;
                    }
                    else
                    {
                        tempCount = 9999;
                    }
                }

            }
            else
            {
                tempCount = 9999;
            }

            // tempCount stays 0 when the item's suit is not found, and is zero or less when the
            // group limit is used up, so no dialog opens; the Settle dialog gets the limit and the
            // item name, and its result is not read here.
            if (tempCount > 0)
            {
                Settle dialog = new Settle(EnumSettle.SuitProductNums, "请输入", tempCount, SelectSuitProduct.Name);
                dialog.ShowDialog();
            }
        }
    }
}
