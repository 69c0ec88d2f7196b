using System;
using ZalroDex.Entity;

namespace ZalroDex.Service
{
    /// <summary>
    /// 服务器下发的桌台打印指令
    /// </summary>
    public static class TablePrintServices
    {
        /// <summary>
        /// Prints the pre-bill of the table the same way TableMain's pre-print does, on the
        /// table window's thread.
        /// </summary>
        public static void DoTablePrint(int tableId)
        {
            tableInfo table = DbService.QueryTableInfo(GlobalData.SID).Find(t => t.ID == tableId);
            if (table != null && GlobalData.tableMain != null)
            {
                GlobalData.tableMain.Dispatcher.Invoke(new Action(() => GlobalData.tableMain.ShortCutPrePrint(table)));
            }
        }
    }
}
