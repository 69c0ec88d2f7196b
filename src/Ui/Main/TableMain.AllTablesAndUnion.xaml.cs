/*
 * Rebuilds the table panel with all tables of the current store and unites tables. ShowAllTable
 * makes the type with ID 0 current and lists the DataCache.AllTableList entries whose SID matches
 * Company.CurrentLogo.SID. UnionTable checks the selected table, picks a union ID, and may ask for
 * confirmation. When TableService.UnionTable reports success, it writes a server log and then
 * calls HotQueryTable and ShowAllTable.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ZalroDex.Ui.Main
{
    /// <summary>

    /// 桌台界面

    /// </summary>

    public partial class TableMain : NewWindow
    {
        /// <summary>

        /// 显示全部桌台

        /// </summary>

        private void ShowAllTable()

        {
            foreach (UserControl item in TableTypePanel.Children)

            {
                // Type tiles other than the current type lose their item_PreviewMouseLeftButtonUp
                // handler, and every type tile is deselected before the type with ID 0 becomes
                // current.
                if (((tableTypeInfo)item.Content).ID != CurrentTableType.ID)

                {
                    item.PreviewMouseLeftButtonUp -= item_PreviewMouseLeftButtonUp;
                }

                ((tableTypeInfo)item.Content).IsSelected = false;

            }
            // Find returns null when the cache holds no type with ID 0, and the next line would
            // then throw.
            CurrentTableType = DataCache.AllTableTypeList.Find(c => c.ID == 0);

            CurrentTableType.IsSelected = true;


            TablePanel.Children.Clear();

            // CurrentTableType.ID is 0 here, so the type test always passes and only the SID
            // filter applies; with type ID 3, only tables of TypeID 3 would be listed.
            List<tableInfo> list = DataCache.AllTableList.FindAll(c => c.SID == Company.CurrentLogo.SID && (c.TypeID == CurrentTableType.ID || CurrentTableType.ID == 0));

            foreach (tableInfo table in list)

            {
                UserControl item = new UserControl();

                item.Content = table;

                item.ContentTemplate = Application.Current.Resources["TableTemplate"] as DataTemplate;

                item.PreviewMouseLeftButtonUp += item_PreviewMouseLeftButtonUp;

                this.TablePanel.Children.Add(item);

            }

        }


        private void UnionTable()
        {
            if (CurrentTable == null)

            {
                CMessageBox.Show(Constants.TableNotSelected);

                return;
            }

            // Only Idle or Reserved tables can be united; any other status shows the message and
            // stops.
            if (CurrentTable.TableStatus != (byte)EnumTableStatus.Idle && CurrentTable.TableStatus != (byte)EnumTableStatus.Reserved)

            {
                CMessageBox.Show("只有未开台的才能联台");

                return;

            }


            if (CurrentTable.UnionTableID == 0)
            {
                // The new union ID is one above the highest non-zero UnionTableID in the cache:
                // existing 3 and 5 give 6, and with none, DefaultIfEmpty(0) yields 0, so the ID is
                // 1.
                int UnionTableID = DataCache.AllTableList.Where(a => a.UnionTableID != 0).Select(a => a.UnionTableID).DefaultIfEmpty(0).Max() + 1;

                List<tableInfo> unionedTables = DataCache.AllTableList.FindAll(a => a.UnionTableID == UnionTableID && a.ID != CurrentTable.ID);

                if (unionedTables.Count > 0)

                {

                    int UnionCode = 0;

                    // The break leaves after the first match, so UnionCode comes from that table's
                    // UnionTableNo alone and prefixes the prompt.
                    foreach (tableInfo unionedTable in unionedTables)

                    {

                        UnionCode = BaseService.StrGetNumber(unionedTable.UnionTableNo);

                        break;

                    }

                    string prompt = UnionCode + Constants.TableUnion;

                    if (CMessageBox.Show(prompt, Constants.Message, CMessageBoxButton.YesNO)

                        == CMessageBoxResult.No)

                    {

                        return;

                    }


                }

                // A result above zero counts as success; otherwise the method ends without a
                // message. ToList passes a new list holding the cache's table entries.
                if (TableService.UnionTable(UnionTableID, DataCache.AllTableList.ToList()) > 0)

                {

                    ClientSynRequest.InsertServerLog(Constants.DaiTaiLianTai + CurrentTable.Name + Constants.TableUnionLog);

                    HotQueryTable();

                    ShowAllTable();


                }


            }

            else

            {

                // A table already in a union reuses its UnionTableID, and its fellow members drive
                // the same confirmation as the new-union branch.
                List<tableInfo> unionedTables = DataCache.AllTableList.FindAll(a => a.UnionTableID == CurrentTable.UnionTableID && a.ID != CurrentTable.ID);

                if (unionedTables.Count > 0)

                {

                    int UnionCode = 0;

                    foreach (tableInfo unionedTable in unionedTables)

                    {

                        UnionCode = BaseService.StrGetNumber(unionedTable.UnionTableNo);

                        break;

                    }

                    string prompt = UnionCode + Constants.TableUnion;

                    if (CMessageBox.Show(prompt, Constants.Message, CMessageBoxButton.YesNO)

                        == CMessageBoxResult.No)

                    {

                        return;

                    }

                }
                if (TableService.UnionTable(CurrentTable.UnionTableID, DataCache.AllTableList.ToList()) > 0)

                {

                    ClientSynRequest.InsertServerLog(Constants.DaiTaiLianTai + CurrentTable.Name + Constants.TableUnionLog);

                    HotQueryTable();

                    ShowAllTable();


                }

            }

        }

    }

}
