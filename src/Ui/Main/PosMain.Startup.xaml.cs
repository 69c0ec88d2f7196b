/*
 * Starts up the point-of-sale main window and runs the background jobs that keep it in sync.
 * Window_Loaded reads the login and store context, shows or hides panels and buttons according to
 * system parameters, loads products and categories, and then starts the workers, timers and
 * threads that later change shared state such as IsOnLine and PayUpdateGQ. The online state is
 * written in three places: by the loop in main_bw_DoWork every 10 seconds, by the clock timer
 * every 2 seconds, and once at startup from the login check. Bills and hand-overs are uploaded by
 * uploadWorker on request and by a 60-second timer, and both do this only while IsOnLine is true.
 * HandleWork polls for bills waiting to be printed every 200 ms and marks a bill as printed once
 * the printer returns 0.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Ui.Utils;
using System.Timers;
using System.Data.SQLite;
using System.Runtime.Remoting.Messaging;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Lierda.WPFHelper;
using System.Windows.Markup;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// PosMain.xaml 的交互逻辑
    /// PosMain
    /// </summary>
    public partial class PosMain : NewWindow
    {
        /// <summary>
        /// Runs once when the window has loaded. The loading window is shown first and closed near
        /// the end. It is closed before the main window is hidden for table mode, so it never stays
        /// on top of TableMain.
        /// </summary>
        public void Window_Loaded(object sender, RoutedEventArgs e)
        {
            GlobalData.LoadingWindow = new LoadingWait("加载中...", false, false);
            GlobalData.LoadingWindow.Show();
            // Starts from the login-time online result. The online-check loop and the clock timer
            // later overwrite this value from their own threads.
            IsOnLine = BaseService.LoginCheckIsOnline;
            this.Cursor = Cursors.Wait;
            //获取商品预警信息
            GetProductWarnData = new List<ProductWarnInfo>();

            storeid = GlobalData.SID;
            parentstoreid = GlobalData.SPID;
            devicecode = BaseService.GetDeviceCode(GlobalData.SID);
            // int.Parse throws on a user id that is not numeric, which would stop the rest of
            // startup.
            loginUserID = int.Parse(BaseService.GetLoginUserId());
            isshowchange = Visibility.Collapsed;
            allProductsList = new List<productInfo>();
            storename = BaseService.GetLoginStoreName();

            MBillItemsList = new ObservableCollection<billItemInfo>();

            AddSuitProductList = new List<suitProductInfo>();

            productList2 = new List<productInfo>();
            productList3 = new List<productInfo>();

            // Every mode flag below is tested by exact, case-sensitive string equality against a
            // decoded constant. Any other value means the feature is off.
            if (GlobalData.SysParainfo.StartBoLiMealOrder == EncoderUtil.Decode("5"))
            {
                //波粒自助点餐直接显示所有商品和分类 默认显示第一个分类（套餐）
                MealShowAllProduct();
            }
            //OEM定制平台
            if (OEMService.OEMID > 0)
            {
                // The main logo is replaced only when the custom logo path is not blank.
                // UriKind.RelativeOrAbsolute accepts both relative and full paths.
                if (!String.IsNullOrWhiteSpace(OEMService.MainLogoPic))//不为空
                {
                    logImage.Source = new BitmapImage(new Uri(OEMService.MainLogoPic, UriKind.RelativeOrAbsolute));
                }
                this.Title = EncoderUtil.Decode("OEM-1");
                OEMService.LoadOEM();//加载定制
            }
            LoadPosMainBgImage();//设置中选的背景图片
            if (BaseService.IsTestVersion)
            {
                storename += EncoderUtil.Decode("2");
            }

            // Both text boxes bind to the same shared ReceiveInfo object, so received and change
            // amounts update together.
            txtreceived.DataContext = GlobalData.ReceiveInfo;
            txtchange.DataContext = GlobalData.ReceiveInfo;

            TxtOperator.Text = EncoderUtil.Decode("3") + BaseService.GetLoginUserCode() +
                               EncoderUtil.Decode("4") + BaseService.GetLoginUserName() +
                               EncoderUtil.Decode("1");
            TxtMachNo.Text = EncoderUtil.Decode("0") + devicecode;
            this.WindowState = WindowState.Maximized;
            // Makes sure the ProductImage folder under the application base directory exists
            // before products are loaded.
            var userpath = AppDomain.CurrentDomain.BaseDirectory + "\\ProductImage\\";
            if (!Directory.Exists(userpath))
            {
                Directory.CreateDirectory(userpath);
            }
            InitialBasePara();
            // The sizes of the product and category areas are read before LoadProduct and the
            // two-row adjustment below, and they are then used to lay out tiles.
            productAreaHeight = ShowPanel.ActualHeight;
            categoryAreaWidth = CategoriesScroller.ActualWidth;
            //加载商品信息
            LoadProduct();
            // Two-row category mode shows the second category grid. It takes 65 from the product
            // area height and adds 130 to the category width: for example, 700 high and 900 wide
            // become 635 and 1030.
            if (GlobalData.SysParainfo.PosMainShow2RowsType == EncoderUtil.Decode("8"))
            {
                gridCategories2.Visibility = Visibility.Visible;
                productAreaHeight -= 65;
                BtnShortCutSort.Visibility = Visibility.Collapsed;
                panelTypeNext.Visibility = Visibility.Collapsed;
                categoryAreaWidth = categoryAreaWidth + 130;
            }
            // Products must be loaded and productAreaHeight/categoryAreaWidth set before categories and products are laid
            // out.
            InitProductType();
            InitProductTypeControls();
            ShowProductType();
            ShowAllProduct();
            // In table mode, table order data is refreshed. Otherwise, pending bills are synced
            // only when already online.
            if (BaseService.GetShowTableMode(GlobalData.SID) == EncoderUtil.Decode("6"))
            {
                //开台模式 需开启台位订单数据更新
                TableUpdateGQ();
            }
            else
            {
                if (this.IsOnLine)
                {
                    //开取过账单 同步
                    OnlineUpdateGQ();
                }
            }

            // Seeds lastid from the last order number for the store and the current time.
            // long.Parse throws if that number is not numeric.
            lastid = long.Parse(BaseService.GetLastOrderNo(GlobalData.SID, BaseService.GetNow()));
            InitData();
            ReloadSuspendBill();
            // focusTimer ticks every 4 seconds from here on.
            focusTimer.Tick += FocusTimer_Tick;
            focusTimer.Interval = TimeSpan.FromSeconds(4);
            focusTimer.Start();
            // onlineCheckWorker runs the endless loop in main_bw_DoWork, so its completed handler
            // runs only if that loop ends.
            onlineCheckWorker.WorkerSupportsCancellation = true;
            onlineCheckWorker.DoWork += main_bw_DoWork;
            onlineCheckWorker.RunWorkerCompleted += main_bw_RunWorkerCompleted; ;
            onlineCheckWorker.RunWorkerAsync();
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so syn_timer_Tick runs
            // off the UI thread once a second.
            timer = new System.Timers.Timer(1000);
            timer.Elapsed += syn_timer_Tick;
            timer.Start();
            //initialise UpMain doWork
            uploadWorker.WorkerSupportsCancellation = true;
            // uploadWorker is only wired here. It starts from RunUpLoadBWorker.
            uploadWorker.DoWork += upmain_bw_DoWork;
            uploadWorker.RunWorkerCompleted += upmain_bw_RunWorkerCompleted; ;
            // Bills and hand-overs not sent at checkout (offline, or refused) are sent again every minute.
            UpLoadPaymentTimer = new System.Timers.Timer(60000);
            // UploadTimer_Elapsed also runs on a thread-pool thread and repeats the same upload
            // that uploadWorker performs.
            UpLoadPaymentTimer.Elapsed += UploadTimer_Elapsed;
            UpLoadPaymentTimer.Start();
            MainPrintService.InitThreadByPrinter();
            // The print loop runs on a background thread, so it does not keep the process alive
            // after the window closes.
            Thread printThread = new Thread(PrintLoop);
            printThread.IsBackground = true;
            printThread.Start();
            ProductList = DbService.QueryProducts(GlobalData.SPID, false);
            // Only the main machine shows the takeout panel and creates its player. The takeout
            // polling thread starts only when the takeout flag matches too.
            if (BaseService.GetMainMachine(GlobalData.SID) == EncoderUtil.Decode("9"))
            {
                TakeOutPlayer = new System.Windows.Media.MediaPlayer();
                TakeOutPanel.Visibility = Visibility.Visible;
                if (TakeOutService.GetTakeOutFlag() == EncoderUtil.Decode("5"))
                {
                    Thread takeOutThread = new Thread(TakeOutOrderLoop);
                    takeOutThread.SetApartmentState(ApartmentState.STA);
                    takeOutThread.IsBackground = true;
                    takeOutThread.Start();
                }

                // The dish-notify worker and its player are created only when the sound file
                // exists. Code using BWWeXinDishNotify or mediaPlayer must allow for null.
                if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + EncoderUtil.Decode("10")))
                {
                    mediaPlayer = new System.Windows.Media.MediaPlayer();
                    BWWeXinDishNotify = new BackgroundWorker();
                    BWWeXinDishNotify.WorkerSupportsCancellation = true;
                    BWWeXinDishNotify.DoWork += new DoWorkEventHandler(BWWeXinDishNotify_DoWork);
                    BWWeXinDishNotify.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BWWeXinDishNotify_RunWorkerCompleted); ;
                }
            }

            // Sets the keys for the number, other and minimize-window bindings.
            numberKeyBinding.Key = Key.Multiply;
            otherKeyBinding.Key = Key.Divide;
            minWindowKeyBinding.Key = Key.Prior;
            // When the hotkey parameter matches, the cancel-all and refund buttons get different
            // captions.
            if (GlobalData.SysParainfo.ShowHotKey == EncoderUtil.Decode("11"))
            {
                BtnShortCutCancelAll.Content = EncoderUtil.Decode("12");
                BtnShortCutRefund.Content = EncoderUtil.Decode("13");
            }  
            this.Cursor = Cursors.Arrow;

            System.Windows.Forms.Screen[] ss = System.Windows.Forms.Screen.AllScreens;

            // The second-screen window is created only when more than one screen is attached and
            // the parameter enables it.
            if (ss.Length > 1 && GlobalData.SysParainfo.OtherScreen == EncoderUtil.Decode("14"))
            {
                //记录下第二屏界面 只能在这新建界面  非模式窗体！！！！！！！
                //第一个新建的 肯定就是主操作界面，因为只打开次屏
                GlobalData.PosSecondMain1 = new PosSecondMain();
                GlobalData.PosSecondMain1.Show();
            }
            // When the payment plugin is set up, one background thread refreshes its setup and
            // another runs KillPayPluginsLoop.
            if (BaseService.GetPayPluginSetup() == EncoderUtil.Decode("15"))
            {
                Thread payPluginSetupThread = new Thread(RefreshPayPluginSetup);
                payPluginSetupThread.SetApartmentState(ApartmentState.STA);
                payPluginSetupThread.IsBackground = true;
                payPluginSetupThread.Start();

                Thread killPayPluginsThread = new Thread(KillPayPluginsLoop);
                killPayPluginsThread.SetApartmentState(ApartmentState.STA);
                killPayPluginsThread.IsBackground = true;
                killPayPluginsThread.Start();

            }

            // dispatcherTimer2 is wired with a 1-second interval here but is not started in this
            // method.
            dispatcherTimer2.Tick += Visit;
            dispatcherTimer2.Interval = new TimeSpan(0, 0, 1);
            //波粒自助点餐2开启 台号获取暂停
            if (GlobalData.SysParainfo.StartBoLiMealOrder == EncoderUtil.Decode("16") && BaseService.GetShowTableMode(GlobalData.SID) == EncoderUtil.Decode("17"))
            {
                // dispatcherTimer3 ticks every 100 ms, and only when both the self-order parameter
                // and the table mode match.
                dispatcherTimer3.Tick += new EventHandler(Visitt);//起个定时器
                dispatcherTimer3.Interval = TimeSpan.FromSeconds(0.1);
                dispatcherTimer3.Start();
            }
            Thread loginLogThread = new Thread(LogPosLogin);
            loginLogThread.SetApartmentState(ApartmentState.STA);
            loginLogThread.IsBackground = true;
            loginLogThread.Start();
            if (GlobalData.LoadingWindow != null)
            {
                GlobalData.LoadingWindow.Close();
            }
            // Table mode on a device that is not an auto cashier hides this window and shows
            // TableMain in its place.
            if (BaseService.GetShowTableMode(GlobalData.SID) == EncoderUtil.Decode("18") && !GlobalData.AutoCashierDevice)
            {

                this.Visibility = Visibility.Hidden;
                GlobalData.posDeskShowMainWindow = new TableMain();
                GlobalData.posDeskShowMainWindow.Show();
            }
            IsDisCount();
            Getx2xList();

            //刷脸支付
            if (GlobalData.SysParainfo.StartWXFacePay == EncoderUtil.Decode("20"))
            {
                // If face-pay setup throws, FaceSwip is set to false and a log line is written, so
                // startup continues without face pay.
                try
                {
                    GlobalData.FaceSwip = NewFaceSwipService.InitFaceSwip();
                }
                catch
                {
                    GlobalData.FaceSwip = false;
                    LogUtil.NotesToFile(EncoderUtil.Decode("21"));
                }
            }
            // orderedCardRecords is reset to an empty list before the card reader may start
            // filling it.
            orderedCardRecords = new List<string>();
            if (GlobalData.SysParainfo.StartLianXinZhiPan == EncoderUtil.Decode("22"))
            {
                try
                {
                    //如果联信智盘 串口不为空 打开联信智盘串口
                    if (GlobalData.SysParainfo.LabelCardReaderPort != EncoderUtil.Decode("23")
                        && !string.IsNullOrWhiteSpace(GlobalData.SysParainfo.LabelCardReaderPort))
                    {
                        string str_Port = EncoderUtil.Decode("24") + GlobalData.SysParainfo.LabelCardReaderPort;
                        // The call is treated as successful when it returns 0. The 2-second
                        // auto-read timer starts only then, and only if auto-read is enabled.
                        int Port = labelcardcommon.InitRFIDConn(2, "", "", str_Port, EncoderUtil.Decode("45"), EncoderUtil.Decode("25"));
                        if (Port == 0)
                        {
                            if (GlobalData.SysParainfo.ZhiPanAutoReadCard == EncoderUtil.Decode("26"))
                            {
                                zhiPanTimer.Tick += new EventHandler(ZhiPanTimer_Tick);
                                zhiPanTimer.Interval = new TimeSpan(0, 0, 2);
                                zhiPanTimer.Start();
                            }
                            LogUtil.NotesToFile(EncoderUtil.Decode("27"));
                        }
                        else
                        {
                            LogUtil.NotesToFile(EncoderUtil.Decode("28"));
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.NotesToFile(EncoderUtil.Decode("29")+ex.ToString());
                }
                // The panel is made visible whenever the feature flag is on, even if the port
                // failed to open or an exception was logged.
                LianXiZhiPanVisibility = Visibility.Visible;

            }
            else
            {
                LianXiZhiPanVisibility = Visibility.Collapsed;
            }
            // Fast WeChat-only payment swaps the general pay buttons for separate Alipay and
            // WeChat buttons.
            if (GlobalData.SysParainfo.FastJustPayByWechat == EncoderUtil.Decode("30"))
            {
                BtnShortCutFastPay.Visibility = Visibility.Collapsed;
                BtnShortCutPay.Visibility = Visibility.Collapsed;

                BtnFastAliPay.Visibility = Visibility.Visible;
                BtnFastWechatPay.Visibility = Visibility.Visible;
                // The member read and clear buttons are also hidden in VIP mode, or when the table
                // mode differs from the decoded value.
                if (enumPosMainModeType == EnumPosMainModeType.vipMode || BaseService.GetShowTableMode(GlobalData.SID) != EncoderUtil.Decode("31"))
                {
                    btnShortCutMemberRead.Visibility = Visibility.Collapsed;
                    btnShortCutMemberClear.Visibility = Visibility.Collapsed;
                }
            }
            if (BaseService.GetPayPluginSetup() == EncoderUtil.Decode("32"))
            {
                PayPlugInSetupVisibility = Visibility.Visible;
            }
            else
            {
                PayPlugInSetupVisibility = Visibility.Collapsed;
            }
        }




        //打印
        private void HandleWork()
        {
            // Polls forever with a 200 ms pause between passes. Bills that are not printed stay in
            // the list and are tried again on later passes.
            while (true)
            {
                int err = -1;
                // Fetches the bill masters that are still waiting for a receipt print.
                var list = DbService.GetPrintReceiptMasterList();
                if (list.Count > 0)
                {
                    foreach (var master in list)
                    {
                        var detailList = DbService.GetSaleDetailInfoWithMemo(master.ID);
                        var recepaylist = DbService.GetSalePayWayInfo(master.ID);
                        //获取会员卡号
                        foreach (var item in recepaylist)
                        {
                            // Pay lines with a member id get that member's card number, when the
                            // member is found, so it can appear on the receipt.
                            if (item.MemberID > 0)
                            {
                                memberInfo member = DbService.GetMemberInfo(GlobalData.SPID, item.MemberID);
                                if (member != null)
                                {
                                    item.CardNo = member.CardNo;
                                }
                            }
                        }
                        decimal detailTotal = detailList.Sum(m => m.RRAmt);
                        // A null sum counts as 0.
                        decimal payTotal = recepaylist.Sum(m => m.PayAmt) ?? 0;
                        // A bill prints when its print flag is 0, or when its amount equals both
                        // the detail total and the payment total. In every case it also needs at
                        // least one detail line and one pay line. For example, a bill of 50 with
                        // details of 50 and pays of 50 passes even with a nonzero flag.
                        if ((master.prnreceiptflag == 0 || (master.RRAmt == detailTotal && master.RRAmt == payTotal))
                            && detailList.Count > 0 && recepaylist.Count > 0)//打印
                        {
                            // A takeout bill (type 2) is skipped when the QR-code receipt
                            // parameter differs from the decoded value.
                            if (master.BillType == 2 && GlobalData.SysParainfo.QRCodePrintReceipt != EncoderUtil.Decode("33"))//外卖小票
                            {
                            }
                            else
                            {
                                // Any other bill type prints only when the store's receipt print
                                // flag parses to 1. int.Parse throws if that flag is not numeric.
                                if ((master.BillType != 2 && int.Parse(BaseService.GetReceiptPrintFlag(GlobalData.SID)) != 1))
                                { }
                                else
                                {
                                    // A blank or default report name uses the standard payment
                                    // layout. Any other name uses the user-defined layout.
                                    if (GlobalData.SysParainfo.JZDUserRepName == EncoderUtil.Decode("34") || string.IsNullOrWhiteSpace(GlobalData.SysParainfo.JZDUserRepName))
                                    {
                                        //过账单打印
                                        err = LptControl.PrintPaymentInfoHandle(master, detailList, recepaylist, false, false, false);
                                    }

                                    else
                                    {
                                        err = LptControl.PrintUserJZDHandle(master, detailList, recepaylist, false, false, false);
                                    }
                                }
                            }
                            // Only a zero result from the printer call sets the print flag to 1.
                            if (err == 0)
                            {
                                DbService.UpdateMasterPrnReceiptFlag(master.ID, 1);
                            }
                        }
                    }
                }
                Thread.Sleep(200);
            }
        }
        private void upmain_bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var bw = sender as BackgroundWorker;
            // These workers were created with WorkerSupportsCancellation set to true, so
            // CancelAsync does not throw here.
            bw.CancelAsync();
        }

        private void upmain_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Uploads happen only while online. Exceptions are swallowed so the worker completes
            // and RunUpLoadBWorker can start it again.
            if (IsOnLine)
            {
                try
                {
                    ClientSynRequest.UploadPaymentInfo();
                    ClientSynRequest.UploadHandOverInfo();
                }
                catch
                { }
            }
        }

        public void RunUpLoadBWorker()
        {
            // RunWorkerAsync throws if the worker is already running, so a request made while an
            // upload is in progress is dropped.
            if (uploadWorker.IsBusy) return;

            uploadWorker.RunWorkerAsync();
        }

        private void main_bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var bw = sender as BackgroundWorker;
            bw.CancelAsync();
        }

        private void main_bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // The try sits inside the loop, so an exception from one run is logged and the
            // 10-second online check goes on.
            while (true)
            {
                try
                {

                    // Each pass replaces IsOnLine with the result of a fresh server check.
                    IsOnLine = ClientSynRequest.CheckIsOnLine();

                    //在线情况下 收到状态通知时, 判断面板刷新……
                    if (PayUpdateGQ)
                    {
                        // PayUpdateGQ is cleared after each pass whether or not the refresh ran. A
                        // notice that arrives while offline, or outside the matching table mode,
                        // is therefore discarded.
                        if (BaseService.GetShowTableMode(GlobalData.SID) == EncoderUtil.Decode("35") && IsOnLine)
                        {
                            OnlineUpdateGQ();
                        }
                        PayUpdateGQ = false;
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.NotesToFile(EncoderUtil.Decode("36") + ex.ToString());
                }

                Thread.Sleep(10000);
            }
        }


        private void BWWeXinDishNotify_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var bw = sender as BackgroundWorker;
            bw.CancelAsync();
        }

        /// <summary>
        /// Runs only if the sound file existed at startup, because this worker is created only in
        /// that case.
        /// </summary>
        private void BWWeXinDishNotify_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // BeginInvoke queues PlayPromptSound on the UI thread and returns at once, so this
                // DoWork finishes almost immediately.
                this.Dispatcher.BeginInvoke(new Action(PlayPromptSound), null);
            }
            catch
            { }
        }


        public void Getx2xList()
        {

            //x2x促销方案
            x2xqueryInfo = new queryInfo(GlobalData.SID, GlobalData.SPID);
            // A new collection is created on each call and filled by the service. Anything bound
            // to the old PromMasterList keeps the old instance.
            PromMasterList = new System.Collections.ObjectModel.ObservableCollection<prodPromotionMasterInfo>();
            // TypeFlag 1 selects the promotion type that is requested for the x2x list.
            x2xqueryInfo.TypeFlag = 1;
            PromotionService.GetPromMasterList(x2xqueryInfo, PromMasterList);
        }
        /// <summary>
        /// 整单折扣
        /// </summary>
        public void IsDisCount()
        {
            // The discount label is shown only when full discount is on and its type is not the
            // decoded excluded value. The label text wraps the configured percentage.
            if (GlobalData.SysParainfo.FullDiscount == EncoderUtil.Decode("37") && GlobalData.SysParainfo.FullDiscountType != EncoderUtil.Decode("38"))
            {
                DisCount.Visibility = Visibility.Visible;
                DisCount.Content = EncoderUtil.Decode("39") + GlobalData.SysParainfo.FullDisPercent + EncoderUtil.Decode("40");
            }
            else
            {
                DisCount.Visibility = Visibility.Collapsed;
            }
        }
        private void ResetScrollFlag(object s, EventArgs e)
        {

        }
        /// <summary>
        /// 数据同步
        /// </summary>
        private void UploadTimer_Elapsed(object sender, ElapsedEventArgs e)
        {

            // Performs the same upload as upmain_bw_DoWork every 60 seconds on a timer thread.
            // Failures are ignored and tried again on the next minute.
            if (IsOnLine)
            {
                try
                {
                    ClientSynRequest.UploadPaymentInfo();
                    ClientSynRequest.UploadHandOverInfo();
                }
                catch
                { }
            }
        }
        private void OnPrintWork(object sender, EventArgs e)
        {
            // Exceptions from PrintStart are swallowed, so a failed start leaves no trace here.
            try
            {
                MainPrintService.PrintStart();
            }
            catch
            { }
        }
        //计算当前时间
        private void syn_timer_Tick(object sender, ElapsedEventArgs e)
        {
            // ShowTime is refreshed on every 1-second tick.
            ShowTime = DateTime.Now.ToString(EncoderUtil.Decode("41"));
            clockTickCount++;//计数
            // clockTickCount counts 1-second ticks and resets at 2, so the connection check runs every
            // other tick, about every 2 seconds. ShowTime still updates every second.
            if (clockTickCount >= 2)
            {
                clockTickCount = 0;
                // A lost local connection marks the app offline at once. With the link up, the
                // server is probed only when the app is currently offline, so this timer never
                // switches online to offline by itself.
                if (!BaseService.LocalConnectionStatus())//本地连接断开
                {
                    IsOnLine = false;
                }
                else
                {
                    //测试网络连接是否良好
                    if (!IsOnLine)
                    {
                        IsOnLine = ClientSynRequest.JustCheckIsOnLine();

                    }
                }

            }
        }
        //GQ
        public void DelGQData(ObservableCollection<ProductWarnInfo> Data)
        {
            // Reads IsOnLine from GlobalData.main rather than from this instance. An empty
            // collection does nothing.
            if (GlobalData.main.IsOnLine)
            {
                if (Data.Count() > 0)
                {
                    // Table mode replaces the data through TableService, and other modes through
                    // CompareSynVersion. The boolean results are not acted on.
                    if (BaseService.GetShowTableMode(GlobalData.SID) == EncoderUtil.Decode("42"))
                    {
                        if (TableService.TReplaceGQData(Data, EncoderUtil.Decode("43")))
                        {
                        }
                    }
                    else
                    {
                        if (CompareSynVersion.ReplaceGQData(Data, EncoderUtil.Decode("44")))
                        {
                        }
                    }
                }
            }
        }
        private void RefreshTakeOut_Tick(object sender, ElapsedEventArgs e)
        {
            // Runs on the timer's thread-pool thread, not the UI thread.
            this.RefreshTakeOut();
        }
    }
}
