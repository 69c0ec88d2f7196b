/*
 * Runs a WPF window for adding, editing, issuing cards to and searching members, with the mode
 * fixed by the constructor and applied in Window_Loaded. Save and its helpers validate the bound
 * memberInfo and check the card number against a freshly loaded member list. They may then read a
 * card through ICCardReader and take a deposit in SelectPayWay, before calling the add, edit or
 * issue service and finally DbService.UpdateMemberInfo. In search mode, the card buttons work on
 * whatever member the last lookup left in memberInfo. Each of those buttons opens its own dialog
 * and then looks the member up again through ShortCutSearchMember to refresh the fields.
 */
namespace ZalroDex.Ui.Main
{
    using ZalroDex.Controls;
    using ZalroDex.Entity;
    using ZalroDex.Common.CardReader;
    using ZalroDex.Service;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;

    public partial class Member : NewWindow, IComponentConnector
    {
        /// <summary>
        /// Public field that this class never assigns; BtnMemberChangePwd_Click passes whatever
        /// value it holds to MemberService.MemberChangePwd after the password dialog returns true.
        /// </summary>
        public updatePwdInfo UpdatePwdInfo;
        private memberInfo _memberInfo;
        private string _title;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ObservableCollection<memberTypeInfo> _memberTypeList;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ObservableCollection<datagridStatusInfo> _cardStatusList;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ObservableCollection<datagridStatusInfo> _memberOverDrawList;
        /// <summary>
        /// Refilled by DbService.GetMemberList at the start of every Save, so the duplicate card
        /// number check runs against the list as loaded at that moment.
        /// </summary>
        public List<memberInfo> MemberList;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> _sexList;

        /// <summary>
        /// 用于控制短快捷键的保存后自动添加新会员功能
        /// true-新增发卡，false-其他情况
        /// </summary>
        private bool IsAddIssueMember = false;
        /// <summary>
        /// Raises a change notification, so replacing the whole object (as search,
        /// save-and-continue and the Add branch do) refreshes every field bound to it.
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
        /// <summary>
        /// Set once per mode in Window_Loaded; the notification lets the window caption follow the
        /// chosen mode.
        /// </summary>
        public virtual string title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                this.NotifyPropertyChanged("title");
            }
        }
        /// <summary>
        /// Unlike memberInfo, these list setters raise no change notification, so a binding only
        /// sees a replacement if it reads the property after Window_Loaded assigns it.
        /// </summary>
        public ObservableCollection<memberTypeInfo> MemberTypeList
        {
            get { return _memberTypeList; }
            set { _memberTypeList = value; }
        }
        public ObservableCollection<datagridStatusInfo> CardStatusList
        {
            get { return _cardStatusList; }
            set { _cardStatusList = value; }
        }
        public ObservableCollection<datagridStatusInfo> MemberOverDrawList
        {
            get { return _memberOverDrawList; }
            set { _memberOverDrawList = value; }
        }
        public List<string> SexList
        {
            get { return _sexList; }
            set { _sexList = value; }
        }

        /// <summary>
        /// 读卡时要使用的新卡号
        /// </summary>
        public string ReAppNewCardNo = "";

        /// <summary>
        /// 读卡时要使用的新卡RFID
        /// </summary>
        public string ReAppNewRFID = "";

        /// <summary>
        /// 退卡时返回的金额
        /// </summary>
        public decimal ReturnMemberNowMoney = 0;

        /// <summary>
        /// 用来标记，是否连续新增
        /// </summary>
        bool IsAddContinue = false;

        /// <summary>
        /// 页面加载后，300毫秒后清空输入框
        /// </summary>
        System.Windows.Threading.DispatcherTimer timerload = new System.Windows.Threading.DispatcherTimer();

        /// <summary>
        /// Starts as the save caption; Issue mode switches it to the issue-card caption in
        /// Window_Loaded.
        /// </summary>
        string _btnSaveContent = "保存";
        /// <summary>
        /// 会员保存按钮文本
        /// </summary>
        public virtual string btnSaveContent
        {
            get
            {
                return this._btnSaveContent;
            }
            set
            {
                this._btnSaveContent = value;
                // 发送属性变更通知
                this.NotifyPropertyChanged("btnSaveContent");
            }
        }

        /// <summary>
        /// Defaults to Edit; each constructor overrides it before InitializeComponent, and
        /// Window_Loaded and Save branch on it.
        /// </summary>
        EnumMemberOperType OperType = EnumMemberOperType.Edit;

        /// <summary>
        /// Parameterless form opens in Add mode with no member yet; Window_Loaded creates the empty
        /// record.
        /// </summary>
        public Member()
        {
            OperType = EnumMemberOperType.Add;
            InitializeComponent();
        }

        public Member(memberInfo info)
        {
            // Works on the value returned by DeepClone rather than on info itself, so the window
            // edits its own object.
            memberInfo = info.DeepClone();
            OperType = EnumMemberOperType.Edit;
            InitializeComponent();
        }

        public Member(EnumMemberOperType enumtype)
        {
            // Lets the caller pick any mode; Search and Issue start with a null memberInfo, which
            // Window_Loaded replaces.
            OperType = enumtype;
            InitializeComponent();
        }

        /// <summary>
        /// 照片修改窗口使用
        /// </summary>
        /// <param name="info"></param>
        /// <param name="operType">1-发卡</param>
        public Member(memberInfo info, int operType)
        {
            // Resets every field the initializers already set, then forces Edit mode; only
            // operType 1 changes it to Issue, and any other number leaves the window in Edit mode.
            IsAddIssueMember = false;
            ReAppNewCardNo = "";
            ReAppNewRFID = "";
            ReturnMemberNowMoney = 0;
            IsAddContinue = false;
            timerload = new System.Windows.Threading.DispatcherTimer();
            _btnSaveContent = "保存";
            OperType = EnumMemberOperType.Edit;
            IsAddIssueMember = false;
            // A null info is allowed here; in Issue mode Window_Loaded then creates an empty
            // record.
            if (info != null)
            {
                memberInfo = info.DeepClone(); ;
            }

            switch (operType)
            {
                case 1:
                    OperType = EnumMemberOperType.Issue;
                    break;
            }
            InitializeComponent();

        }
        /// <summary>
        /// Rebuilds all lookup lists on each load, handing DbService.GetMemberTypeList a new empty
        /// collection, and then hides every optional panel and amount label. Each mode below
        /// reveals only the ones it uses.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MemberList = new List<memberInfo>();
            MemberTypeList = new ObservableCollection<memberTypeInfo>();
            DbService.GetMemberTypeList("", MemberTypeList);
            CardStatusList = BaseService.GetMemberCardStatusList();
            MemberOverDrawList = BaseService.GetMemberOverDrawList();
            SexList = new List<string>();
            SexList.Add("男");
            SexList.Add("女");
            this.memberOperPanel.Visibility = Visibility.Hidden;
            this.cardOperPanel.Visibility = Visibility.Hidden;
            this.txtNowZF.Visibility = Visibility.Hidden;
            this.txtNowZFValue.Visibility = Visibility.Hidden;
            this.txtAppAmt.Visibility = Visibility.Hidden;
            this.txtAppAmtValue.Visibility = Visibility.Hidden;
            // Any mode not listed here keeps every optional panel hidden and leaves title unset.
            switch (OperType)
            {
                //新增
                case EnumMemberOperType.Add:
                    // Add is the only branch that sets IsAddIssueMember to true, which makes Save
                    // reject any existing record with the same card number.
                    title = "新增会员";
                    memberInfo = new memberInfo();
                    memberInfo.CardStatus = 0;
                    this.IsAddIssueMember = true;
                    inputCardNo.Focus();
                    this.searchPanel.Visibility = Visibility.Hidden;
                    this.txtAppAmt.Visibility = Visibility.Visible;
                    this.txtAppAmtValue.Visibility = Visibility.Visible;
                    // Formats today as a date string and parses it back, so the default birthday
                    // is today at midnight with no time part.
                    memberInfo.Birthday = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd"));
                    break;
                //编辑
                case EnumMemberOperType.Edit:
                    // Edit mode keeps the password box disabled and shows the current balance
                    // labels instead of the opening amount.
                    title = "编辑会员";
                    this.IsAddIssueMember = false;
                    BtnShortCutSaveAdd.Visibility = Visibility.Hidden;
                    this.searchPanel.Visibility = Visibility.Hidden;
                    this.inputPassword.IsEnabled = false;
                    this.txtNowZF.Visibility = Visibility.Visible;
                    this.txtNowZFValue.Visibility = Visibility.Visible;
                    break;
                //发卡
                case EnumMemberOperType.Issue:
                    // Issue mode starts from the search box; an incoming member from the operType
                    // constructor is kept, and only a null one is replaced by an empty record.
                    title = "会员发卡";
                    btnSaveContent = "发卡";
                    BtnShortCutSaveAdd.Visibility = Visibility.Hidden;
                    this.searchPanel.Visibility = Visibility.Visible;
                    this.inputMember.Focus();
                    if(this.memberInfo == null)
                    {
                        memberInfo = new memberInfo();
                        memberInfo.Birthday = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd"));
                    }
                    this.txtAppAmt.Visibility = Visibility.Visible;
                    this.txtAppAmtValue.Visibility = Visibility.Visible;
                    break;
                // Search mode is the only one showing the member and card operation panels. The
                // fresh memberInfo has ID 0, so CheckMemberInfo rejects every card button until a
                // lookup succeeds.
                case EnumMemberOperType.Search:
                    title = "会员管理";
                    BtnShortCutSaveAdd.Visibility = Visibility.Hidden;
                    this.searchPanel.Visibility = Visibility.Visible;
                    this.memberOperPanel.Visibility = Visibility.Visible;
                    this.cardOperPanel.Visibility = Visibility.Visible;
                    this.inputMember.Focus();
                    this.inputPassword.IsEnabled = false;
                    // Runs before memberInfo is replaced; it only hides buttons the login lacks
                    // permission for.
                    SetButtonVisibility();
                    memberInfo = new memberInfo();
                    this.txtNowZF.Visibility = Visibility.Visible;
                    this.txtNowZFValue.Visibility = Visibility.Visible;
                    this.txtAllAddMoney.Visibility = Visibility.Visible;
                    this.txtAllAddMoneyValue.Visibility = Visibility.Visible;
                    this.txtAllSaleMoney.Visibility = Visibility.Visible;
                    this.txtAllSaleMoneyValue.Visibility = Visibility.Visible;
                    break;
            }

            // The timer is started here and stopped when the window closes. While the window is open,
            // the search box is cleared every 0.3 s when the card requirement parameter is "是".
            if (GlobalData.SysParainfo.VipMustCard == "是")
            {
                // Any exception thrown while clearing the search box is swallowed, so a failing
                // tick never reaches the dispatcher.
                timerload.Tick += (a, b) =>
                {
                    try
                    {
                        this.inputMember.Clear();
                    }
                    catch
                    {

                    }
                };
                // Handler, interval and Start are all skipped when the parameter is anything other
                // than "是", so in that case the box is never cleared automatically.
                timerload.Interval = TimeSpan.FromSeconds(0.3);
                timerload.Start();
                this.Closed += (a, b) => timerload.Stop();
            }

        }

        /// <summary>
        /// Only hides buttons and never shows them again, so the result depends on the visibility
        /// the XAML gives them at load time.
        /// </summary>
        private void SetButtonVisibility()
        {
            bool flag = BaseService.CheckPermission(EnumPermission.MemberZF);
            if (!flag)
            {
                this.BtnMemberZF.Visibility = Visibility.Hidden;
            }
            bool flag2 = BaseService.CheckPermission(EnumPermission.MemberRecharge);
            if (!flag2)
            {
                this.BtnMemberRecharge.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 点击取消按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Reports DialogResult true when at least one save-and-continue has succeeded in this
            // window, and false otherwise, even though the cancel-style button saves nothing
            // itself.
            if (IsAddContinue)
            {
                this.DialogResult = true;
            }
            else
            {
                this.DialogResult = false;
            }
            this.Close();
        }

        /// <summary>
        /// 保存按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // Save returns 1 on success and -1 on every failure path, so only a positive result
            // reaches this branch.
            if (Save() > 0)
            {
                // In Issue mode the window stays open and the search box is cleared and focused
                // for the next member; other modes close with DialogResult true.
                if (OperType == EnumMemberOperType.Issue)
                {
                    this.inputMember.Text = "";
                    this.inputMember.Focus();
                }
                else
                {
                    this.DialogResult = true;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// 点击保存并清空按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSaveAdd_Click(object sender, RoutedEventArgs e)
        {
            if (Save() > 0)
            {
                // The fresh record keeps the new object's defaults; unlike the Add branch of
                // Window_Loaded, Birthday and CardStatus are not set here.
                memberInfo = new memberInfo();
                IsAddContinue = true;
                this.inputCardNo.Focus();
            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <returns>1-成功，-1-失败</returns>
        public int Save()
        {
            // Checks run in this order: online state, null record, card number, name, member type.
            // The first failure shows its message, focuses the field where one exists and returns
            // -1 without touching the database.
            if (!GlobalData.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return -1;
            }

            if (memberInfo == null)
            {
                return -1;
            }
            if (string.IsNullOrWhiteSpace(memberInfo.CardNo))
            {
                CMessageBox.Show(Constants.InputCodeFirst);
                this.inputCardNo.Focus();
                return -1;
            }
            if (string.IsNullOrWhiteSpace(memberInfo.CardName))
            {
                CMessageBox.Show(Constants.InputNameFirst);
                this.inputCardName.Focus();
                return -1;
            }
            // TypeID 0 counts as no member type selected.
            if (memberInfo.TypeID == 0)
            {
                CMessageBox.Show(Constants.InputTypeFirst);
                return -1;
            }

            // A validflag of 0 clears validdate before saving, so an old expiry date is not stored
            // for a member without a validity limit.
            if (memberInfo.validflag == 0)
            {
                memberInfo.validdate = null;
            }
            bool isIssueCard = false;

            //判断编码是否重复
            memberInfo memberinfo = null;

            //新增时，不能有同名的
            DbService.GetMemberList(MemberList);
            // With IsAddIssueMember true, any record with the same CardNo blocks the save.
            // Otherwise the member's own record is excluded by ID, so re-saving an unchanged card
            // number passes.
            if (IsAddIssueMember)
            {
                memberinfo = MemberList.FirstOrDefault(a => a.CardNo == memberInfo.CardNo);
            }
            else
            {
                //修改时可以有同名卡号的记录
                memberinfo = MemberList.FirstOrDefault(a => a.CardNo == memberInfo.CardNo && a.ID != memberInfo.ID);
            }

            if (memberinfo != null)
            {
                CMessageBox.Show("卡号编号：" + memberInfo.CardNo + "已经存在，不能重复");
                return -1;
            }

            // int.Parse throws if the login user id string is not a whole number; the exception is
            // not caught here.
            memberInfo.Operid = int.Parse(BaseService.GetLoginUserId());

            isIssueCard = false;
            // isIssueCard marks the Add and Issue paths; it later selects the issue-success
            // message when an rfid is present.
            switch (OperType)
            {
                // Add always goes through CalcAmountAndSaveMember, which can read a card and take
                // a deposit before the record is created.
                case EnumMemberOperType.Add:
                    isIssueCard = true;
                    if (CalcAmountAndSaveMember() < 0)
                    {
                        return -1;
                    }
                    break;
                // Edit and Search share one path that stamps UpdateTime and calls EditMember, with
                // no card read or payment.
                case EnumMemberOperType.Edit:
                case EnumMemberOperType.Search:
                    memberInfo.UpdateTime = BaseService.GetNow();
                    if (MemberService.EditMember(memberInfo) < 0)
                    {
                        return -1;
                    }
                    break;
                case EnumMemberOperType.Issue:
                    isIssueCard = true;
                    // A member whose rfid is already filled has a card, so Issue stops here before
                    // any reading or payment.
                    if (!string.IsNullOrWhiteSpace(memberInfo.rfid))
                    {
                        CMessageBox.Show(Constants.MemberHadIssued);
                        return -1;
                    }

                    // ID 0 means the member came from the "new member, add directly" prompt in
                    // ShortCutSearchMember and does not exist yet, so it is created. An existing
                    // member instead goes through IssueCard, which requires CardStatus 0.
                    if (memberInfo.ID == 0)
                    {
                        if (CalcAmountAndSaveMember() < 0)
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        if (IssueCard() < 0)
                        {
                            return -1;
                        }
                    }
                    break;
                default:
                    return -1;
            }

            // Runs only after the add, edit or issue call succeeded, with the memberInfo object as
            // those calls left it.
            DbService.UpdateMemberInfo(memberInfo);

            //发卡重复弹出提示
            if (!string.IsNullOrWhiteSpace(memberInfo.rfid) && isIssueCard)
            {
                // Shown for Add and Issue only when a card was actually read. With the reader set
                // to "无" the rfid stays blank, so the plain success message appears instead.
                CMessageBox.Show("卡号：" + memberInfo.CardNo + "发卡成功，会员可使用余额：" + memberInfo.AppAmt.ToString() + "，发卡当前充值部分：" + memberInfo.RechargeAmt.ToString() + "。请第一次充值时打印充值小票");
            }
            else
            {
                CMessageBox.Show(Constants.SaveSuccess);
            }

            return 1;
        }

        /// <summary>
        /// 发卡并新增会员信息
        /// </summary>
        /// <returns>-1失败</returns>
        private int CalcAmountAndSaveMember()
        {
            // Card reading and the deposit come first; if either fails, nothing is stamped and no
            // member is added.
            if (IssueCardCommon() < 0)
            {
                return -1;
            }

            memberInfo.SPID = GlobalData.SPID;
            memberInfo.SID = GlobalData.SID;
            // Formatting to seconds and parsing back drops the fraction, so a current time of
            // 45.678 s is stored as 45 s.
            memberInfo.CreateTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            memberInfo.CardStatus = 1;

            if (MemberService.AddMember(memberInfo) < 0)
            {
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 发卡
        /// </summary>
        /// <returns>-1失败，1成功</returns>
        private int IssueCard()
        {
            // Only a member with CardStatus 0 can be issued a card; CalcAmountAndSaveMember sets 1
            // on creation, so that status blocks a second issue.
            if (memberInfo.CardStatus != 0)
            {
                CMessageBox.Show("会员处于可用状态，不能发卡");
                return -1;
            }

            if (IssueCardCommon() < 0)
            {
                return -1;
            }

            // CreateTime is reset to the issue time with fractional seconds dropped, as in
            // CalcAmountAndSaveMember.
            memberInfo.CreateTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

            if (MemberService.IssueMember(memberInfo) < 0)
            {
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// 发卡操作及保存卡相关信息
        /// </summary>
        /// <returns>-1失败，1成功</returns>
        private int IssueCardCommon()
        {
            // If TypeID matches no loaded type, the whole block is skipped and 1 is returned: no
            // card is read, no payment is taken and the amounts stay unchanged.
            memberTypeInfo Member_Type = MemberTypeList.FirstOrDefault(a => a.ID == memberInfo.TypeID);
            // Saved so every failure after the new rfid is written can put the old value back.
            string oldRfid = memberInfo.rfid;

            if (Member_Type != null)
            {
                // With the reader port set to "无", no card is read and memberInfo.rfid keeps its
                // previous value.
                if (GlobalData.SysParainfo.CardReaderPort != "无")
                {
                    // A blank read stops here before memberInfo.rfid is changed, so nothing needs
                    // restoring on this path.
                    string rfid = ICCardReader.ReadCardNo();
                    if (string.IsNullOrWhiteSpace(rfid))
                    {
                        CMessageBox.Show("没有读出身份证，不能开卡。");
                        return -1;
                    }
                    // rfid is assigned before the duplicate check. If a later check fails, the
                    // previous rfid is put back on memberInfo.
                    memberInfo.rfid = rfid;

                    // The lookup uses an empty card number and the read rfid, with a scratch
                    // object so the window's own memberInfo is not overwritten.
                    memberInfo check = new memberInfo();
                    if (MemberService.GetMemberInfo("", rfid, check))
                    {
                        CMessageBox.Show("该卡片已开卡，请先退卡");
                        memberInfo.rfid = oldRfid;
                        return -1;
                    }
                }

                // A negative AppAmt on the type skips payment, and PayID, BillNo, AppAmt and
                // RechargeAmt stay as they were.
                if (Member_Type.AppAmt >= 0)
                {
                    // The payment window is built even when AppAmt is 0, but it is only shown for
                    // a positive amount; at 0 the values copied below come from paywayinfo as it
                    // stands without the dialog.
                    salePayWayInfo paywayinfo = new salePayWayInfo();
                    GlobalData.SelectPayWayWin = new SelectPayWay(paywayinfo, Member_Type.AppAmt, "");

                    //含保证金时，处理收款
                    if (Member_Type.AppAmt > 0)
                    {
                        bool? showdia = GlobalData.SelectPayWayWin.ShowDialog();
                        // Only an explicit false cancels here; a null dialog result falls through
                        // to the PayID check.
                        if (showdia == false)
                        {
                            CMessageBox.Show("会员保证金收款错误，不能进行发卡操作");
                            memberInfo.rfid = oldRfid;
                            return -1;
                        }

                        // PayID 0 after the dialog is treated as no payment way chosen, and the
                        // issue is refused.
                        if (paywayinfo.PayID == 0)
                        {
                            CMessageBox.Show("会员保证金款错误，不能进行发卡操作");
                            memberInfo.rfid = oldRfid;
                            return -1;
                        }
                    }

                    // The voucher from the payment becomes BillNo, and the type's AppAmt and
                    // RechargeAmt overwrite the member's, which the issue-success message in Save
                    // then reports.
                    memberInfo.PayID = paywayinfo.PayID;
                    memberInfo.BillNo = paywayinfo.Voucher;
                    memberInfo.AppAmt = Member_Type.AppAmt;
                    memberInfo.RechargeAmt = Member_Type.RechargeAmt;
                }
            }
            return 1;
        }

        /// <summary>
        /// 查询按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSearchMember_Click(object sender, RoutedEventArgs e)
        {
            // The search text is trimmed, so an all-space entry counts as empty and triggers a
            // card read instead.
            string cardNo = inputMember.Text.Trim();
            ShortCutSearchMember(cardNo);
        }

        /// <summary>
        /// 检查memberInfo是否为空，ID是否大于0
        /// </summary>
        /// <returns></returns>
        private int CheckMemberInfo()
        {
            if (memberInfo == null)//先检查memberInfo是否为空
            {
                CMessageBox.Show(Constants.MemberInfoNullTips);
                return -1;
            }
            if (!(memberInfo.ID > 0))//再检查ID是否大于0
            {
                CMessageBox.Show(Constants.MemberInfoNullTips);
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 会员充值按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMemberRecharge_Click(object sender, RoutedEventArgs e)
        {
            if (CheckMemberInfo() < 0)
            {
                return;
            }

            // A recharge flag of "0" for the current store blocks the button before any dialog
            // opens.
            if (BaseService.GetRechargeFlag(GlobalData.SID) == "0")
            {
                CMessageBox.Show(Constants.OpenRechargeFlagWarning);
                return;
            }

            // Only CardStatus 1 may be recharged; issuable (0) and lost (2) members are refused.
            if (!(memberInfo.CardStatus == 1))
            {
                CMessageBox.Show(Constants.MemberNotWork);
                return;
            }

            GlobalData.memberReCharge = new MemberReCharge(memberInfo);
            // The card number is taken before the dialog so the refresh afterwards looks up the
            // same card.
            string cardNo = memberInfo.CardNo;
            bool? showDia = GlobalData.memberReCharge.ShowDialog();
            if (showDia.GetValueOrDefault() == true)
            {
                CMessageBox.Show(Constants.OperSuccess);
            }
            // The lookup runs whether or not the dialog returned true, so balances are reloaded
            // even after a cancel.
            ShortCutSearchMember(cardNo);
        }

        /// <summary>
        /// 改密按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMemberChangePwd_Click(object sender, RoutedEventArgs e)
        {
            if (CheckMemberInfo() < 0)
            {
                return;
            }

            // The dialog receives the member's current password; the new value reaches
            // MemberChangePwd only through the UpdatePwdInfo field.
            GlobalData.ChangePasswordWin = new ChangePassword(EnumChangePassword.MemberSearch, memberInfo.Password);
            bool? showdia = GlobalData.ChangePasswordWin.ShowDialog();

            if (showdia.GetValueOrDefault() == true)
            {
                if (MemberService.MemberChangePwd(memberInfo, UpdatePwdInfo) > 0)
                {
                    CMessageBox.Show(Constants.OperSuccess);
                    ShortCutSearchMember(memberInfo.CardNo);
                }
            }
        }

        /// <summary>
        /// 根据会员卡号查询会员
        /// 空时，读卡器读卡
        /// </summary>
        /// <param name="code"></param>
        private void ShortCutSearchMember(string code)
        {
            // Holds the card reader's result only when code is blank; a typed code is looked up
            // with an empty rfid.
            string read_rfid = "";//读出来的卡号
            if (string.IsNullOrWhiteSpace(code))
            {
                read_rfid = ICCardReader.ReadCardNo();
                // A negative reader status ends the search silently, leaving memberInfo and the
                // input box as they were.
                if (ICCardReader.Status < 0)
                {
                    //没有读出信息，退出不自动关闭窗口
                    return;
                }
            }

            // The lookup is handed the window's own memberInfo object, and a true result clears
            // the search box; the card buttons then act on that object.
            if (MemberService.GetMemberInfo(code, read_rfid, memberInfo))
            {
                inputMember.Text = "";
            }
            else
            {
                // Only Issue mode with a typed code offers to create a new member; a failed card
                // read or any other mode just shows the not-found message.
                if (OperType == EnumMemberOperType.Issue && !string.IsNullOrWhiteSpace(code))//按新增操作
                {
                    string msg = "新会员，直接添加？";
                    CMessageBoxResult Result = CMessageBox.Show(msg, "查询", CMessageBoxButton.YesNO);
                    if (Result == CMessageBoxResult.No)
                    {
                        inputMember.Text = "";
                        inputMember.Focus();
                        return;
                    }
                    // The new record has ID 0 and only the typed CardNo, which makes Save take the
                    // create path in Issue mode.
                    memberInfo = new memberInfo();
                    memberInfo.CardNo = code;
                    inputCardName.Focus();
                }
                else
                {
                    CMessageBox.Show(Constants.NoMember);
                }
            }
        }

        /// <summary>
        /// 卡挂失
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCardLost_Click(object sender, RoutedEventArgs e)
        {
            if (CheckMemberInfo() < 0)
            {
                return;
            }

            // CardStatus 2 is the lost state, so a second loss report is refused.
            if (memberInfo.CardStatus == 2)
            {
                CMessageBox.Show(Constants.MemberHasLost);
                return;
            }

            string msg = "会员【" + memberInfo.CardName + "】会员卡【" + memberInfo.CardNo + "】挂失吗？";
            CMessageBoxResult Result = CMessageBox.Show(msg, "提示", CMessageBoxButton.YesNO);
            if (Result == CMessageBoxResult.No)
            {
                return;
            }

            // A positive result triggers a lookup by the same card number so the changed status is
            // shown.
            if (MemberService.MemberLost(memberInfo, 1) > 0)
            {
                CMessageBox.Show(Constants.OperSuccess);
                ShortCutSearchMember(memberInfo.CardNo);
            }
        }

        /// <summary>
        /// 补卡
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnReApp_Click(object sender, RoutedEventArgs e)
        {
            if (CheckMemberInfo() < 0)
            {
                return;
            }

            string msg = "会员【" + memberInfo.CardName + "】会员卡【" + memberInfo.CardNo + "】补卡吗？";
            CMessageBoxResult Result = CMessageBox.Show(msg, "提示", CMessageBoxButton.YesNO);
            if (Result == CMessageBoxResult.No)
            {
                return;
            }

            //读卡，或输入新卡号
            GlobalData.memberRead = new MemberRead(EnumWinMemberRead.InputNewMember);
            // ReAppNewCardNo and ReAppNewRFID are not set in this class; the service receives
            // whatever they hold once the read dialog returns true.
            bool? showdia = GlobalData.memberRead.ShowDialog();
            if (showdia.GetValueOrDefault() == true)
            {
                // After a successful change, the lookup uses the new card number, because the old
                // one no longer finds the member.
                if (MemberService.MemberChangeCardNo(memberInfo, ReAppNewCardNo, ReAppNewRFID) > 0)
                {
                    CMessageBox.Show(Constants.OperSuccess);
                    ShortCutSearchMember(ReAppNewCardNo);
                }
            }
        }

        /// <summary>
        /// 退卡
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnReturn_Click(object sender, RoutedEventArgs e)
        {
            if (CheckMemberInfo() < 0)
            {
                return;
            }

            // The return dialog's result is ignored, and the member is always reloaded afterwards.
            MemberBackCard win = new MemberBackCard(memberInfo);
            win.ShowDialog();

            // Uses the card number held before the return dialog; if the lookup finds nothing, the
            // not-found message appears.
            ShortCutSearchMember(memberInfo.CardNo);
        }

        /// <summary>
        /// 余额转移按钮打开窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnMemberZF_Click(object sender, RoutedEventArgs e)
        {
            if (CheckMemberInfo() < 0)
            {
                return;
            }

            // The transfer window gets no member argument here; the refresh afterwards still uses
            // this window's memberInfo.CardNo.
            GlobalData.MemberZFWin = new MemberZF();
            bool? showdia = GlobalData.MemberZFWin.ShowDialog();
            if (showdia.GetValueOrDefault() == true)
            {
                CMessageBox.Show(Constants.OperSuccess);
                ShortCutSearchMember(memberInfo.CardNo);
            }
        }

        /// <summary>
        /// 会员类型值改变事件，会员类型改变，赋值会员类型可用金额值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbMemberType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // 判断是否找到会员类型
            memberTypeInfo Member_Type = MemberTypeList.FirstOrDefault(a => a.ID == memberInfo.TypeID);
            // The type is found from memberInfo.TypeID as it stands when the event fires; with no
            // match, the amount label keeps its old text.
            if (Member_Type != null)
            {
                this.txtAppAmtValue.Text = Member_Type.AppAmt.ToString();
            }
        }
        private void inputMember_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter runs the same search as the button, so a blank box reads the card instead.
            if (e.Key == Key.Return)
            {
                BtnSearchMember_Click(null, null);
            }
        }
    }
}
