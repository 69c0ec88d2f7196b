/*
 * Window for setting up an account: it collects a display name, mobile number and a password
 * entered twice, then sends them with the stored sid and spid through ClientSynRequest.Active. If
 * that call returns a positive result, the window tells the user to log in, closes and exits the
 * application.
 */
using System;
using System.Windows;
using ZalroDex.Controls;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 设置账号密码
    /// </summary>
    public partial class Active : NewWindow
    {
        public Active()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Fills in the account and name fields and keeps sid and spid for the save call; the
        /// parameterless constructor leaves both as empty strings.
        /// </summary>
        public Active(string sid,string spid, string account,string name)
        {
            InitializeComponent();
            this.txtAccount.Text = account;
            this.inputName.Text = name;
            this.sid = sid;
            this.spid = spid;
        }
        string sid = "";
        string spid = "";


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void BtnShortCutCancel_Click(object a, RoutedEventArgs c)
        {
            this.Close();
        }

        private void BtnShortCutSave_Click(object a, RoutedEventArgs c)
        {
            // Validation and the request both use the trimmed values, so leading or trailing
            // spaces in passwords are dropped.
            string name = inputName.Text.Trim();
            string mobile = inputMobile.Text.Trim();
            string password = inputpass.Text.Trim();
            string password2 = inputpass2.Text.Trim();
            if (string.IsNullOrWhiteSpace(name))
            {
                CMessageBox.Show("请输入显示名称");
                return;
            }
            if (string.IsNullOrWhiteSpace(mobile))
            {
                CMessageBox.Show("请输入手机");
                return;
            }
            if (string.IsNullOrWhiteSpace(password))
            {
                CMessageBox.Show("请输入密码");
                return;
            }
            // Compares the trimmed values exactly, including case.
            if (!password.Equals(password2))
            {
                CMessageBox.Show("两次输入密码不一致");
                return;
            }

            var flag = ClientSynRequest.Active(sid, spid, name, mobile, password);
            // Any result of zero or below leaves the window open and shows no message.
            if (flag > 0)
            {
                CMessageBox.Show("用户已设置，请登录。");
                this.Close();
                AppGlobal.Exit();
            }
        }
    }
}
