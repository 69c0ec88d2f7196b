/*
 * Product-category picker. It loads the shop's categories on open and, on OK, appends the selected
 * rows to the caller's list. It refuses to close with true while nothing is selected.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 选择商品类别，选中的类别加入调用方的列表
    /// </summary>
    public partial class ChooseType : NewWindow
    {
        /// <summary>
        /// Owned by the caller, which sees the additions after the dialog returns true.
        /// </summary>
        private List<typeInfo> chosen;

        public ChooseType(List<typeInfo> chosen)
        {
            this.chosen = chosen;
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DataGridType.ItemsSource = DbService.QueryProductType(GlobalData.SPID);
        }

        private void BtnShortCutOK_Click(object sender, RoutedEventArgs e)
        {
            if (DataGridType.SelectedItems.Count <= 0)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
                return;
            }
            // Only a non-empty selection reaches here, so at least one typeInfo is added.
            chosen.AddRange(DataGridType.SelectedItems.Cast<typeInfo>());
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
