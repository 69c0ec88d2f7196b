/*
 * Adds settings-screen state: the store ID (another alias of SPID), a shared label print template,
 * a preview line-height factor and the open printer window.
 */
global using GlobalObject = ZalroDex.GlobalData;
global using CYSetting = ZalroDex.GlobalData;
global using ShiftManage = ZalroDex.GlobalData;

using System.Windows;
using ZalroDex.Entity;

namespace ZalroDex
{
    /// <summary>
    /// 系统设置用到的会话内容
    /// </summary>
    public partial class GlobalData
    {
        /// <summary>
        /// 门店编号（商品、备注按它查询，同上级门店）
        /// </summary>
        public static long StoreID => SPID;

        /// <summary>
        /// 标签打印模板
        /// </summary>
        public static PrnItemInfo LabelPrnInfo = new PrnItemInfo();

        /// <summary>
        /// 预览行高系数（磅换算像素，96/72）
        /// </summary>
        public static double LineHeightRatio = 96;

        /// <summary>
        /// 打开的打印机设置窗口（Ui.Main.Printer）
        /// </summary>
        private static object _Printer;
        /// <summary>
        /// Typed as the base Window, so any window may be stored here and the getter's cast always
        /// succeeds.
        /// </summary>
        public static Window Printer { get { return (Window)_Printer; } set { _Printer = value; } }
    }
}
