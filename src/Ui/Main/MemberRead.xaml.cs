/*
 * Implements a member-lookup dialog with an on-screen keypad that feeds one text box and whose
 * confirm action depends on the mode passed to the constructor. Keypad buttons, the OK button and
 * the Enter key all end in SureAction. SureAction takes the typed number, or reads a card when the
 * box is empty, then either stores a new card number or loads the member through MemberService. A
 * found member is written into the shared GlobalData main and payment objects. When the system
 * requires a member card, a timer started on load keeps clearing the text box, so the lookup has
 * to come from the card reader.
 */
using ZalroDex.Controls;
using ZalroDex.Resource;
using ZalroDex.Service;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalroDex.Entity;
using ZalroDex.Common.CardReader;
using System.Windows.Threading;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// MemberRead.xaml 的交互逻辑
    /// </summary>
    public partial class MemberRead : NewWindow
    {
        /// <summary>
        /// Set only by the enum constructor. The other constructors leave it at the enum's default
        /// value, and that value is what the switches test.
        /// </summary>
        EnumWinMemberRead enumWinMemberRead;
        /// <summary>
        /// Runs only when VipMustCard is on. Its Tick handler is detached on Closed so it stops
        /// firing once the window is gone.
        /// </summary>
        private DispatcherTimer timer = new DispatcherTimer();
        public MemberRead()
        {
            InitializeComponent();
        }

        public string openType = "";
        public MemberRead(string type)
        {
            this.openType = type;
            InitializeComponent();
        }

        public MemberRead(EnumWinMemberRead enumwin)
        {
            enumWinMemberRead = enumwin;
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Binding to the window itself lets the XAML bind to its members.
            this.DataContext = this;
            switch (enumWinMemberRead)
            {
                case EnumWinMemberRead.InputNewMember:
                    // Only the new-member mode changes the watermark, and the other modes keep the
                    // one set in XAML.
                    TxtUser.WaterMark = Constants.NewMemberInput;
                    break;

            }
            if (GlobalData.SysParainfo.VipMustCard == OpenFlag.OpenStr)
            {
                timer.Tick += new EventHandler(timer_Tick);
                timer.Interval = TimeSpan.FromSeconds(0.3);
                timer.Start();
                // Stopping the timer and detaching the handler here ends the clearing when the
                // dialog closes.
                this.Closed += (s2, e2) => { timer.Stop(); timer.Tick -= timer_Tick; };
            }
        }

        /// <summary>
        /// Every 0.3 seconds it empties the text box, so typed or keypad digits do not last. An OK
        /// press then finds empty text and falls through to the card reader. Exceptions from Clear
        /// are ignored.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            try
            {
                TxtUser.Clear();
            }
            catch (Exception)
            {
            }
        }

        private void key_Click(object sender, RoutedEventArgs e)
        {
            // OriginalSource is used so one handler serves every keypad button. Clicks that did
            // not come from a Button are ignored.
            var key = e.OriginalSource as Button;
            if (key == null) return;

            var keyName = key.Name;
            var sel = TxtUser.SelectionStart;

            // Buttons are told apart by their XAML Name. Any name other than the three checked
            // here counts as a character key whose Content is inserted.
            if (keyName == "keyBackspace")
            {
                //退格键，删除光标前面选择的内容，并重新计算
                if (!string.IsNullOrEmpty(TxtUser.Text))
                {
                    sel = TxtUser.SelectionStart;
                    // Backspace removes only the single character before the caret and ignores the
                    // selection length. For example, with text "1234" and the caret at 2, the
                    // result is "134" with the caret at 1.
                    if (sel != 0)
                    {
                        TxtUser.Text = TxtUser.Text.Substring(0, sel - 1) + TxtUser.Text.Substring(sel);
                        sel--;
                        TxtUser.Focus();
                        TxtUser.Select(sel, 0);
                    }
                }
            }
            else if (keyName == "CancelBtn")
            {
                //退出事件
                this.DialogResult = false;
                this.Close();
            }
            else if (keyName == "keyOk")
            {
                //实现回车功能
                SureAction();
            }
            else
            {
                var txt = key.Content.ToString();
                // When the whole non-empty text is selected, the key replaces it. For example,
                // "999" fully selected becomes "5" after pressing 5.
                if (TxtUser.SelectionLength == TxtUser.Text.Length && TxtUser.Text.Length != 0)
                {
                    TxtUser.Text = txt;
                    TxtUser.Focus();
                    TxtUser.SelectionStart = TxtUser.Text.Length;
                }
                else
                {
                    // Otherwise the character is inserted at the caret. The caret then moves to
                    // the end, not to just after the new character. For example, "12" with the
                    // caret at 1 becomes "152" with the caret at 3.
                    var tempText = TxtUser.Text.Substring(0, sel) + txt + TxtUser.Text.Substring(sel);
                    TxtUser.Text = tempText;
                    TxtUser.Focus();
                    TxtUser.SelectionStart = TxtUser.Text.Length;
                }
            }
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            SureAction();
        }

        /// <summary>
        /// Every path that finds or stores a member sets DialogResult to true and closes. A failed
        /// lookup, an inactive or expired card, or an empty card read shows a message or returns,
        /// and leaves the dialog open for another try.
        /// </summary>
        private void SureAction()
        {
            string cardno = TxtUser.Text.Trim();
            string cardRFID = "";

            // An empty box means "use the card". New-member entry is the exception, because it
            // needs a typed member number and cannot proceed without one.
            if (String.IsNullOrWhiteSpace(cardno))
            {
                if (enumWinMemberRead == EnumWinMemberRead.InputNewMember)
                {
                    CMessageBox.Show("请录入会员编号!");
                    return;
                }
                else
                    cardRFID = ICCardReader.GetCardNo();
            }

            switch (enumWinMemberRead)
            {
                case EnumWinMemberRead.InputNewMember:
                    // For reader ports other than hid or keyboard, the card's RFID is read here.
                    // An empty read breaks out with no message and the window stays open. For hid
                    // or keyboard ports, cardRFID stays empty.
                    if (GlobalData.SysParainfo.CardReaderPort.ToLower() != "hid" && GlobalData.SysParainfo.CardReaderPort.ToLower() != "keyboard")
                    {
                        //hid 或者 keyboard模式不从机，因为热插拔可能导致读卡失败
                        cardRFID = ICCardReader.GetCardNo();
                        if (string.IsNullOrWhiteSpace(cardRFID))
                            break;
                    }     
                    // The new number and RFID go to whichever of the shared member object and the
                    // member-management window exist. A caller reads them after DialogResult is
                    // true.
                    if (GlobalData.member != null)
                    {
                        GlobalData.member.ReAppNewCardNo = cardno;
                        GlobalData.member.ReAppNewRFID = cardRFID;
                    }
                    if (GlobalData.MemberMgmtWindow != null)
                    {
                        GlobalData.MemberMgmtWindow.ReAppNewCardNo = cardno;
                        GlobalData.MemberMgmtWindow.ReAppNewRFID = cardRFID;
                    }
                    this.DialogResult = true;
                    this.Close();
                    break;

                case EnumWinMemberRead.FastPayByMember:
                    memberInfo fpMem = new memberInfo();
                    // GetMemberInfo fills the passed object and returns whether a member matched
                    // the typed number or the card RFID.
                    if (MemberService.GetMemberInfo(cardno, cardRFID, fpMem))
                    {
                        // Only cards in the GOON state are accepted. Any other status blocks the
                        // member before the expiry check runs.
                        if (fpMem.CardStatus != (int)EnumMemberState.GOON)
                        {
                            CMessageBox.Show(Constants.MemberNotWork);
                            break;
                        }
                        if (GlobalData.SysParainfo.MemberValidFunc == OpenFlag.OpenStr)
                        {
                            // Expiry applies only when the feature flag is on, validflag is 1 and
                            // validdate is set to a real date. A card whose validdate is earlier
                            // than the current time from BaseService.GetNow is rejected.
                            if (fpMem.validflag == 1 && fpMem.validdate != null && fpMem.validdate != default(DateTime)
                            && BaseService.GetNow() > fpMem.validdate)
                            {
                                CMessageBox.Show(Constants.MemberValidWarning);
                                break;
                            }
                        }
                        // The main screen gets its own deep copy of the member. Member prices are
                        // reloaded before the total is recalculated, so the total reflects those
                        // prices.
                        GlobalData.main.memberInfo = fpMem.DeepClone();
                        GlobalData.main.ReloadPriceByMember();
                        GlobalData.main.CalculateTotalAmount();
                        this.DialogResult = true;
                        this.Close();
                    }
                    else
                        CMessageBox.Show(Constants.NoMember);
                    break;

                case EnumWinMemberRead.PayByMember:
                    memberInfo memberInfo = new memberInfo();
                    if (MemberService.GetMemberInfo(cardno, cardRFID, memberInfo))
                    {
                        if (memberInfo.CardStatus != (int)EnumMemberState.GOON)
                        {
                            CMessageBox.Show(Constants.MemberNotWork);
                            break;
                        }
                        if (GlobalData.SysParainfo.MemberValidFunc == OpenFlag.OpenStr)
                        {
                            if (memberInfo.validflag == 1 && memberInfo.validdate != null && memberInfo.validdate != default(DateTime)
                            && BaseService.GetNow() > memberInfo.validdate)
                            {
                                CMessageBox.Show(Constants.MemberValidWarning);
                                break;
                            }
                        }
                        // An existing member on the main screen is kept. Prices are reloaded only
                        // when none was attached, while the payment screen always receives this
                        // member below.
                        if (GlobalData.main.memberInfo == null)
                        {
                            GlobalData.main.memberInfo = memberInfo.DeepClone();
                            // In JustPayWay payments the member is attached to the main screen,
                            // but prices, the stored member prices and the payment amount are left
                            // unchanged.
                            if (GlobalData.payment.enumpayment != EnumPaymentType.JustPayWay)
                            {
                                GlobalData.main.ReloadPriceByMember();
                                GlobalData.main.CalculateTotalAmount();
                                GlobalData.main.DBUpdateMemberPrice();
                                GlobalData.payment.InitAmount();
                            }
                        }
                        // Payment keeps a separate deep copy, so later changes to one object do
                        // not reach the other.
                        GlobalData.payment.MemberInfo = memberInfo.DeepClone();
                        this.DialogResult = true;
                        this.Close();
                    }
                    else
                        CMessageBox.Show(Constants.NoMember);

                    break;

                case EnumWinMemberRead.PosMainInputMember:
                    memberInfo memberInfoForm = new memberInfo();
                    if (MemberService.GetMemberInfo(cardno, cardRFID, memberInfoForm))
                    {
                        if (memberInfoForm.CardStatus != (int)EnumMemberState.GOON)
                        {
                            CMessageBox.Show(Constants.MemberNotWork);
                            break;
                        }
                        if (GlobalData.SysParainfo.MemberValidFunc == OpenFlag.OpenStr)
                        {
                            if (memberInfoForm.validflag == 1 && memberInfoForm.validdate != null && memberInfoForm.validdate != default(DateTime)
                            && BaseService.GetNow() > memberInfoForm.validdate)
                            {
                                CMessageBox.Show(Constants.MemberValidWarning);
                                break;
                            }
                        }
                        // Same flow as fast pay: the main screen's member is replaced outright,
                        // and the payment screen is not touched.
                        GlobalData.main.memberInfo = memberInfoForm.DeepClone();
                        GlobalData.main.ReloadPriceByMember();
                        GlobalData.main.CalculateTotalAmount();

                        this.DialogResult = true;
                        this.Close();
                    }
                    else
                        CMessageBox.Show(Constants.NoMember);
                    break;

                case EnumWinMemberRead.TempPayByMember:
                    memberInfo tempMemberInfo = new memberInfo();
                    if (MemberService.GetMemberInfo(cardno, cardRFID, tempMemberInfo))
                    {
                        if (tempMemberInfo.CardStatus != (int)EnumMemberState.GOON)
                        {
                            CMessageBox.Show(Constants.MemberNotWork);
                            break;
                        }
                        if (GlobalData.SysParainfo.MemberValidFunc == OpenFlag.OpenStr)
                        {
                            if (tempMemberInfo.validflag == 1 && tempMemberInfo.validdate != null && tempMemberInfo.validdate != default(DateTime)
                            && BaseService.GetNow() > tempMemberInfo.validdate)
                            {
                                CMessageBox.Show(Constants.MemberValidWarning);
                                break;
                            }
                        }
                        // Same as PayByMember but with no JustPayWay exception. When no member was
                        // attached yet, prices, stored member prices and the payment amount are
                        // always refreshed.
                        if (GlobalData.main.memberInfo == null)
                        {
                            GlobalData.main.memberInfo = tempMemberInfo.DeepClone();
                            GlobalData.main.ReloadPriceByMember();
                            GlobalData.main.CalculateTotalAmount();
                            GlobalData.main.DBUpdateMemberPrice();
                            GlobalData.payment.InitAmount();
                        }
                        GlobalData.payment.MemberInfo = tempMemberInfo.DeepClone();
                        this.DialogResult = true;
                        this.Close();
                    }
                    else
                        CMessageBox.Show(Constants.NoMember);
                    break;
            }
        }
    }
}
