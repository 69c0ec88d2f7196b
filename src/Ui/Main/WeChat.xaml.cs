/*
 * Runs a scan-to-pay window. The cashier scans a customer's payment code into TxtAliPayNo, and the
 * code is charged through whichever gateway BaseService.PaymentPlatform selects: LeShua, NorvaNo
 * or ShouQianBa. BtnPayOkClick routes by PayFrom to a flow that calls DoQueryPay; ShouQianBa is
 * charged synchronously there, while LeShua and NorvaNo go through PayReceipt_* methods that poll
 * the gateway from a LoadingWait background worker. A confirmed payment ends in a PriceCallBack
 * overload, which picks the Alipay or WeChat pay way record and hands it to a recharge page, the
 * lease payment, the deposit path or GlobalData.payment. When the outcome is unclear, payQueryNo
 * and the query button allow manual re-queries, counted in PageCycle until a forced finish is
 * offered.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// WeChat.xaml 的交互逻辑
    /// </summary>
    public partial class WeChat : NewWindow
    {
        /// <summary>
        /// Pay way record set after a ShouQianBa success in DoQueryPay, or in the member-recharge
        /// branch of a PriceCallBack; the flows that call DoQueryPay read it afterwards and pass it
        /// on to PayOK or to the recharge pages.
        /// </summary>
        public paywayInfo PayWayInfo;
        /// <summary>
        /// Selects the flow: BtnPayOkClick, Window_Loaded and every PriceCallBack compare it with
        /// the PAY_* constants, and any other value, including the empty default, means an ordinary
        /// sale paid through GlobalData.payment.
        /// </summary>
        public string PayFrom = "";
        /// <summary>
        /// Order number returned by ShouQianBa when DoQueryPay succeeds; the sale, lease and
        /// recharge flows copy it into wx_trade or ShortKey, and BtnClose_Click passes it to
        /// BaseService.CloseOrder.
        /// </summary>
        public string wxOrderNo = "";
        /// <summary>
        /// Client serial number from the same ShouQianBa result, stored as wx_client_sn next to
        /// wxOrderNo.
        /// </summary>
        public string wxClientSN = "";
        /// <summary>
        /// Gateway order id that the LeShua and NorvaNo polling workers query with. It is set from
        /// a barcode result, or from ClientSNCheck after a network failure so that a later query or
        /// close can still name the order.
        /// </summary>
        public string third_order_id = "";//乐刷
        /// <summary>
        /// Set while a LeShua or NorvaNo charge is waiting for the customer, so DoQueryPay does not
        /// send a second barcode charge for the same scan; a failed charge clears it again.
        /// </summary>
        public bool paying = false;

        /// <summary>
        /// Only the value 1 changes behaviour in the code here: it starts the charge from
        /// Window_Loaded and makes each PriceCallBack overload finish through PayOkCallback with
        /// the deposit amounts.
        /// </summary>
        public int GetPayNoType = 0; //放证件支付类型: 1:押金 2:存储费
        /// <summary>
        /// Counts re-queries in BtnPayQuery_Click whose status was still pending or unclear; at 3
        /// or more the next query click offers a forced finish, and a newly scanned code resets it
        /// to 0.
        /// </summary>
        private int PageCycle = 0; //发起新交易前的查询次数

        private decimal _total = 0;
        private string _tips = string.Empty;
        private tradetype _type;
        private decimal _totalAmount = 0;
        private string _inputCode = string.Empty;

        //收钱吧
        private string payQueryNo = "";
        /// <summary>
        /// Payway detected from the scanned code by the gateway's CheckPayWay;
        /// PayOkCallback(string, string) copies it into the rebuilt result so the PriceCallBack
        /// overload picks the matching pay way record and voice.
        /// </summary>
        private string scanPayway = "";
        /// <summary>
        /// Last code that went through BtnPayOkClick's flow routing; pressing the button again with
        /// the same code only re-queries the pending order instead of charging the code a second
        /// time.
        /// </summary>
        private string payCodePre = "";

        //支付订单
        public bool PayOKFlag = false;

        /// <summary>
        /// One-shot timer used only on the deposit path with ShouQianBa: it is wired and started in
        /// Window_Loaded and stopped on its first tick before the charge runs.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer();

        /// <summary>
        /// Leaves PayFrom empty and total at 0, so Window_Loaded takes the sale path and reads the
        /// amount from GlobalData.payment.
        /// </summary>
        public WeChat()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Used by the recharge, contract, member and lease flows, whose PayFrom value stops
        /// Window_Loaded from replacing total with the sale's due amount.
        /// </summary>
        public WeChat(string payFrom, decimal total)
        {
            PayFrom = payFrom;
            this.total = total;
            InitializeComponent();
        }

        /// <summary>
        /// 外币模块调用
        /// </summary>
        public WeChat(tradetype TmpSaleType, decimal TmpTotalAmount, int GetTxtPayNoType, string payCode, decimal total)
        {
            // A GetTxtPayNoType of 1 makes Window_Loaded charge payCode at once. TmpTotalAmount is
            // the due amount that PayOkCallback compares with total, the amount actually charged.
            // The fields are set before InitializeComponent and the DataContext is assigned in
            // Window_Loaded, so bindings see these values when they first read them.
            GetPayNoType = GetTxtPayNoType;
            InputCode = payCode;
            type = TmpSaleType;
            TotalAmount = TmpTotalAmount;
            this.total = total;
            InitializeComponent();
        }

        /// <summary>
        /// Amount to charge; each gateway call sends it as whole hundredths via
        /// Convert.ToInt32(total * 100).
        /// </summary>
        public virtual decimal total
        {
            get
            {
                return _total;
            }
            set
            {
                _total = value;
                NotifyPropertyChanged("total");
            }
        }

        /// <summary>
        /// Status text bound to txtTips; the polling workers also write it while a LeShua or
        /// NorvaNo charge is pending.
        /// </summary>
        public virtual string Tips
        {
            get
            {
                return _tips;
            }
            set
            {
                _tips = value;
                NotifyPropertyChanged("Tips");
            }
        }

        /// <summary>
        /// Sale or retreat; PayOkCallback refuses an overpaid retreat and chooses which print log
        /// to save by this value.
        /// </summary>
        public virtual tradetype type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
                NotifyPropertyChanged("type");
            }
        }

        /// <summary>
        /// Due amount on the deposit path, compared against total in PayOkCallback to work out the
        /// change.
        /// </summary>
        public virtual decimal TotalAmount
        {
            get
            {
                return _totalAmount;
            }
            set
            {
                _totalAmount = value;
                NotifyPropertyChanged("TotalAmount");
            }
        }

        /// <summary>
        /// Payment code handed in by the constructor; Window_Loaded copies it into TxtAliPayNo and
        /// timer_Tick stores it as the voucher.
        /// </summary>
        public virtual string InputCode
        {
            get
            {
                return _inputCode;
            }
            set
            {
                _inputCode = value;
                NotifyPropertyChanged("InputCode");
            }
        }

        /// <summary>
        /// Binds the window, TxtNow and txtTips to this instance so total and Tips show, then takes
        /// one of two paths. With GetPayNoType 1 the code passed in is charged without a button
        /// press: LeShua and NorvaNo run DoQueryPay directly, and ShouQianBa defers it to the
        /// timer. Otherwise it only prepares the screen and waits for BtnPayOkClick.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = this;
            TxtNow.DataContext = this;
            txtTips.DataContext = this;

            if (GetPayNoType == 1)  //放证件
            {
                // The pay button stays disabled because this path charges the passed code by
                // itself.
                BtnPayOk.IsEnabled = false;
                Tips = Constants.WeChatCodeInput;
                switch (BaseService.PaymentPlatform)
                {
                    case EnumPaymentPlatform.LeShua:
                        break;
                    case EnumPaymentPlatform.NorvaNo:
                        break;
                    case EnumPaymentPlatform.ShouQianBa:
                        // The handler is added once here. A DispatcherTimer ticks on the UI
                        // thread, so the first tick, one second after Start, runs after Loaded has
                        // returned.
                        timer.Tick += new EventHandler(timer_Tick);//注意：+= 而非 =

                        timer.Interval = new TimeSpan(0, 0, 1);    //执行间隔时间，00:00:01即1秒钟
                        break;
                }

                //租约押金、存储费
                TxtAliPayNo.Text = InputCode;
                var tmppaytype = PaymentService.CheckPayWay(InputCode);
                bool PayOKFlagTip = false;
                if (BaseService.PaymentPlatform == EnumPaymentPlatform.LeShua || BaseService.PaymentPlatform == EnumPaymentPlatform.NorvaNo)
                {
                    // For these gateways DoQueryPay always returns false, since PayReceipt_LeShua
                    // or PayReceipt_BY finishes the payment and closes the window itself.
                    PayOKFlagTip = DoQueryPay(GlobalData.main.BillNo, total);
                }
                if (BaseService.PaymentPlatform == EnumPaymentPlatform.ShouQianBa)
                {
                    timer.Start();
                }
            }
            else
            {
                // Only the ordinary sale flow binds the grid to GlobalData.payment and overwrites
                // total with the sale's due amount; the four named flows keep the total given to
                // the constructor. The voucher is cleared so an earlier code is not carried into
                // this payment.
                if (PayFrom != Constants.PAY_BILLRECHARGE &&
                   PayFrom != Constants.PAY_CONTRACTCHARGE &&
                   PayFrom != Constants.PAY_MEMBERRECHARGE &&
                   PayFrom != Constants.PAY_SALECAST)
                {
                    grid.DataContext = GlobalData.payment;
                    total = GlobalData.payment.SaleMaster.DueinAmt.Value;
                    GlobalData.payment.SalePayWay.Voucher = string.Empty;
                }
                Tips = Constants.WeChatCodeInput;
                switch (BaseService.PaymentPlatform)
                {
                    case EnumPaymentPlatform.LeShua:
                        break;
                    case EnumPaymentPlatform.NorvaNo:
                        break;
                }
            }
        }

        /// <summary>
        /// Closing must not lose a payment that may already have gone through. With no scanned code
        /// and no pending query, or after a confirmed payment, the window just closes. Otherwise
        /// the pending order is queried once more and finished through PayOkCallback if it
        /// succeeded. If it did not, BaseService.CloseOrder is asked to close it; a status of -4008
        /// is handled as a success, and any other status shows a warning and closes the window.
        /// </summary>
        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            Notes.NotesToFile("<微信支付界面>关闭按钮点击：");

            if (string.IsNullOrWhiteSpace(payQueryNo) && string.IsNullOrWhiteSpace(TxtAliPayNo.Text.Trim()))
            {
                Close();
                Notes.NotesToFile("<WeChat><BtnClose_Click><countPrice=0.00>返回");
            }
            else if (PayOKFlag)
            {
                Close();
                Notes.NotesToFile("<微信支付界面>已经支付成功关闭页面：");
            }
            else
            {
                // A query number exists only after a network failure or an unconfirmed charge
                // stored one.
                if (!string.IsNullOrWhiteSpace(payQueryNo)) //支付尝试查询
                {
                    switch (BaseService.PaymentPlatform)
                    {
                        case EnumPaymentPlatform.LeShua:
                            var restult1 = LeshuaService.PayQuery(payQueryNo);
                            if (restult1.Success)
                            {
                                if (restult1.status == (int)EnumPaymentStatus.success)
                                {
                                    Notes.NotesToFile("<微信支付界面>关闭按钮点击：乐刷，交易成功");
                                    PayOkCallback(restult1.leshua_order_id, restult1.third_order_id);
                                    return;
                                }
                            }
                            break;

                        case EnumPaymentPlatform.NorvaNo:

                            var restult2 = NorvaNoService.PayQuery(payQueryNo);
                            if (restult2.Success)
                            {
                                if (restult2.status == (int)EnumPaymentStatus.success)
                                {
                                    Notes.NotesToFile("<微信支付界面>关闭按钮点击：贝银支付，交易成功");
                                    PayOkCallback(restult2.leshua_order_id,
                                         restult2.third_order_id);
                                    return;
                                }
                            }
                            break;

                        case EnumPaymentPlatform.ShouQianBa:
                            // ShouQianBa is queried by the client serial in payQueryNo, the same
                            // way BtnPayQuery_Click does.
                            var psresult = PaymentService.ShowQianBav2_query("", payQueryNo, true);
                            if (psresult.Success)
                            {
                                if (psresult.OrderStatus == Constants.EnumPaymentStatus_Success)
                                {
                                    Notes.NotesToFile("<微信支付界面>关闭按钮点击：收钱吧，交易成功");
                                    PayOkCallback(psresult.OrderNo, psresult.ClientSN);
                                    return;
                                }
                            }
                            break;
                    }
                }
                //三方
                var status = BaseService.CloseOrder(wxOrderNo, third_order_id);

                if (status == -4008)
                {
                    //该商户状态异常，请联系客服确认个人月收款额度情况
                    //成功，继续后续处理
                    Notes.NotesToFile("<微信支付界面>关闭按钮点击：该商户状态异常，请联系客服确认个人月收款额度情况，支付成功");
                    PayOkCallback(wxOrderNo, third_order_id);
                    return;
                }

                CMessageBox.Show("交易已上送，请勿再次点击付款，或请检查将扣优惠是否已偿还如还款出错请联系客服。");
                Notes.NotesToFile("<WeChat.cs><取消支付><交易已上送，请勿再次点击付款，或请检查将扣优惠是否已偿还如还款出错请联系客服。返回");
                Close();
            }
        }

        /// <summary>
        /// Finishes the deposit path as a one-line payment. TmpTotal is what was charged and
        /// TotalAmount what was due. An underpayment returns without recording anything, a retreat
        /// may not pay out more than is due, and the difference is kept as change: due 95 and
        /// charged 100 gives ChangeAmt 5, which is shown on the pole display. It then replaces
        /// GlobalData.payment, saves, prints, logs the print, finishes the main sale and clears
        /// GlobalData.payment.
        /// </summary>
        private void PayOkCallback(paywayInfo tmpPayWayInfo, decimal TmpTotal, memberInfo TmpMemberInfo)
        {
            // Written as the payment's Rate, so this path always records a rate of 1.
            int OnDecimal = 1;

            // Underpayment: nothing is saved and no message is shown.
            if (TotalAmount > TmpTotal)
            {
                return;
            }

            if (type == tradetype.retreat && TmpTotal > TotalAmount)
            {
                CMessageBox.Show(Constants.PaymentReOverFlowWarning);
                return;
            }

            decimal ChangeAmt = TmpTotal - TotalAmount;

            var salePay = new salePayWayInfo
            {
                PayID = tmpPayWayInfo.ID,
                PayName = tmpPayWayInfo.Name,
                PayAmt = TmpTotal,

                Rate = OnDecimal,
                RRAmt = TotalAmount,
                ChangeAmt = ChangeAmt,
                Voucher = tmpPayWayInfo.Voucher,
                Face = 0m,
                OpenFlag = tmpPayWayInfo.OpenFlag,
                wx_trade = tmpPayWayInfo.wx_trade,
                wx_client_sn = tmpPayWayInfo.wx_client_sn,
                PointFlag = tmpPayWayInfo.PointFlag
            };
            // Only when a member is given are its id and card number recorded, and the card number
            // then replaces the voucher. Every call shown here passes null.
            if (TmpMemberInfo != null)
            {
                salePay.MemberID = TmpMemberInfo.ID; //会员储值 企业储值
                salePay.CardNo = TmpMemberInfo.CardNo;
                salePay.Voucher = TmpMemberInfo.CardNo;
            }

            // A fresh Payment is built, so any earlier payment lines in GlobalData.payment are
            // dropped and this single line is the whole payment.
            GlobalData.payment = new Payment();
            GlobalData.payment.SaleMaster.Amt = TotalAmount;
            GlobalData.payment.SaleMaster.RRAmt = TmpTotal; //支额收/或者退额付
            GlobalData.payment.SaleMaster.ChangeAmt = ChangeAmt;

            GlobalData.payment.SalePayWayList = new System.Collections.ObjectModel.ObservableCollection<salePayWayInfo>();
            GlobalData.payment.SalePayWayList.Add(salePay);
            GlobalData.payment.UpdatePaymentDB();

            PoleDisplayer.Display(ChangeAmt.ToString(), PoleDisplayType.Change);

            //打印小票和标签
            LptControl.PrintPaymentInfoPushDrawer(GlobalData.main.SaleMaster, GlobalData.payment.SaleDetailList.ToList(),
                GlobalData.payment.SalePayWayList.ToList(), false, false, true, false);
            LptControl.PrintLabelInfo(GlobalData.main.SaleMaster, GlobalData.payment.SaleDetailList.ToList(), false, false, true, false);

            if (type == tradetype.sale)
            {
                SocketPrintService.SavePrintLog(GlobalData.main.SaleMaster, GlobalData.payment.SaleDetailList);
            }

            if (type == tradetype.retreat)
            {
                // A deep clone is logged, so setting ProdChgFlag to 2 does not change the main
                // window's own sale master.
                var copySaleMaster = ObjectCopierExtensions.DeepClone<saleMasterInfo>(GlobalData.main.SaleMaster);

                copySaleMaster.ProdChgFlag = 2;
                SocketPrintService.SavePrintLog(copySaleMaster, GlobalData.payment.SaleDetailList);
            }
            GlobalData.main.FinishedPayment();

            // Cleared only after the print calls and FinishedPayment, which read
            // GlobalData.payment above.
            GlobalData.payment = null;
        }

        /// <summary>
        /// Turns an order id pair from a query or close into the current gateway's result type and
        /// finishes through the matching PriceCallBack. scanPayway, remembered from the last
        /// charge, decides between the Alipay and WeChat pay way. LeShua and NorvaNo results are
        /// closed here because their PriceCallBack does not close; the ShouQianBa overload stops
        /// the timer and closes by itself.
        /// </summary>
        private void PayOkCallback(string orderNo, string clientSn)
        {
            PayOKFlag = true;
            switch (BaseService.PaymentPlatform)
            {
                case EnumPaymentPlatform.LeShua:
                    var restult = new LeshuaService.LeshuaPaymentResult();
                    restult.leshua_order_id = orderNo;
                    restult.third_order_id = clientSn;
                    restult.payway = scanPayway;
                    PriceCallBack(restult);
                    Close();
                    break;

                case EnumPaymentPlatform.NorvaNo:
                    var restult1 = new NorvaNoService.NorvaNoResult();
                    restult1.leshua_order_id = orderNo;
                    restult1.third_order_id = clientSn;
                    restult1.payway = scanPayway;
                    PriceCallBack(restult1);
                    Close();
                    break;

                case EnumPaymentPlatform.ShouQianBa:
                    var restult2 = new PaymentService.PaymentResult();
                    restult2.OrderNo = orderNo;
                    restult2.ClientSN = clientSn;
                    restult2.PayWay = scanPayway;
                    PriceCallBack(restult2);
                    break;
            }
        }

        /// <summary>
        /// Pressing again with the same code as the last attempt never starts a new charge. It only
        /// re-queries when a query number is pending, so a double press cannot pay twice. A new
        /// code is routed by PayFrom to the flow for that caller.
        /// </summary>
        private void BtnPayOkClick(object sender, RoutedEventArgs e)
        {
            string tmpPayAmt = TxtAliPayNo.Text.Trim();
            if (payCodePre == tmpPayAmt)
            {
                if (!string.IsNullOrWhiteSpace(payQueryNo)) //支付尝试查询
                    BtnPayQuery_Click(null, null);
            }
            else
            {
                if (PayFrom == Constants.PAY_BILLRECHARGE)
                {
                    PayTransferRecord_Sure(sender, e);
                }
                else if (PayFrom == Constants.PAY_CONTRACTCHARGE)
                {
                    PayPartyScanCustomer_Sure(sender, e);
                }
                else if (PayFrom == Constants.PAY_MEMBERRECHARGE)
                {
                    PayMiniMemberRecharge_Sure(sender, e);
                }
                else if (PayFrom == Constants.PAY_SALECAST)
                {
                    PayLeasePromise_Sure(sender, e);
                }
                else
                {
                    if (GlobalData.payment.SaleMaster.DueinAmt <= 0m) Close();
                    // The amount must lie in (0, DueinAmt]; for example, due 50 with total 60
                    // shows PaymentPayHigherDuein and nothing is charged.
                    if (total <= 0)
                    {
                        Tips = Constants.PaymentHigherZero;
                        return;
                    }
                    if (total > GlobalData.payment.SaleMaster.DueinAmt)
                    {
                        Tips = Constants.PaymentPayHigherDuein;
                        return;
                    }
                    bool result = false;
                    // Only a ShouQianBa success returns true here. The sale's payway line then
                    // gets the amount, the order ids and the scanned code as voucher before PayOK
                    // records it.
                    result = DoQueryPay(GlobalData.main.BillNo, total);
                    if (result)
                    {
                        paywayInfo tmpPayWayInfo = PayWayInfo;

                        GlobalData.payment.SalePayWay.PayAmt = total;
                        GlobalData.payment.SalePayWay.RRAmt = total;
                        GlobalData.payment.SalePayWay.wx_trade = wxOrderNo;
                        GlobalData.payment.SalePayWay.wx_client_sn = wxClientSN;
                        GlobalData.payment.SalePayWay.Voucher = TxtAliPayNo.Text;

                        GlobalData.payment.PayOK(tmpPayWayInfo);
                        Close();
                    }
                }
                // Not reached when validation fails, so the same code can be tried again after the
                // amount is corrected.
                payCodePre = tmpPayAmt;
                PageCycle = 0;
            }
        }

        /// <summary>
        /// Charges total against a fresh member operation bill number. Nothing is handed on from
        /// here; the pay way and order ids stay in PayWayInfo, wxOrderNo and wxClientSN on this
        /// window.
        /// </summary>
        private void PayMiniMemberRecharge_Sure(object sender, RoutedEventArgs e)
        {
            bool result = false;

            string tmpOperBillNo = BaseService.GetMemberOperBillNo();
            result = DoQueryPay(tmpOperBillNo, total);
            if (result)
            {
                Close();
            }
        }

        /// <summary>
        /// 租约押金付款
        /// </summary>
        private void PayLeasePromise_Sure(object sender, RoutedEventArgs e)
        {
            // The lease deposit is charged under the sale's local bill number and recorded in
            // GlobalData.wxPayment rather than GlobalData.payment.
            if (total <= 0)
            {
                Tips = Constants.PaymentHigherZero;
                return;
            }

            bool result = false;
            result = DoQueryPay(GlobalData.main.SaleMaster.localbillno, total);
            if (result)
            {
                paywayInfo tmpPayWayInfo = PayWayInfo;

                GlobalData.wxPayment.SalePayWay.PayAmt = total;
                GlobalData.wxPayment.SalePayWay.RRAmt = total;
                GlobalData.wxPayment.SalePayWay.wx_trade = wxOrderNo;
                GlobalData.wxPayment.SalePayWay.wx_client_sn = wxClientSN;
                GlobalData.wxPayment.SalePayWay.Voucher = TxtAliPayNo.Text;
                GlobalData.wxPayment.PayOK(tmpPayWayInfo);
                Close();
            }
        }

        /// <summary>
        /// 付款
        /// </summary>
        private void PayPartyScanCustomer_Sure(object sender, RoutedEventArgs e)
        {
            // Charges under a member operation bill number. On success the window closes first,
            // and the gateway order number goes to chongzhiPage as the pay way's ShortKey.
            bool result = false;

            string tmpOperBillNo = BaseService.GetMemberOperBillNo();
            result = DoQueryPay(tmpOperBillNo, total);
            if (result)
            {
                Close();
                paywayInfo tmpPayWayInfo = PayWayInfo;
                tmpPayWayInfo.ShortKey = wxOrderNo;
                GlobalData.chongzhiPage.Pay(tmpPayWayInfo);
            }
        }


        /// <summary>
        /// 付款
        /// </summary>
        private void PayTransferRecord_Sure(object sender, RoutedEventArgs e)
        {
            // Same steps as the contract flow, but the pay way goes to ShopWXPage.
            bool result = false;

            string tmpOperBillNo = BaseService.GetMemberOperBillNo();
            result = DoQueryPay(tmpOperBillNo, total);
            if (result)
            {
                Close();
                paywayInfo tmpPayWayInfo = PayWayInfo;
                tmpPayWayInfo.ShortKey = wxOrderNo;
                GlobalData.ShopWXPage.Pay(tmpPayWayInfo);
            }
        }

        /// <summary>
        /// Runs once: the timer is stopped before the blocking charge so a second tick cannot start
        /// another. A success finishes through PayOkCallback with the passed code as voucher. Any
        /// failure asks for a new scan and closes the window, so this path is never retried in
        /// place.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            bool result = false;
            result = DoQueryPay(GlobalData.main.BillNo, total);
            if (result)
            {
                PayWayInfo.Voucher = InputCode;
                PayWayInfo.wx_trade = wxOrderNo;
                PayWayInfo.wx_client_sn = wxClientSN;
                PayOkCallback(PayWayInfo, total, null);
                Close();
            }
            else
            {
                CMessageBox.Show("支付失败，请重新扫码支付！");
                Close();
            }
        }

        #region new  自助支付 //押金缴费-租约

        /// <summary>
        /// Checks that a payment terminal and platform are set up and that a code of at least 18
        /// characters was scanned, then charges PayAmt under OrderNo. LeShua and NorvaNo are handed
        /// to PayReceipt_LeShua or PayReceipt_BY and always return false, because those finish the
        /// payment themselves. ShouQianBa is charged here, and the result is true only when the
        /// charge, a follow-up query or a retry confirms success; then PayWayInfo, wxOrderNo,
        /// wxClientSN and PayOKFlag are set.
        /// </summary>
        private bool DoQueryPay(string OrderNo, decimal PayAmt)
        {
            // Created before any gateway call, so isTimeOut below measures from the start of this
            // attempt.
            var timeout = new TimeOutService(35);

            var FlagPayOk = false;
            long SID = GlobalData.SID;

            var woShaTerminalSN = BaseService.GetWoSaiTerminalSN(SID);
            var woShaTerminalKey = BaseService.GetWoSaiTerminalKey(SID);

            // Both the terminal serial and the key must be missing for this to stop the charge;
            // either one being present lets it go on.
            if (string.IsNullOrWhiteSpace(woShaTerminalSN) && string.IsNullOrWhiteSpace(woShaTerminalKey))
            {
                if (GetPayNoType == 1)
                {
                    CMessageBox.Show(Constants.PayFlatError);
                    return false;
                }
                else
                {
                    CMessageBox.Show(Constants.PayFlatError);
                    return false;
                }
            }

            if (BaseService.GetStopWXPayByRegFlag() == "SCAN_A")
            {
                CMessageBox.Show("系统尚未注册，会员卡支付无法使用！");
                Notes.NotesToFile("<DoQueryPay>：CreateSaleFromMemCardNo.根据会员的身份证获取会员信息");
                return false;
            }

            if (BaseService.PaymentPlatform == EnumPaymentPlatform.None)
            {
                CMessageBox.Show(Constants.PayFlatError);
                Notes.NotesToFile(Constants.PayFlatError);
                return false;
            }

            string scan_code_thm = TxtAliPayNo.Text.Trim();
            if (string.IsNullOrWhiteSpace(scan_code_thm))
            {
                Tips = Constants.PayPleaseInput;
                return false;
            }

            // Scanned codes shorter than 18 characters are rejected before any gateway is
            // contacted.
            if (scan_code_thm.Length < 18)
            {
                Tips = Constants.PaymentPayCodeErrorWarning;
                return false;
            }


            switch (BaseService.PaymentPlatform)
            {
                case EnumPaymentPlatform.LeShua:

                    // If a charge is already waiting, nothing new is sent and the call just
                    // returns false.
                    if (!paying)
                    {
                        PayReceipt_LeShua(OrderNo, PayAmt);
                    }
                    return false;
                case EnumPaymentPlatform.NorvaNo:

                    if (!paying)
                    {
                        PayReceipt_BY(OrderNo, PayAmt);
                    }
                    return false;
            }

            //收钱吧
            string scan_code = TxtAliPayNo.Text.Trim();
            string tmpPayWay = PaymentService.CheckPayWay(scan_code);
            scanPayway = tmpPayWay;
            // Amounts go to the gateway as a whole number of hundredths: 12.34 becomes "1234".
            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even one, so
            // 12.345 becomes 1234.
            var showWeixresult = PaymentService.ShowQianBaV2_pay(OrderNo, Convert.ToInt32(PayAmt * 100).ToString(), scan_code, "", tmpPayWay);

            Tips = showWeixresult.Message;

            if (!showWeixresult.Success)
            {
                FlagPayOk = false;
                // On a timeout or that error code the order is queried by OrderNo, since the
                // charge may have gone through despite the failed reply.
                if (timeout.isTimeOut() || showWeixresult.ErrorCode == "08000000") //发生超时问题，查询情况
                {
                    var queryresult = PaymentService.ShowQianBav2_query("", OrderNo, true);
                    if (queryresult.Success)
                    {
                        if (queryresult.OrderStatus == Constants.EnumPaymentStatus_Success)//交易成功
                        {
                            FlagPayOk = true;
                            showWeixresult = queryresult;
                            Tips = Constants.EnumPaymentStatus_Success_text;
                        }
                        else if (queryresult.OrderStatus == Constants.EnumPaymentStatus_Cancel) //交易撤销
                        {
                            // A cancelled order gets a cancel call, and FlagPayOk stays false.
                            var tmpR = PaymentService.ShowQianBav2_cancel(queryresult.OrderNo, "");
                        }

                        // Still paying after that error code: the charge is sent again under a new
                        // order number, so it does not reuse the first one.
                        if (queryresult.OrderStatus == Constants.EnumPaymentStatus_Paying && showWeixresult.ErrorCode == "08000000")
                        {
                            // The suffix is the time of day as hours, minutes, seconds and
                            // ten-thousandths; at 14:05:09.1234, order A1 becomes A1_1405091234.
                            var OrderNo2 = OrderNo + "_" + DateTime.Now.TimeOfDay.ToString("hhmmssffff");
                            var showWeixresult1 = PaymentService.ShowQianBaV2_pay(OrderNo2, Convert.ToInt32(PayAmt * 100).ToString(), scan_code, "", tmpPayWay);
                            if (showWeixresult1.Success)
                            {
                                showWeixresult = showWeixresult1;
                                FlagPayOk = true;
                            }
                        }
                    }
                }

                if (!FlagPayOk)
                {

                    // After a network exception the client serial becomes payQueryNo and
                    // third_order_id and the query button appears, so BtnPayQuery_Click or
                    // BtnClose_Click can later learn the outcome.
                    if (showWeixresult.IsWebException)
                    {
                        BtnPayQuery.Visibility = Visibility.Visible;
                        payQueryNo = showWeixresult.ClientSNCheck; //收钱吧查询使用商户序列号
                        third_order_id = showWeixresult.ClientSNCheck;
                        CMessageBox.Show("网络连接失败,请点击查询！");
                        Notes.NotesToFile("<DoQueryPay>：ShowQianBaV2_pay 异常！，FlagPayOk:");
                    }
                }
            }
            else
            {
                FlagPayOk = true;
            }


            if (FlagPayOk)
            {
                // The payway detected from the scanned code picks the pay way record; anything not
                // recognised as Alipay is recorded as WeChat.
                switch (tmpPayWay)
                {
                    case Constants.QJ_PAYWAY_ZFB:
                        //支付宝
                        PayWayInfo = DbService.GetPayWay(Constants.PAY_ALIPAY);
                        break;
                    case Constants.QJ_PAYWAY_WX:
                        //微信
                        PayWayInfo = DbService.GetPayWay(Constants.PAY_WECHAT);
                        break;
                    default:
                        PayWayInfo = DbService.GetPayWay(Constants.PAY_WECHAT);
                        break;
                }
                wxOrderNo = showWeixresult.OrderNo;
                wxClientSN = showWeixresult.ClientSN;
                PayOKFlag = true;
            }

            // showWeixresult may by now be the query or retry result, so the voice follows
            // whichever result was kept. On success the spoken amount uses code 4 for Alipay and 3
            // for WeChat, the same codes the PriceCallBack overloads use.
            if (!showWeixresult.Success)
            {
                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayFail);
            }
            //判断是否支付宝、微信的声音
            else
            {
                if (tmpPayWay == Constants.QJ_PAYWAY_ZFB)
                {
                    PlayVoice.PlaySoundWithMoney(4, PayAmt, "");
                }else if(tmpPayWay == Constants.QJ_PAYWAY_WX)
                {
                    PlayVoice.PlaySoundWithMoney(3, PayAmt, "");
                }
                else
                {
                    PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayOK);
                }
            }
            return FlagPayOk;
        }

        #region 乐刷

        /// <summary>
        /// Sends a barcode charge to LeShua. An immediate success finishes through PriceCallBack
        /// and closes the window. A pending charge sets paying and shows a modal LoadingWait whose
        /// worker runs BWAsyn_PayQuery; a success result from the dialog finishes the payment.
        /// Otherwise payQueryNo and the query button stay set for a manual check. A failed charge
        /// plays the failure sound and clears paying.
        /// </summary>
        private void PayReceipt_LeShua(string OrderNo, decimal PayAmt)
        {
            string scan_code = TxtAliPayNo.Text.Trim();
            string tmpPayWay = LeshuaService.CheckPayWay(scan_code);
            scanPayway = tmpPayWay;
            var barcodepayresult = LeshuaService.PayBarcode(OrderNo, Convert.ToInt32(PayAmt * 100).ToString(), TxtAliPayNo.Text, tmpPayWay);
            if (barcodepayresult.Success)
            {
                // Saved before checking status because the polling worker queries by it.
                third_order_id = barcodepayresult.third_order_id;
                if (barcodepayresult.status == (int)EnumPaymentStatus.success)
                {
                    PriceCallBack(barcodepayresult);
                    Close();
                }
                else
                {
                    Tips = "交易支付中！";
                    paying = true;
                    var wait = new LoadingWait("用户支付中...", false, true, 60, false);
                    wait.BWAsyn.DoWork += new DoWorkEventHandler(BWAsyn_PayQuery);
                    wait.RunBWAsyn();
                    //设置总共最长能查询60s
                    if (wait.ShowDialog() == true)
                    {
                        if (wait.GetResultObject() != null)
                        {
                            PriceCallBack((LeshuaService.LeshuaPaymentResult)wait.GetResultObject());
                            Close();
                        }
                    }
                    // Runs whether or not the dialog produced a result; when it did not, this
                    // leaves the order open for BtnPayQuery_Click.
                    BtnPayQuery.Visibility = Visibility.Visible;
                    payQueryNo = barcodepayresult.ClientSNCheck;
                }
            }
            else
            {
                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayFail);

                if (barcodepayresult.IsWebException)
                {
                    BtnPayQuery.Visibility = Visibility.Visible;
                    payQueryNo = barcodepayresult.ClientSNCheck;
                    third_order_id = barcodepayresult.ClientSNCheck;
                    CMessageBox.Show("网络连接失败,请点击查询！");
                    Notes.NotesToFile("<DoQueryPay>：PayBarcode is WebException！");
                }
                Tips = barcodepayresult.Message;
                paying = false;
            }
        }

        /// <summary>
        /// Runs on the LoadingWait background worker and makes up to 30 queries 2000 ms apart,
        /// about 60 seconds of polling. A status still at init keeps polling, fail cancels with a
        /// message, and success becomes e.Result for PayReceipt_LeShua. A failed query call is
        /// treated like init and just waits for the next round.
        /// </summary>
        private void BWAsyn_PayQuery(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            int Qi = 1;
            int MaxQ = 30;
            for (Qi = 1; Qi <= MaxQ; Qi++)
            {
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    Tips = "用户关闭支付";
                    break;
                }
                var restult1 = LeshuaService.PayQuery(third_order_id);
                if (restult1.Success && restult1.status != (int)EnumPaymentStatus.init)
                {
                    if (restult1.status == (int)EnumPaymentStatus.fail)
                    {
                        //说明用户关闭二维码输入密码页面或者二维码过期
                        e.Cancel = true;
                        PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayFail);
                        CMessageBox.Show("支付失败：" + restult1.Message);
                        Tips = restult1.Message;
                        break;
                    }
                    else if (restult1.status == (int)EnumPaymentStatus.success)
                    {
                        e.Result = restult1;
                        break;
                    }
                }
                System.Threading.Thread.Sleep(2000);
            }
            // The counter only passes 30 when every query ran without a break: it ends at 31 after
            // 30 pending results, while a break leaves it at 30 or below.
            if (Qi > MaxQ)
            {
                Tips = "用户10s未点击支付提示,重新发起交易";
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Finishes a confirmed LeShua payment. The payway picks the Alipay or WeChat pay way
        /// record and the matching voice with total, PayOKFlag is set, and PayFrom decides where
        /// the pay way goes. The leshua order id is used as ShortKey or wx_trade and the
        /// third-party id as wx_client_sn. It does not close the window; the callers do.
        /// </summary>
        private void PriceCallBack(LeshuaService.LeshuaPaymentResult restult)
        {
            paywayInfo tmpPayWayInfo;
            if (restult.payway == LeshuaService.Alipay)
            {
                tmpPayWayInfo = DbService.GetPayWay(Constants.PAY_ALIPAY);
                PlayVoice.PlaySoundWithMoney(4, total, "");
            }
            else
            {
                tmpPayWayInfo = DbService.GetPayWay(Constants.PAY_WECHAT);
                PlayVoice.PlaySoundWithMoney(3, total, "");
            }
            PayOKFlag = true;

            switch (PayFrom)
            {
                case Constants.PAY_BILLRECHARGE:
                    tmpPayWayInfo.ShortKey = restult.leshua_order_id;
                    GlobalData.ShopWXPage.Pay(tmpPayWayInfo);
                    break;

                case Constants.PAY_CONTRACTCHARGE:
                    tmpPayWayInfo.ShortKey = restult.leshua_order_id;
                    GlobalData.chongzhiPage.Pay(tmpPayWayInfo);
                    break;

                case Constants.PAY_MEMBERRECHARGE:   //小程序发起的会员充值
                    tmpPayWayInfo.ShortKey = restult.leshua_order_id;
                    // The member recharge flow gets no call here; the pay way and its order ids
                    // are only left in the public PayWayInfo field.
                    PayWayInfo = tmpPayWayInfo;

                    PayWayInfo.wx_trade = restult.leshua_order_id;
                    PayWayInfo.wx_client_sn = restult.third_order_id;
                    break;
                case Constants.PAY_SALECAST:
                    GlobalData.wxPayment.SalePayWay.PayAmt = total;
                    GlobalData.wxPayment.SalePayWay.RRAmt = total;
                    GlobalData.wxPayment.SalePayWay.wx_trade = restult.leshua_order_id;
                    GlobalData.wxPayment.SalePayWay.wx_client_sn = restult.third_order_id;
                    GlobalData.wxPayment.SalePayWay.Voucher = TxtAliPayNo.Text;
                    GlobalData.wxPayment.PayOK(tmpPayWayInfo);
                    break;

                default:
                    // The deposit path records through PayOkCallback, with TotalAmount as the due
                    // amount, while an ordinary sale updates GlobalData.payment's current payway
                    // line and calls PayOK.
                    if (GetPayNoType == 1) //放证件
                    {
                        tmpPayWayInfo.Voucher = TxtAliPayNo.Text;
                        tmpPayWayInfo.wx_trade = restult.leshua_order_id;
                        tmpPayWayInfo.wx_client_sn = restult.third_order_id;

                        PayOkCallback(tmpPayWayInfo, total, null);
                    }
                    else
                    {
                        //支付成功，处理
                        GlobalData.payment.SalePayWay.PayAmt = total;
                        GlobalData.payment.SalePayWay.RRAmt = total;
                        GlobalData.payment.SalePayWay.wx_trade = restult.leshua_order_id;
                        GlobalData.payment.SalePayWay.wx_client_sn = restult.third_order_id;
                        GlobalData.payment.SalePayWay.Voucher = TxtAliPayNo.Text;
                        GlobalData.payment.PayOK(tmpPayWayInfo);
                    }
                    break;
            }
        }
        #endregion

        #region 贝银支付

        /// <summary>
        /// NorvaNo version of PayReceipt_LeShua with the same steps: charge, then either an
        /// immediate success or a modal wait polled by BWAsyn_NorvaNoQuery, with the query button
        /// left visible if no result came back.
        /// </summary>
        private void PayReceipt_BY(string OrderNo, decimal PayAmt)
        {
            string scan_code = TxtAliPayNo.Text.Trim();
            string tmpPayWay = NorvaNoService.CheckPayWay(scan_code);
            scanPayway = tmpPayWay;
            var barcodepayresult = NorvaNoService.PayBarcode(OrderNo, Convert.ToInt32(PayAmt * 100).ToString(), TxtAliPayNo.Text, tmpPayWay);
            if (!barcodepayresult.Success)
            {
                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayFail);

                if (barcodepayresult.IsWebException)
                {
                    BtnPayQuery.Visibility = Visibility.Visible;
                    payQueryNo = barcodepayresult.ClientSNCheck;
                    third_order_id = barcodepayresult.ClientSNCheck;
                    CMessageBox.Show("网络连接失败,请点击查询！");
                    Notes.NotesToFile("<DoQueryPay>：NorvaNo PayBarcode is WebException！");
                }
                Tips = barcodepayresult.Message;
                paying = false;
                return;
            }

            // Kept for BWAsyn_NorvaNoQuery, which queries by it.
            third_order_id = barcodepayresult.third_order_id;
            if (barcodepayresult.status == (int)EnumPaymentStatus.success)
            {
                PriceCallBack(barcodepayresult);
                Close();
                return;
            }

            Tips = "交易支付中！";
            paying = true;
            var waitDialog = new LoadingWait("用户支付中...", false, true, 60, false);
            waitDialog.BWAsyn.DoWork += new DoWorkEventHandler(BWAsyn_NorvaNoQuery);
            waitDialog.RunBWAsyn();
            // The result is read only when the dialog returns true and carries a result; a
            // cancelled or timed-out wait leaves the order for a manual query.
            if (waitDialog.ShowDialog() == true && waitDialog.GetResultObject() != null)
            {
                PriceCallBack((NorvaNoService.NorvaNoResult)waitDialog.GetResultObject());
                Close();
            }
            BtnPayQuery.Visibility = Visibility.Visible;
            payQueryNo = barcodepayresult.ClientSNCheck;
        }

        /// <summary>
        /// Same polling rules as BWAsyn_PayQuery against NorvaNoService: 30 tries 2000 ms apart,
        /// where init keeps waiting, fail cancels, and success returns the result.
        /// </summary>
        private void BWAsyn_NorvaNoQuery(object sender, DoWorkEventArgs e)
        {
            var worker = sender as BackgroundWorker;

            const int maxQueryCount = 30;
            int queryCount;
            for (queryCount = 1; queryCount <= maxQueryCount; queryCount++)
            {
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    Tips = "用户关闭支付";
                    break;
                }

                var queryResult = NorvaNoService.PayQuery(third_order_id);
                if (queryResult.Success && queryResult.status != (int)EnumPaymentStatus.init)
                {
                    if (queryResult.status == (int)EnumPaymentStatus.fail)
                    {
                        e.Cancel = true;
                        PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayFail);
                        CMessageBox.Show("支付失败：" + queryResult.Message);
                        Tips = queryResult.Message;
                        break;
                    }
                    if (queryResult.status == (int)EnumPaymentStatus.success)
                    {
                        e.Result = queryResult;
                        break;
                    }
                }
                System.Threading.Thread.Sleep(2000);
            }

            if (queryCount > maxQueryCount)
            {
                Tips = "用户未完成支付,重新发起交易";
                e.Cancel = true;
            }
        }

        /// <summary>
        /// NorvaNo version of the LeShua PriceCallBack, with the same routing order: bill recharge,
        /// contract, member recharge, lease, deposit path, then the ordinary sale. Only
        /// NorvaNoService.Alipay selects Alipay and voice code 4; every other payway is WeChat with
        /// code 3.
        /// </summary>
        private void PriceCallBack(NorvaNoService.NorvaNoResult restult)
        {
            bool isAlipay = restult.payway == NorvaNoService.Alipay;
            paywayInfo tmpPayWayInfo = DbService.GetPayWay(isAlipay ? Constants.PAY_ALIPAY : Constants.PAY_WECHAT);
            PlayVoice.PlaySoundWithMoney(isAlipay ? 4 : 3, total, "");
            PayOKFlag = true;

            if (PayFrom == Constants.PAY_BILLRECHARGE)
            {
                tmpPayWayInfo.ShortKey = restult.leshua_order_id;
                GlobalData.ShopWXPage.Pay(tmpPayWayInfo);
            }
            else if (PayFrom == Constants.PAY_CONTRACTCHARGE)
            {
                tmpPayWayInfo.ShortKey = restult.leshua_order_id;
                GlobalData.chongzhiPage.Pay(tmpPayWayInfo);
            }
            else if (PayFrom == Constants.PAY_MEMBERRECHARGE)
            {
                tmpPayWayInfo.ShortKey = restult.leshua_order_id;
                PayWayInfo = tmpPayWayInfo;
                PayWayInfo.wx_trade = restult.leshua_order_id;
                PayWayInfo.wx_client_sn = restult.third_order_id;
            }
            else if (PayFrom == Constants.PAY_SALECAST)
            {
                var leasePayWay = GlobalData.wxPayment.SalePayWay;
                leasePayWay.PayAmt = total;
                leasePayWay.RRAmt = total;
                leasePayWay.wx_trade = restult.leshua_order_id;
                leasePayWay.wx_client_sn = restult.third_order_id;
                leasePayWay.Voucher = TxtAliPayNo.Text;
                GlobalData.wxPayment.PayOK(tmpPayWayInfo);
            }
            else if (GetPayNoType == 1) //放证件
            {
                tmpPayWayInfo.Voucher = TxtAliPayNo.Text;
                tmpPayWayInfo.wx_trade = restult.leshua_order_id;
                tmpPayWayInfo.wx_client_sn = restult.third_order_id;
                PayOkCallback(tmpPayWayInfo, total, null);
            }
            else
            {
                // The ordinary sale fills the current payway line of GlobalData.payment and lets
                // PayOK record it.
                var salePayWay = GlobalData.payment.SalePayWay;
                salePayWay.PayAmt = total;
                salePayWay.RRAmt = total;
                salePayWay.wx_trade = restult.leshua_order_id;
                salePayWay.wx_client_sn = restult.third_order_id;
                salePayWay.Voucher = TxtAliPayNo.Text;
                GlobalData.payment.PayOK(tmpPayWayInfo);
            }
        }
        #endregion

        #region 收钱吧
        /// <summary>
        /// ShouQianBa version: a PayWay of SCAN_A selects Alipay and anything else WeChat. Routing
        /// matches the other overloads, with OrderNo as the order id and ClientSN as the serial.
        /// Unlike them, it stops the timer and closes the window itself, so its callers do not call
        /// Close.
        /// </summary>
        private void PriceCallBack(PaymentService.PaymentResult restult)
        {
            paywayInfo tmpPayWayInfo;
            if (restult.PayWay == "SCAN_A")
            {
                tmpPayWayInfo = DbService.GetPayWay(Constants.PAY_ALIPAY);
                PlayVoice.PlaySoundWithMoney(4, total, "");
            }
            else
            {
                tmpPayWayInfo = DbService.GetPayWay(Constants.PAY_WECHAT);
                PlayVoice.PlaySoundWithMoney(3, total, "");
            }
            PayOKFlag = true;

            switch (PayFrom)
            {
                case Constants.PAY_BILLRECHARGE:
                    tmpPayWayInfo.ShortKey = restult.OrderNo;
                    GlobalData.ShopWXPage.Pay(tmpPayWayInfo);

                    break;

                case Constants.PAY_CONTRACTCHARGE:
                    tmpPayWayInfo.ShortKey = restult.OrderNo;
                    GlobalData.chongzhiPage.Pay(tmpPayWayInfo);
                    break;

                case Constants.PAY_MEMBERRECHARGE:   //小程序发起的会员充值
                    tmpPayWayInfo.ShortKey = restult.OrderNo;
                    PayWayInfo = tmpPayWayInfo;

                    PayWayInfo.wx_trade = restult.OrderNo;
                    PayWayInfo.wx_client_sn = restult.ClientSN;
                    break;
                case Constants.PAY_SALECAST:
                    GlobalData.wxPayment.SalePayWay.PayAmt = total;
                    GlobalData.wxPayment.SalePayWay.RRAmt = total;
                    GlobalData.wxPayment.SalePayWay.wx_trade = restult.OrderNo;
                    GlobalData.wxPayment.SalePayWay.wx_client_sn = restult.ClientSN;
                    GlobalData.wxPayment.SalePayWay.Voucher = TxtAliPayNo.Text;
                    GlobalData.wxPayment.PayOK(tmpPayWayInfo);
                    break;

                default:

                    if (GetPayNoType == 1) //放证件
                    {
                        tmpPayWayInfo.Voucher = TxtAliPayNo.Text;
                        tmpPayWayInfo.wx_trade = restult.OrderNo;
                        tmpPayWayInfo.wx_client_sn = restult.ClientSN;

                        PayOkCallback(tmpPayWayInfo, total, null);
                    }
                    else
                    {
                        //支付成功，处理
                        GlobalData.payment.SalePayWay.PayAmt = total;
                        GlobalData.payment.SalePayWay.RRAmt = total;
                        GlobalData.payment.SalePayWay.wx_trade = restult.OrderNo;
                        GlobalData.payment.SalePayWay.wx_client_sn = restult.ClientSN;
                        GlobalData.payment.SalePayWay.Voucher = TxtAliPayNo.Text;
                        GlobalData.payment.PayOK(tmpPayWayInfo);
                    }
                    break;
            }
            if (timer != null)
                timer.Stop();
            Close();
        }
        #endregion

        /// <summary>
        /// 查询
        ///             当status=0为初始化，支付中
        ///            当status=2，支付成功
        ///             当status=8支付失败
        /// </summary>
        private void BtnPayQuery_Click(object sender, RoutedEventArgs e)
        {
            // Manual check of a pending order by payQueryNo, reached from the query button or from
            // pressing pay again with the same code. Without a query number there is nothing to
            // look up.
            if (string.IsNullOrWhiteSpace(payQueryNo))
            {
                CMessageBox.Show("无交易单号：" + payQueryNo + "无法查询，请联系客服！");
            }
            else
            {
                string resultIsChaXun = "";

                Notes.NotesToFile("<DoQueryPay>：交易查询,ClientSNCheck:" + payQueryNo + ",开始查询");

                // After three unclear queries the cashier chooses. Cancel stops here, Yes marks
                // the payment as done through the gateway's PriceCallBack without a confirmed
                // gateway status, and No falls through to one more query.
                if (PageCycle >= 3)
                {
                    var tipsBox = CMessageBox.Show("交易超时,服务器繁忙，点击确认重新发起交易，点击取消废除此次支付！", CMessageBoxButton.YesNoCancel);

                    if (tipsBox == CMessageBoxResult.Cancel)
                        return;

                    if (tipsBox == CMessageBoxResult.Yes)
                    {
                        Notes.NotesToFile("<DoQueryPay>：强制完成交易,ClientSNCheck:" + payQueryNo + ",确认");

                        switch (BaseService.PaymentPlatform)
                        {
                            case EnumPaymentPlatform.LeShua:
                                LeshuaService.LeshuaPaymentResult showWeixresult = new LeshuaService.LeshuaPaymentResult();
                                showWeixresult.third_order_id = showWeixresult.ClientSNCheck;
                                showWeixresult.payway = LeshuaService.WeiChat;
                                PriceCallBack(showWeixresult);
                                Close();
                                break;


                            case EnumPaymentPlatform.NorvaNo:
                                NorvaNoService.NorvaNoResult showWeixresult1 = new NorvaNoService.NorvaNoResult();
                                showWeixresult1.third_order_id = showWeixresult1.ClientSNCheck;
                                showWeixresult1.payway = NorvaNoService.Alipay;
                                PriceCallBack(showWeixresult1);
                                Close();
                                break;
                            case EnumPaymentPlatform.ShouQianBa:
                                PaymentService.PaymentResult showWeixresult2 = new PaymentService.PaymentResult();
                                // The ShouQianBa forced finish carries payQueryNo as ClientSN and
                                // is recorded as WeChat; its PriceCallBack closes the window.
                                showWeixresult2.ClientSN = payQueryNo;
                                showWeixresult2.PayWay = "SCAN_W";
                                PriceCallBack(showWeixresult2);
                                break;
                        }
                        return;
                    }
                }

                // Shows the attempt number, so a PageCycle of 0 reads as the first query.
                Tips = "支付状态不明确，重复查证，第" + (PageCycle + 1).ToString() + "次查询";

                switch (BaseService.PaymentPlatform)
                {
                    case EnumPaymentPlatform.LeShua:
                        var showWeixresult = LeshuaService.PayQuery(payQueryNo);
                        if (showWeixresult.Success)
                        {
                            // Init means still pending, and the counter moves toward the
                            // forced-finish prompt. Fail reports the message and leaves the window
                            // open for a new scan; success finishes and closes.
                            if (showWeixresult.status == (int)EnumPaymentStatus.init)
                            {
                                resultIsChaXun = "交易超时,服务器繁忙，再次点击付款";
                                Tips = resultIsChaXun;
                                CMessageBox.Show(resultIsChaXun);
                                PageCycle++; //点击付款按钮且支付状态不明确查询使用
                            }
                            else if (showWeixresult.status == (int)EnumPaymentStatus.fail)
                            {
                                //说明用户关闭二维码输入密码页面或者二维码过期
                                Tips = showWeixresult.Message;
                                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayFail);
                                CMessageBox.Show("支付失败：" + showWeixresult.Message);
                            }
                            else if (showWeixresult.status == (int)EnumPaymentStatus.success)
                            {
                                PriceCallBack(showWeixresult);
                                Close();
                            }
                        }
                        else
                        {
                            Tips = showWeixresult.Message;
                            CMessageBox.Show("交易查询状态不明确：" + showWeixresult.Message);
                        }
                        break;

                    case EnumPaymentPlatform.NorvaNo:

                        var showWeixresult1 = NorvaNoService.PayQuery(payQueryNo);
                        if (showWeixresult1.Success)
                        {
                            if (showWeixresult1.status == (int)EnumPaymentStatus.init)
                            {
                                resultIsChaXun = "交易超时,服务器繁忙，再次点击付款";
                                Tips = resultIsChaXun;
                                CMessageBox.Show(resultIsChaXun);
                                PageCycle++; //点击付款按钮且支付状态不明确查询使用
                            }
                            else if (showWeixresult1.status == (int)EnumPaymentStatus.fail)
                            {
                                //说明用户关闭二维码输入密码页面或者二维码过期
                                Tips = showWeixresult1.Message;
                                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayFail);
                                CMessageBox.Show("交易查询：" + showWeixresult1.Message);
                            }
                            else if (showWeixresult1.status == (int)EnumPaymentStatus.success)
                            {
                                PriceCallBack(showWeixresult1);
                                Close();
                            }
                        }
                        else
                        {
                            Tips = showWeixresult1.Message;
                            CMessageBox.Show("交易查询状态不明确：" + showWeixresult1.Message);
                        }
                        break;

                    case EnumPaymentPlatform.ShouQianBa:

                        // For ShouQianBa, a paying status and any unrecognised status both count
                        // toward PageCycle. A cancelled order only reports, and success finishes
                        // through PriceCallBack, which closes the window.
                        var showWeixresult2 = PaymentService.ShowQianBav2_query("", payQueryNo, true);
                        if (showWeixresult2.Success)
                        {
                            if (showWeixresult2.OrderStatus == Constants.EnumPaymentStatus_Success)
                            {
                                PriceCallBack(showWeixresult2);
                            }
                            else if (showWeixresult2.OrderStatus == Constants.EnumPaymentStatus_Cancel)
                            {
                                Tips = showWeixresult2.Message;
                                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayFail);
                                CMessageBox.Show("交易查询：" + showWeixresult2.Message);
                            }
                            else if (showWeixresult2.OrderStatus == Constants.EnumPaymentStatus_Paying)
                            {
                                Tips = "交易超时,服务器繁忙，再次点击付款";
                                PageCycle++; //点击付款按钮且支付状态不明确查询使用
                            }
                            else
                            {
                                //用户关闭支付密码窗口或者支付二维码过期时，订单状态为已撤销
                                Tips = "交易状态不明确，请再次查询";
                                PageCycle++; //点击付款按钮且支付状态不明确查询使用
                            }
                        }
                        else
                        {
                            Tips = showWeixresult2.Message;
                            CMessageBox.Show(showWeixresult2.Message);
                        }
                        break;
                }
            }
        }
        #endregion new  自助支付 //租约

        /// <summary>
        /// Every command bound to this handler is always allowed to run.
        /// </summary>
        private void ShortCut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }
    }
}
