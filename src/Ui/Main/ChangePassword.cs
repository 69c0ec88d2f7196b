/*
 * Changes either the operator's password or a member's. It first checks the old password and that
 * both new entries match. An operator change is then saved locally. A member change is handed as
 * one updatePwdInfo to every open Member or MemberMgmt window.
 */
using System.Windows;
using System.Windows.Controls;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 改谁的密码
    /// </summary>
    public enum EnumChangePassword
    {
        User,
        Member,
        MemberSearch,
    }

    /// <summary>
    /// 修改密码：操作员的密码直接存到本地；会员的新旧密码交给打开它的会员窗口（UpdatePwdInfo）
    /// </summary>
    public class ChangePassword : MainDialog
    {
        /// <summary>
        /// The password argument is the current password to compare against. Any type other than
        /// User, including MemberSearch, takes the member path.
        /// </summary>
        public ChangePassword(EnumChangePassword type, string password) : base("修改密码")
        {
            PasswordBox oldPassword = Password("原密码");
            PasswordBox newPassword = Password("新密码");
            PasswordBox newPassword2 = Password("确认新密码");
            AddOkCancel(() =>
            {
                // A null current password is compared as empty, so an empty old-password box
                // passes in that case.
                if ((password ?? "") != oldPassword.Password)
                {
                    CMessageBox.Show("原密码不正确");
                    return false;
                }
                if (newPassword.Password != newPassword2.Password)
                {
                    CMessageBox.Show("两次输入的新密码不一致");
                    return false;
                }
                if (type == EnumChangePassword.User)
                {
                    // The in-memory password is set first. The dialog closes only if
                    // UpdateUserPassword reports at least one changed row.
                    BaseService.PassWord = newPassword.Password;
                    return DbService.UpdateUserPassword(BaseService.GetLoginUserCode(), newPassword.Password) > 0;
                }
                updatePwdInfo info = new updatePwdInfo { oldpass = oldPassword.Password, password = newPassword.Password };
                // Every open window of either type receives the same info object. Returning true
                // closes this dialog whether or not any such window was found.
                foreach (Window window in Application.Current.Windows)
                {
                    if (window is Member member)
                    {
                        member.UpdatePwdInfo = info;
                    }
                    else if (window is MemberMgmt memberMgmt)
                    {
                        memberMgmt.UpdatePwdInfo = info;
                    }
                }
                return true;
            });
        }

        private PasswordBox Password(string label)
        {
            AddText(label);
            PasswordBox box = new PasswordBox { MinHeight = 30 };
            Body.Children.Add(box);
            return box;
        }
    }
}
