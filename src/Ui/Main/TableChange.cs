/*
 * Moves a table's order to another table through TableService.TableChange. Only tables other than
 * the current one that TableService reports as free are listed. With none selected, OK shows a
 * prompt and keeps the dialog open.
 */
using System.Linq;
using System.Windows.Controls;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 换桌：把桌台的单子换到一张空桌
    /// </summary>
    public class TableChange : MainDialog
    {
        public TableChange(tableInfo table) : base("换桌")
        {
            AddText("原桌台：" + table.Name);
            ListBox list = AddList(DbService.QueryTableInfo(GlobalData.SID).Where(t => t.ID != table.ID && TableService.isFreeTable(t)).ToList(), "Name");
            AddOkCancel(() =>
            {
                tableInfo newTable = list.SelectedItem as tableInfo;
                if (newTable == null)
                {
                    CMessageBox.Show("请选择桌台");
                    return false;
                }
                TableService.TableChange(table, newTable, "");
                return true;
            });
        }
    }
}
