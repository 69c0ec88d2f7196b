/*
 * Lets the user pick one reserve master record from a grid dialog. The list passed to the
 * constructor becomes MasterList, and the first entry is preselected on load. The save button
 * stores the grid's selection in selectMaster and closes with DialogResult true. The cancel button
 * closes with DialogResult false.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Controls;


namespace ZalroDex.Ui.Main.ReserveManage
{
    /// <summary>
    /// ReserveSelect.xaml 的交互逻辑
    /// </summary>
    public partial class ReserveSelect : NewWindow
    {

        public ReserveSelect()
        {
            InitializeComponent();               

        }

        public ReserveSelect(List<t_reserve_master_Model> list)
        {
            InitializeComponent();
            MasterList = list.ToObservableCollection();
        }

        private ObservableCollection<t_reserve_master_Model> masterList;

        public ObservableCollection<t_reserve_master_Model> MasterList //定义属性
        {
            get { return masterList; }
            set { masterList = value; }
        }

        /// <summary>
        /// Stays null when nothing was selected, so callers should check it even after a true
        /// DialogResult.
        /// </summary>
        public t_reserve_master_Model selectMaster = null;
       
        private void WatchSaleOrder_DataGridMaster_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the row at index 0 is labelled 1.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void WatchSaleOrder_BtnShortCutSave_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataGridMaster.SelectedItem != null)
            {
                selectMaster = (t_reserve_master_Model)this.DataGridMaster.SelectedItem;
            }
            else
            {
                // With an empty list the dialog closes without a message, and selectMaster remains
                // null.
                if (this.MasterList.Count > 0)
                {
                    CMessageBox.Show("请选择保留单");
                }
            }
            this.DialogResult = true;
            this.Close();
        }

        private void BtnShortCutCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Reads MasterList.Count, so this relies on MasterList having been set by the list
            // constructor.
            if (this.MasterList.Count > 0)
            {
                this.DataGridMaster.SelectedItem = this.MasterList[0];
            }
        }       

    }
}
