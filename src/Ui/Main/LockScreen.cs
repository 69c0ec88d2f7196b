/*
 * Maximized, topmost dialog that cannot be closed until the logged-in user's password is entered.
 */
using System.Windows;
using System.Windows.Controls;
using ZalroDex.Controls;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 锁屏：输入登录密码才能解锁
    /// </summary>
    public class LockScreen : MainDialog
    {
        /// <summary>
        /// Set only by a correct password, and checked by the Closing handler.
        /// </summary>
        private bool unlocked = false;

        public LockScreen() : base("锁屏")
        {
            WindowState = WindowState.Maximized;
            Topmost = true;
            AddText(BaseService.GetLoginUserName() + " 已锁屏，请输入密码解锁");
            PasswordBox password = new PasswordBox { MinHeight = 30 };
            Body.Children.Add(password);
            AddButton("解锁", () =>
            {
                if (password.Password != BaseService.GetLoginPW())
                {
                    CMessageBox.Show("密码不正确");
                    return false;
                }
                // This must be set before returning true. Setting DialogResult raises Closing,
                // which cancels the close while this flag is still false.
                unlocked = true;
                return true;
            }).IsDefault = true;
            // Every close attempt is cancelled before unlock, including Alt+F4 and the title-bar
            // close button.
            Closing += (s, e) => e.Cancel = !unlocked;
        }
    }
}
