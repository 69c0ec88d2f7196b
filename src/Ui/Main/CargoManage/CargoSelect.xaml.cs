/*
 * Shows the shop's products in a grid and, on OK, copies the selected rows into SelectProductList
 * for the caller. The list is empty if nothing was selected.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main.CargoManage
{
    /// <summary>
    /// 选择寄存的商品，确定后调用方读取 SelectProductList
    /// </summary>
    public partial class CargoSelect : NewWindow
    {
        /// <summary>
        /// Stays null when the dialog is cancelled, because only the OK handler assigns it.
        /// </summary>
        public List<productInfo> SelectProductList;

        public CargoSelect()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DataGridProduct.ItemsSource = DbService.QueryProducts(GlobalData.SPID, false);
        }

        private void BtnShortCutOK_Click(object sender, RoutedEventArgs e)
        {
            // The cast holds because every grid row comes from the QueryProducts result.
            SelectProductList = DataGridProduct.SelectedItems.Cast<productInfo>().ToList();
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
