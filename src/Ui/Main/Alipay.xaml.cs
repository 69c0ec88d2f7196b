/*
 * Runs a scanned-code payment window that charges through one of several payment platforms and
 * passes a confirmed payment on to whichever screen opened it. A code is either typed and
 * submitted with Confirm, or passed to the constructor with GetPayNoType set to 1, in which case
 * Window_Loaded starts the charge itself. AliPay_pay checks the terminal settings and the code. It
 * then either charges directly through PaymentService or hands over to LeshuaPay/NorvaNoPay, which
 * poll on a background worker while a wait dialog blocks. Any confirmed result reaches a Pay
 * overload, which picks the pay way and routes it by PayFrom into GlobalData pages or payment
 * objects. The fields pendingClientSN, third_order_id and queryCount carry an unfinished order
 * across Confirm, QueryPay and the close handler.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using Lierda.WPFHelper;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// Alipay.xaml 的交互逻辑
    /// </summary>
    public partial class Alipay : NewWindow
    {
        /// <summary>
        /// Pay way record for a completed charge: AliPay_pay loads it from DbService on a direct
        /// PaymentService success, and the Pay overloads replace it on a member recharge; the
        /// confirm handlers then read it.
        /// </summary>
        public paywayInfo PayWayInfo;

        /// <summary>
        /// Status text shown to the cashier; it is written from the UI thread and also from the
        /// background polling loops.
        /// </summary>
        private string _Tips = string.Empty;
        public virtual string Tips
        {
            get { return _Tips; }
            set
            {
                _Tips = value;
                NotifyPropertyChanged("Tips");
            }
        }
        /// <summary>
        /// Trade type used only by Pay(paywayInfo, ...), where sale and retreat choose different
        /// amount checks and print-log handling.
        /// </summary>
        private ZalroDex.Service.tradetype _type;
        public virtual ZalroDex.Service.tradetype type
        {
            get { return _type; }
            set
            {
                _type = value;
                NotifyPropertyChanged("type");
            }
        }
        /// <summary>
        /// Amount due on the code-input path; Pay(paywayInfo, ...) compares it with the paid amount
        /// to work out change.
        /// </summary>
        private decimal _TotalAmount = 0;
        public virtual decimal TotalAmount
        {
            get { return _TotalAmount; }
            set
            {
                _TotalAmount = value;
                NotifyPropertyChanged("TotalAmount");
            }
        }
        /// <summary>
        /// Code handed to the code-input constructor; Window_Loaded copies it into TxtAliPayNo, and
        /// sqbCounterPay stores it as the voucher.
        /// </summary>
        private string _InputCode = string.Empty;
        public virtual string InputCode
        {
            get { return _InputCode; }
            set
            {
                _InputCode = value;
                NotifyPropertyChanged("InputCode");
            }
        }

        /// <summary>
        /// Amount actually charged; AliPay_pay converts it to cents, and on a plain sale
        /// Window_Loaded overwrites it with the bill's DueinAmt.
        /// </summary>
        private decimal _total = 0;
        public virtual decimal total
        {
            get { return _total; }
            set
            {
                _total = value;
                NotifyPropertyChanged("total");
            }
        }

        /// <summary>
        /// Chooses the caller-specific route in Confirm, Window_Loaded and the Pay overloads; a
        /// value matching none of the four PAY_ constants means a plain sale through
        /// GlobalData.payment.
        /// </summary>
        public String PayFrom = "";
        public Alipay()
        {
            InitializeComponent();
        }
        public Alipay(string payFrom, decimal total)
        {
            // These values are set before InitializeComponent, and the DataContext is only bound
            // in Window_Loaded, so the bindings read them once the window loads.
            PayFrom = payFrom;
            this.total = total;
            InitializeComponent();
        }

        /// <summary>
        /// 输入付款码时构造
        /// </summary>
        public Alipay(tradetype TmpSaleType, decimal TmpTotalAmount, int GetTxtPayNoType, string payCode, decimal total)
        {
            // A value of 1 makes Window_Loaded start the charge without waiting for the confirm
            // button.
            GetPayNoType = GetTxtPayNoType;
            InputCode = payCode;
            type = TmpSaleType;
            TotalAmount = TmpTotalAmount;
            this.total = total;
            InitializeComponent();
        }

        /// <summary>
        /// Platform order number from a direct PaymentService success; the close handler also
        /// passes it to BaseService.CloseOrder.
        /// </summary>
        public string wxOrderNo = "";
        /// <summary>
        /// Client serial number from a direct PaymentService success; it is copied into the sale's
        /// pay-way record.
        /// </summary>
        public string wxClientSN = "";
        /// <summary>
        /// Order id that Leshua_DoWork and NorvaNo_DoWork poll and that CloseOrder receives; it is
        /// set from a successful barcode response, or from ClientSNCheck after a web exception.
        /// </summary>
        public string third_order_id = "";
        /// <summary>
        /// Set while the wait dialog polls a LeShua/NorvaNo order, so that AliPay_pay does not
        /// submit a second barcode charge. A failed charge resets it.
        /// </summary>
        public bool paying = false;
        public int GetPayNoType = 0;
        /// <summary>
        /// Used only on the ShouQianBa code-input path; sqbCounterPay stops it on its first tick,
        /// so it fires once.
        /// </summary>
        private DispatcherTimer counter = new DispatcherTimer();
        /// <summary>
        /// Counts query results that came back still pending. At 3, QueryPay offers a manual
        /// confirmation. Confirm resets it to 0 whenever a new code is submitted.
        /// </summary>
        private int queryCount = 0;
        /// <summary>
        /// Identifies an order whose outcome is unknown. When it is non-empty, Confirm with the
        /// same code re-queries, and the close handler queries before cancelling.
        /// </summary>
        private string pendingClientSN = "";
        /// <summary>
        /// Pay way detected from the code by the last charge path; OnPayOK copies it into the
        /// result it builds.
        /// </summary>
        private string payWayCode = "";
        /// <summary>
        /// Code from the last submitted attempt. Pressing confirm again with the same code queries
        /// the pending order instead of submitting another charge with it.
        /// </summary>
        private string lastPayCode = "";
        /// <summary>
        /// Set once a payment has been recorded; the close handler then closes without querying or
        /// closing the order.
        /// </summary>
        public bool PayOKFlag = false;

        /// <summary>
        /// 付款成功后回调
        /// </summary>
        /// <param name="orderNo">orderNo</param>
        /// <param name="clientSN">clientSN</param>
        private void OnPayOK(string orderNo, string clientSN)
        {
            PayOKFlag = true;
            switch (BaseService.PaymentPlatform)
            {
                case EnumPaymentPlatform.LeShua:
                    LeshuaService.LeshuaPaymentResult paymentResult = new LeshuaService.LeshuaPaymentResult();
                    paymentResult.leshua_order_id = orderNo;
                    paymentResult.third_order_id = clientSN;
                    paymentResult.payway = payWayCode;
                    Pay(paymentResult);
                    this.Close();
                    break;
                case EnumPaymentPlatform.NorvaNo:
                    NorvaNoService.NorvaNoResult norvaNoResult = new NorvaNoService.NorvaNoResult();
                    norvaNoResult.leshua_order_id = orderNo;
                    norvaNoResult.third_order_id = clientSN;
                    norvaNoResult.payway = payWayCode;
                    Pay(norvaNoResult);
                    this.Close();
                    break;
                case EnumPaymentPlatform.ShouQianBa:
                    PaymentService.PaymentResult paymentResultSqb = new PaymentService.PaymentResult();
                    paymentResultSqb.OrderNo = orderNo;
                    paymentResultSqb.ClientSN = clientSN;
                    paymentResultSqb.PayWay = payWayCode;
                    Pay(paymentResultSqb);
                    break;
            }
        }

        /// <summary>
        /// Handles the confirm button by either re-querying an outstanding order or starting a new
        /// charge, depending on whether the code has changed.
        /// </summary>
        private void Confirm(object sender, RoutedEventArgs e)
        {
            string payCode = TxtAliPayNo.Text.Trim();
            // The codes match, so no new charge is made. On the first click with an empty box, ""
            // equals the initial lastPayCode, so nothing happens unless an order is pending.
            if (lastPayCode == payCode)
            {
                if (!string.IsNullOrWhiteSpace(pendingClientSN))
                {
                    QueryPay(null, null);
                }
            }
            else
            {
                // Each recharge or sale-cast caller has its own handler, and those handlers call
                // AliPay_pay with their own bill number.
                if (PayFrom == Constants.PAY_BILLRECHARGE)
                {
                    AliYunPayConfirmButton_Click(sender, e);
                }
                else if (PayFrom == Constants.PAY_CONTRACTCHARGE)
                {
                    LeshuaConfirmButton_Click(sender, e);
                }
                else if (PayFrom == Constants.PAY_MEMBERRECHARGE)
                {
                    gawzshopPay(sender, e);
                }
                else if (PayFrom == Constants.PAY_SALECAST)
                {
                    payFunc(sender, e);
                }
                else
                {
                    // Plain sale path, paying against the bill in GlobalData.payment.
                    if (GlobalData.payment.SaleMaster.DueinAmt <= 0)
                    {
                        Close();
                    }
                    //1.付款金额必须大于0
                    if (total <= 0)
                    {
                        Tips = Constants.PaymentHigherZero;
                        return;
                    }
                    //2.付款金额不能大于应收金额
                    if (total > GlobalData.payment.SaleMaster.DueinAmt)
                    {
                        Tips = Constants.PaymentPayHigherDuein;
                        return;
                    }

                    //1.进行付款
                    bool paid = AliPay_pay(GlobalData.main.BillNo, total);
                    if (paid)
                    {
                        //更新实收
                        GlobalData.payment.SalePayWay.PayAmt = total;
                        // The charged amount is written as both paid and received amount, along
                        // with the platform ids, before PayOK consumes the pay-way record.
                        GlobalData.payment.SalePayWay.RRAmt = total;
                        GlobalData.payment.SalePayWay.wx_trade = wxOrderNo;
                        GlobalData.payment.SalePayWay.wx_client_sn = wxClientSN;

                        GlobalData.payment.SalePayWay.Voucher = TxtAliPayNo.Text;
                        GlobalData.payment.PayOK(PayWayInfo);
                        Close();
                    }
                }
                // Recorded after any attempt, including a failed one, so the next confirm with the
                // same code goes down the re-query path.
                lastPayCode = payCode;
                // A new code starts a new query sequence, so the counter that leads to the
                // manual-confirm prompt restarts.
                queryCount = 0;
            }
        }

        /// <summary>
        /// Binds the window to itself, then either starts the charge for a code passed in or
        /// prepares for manual entry.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = this;
            txtTips.DataContext = this;
            TxtNow.DataContext = this;
            if (GetPayNoType == 1)
            {
                // The confirm button is disabled because the charge starts automatically on this
                // path.
                BtnPayOk.IsEnabled = false;
                Tips = Constants.WeChatCodeInput;
                switch (BaseService.PaymentPlatform)
                {
                    case EnumPaymentPlatform.LeShua:
                        break;
                    case EnumPaymentPlatform.NorvaNo:
                        break;
                    case EnumPaymentPlatform.ShouQianBa:
                        // ShouQianBa defers the charge to a one-second timer tick, so it runs
                        // after the window has been shown; the other platforms charge further down
                        // within this handler.
                        counter.Tick += sqbCounterPay;
                        counter.Interval = new TimeSpan(0, 0, 1);
                        break;
                }
                TxtAliPayNo.Text = InputCode;
                string payway = PaymentService.CheckPayWay(InputCode);
                bool paid = false;
                // LeShua and NorvaNo charge here; their paths record the sale and close the window
                // themselves, so the return value is not needed.
                if (BaseService.PaymentPlatform == EnumPaymentPlatform.LeShua || BaseService.PaymentPlatform == EnumPaymentPlatform.NorvaNo)
                {
                    paid = AliPay_pay(GlobalData.main.BillNo, total);
                }
                if (BaseService.PaymentPlatform == EnumPaymentPlatform.ShouQianBa)
                {
                    counter.Start();
                }
            }
            else
            {
                // Only a plain sale binds the grid to GlobalData.payment and charges the full
                // outstanding amount. The callers with a PayFrom value keep the total given to the
                // constructor.
                if (PayFrom != Constants.PAY_BILLRECHARGE && PayFrom != Constants.PAY_CONTRACTCHARGE
                    && PayFrom != Constants.PAY_MEMBERRECHARGE
                    && PayFrom != Constants.PAY_SALECAST)
                {
                    grid.DataContext = GlobalData.payment;
                    // DueinAmt is nullable, and .Value throws if it has no value, so this path
                    // requires the bill to carry a due amount.
                    total = GlobalData.payment.SaleMaster.DueinAmt.Value;
                    // Clears any voucher left from an earlier attempt before the new code is
                    // entered.
                    GlobalData.payment.SalePayWay.Voucher = string.Empty;
                }
                Tips = Constants.AliPayCodeInput;
                switch (BaseService.PaymentPlatform)
                {
                    case EnumPaymentPlatform.LeShua:
                        break;
                    case EnumPaymentPlatform.NorvaNo:
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Close-button handler. It tries to settle an unfinished order before the window goes:
        /// close at once if nothing was started, close if already paid, query a pending order, ask
        /// the platform to close the order, then report cancellation.
        /// </summary>
        private void Close(object sender, RoutedEventArgs e)
        {
            LogTextHelper.NotesToFile("支付窗口关闭");
            // Nothing is pending and the box is empty, so there is no order to query or close.
            if (string.IsNullOrWhiteSpace(pendingClientSN) && string.IsNullOrWhiteSpace(TxtAliPayNo.Text.Trim()))
            {
                Close();
                LogTextHelper.NotesToFile("没有付款码，支付结束");
                return;
            }
            if (PayOKFlag)
            {
                Close();
                LogTextHelper.NotesToFile("成功退出支付窗口");
                return;
            }
            // A final status query for the pending order. A success status completes the sale
            // through OnPayOK instead of cancelling it.
            if (!string.IsNullOrWhiteSpace(pendingClientSN))
            {
                switch (BaseService.PaymentPlatform)
                {
                    case EnumPaymentPlatform.LeShua:
                        LeshuaService.LeshuaPaymentResult paymentResult = LeshuaService.PayQuery(pendingClientSN);
                        if (paymentResult.Success)
                        {
                            if (paymentResult.status == 2)
                            {
                                LogTextHelper.NotesToFile("过程中查询到付款成功,进入判断");
                                OnPayOK(paymentResult.leshua_order_id, paymentResult.third_order_id);
                                return;
                            }
                        }
                        break;

                    case EnumPaymentPlatform.NorvaNo:
                        NorvaNoService.NorvaNoResult norvaNoResult = NorvaNoService.PayQuery(pendingClientSN);
                        if (norvaNoResult.Success)
                        {
                            if (norvaNoResult.status == 2)
                            {
                                LogTextHelper.NotesToFile("过程中查询到付款成功,进入判断");
                                OnPayOK(norvaNoResult.leshua_order_id, norvaNoResult.third_order_id);
                                return;
                            }
                        }
                        break;

                    case EnumPaymentPlatform.ShouQianBa:
                        PaymentService.PaymentResult result = PaymentService.ShowQianBav2_query("", pendingClientSN, true);
                        if (result.Success)
                        {
                            if (result.OrderStatus == "2")
                            {
                                LogTextHelper.NotesToFile("过程中查询到付款成功,进入判断");
                                OnPayOK(result.OrderNo, result.ClientSN);
                                return;
                            }
                        }
                        break;
                }
            }

            // Asks the platform to close the order. A positive result falls through to the
            // cancellation message. A result of -4008 is treated by this code as paid and
            // completes the sale.
            int closeResult = BaseService.CloseOrder(wxOrderNo, third_order_id);
            if (closeResult > 0)
            {
            }
            else
            {
                if (closeResult == -4008)
                {
                    LogTextHelper.NotesToFile("退出支付过程中查询到付款成功,进入判断");
                    OnPayOK(wxOrderNo, third_order_id);
                    return;
                }
            }

            // Reached after a successful close or any other non-positive result; the window closes
            // in both cases.
            CMessageBox.Show("支付请求已取消");
            LogTextHelper.NotesToFile("没有退出成功，但是成功退出支付窗口");

            Close();
        }

        /// <summary>
        /// Finalises the code-input sale. SurplusAmt is the amount paid and TotalAmount the amount
        /// due. It builds a single pay-way line, stores it in a new GlobalData.payment, persists
        /// it, prints, finishes the main sale, and clears GlobalData.payment.
        /// </summary>
        private void Pay(paywayInfo r, decimal SurplusAmt, memberInfo member)
        {
            int PayTimes = 1;
            // A payment smaller than the amount due returns without recording anything.
            if (TotalAmount > SurplusAmt)
            {
                return;
            }
            else
            {
                // After the previous check, a retreat also rejects a paid amount above
                // TotalAmount, so a retreat passes only when the two are equal.
                if (type == tradetype.retreat
                    && SurplusAmt > TotalAmount)
                {
                    //退款时退款金额不能大于实收金额
                    CMessageBox.Show(Constants.PaymentReOverFlowWarning);
                    return;
                }
                // Example: for a sale with TotalAmount 95 and SurplusAmt 100, ChangeAmt is 5. That
                // value is stored on both the pay-way line and the sale master, and is shown on
                // the pole display.
                decimal ChangeAmt = SurplusAmt - TotalAmount;
                salePayWayInfo salePayWay = new salePayWayInfo
                {
                    PayID = r.ID,
                    PayName = r.Name,
                    PayAmt = SurplusAmt,
                    Rate = PayTimes,
                    RRAmt = TotalAmount,
                    ChangeAmt = ChangeAmt,
                    Voucher = r.Voucher,
                    Face = 0,
                    OpenFlag = r.OpenFlag,
                    wx_trade = r.wx_trade,
                    wx_client_sn = r.wx_client_sn,
                    PointFlag = r.PointFlag,
                };
                // Replaces any existing payment object. The amounts and the pay-way list are
                // filled in afterwards, and UpdatePaymentDB persists them before printing.
                GlobalData.payment = new Payment();
                GlobalData.payment.SaleMaster.Amt = TotalAmount;
                // A member, when given, replaces the voucher with the card number; every caller in
                // this window passes null.
                if (member != null)
                {
                    salePayWay.MemberID = member.ID;
                    salePayWay.CardNo = member.CardNo;
                    salePayWay.Voucher = member.CardNo;
                }
                GlobalData.payment.SaleMaster.RRAmt = SurplusAmt;
                GlobalData.payment.SaleMaster.ChangeAmt = ChangeAmt;
                GlobalData.payment.SalePayWayList = new ObservableCollection<salePayWayInfo>();
                GlobalData.payment.SalePayWayList.Add(salePayWay);
                GlobalData.payment.UpdatePaymentDB();
                PoleDisplayer.Display(ChangeAmt.ToString(), PoleDisplayType.Change);
                LptControl.PrintPaymentInfoPushDrawer(GlobalData.main.SaleMaster, GlobalData.payment.SaleDetailList.ToList(), GlobalData.payment.SalePayWayList.ToList(), false, false, true, false);
                LptControl.PrintLabelInfo(GlobalData.main.SaleMaster, GlobalData.payment.SaleDetailList.ToList(), false, false, true, false);
                if (type == tradetype.sale)
                {
                    PrintService printService = new PrintService();
                    printService.SavePrintLogOld(GlobalData.main.SaleMaster, GlobalData.payment.SaleDetailList);
                }
                // A retreat logs a deep copy with ProdChgFlag 2, so GlobalData.main.SaleMaster
                // itself keeps its flag.
                if (type == tradetype.retreat)
                {
                    PrintService printService = new PrintService();
                    saleMasterInfo saleMaster = GlobalData.main.SaleMaster.DeepClone<saleMasterInfo>();
                    saleMaster.ProdChgFlag = 2;
                    printService.SavePrintLogOld(saleMaster, GlobalData.payment.SaleDetailList);
                }
                // FinishedPayment runs before GlobalData.payment is cleared, so it can still see
                // the payment just stored.
                GlobalData.main.FinishedPayment();
                GlobalData.payment = null;
            }
        }

        /// <summary>
        /// Charge for PAY_CONTRACTCHARGE using a member-operation bill number. A true result comes
        /// only from a direct PaymentService success, and it is passed to chongzhiPage with the
        /// order number in ShortKey.
        /// </summary>
        private void LeshuaConfirmButton_Click(object sender, RoutedEventArgs e)
        {
            bool paid = false;
            string billno = BaseService.GetMemberOperBillNo();
            paid = AliPay_pay(billno, total);
            if (paid)
            {
                Close();
                PayWayInfo.ShortKey = wxOrderNo;
                GlobalData.chongzhiPage.Pay(PayWayInfo);
            }
        }

        /// <summary>
        /// The same flow as the contract charge, but for PAY_BILLRECHARGE, handing the pay way to
        /// ShopWXPage.
        /// </summary>
        private void AliYunPayConfirmButton_Click(object sender, RoutedEventArgs e)
        {
            bool paid = false;
            string billno = BaseService.GetMemberOperBillNo();
            paid = AliPay_pay(billno, total);
            if (paid)
            {
                Close();
                PayWayInfo.ShortKey = wxOrderNo;
                GlobalData.ShopWXPage.Pay(PayWayInfo);
            }
        }

        /// <summary>
        /// 执行支付过程 totalAmt
        /// </summary>
        private bool AliPay_pay(string billNo, decimal amount)
        {
            // Created first so that its time-out covers the pay request below.
            TimeOutService timeOut = new TimeOutService(35);
            bool paid = false;
            long SID = GlobalData.SID;
            string WoSaiTerminalSN = BaseService.GetWoSaiTerminalSN(SID);
            string WoSaiTerminalKey = BaseService.GetWoSaiTerminalKey(SID);
            // The terminal settings are rejected only when both the serial and the key are blank;
            // one of them being set is enough to continue.
            if (string.IsNullOrWhiteSpace(WoSaiTerminalSN) && string.IsNullOrWhiteSpace(WoSaiTerminalKey))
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

            if (BaseService.GetStopWXPayByRegFlag() == "1")
            {
                CMessageBox.Show("总部已设置终止微信支付，智能POS设置中心服务器IP地址后即可正常使用");
                LogTextHelper.NotesToFile("总部已设置终止微信支付，智能POS设置中心服务器IP地址后即可正常使用");
                return false;
            }

            if (BaseService.PaymentPlatform == EnumPaymentPlatform.None)
            {
                CMessageBox.Show(Constants.PayFlatError);
                LogTextHelper.NotesToFile(Constants.PayFlatError);
                return false;
            }

            string payCode = TxtAliPayNo.Text.Trim();

            if (string.IsNullOrWhiteSpace(payCode))
            {
                Tips = Constants.PayPleaseInput;
                return false;
            }

            // Codes shorter than 18 characters are refused before any platform call; for example,
            // a 17-character code only updates Tips.
            if (payCode.Length < 18)
            {
                Tips = Constants.PaymentPayCodeErrorWarning;
                return false;
            }

            // LeShua and NorvaNo run their own charge and result handling. The method returns
            // false for them whatever the outcome, and paying blocks a second submission while a
            // wait is running.
            switch (BaseService.PaymentPlatform)
            {
                case EnumPaymentPlatform.LeShua:
                    if (!paying)
                    {
                        LeshuaPay(billNo, amount);
                    }
                    return false;

                case EnumPaymentPlatform.NorvaNo:
                    if (!paying)
                    {
                        NorvaNoPay(billNo, amount);
                    }
                    return false;
            }

            string authCode = TxtAliPayNo.Text.Trim();
            string payway = PaymentService.CheckPayWay(authCode);
            payWayCode = payway;

            // The amount is sent in cents as a string. For example, 12.34 becomes "1234".
            // Convert.ToInt32 rounds halves to even, so 0.125 gives 12.5 and then "12".
            PaymentService.PaymentResult ret = PaymentService.ShowQianBaV2_pay(billNo, Convert.ToInt32(amount * 100m).ToString(), authCode, "", payway);
            Tips = ret.Message;
            //网络问题查下
            if (!ret.Success)
            {
                paid = false;//标识付款是否成功
                // After a time-out or error code 10003, the order is queried by bill number to
                // find out whether the charge actually went through.
                if (timeOut.isTimeOut() || ret.ErrorCode == "10003")//超时或未知错误
                {
                    //过程查询
                    PaymentService.PaymentResult resultQuery = PaymentService.ShowQianBav2_query("", billNo, true);
                    if (resultQuery.Success)
                    {
                        if (resultQuery.OrderStatus == "2")//付款成功
                        {
                            paid = true;
                            ret = resultQuery;
                            Tips = "付款成功";
                        }
                        else if (resultQuery.OrderStatus == "3")//付款失败
                        {
                            //直接关单
                            PaymentService.PaymentResult cancelResult = PaymentService.ShowQianBav2_cancel(resultQuery.OrderNo, "");
                        }
                        // A status of "1" together with 10003 triggers one new charge under a
                        // derived bill number. For example, bill B100 retried at 14:05:09 becomes
                        // "B100-140509".
                        if (resultQuery.OrderStatus == "1" && ret.ErrorCode == "10003")
                        {
                            //重新支付
                            string rePayBillNo = billNo + "-" + DateTime.Now.TimeOfDay.ToString(@"hhmmss");
                            PaymentService.PaymentResult retRePay = PaymentService.ShowQianBaV2_pay(rePayBillNo, Convert.ToInt32(amount * 100m).ToString(), authCode, "", payway);
                            if (retRePay.Success)
                            {
                                ret = retRePay;
                                paid = true;
                            }
                        }
                    }
                }

                if (!paid)//失败时
                {
                    // On a web exception the outcome is unknown, so the order id is kept in
                    // pendingClientSN and third_order_id and the query button is shown.
                    if (ret.IsWebException)
                    {
                        //出现未知错误
                        BtnPayQuery.Visibility = Visibility.Visible;
                        pendingClientSN = ret.ClientSNCheck;
                        third_order_id = ret.ClientSNCheck;
                        CMessageBox.Show("付款可能出现错误，请使用查询功能进入查询");
                    }
                }
            }
            else
            {
                paid = true;
            }

            if (paid)
            {
                // The pay way follows the detected code type; any value other than the two
                // constants falls back to PAY_ALIPAY.
                switch (payway)
                {
                    case Constants.QJ_PAYWAY_ZFB:
                        PayWayInfo = DbService.GetPayWay(Constants.PAY_ALIPAY);
                        break;

                    case Constants.QJ_PAYWAY_WX:
                        PayWayInfo = DbService.GetPayWay(Constants.PAY_WECHAT);
                        break;

                    default:
                        PayWayInfo = DbService.GetPayWay(Constants.PAY_ALIPAY);
                        break;
                }
                wxOrderNo = ret.OrderNo;
                wxClientSN = ret.ClientSN;

                PayOKFlag = true;
            }

            //响玲操作
            if (!ret.Success)
            {
                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayFail);
            }
            else
            {
                if (payway == Constants.QJ_PAYWAY_ZFB)
                {
                    PlayVoice.PlaySoundWithMoney(4, amount, ""); //4:支付宝 3:微信
                }
                else if (payway == Constants.QJ_PAYWAY_WX)
                {
                    PlayVoice.PlaySoundWithMoney(3, amount, "");
                }
                else
                {
                    PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayOK);
                }
            }

            return paid;
        }

        #region leshua

        /// <summary>
        /// Submits a barcode charge to LeshuaService. An immediate success is recorded at once.
        /// Otherwise it blocks on a wait dialog while Leshua_DoWork polls the order, and records
        /// the sale if the poll returns a result.
        /// </summary>
        private void LeshuaPay(string billNo, decimal amount)
        {
            string authCode = TxtAliPayNo.Text.Trim();
            string payway = LeshuaService.CheckPayWay(authCode);
            payWayCode = payway;

            // The amount goes in cents, for example 8.50 becomes "850".
            LeshuaService.LeshuaPaymentResult ret = LeshuaService.PayBarcode(billNo, Convert.ToInt32(amount * 100m).ToString(), authCode, payway);

            if (ret.Success)
            {
                // Stored before waiting, because Leshua_DoWork polls this id.
                third_order_id = ret.third_order_id;
                if (ret.status == 2)
                {
                    Pay(ret);
                    Close();
                }
                else
                {
                    Tips = "正在等待支付，请输入密码或等待付款确认";
                    paying = true;
                    // ShowDialog blocks this handler until the worker ends; the sale is recorded
                    // only when the dialog returns true with a result object.
                    LoadingWait wait = new LoadingWait("请稍后，正在等待客户确认付款状态", false, true, 60, false);
                    wait.BWAsyn.DoWork += Leshua_DoWork;
                    wait.RunBWAsyn();
                    bool? waitResult = wait.ShowDialog();
                    if (waitResult == true)
                    {
                        if (wait.GetResultObject() != null)
                        {
                            Pay((LeshuaService.LeshuaPaymentResult)wait.GetResultObject());
                            Close();
                        }
                    }

                    // Runs whether or not the wait produced a result, so the query button and
                    // pending id stay available for later checks of the same order.
                    BtnPayQuery.Visibility = Visibility.Visible;
                    pendingClientSN = ret.ClientSNCheck;
                }
            }
            else
            {
                Tips = ret.Message;
                if (ret.IsWebException)
                {
                    //出现未知错误
                    BtnPayQuery.Visibility = Visibility.Visible;
                    pendingClientSN = ret.ClientSNCheck;
                    third_order_id = ret.ClientSNCheck;
                    CMessageBox.Show("付款可能出现错误，请使用查询功能进入查询");
                }
                paying = false;

                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayFail);
            }
        }

        /// <summary>
        /// Timer handler for the ShouQianBa code-input path. It stops the timer so it fires once,
        /// charges, and finishes the sale through Pay(paywayInfo, ...) with total as the paid
        /// amount. The window closes either way.
        /// </summary>
        private void sqbCounterPay(object sender, EventArgs e)
        {
            counter.Stop();
            bool paid = AliPay_pay(GlobalData.main.BillNo, total);
            if (paid)
            {
                PayWayInfo.Voucher = InputCode;
                PayWayInfo.wx_trade = wxOrderNo;
                PayWayInfo.wx_client_sn = wxClientSN;
                Pay(PayWayInfo, (decimal)total, null);
                Close();
            }
            else
            {
                CMessageBox.Show("付款结束");
                Close();
            }
        }

        /// <summary>
        /// Background poll of third_order_id, up to 30 queries two seconds apart. A failed query or
        /// status 0 waits and retries, status 8 cancels with a message, and status 2 is handed back
        /// as e.Result.
        /// </summary>
        private void Leshua_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            int i;
            for (i = 1; i <= 30; i++)
            {
                // Checked before each query, so a cancel request stops the loop before the next
                // platform call.
                if ((worker.CancellationPending == true))
                {
                    e.Cancel = true;
                    Tips = "付款取消，请核实款项";
                    break;
                }
                else
                {
                    LeshuaService.LeshuaPaymentResult queryResult = LeshuaService.PayQuery(third_order_id);
                    if (queryResult.Success)
                    {
                        // Statuses other than 0, 2 and 8 are neither success nor failure, so the
                        // loop keeps polling.
                        if (queryResult.status != 0)
                        {
                            if (queryResult.status == 8)//付款失败
                            {
                                e.Cancel = true;
                                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayFail);
                                CMessageBox.Show("确保客户支付成功，否则联系客服。" + queryResult.Message);
                                Tips = queryResult.Message;
                                break;
                            }
                            else if (queryResult.status == 2)//付款成功
                            {
                                e.Result = queryResult;
                                break;
                            }
                        }
                    }

                    System.Threading.Thread.Sleep(2000);//睡眠
                }
            }
            // i exceeds 30 only when the loop ran out without a break; i is then 31 and the
            // attempt counts as timed out.
            if (i > 30)
            {
                this.Tips = "网络可能出现问题，超时2分钟，请及时查询点单,并在小蜂后台上确认当前支付状态,否则请更换其他支付方式";
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Records a confirmed LeShua payment. It sets PayOKFlag, picks the pay way from ret.payway
        /// and routes by PayFrom. It does not close the window, so every caller closes it
        /// afterwards.
        /// </summary>
        private void Pay(LeshuaService.LeshuaPaymentResult ret)
        {
            PayOKFlag = true;
            paywayInfo payWay;
            // Any payway other than LeshuaService.Alipay, including an empty one, is booked as
            // PAY_WECHAT.
            switch (ret.payway)
            {
                case LeshuaService.Alipay:
                    payWay = DbService.GetPayWay(Constants.PAY_ALIPAY);
                    PlayVoice.PlaySoundWithMoney(4, total, ""); //4:支付宝 3:微信
                    break;

                default:
                    payWay = DbService.GetPayWay(Constants.PAY_WECHAT);
                    PlayVoice.PlaySoundWithMoney(3, total, "");
                    break;
            }
            // Recharge callers get the pay way with the order number in ShortKey. Member recharge
            // leaves it in PayWayInfo. Sale cast fills GlobalData.wxPayment.
            switch (PayFrom)
            {
                case Constants.PAY_CONTRACTCHARGE:
                    payWay.ShortKey = ret.leshua_order_id;
                    GlobalData.chongzhiPage.Pay(payWay);
                    break;

                case Constants.PAY_BILLRECHARGE:
                    payWay.ShortKey = ret.leshua_order_id;
                    GlobalData.ShopWXPage.Pay(payWay);
                    break;

                // No page is called here; the result is left only in the PayWayInfo field and the
                // order ids on it.
                case Constants.PAY_MEMBERRECHARGE:
                    payWay.ShortKey = ret.leshua_order_id;
                    this.PayWayInfo = payWay;
                    PayWayInfo.wx_trade = ret.leshua_order_id;
                    PayWayInfo.wx_client_sn = ret.third_order_id;
                    break;

                case Constants.PAY_SALECAST:
                    GlobalData.wxPayment.SalePayWay.PayAmt = total;
                    GlobalData.wxPayment.SalePayWay.RRAmt = total;
                    GlobalData.wxPayment.SalePayWay.wx_trade = ret.leshua_order_id;
                    GlobalData.wxPayment.SalePayWay.wx_client_sn = ret.third_order_id;

                    GlobalData.wxPayment.SalePayWay.Voucher = TxtAliPayNo.Text;
                    GlobalData.wxPayment.PayOK(payWay);
                    break;

                // On the code-input path the whole sale is finalised through Pay(paywayInfo, ...).
                // Otherwise the amounts and ids go onto GlobalData.payment and PayOK records them.
                default:
                    if (GetPayNoType == 1)
                    {
                        payWay.Voucher = TxtAliPayNo.Text;
                        payWay.wx_trade = ret.leshua_order_id;
                        payWay.wx_client_sn = ret.third_order_id;
                        Pay(payWay, (decimal)total, null);
                    }
                    else
                    {
                        GlobalData.payment.SalePayWay.PayAmt = total;
                        GlobalData.payment.SalePayWay.RRAmt = total;
                        GlobalData.payment.SalePayWay.wx_trade = ret.leshua_order_id;
                        GlobalData.payment.SalePayWay.wx_client_sn = ret.third_order_id;

                        GlobalData.payment.SalePayWay.Voucher = TxtAliPayNo.Text;
                        GlobalData.payment.PayOK(payWay);
                    }
                    break;
            }
        }

        /// <summary>
        /// Records a confirmed PaymentService payment, using the same PayFrom routing as the LeShua
        /// overload. It also stops the timer and closes the window, which is why its callers do not
        /// close after it.
        /// </summary>
        private void Pay(PaymentService.PaymentResult r)
        {
            PayOKFlag = true;
            paywayInfo payWay;

            // Any PayWay other than QJ_PAYWAY_ZFB is booked as PAY_WECHAT.
            switch (r.PayWay)
            {
                case Constants.QJ_PAYWAY_ZFB:
                    payWay = DbService.GetPayWay(Constants.PAY_ALIPAY);
                    PlayVoice.PlaySoundWithMoney(4, total, ""); //4:支付宝 3:微信
                    break;

                default:
                    payWay = DbService.GetPayWay(Constants.PAY_WECHAT);
                    PlayVoice.PlaySoundWithMoney(3, total, "");
                    break;
            }

            switch (PayFrom)
            {
                case Constants.PAY_CONTRACTCHARGE:
                    payWay.ShortKey = r.OrderNo;
                    GlobalData.chongzhiPage.Pay(payWay);
                    break;

                case Constants.PAY_BILLRECHARGE:
                    payWay.ShortKey = r.OrderNo;
                    GlobalData.ShopWXPage.Pay(payWay);
                    break;

                case Constants.PAY_MEMBERRECHARGE:
                    payWay.ShortKey = r.OrderNo;
                    this.PayWayInfo = payWay;
                    PayWayInfo.wx_trade = r.OrderNo;
                    PayWayInfo.wx_client_sn = r.ClientSN;
                    break;

                case Constants.PAY_SALECAST:
                    GlobalData.wxPayment.SalePayWay.PayAmt = total;
                    GlobalData.wxPayment.SalePayWay.RRAmt = total;
                    GlobalData.wxPayment.SalePayWay.wx_trade = r.OrderNo;
                    GlobalData.wxPayment.SalePayWay.wx_client_sn = r.ClientSN;

                    GlobalData.wxPayment.SalePayWay.Voucher = TxtAliPayNo.Text;
                    GlobalData.wxPayment.PayOK(payWay);
                    break;

                default:
                    if (GetPayNoType == 1)
                    {
                        payWay.Voucher = TxtAliPayNo.Text;
                        payWay.wx_trade = r.OrderNo;
                        payWay.wx_client_sn = r.ClientSN;
                        Pay(payWay, (decimal)total, null);
                    }
                    else
                    {
                        GlobalData.payment.SalePayWay.PayAmt = total;
                        GlobalData.payment.SalePayWay.RRAmt = total;
                        GlobalData.payment.SalePayWay.wx_trade = r.OrderNo;
                        GlobalData.payment.SalePayWay.wx_client_sn = r.ClientSN;

                        GlobalData.payment.SalePayWay.Voucher = TxtAliPayNo.Text;
                        GlobalData.payment.PayOK(payWay);
                    }
                    break;
            }

            // Stopping the timer keeps a pending sqbCounterPay tick from starting a second charge
            // after the payment is recorded.
            if (counter != null)
            {
                counter.Stop();
            }
            Close();
        }

        /// <summary>
        /// Re-checks the pending order, either from the query button or from Confirm with the same
        /// code. It needs pendingClientSN and counts pending replies in queryCount.
        /// </summary>
        private void QueryPay(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(pendingClientSN))
            {
                // The id is blank here, so the message shows an empty operation code.
                CMessageBox.Show("操作码是 " + pendingClientSN + " ，无法进行查询");
                return;
            }
            string tips = string.Empty;
            LogTextHelper.NotesToFile("再付查询过程 " + pendingClientSN + " 开始");
            // After three pending results the cashier chooses. Cancel stops, No falls through to
            // one more query, and Yes records the payment without a platform confirmation.
            if (queryCount >= 3)
            {
                CMessageBoxResult result = CMessageBox.Show("多次查询仍没有付款成功，如果您确认支付已经成功 请点击[是] 按钮继续。否则点击[否]按钮则继续查询，或点击[取消]按钮放弃付款", CMessageBoxButton.YesNoCancel);
                if (result == CMessageBoxResult.Cancel)
                {
                    return;
                }
                else if (result == CMessageBoxResult.Yes)
                {
                    LogTextHelper.NotesToFile("客户端主动选择 付款查询 " + pendingClientSN + " 结束,付款成功");
                    // The forced success builds a result with the Alipay pay way and no platform
                    // order number, and records it through the matching Pay overload.
                    switch (BaseService.PaymentPlatform)
                    {
                        case EnumPaymentPlatform.LeShua:
                            LeshuaService.LeshuaPaymentResult sucResult = new LeshuaService.LeshuaPaymentResult();
                            sucResult.third_order_id = sucResult.ClientSNCheck;
                            sucResult.payway = LeshuaService.Alipay;
                            Pay(sucResult);
                            this.Close();
                            break;

                        case EnumPaymentPlatform.NorvaNo:
                            NorvaNoService.NorvaNoResult norvaNoResult = new NorvaNoService.NorvaNoResult();
                            norvaNoResult.third_order_id = norvaNoResult.ClientSNCheck;
                            norvaNoResult.payway = NorvaNoService.Alipay;
                            Pay(norvaNoResult);
                            this.Close();
                            break;

                        case EnumPaymentPlatform.ShouQianBa:
                            PaymentService.PaymentResult sucResultSqb = new PaymentService.PaymentResult();
                            sucResultSqb.ClientSN = pendingClientSN;
                            sucResultSqb.PayWay = Constants.QJ_PAYWAY_ZFB;
                            Pay(sucResultSqb);
                            break;
                    }

                    return;
                }
            }
            // Example: with queryCount 0 the tip reads as the 1st query, and with 2 as the 3rd.
            Tips = "第" + (queryCount + 1).ToString() + "次查询中，请稍后";
            switch (BaseService.PaymentPlatform)
            {
                case EnumPaymentPlatform.LeShua:
                    LeshuaService.LeshuaPaymentResult result = LeshuaService.PayQuery(pendingClientSN);
                    if (result.Success)
                    {
                        // Only status 0 increments queryCount. Status 8 reports failure, status 2
                        // records the payment, and other statuses leave the count and the state
                        // unchanged.
                        if (result.status == 0)
                        {
                            tips = "付款查询，处理中，请稍后重试";
                            Tips = tips;
                            CMessageBox.Show(tips);
                            queryCount++;
                        }
                        else if (result.status == 8)
                        {
                            Tips = result.Message;
                            PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayFail);
                            CMessageBox.Show("确保客户支付成功，否则联系客服。" + result.Message);
                        }
                        else if (result.status == 2)
                        {
                            Pay(result);
                            this.Close();
                        }
                    }
                    else
                    {
                        Tips = result.Message;
                        CMessageBox.Show("查询出现错误 " + result.Message);
                    }
                    break;

                case EnumPaymentPlatform.NorvaNo:
                    NorvaNoService.NorvaNoResult norvaNoResult = NorvaNoService.PayQuery(pendingClientSN);
                    if (norvaNoResult.Success)
                    {
                        if (norvaNoResult.status == 0)
                        {
                            tips = "付款查询，处理中，请稍后重试";
                            Tips = tips;
                            CMessageBox.Show(tips);
                            queryCount++;
                        }
                        else if (norvaNoResult.status == 8)
                        {
                            Tips = norvaNoResult.Message;
                            PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayFail);
                            CMessageBox.Show("确保客户支付成功，否则联系客服。" + norvaNoResult.Message);
                        }
                        else if (norvaNoResult.status == 2)
                        {
                            Pay(norvaNoResult);
                            this.Close();
                        }
                    }
                    else
                    {
                        Tips = norvaNoResult.Message;
                        CMessageBox.Show("查询出现错误 " + norvaNoResult.Message);
                    }
                    break;

                case EnumPaymentPlatform.ShouQianBa:
                    PaymentService.PaymentResult paymentResult = PaymentService.ShowQianBav2_query("", pendingClientSN, true);
                    if (paymentResult.Success)
                    {
                        // "2" records the payment, and Pay closes the window. "3" reports failure.
                        // "1" and any other status count as pending.
                        if (paymentResult.OrderStatus == "2")
                        {
                            Pay(paymentResult);
                        }
                        else if (paymentResult.OrderStatus == "3")
                        {
                            Tips = paymentResult.Message;
                            PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayFail);
                            CMessageBox.Show("确保客户支付成功，否则联系客服。" + paymentResult.Message);
                        }
                        else if (paymentResult.OrderStatus == "1")
                        {
                            Tips = "查询状态正常，请稍后重试";
                            queryCount++;
                        }
                        else
                        {
                            Tips = "状态未知";
                            queryCount++;
                        }
                    }
                    else
                    {
                        Tips = paymentResult.Message;
                        CMessageBox.Show(paymentResult.Message);
                    }
                    break;
            }
        }

        #endregion leshua

        #region NorvaNo

        /// <summary>
        /// Submits a barcode charge to NorvaNoService, handling an immediate success, the wait
        /// dialog with polling, and failure in the same way as LeshuaPay.
        /// </summary>
        private void NorvaNoPay(string billNo, decimal amount)
        {
            string authCode = TxtAliPayNo.Text.Trim();
            string payway = NorvaNoService.CheckPayWay(authCode);
            payWayCode = payway;

            NorvaNoService.NorvaNoResult ret = NorvaNoService.PayBarcode(billNo, Convert.ToInt32(amount * 100m).ToString(), authCode, payway);

            if (ret.Success)
            {
                // Stored before waiting, because NorvaNo_DoWork polls this id.
                third_order_id = ret.third_order_id;
                if (ret.status == 2)
                {
                    Pay(ret);
                    Close();
                }
                else
                {
                    Tips = "正在等待支付，请输入密码或等待付款确认";
                    paying = true;
                    // ShowDialog blocks until NorvaNo_DoWork ends; the sale is recorded only for a
                    // true dialog result with a result object.
                    LoadingWait wait = new LoadingWait("请稍后，正在等待客户确认付款状态", false, true, 60, false);
                    wait.BWAsyn.DoWork += NorvaNo_DoWork;
                    wait.RunBWAsyn();
                    bool? waitResult = wait.ShowDialog();
                    if (waitResult == true)
                    {
                        if (wait.GetResultObject() != null)
                        {
                            Pay((NorvaNoService.NorvaNoResult)wait.GetResultObject());
                            Close();
                        }
                    }

                    // Set after any wait, successful or not, so the order can still be queried
                    // later.
                    BtnPayQuery.Visibility = Visibility.Visible;
                    pendingClientSN = ret.ClientSNCheck;
                }
            }
            else
            {
                Tips = ret.Message;
                if (ret.IsWebException)
                {
                    //出现未知错误
                    BtnPayQuery.Visibility = Visibility.Visible;
                    pendingClientSN = ret.ClientSNCheck;
                    third_order_id = ret.ClientSNCheck;
                    CMessageBox.Show("付款可能出现错误，请使用查询功能进入查询");
                }
                paying = false;
                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayFail);
            }
        }

        /// <summary>
        /// Records a confirmed NorvaNo payment using the same routing as the LeShua overload. It
        /// does not close the window, so its callers close it.
        /// </summary>
        private void Pay(NorvaNoService.NorvaNoResult ret)
        {
            PayOKFlag = true;
            paywayInfo payWay;
            // Any payway other than NorvaNoService.Alipay is booked as PAY_WECHAT.
            switch (ret.payway)
            {
                case NorvaNoService.Alipay:
                    payWay = DbService.GetPayWay(Constants.PAY_ALIPAY);
                    PlayVoice.PlaySoundWithMoney(4, total, ""); //4:支付宝 3:微信
                    break;

                default:
                    payWay = DbService.GetPayWay(Constants.PAY_WECHAT);
                    PlayVoice.PlaySoundWithMoney(3, total, "");
                    break;
            }
            switch (PayFrom)
            {
                case Constants.PAY_CONTRACTCHARGE:
                    payWay.ShortKey = ret.leshua_order_id;
                    GlobalData.chongzhiPage.Pay(payWay);
                    break;

                case Constants.PAY_BILLRECHARGE:
                    payWay.ShortKey = ret.leshua_order_id;
                    GlobalData.ShopWXPage.Pay(payWay);
                    break;

                case Constants.PAY_MEMBERRECHARGE:
                    payWay.ShortKey = ret.leshua_order_id;
                    this.PayWayInfo = payWay;
                    PayWayInfo.wx_trade = ret.leshua_order_id;
                    PayWayInfo.wx_client_sn = ret.third_order_id;
                    break;

                case Constants.PAY_SALECAST:
                    GlobalData.wxPayment.SalePayWay.PayAmt = total;
                    GlobalData.wxPayment.SalePayWay.RRAmt = total;
                    GlobalData.wxPayment.SalePayWay.wx_trade = ret.leshua_order_id;
                    GlobalData.wxPayment.SalePayWay.wx_client_sn = ret.third_order_id;

                    GlobalData.wxPayment.SalePayWay.Voucher = TxtAliPayNo.Text;
                    GlobalData.wxPayment.PayOK(payWay);
                    break;

                default:
                    if (GetPayNoType == 1)
                    {
                        payWay.Voucher = TxtAliPayNo.Text;
                        payWay.wx_trade = ret.leshua_order_id;
                        payWay.wx_client_sn = ret.third_order_id;
                        Pay(payWay, (decimal)total, null);
                    }
                    else
                    {
                        GlobalData.payment.SalePayWay.PayAmt = total;
                        GlobalData.payment.SalePayWay.RRAmt = total;
                        GlobalData.payment.SalePayWay.wx_trade = ret.leshua_order_id;
                        GlobalData.payment.SalePayWay.wx_client_sn = ret.third_order_id;

                        GlobalData.payment.SalePayWay.Voucher = TxtAliPayNo.Text;
                        GlobalData.payment.PayOK(payWay);
                    }
                    break;
            }
        }

        /// <summary>
        /// Polls third_order_id through NorvaNoService up to 30 times two seconds apart, with the
        /// same status handling and exit conditions as Leshua_DoWork.
        /// </summary>
        private void NorvaNo_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            int i;
            for (i = 1; i <= 30; i++)
            {
                if ((worker.CancellationPending == true))
                {
                    e.Cancel = true;
                    Tips = "付款取消，请核实款项";
                    break;
                }
                else
                {
                    NorvaNoService.NorvaNoResult queryResult = NorvaNoService.PayQuery(third_order_id);
                    if (queryResult.Success)
                    {
                        // Status 0 and unlisted statuses keep polling; 8 ends as a failure and 2
                        // returns the result.
                        if (queryResult.status != 0)
                        {
                            if (queryResult.status == 8)//付款失败
                            {
                                e.Cancel = true;
                                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayFail);
                                CMessageBox.Show("确保客户支付成功，否则联系客服。" + queryResult.Message);
                                Tips = queryResult.Message;
                                break;
                            }
                            else if (queryResult.status == 2)//付款成功
                            {
                                e.Result = queryResult;
                                break;
                            }
                        }
                    }

                    System.Threading.Thread.Sleep(2000);//睡眠
                }
            }
            // Reached with i at 31 only when no break occurred, meaning no final status within the
            // polling budget.
            if (i > 30)
            {
                this.Tips = "网络可能出现问题，超时2分钟，请及时查询点单,并在小蜂后台上确认当前支付状态,否则请更换其他支付方式";
                e.Cancel = true;
            }
        }

        #endregion NorvaNo

        /// <summary>
        /// Charge for PAY_MEMBERRECHARGE with a member-operation bill number. On success it only
        /// closes the window, leaving PayWayInfo, wxOrderNo and wxClientSN set by AliPay_pay.
        /// </summary>
        private void gawzshopPay(object sender, RoutedEventArgs e)
        {
            bool paid = false;
            string billno = BaseService.GetMemberOperBillNo();
            paid = AliPay_pay(billno, total);
            if (paid)
            {
                Close();
            }
        }

        /// <summary>
        /// Charge for PAY_SALECAST against the sale's local bill number. A direct success is copied
        /// onto GlobalData.wxPayment and recorded with PayWayInfo.
        /// </summary>
        private void payFunc(object sender, RoutedEventArgs e)
        {
            // Zero or negative amounts are refused before any platform call.
            if (total <= 0)
            {
                Tips = Constants.PaymentHigherZero;
                return;
            }
            bool paid = AliPay_pay(GlobalData.main.SaleMaster.localbillno, total);
            if (paid)
            {
                //更新实收
                paywayInfo payway = PayWayInfo;
                GlobalData.wxPayment.SalePayWay.PayAmt = total;
                GlobalData.wxPayment.SalePayWay.RRAmt = total;
                GlobalData.wxPayment.SalePayWay.wx_trade = wxOrderNo;
                GlobalData.wxPayment.SalePayWay.wx_client_sn = wxClientSN;

                GlobalData.wxPayment.SalePayWay.Voucher = TxtAliPayNo.Text;
                GlobalData.wxPayment.PayOK(payway);
                Close();
            }
        }
    }
}
