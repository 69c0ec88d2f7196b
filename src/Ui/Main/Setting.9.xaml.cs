using ZalroDex.Config;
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
        public void PageDown_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            qsMshNTAij++;
            // Past the last page the counter is pulled back to py2snZVuGA, so paging stays within
            // range and the controls are not rebuilt.
            if (qsMshNTAij <= py2snZVuGA)
            {
                // The controls are rebuilt before ShowProduct, which only copies u3rsNUCcZo into
                // the panel.
                InitProductControls(UF3sOrgKDb, VOnsqUFWTK);
                ShowProduct();
            }
            else
            {
                qsMshNTAij = py2snZVuGA;
            }

            // The label is refreshed on both paths, so it always shows the clamped page number.
            PageShowInfo = "共：" + py2snZVuGA + "页 ,当前: " + qsMshNTAij + "页";
        }
        //商品的点击事件，该事件用于改变商品显示的颜色
        public void Goods_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Toggles the selection of the clicked product; the sender's content must be a
            // productInfo or the cast throws.
            if (((productInfo)((UserControl)sender).Content).IsSelected)
            {
                ((productInfo)((UserControl)sender).Content).IsSelected = false;
            }
            else
            {
                ((productInfo)((UserControl)sender).Content).IsSelected = true;
            }
            // The count is recounted over the whole list on every click, so it stays right after
            // select-all or typed selection.
            if (U99sgeYB3t != null)
            {
                int sel = 0;
                foreach (var item in BxHsCPuu3l)
                {
                    if (item.IsSelected)
                    {
                        sel++;
                    }
                }
                SelProductInfo = U99sgeYB3t.Name + "已选择" + sel + "个,共" + BxHsCPuu3l.Count + "个商品";
            }
        }
        public void ShowProduct()
        {
            // The panel is cleared first; adding a control that still sits in the panel would
            // throw.
            ShowPanel.Children.Clear();
            foreach (UserControl item in u3rsNUCcZo)
            {
                ShowPanel.Children.Add(item);
            }
        }
        /// <summary>
        /// 确定->保存选择的商品
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Without a printer there is no PrinterID to store, so nothing is inserted.
            if(ExVToFpOna == null)
            {
                CMessageBox.Show(Constants.InputPrintFirst);
                return;
            }
            foreach (productInfo item in BxHsCPuu3l)
            {
                if (item.IsSelected)
                {
                    // Matches only on ProductID against TypeID, so a product whose TypeID already
                    // has a link is skipped even if its own detail ID differs; re-saving never
                    // adds duplicates for a linked TypeID.
                    var ppi = (from p in PrintProductDetailList.ToList() where p.ProductID == item.TypeID select p).FirstOrDefault();
                    if (ppi == null)
                    {
                        ppi = new printProductInfo();
                        ppi.IType = 2;
                        ppi.SID = Constants.CurrentUser.SID;
                        ppi.PrinterID = ExVToFpOna.ID;
                        ppi.ProductID = item.TypeID;
                        ppi.productdetailid = item.ID;
                        DbService.InsertPrintProductInfo(ppi);
                    }
                }
            }
            // Rebinding reloads PrintProductDetailList, so a second save sees the links just
            // inserted.
            BindData();
            CMessageBox.Show("保存成功");
        }
        /// <summary>
        /// 全选
        /// </summary>
        private void chkAllProduct_Click(object sender, RoutedEventArgs e)
        {
            if (chkAllProduct.IsChecked == true)
            {
                foreach (var item in BxHsCPuu3l)
                {
                    item.IsSelected = true;
                }
                if (U99sgeYB3t != null)
                {
                    // With everything ticked, the selected count equals the total, for example 12
                    // of 12.
                    SelProductInfo = U99sgeYB3t.Name + "已选择" + BxHsCPuu3l.Count + "个,共" + BxHsCPuu3l.Count + "个商品";
                }
            }
            else
            {
                foreach (var item in BxHsCPuu3l)
                {
                    item.IsSelected = false;
                }
                if (U99sgeYB3t != null)
                {
                    SelProductInfo = U99sgeYB3t.Name + "已选择" + 0 + "个,共" + BxHsCPuu3l.Count + "个商品";
                }
            }
        }
        /// <summary>
        /// 输入条码
        /// </summary>
        private void TxtBarCode_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return && !string.IsNullOrWhiteSpace(InputProductCode))
            {
                var code = InputProductCode.Trim();
                code = code.ToUpper();
                if (U99sgeYB3t != null)
                {
                    // The code is trimmed and upper-cased before this test, so Spell and Name
                    // match only when stored in that exact form.
                    if (BxHsCPuu3l.Where((p) => p.Spell == code || p.Name == code).Count() > 0)
                    {
                        foreach (var item in BxHsCPuu3l)
                        {
                            // Only the first match is ticked; later products with the same Spell
                            // or Name stay as they were.
                            if (item.Spell == code || item.Name == code)
                            {
                                item.IsSelected = true;
                                break;
                            }
                        }
                        int sel = 0;
                        foreach (var item in BxHsCPuu3l)
                        {
                            if (item.IsSelected)
                            {
                                sel++;
                            }
                        }
                        SelProductInfo = U99sgeYB3t.Name + "已选择" + sel + "个,共" + BxHsCPuu3l.Count + "个商品";
                    }
                    else
                    {
                        CMessageBox.Show(U99sgeYB3t.Name+"没有此商品信息");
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
            if (ExVToFpOna == null)
            {
                CMessageBox.Show(Constants.InputPrintFirst);
                return;
            }
            List<productInfo> ps = new List<productInfo>();
            // Saves every product returned by the query, not only the current page or the ticked
            // ones.
            ps = DbService.QueryProducts(Constants.CurrentUser.dbPath, false);//查询所有的商品
            foreach (productInfo item in ps)
            {
                // Same check as the selected save: one existing link per TypeID blocks every
                // further product sharing that TypeID.
                var ppi = (from p in PrintProductDetailList.ToList() where p.ProductID == item.TypeID select p).FirstOrDefault();
                if (ppi == null)
                {
                    ppi = new printProductInfo();
                    ppi.IType = 2;
                    ppi.SID = Constants.CurrentUser.SID;
                    ppi.PrinterID = ExVToFpOna.ID;
                    ppi.ProductID = item.TypeID;
                    ppi.productdetailid = item.ID;
                    DbService.InsertPrintProductInfo(ppi);
                }
            }
            BindData();
            CMessageBox.Show("保存所有商品成功");
        }
        /// <summary>
        /// 删除打印机绑定商品
        /// </summary>
        private void btnDelAllProduct_Click(object sender, RoutedEventArgs e)
        {
            string ShowRemove = "确定删除所有打印商品？";
            CMessageBoxResult result = CMessageBox.Show(ShowRemove, "提示", CMessageBoxButton.YesNO);
            if (result == CMessageBoxResult.Yes)
            {
                // Removes every link after confirmation, then rebinds so the view shows the empty
                // state.
                DbService.DelPrintProductInfo();
                BindData();
                CMessageBox.Show("删除成功");
            }
            else
            {
                return;
            }
        }
    }
}
