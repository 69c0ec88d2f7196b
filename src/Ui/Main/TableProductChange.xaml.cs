/*
 * Moves chosen order lines from a passed-in table to another table and can record a print log for
 * the move. Window_Loaded first builds the type filter, because LoadTableList reads the
 * CurrentTableType that LoadTableType sets. It then lists candidate target tables and the source
 * table's movable lines, and reads the stored print setting. Clicks on type tiles reload the
 * target list, a click on a table tile sets CurrentTable, and clicks on line tiles toggle
 * selection. Saving stores the print setting, validates, calls TableService.ProductChange,
 * refreshes both orders' amounts, optionally writes the print log and closes with DialogResult
 * true.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

namespace ZalroDex.Ui.Main
{
    public partial class TableProductChange : NewWindow
    {
        /// <summary>

        /// 传入的桌台

        /// </summary>

        private tableInfo Table;


        /// <summary>

        /// 桌台类别

        /// </summary>

        private List<tableTypeInfo> TableTypeList;

        /// <summary>

        /// 当前桌台类别

        /// </summary>

        private tableTypeInfo CurrentTableType;


        /// <summary>

        /// 桌台

        /// </summary>

        private List<tableInfo> TableList;

        /// <summary>

        /// 当前选中的桌台

        /// </summary>

        private tableInfo CurrentTable;


        /// <summary>

        /// 传入的桌台详细

        /// </summary>

        private List<saleDetailInfo> DetailList = new List<saleDetailInfo>();

        /// <summary>

        /// 当前选中的商品

        /// </summary>

        public saleDetailInfo CurrentSaleDetail;


        /// <summary>

        /// 换台是否打印

        /// </summary>

        public virtual bool PrintFlag

        {

            // The setter raises NotifyPropertyChanged so bound controls follow changes made in
            // code, such as the reset in Window_Loaded.
            get { return _printFlag; }
            set
            {
                _printFlag = value;
                NotifyPropertyChanged("PrintFlag");

            }

        }

        /// <summary>
        /// Printing starts on and is switched off in Window_Loaded unless the stored setting is
        /// "1".
        /// </summary>
        private bool _printFlag = true;


        public TableProductChange()
        {
            InitializeComponent();
        }

        public TableProductChange(tableInfo table)
        {
            InitializeComponent();

            // Table is the source whose lines are moved; LoadTableList and BtnShortCutSave_Click
            // read its ID, SaleID and Name.
            this.Table = table.DeepClone();
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            TableList = new List<tableInfo>();

            TableTypeList = DbService.QueryTableType(GlobalData.SID).ToList();

            LoadTableType();

            LoadTableList();

            ShowTableList();

            if (this.Table != null)
            {
                List<saleDetailInfo> list = TableService.GetDetailInfo(this.Table.SaleID);

                if (list.Count > 0)
                {
                    // Only lines with positive Qty, zero SubQty and an OriginalFlag other than 1
                    // are offered for moving; with an empty result, DetailList keeps its initial
                    // empty list.
                    DetailList = list.FindAll(c => c.OriginalFlag != 1 && c.SubQty == 0 && c.Qty > 0);
                }

                ShowProduct();
            }

            // Any stored value other than "1", including an empty one, turns printing off;
            // SavePrintFlag writes "1" or "0" back.
            if (BaseService.GetProductChangePrintFlag(GlobalData.SID) != "1")
            {
                PrintFlag = false;
            }
        }


        /// <summary>

        /// 加载桌台类别

        /// </summary>

        private void LoadTableType()
        {
            // With no table types the "全部" entry is not added and CurrentTableType stays null, so
            // LoadTableList then lists all opened tables.
            if (TableTypeList.Count > 0)
            {
                tableTypeInfo allType = new tableTypeInfo();

                allType.Name = "全部";

                allType.ID = 0;

                allType.SPID = GlobalData.SPID;

                TableTypeList.Insert(0, allType);

                TableTypePanel.Children.Clear();

                foreach (tableTypeInfo type in TableTypeList)
                {
                    UserControl item = new UserControl();

                    item.Content = type;

                    item.ContentTemplate = (DataTemplate)this.FindResource("TableTypeTemplate");

                    item.PreviewMouseLeftButtonUp += TableType_PreviewMouseLeftButtonUp;

                    TableTypePanel.Children.Add(item);
                }

                CurrentTableType = TableTypeList[0];

                CurrentTableType.IsSelected = true;
            }
        }


        private void TableType_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            tableTypeInfo type = (tableTypeInfo)((UserControl)sender).Content;

            // Re-clicking the current type returns early, so the target list is not rebuilt.
            if (CurrentTableType == type)
            {
                return;
            }

            if (CurrentTableType != null)
            {
                CurrentTableType.IsSelected = false;
            }

            type.IsSelected = true;

            CurrentTableType = type;

            LoadTableList();

            ShowTableList();
        }


        /// <summary>

        /// 加载已开台的桌台

        /// </summary>

        private void LoadTableList()
        {
            TableList.Clear();

            List<tableInfo> list;

            if (CurrentTableType == null || CurrentTableType.ID == 0)
            {
                // Candidates are tables with non-zero TableStatus, excluding the source table by
                // ID.
                list = GlobalData.tableMain.AllTableList.FindAll(a => a.TableStatus != 0 && a.ID != this.Table.ID);
            }
            else
            {
                list = GlobalData.tableMain.AllTableList.FindAll(a => a.TableStatus != 0 && a.TypeID == CurrentTableType.ID && a.ID != this.Table.ID);
            }

            foreach (tableInfo t in list)
            {
                // IsSelected is cleared on each clone, so every listed table starts unselected
                // whatever its state in GlobalData.tableMain.AllTableList.
                tableInfo table = t.DeepClone();

                table.IsSelected = false;

                TableList.Add(table);
            }
        }


        private void ShowTableList()
        {
            TablePanel.Children.Clear();

            foreach (tableInfo t in TableList)
            {
                UserControl item = new UserControl();

                item.Content = t;

                item.ContentTemplate = (DataTemplate)this.FindResource("TableTemplate");

                item.PreviewMouseLeftButtonUp += Table_PreviewMouseLeftButtonUp;

                TablePanel.Children.Add(item);
            }
        }


        private void Table_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            tableInfo table = (tableInfo)((UserControl)sender).Content;

            // Target selection is single: the comparison is by reference, and the previous tile is
            // deselected before the new one is marked.
            if (CurrentTable == table)
            {
                return;
            }

            if (CurrentTable != null)
            {
                CurrentTable.IsSelected = false;
            }

            table.IsSelected = true;

            CurrentTable = table;
        }


        /// <summary>

        /// 显示桌台商品

        /// </summary>

        private void ShowProduct()
        {
            if (DetailList.Count > 0)
            {
                ProductPanel.Children.Clear();

                foreach (saleDetailInfo detail in DetailList)
                {
                    // Icount starts equal to Qty each time the lines are shown; the print copy
                    // made at save takes its Qty from Icount.
                    detail.Icount = detail.Qty;

                    UserControl item = new UserControl();

                    item.Content = detail;

                    item.ContentTemplate = (DataTemplate)this.FindResource("ProductTemplate");

                    item.PreviewMouseLeftButtonUp += Product_PreviewMouseLeftButtonUp;

                    ProductPanel.Children.Add(item);
                }
            }
        }


        private void Product_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            saleDetailInfo detail = (saleDetailInfo)((UserControl)sender).Content;

            if (detail == null)
            {
                return;
            }

            // IsSelected toggles membership in the move, while IsCurrentSelected marks only the
            // last-clicked line, which btnNum_Click edits.
            detail.IsSelected = !detail.IsSelected;

            if (CurrentSaleDetail != null)
            {
                CurrentSaleDetail.IsCurrentSelected = false;
            }

            detail.IsCurrentSelected = true;

            CurrentSaleDetail = detail;

            // Lines matching the clicked one on ProductID, SpecID and ID take its new IsSelected
            // value; the clicked line is among them.
            List<saleDetailInfo> sameList = DetailList.FindAll(c => c.ProductID == detail.ProductID && c.SpecID == detail.SpecID && c.ID == detail.ID);

            foreach (saleDetailInfo d in sameList)
            {
                d.IsSelected = detail.IsSelected;
            }
        }


        /// <summary>

        /// 全选

        /// </summary>

        private void btnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            foreach (saleDetailInfo detail in DetailList)
            {
                detail.IsSelected = true;
            }
        }


        /// <summary>

        /// 反选

        /// </summary>

        private void btnUnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            foreach (saleDetailInfo detail in DetailList)
            {
                // Each line's selection is inverted, so with three lines of which one is selected,
                // two end up selected.
                detail.IsSelected = !detail.IsSelected;
            }
        }


        private void btnPageUp_Click(object sender, RoutedEventArgs e)
        {
            // Paging moves by one viewport height: offset 300 with height 200 scrolls to 100.
            ProductScroller.ScrollToVerticalOffset(ProductScroller.VerticalOffset - ProductScroller.ViewportHeight);
        }


        private void btnPageDown_Click(object sender, RoutedEventArgs e)
        {
            ProductScroller.ScrollToVerticalOffset(ProductScroller.VerticalOffset + ProductScroller.ViewportHeight);
        }


        /// <summary>

        /// 保存换台打印设置

        /// </summary>

        private void SavePrintFlag()
        {
            string value = "1";

            if (!PrintFlag)
            {
                value = "0";
            }

            Sysparms parms = new Sysparms(GlobalData.SID, Constants.PRODUCT_CHANGE_PRINT, value);

            DbService.InsertSysParams(parms);
        }


        private void BtnShortCutCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;

            Close();
        }


        private void BtnShortCutSave_Click(object sender, RoutedEventArgs e)
        {
            // The print setting is stored before any check, so it is saved even when the move is
            // later refused or cancelled.
            SavePrintFlag();

            saleDetailInfo selected = DetailList.FirstOrDefault(c => c.IsSelected);

            if (selected == null)
            {
                CMessageBox.Show("请选择要转的商品");

                return;
            }

            List<saleDetailInfo> selectedList = DetailList.FindAll(c => c.IsSelected);

            if (CurrentTable == null)
            {
                CMessageBox.Show("请选择要转入的桌台");

                return;
            }

            // For three lines and target "A8", the prompt reads "确定将3个商品转到A8吗?".
            string message = "确定将" + selectedList.Count.ToString() + "个商品转到" + CurrentTable.Name + "吗?";

            if (CMessageBox.Show(message, "提示", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }

            // A result above zero counts as success; otherwise the window stays open without a
            // message.
            if (TableService.ProductChange(selectedList, CurrentTable.SaleID, this.Table.ID) > 0)
            {
                TableService.RefreshMasterAmount(selectedList[0].MasterID);

                TableService.RefreshMasterAmount(CurrentTable.SaleID);

                if (PrintFlag)
                {
                    List<saleMasterInfo> masterList = TableService.GetMasterInfo(CurrentTable.SaleID);

                    if (masterList.Count > 0)
                    {
                        // The target order's first master record is labelled "source->target" and
                        // flagged with ProdChgFlag 1 before it is passed to SavePrintLog.
                        masterList[0].PrintRemark = this.Table.Name + "->" + CurrentTable.Name;

                        masterList[0].ProdChgFlag = 1;

                        foreach (saleDetailInfo detail in selectedList)
                        {
                            detail.MasterID = CurrentTable.SaleID;
                        }

                        // Qty is replaced by Icount on printList, the DeepClone of selectedList,
                        // instead of on selectedList itself.
                        List<saleDetailInfo> printList = selectedList.DeepClone();

                        foreach (saleDetailInfo detail in printList)
                        {
                            detail.Qty = detail.Icount;
                        }

                        SocketPrintService.SavePrintLog(masterList[0], printList);
                    }
                }

                DialogResult = true;

                Close();
            }
        }


        /// <summary>

        /// 修改转菜数量

        /// </summary>

        private void btnNum_Click(object sender, RoutedEventArgs e)
        {
            // Requires a clicked line that is still marked IsCurrentSelected.
            if (CurrentSaleDetail == null || DetailList.Where(c => c.IsCurrentSelected).Count() == 0)
            {
                CMessageBox.Show(Constants.SelectItemFirst);

                return;
            }

            decimal qty = CurrentSaleDetail.Qty;

            // Lines in DetailList already have Qty above zero, so this test holds for any line
            // that passed the load filter.
            if (qty > 0)
            {
                // Settle opens modally in TableProductChangeQty mode with the line's current Qty
                // and product name.
                Settle settle = new Settle(EnumSettle.TableProductChangeQty, "数量", qty, CurrentSaleDetail.ProductName);

                settle.ShowDialog();
            }
        }

    }

}
