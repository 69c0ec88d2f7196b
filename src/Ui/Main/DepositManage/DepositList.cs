/*
 * Lists a table's deposits, looked up by the table's SaleID. It refunds the selected deposit
 * through DepositService.Return and reloads the grid after a successful refund.
 */
using System.Windows.Controls;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main.DepositManage
{
    /// <summary>
    /// 桌台的定金，选中后退定金
    /// </summary>
    public class DepositList : MainDialog
    {
        public DepositList(tableInfo table) : base("定金 " + table.Name)
        {
            Width = 800;
            DataGrid list = new DataGrid { IsReadOnly = true, Height = 300, ItemsSource = DepositService.GetDepositList(table.SaleID) };
            Body.Children.Add(list);
            // The handler always returns false, so the dialog stays open for further refunds. With
            // no row selected it does nothing.
            AddButton("退定金", () =>
            {
                depositDetailInfo deposit = list.SelectedItem as depositDetailInfo;
                if (deposit == null)
                {
                    return false;
                }
                // A result above zero counts as success. Otherwise no message is shown and the
                // list is not reloaded.
                if (DepositService.Return(deposit) > 0)
                {
                    CMessageBox.Show(Constants.OperSuccess);
                    list.ItemsSource = DepositService.GetDepositList(table.SaleID);
                }
                return false;
            });
            AddButton("关闭", null).IsCancel = true;
        }
    }
}
