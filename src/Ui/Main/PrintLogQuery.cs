/*
 * Shows, in a read-only grid, the print log rows loaded for the current store ID and the given
 * printer's ID, titled with the printer's name.
 */
using System.Windows.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 打印机未完成的打印任务
    /// </summary>
    public class PrintLogQuery : MainDialog
    {
        public PrintLogQuery(printInfo printer) : base("打印日志 " + printer.Name)
        {
            Width = 800;
            Body.Children.Add(new DataGrid { ItemsSource = DbService.GetPrintLogListByID(GlobalData.SID, printer.ID), IsReadOnly = true, Height = 400 });
            AddButton("关闭", null).IsCancel = true;
        }
    }
}
