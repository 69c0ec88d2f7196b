/*
 * Prints a table's pre-settlement bill only when the table exists and GlobalData.tableMain is set.
 */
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
        /// 按桌台界面预打的方式，在桌台窗口的线程上打印该桌台的预结单
        /// </summary>
        public static void DoTablePrint(int tableId)
        {
            tableInfo table = DbService.QueryTableInfo(GlobalData.SID).Find(t => t.ID == tableId);
            if (table != null && GlobalData.tableMain != null)
            {
                // Invoke waits for the print to finish and rethrows its exceptions here.
                GlobalData.tableMain.Dispatcher.Invoke(new Action(() => GlobalData.tableMain.ShortCutPrePrint(table)));
            }
        }
    }
}
