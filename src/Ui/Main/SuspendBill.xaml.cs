/*
 * Lists the suspended bills for the current store and restores a chosen one into the main bill.
 * Window_Loaded creates the two collections, binds them to the bill-number list and the detail
 * grid, and fills the bill list. Selecting a bill refills the shared SaleDetailList with that
 * bill's lines. OK re-adds every detail line to the main window, deletes the suspended record and
 * closes. ShortCutDel deletes the selected bill after a confirmation.
 */
using ZalroDex.Controls;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using ZalroDex.Service;
using ZalroDex.Entity;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// SuspendBill.xaml 的交互逻辑
    /// </summary>
    public partial class SuspendBill : NewWindow
    {
        /// <summary>
        /// Null until Window_Loaded runs; after that the same instance is kept and refilled in
        /// place, so the ItemsSource binding stays valid.
        /// </summary>
        public ObservableCollection<saleMasterInfo> SaleMasterList { get; set; }
        public ObservableCollection<saleDetailInfo> SaleDetailList { get; set; }
        public SuspendBill()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SaleMasterList = new ObservableCollection<saleMasterInfo>();
            SaleDetailList = new ObservableCollection<saleDetailInfo>();

            this.DataContext = this;
            SuspendBillNo.ItemsSource = SaleMasterList;
            SuspendBillDetail.ItemsSource = SaleDetailList;
            ReLoadData();
        }

        /// <summary>
        /// 重新加载表中数据
        /// </summary>
        private void ReLoadData()
        {
            // The service fills the passed collection rather than returning a new one, so the
            // bound list updates directly.
            DbService.GetSuspendBillMaster(Global.SID, SaleMasterList);
            // Setting SelectedIndex to 0 raises SuspendBillNo_SelectionChanged, which loads that
            // bill's details. When there are no bills, or a selection already exists, the detail
            // grid is emptied instead.
            if (SuspendBillNo.Items.Count > 0 && SuspendBillNo.SelectedIndex < 0)
            {
                SuspendBillNo.SelectedIndex = 0;
            }
            else
            {
                SaleDetailList.Clear();
            }
        }

        private void SuspendBillNo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SuspendBillNo.SelectedItem != null)
            {
                // Any failure while loading details clears the detail grid and the selection, so
                // no bill is restored from rows that belong to another bill.
                try
                {
                    var item = SuspendBillNo.SelectedItem as saleMasterInfo;
                    if (item != null)
                    {
                        // Refills the shared SaleDetailList with the lines of the selected bill's
                        // ID.
                        DbService.GetSaleDetailInfo(Global.SID, item.ID, SaleDetailList);
                    }
                }
                catch
                {
                    SaleDetailList.Clear();
                    SuspendBillNo.SelectedIndex = -1;
                }
            }
        }
        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing when no bill is selected.
            if (SuspendBillNo.Items != null && SuspendBillNo.SelectedItem != null)
            {
                var item = SuspendBillNo.SelectedItem as saleMasterInfo;
                foreach (saleDetailInfo saleModel in SaleDetailList)
                {
                    // Each detail line becomes a bill item marked with SuspendFlag 1.
                    billItemInfo db = new billItemInfo(saleModel);
                    db.SuspendFlag = 1;
                    // A SuitGroupID of 0 is added as a single item. Any other value goes through
                    // the suit path.
                    if (db.SuitGroupID == 0)
                    {
                        Global.main.AddBillItems(db, 0L);
                    }
                    else
                    {
                        Global.main.AddSuitBillItem(db);
                    }
                }

                // The suspended record is deleted only after every line has been added. If an add
                // throws, the record remains.
                DbService.DeleteSaleInfo(item.ID);
                Global.main.ReloadSuspendBill();
                this.Close();
            }
        }
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 快捷键删除
        /// </summary>
        public void ShortCutDel()
        {
            // Public, so it can be called from outside the window. The bill number is shown in the
            // confirmation text.
            if (SuspendBillNo.Items != null && SuspendBillNo.SelectedItem != null)
            {
                var item = SuspendBillNo.SelectedItem as saleMasterInfo;
                string str = "确认删除单号【" + item.BillNo + "】吗？";
                var result = CMessageBox.Show(str, "确认删除？", CMessageBoxButton.YesNO);
                if (result == CMessageBoxResult.Yes)
                {
                    DbService.DeleteSaleInfo(item.ID);
                    CMessageBox.Show("删除成功");
                    // Refreshes this list and then the main window's suspended-bill view.
                    ReLoadData();
                    Global.main.ReloadSuspendBill();
                }
            }
        }
    }
}
