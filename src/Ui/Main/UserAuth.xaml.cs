/*
 * Asks for an employee code and password, and lets AccountDbService decide whether that employee
 * holds the required right, given as an auth type plus a number. The permission constructor uses
 * the Permission type with the enum's numeric value; the other constructor takes both directly. On
 * success, the user is stored in ReturnAuthUser before DialogResult is set.
 */
using System;
using System.Windows;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 权限授权：输入员工号和密码，按本地员工资料检查该员工是否有所需权限。
    /// 通过后 DialogResult 为 true，ReturnAuthUser 为授权员工。
    /// </summary>
    public partial class UserAuth : NewWindow
    {
        private EnumUserAuth authType = EnumUserAuth.Permission;
        private decimal chkNums;

        public userInfo ReturnAuthUser { get; private set; }

        public UserAuth(EnumPermission permission)
        {
            InitializeComponent();
            chkNums = (int)permission;
        }

        public UserAuth(EnumUserAuth enumuser, decimal chknums)
        {
            InitializeComponent();
            authType = enumuser;
            chkNums = chknums;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            TxtCode.Focus();
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            string message;
            // The code is trimmed, but the password is passed exactly as typed.
            userInfo user = AccountDbService.CheckAuthUser(TxtCode.Text.Trim(), TxtPassword.Password, authType, chkNums, out message);
            if (user == null)
            {
                // On failure, the message from the check is shown and the window stays open for
                // another try.
                CMessageBox.Show(message);
                return;
            }
            ReturnAuthUser = user;
            // Setting DialogResult closes a window shown with ShowDialog.
            DialogResult = true;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
