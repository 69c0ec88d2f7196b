/*
 * Lets the cashier pick a payment method for a fixed amount and writes the choice into the
 * salePayWayInfo object passed in by the caller. The caller sees the result through that same
 * object once DialogResult is true. Reserve and deposit collections list their own payment
 * methods; every other type uses the general list.
 */
using System.Windows;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 选择收款方式，选定后写回调用方的付款记录
    /// </summary>
    public partial class SelectPayWay : NewWindow
    {
        private salePayWayInfo payWay;
        private decimal amt;
        private string type;

        public SelectPayWay(salePayWayInfo payWay, decimal amt, string type)
        {
            this.payWay = payWay;
            this.amt = amt;
            this.type = type;
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The amount is shown with two decimals, for example 8.5 as 8.50.
            txtAmt.Text = "收款金额：" + amt.ToString("0.00");
            // 订金、押金用自己的付款方式
            if (type == Constants.PAYTYPE_REVERVE || type == Constants.PAYTYPE_DEPOSIT)
            {
                lbPayWay.ItemsSource = DbService.GetRevervePayWayList();
            }
            else
            {
                lbPayWay.ItemsSource = DbService.GetPayWay();
            }
        }

        private void BtnShortCutOK_Click(object sender, RoutedEventArgs e)
        {
            paywayInfo pay = lbPayWay.SelectedItem as paywayInfo;
            if (pay == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
                return;
            }
            payWay.PayID = pay.ID;
            payWay.PayCode = pay.Code;
            payWay.PayName = pay.Name;
            // Both the payable and the received amount are set to the full amount, so this dialog
            // never produces change.
            payWay.PayAmt = amt;
            payWay.RRAmt = amt;
            // An empty voucher box stores an empty string.
            payWay.Voucher = txtVoucher.Text.Trim();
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
