/*
 * Sets up the table-service main window on first load and runs the periodic work behind it.
 * Window_Loaded fills the header text, builds the query objects and table lists, loads reserved
 * tables synchronously before the tables are drawn, then starts a one-second clock timer, a
 * background STA thread and several BackgroundWorkers. The thread loops forever: it refreshes
 * table state each pass, recomputes the day's settled and unsettled totals every fifth pass, and
 * re-syncs reserved tables every 180000 passes. The workers sync reserved tables, upload product
 * warning data when online, process barcode table payment, and poll ShouQianBa for paid orders,
 * which are handed back to the UI thread. Their handlers are attached in Window_Loaded, so the
 * public Run methods depend on it having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using ZalroDex.Service;
using ZalroDex.Entity;
using ZalroDex.Controls;
using ZalroDex.Common;
using System.Collections.ObjectModel;
using System.Threading;
using System.ComponentModel;
using Newtonsoft.Json;
using System.Timers;
using ZalroDex.Ui.Service;
namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// TableMain.xaml 的交互逻辑
    /// </summary>
    public partial class TableMain : NewWindow
    {
        /// <summary>
        /// 窗口第一次加载时执行的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Window_Loaded(object sender, RoutedEventArgs e)
        {
            isshowchange = Visibility.Collapsed;
            storename = BaseService.GetLoginStoreName();
            TxtOperator.Text = "当前用户：" + BaseService.GetLoginUserCode()+ "-" + BaseService.GetLoginUserName()+")";
            TxtMachNo.Text = "点击餐牌号：" + BaseService.GetDeviceCode(BusiConfig.SID);
            if (BaseService.IsTestVersion)
            {
                storename = storename + "-呃";
            }
            if (OEMService.OEMID > 0)
            {
                if (!string.IsNullOrWhiteSpace(OEMService.MainLogoPic))
                {
                    this.logImage.Source = new BitmapImage(new Uri(OEMService.MainLogoPic, UriKind.RelativeOrAbsolute));
                }
                this.Title = "主界面";
            }
            SetTableImg();//设置中选的背景图片
            saleMasterList = new ObservableCollection<saleMasterInfo>();
            saleMasterInfoList = new List<saleMasterInfo>();
            lastQuery = new queryInfo();
            lastQuery.SID = BusiConfig.SID;
            lastQuery.SPID = BusiConfig.SPID;
            // lastQuery holds date-only bounds, while currentQuery spans the whole day from
            // 00:00:00 to 23:59:59. The stats loop resets currentQuery's dates on each pass, so
            // its totals move to the new day after midnight.
            lastQuery.MinDate = DateTime.Now.ToString("yyyy-MM-dd");
            lastQuery.MaxDate = DateTime.Now.ToString("yyyy-MM-dd");

            currentQuery = new queryInfo();
            currentQuery.SID = BusiConfig.SID;
            currentQuery.SPID = BusiConfig.SPID;
            currentQuery.MinDate = DateTime.Now.ToString("yyyy-MM-dd 00:00:00");
            currentQuery.MaxDate = DateTime.Now.ToString("yyyy-MM-dd 23:59:59");

            tableTypeList = new List<tableTypeInfo>();
            tableList = new List<tableInfo>();
            //获取当前门店下的全部桌子信息
            AllTableList = DbService.QueryTableInfo(BusiConfig.SID);
            MDishItemsList = new ObservableCollection<billItemInfo>();
            MDishItemsTypeList = new ObservableCollection<billItemInfo>();
            WindowUtils.GoFullscreen(this);//窗口最大化
            InitialBasePara();//初始化基本参数 用于绑定
            // Called directly on the UI thread with null arguments, which the handler never reads.
            // This fills TableService.ReverseTableList before InitTableType and the table controls
            // are built, rather than waiting for the asynchronous run started further down.
            SyncReverseTableBWorker_DoWork(null, null);
            InitTableType();//初始化桌子与桌子类型，桌子类型以及桌子用于获取所有桌子
            InitTableTypeControls();//初始化桌子的图形显示
            ShowTableType();
            ShowAllTable();
           // System.Timers.Timer raises Elapsed on a thread-pool thread every 1000 ms, so ShowTime
           // is written off the UI thread.
           timer=new System.Timers.Timer(1000);
           timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
           timer.Start();
            Thread oThread1 = new Thread(ActionMethodThread);
            // The refresh and statistics loop gets its own STA thread. IsBackground lets the
            // process exit even though the loop never returns.
            oThread1.SetApartmentState(ApartmentState.STA);
            oThread1.IsBackground = true;
            oThread1.Start();
            // The payment-polling worker is wired and started only when QR generation on pre-print
            // is enabled and this device is the main machine ("1"). Otherwise backgroundWorker1
            // has no DoWork handler at all.
            if (BusiConfig.SysParainfo.PrePrintGenQRCode != "不启用")
            {
                if (BaseService.GetMainMachine(BusiConfig.SID) == "1")
                {
                    backgroundWorker1.WorkerSupportsCancellation = true;
                    backgroundWorker1.DoWork += new DoWorkEventHandler(UpdateReverseTableBWorker_DoWork);
                    backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(UpdateReverseTableBWorker_RunWorkerCompleted);
                    if (!backgroundWorker1.IsBusy)
                    {
                        backgroundWorker1.RunWorkerAsync();
                    }
                }
            }
            // Workers 2 and 3 get their handlers here but are not started. RunUpLoadGQDatasBWorker
            // and RunBarcodeTablePayBWorker start them later, and a RunWorkerAsync call made
            // before this point would run no work.
            backgroundWorker2.WorkerSupportsCancellation = true;
            backgroundWorker2.DoWork+=new DoWorkEventHandler(UpLoadGQDatasBWorker_DoWork);
            backgroundWorker2.RunWorkerCompleted+=new RunWorkerCompletedEventHandler(UpLoadGQDatasBWorker_RunWorkerCompleted);
            //线上支付
            backgroundWorker3.WorkerSupportsCancellation = true;
            backgroundWorker3.DoWork += new DoWorkEventHandler(DealThirdPayBWorker_DoWork);
            backgroundWorker3.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DealThirdPayBWorker_RunWorkerCompleted);
            //start backgroup process to sync reverse table info
            backgroundWorker4.WorkerSupportsCancellation = true;
            backgroundWorker4.DoWork += new DoWorkEventHandler(SyncReverseTableBWorker_DoWork);
            backgroundWorker4.RunWorkerCompleted += new RunWorkerCompletedEventHandler(SyncReverseTableBWorker_RunWorkerCompleted);
            // This asynchronous run repeats the synchronous sync done above. It is skipped if
            // backgroundWorker4 is already busy.
            RunBWSyncReverseTable();

            BtnCheckPrinter.DataContext = BusiConfig.main;
            BtnCheckIsOnline.DataContext = BusiConfig.main;
            NoSelectCurrentTable();//在加载画面前先清除当前选中的桌子，防止重复显示

            if (BaseService.GetMainMachine(BusiConfig.SID) == "1")//主机上显示远程按钮
            {
                TakeOutPanel.Visibility = Visibility.Visible;
                TakeOutPanel.DataContext = BusiConfig.main;
            }
            IsDisCount();
            // Provisional row count from the work area, for example (1040 - 379) / 35 = 18.886,
            // which Convert.ToInt32 rounds to 19, minus 1 gives 18. It is replaced below once the
            // grid height is known.
            dishRowsPerPage=Convert.ToInt32((SystemParameters.WorkArea.Height - 379) / 35) - 1;
            if (BusiConfig.SysParainfo.ShowCountAmt == "启用")
            {
                isshowCountAmtVisibility = Visibility.Visible;
            }
            else
            {
                isshowCountAmtVisibility = Visibility.Collapsed;
            }
            // Grid height is the window height less the fixed bands above and below it, 525 pixels
            // in all. A 1080-pixel window gives a 555-pixel grid and, at 35 pixels per row, dishRowsPerPage =
            // 15.
            this.DataGridMxInfo.Height = this.ActualHeight - 55 - 165-35- 170 - 55 - 45;
            this.DataGridMxTypeInfo.Height = this.DataGridMxInfo.Height;
            // The cast truncates rather than rounds, so a partly visible row is not counted.
            dishRowsPerPage =(int)( this.DataGridMxInfo.Height / 35);
            BusiConfig.main.MealShowAllProduct();
            ProductTypeList = DbService.QueryProductType(BusiConfig.SPID);
            if (BusiConfig.SysParainfo.WXClearTableProFlag == "不启用")
			{
				// Hidden, unlike Collapsed, keeps the button's layout space.
				btnWXClearTable.Visibility = Visibility.Hidden;
			}

            this.KeyBindingDrawer.Key = Key.End;
            if (BaseService.GetPayPluginSetup() == "2")
            {
                this.PayPlugInSetupVisibility = Visibility.Visible;
            }
            else
            {
                this.PayPlugInSetupVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Requests cancellation on a worker that has just finished. WorkerSupportsCancellation is
        /// set to true in Window_Loaded; without it, CancelAsync throws InvalidOperationException.
        /// </summary>
        private void SyncReverseTableBWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ((BackgroundWorker)sender).CancelAsync();
        }

        private void SyncReverseTableBWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            
            BusinessResult oResult = reserveService.GetReserveTables(false);
            if (oResult.Success)
            {
                // The list is replaced only on success. After a failed call, the previously loaded
                // reserved tables stay in place.
                TableService.ReverseTableList = (List<tableInfo>)oResult.Data;
            }
        }

        public void RunBWSyncReverseTable()
        {
            if (backgroundWorker4.IsBusy)
                return;
            backgroundWorker4.RunWorkerAsync();
        }
        #region 处理第三方支付
        private void UpdateReverseTableBWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ((BackgroundWorker)sender).CancelAsync();
        }

        /// <summary>
        /// Despite the handler name, this polls ShouQianBa payment status. The loop has no exit, so
        /// backgroundWorker1 stays busy for the life of the process and its completed handler does
        /// not run.
        /// </summary>
        private void UpdateReverseTableBWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                if (BaseService.PaymentPlatform == EnumPaymentPlatform.ShouQianBa)
                {
                    // AllTableList is enumerated from the worker thread. Only tables carrying a
                    // ThirdOrderID are queried, one payment query per table on each one-second
                    // pass.
                    foreach (tableInfo item in AllTableList)
                    {
                        if (!string.IsNullOrWhiteSpace(item.ThirdOrderID))
                        {
                            string billNo = item.BillNo;
                            string orderNo = item.ThirdOrderID;
                            
                            //如果是有单且支付
                            PaymentService.PaymentResult queryResult = PaymentService.ShowQianBav2_query("", orderNo, false);
                            if (queryResult.Success && queryResult.Status == "支付成功")
                            {
                                // Copies the loop variable for the delegate. BeginInvoke queues
                                // leshuaPaymentOk on the UI thread without blocking the polling
                                // loop.
                                tableInfo paidTable = item;
                                this.Dispatcher.BeginInvoke(new Action(delegate
                                                              {
                                      leshuaPaymentOk(paidTable, null, queryResult);
                                  }));
                            }
                        }
                    }
                }
                Thread.Sleep(1000);
            }
        }
        #endregion
        #region 处理扫码支付
        private void DealThirdPayBWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ((BackgroundWorker)sender).CancelAsync();
        }

        private void DealThirdPayBWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Any exception from BarCodeTablePay is swallowed, so the worker completes normally
            // and e.Error stays null.
            try
            {
                TableService.BarCodeTablePay();
            }
            catch { }
        }

        public void RunBarcodeTablePayBWorker()
        {
            if (backgroundWorker3.IsBusy)
                return;
            backgroundWorker3.RunWorkerAsync();
        }
        #endregion
        #region 上传沽清商品信息
        private void UpLoadGQDatasBWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ((BackgroundWorker)sender).CancelAsync();
        }

        private void UpLoadGQDatasBWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // When offline, the pass ends without uploading anything. A later
            // RunUpLoadGQDatasBWorker call is needed to try again.
            if (BusiConfig.main.IsOnLine)
            {
                ClientSynRequest.UpdateProductWarnData();
            }
        }

        public void RunUpLoadGQDatasBWorker()
        {
            if (backgroundWorker2.IsBusy)
                return;
            backgroundWorker2.RunWorkerAsync();
        }
        #endregion
        /// <summary>
        /// The discount label shows only when full discount is enabled and its type is not "不启用".
        /// The percent is inserted as stored, so FullDisPercent 8 reads "(整单打8折)".
        /// </summary>
        public void IsDisCount()
        {
            //快速打折模块
            if (BusiConfig.SysParainfo.FullDiscount == "启用" && BusiConfig.SysParainfo.FullDiscountType != "不启用")
            {
                DisCount.Visibility = Visibility.Visible;
                DisCount.Content = "(整单打" + BusiConfig.SysParainfo.FullDisPercent + "折)";
            }
            else
            {
                DisCount.Visibility = Visibility.Hidden;
            }        
        }
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            ShowTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
        /// <summary>
        /// 餐台状态刷新及统计当天已结、未结单数量与金额
        /// </summary>
        private void ActionMethodThread()
        {
            // Runs for the life of the process. An exception from one pass is logged and the
            // next pass goes on after the usual one-second sleep.
            while (true)
            {
                try
                {
                    MealShowTableRefresh();
                    refreshCount++;
                    // Wraps the pass counter so it cannot overflow. After 10000 it resets to 0,
                    // and 0 % 5 == 0, so the statistics also run on the pass that wraps.
                    if (refreshCount > 10000)
                    {
                        refreshCount = 0;
                    }

                    // Statistics run on passes 5, 10, 15 and so on, so at one-second sleeps they
                    // refresh roughly every five seconds plus the refresh time.
                    if (BusiConfig.SysParainfo.ShowCountAmt == "启用" && refreshCount % 5 == 0)
                    {
                        // Builds the numeric format from the configured decimal count.
                        // DecimalPoint 2 gives "{0:f2}", which turns 12.5 into "12.50".
                        string amountFormat = "{0:f" + BusiConfig.SysParainfo.DecimalPoint + "}";
                        currentQuery.SID = BusiConfig.SID;
                        currentQuery.SPID = BusiConfig.SPID;
                        currentQuery.MinDate = DateTime.Now.ToString("yyyy-MM-dd 00:00:00");
                        currentQuery.MaxDate = DateTime.Now.ToString("yyyy-MM-dd 23:59:59");
                        // Refills this.saleMasterList for today's range, and the settled count and
                        // amount below are read from it. This must come before the sums.
                        DbService.GetSaleMasterInfo(currentQuery, this.saleMasterList);
                        
                        decimal HasSettleAmt;           //天已结算金额
                        decimal NoSettleAmt;            //天未结算金额
                        decimal DayAmt;//天总计

                        HasSettleAmt = 0;
                        NoSettleAmt = 0;
                        DayAmt = 0;
                        int HasCount = 0;
                        int NoCount = 0;
                        // Unsettled bills come from TableService, not from the database query, so
                        // their count and amount are independent of currentQuery.
                        saleMasterInfoList = TableService.GetSqlMasterList();//天未结算
                        // Settled totals come from saleMasterList as filled by the query above. Sum
                        // over nullable values yields 0 for an empty list, so .Value does not
                        // throw.
                        HasSettleAmt = saleMasterList.Sum(p => p.RRAmt).Value;
                        HasCount = saleMasterList.Count;
                        NoCount = saleMasterInfoList.Count;
                        if (saleMasterInfoList.Count > 0)
                        {
                            // Sum over decimal? skips null RRAmt values. NoSettleAmt stays 0 when
                            // the list is empty.
                            NoSettleAmt = saleMasterInfoList.Sum(p => p.RRAmt).Value;
                        }
                        // Day total example: settled 300.00 plus unsettled 120.50 gives
                        // "天总计:420.50" with two decimal places.
                        DayAmt = HasSettleAmt + NoSettleAmt;
                        this.ToDaySumAmt = StringExtensions.SubStringByCharRight("天总计:" + string.Format(amountFormat, DayAmt), 50);
                        this.ToDayHasSettleAmt = StringExtensions.SubStringByCharRight("已结:" + HasCount.ToString(), 30);
                        this.ToDayHasSettleAmtOne = StringExtensions.SubStringByCharRight("已结金额:" + string.Format(amountFormat, HasSettleAmt), 20);
                        this.ToDayNoSettleAmt = StringExtensions.SubStringByCharRight("未结:" + NoCount.ToString(), 30);
                        this.ToDayNoSettleAmtOne = StringExtensions.SubStringByCharRight("未结金额:" + string.Format(amountFormat, NoSettleAmt), 20);
                    }

                    // This counter is never wrapped. Reaching 180000 one-second passes takes at
                    // least 50 hours, after which the reserved tables re-sync and the count
                    // restarts.
                    reserveSyncCount++;
                    if (reserveSyncCount >= 180000)
                    {
                        reserveSyncCount = 0;
                        RunBWSyncReverseTable();
                    }
                }
                catch (Exception ex)
                {
                    // Only the message is logged. The loop continues with the next pass after the
                    // usual sleep.
                    LogHelper.NotesToFile("点餐线程:" + ex.Message);
                }

                Thread.Sleep(1000);
            }

        }

        /// <summary>
        /// Runs the same single table refresh as each pass of the worker loop, on whichever thread
        /// raises the Elapsed event.
        /// </summary>
        private void RefreshTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            MealShowTableRefresh();
        }
    }
}
