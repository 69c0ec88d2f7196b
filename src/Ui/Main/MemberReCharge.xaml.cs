/*
 * Runs a member top-up window. It finds a member by a typed card number or the card reader, works
 * out a bonus amount for the entered top-up, and takes payment by cash, bank card, a QR-code
 * platform or another chosen method. It then records the recharge, prints receipts and saves the
 * print settings. memberInfo is the shared state: the lookup fills it in place, the bonus query
 * and validation read it, and Pay writes the pay id and bill number into it before handing it to
 * MemberService. Bonus amounts are computed off the UI thread through a delegate's BeginInvoke and
 * written back through the Dispatcher.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data.SQLite;
using System.Windows.Threading;
using System.Runtime.Remoting.Messaging;

using Lierda.WPFHelper;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Controls;
using ZalroDex.Common.CardReader;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// MemberReCharge.xaml 的交互逻辑
    /// </summary>
    public partial class MemberReCharge : NewWindow
    {
        private memberInfo _memberInfo;
        /// <summary>
        /// Started only in Window_Loaded, and only when card swiping is mandatory; it is stopped
        /// when the window closes.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer();

        /// <summary>
        /// Has the same signature as getmemberrechargevalue, so that method can run through
        /// BeginInvoke and EndInvoke on a thread-pool thread.
        /// </summary>
        private delegate decimal GetMemberRechargeEvent(int id, decimal payamt);

        /// <summary>
        /// Raises a change notification so bindings refresh when the whole object is replaced.
        /// GetMemberInfo fills the existing object in place and does not go through this setter.
        /// </summary>
        public memberInfo memberInfo
        {
            get { return _memberInfo; }
            set
            {
                _memberInfo = value;
                this.NotifyPropertyChanged("memberInfo");
            }
        }

        private string _printstring;
        public virtual string printstring
        {
            get { return this._printstring; }
            set
            {
                this._printstring = value;
                this.NotifyPropertyChanged("printstring");
            }
        }

        /// <summary>
        /// Starts true. Window_Loaded may turn it off from the stored setting, and Pay saves the
        /// current value back after each successful recharge.
        /// </summary>
        private bool _PrintFlag = true;
        public virtual bool PrintFlag
        {
            get { return this._PrintFlag; }
            set
            {
                this._PrintFlag = value;
                this.NotifyPropertyChanged("PrintFlag");
            }
        }

        /// <summary>
        /// Number of receipt copies. PrintAddMoneyInfo loops from 1 to this value, so 0 or a
        /// negative value prints nothing.
        /// </summary>
        private int _PrintCount = 1;
        //打印条数
        public virtual int PrintCount
        {
            get { return this._PrintCount; }
            set
            {
                this._PrintCount = value;
                this.NotifyPropertyChanged("PrintCount");
            }
        }

        public MemberReCharge()
        {
            memberInfo = new memberInfo();
            InitializeComponent();
        }

        /// <summary>
        /// The card number can only be written after InitializeComponent, because inputMember
        /// exists only from then on.
        /// </summary>
        public MemberReCharge(memberInfo info)
        {
            memberInfo = info;
            InitializeComponent();
            inputMember.Text = info.CardNo;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Bindings in the XAML resolve against this window's own properties.
            this.DataContext = this;//页面数据绑定

            // An ID above 0 means a member was passed in, so input starts at the amount; otherwise
            // it starts at the card number.
            if (memberInfo.ID > 0)
            {
                TxtAddMoney.Focus();
            }
            else
            {
                inputMember.Focus();
            }            

            //print flag
            if (BaseService.GetMemberReChargePrintFlag(Define.SID) != "0")
            {
                // Any stored flag other than "0" turns printing off; with "0" the default of true
                // remains. The stored print count below goes through int.Parse, which throws on a
                // non-numeric value.
                PrintFlag = false;
            }
            //print count
            PrintCount = int.Parse(BaseService.GetMemberReChargePrintCount(Define.SID));

            //判断是否需要刷卡
            if (Define.SysParainfo.VipMustCard == "1")
            {
                // When swiping is mandatory, the box is wiped every 0.3 s, so typed text does not
                // last past one tick. btnSearchMember_Click still reads the card reader itself.
                // The Closed handler stops and unhooks the timer so it does not keep ticking after
                // the window closes.
                timer.Tick += new EventHandler(timer_Tick);
                timer.Interval = TimeSpan.FromSeconds(0.3);
                timer.Start();
                this.Closed += (s2, e2) => { timer.Stop(); timer.Tick -= timer_Tick; };
            }

            // Sets the amount and bonus controls for whatever member is present before any input.
            SetTxtEnalbeStatus();
        }

        void timer_Tick(object sender, EventArgs e)
        {
            // Exceptions from Clear are swallowed so one failed tick does not break later ticks.
            try
            {
                inputMember.Clear();
            }
            catch { }
        }

        private void TxtAddMoney_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void TxtAddMoney_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// 生成赠送金额
        /// </summary>
        private void ShowMemberRecharge()
        {
            // A failed parse leaves 0, so the bonus query still runs with an amount of 0.
            decimal addmoney;
            decimal.TryParse(TxtAddMoney.Text.Trim(), out addmoney);
            if (memberInfo != null)
            {
                //delegate
                GetMemberRechargeEvent mydelegate = new GetMemberRechargeEvent(getmemberrechargevalue);
                // The query runs on a thread-pool thread with doRecharge as the callback. The
                // state is null because the callback recovers the delegate from the AsyncResult.
                mydelegate.BeginInvoke(memberInfo.ID, addmoney, new AsyncCallback(doRecharge), null);
            }
        }

        /// <summary>
        /// 计算赠送金额
        /// </summary>
        /// <param name="id"></param>
        /// <param name="addmoney"></param>
        private decimal getmemberrechargevalue(int id, decimal addmoney)
        {
            // Always queries with the current memberInfo.ID and addmoney, whatever value arrives
            // in id.
            return MemberService.QueryRecharge(memberInfo.ID, addmoney);
        }

        /// <summary>
        /// Runs on the pool thread, not the UI thread, so it must not touch controls directly.
        /// </summary>
        private void doRecharge(IAsyncResult result)
        {
            if (result == null)
            {
                return;
            }

            //获取异步调用的结果
            AsyncResult myResult = (AsyncResult)result;

            // 这就是我们以前定义的那个“老”的带同样参数的委托的痕迹
            GetMemberRechargeEvent MyDelegate = (GetMemberRechargeEvent)myResult.AsyncDelegate;

            decimal sendmoney;
            try
            {
                // EndInvoke returns the computed bonus, or rethrows an exception raised by the
                // query. An exception is logged and the fields are left as they were.
                sendmoney = MyDelegate.EndInvoke(result);
            }
            catch (Exception ex)
            {
                NotesHelper.NotesToFile(ex.Message);
                return;
            }
            // Only a non-negative result is shown; a negative result leaves the bonus field
            // untouched.
            if (sendmoney >= 0)
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Controls belong to the UI thread, so the update is marshalled through the
                    // Dispatcher. The bonus box and button are locked so the computed value cannot
                    // be edited, while the amount stays editable.
                    this.TxtSendMoney.Text = sendmoney.ToString();
                    this.TxtSendMoney.IsEnabled = false;
                    this.btnSendMoney.IsEnabled = false;
                    this.TxtAddMoney.IsEnabled = true;
                }), new object[0]);
        }

        #region 第三方支付-近场

        //现金支付
        public void ShortCutCash()
        {
            // Needs a loaded member; the amount checks and validation happen later in Pay.
            if (string.IsNullOrWhiteSpace(memberInfo.CardNo))
            {
                CMessageBox.Show(Constants.SelectMemberFirst);
                return;
            }

            // Looks up the cash payment method by its code, and Pay does the rest.
            paywayInfo pay = DbService.GetPayWay(Constants.PAY_CASH);
            Pay(pay);
        }

        public void ShortCutBankCard()
        {
            if (string.IsNullOrWhiteSpace(memberInfo.CardNo))
            {
                CMessageBox.Show(Constants.SelectMemberFirst);
                return;
            }

            // Same flow as cash, with the bank-card method.
            paywayInfo pay = DbService.GetPayWay(Constants.PAY_BANK);
            Pay(pay);
        }

        public void ShortCutWeChatPay()
        {
            if (string.IsNullOrWhiteSpace(memberInfo.CardNo))
            {
                CMessageBox.Show(Constants.SelectMemberFirst);
                return;
            }

            // The QR route below requests a platform order before Pay records the recharge.
            paywayInfo pay = DbService.GetPayWay(Constants.PAY_WECHAT);

            if (memberInfo == null)
            {
                return;
            }

            decimal addmoney;
            decimal.TryParse(TxtAddMoney.Text.Trim(), out addmoney);
            // A QR payment needs a positive amount, whereas Pay alone accepts 0 after a Yes
            // confirmation.
            if (addmoney <= 0)
            {
                CMessageBox.Show(Constants.PaymentHigherZero);
                return;
            }

            //判断是否可以
            if (AddMoneyValid() < 0)
            {
                // Validation runs here, before any QR code is requested, which is why Pay skips it
                // for this payment code.
                return;
            }

            // When either terminal value is blank and the check flag is "1", the payment stops.
            // When either is blank and the flag is not "1", control falls through to Pay with the
            // method's ShortKey as loaded.
            string termsn = BaseService.GetWoSaiTerminalSN(Define.SID);
            string termkey = BaseService.GetWoSaiTerminalKey(Define.SID);
            if (string.IsNullOrWhiteSpace(termsn) || string.IsNullOrWhiteSpace(termkey))
            {
                //判断是否检查微信
                if (BaseService.GetWechatTerminalFlag(Define.SID) == "1")
                {
                    CMessageBox.Show(Constants.PaymentNoSetFlagWaning);
                    return;
                }
            }
            else
            {
                // With a terminal configured, the payment requires the main window to be online.
                if (!Define.main.IsOnLine)
                {
                    CMessageBox.Show(Constants.OfflineExecutionWaning);
                    return;
                }

                // A WxPayWay of "0" requests a QR order from whichever platform
                // BaseService.PaymentPlatform names.
                if (Define.SysParainfo.WxPayWay == "0") //青蛙盒子
                {
                    // This bill number is sent to the platform as the order number for the
                    // request.
                    string billno = BaseService.GetMemberOperBillNo();

                    switch (BaseService.PaymentPlatform)
                    {
                        case EnumPaymentPlatform.ShouQianBa:
                            PaymentService.PaymentResult rlt;
                            // The amount goes in as an integer string of hundredths.
                            // Convert.ToInt32 on a decimal rounds half to even, e.g. 12.34 gives
                            // "1234" and 0.125 gives 12.5, which becomes "12".
                            rlt = PaymentService.ShowQianBav2_precreate(billno, Convert.ToInt32(addmoney * 100).ToString(), "", "会员充值");
                            if (!rlt.Success)
                            {
                                CMessageBox.Show("请求二维码失败:" + rlt.Message);
                                return;
                            }
                            // The platform's order number goes into ShortKey, which Pay copies
                            // into memberInfo.BillNo.
                            pay.ShortKey = rlt.OrderNo;
                            break;
                        case EnumPaymentPlatform.LeShua:
                            LeshuaService.LeshuaPaymentResult rlt_leshua;
                            rlt_leshua = LeshuaService.PayQrcode(billno, Convert.ToInt32(addmoney * 100).ToString(), LeshuaService.WeiChat);
                            if (!rlt_leshua.Success)
                            {
                                CMessageBox.Show("请求二维码失败:" + rlt_leshua.Message);
                                return;
                            }
                            pay.ShortKey = rlt_leshua.leshua_order_id;
                            break;
                        case EnumPaymentPlatform.NorvaNo:
                            NorvaNoService.NorvaNoResult byrlt;
                            byrlt = NorvaNoService.PayQrcode(billno, Convert.ToInt32(addmoney * 100).ToString(), NorvaNoService.WeiChat);
                            if (!byrlt.Success)
                            {
                                CMessageBox.Show("请求二维码失败:" + byrlt.Message);
                                return;
                            }
                            pay.ShortKey = byrlt.leshua_order_id;
                            break;
                        // An unrecognised platform stops the payment without calling Pay.
                        default:
                            CMessageBox.Show(Constants.PaymentPlatformWarning);
                            return;
                    }
                }
                else //微赛
                {
                    // Any other WxPayWay hands the payment to a separate dialog and returns, so
                    // Pay is not called from here.
                    Define.weChat = new WeChat("会员充值", addmoney);
                    Define.weChat.ShowDialog();
                    return;
                }
            }

            //开启钱箱
            Pay(pay);
        }

        /// <summary>
        /// Same flow as ShortCutWeChatPay, differing only in the payment code, the platform type
        /// constants and the dialog used for the non-"0" WxPayWay case.
        /// </summary>
        public void ShortCutAliPay()
        {
            if (string.IsNullOrWhiteSpace(memberInfo.CardNo))
            {
                CMessageBox.Show(Constants.SelectMemberFirst);
                return;
            }

            paywayInfo pay = DbService.GetPayWay(Constants.PAY_ALIPAY);

            if (memberInfo == null)
            {
                return;
            }

            decimal addmoney;
            decimal.TryParse(TxtAddMoney.Text.Trim(), out addmoney);
            if (addmoney <= 0)
            {
                CMessageBox.Show(Constants.PaymentHigherZero);
                return;
            }

            //判断是否可以
            if (AddMoneyValid() < 0)
            {
                return;
            }

            string termsn = BaseService.GetWoSaiTerminalSN(Define.SID);
            string termkey = BaseService.GetWoSaiTerminalKey(Define.SID);
            if (string.IsNullOrWhiteSpace(termsn) || string.IsNullOrWhiteSpace(termkey))
            {
                //判断是否检查微信
                if (BaseService.GetWechatTerminalFlag(Define.SID) == "1")
                {
                    CMessageBox.Show(Constants.PaymentNoSetFlagWaning);
                    return;
                }
            }
            else
            {
                if (!Define.main.IsOnLine)
                {
                    CMessageBox.Show(Constants.OfflineExecutionWaning);
                    return;
                }

                if (Define.SysParainfo.WxPayWay == "0") //青蛙盒子
                {
                    string billno = BaseService.GetMemberOperBillNo();
                    switch (BaseService.PaymentPlatform)
                    {
                        case EnumPaymentPlatform.ShouQianBa:
                            PaymentService.PaymentResult rlt;
                            rlt = PaymentService.ShowQianBav2_precreate(billno, Convert.ToInt32(addmoney * 100).ToString(), "", "会员充值");
                            if (!rlt.Success)
                            {
                                CMessageBox.Show("请求二维码失败" + rlt.Message);
                                return;
                            }
                            pay.ShortKey = rlt.OrderNo;
                            break;
                        case EnumPaymentPlatform.LeShua:
                            LeshuaService.LeshuaPaymentResult rlt_leshua;
                            rlt_leshua = LeshuaService.PayQrcode(billno, Convert.ToInt32(addmoney * 100).ToString(), LeshuaService.Alipay);
                            if (!rlt_leshua.Success)
                            {
                                CMessageBox.Show("请求二维码失败:" + rlt_leshua.Message);
                                return;
                            }
                            pay.ShortKey = rlt_leshua.leshua_order_id;
                            break;
                        case EnumPaymentPlatform.NorvaNo:
                            NorvaNoService.NorvaNoResult byrlt;
                            byrlt = NorvaNoService.PayQrcode(billno, Convert.ToInt32(addmoney * 100).ToString(), NorvaNoService.Alipay);
                            if (!byrlt.Success)
                            {
                                CMessageBox.Show("请求二维码失败:" + byrlt.Message);
                                return;
                            }
                            pay.ShortKey = byrlt.leshua_order_id;
                            break;
                        default:
                            CMessageBox.Show(Constants.PaymentPlatformWarning);
                            return;
                    }
                }
                else //微赛
                {
                    // As with the WeChat path, the separate dialog takes over and Pay is not
                    // called from here.
                    Define.alipay = new Alipay("会员充值", addmoney);
                    Define.alipay.ShowDialog();
                    return;
                }
            }

            //开启钱箱
            Pay(pay);
        }

        //其它支付方式
        public void ShortCutOtherPayWay()
        {
            // Runs validation, then lets the user pick a method in a dialog.
            if (string.IsNullOrWhiteSpace(memberInfo.CardNo))
            {
                CMessageBox.Show(Constants.SelectMemberFirst);
                return;
            }

            //判断是否可以
            if (AddMoneyValid() < 0)
            {
                return;
            }

            // The dialog is configured through MethodFor and IsJFDh before it is shown. Its
            // paymethod is read after it closes, and null means no method was chosen.
            Define.OtherPayWay = new OtherPayWay("");
            Define.OtherPayWay.MethodFor = "1";
            Define.OtherPayWay.IsJFDh = false;
            Define.OtherPayWay.ShowDialog();
            paymethod = Define.OtherPayWay.paymethod;
            if (paymethod != null)
            {
                Pay(paymethod);
            }
        }

        /// <summary>
        /// Holds the method last returned by the other-payway dialog.
        /// </summary>
        public paywayInfo paymethod;
        #endregion

        /// <summary>
        /// 取消
        /// </summary>
        public void ShortCutCancel()
        {
            // Closes without setting DialogResult.
            this.Close();
        }

        /// <summary>
        /// 查看是否可以充值-检查密码与时间
        /// </summary>
        /// <returns></returns>
        private int AddMoneyValid()
        {
            // Returns -1 on any failure (after a message or a cancelled dialog) and 1 when every
            // check passes; callers only test for a value below 0.
            if (memberInfo == null)
            {
                CMessageBox.Show(Constants.MemberInfoNullTips);
                return -1;
            }

            //判断会员是否过期
            if (Define.SysParainfo.MemberValidFunc == "1")
            {
                // Expiry is checked only when the feature flag is "1", the member's validflag is 1
                // and a date is set. The date is compared with BaseService.GetNow.
                if (memberInfo.validflag == 1 && memberInfo.validdate != null && memberInfo.validdate != default(DateTime))
                {
                    if (BaseService.GetNow() > memberInfo.validdate)
                    {
                        CMessageBox.Show(Constants.MemberValidWarning);
                        return -1;
                    }
                }
            }

            //如果充值金额小于0，必须验证密码
            decimal addmoney, sendmoney;
            decimal.TryParse(TxtAddMoney.Text.Trim(), out addmoney);
            decimal.TryParse(TxtSendMoney.Text.Trim(), out sendmoney);

            // A negative amount needs the member's password, but only if one is stored. If
            // ShowDialog returns false, validation fails.
            if (addmoney < 0)
            {
                if (!string.IsNullOrWhiteSpace(memberInfo.Password))
                {
                    Define.checkPassword = new MemberPWDCheck(memberInfo.Password);
                    if (Define.checkPassword.ShowDialog() == false)
                    {
                        return -1;
                    }
                }
            }

            // The amount is checked before the bonus, and only the first failing limit is
            // reported.
            if (addmoney > Constants.MaxPriceNumber)
            {
                CMessageBox.Show("输入的充值金额大于允许的最大金额" + Constants.MaxPriceNumber.ToString());
                return -1;
            }
            else if (sendmoney > Constants.MaxPriceNumber)
            {
                CMessageBox.Show("输入的赠送金额大于允许的最大金额" + Constants.MaxPriceNumber.ToString());
                return -1;
            }
            else
            {
                return 1;
            }
        }

        public void Pay(paywayInfo payway)
        {
            // Log markers trace how far a payment attempt got.
            NotesHelper.NotesToFile("click one");
            //金额
            decimal addmoney;
            decimal.TryParse(TxtAddMoney.Text.Trim(), out addmoney);
            decimal sendmoney;
            decimal.TryParse(TxtSendMoney.Text.Trim(), out sendmoney);

            // A zero amount goes ahead only after the user answers Yes.
            if (addmoney == 0)
            {
                if (CMessageBox.Show("充值金额为0，是否继续？", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                {
                    return;
                }
            }

            //生成赠送金额//有充值记录  按上次充值计算赠送金额  无充值记录  按设置计算赠送金额
            if (memberInfo != null)
            {
                // When the member's type has recharge rules, the bonus is recomputed synchronously
                // here and overrides the text box; otherwise the typed bonus is used.
                if (DbService.GetMemberRechargeCountByType(memberInfo.TypeID) > 0)
                {
                    sendmoney = getmemberrechargevalue(memberInfo.TypeID, addmoney);
                }
            }

            //近场支付不用输入密码-跳过
            if (payway.Code == Constants.PAY_ALIPAY || payway.Code == Constants.PAY_WECHAT)
            {

            }
            else
            {
                //判断是否可以
                if (AddMoneyValid() < 0)
                {
                    // Codes other than the two QR methods are validated here. The QR shortcuts
                    // already ran AddMoneyValid before requesting their order.
                    NotesHelper.NotesToFile("click two");
                    return;
                }
            }

            //记录paywayid和billno信息
            memberInfo.PayID = payway.ID;
            // For QR payments this is the platform order number; otherwise it is whatever ShortKey
            // the loaded or chosen method already carries.
            memberInfo.BillNo = payway.ShortKey;

            //充值到数据库
            /*
             * 充值依据有二种
             *  1.手机刷卡-执行后台逻辑
             *  2.查到会员-执行后台逻辑
             *  
            */
            decimal addamt = addmoney;
            // A result above 0 counts as success.
            int result = MemberService.MemberReCharge(memberInfo, addamt, sendmoney);
            if (result > 0)
            {
                // The member is reloaded in place so the balance printed below is the balance
                // after the recharge; it must come before PrintAddMoneyInfo.
                MemberService.GetMemberInfo(memberInfo.CardNo, memberInfo.rfid, memberInfo);

                //打印
                PrintAddMoneyInfo(addmoney, sendmoney, payway.ID);

                //保存打印设置
                string printvalue = Constants.PrintFlagClose;
                // The print choice and count are saved under this SID after each success, for
                // Window_Loaded to restore next time.
                if (PrintFlag)
                {
                    printvalue = Constants.PrintFlagOpen;
                }
                Sysparms sysp = new Sysparms(Define.SID, Constants.MEMBER_RECHARGE_PRINT, printvalue);
                DbService.InsertSysParams(sysp);
                sysp = new Sysparms(Define.SID, Constants.MEMBER_RECHARGE_PRINTCOUNT, PrintCount.ToString());
                DbService.InsertSysParams(sysp);

                //开钱箱
                if (payway != null && payway.OpenFlag == 1)
                {
                    // The drawer opens only when the method's OpenFlag is 1.
                    NotesHelper.NotesToFile("click three");
                    LptControl.PushDrawer();
                }

                CMessageBox.Show("充值成功!");
                // DialogResult true tells the caller of ShowDialog that the recharge succeeded.
                DialogResult = true;
                this.Close();
            }
            else
            {
                // The member and amounts stay loaded so the user can retry.
                CMessageBox.Show("充值失败，请重试!");
            }
        }

        /// <summary>
        /// 打印充值信息
        /// </summary>
        /// <param name="addMoney"></param>
        public void PrintAddMoneyInfo(decimal addMoney, decimal sendMoney, int payid)
        {
            // With printing off, no receipt is built.
            if (!PrintFlag)
            {
                return;
            }

            // Rebuilt from empty on each call; every append goes through the property and raises a
            // notification.
            printstring = string.Empty;

            string typename = "";

            ObservableCollection<memberTypeInfo> memberTypes = new ObservableCollection<memberTypeInfo>();
            // The type name comes from the full type list; a missing type prints blank.
            DbService.GetMemberTypeList("", memberTypes);
            memberTypeInfo type = memberTypes.FirstOrDefault(a => a.ID == memberInfo.TypeID);
            if (type != null)
            {
                typename = type.Name;
            }

            //支付方式
            var pay = DbService.GetPayWay(payid);
            // An unknown pay id falls back to an empty paywayInfo, so the line prints a blank
            // name.
            if (pay == null)
            {
                pay = new paywayInfo();
            }

            printstring += "\r\n";
            // Separator width comes from ReceiptLength via int.Parse; SubStringByCharRight is
            // called on an empty string with "-".
            printstring += string.Format("{0}\r\n", string.Empty.SubStringByCharRight(int.Parse(Define.SysParainfo.ReceiptLength), "-"));
            printstring += string.Format("{0}\r\n", "会员卡号：" + memberInfo.CardNo);
            printstring += string.Format("{0}\r\n", "会员姓名：" + memberInfo.CardName);
            printstring += string.Format("{0}\r\n", "会员类型：" + typename);
            printstring += string.Format("{0}\r\n", "充值金额：" + addMoney.ToString("0.00"));
            printstring += string.Format("{0}\r\n", "赠送金额：" + sendMoney.ToString("0.00"));
            printstring += string.Format("{0}\r\n", "会员余额：" + memberInfo.NowMoney.ToString("0.00"));
            printstring += string.Format("{0}\r\n", "支付方式：" + pay.Name);
            // The receipt time comes from DateTime.Now, while the expiry check uses
            // BaseService.GetNow.
            printstring += string.Format("{0}\r\n", "充值时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
            printstring += string.Format("{0}\r\n", "操 作 员：" + BaseService.GetLoginUserCode());
            printstring += string.Format("{0}\r\n", string.Empty.SubStringByCharRight(int.Parse(Define.SysParainfo.ReceiptLength), "="));

            // Prints PrintCount copies, and each copy after the first starts with an extra line
            // break. For example, 3 gives three print calls, the second and third beginning with
            // "\r\n".
            for (int i = 1; i <= PrintCount; i++)
            {
                string price = "";
                if (i == 1)
                {
                    price = printstring;
                }
                else
                {
                    price = "\r\n" + printstring;
                }
                LptControl.PrintVipAddInfo(new StringBuilder(price), 0);
            }
        }

        /// <summary>
        /// Reads the card reader on every search, even when a number is typed, and passes both
        /// values to GetMemberInfo.
        /// </summary>
        private void btnSearchMember_Click(object sender, RoutedEventArgs e)
        {
            //判断是否需要输入卡号
            string inputcardno = inputMember.Text.Trim();
            string inputrfid = "";
            inputrfid = ICCardReader.ReadCardNo();
            // With no typed number and no card, nothing changes.
            if (string.IsNullOrWhiteSpace(inputcardno) && string.IsNullOrWhiteSpace(inputrfid))
            {
                return;
            }

            // GetMemberInfo fills memberInfo in place and returns false when no member is found.
            // On failure the card and bonus boxes are cleared, but memberInfo is not replaced
            // here.
            if (!MemberService.GetMemberInfo(inputcardno, inputrfid, memberInfo))
            {
                TxtAddMoney.Focus();
                inputMember.Text = "";
                TxtSendMoney.Text = "";
            }
            else if (memberInfo != null)
            {
                inputMember.Text = memberInfo.CardNo;
            }

            // Any status other than 1 is refused, and memberInfo is replaced by a blank member, so
            // the CardNo checks in the shortcuts block payment.
            if (memberInfo!=null && memberInfo.CardStatus != 1)
            {
                CMessageBox.Show(Constants.MemberNotWork);
                inputMember.Text = "";
                inputMember.Focus();
                memberInfo = new memberInfo();
                return;
            }

            // Enabled states are refreshed first, then a bonus query starts for the current
            // amount.
            SetTxtEnalbeStatus();
            ShowMemberRecharge();
        }

        /// <summary>
        /// 查询会员(F9)：按输入的卡号或读卡器上的卡
        /// </summary>
        public void ShortCutSearch()
        {
            // The click handler ignores its arguments, so null is passed.
            btnSearchMember_Click(null, null);
        }

        /// <summary>
        /// 会员卡(F5)：读卡器上的卡查会员
        /// </summary>
        public void ShortCutMemberCard()
        {
            // Clearing the box first leaves the card reader as the only source for the lookup.
            inputMember.Text = "";
            btnSearchMember_Click(null, null);
        }

        /// <summary>
        /// 确定赠送金额：按充值金额生成赠送金额（doRecharge 填入并锁定）
        /// </summary>
        private void btnSendMoney_Click(object sender, RoutedEventArgs e)
        {
            // doRecharge fills in and locks the bonus when the query returns.
            ShowMemberRecharge();
        }

        private void inputMember_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the card box runs the same search as the button.
            if (e.Key == Key.Return)
            {
                btnSearchMember_Click(null, null);
            }
        }

        /// <summary>
        /// 设置是否可用
        /// </summary>
        private void SetTxtEnalbeStatus()
        {
            // When the member's type has recharge rules, the bonus is computed and locked, while
            // the amount stays editable.
            if (memberInfo != null && DbService.GetMemberRechargeCountByType(memberInfo.TypeID) > 0)
            {
                TxtSendMoney.IsEnabled = false;
                btnSendMoney.IsEnabled = false;
                TxtAddMoney.IsEnabled = true;
            }
            else
            {
                // Without a card number, both boxes are cleared and disabled; clearing TxtAddMoney
                // raises TextChanged, which starts another bonus query.
                if (string.IsNullOrWhiteSpace(_memberInfo.CardNo))
                {
                    TxtAddMoney.Text = "";
                    TxtSendMoney.Text = "";
                    TxtAddMoney.IsEnabled = false;
                    TxtSendMoney.IsEnabled = false;
                }
                else
                {
                    TxtAddMoney.IsEnabled = true;
                    TxtSendMoney.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Every edit of the amount starts a new asynchronous bonus query.
        /// </summary>
        private void TxtAddMoney_TextChanged(object sender, TextChangedEventArgs e)
        {
            ShowMemberRecharge();
        }
    }
}
