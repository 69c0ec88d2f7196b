/*
 * Lets the operator look up a member by a typed key before storing goods. A successful search
 * stores the member in the public memberInfo field. OK closes with true only once the last search
 * has succeeded.
 */
using System.Windows;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main.CargoManage
{
    /// <summary>
    /// 寄存时查询会员，确定后调用方读取 memberInfo
    /// </summary>
    public partial class CargoMemberQuery : NewWindow
    {
        /// <summary>
        /// The caller reads this after ShowDialog returns true. It is null whenever the last search
        /// failed.
        /// </summary>
        public memberInfo memberInfo;

        public CargoMemberQuery()
        {
            InitializeComponent();
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            memberInfo member = new memberInfo();
            string key = inputMember.Text.Trim();
            // A blank key skips the lookup. A lookup that returns true but leaves ID at 0 also
            // counts as no member.
            if (string.IsNullOrWhiteSpace(key) || !MemberService.GetMemberInfo(key, "", member) || member.ID == 0)
            {
                // Clearing here means a failed search after a good one blocks OK, instead of
                // keeping the earlier member.
                memberInfo = null;
                txtMember.Text = "";
                CMessageBox.Show(Constants.NoMember);
                return;
            }
            memberInfo = member;
            txtMember.Text = member.CardNo + "  " + member.CardName + "  " + member.Mobile;
        }

        private void BtnShortCutOK_Click(object sender, RoutedEventArgs e)
        {
            if (memberInfo == null)
            {
                CMessageBox.Show(Constants.SelectMemberFirst);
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
