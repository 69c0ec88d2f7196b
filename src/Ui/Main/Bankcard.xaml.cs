/*
 * A dialog for entering the amount actually received. The constructor stores the payway and the
 * amount due in total. Loading copies total into totalOrg and fills both text boxes. Save parses
 * TxtNow into total, and for the bank payway it refuses any amount above totalOrg. DialogResult is
 * true only when save passes every check.
 */
using ZalroDex.Controls;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// Bankcard.xaml 的交互逻辑
    /// </summary>
    public partial class BankCard : NewWindow
    {
        public BankCard()
        {
            InitializeComponent();
        }

        ZalroDex.Entity.paywayInfo payinFo;
        public BankCard(ZalroDex.Entity.paywayInfo pay,decimal amt)
        {
            payinFo = pay;
            // total is set before InitializeComponent and is read again in Window_Loaded.
            this.total = amt;
            InitializeComponent();
        }
        public virtual decimal total { get; set; } = 0;

        public virtual decimal totalOrg { get; set; } = 0;

        public virtual string Tips { get; set; } = string.Empty;
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = this;
            grid.DataContext = new GlobalData();
            txtTips.DataContext = this;
            TxtNow.DataContext = this;
            // totalOrg keeps the amount due as it was at load time, because total is overwritten
            // on save. With the parameterless constructor both stay 0 and payinFo stays null.
            totalOrg = total;
            TxtDuein.Text = total.ToString();
            TxtNow.Text = total.ToString();
        }

        private void BtnShortCutCancel_Click(object a, RoutedEventArgs c)
        {
            Close();
        }

        private void BtnShortCutSave_Click(object a, RoutedEventArgs c)
        {
            if (!string.IsNullOrWhiteSpace(TxtNow.Text.Trim()))
            {
                // Text that is not a number, such as "12a", is refused with the same prompt.
                decimal amount;
                if (!decimal.TryParse(TxtNow.Text.Trim(), out amount))
                {
                    CMessageBox.Show("请填写消费金额！");
                    return;
                }
                total = amount;
            }
            else
            {
                CMessageBox.Show("请填写消费金额！");
                return;
            }
            // With a null payinFo the cap is skipped, so any parsed amount is accepted.
            if(payinFo != null)
            {
                if(payinFo.Code == Constants.PAY_BANK)
                {
                    // For example, with 100 due, entering 120 is refused and entering 80 is
                    // accepted.
                    if(total > totalOrg)
                    {
                        CMessageBox.Show("本次收款金额不能大于应收金额！");
                        return;
                    }
                }
            }
            this.DialogResult = true;
            Close();
        }
    }
}
