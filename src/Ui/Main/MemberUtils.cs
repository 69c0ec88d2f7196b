/*
 * Shared member lookup by card number. It shows a message and returns false when an error text is
 * given or the card is unknown. Otherwise it fills the caller's memberInfo and returns true.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.GlobalSettings
{
    /// <summary>
    /// 按卡号查询会员
    /// </summary>
    class MemberUtils
    {
        /// <summary>
        /// The single shared instance that GetInstance returns.
        /// </summary>
        private static MemberUtils instance = new MemberUtils();

        public static MemberUtils GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// 查询会员填入 info；errorMsg 不为空时只提示它
        /// </summary>
        public bool SearchMember(string cardNo, string errorMsg, memberInfo info)
        {
            if (!string.IsNullOrWhiteSpace(errorMsg))
            {
                CMessageBox.Show(errorMsg);
                return false;
            }
            // A lookup that succeeds but leaves ID at 0 also counts as not found.
            if (!MemberService.GetMemberInfo(cardNo, "", info) || info.ID == 0)
            {
                CMessageBox.Show(Constants.NoMember);
                return false;
            }
            return true;
        }
    }
}
