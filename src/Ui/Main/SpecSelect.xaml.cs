/*
 * A WPF dialog lists product specifications as clickable tiles and hands the chosen one back to
 * its caller. It has two modes. Built with a bill item, it shows that item's specs, or loads them
 * from DbService by the item's ID, and writes the picked spec's price, ID and name into the item.
 * Built with the string constructor, it shows the caller's ISGQprodSpecList and fills newproduct
 * and CName. Window_Loaded picks the list, GetSpec builds one tile per spec, and a tile click
 * records SpecID, sets DialogResult true and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ZalroDex.Entity;
using System.Data;
using ZalroDex.Service;
using ZalroDex.Controls;

namespace ZalroDex.Ui.Main
{
    public partial class SpecSelect : NewWindow
    {
        /// <summary>
        /// Specs shown in bill-item mode; this can be the item's own list object, so changes to
        /// SelectedNow and leftOqty land on the item's specs.
        /// </summary>
        public List<productSpecInfo> prodSpecList;
        /// <summary>
        /// Must be assigned by the caller before the string-mode window loads, because
        /// Window_Loaded reads its Count without a null check.
        /// </summary>
        public List<productSpecInfo> ISGQprodSpecList;
        private billItemInfo item;
        /// <summary>
        /// Stays 0 until a tile is accepted; BtnOK_Click treats 0 as nothing chosen.
        /// </summary>
        public int SpecID;

        public SpecSelect()
        {
            InitializeComponent();
        }

        public SpecSelect(billItemInfo item)
        {
            this.item = item;
            if (this.item.prodSpecList != null)
            {
                if (this.item.prodSpecList.Count() > 0)
                {
                    foreach (productSpecInfo spec in this.item.prodSpecList)
                    {
                        spec.SelectedNow = false; //这里一定要把前面选择的全删除重新算规格价格
                    }
                }
            }

            InitializeComponent();
        }


        public string CName=string.Empty;

        public productInfo newproduct = new productInfo();

        private bool IsGQ = false;
        public List<ProductWarnInfo> GetProductWarnData;
        /// <summary>
        /// The argument's value is never read; passing any string selects the newproduct mode.
        /// </summary>
        public SpecSelect(string isGQ)
        {
            this.IsGQ = true;
          
            InitializeComponent();
          
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsGQ == false)
            {
                // A non-empty list already on the item is reused, so counters such as leftOqty
                // carry over between openings; otherwise a fresh list is filled from the database
                // by item ID.
                if (this.item.prodSpecList != null && this.item.prodSpecList.Count() > 0)
                {
                    prodSpecList = this.item.prodSpecList;
                }
                else
                {
                    prodSpecList = new List<productSpecInfo>();
                    DbService.GetProductSpecListWithName(this.item.ID, prodSpecList);
                }
                if (this.item != null)
                {
                    GetSpec();
                }
            }
            else if (IsGQ == true)
            {
                // An empty list leaves the panel without tiles, so the user can only press OK or
                // Cancel.
                if (ISGQprodSpecList.Count() > 0)
                {
                    foreach (productSpecInfo spec in ISGQprodSpecList)
                    {
                        spec.SelectedNow = false; //这里一定要把前面选择的全删除重新算规格价格
                    }
                       GetSpec();
                }
            }
        }

        private void GetSpec()
        {
            // Clearing first keeps a repeated call from stacking duplicate tiles.
            ProdSpecPanel.Children.Clear();

            if (IsGQ)
            {
                foreach (productSpecInfo spec in ISGQprodSpecList)
                {
                    UserControl uc = new UserControl();
                    uc.Content = spec;
                    // The tile's look comes from this named DataTemplate resource, and
                    // FindResource throws if the key is not found.
                    uc.ContentTemplate = (DataTemplate)this.FindResource("specRegularlyTemplate");
                    uc.PreviewMouseLeftButtonUp += Uc_MouseLeftButtonUp;
                    ProdSpecPanel.Children.Add(uc);
                }
            }
            else
            {
                foreach (productSpecInfo spec in prodSpecList)
                {
                    UserControl uc = new UserControl();
                    uc.Content = spec;
                    uc.ContentTemplate = (DataTemplate)this.FindResource("specTemplate");
                    uc.PreviewMouseLeftButtonUp += Uc_MouseLeftButtonUp;
                    ProdSpecPanel.Children.Add(uc);
                }
            }

           
        }

        private void Uc_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            productSpecInfo spec = (productSpecInfo)((UserControl)sender).Content;
       
            //原来的管理规格选择
            if (IsGQ == false)
            {
                if (item != null)
                {
                    //过期的有效期小于等於０的不处理
                    if (spec.IsGQ)
                    {
                        // A time-limited spec with no periods left is refused, and the return
                        // keeps the dialog open for another choice.
                        if (spec.leftOqty <= 0)
                        {
                            CMessageBox.Show("超出最大期数，不能再开单！");
                            return;
                        }
                    }

                    spec.SelectedNow = true;
                    SpecID = spec.SpecID;
                    item.GoodsPriceOrg = spec.Price1;
                    item.GoodsPrice = spec.Price1;
                    item.GoodsMPrice = spec.MPrice1;
                    item.SpecID = spec.SpecID;
                    // For example, goods "Tea" with spec "Large" become "Tea(Large)".
                    item.GoodsName += "(" + spec.Name + ")";
                    if (spec.IsGQ == true)
                    {
                        // Uses up one period on the shared spec object, so the next opening with
                        // the same list sees one fewer.
                        spec.leftOqty--;//剩余－１
                    }
                }
            }
            else if (IsGQ == true)
            {
                if (newproduct != null)
                {
                    if (spec.IsGQ)
                    {
                        newproduct.PWInfo = spec.PWInfo;
                        newproduct.SpecID = spec.SpecID;
                    }
                    // First throws if no list entry has the same ProductID and SpecID.
                    ISGQprodSpecList.Where(p => p.ProductID == spec.ProductID && p.SpecID == spec.SpecID).First().IsGQ = spec.IsGQ;
                    spec.SelectedNow = true;
                    // IsSelected flips on each click, unlike SelectedNow, which is only set.
                    if (spec.IsSelected == true)
                    {
                        spec.IsSelected = false;
                    }
                    else
                    {
                        spec.IsSelected = true;
                    }
                    
                    newproduct.GoodsPriceOrg = spec.Price1;
                    newproduct.GoodsPrice = spec.Price1;
                    SpecID = spec.SpecID;
                    // For example, product "Tea" with spec "Large" gives CName "Tea(Large)".
                    CName = newproduct.Name + "(" + spec.Name + ")";
                }
            }
            
            // This is reached after a bill-item click even when item is null, so the caller gets
            // true with SpecID still at its old value.
            this.DialogResult = true;
            this.Close();
        }
       
        /// <summary>
        /// 规格点选即关闭窗口；确定只在已选规格时返回 true
        /// </summary>
        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = SpecID != 0;
            this.Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel returns false whatever SpecID holds.
            this.DialogResult = false;
            this.Close();
        }

        private void ProdSpecPanel_Drop(object sender, DragEventArgs e)
        {
            
        }
    }
}
