/*
 * Gates a pickup on an SMS code. Send creates a code and passes it with the mobile number to
 * ClientSynRequest.GetSMSCode. OK succeeds only when the trimmed input equals the most recent
 * code.
 */
using System;
using System.Windows;
using ZalroDex.Controls;

namespace ZalroDex.Ui.Main.CargoManage
{
    /// <summary>
    /// 出库短信验证：向寄存人手机发送验证码，输入正确后才可出库
    /// </summary>
    public partial class SMSWarning : NewWindow
    {
        private string mobile;
        /// <summary>
        /// Null until Send is pressed. Each press replaces it, so only the newest code is accepted.
        /// </summary>
        private string code;

        public SMSWarning(string title, string mobile)
        {
            this.mobile = mobile;
            InitializeComponent();
            Title = title;
            txtMobile.Text = "手机：" + mobile;
        }

        private void BtnSend_Click(object sender, RoutedEventArgs e)
        {
            // 四位数字验证码，1000 至 9999
            code = new Random().Next(1000, 10000).ToString();
            ClientSynRequest.GetSMSCode(mobile, code);
        }

        private void BtnShortCutOK_Click(object sender, RoutedEventArgs e)
        {
            // The blank check rejects OK before any code has been sent, even when the input is
            // also empty.
            if (string.IsNullOrWhiteSpace(code) || inputCode.Text.Trim() != code)
            {
                CMessageBox.Show("输入的验证码错误");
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
