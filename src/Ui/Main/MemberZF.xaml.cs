/*
 * Moves balance from one member card to another. Each search button looks up a card and keeps the
 * result in fromMember or toMember. The OK button checks both cards and the amount, then deducts
 * the amount from the source card and returns it to the target card under one shared operation
 * bill number.
 */
using System.Windows;
using System.Windows.Controls;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Online;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 会员余额转移：从一张卡扣除余额，转入另一张卡
    /// </summary>
    public partial class MemberZF : NewWindow
    {
        private memberInfo fromMember;
        private memberInfo toMember;

        public MemberZF()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A blank card number, a failed lookup and a record whose ID is 0 all count as not found:
        /// the label is cleared and null is returned, so a failed search also drops the earlier
        /// pick. On success the label shows the card name and the balance with two decimals, e.g.
        /// 12.5 shows as 12.50.
        /// </summary>
        private memberInfo SearchMember(string cardNo, TextBlock txt)
        {
            memberInfo member = new memberInfo();
            if (string.IsNullOrWhiteSpace(cardNo) || !MemberService.GetMemberInfo(cardNo.Trim(), "", member) || member.ID == 0)
            {
                txt.Text = "";
                CMessageBox.Show(Constants.NoMember);
                return null;
            }
            txt.Text = member.CardName + "  余额：" + member.NowMoney.ToString("0.00");
            return member;
        }

        private void BtnSearchFrom_Click(object sender, RoutedEventArgs e)
        {
            fromMember = SearchMember(inputFrom.Text, txtFrom);
        }

        private void BtnSearchTo_Click(object sender, RoutedEventArgs e)
        {
            toMember = SearchMember(inputTo.Text, txtTo);
        }

        private void BtnShortCutOK_Click(object sender, RoutedEventArgs e)
        {
            // Picking the same card on both sides gets the same message as a missing card.
            if (fromMember == null || toMember == null || fromMember.ID == toMember.ID)
            {
                CMessageBox.Show(Constants.SelectMemberFirst);
                return;
            }
            decimal amt;
            if (!decimal.TryParse(inputAmt.Text.Trim(), out amt) || amt <= 0)
            {
                CMessageBox.Show(Constants.PaymentHigherZero);
                return;
            }
            // NowMoney is the balance loaded by the last search of the source card.
            if (amt > fromMember.NowMoney)
            {
                CMessageBox.Show(Constants.MemberAmountNotEnoughPay);
                return;
            }
            // Both members carry the same bill number, so both service calls share one operation
            // number.
            string billNo = BaseService.GetMemberOperBillNo();
            fromMember.BillNo = billNo;
            toMember.BillNo = billNo;
            // A negative result from either call ends here and leaves the window open.
            if (MemberOnlineService.DeleteMemberBalance(fromMember, amt, 0) < 0)
            {
                return;
            }
            if (MemberOnlineService.ReturnMemberBalance(toMember, amt, 0) < 0)
            {
                return;
            }
            DialogResult = true;
            this.Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }
    }
}
