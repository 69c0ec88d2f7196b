/*
 * Supplies fields and small helpers for the cashier window's other parts. These cover paging state
 * for the goods area, counters for bill line IDs and serial numbers, and thin wrappers that
 * forward to methods such as CheckEditBillItem, ShortCutNumber and TxtBarCodeGetFocus. The check
 * methods return -1 to refuse and 1 to allow, and CheckerTable runs the table lock check before
 * the product check. RefreshPayPluginSetup queues its update on the window's Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// PosMain 的成员：其余文件用到、但没有任何文件声明的字段和方法
    /// </summary>
    public partial class PosMain
    {
        #region 商品区分页
        /// <summary>
        /// 当前显示的商品（分类、查询结果）
        /// </summary>
        private List<productInfo> ShowProducts = new List<productInfo>();
        private List<productInfo> MealSuitProduct;
        /// <summary>
        /// 当前页（从1开始）、每页格数、总页数、起始索引
        /// </summary>
        private int CurLinID = 1;
        private int Goodscount;
        private int TotalPages = 1;
        private int StartIndex = 0;
        private bool isAllProducts = false;
        #endregion

        /// <summary>
        /// 估清数量需要更新（1）
        /// </summary>
        private int CurGQFlag = 0;

        /// <summary>
        /// 账单行的临时编号（每加一行加1）
        /// </summary>
        private long tempID = 0;

        /// <summary>
        /// 当天的流水号（单据号末尾）
        /// </summary>
        private long lastid = 0;

        /// <summary>
        /// 快餐模式下监听桌号
        /// </summary>
        public bool ListenTableNo = false;

        /// <summary>
        /// 开台、打开账单时要隐藏的按钮（返回）和单号
        /// </summary>
        public System.Windows.Controls.Button CancelBtn => BtnTableCancel;
        /// <summary>
        /// These expose the table cancel button and the reservation bill number text to callers
        /// outside this class.
        /// </summary>
        public System.Windows.Controls.TextBlock tbOrderID => txtTableReserveBillNo;

        /// <summary>
        /// 打印桌台的预结单（条码点餐下单后，在后台线程调用）
        /// </summary>
        public void ASynPrintBoxItemInfo(int tableId)
        {
            // Prints each sale master found on the table, with its details and an empty pay list.
            foreach (saleMasterInfo master in TableService.GetMasterInfoByTable(tableId))
            {
                LptControl.PrintPaymentInfoHandle(master, TableService.GetDetailInfo(master.ID), new List<salePayWayInfo>(), false, false, true);
            }
        }

        /// <summary>
        /// 加载商品信息
        /// </summary>
        public void LoadProduct()
        {
            ProductList = DbService.QueryProducts(GlobalData.SPID, false);
        }

        /// <summary>
        /// 查询后回到第一页
        /// </summary>
        private void ResetCategoryIndex()
        {
            // StartIndex is reset before InitPagination so the goods area restarts at the first
            // item.
            StartIndex = 0;
            InitPagination();
        }

        /// <summary>
        /// 显示刚加入的账单行
        /// </summary>
        private void VisibleNumSpe(billItemInfo item)
        {
            ScrollToBottom(item);
        }

        private void ScrollToBottom(billItemInfo item)
        {
            // Scrolls the whole bill list to its end.
            OrderScroller.ScrollToBottom();
        }

        /// <summary>
        /// 当前行改数量后重算金额
        /// </summary>
        private void CalculateUnitPrice(billItemInfo item)
        {
            item.Caluate();
        }

        /// <summary>
        /// 加入商品后自动打开数量输入
        /// </summary>
        private void BtnProductDetail(bool show)
        {
            if (show)
            {
                ShortCutNumber();
            }
        }

        /// <summary>
        /// 桌台被别的收银机锁定时不能改单（本机打开桌台时用自己的机器号锁住它）
        /// </summary>
        private int CheckTableStatus()
        {
            // Every part must hold for a refusal, and && stops at the first false one. So
            // isLockTable is asked only when another machine number holds the lock: lockmachno
            // "02" with devicecode "01" asks it, while an empty lockmachno or one equal to
            // devicecode returns 1 at once.
            if (tableInfo != null && tableInfo.ID > 0 && !string.IsNullOrWhiteSpace(tableInfo.lockmachno) && tableInfo.lockmachno != devicecode && TableService.isLockTable(tableInfo))
            {
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 点商品前检查桌台和商品
        /// </summary>
        private int CheckerTable(productInfo product)
        {
            // A locked table stops here, before CheckProduct runs.
            if (CheckTableStatus() < 0)
            {
                return -1;
            }
            return CheckProduct(product);
        }

        /// <summary>
        /// 退菜行不能赠送、催菜、打折、打包
        /// </summary>
        private int CheckNoPrintGoods()
        {
            // Having no current line also refuses. GoodsNum -1 gives -1, while 0 or more gives 1.
            if (CurrentBillItem == null || CurrentBillItem.GoodsNum < 0)
            {
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// checktime and checkOqty only forward to the edit and subtract checks.
        /// </summary>
        private int checktime()
        {
            return CheckEditBillItem();
        }

        private int checkOqty()
        {
            return CheckSubtractBillItem();
        }

        /// <summary>
        /// 账单行重新编号
        /// </summary>
        private void ChangeEmptyItemsIndex(bool a)
        {
            for (int i = 0; i < MBillItemsList.Count; i++)
            {
                // Numbering is 1-based in list order: three lines get 1, 2 and 3.
                MBillItemsList[i].Index = i + 1;
            }
        }

        private void ClearSpecNum()
        {
            // InputProductCode is the source of TxtBarCode's binding set in LayoutComponent.
            InputProductCode = string.Empty;
        }

        private void ClearStatusCanCel()
        {
            // Closes the table operation and other-operation popups.
            pop_TableOper.IsOpen = false;
            pop_TabletherOper.IsOpen = false;
        }

        /// <summary>
        /// 关闭电子秤窗口
        /// </summary>
        private void CloseelefScaleWindow(bool a, int b)
        {
            // Closes the scale window only when one exists and is visible.
            if (GlobalData.elecShow != null && GlobalData.elecShow.IsVisible)
            {
                GlobalData.elecShow.Close();
            }
        }

        /// <summary>
        /// 账单清空后客显回到欢迎（空白）画面
        /// </summary>
        private void ShowWelcomeTags(bool show, int type)
        {
            // Resets the customer display only when show is true and the display exists.
            if (show && GlobalData.PosSecondMain1 != null)
            {
                GlobalData.PosSecondMain1.InitialPanel();
            }
        }

        private void SetFocus(bool focus, int type)
        {
            if (focus)
            {
                TxtBarCodeGetFocus();
            }
        }

        /// <summary>
        /// 桌台单号
        /// </summary>
        private void SettableTableBillNo()
        {
            // Shows empty text when no table is open.
            txtTableBillNo.Text = tableInfo != null ? tableInfo.BillNo : "";
        }

        /// <summary>
        /// 智盘加菜后送单（开台模式）
        /// </summary>
        private void PrintBillItem(billItemInfo item)
        {
            // Saves ordered details only for an open table with a positive ID; with no table
            // nothing happens.
            if (tableInfo != null && tableInfo.ID > 0)
            {
                SaveOrderedDetails();
            }
        }

        private void NumberKeyboardButton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Each click opens a new numeric keyboard aimed at TxtBarCode.
            NumKeyBoard keyboard = new NumKeyBoard(TxtBarCode, "");
            keyboard.Show();
        }

        /// <summary>
        /// 付款插件设置
        /// </summary>
        private void RefreshPayPluginSetup()
        {
            // BeginInvoke queues the update on the window's thread and returns at once. A setting
            // of "2" shows the plugin setup; any other value hides it.
            Dispatcher.BeginInvoke(new Action(delegate
            {
                PayPlugInSetupVisibility = BaseService.GetPayPluginSetup() == "2" ? Visibility.Visible : Visibility.Collapsed;
            }));
        }

        /// <summary>
        /// 记录收银机登录
        /// </summary>
        private void LogPosLogin()
        {
            // The logged line has the form PosLogin:user code,device code.
            LogHelper.NotesToFile("PosLogin:" + BaseService.GetLoginUserCode() + "," + devicecode);
        }

        /// <summary>
        /// LdTimer / t1 的 Tick：源码中没有它们要做的事
        /// </summary>
        private void Visit(object sender, EventArgs e)
        {
            // Each tick stops dispatcherTimer2, so when that timer raises the tick it fires only
            // once.
            dispatcherTimer2.Stop();
        }

        private void Visitt(object sender, EventArgs e)
        {
            // The same holds for dispatcherTimer3.
            dispatcherTimer3.Stop();
        }
    }
}
