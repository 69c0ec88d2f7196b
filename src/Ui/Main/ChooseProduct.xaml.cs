/*
 * Product picker that appends the rows the operator selects to a list owned by the caller. Typing
 * in the key box narrows the grid to products whose code or name contains the text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 选择商品，选中的商品加入调用方的列表
    /// </summary>
    public partial class ChooseProduct : NewWindow
    {
        /// <summary>
        /// The caller's list, which is changed in place on OK rather than returned.
        /// </summary>
        private List<productInfo> chosen;
        private List<productInfo> products;

        /// <summary>
        /// single switches the grid to one-row selection; otherwise several rows can be picked.
        /// </summary>
        public ChooseProduct(List<productInfo> chosen, bool single = false)
        {
            this.chosen = chosen;
            InitializeComponent();
            if (single)
            {
                DataGridProduct.SelectionMode = DataGridSelectionMode.Single;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Kept in products so each key press filters the full set, not the previously filtered
            // one.
            products = DbService.QueryProducts(GlobalData.SPID, false);
            DataGridProduct.ItemsSource = products;
            inputKey.Focus();
        }

        private void inputKey_KeyUp(object sender, KeyEventArgs e)
        {
            string key = inputKey.Text.Trim();
            // Matching is a case-sensitive substring test with a null Code or Name treated as
            // empty, so key "12" matches code "A120". An empty key restores the full list.
            DataGridProduct.ItemsSource = string.IsNullOrEmpty(key) ? products
                : products.Where(p => (p.Code ?? "").Contains(key) || (p.Name ?? "").Contains(key)).ToList();
        }

        private void BtnShortCutOK_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is appended, and the dialog stays open until at least one row is chosen.
            if (DataGridProduct.SelectedItems.Count <= 0)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
                return;
            }
            chosen.AddRange(DataGridProduct.SelectedItems.Cast<productInfo>());
            DialogResult = true;
            this.Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }
    }
}
