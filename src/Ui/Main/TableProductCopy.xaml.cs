/*
 * Runs a dialog that copies the sale items of one table onto other tables the user picks. On load
 * it reads table types from the database, draws a type strip, and fills a left panel with
 * candidate tables from the session's table list, leaving out the source table. Clicking a left
 * item moves it to the right list. If that table's status is 0, the move first needs the user's
 * confirmation and successful TableService founding calls. Clicking a right item moves it back to
 * the left list. Each move rebuilds the affected panel from LeftSourceList or RightSourceList. OK
 * stores the print setting, then passes the source table's sale details and the right list to
 * TableService.ProductCopy.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Controls;
using System.Windows.Media.Effects;
using System.Windows.Input;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// TableProductCopy.xaml 的交互逻辑
    /// </summary>
    public partial class TableProductCopy : NewWindow
    {
        /// <summary>
        /// Its ID is left out of the candidates, and its SaleID supplies the items that get copied.
        /// </summary>
        private tableInfo Table = null;
        private List<tableTypeInfo> TableTypeList = null;
        /// <summary>
        /// Stays null when no types were loaded; null and ID 0 both mean no type filter.
        /// </summary>
        private tableTypeInfo SelectedType = null;
        /// <summary>
        /// Left holds candidates not yet chosen and right holds chosen targets; the handlers keep a
        /// table ID from being in both at once.
        /// </summary>
        private List<tableInfo> LeftSourceList = null;
        private List<tableInfo> RightSourceList = null;

        bool _PrintFlag = true;
        public virtual bool PrintFlag
        {
            get
            {
                return _PrintFlag;
            }
            set
            {
                _PrintFlag = value;
                // Raises the change so anything bound to PrintFlag picks up the new value.
                this.NotifyPropertyChanged("PrintFlag");
            }
        }

        public TableProductCopy()
        {
            InitializeComponent();
        }

        public TableProductCopy(tableInfo table)
        {
            InitializeComponent();
            // Works on a deep clone, so changes made in this dialog do not reach the caller's
            // object.
            Table = table.DeepClone();;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            LeftSourceList = new List<tableInfo>();
            RightSourceList = new List<tableInfo>();
            TableTypeList = new List<tableTypeInfo>();

            // Replaces the empty list created just above with the database result.
            TableTypeList = DbService.QueryTableType(AppContext.CurrentSession.SID).ToList();
            ShowTableType();
            ShowTableList();
            ShowCopyTable();

            // The flag starts true and stays on only when the stored setting is exactly "1".
            if (BaseService.GetProductCopyPrintFlag(AppContext.CurrentSession.SID) != "1")
            {
                PrintFlag = false;
            }
        }

        private void ShowTableType()
        {
            // With no types, the strip stays empty and SelectedType stays null, so every other
            // table is listed.
            if (TableTypeList.Count == 0)
            {
                return;
            }
            tableTypeInfo type = new tableTypeInfo();
            type.Name = "全部";
            type.ID = 0;
            type.SPID = AppContext.CurrentSession.SPID;

            // The prepended entry has ID 0, which ShowTableList treats as no filter; it is
            // selected by default below.
            TableTypeList.Insert(0, type);
            TableTypePanel.Children.Clear();
            foreach (tableTypeInfo typeInfo in TableTypeList)
            {
                UserControl item = new UserControl();
                item.Content = typeInfo;
                item.ContentTemplate = (DataTemplate)FindResource("tableTypeItem");
                item.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(TableTypeItem_ItemMouseDown);
                TableTypePanel.Children.Add(item);
            }

            SelectedType = TableTypeList[0];
            SelectedType.IsSelected = true;
        }
        private void TableTypeItem_ItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            UserControl item = (UserControl)sender;
            tableTypeInfo curSelectedType = (tableTypeInfo)item.Content;
            // Clicking the type that is already selected does nothing.
            if (SelectedType == curSelectedType)
            {
                return;
            }

            if (SelectedType != null)
            {
                SelectedType.IsSelected = false;
            }
            curSelectedType.IsSelected = true;
            SelectedType = curSelectedType;

            // The list must be refilled before ShowCopyTable redraws the panel from it.
            ShowTableList();
            ShowCopyTable();
        }
        private void ShowTableList()
        {
            LeftSourceList.Clear();
            List<tableInfo> sourceList = new List<tableInfo>();
            if (SelectedType == null || SelectedType.ID == 0)
            {
                sourceList = AppContext.CurrentSession.tableMain.AllTableList.FindAll(c => c.ID != Table.ID);
            }
            else
            {
                sourceList = AppContext.CurrentSession.tableMain.AllTableList.FindAll(c => c.TypeID == SelectedType.ID && c.ID != Table.ID);
            }

            foreach (tableInfo source in sourceList)
            {
                // Cloning lets IsSelected be reset without touching the session list; each refresh
                // produces new objects.
                tableInfo filterSource = source.DeepClone();
                filterSource.IsSelected = false;
                // Tables already on the right are skipped, so changing the type does not offer
                // them again.
                tableInfo sourceInfo = RightSourceList.FirstOrDefault(c => c.ID == filterSource.ID);
                if (sourceInfo != null)
                {
                    continue;
                }

                LeftSourceList.Add(filterSource);
            }
        }

        private void ShowCopyTable()
        {
            TablePanel.Children.Clear();
            foreach (tableInfo sourceInfo in LeftSourceList)
            {
                UserControl item = new UserControl();
                item.Content = sourceInfo;
                item.ContentTemplate = (DataTemplate)FindResource("tableItem");
                item.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(SourceItem_ItemMouseDown);
                TablePanel.Children.Add(item);
            }
        }
        private void SourceItem_ItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            UserControl item = (UserControl)sender;
            tableInfo source = (tableInfo)item.Content;

            tableInfo sourceInfo = RightSourceList.FirstOrDefault(c => c.ID == source.ID);
            // A table that is already chosen is ignored.
            if (null == sourceInfo)
            {
                // Status is read from the session list rather than the clone; only status 0 needs
                // confirmation.
                tableInfo copyTable = AppContext.CurrentSession.tableMain.AllTableList.FirstOrDefault(c => c.ID == source.ID && c.TableStatus == 0);
                if (null != copyTable)
                {
                    string msg = "【" + copyTable.Name + "】已经开台，是否继续操作？";
                    CMessageBoxResult result = CMessageBox.Show(msg, "提示", CMessageBoxButton.YesNO);
                    if (result != CMessageBoxResult.Yes)
                    {
                        return;
                    }

                    // A negative check result aborts without a message, while a non-positive
                    // Founding result shows an error; either way the table stays on the left.
                    if (TableService.FoundingCheck(copyTable, true) < 0)
                    {
                        return;
                     }

                    if (TableService.Founding(copyTable, 0) <= 0)
                    {
                         CMessageBox.Show("抱歉，【" + copyTable.Name + "】开台【主取消】出现了错误，请先结台再进行操作！");
                        return;
                    }

                    // The matching left entry is normally the clicked clone itself, so status 3
                    // travels with it to the right list.
                    tableInfo showTable = LeftSourceList.FirstOrDefault(c => c.ID == copyTable.ID);
                    if (showTable != null)
                    {
                        showTable.TableStatus = 3;
                    }
                }

                // Removal is by reference; the left panel is redrawn before the item is added on
                // the right.
                LeftSourceList.Remove(source);
                ShowCopyTable();

                RightSourceList.Add(source);
                ShowCopyTableList();
            }
        }

        private void ShowCopyTableList()
        {
            CopyTablePanel.Children.Clear();
            foreach (tableInfo rightInfo in RightSourceList)
            {
                UserControl item = new UserControl();
                item.Content = rightInfo;
                item.ContentTemplate = (DataTemplate)FindResource("copyTableItem");
                item.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(RightItem_ItemMouseDown);
                CopyTablePanel.Children.Add(item);
            }
        }

        private void RightItem_ItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            UserControl item = (UserControl)sender;
            tableInfo right = (tableInfo)item.Content;

            // The item goes back to the left list whatever type is selected; the next type change
            // rebuilds the left list from the session.
            RightSourceList.Remove(right);
             ShowCopyTableList();

             LeftSourceList.Add(right);
             ShowCopyTable();
        }


        private void SavePrintFlag()
        {
            // Stores "1" for on and "0" for off, matching the check in Window_Loaded.
            string value = "1";
            if (!PrintFlag)
            {
                value = "0";
            }
            Sysparms sysparams = new Sysparms(AppContext.CurrentSession.SID, Constants.PRODUCT_COPY_PRINT, value);
            DbService.InsertSysParams(sysparams);
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling leaves the print setting unsaved.
            this.DialogResult = false;
            this.Close();
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            // The setting is saved before validation, so it is stored even when the copy is then
            // refused or declined.
            SavePrintFlag();
            if (RightSourceList.Count <= 0)
            {
                CMessageBox.Show("复制餐台不能为空！");
                return;
            }

            string msg = "【"+Table.Name+"】桌台里的商品，确定复制到这" + RightSourceList.Count + "张桌台中？";
            CMessageBoxResult result = CMessageBox.Show(msg, "提示", CMessageBoxButton.YesNO);
            if (result != CMessageBoxResult.Yes)
            {
                return;
            }

            List<saleDetailInfo> tableDetailList = TableService.GetDetailInfo(Table.SaleID);
            if (tableDetailList.Count > 0)
            {
                // Details with OriginalFlag 1 are left out of the copy.
                tableDetailList.RemoveAll(c => c.OriginalFlag == 1);
            }
            // Only a positive result closes the dialog with true; otherwise it stays open with the
            // selections intact.
            if (TableService.ProductCopy(tableDetailList, RightSourceList, PrintFlag) > 0)
            {
                this.DialogResult = true;
                this.Close();
            }
        }
    }
}
