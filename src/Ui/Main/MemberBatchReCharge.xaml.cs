/*
 * Recharges every member card in a card-number range by the same amount. It validates the amount
 * and payment method, then loads the cards in the range into a list. It sets each card's amount
 * and submits all cards in one batch call, closing only when that call does not fail.
 */
using System.Collections.Generic;
using System.Windows;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Online;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 按卡号段批量充值，每张卡充同样金额
    /// </summary>
    public partial class MemberBatchReCharge : NewWindow
    {
        public MemberBatchReCharge()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            cbPayWay.ItemsSource = DbService.GetPayWay();
        }

        private void BtnShortCutOK_Click(object sender, RoutedEventArgs e)
        {
            decimal amt;
            // The amount must parse and be greater than zero.
            if (!decimal.TryParse(inputAmt.Text.Trim(), out amt) || amt <= 0)
            {
                CMessageBox.Show(Constants.PaymentHigherZero);
                return;
            }
            paywayInfo payway = cbPayWay.SelectedItem as paywayInfo;
            if (payway == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
                return;
            }
            List<memberInfo> members = new List<memberInfo>();
            // QueryStockList fills members from the start and end card numbers as typed. An empty
            // result stops here.
            MemberOnlineService.QueryStockList(inputStart.Text.Trim(), inputEnd.Text.Trim(), members);
            if (members.Count <= 0)
            {
                CMessageBox.Show(Constants.NoMember);
                return;
            }
            foreach (memberInfo member in members)
            {
                member.RechargeAmt = amt;
                // The gift amount is zeroed so each card is credited only the entered amount.
                member.giveamt = 0;
            }
            // 业务类型 2：按每张卡自己的充值金额记入本地余额
            if (MemberOnlineService.BatchOperateMember(members, amt * members.Count, 0, payway, 2) < 0)
            {
                // A negative result keeps the dialog open. The total passed to the batch call is
                // the amount times the card count, so 3 cards at 50 gives 150.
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
