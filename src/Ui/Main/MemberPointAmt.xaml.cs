/*
 * A dialog that exchanges a member's points for an amount on the current receipt. The caller must
 * assign PayWayInfo before showing it, because CalcExchangeAmt reads its CPoint and CAmt rate and
 * a successful save writes the results back into it. Window_Loaded creates an empty memberInfo and
 * hands it to the card search. Each change to the points box recomputes the amount. Saving
 * validates both numbers and asks for confirmation, then deducts the points through MemberService.
 * Only when that call returns above zero does it fill PayWayInfo and close with DialogResult true.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.GlobalSettings;
using ZalroDex.Service;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// MemberPointAmt.xaml 的交互逻辑
    /// </summary>
    public partial class MemberPointAmt : NewWindow
    {
        /// <summary>
        /// Must be set by the caller. Once memberInfo exists, the first text change dereferences
        /// it.
        /// </summary>
        public paywayInfo PayWayInfo;
        public MemberPointAmt()
        {
            InitializeComponent();
        }
        
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A fresh object on every load leaves no member from an earlier use. The null check in
            // CalcExchangeAmt only guards text changes that arrive before this runs.
            memberInfo = new memberInfo();
            inputMember.Focus();
        }

        private memberInfo _memberinfo;
        public memberInfo memberInfo
        {
            get { return _memberinfo; }
            set { _memberinfo = value; NotifyPropertyChanged("memberInfo"); }
        }

        private void btnSearchMember_Click(object sender, RoutedEventArgs e)
        {
            var CardNo = inputMember.Text.Trim();
            string ErrorMsg = "";
            // A blank card number does not stop the search. The call still runs, and only the
            // message passed to it differs.
            if (string.IsNullOrWhiteSpace(CardNo))
            {
                ErrorMsg = Constants.MemberPleaseInputHYKOrMix;
            }
            if (MemberUtils.GetInstance().SearchMember(CardNo, ErrorMsg, memberInfo))
            {
                txtCPoint.Focus();
                //防止二次提示设置会员状态频繁
                inputMember.Text = string.Empty;
                // The amount box is cleared so it cannot keep a value computed for a previous
                // member.
                txtCAmt.Text = string.Empty;
            }
        }

        private void BtnShortCutCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }

        private void BtnShortCutSave_Click(object sender, RoutedEventArgs e)
        {
            string amtText = txtCAmt.Text.Trim();
            string pointText = txtCPoint.Text.Trim();
            if (string.IsNullOrWhiteSpace(amtText) || string.IsNullOrWhiteSpace(pointText))
            {
                CMessageBox.Show("请输入兑换积分和兑换金额数据");
                return;
            }
            // Text the input filter lets through but that is no whole number, such as "1.5" or
            // "-", is refused like a non-positive value.
            int point, amt;
            if (!int.TryParse(pointText, out point) || !int.TryParse(amtText, out amt) || point <= 0 || amt <= 0)
            {
                CMessageBox.Show("兑换积分和兑换金额必须为正数");
                return;
            }

            var result = CMessageBox.Show("当前小票积分兑换：积分" + pointText + " 金额" + amtText + " ？", "温馨提示", CMessageBoxButton.YesNO);
            if (result != CMessageBoxResult.Yes) return;
            var remark = "兑换金额：" + amtText + "元";
            // Points are passed negated, so entering 100 deducts -100. A return value above zero
            // is taken as success.
            if (MemberService.MemberPoint(memberInfo,point*-1,remark)>0)
            {
                PosLogProcess.NotesToFile("会员" + memberInfo.CardNo + " 在当前小票积分兑换：积分" + pointText + " 金额" + amtText);
                // These values are written only on success, so the caller should read them only
                // when DialogResult is true.
                PayWayInfo.SaleCPoint = point;
                PayWayInfo.SaleCAmt = amt;
                PayWayInfo.MemberID = memberInfo.ID;
                DialogResult = true;
                this.Close();
            }
            else
            {
                CMessageBox.Show("小票积分兑换错误，请重试！");
            }
            
        }

        /// <summary>
        /// Computes the amount as whole multiples of the point rate. Example: with CPoint 100 and
        /// CAmt 5, an input of 250 gives multiple 2 and an amount of 10. If CPoint or CAmt is not
        /// positive, or the text does not parse, the amount stays 0.
        /// </summary>
        private void CalcExchangeAmt()
        {
            if (memberInfo == null) return;
            decimal PayAmt = 0;
            if (memberInfo.NowZF <= 0) PayAmt = 0;

            if (PayWayInfo.CPoint > 0 && PayWayInfo.CAmt > 0)
            {
                var pointText = txtCPoint.Text.Trim();
                decimal points;
                if (!string.IsNullOrWhiteSpace(pointText) && decimal.TryParse(pointText, out points))
                {
                    // Input above the member's balance is clamped to the balance's whole part and
                    // written back to the box. For example, 180 typed against a balance of 150.5
                    // becomes 150.
                    if (points > memberInfo.NowZF)
                    {
                        points = (int)memberInfo.NowZF;
                        txtCPoint.Text = points.ToString();
                    }
                    if (points <= 0)
                    {
                        PayAmt = 0;
                    }
                    else
                    {
                        // The cast truncates toward zero, so leftover points below one full CPoint
                        // earn nothing.
                        int multiple = (int)(points / PayWayInfo.CPoint);
                        PayAmt = multiple * PayWayInfo.CAmt;
                    }
                }
            }
            // Always overwrites the amount box, even with 0, so a typed amount does not survive a
            // change to the points.
            txtCAmt.Text = PayAmt.ToString();
        }


        #region 私有事件
        private void inputMember_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // The handler never reads its sender or arguments, so nulls are passed.
                btnSearchMember_Click(null, null);
            }
        }
        //小票积分
        private void txtKeyUp(object sender, TextChangedEventArgs e)
        {
            CalcExchangeAmt();
        }
        private void txtKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    // Enter in these boxes saves directly and goes through the same validation and
                    // confirmation.
                    BtnShortCutSave_Click(null, null);
                    break;
                default:
                    break;
            }
        }

        private void txPreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("[^0-9.-]+");
            // The whole composed text is rejected if it contains anything other than digits, '.'
            // or '-'.
            if (re.IsMatch(e.Text))
            {
                e.Handled = true;
            }
            else e.Handled = false;
        }
        private void txtCPointPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Blocks spaces in the box at the key level.
            if (e.Key == Key.Space) e.Handled = true;
        }
        #endregion
    }
}
