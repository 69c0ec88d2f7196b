/*
 * Handles refunding and closing a member card in a dialog window whose bindings all point back at
 * the window itself. A member is loaded by card number into the shared memberInfo object. From it
 * the window derives the amount spent and the refundable balance, and it seeds the editable refund
 * amount defaultBackMoney with that balance. Each ShortCut method checks the member and the
 * amount, picks a payment way and passes it to BackCard. BackCard asks for confirmation, posts the
 * refund as a negative amount under a new bill number, prints receipt copies and closes. Print
 * settings are read once in Window_Loaded, before any refund runs.
 */
namespace ZalroDex.Ui.Main
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using ZalroDex.Controls;
    using ZalroDex.Entity;
    using ZalroDex.Service;

    /// <summary>
    /// MemberBackCard.xaml 的交互逻辑
    /// </summary>
    public partial class MemberBackCard : NewWindow
    {
        /// <summary>
        /// Backing field for the member being refunded. The setter replaces it, while
        /// queryMenmberInfo fills the existing object in place.
        /// </summary>
        private memberInfo _memberInfo;

        /// <summary>
        /// Receipt text, rebuilt from empty on each PrintAddMoneyInfo call.
        /// </summary>
        private string _printstring;

        /// <summary>
        /// The setter raises change notices for the member and for two derived names, so bindings
        /// re-read values computed from the new member.
        /// </summary>
        public memberInfo memberInfo
        {
            get
            {
                return this._memberInfo;
            }

            set
            {
                this._memberInfo = value;
                this.NotifyPropertyChanged("memberInfo");
                this.NotifyPropertyChanged("MemberBackCardMoney");
                this.NotifyPropertyChanged("AllSaleMoney");
            }
        }

        /// <summary>
        /// Payment way picked in the other-payment dialog; only ShortCutOtherPayWay assigns it.
        /// </summary>
        public paywayInfo paymethod;

        public MemberBackCard()
        {
            // Starts with an empty member object so the derived getters have an object to read
            // before any search.
            this.memberInfo = new memberInfo();
            this.InitializeComponent();
        }

        public MemberBackCard(memberInfo info)
        {
            this.memberInfo = info;
            this.InitializeComponent();
            // Shows the passed member's card number; no search runs here, so memberInfo stays the
            // passed object.
            this.inputMember.Text = info.CardNo;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Binding to the window itself lets the XAML reach these properties by name.
            this.DataContext = this;
            // The refund amount starts at the full refundable value; the user may lower it.
            this.defaultBackMoney = this.RealBackMoney;
            // A member with a positive ID is already loaded, so focus goes to the amount box;
            // otherwise to the card-number box.
            if (this.memberInfo.ID > 0)
            {
                this.TxtSendMoney.Focus();
            }
            else
            {
                this.inputMember.Focus();
            }

            // Printing is on by default and is switched off only when the shop setting is anything
            // other than "1".
            if (BaseService.GetMemberReChargePrintFlag(Config.SID) != "1")
            {
                this.PrintFlag = false;
            }

            // Sets how many receipt copies the loop in PrintAddMoneyInfo sends.
            this.PrintCount = int.Parse(BaseService.GetMemberReChargePrintCount(Config.SID));
        }

        #region 会员退卡属性

        private bool _printFlag = true;

        public virtual string printstring
        {
            get
            {
                return this._printstring;
            }

            set
            {
                this._printstring = value;
                this.NotifyPropertyChanged("printstring");
            }
        }

        public virtual bool PrintFlag
        {
            get
            {
                return this._printFlag;
            }

            set
            {
                this._printFlag = value;
                this.NotifyPropertyChanged("PrintFlag");
            }
        }

        /// <summary>
        /// One copy unless the shop setting says otherwise.
        /// </summary>
        private int _printCount = 1;

        public virtual int PrintCount
        {
            get
            {
                return this._printCount;
            }

            set
            {
                this._printCount = value;
                this.NotifyPropertyChanged("PrintCount");
            }
        }

        /// <summary>
        /// Cache for AllSaleMoney; the getter overwrites it on every read, so a value set through
        /// the setter lasts only until the next read.
        /// </summary>
        private decimal _allMoney = 0;

        /// <summary>
        /// 累计消费金额
        /// </summary>
        public virtual decimal AllSaleMoney
        {
            get
            {
                // Total spending is all money ever added minus the money still held. Each read
                // stores it in _allMoney.
                this._allMoney = this._memberInfo.AllAddMoney - this._memberInfo.AllMoney;
                return this._allMoney;
            }

            set
            {
                this._allMoney = value;
                this.NotifyPropertyChanged("AllSaleMoney");
            }
        }

        /// <summary>
        /// Cache for RealBackMoney, recomputed and overwritten on each get, like _allMoney.
        /// </summary>
        private decimal _realBackMoney = 0;

        /// <summary>
        /// 实际退款余额
        /// </summary>
        public virtual decimal RealBackMoney
        {
            get
            {
                // Reads AllSaleMoney, so the spent total follows the current member. Example:
                // AllAddMoney 500, AllMoney 300 gives spent 200; NowMoney 300 gives 100 refundable,
                // and NowMoney 150 gives 0 because the result is clamped at zero.
                this._realBackMoney = this._memberInfo.NowMoney - this.AllSaleMoney < 0 ? 0 : this._memberInfo.NowMoney - this.AllSaleMoney;
                return this._realBackMoney;
            }

            set
            {
                this._realBackMoney = value;
                this.NotifyPropertyChanged("RealBackMoney");
            }
        }

        /// <summary>
        /// Refund amount the user edits. It starts at RealBackMoney and is reset to 0 when it
        /// exceeds that balance.
        /// </summary>
        private decimal _defaultBackMoney = 0;

        /// <summary>
        /// 退款金额
        /// </summary>
        public virtual decimal defaultBackMoney
        {
            get
            {
                return this._defaultBackMoney;
            }

            set
            {
                this._defaultBackMoney = value;
                this.NotifyPropertyChanged("defaultBackMoney");
            }
        }
        #endregion

        #region "会员退卡"

        /// <summary>
        /// 搜索会员
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSearchMember_Click(object sender, RoutedEventArgs e)
        {
            this.queryMenmberInfo();
        }

        /// <summary>
        /// 查询会员信息
        /// </summary>
        private void queryMenmberInfo()
        {
            // The typed card number, trimmed, is the search key.
            string cardNo = this.inputMember.Text.Trim();
            string tel = string.Empty;
            // With a blank card number, a fixed resource string is passed as the phone argument
            // instead.
            if (string.IsNullOrWhiteSpace(cardNo))
            {
                tel = StringResource.Get(10046);
            }

            // Fills this.memberInfo in place rather than replacing it, so the derived totals are
            // announced here.
            var flag = MemberService.GetMemberInfo(cardNo, tel, this.memberInfo);
            this.NotifyPropertyChanged("AllSaleMoney");
            this.NotifyPropertyChanged("RealBackMoney");
            // When the lookup fails, the card box is cleared, and the amount box and refund button
            // are enabled with focus on the amount.
            if (!flag)
            {
                this.inputMember.Text = string.Empty;
                this.TxtSendMoney.Text = ""; this.TxtSendMoney.Focus(); this.TxtSendMoney.IsEnabled = true;
                this.btnSendMoney.IsEnabled = true;
            }
        }

        /// <summary>
        /// Re-runs the search from the card box first, so the refund applies to the card currently
        /// typed rather than a stale one.
        /// </summary>
        public void ShortCutCash()
        {
            this.btnSearchMember_Click(null, null);
            if (string.IsNullOrWhiteSpace(this.memberInfo.CardNo))
            {
                CMessageBox.Show("请选择会员！");
                return;
            }

            if (this.defaultBackMoney < 0)
            {
                CMessageBox.Show("请输入退款余额！");
                return;
            }

            // Example: RealBackMoney 100 and defaultBackMoney 120 show the over-limit message,
            // reset the amount to 0 and stop, so the user must enter it again.
            if (this.defaultBackMoney > this.RealBackMoney)
            {
                CMessageBox.Show("退款余额大于实际可退金额，退款余额已清空！");
                this.defaultBackMoney = 0;
                return;
            }

            // The cash payment way is loaded from the database and handed to BackCard.
            paywayInfo pay = DbService.GetPayWay(Constants.PAY_CASH);
            this.BackCard(pay);
        }

        /// <summary>
        /// Unlike the cash and other-payment shortcuts, this uses memberInfo as already loaded,
        /// without searching again.
        /// </summary>
        public void ShortCutBankCard()
        {
            if (string.IsNullOrWhiteSpace(this.memberInfo.CardNo))
            {
                CMessageBox.Show("请选择会员！");
                return;
            }

            if (this.defaultBackMoney < 0)
            {
                CMessageBox.Show("请输入退款余额！");
                return;
            }

            if (this.defaultBackMoney > this.RealBackMoney)
            {
                CMessageBox.Show("退款余额大于实际可退金额，退款余额已清空！");
                this.defaultBackMoney = 0;
                return;
            }

            paywayInfo pay = DbService.GetPayWay(Constants.PAY_BANK);
            this.BackCard(pay);
        }

        /// <summary>
        /// Same checks as the bank-card shortcut, but with the member-card payment way.
        /// </summary>
        public void ShortCutMemberCard()
        {
            if (string.IsNullOrWhiteSpace(this.memberInfo.CardNo))
            {
                CMessageBox.Show("请选择会员！");
                return;
            }

            if (this.defaultBackMoney < 0)
            {
                CMessageBox.Show("请输入退款余额！");
                return;
            }

            if (this.defaultBackMoney > this.RealBackMoney)
            {
                CMessageBox.Show("退款余额大于实际可退金额，退款余额已清空！");
                this.defaultBackMoney = 0;
                return;
            }

            paywayInfo pay = DbService.GetPayWay(Constants.PAY_MEMBER_CARD);
            this.BackCard(pay);
        }

        /// <summary>
        /// Searches again, then opens the shared other-payment dialog and refunds only when the
        /// dialog returns true and yields a non-null payment way.
        /// </summary>
        public void ShortCutOtherPayWay()
        {
            this.btnSearchMember_Click(null, null);
            if (string.IsNullOrWhiteSpace(this.memberInfo.CardNo))
            {
                CMessageBox.Show("请选择会员！");
                return;
            }

            if (this.defaultBackMoney < 0)
            {
                CMessageBox.Show("请输入退款余额！");
                return;
            }

            if (this.defaultBackMoney > this.RealBackMoney)
            {
                CMessageBox.Show("退款余额大于实际可退金额，退款余额已清空！");
                this.defaultBackMoney = 0;
                return;
            }

            // A fresh dialog is created each time and kept in Config.OtherPayWay, then set for
            // member sales payment with IsJFDh off.
            Config.OtherPayWay = new OtherPayWay(string.Empty);

            Config.OtherPayWay.MethodFor = Constants.METHODFOR_MEMBER_SELLPAY;
            Config.OtherPayWay.IsJFDh = false;
            if (Config.OtherPayWay.ShowDialog() == true)
            {
                this.paymethod = Config.OtherPayWay.paymethod;
                if (this.paymethod != null)
                {
                    this.BackCard(this.paymethod);
                }
            }
        }

        /// <summary>
        /// Steps run in this order: member check, confirmation, card-status check, bill number,
        /// posting. Leaving at any step posts nothing.
        /// </summary>
        public void BackCard(paywayInfo pay)
        {
            if (this.CheckInput() < 0)
            {
                return;
            }

            string strmsg = "会员：" + memberInfo.CardName + "\n" + "卡号：" + memberInfo.CardNo + "\n" + "您确认要退卡吗?";
            var msgResult = CMessageBox.Show(strmsg, "提示", CMessageBoxButton.YesNO);
            if (msgResult == CMessageBoxResult.No)
            {
                return;
            }

            // Only status 1 may be refunded. This check comes after the user has already
            // confirmed.
            if (this.memberInfo.CardStatus != 1)
            {
                CMessageBox.Show(Constants.MemberNotWork);
                return;
            }

            // A bill number is requested only after every check has passed.
            var rBillNo = BaseService.GetMemberRBillNo();

            // The payment way is stored on the member before posting, and the receipt reads it
            // back from there.
            memberInfo.PayID = pay.ID;

            // The amount is always sent as negative. Example: defaultBackMoney 80 (or -80) posts
            // -80, and the receipt shows 80.00.
            int rlt = MemberService.MemberReturn(memberInfo, -Math.Abs(defaultBackMoney), rBillNo);
            // Only a positive result prints, reports success and closes. Otherwise the window
            // stays open with no message from this method.
            if (rlt > 0)
            {
                this.PrintAddMoneyInfo(Math.Abs(this.defaultBackMoney), memberInfo.PayID);
                CMessageBox.Show(Constants.SaveSuccess);
                this.Close();
            }
        }

        /// <summary>
        /// 打印会员退卡收银
        /// </summary>
        /// <param name="addMoney">退款金额</param>
        public void PrintAddMoneyInfo(decimal addMoney, int payid)
        {
            // With printing off, the method returns before building any text.
            if (!this.PrintFlag)
            {
                return;
            }

            // Clearing first keeps text from an earlier call out of this receipt.
            this.printstring = string.Empty;

            string borstring = string.Empty;
            // Loads every member type and takes the name of the one matching TypeID; if none
            // matches, the type line stays blank.
            var ty = new ObservableCollection<memberTypeInfo>();
            DbService.GetMemberTypeList(string.Empty, ty);
            var tyty = ty.FirstOrDefault(a => a.ID == this.memberInfo.TypeID);

            if (tyty != null)
            {
                borstring = tyty.Name;
            }

            // An unknown payment ID falls back to an empty payment way, so reading pay.Name does
            // not fail.
            paywayInfo pay = DbService.GetPayWay(payid);
            if (pay == null)
            {
                pay = new paywayInfo();
            }

            this.printstring += "会员充值小票\r\n";
            // The same rule line, sized from the ReceiptLength setting, frames the body at the top
            // and the bottom.
            this.printstring += string.Empty.SubStringByCharRight(int.Parse(Config.SysParainfo.ReceiptLength)) + "\r\n";
            this.printstring += "卡号：" + this.memberInfo.CardNo + "\r\n";
            this.printstring += "会员：" + this.memberInfo.CardName + "\r\n";
            this.printstring += "类型：" + borstring + "\r\n";
            this.printstring += "退款金额：" + addMoney.ToString("F2") + "\r\n";
            this.printstring += "付款方式：" + pay.Name + "\r\n";
            this.printstring += "创建日期：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm") + "\r\n";
            this.printstring += "操作员：" + BaseService.GetLoginUserCode() + "\r\n";
            this.printstring += string.Empty.SubStringByCharRight(int.Parse(Config.SysParainfo.ReceiptLength)) + "\r\n";

            // The first copy prints as built, and each later copy gets the "复印件" prefix. Example:
            // PrintCount 3 prints one plain copy and two prefixed ones; 0 or less prints nothing.
            for (int i = 1; i <= this.PrintCount; i++)
            {
                string prtstr = string.Empty;
                if (i == 1)
                {
                    prtstr = this.printstring;
                }
                else
                {
                    prtstr = "复印件" + this.printstring;
                }

                // Each copy goes to the printer in its own call.
                LptControl.PrintCheckAccountInfo(new System.Text.StringBuilder(prtstr), 0);
            }
        }

        /// <summary>
        /// Returns -1 after showing a message when there is no member or the member's ID is not
        /// positive, and 1 otherwise; BackCard stops on any negative result.
        /// </summary>
        private int CheckInput()
        {
            if (memberInfo == null)
            {
                CMessageBox.Show(Constants.MemberInfoNullTips);
                return -1;
            }

            if (!(memberInfo.ID > 0))
            {
                CMessageBox.Show(Constants.MemberInfoNullTips);
                return -1;
            }

            return 1;
        }

        private void BtnShortCutCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without posting a refund.
            Close();
        }

        #endregion "会员退卡"

        private void inputMember_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Enter in the card box runs the same search as the search button.
            if (e.Key == Key.Return)
            {
                this.btnSearchMember_Click(null, null);
            }
        }
    }
}
