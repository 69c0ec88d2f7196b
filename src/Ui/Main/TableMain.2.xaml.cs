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
            UT8MwZtBGE = new ObservableCollection<saleMasterInfo>();
            RqaMtF58oH = new List<saleMasterInfo>();
            kEyMQyeKEs = new queryInfo();
            kEyMQyeKEs.SID = BusiConfig.SID;
            kEyMQyeKEs.SPID = BusiConfig.SPID;
            // The date-only range (yyyy-MM-dd) is kept separate from the timed range below. Both
            // start at today's date when the window loads.
            kEyMQyeKEs.MinDate = DateTime.Now.ToString("yyyy-MM-dd");
            kEyMQyeKEs.MaxDate = DateTime.Now.ToString("yyyy-MM-dd");

            wEaMjdB9U3 = new queryInfo();
            wEaMjdB9U3.SID = BusiConfig.SID;
            wEaMjdB9U3.SPID = BusiConfig.SPID;
            // The range covers the whole current day. ActionMethodThread rebuilds these bounds on
            // each pass, so a till left open past midnight moves to the new day.
            wEaMjdB9U3.MinDate = DateTime.Now.ToString("yyyy-MM-dd 00:00:00");
            wEaMjdB9U3.MaxDate = DateTime.Now.ToString("yyyy-MM-dd 23:59:59");

            et2I8HnZTj = new List<tableTypeInfo>();
            F67IrBvGY1 = new List<tableInfo>();
            //获取当前门店下的全部桌子信息
            AllTableList = DbService.QueryTableInfo(BusiConfig.SID);
            MDishItemsList = new ObservableCollection<billItemInfo>();
            MDishItemsTypeList = new ObservableCollection<billItemInfo>();
            WindowUtils.GoFullscreen(this);//窗口最大化
            InitialBasePara();//初始化基本参数 用于绑定
            LookTableYy();
            InitTableType();//初始化桌子与桌子类型，桌子类型以及桌子用于获取所有桌子
            InitTableTypeControls();//初始化桌子的图形显示
            ShowTableType();
            ShowAllTable();
           // The one-second timer only updates ShowTime for the clock display. Elapsed runs on a
           // thread-pool thread, not the UI thread.
           kiaII1Pp7D=new System.Timers.Timer(1000);
           kiaII1Pp7D.Elapsed += new ElapsedEventHandler(timer_Elapsed);
           kiaII1Pp7D.Start();
            Thread oThread1 = new Thread(RefreshThreadMethod);
            // The refresh thread is STA and background, so it does not keep the process alive
            // after the window closes.
            oThread1.SetApartmentState(ApartmentState.STA);
            oThread1.IsBackground = true;
            oThread1.Start();
            if (BusiConfig.SysParainfo.PrePrintGenQRCode != "不启用")
            {
                // The reserve-table payment poll runs only on the main machine and only when the
                // pre-print QR code option is on.
                if (BaseService.GetMainMachine(BusiConfig.SID) == "1")
                {
                    bReMqA1vsC.WorkerSupportsCancellation = true;
                    bReMqA1vsC.DoWork += new DoWorkEventHandler(UpdateReverseTableBWorker_DoWork);
                    bReMqA1vsC.RunWorkerCompleted += new RunWorkerCompletedEventHandler(UpdateReverseTableBWorker_RunWorkerCompleted);
                    if (!bReMqA1vsC.IsBusy)
                    {
                        bReMqA1vsC.RunWorkerAsync();
                    }
                }
            }
            Nx6MgnA17p.WorkerSupportsCancellation = true;
            Nx6MgnA17p.DoWork+=new DoWorkEventHandler(UpLoadGQDatasBWorker_DoWork);
            Nx6MgnA17p.RunWorkerCompleted+=new RunWorkerCompletedEventHandler(UpLoadGQDatasBWorker_RunWorkerCompleted);
            //线上支付
            DNNMOviR5T.WorkerSupportsCancellation = true;
            DNNMOviR5T.DoWork += new DoWorkEventHandler(DealThirdPayBWorker_DoWork);
            DNNMOviR5T.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DealThirdPayBWorker_RunWorkerCompleted);
            //start backgroup process to sync reverse table info
            ePZMheOsWR.WorkerSupportsCancellation = true;
            ePZMheOsWR.DoWork += new DoWorkEventHandler(SyncReverseTableBWorker_DoWork);
            ePZMheOsWR.RunWorkerCompleted += new RunWorkerCompletedEventHandler(SyncReverseTableBWorker_RunWorkerCompleted);
            // The reserved-table list is synced once at load. After that, ActionMethodThread
            // triggers it again.
            RunBWSyncReverseTable();

            BtnCheckPrinter.DataContext = BusiConfig.main;
            BtnCheckIsOnline.DataContext = BusiConfig.main;
            // The current selection is cleared before first display so a table is not shown twice.
            NoSelectCurrentTable();//在加载画面前先清除当前选中的桌子，防止重复显示

            if (BaseService.GetMainMachine(BusiConfig.SID) == "1")//主机上显示远程按钮
            {
                TakeOutPanel.Visibility = Visibility.Visible;
                TakeOutPanel.DataContext = BusiConfig.main;
            }
            IsDisCount();
            // Row capacity estimate from the screen work area, 35 pixels per row after 379 pixels
            // of fixed chrome. Line 136 overwrites it once the grid height is known.
            Num=Convert.ToInt32((SystemParameters.WorkArea.Height - 379) / 35) - 1;
            if (BusiConfig.SysParainfo.ShowCountAmt == "启用")
            {
                isshowCountAmtVisibility = Visibility.Visible;
            }
            else
            {
                isshowCountAmtVisibility = Visibility.Collapsed;
            }
            // Grid height is the window height less the fixed bands above and below it, 525 pixels
            // in all. A 1080-pixel window gives a 555-pixel grid and, at 35 pixels per row, Num =
            // 15.
            this.DataGridMxInfo.Height = this.ActualHeight - 55 - 165-35- 170 - 55 - 45;
            this.DataGridMxTypeInfo.Height = this.DataGridMxInfo.Height;
            Num =(int)( this.DataGridMxInfo.Height / 35);
            BusiConfig.main.MealShowAllProduct();
            ProductTypeList = DbService.QueryProductType(BusiConfig.SPID);
            if (BusiConfig.SysParainfo.WXClearTableProFlag != "不启用")
			{
				btnWXClearTable.Visibility = Visibility.Hidden;
			}

            this.F9HMieuhu5.Key = Key.End;
            if (BaseService.GetPayPluginSetup() == "2")
            {
                this.PayPlugInSetupVisibility = Visibility.Visible;
            }
            else
            {
                this.PayPlugInSetupVisibility = Visibility.Collapsed;
            }
        }

        private void SyncReverseTableBWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ((BackgroundWorker)sender).CancelAsync();
        }

        private void SyncReverseTableBWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            
            // This runs on a worker thread. The list is replaced only when the call succeeds, so a
            // failed call keeps the previous list.
            BusinessResult oResult = My3Mnfc7uQ.GetReserveTables(false);
            if (oResult.Success)
            {
                TableService.ReverseTableList = (List<tableInfo>)oResult.Data;
            }
        }

        public void RunBWSyncReverseTable()
        {
            // Skipping while busy keeps overlapping calls from starting a second run.
            // RunWorkerAsync would throw if the worker were already running.
            if (ePZMheOsWR.IsBusy)
                return;
            ePZMheOsWR.RunWorkerAsync();
        }
        #region 处理第三方支付
        private void UpdateReverseTableBWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ((BackgroundWorker)sender).CancelAsync();
        }

        private void UpdateReverseTableBWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // This loop never exits, so RunWorkerCompleted never fires for this worker. It polls
            // once a second and sends UI work through the Dispatcher.
            while (true)
            {
                if (BaseService.PaymentPlatform == EnumPaymentPlatform.ShouQianBa)
                {
                    // Only tables carrying a third-party order id are queried. A table whose query
                    // returns "支付成功" is reported again on every pass for as long as it keeps that
                    // order id.
                    foreach (tableInfo item in AllTableList)
                    {
                        if (!string.IsNullOrWhiteSpace(item.ThirdOrderID))
                        {
                            string billNo = item.BillNo;
                            string orderNo = item.ThirdOrderID;
                            
                            //如果是有单且支付
                            BusinessResult br = PaymentService.ShowQianBav2_query("", orderNo, false);
                            if (br.Success && br.Status == "支付成功")
                            {
                                this.Dispatcher.BeginInvoke(new Action(delegate
                                                              {
                                      BillMService.UpdateBillM(bizSaleBillMInfo, (BillMInfo)br.Data, false);
                                      BillMService.UpdatePayStatus(bizSaleBillMInfo, "HADPAY");
                                      MessageBoxWindow.Show(bizSaleBillMInfo.SalBillNo + "账单已结账", "提示");
                                      SynDataService.SynDataToWebCentre(bizSaleBillMInfo.SalBillNo);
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
            // Any exception from the barcode settlement is swallowed so the worker always
            // completes.
            try
            {
                TableService.BarCodeTablePay();
            }
            catch { }
        }

        public void RunBarcodeTablePayBWorker()
        {
            if (DNNMOviR5T.IsBusy)
                return;
            DNNMOviR5T.RunWorkerAsync();
        }
        #endregion
        #region 上传沽清商品信息
        private void UpLoadGQDatasBWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ((BackgroundWorker)sender).CancelAsync();
        }

        private void UpLoadGQDatasBWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Upload is attempted only while online. Offline runs do nothing and can be triggered
            // again later.
            if (BusiConfig.main.IsOnLine)
            {
                ClientSynRequest.UpdateProductWarnData();
            }
        }

        public void RunUpLoadGQDatasBWorker()
        {
            if (Nx6MgnA17p.IsBusy)
                return;
            Nx6MgnA17p.RunWorkerAsync();
        }
        #endregion
        public void IsDisCount()
        {
            //快速打折模块
            if (BusiConfig.SysParainfo.FullDiscount == "启用" && BusiConfig.SysParainfo.FullDiscountType != "不启用")
            {
                DisCount.Visibility = Visibility.Visible;
                // Shows the whole-order discount rate as configured. It is visible only when
                // FullDiscount is on and a discount type is chosen.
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
            try
            {
                // Runs until an exception escapes. Any exception ends the loop, is logged once,
                // and table refresh stops from then on.
                while (true)
                {
                    MealShowTableRefresh();
                    // The counter wraps after 10000 so the modulo tests below keep firing and the
                    // int cannot overflow.
                    mm2MblwnF6++;
                    if (mm2MblwnF6 > 10000)
                    {
                        mm2MblwnF6 = 0;
                    }

                    // Totals are recomputed on every fifth pass, about every five seconds given
                    // the one-second sleep.
                    if (BusiConfig.SysParainfo.ShowCountAmt == "启用" && mm2MblwnF6 % 5 == 0)
                    {
                        // Builds a format such as "{0:f2}" when DecimalPoint is 2, so amounts show
                        // that many decimals.
                        string decimalPoint = "{0:f" + BusiConfig.SysMasterPara.DecimalPoint + "}";
                        wEaMjdB9U3.SID = BusiConfig.SID;
                        wEaMjdB9U3.SPID = BusiConfig.SPID;
                        wEaMjdB9U3.MinDate = DateTime.Now.ToString("yyyy-MM-dd 00:00:00");
                        wEaMjdB9U3.MaxDate = DateTime.Now.ToString("yyyy-MM-dd 23:59:59");
                        DbService.GetSaleMasterInfo(wEaMjdB9U3, this.UT8MwZtBGE);
                        
                        decimal HasSettleAmt;           //天已结算金额
                        decimal NoSettleAmt;            //天未结算金额
                        decimal DayAmt;//天总计

                        HasSettleAmt = 0;
                        NoSettleAmt = 0;
                        DayAmt = 0;
                        int HasCount = 0;
                        int NoCount = 0;
                        RqaMtF58oH = TableService.GetSqlMasterList();//天未结算
                        // Settled totals come from UT8MwZtBGE as filled by the query above. Sum
                        // over nullable values yields 0 for an empty list, so .Value does not
                        // throw.
                        HasSettleAmt = UT8MwZtBGE.Sum(p => p.SalTotalAmt).Value;
                        HasCount = UT8MwZtBGE.Count;
                        NoCount = RqaMtF58oH.Count;
                        // The guard keeps NoSettleAmt at 0 when there are no open bills.
                        if (RqaMtF58oH.Count > 0)
                        {
                            NoSettleAmt = RqaMtF58oH.Sum(p => p.SalTotalAmt).Value;
                        }
                        // The day total is settled plus open. For example, 1200.50 settled and 300
                        // open gives 1500.50.
                        DayAmt = HasSettleAmt + NoSettleAmt;
                        this.ToDaySumAmt = StringExtensions.SubStringByCharRight("天总计:" + string.Format(decimalPoint, DayAmt), 50);
                        this.ToDayHasSettleAmt = StringExtensions.SubStringByCharRight("已结:" + HasCount.ToString(), 30);
                        this.ToDayHasSettleAmtOne = StringExtensions.SubStringByCharRight("已结金额:" + string.Format(decimalPoint, HasSettleAmt), 20);
                        this.ToDayNoSettleAmt = StringExtensions.SubStringByCharRight("未结:" + NoCount.ToString(), 30);
                        this.ToDayNoSettleAmtOne = StringExtensions.SubStringByCharRight("未结金额:" + string.Format(decimalPoint, NoSettleAmt), 20);
                    }

                    s4PMNDRMd1++;
                    // At one pass per second, 180000 passes is about 50 hours between periodic
                    // reserved-table syncs.
                    if (s4PMNDRMd1 >= 180000)
                    {
                        s4PMNDRMd1 = 0;
                        RunBWSyncReverseTable();
                    }
                   
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                Tools.NotesToFile("点餐线程:" + ex.Message);
            }

        }

        private void RefreshTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            MealShowTableRefresh();
        }
    }
}
