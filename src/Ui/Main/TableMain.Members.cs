using System;
using System.Windows;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// TableMain 的成员：其余文件用到、但没有任何文件声明的字段和方法
    /// </summary>
    public partial class TableMain
    {
        /// <summary>
        /// 当前页、总页数（桌台分页）
        /// </summary>
        private int currentPageIndex = 1;
        private int totalPageCount = 1;

        /// <summary>
        /// 桌台格子的宽、高
        /// </summary>
        private double tableItemWidth;
        private double tableItemHeight;

        /// <summary>
        /// 为 true 时下次 IsCBtableInfocoll 收起桌台信息（点桌台时清为 false）
        /// </summary>
        private bool tableInfoCollapse = false;

        /// <summary>
        /// 点单界面返回时清除
        /// </summary>
        public bool IsTableUp = false;

        /// <summary>
        /// 刷新线程的计数（合计每 5 次、预订同步每 180000 次）
        /// </summary>
        private int refreshCount = 0;
        private int reserveSyncCount = 0;

        /// <summary>
        /// 刷新桌台状态（在刷新线程里调用）
        /// </summary>
        private void MealShowTableRefresh()
        {
            Dispatcher.Invoke(new Action(RefreshTableInfo));
        }

        /// <summary>
        /// 重建当前页的桌台格子
        /// </summary>
        private void InitData()
        {
            InitProductControls(startIndex, endIndex);
            ShowProduct();
        }
    }

    /// <summary>
    /// 桌台状态（刷新桌台时按单据设置）：0 空闲、1 挂单、3 占用、4 已打印
    /// </summary>
    public enum table1statuesflag
    {
        Hang = 1,
        Occupy = 3,
        Printed = 4,
        ToBeCleared = 5,
    }

    /// <summary>
    /// 桌台模式
    /// </summary>
    public enum EnumTableMode
    {
        Simple = (int)ZalroDex.Service.ShowTableMode.Sqlite,
    }

    /// <summary>
    /// 收钱吧的支付方式（payway：1 支付宝、8 微信）
    /// </summary>
    public enum QianbaPayway
    {
        Alipay = 1,
        Wechatpay = 8,
    }

    internal static class WindowUtils
    {
        /// <summary>
        /// 窗口最大化
        /// </summary>
        public static void GoFullscreen(Window window)
        {
            window.WindowState = WindowState.Maximized;
        }
    }
}
