/*
 * Dialog to add or edit a member type. The constructor starts from either a new record or the
 * object DeepClone returns. Save stamps identity, status and sync flag on the record and sends it
 * to ClientSynRequest.UpdateMemberType. A non-blank reply is an error message and keeps the dialog
 * open.
 */
using System.Collections.Generic;
using System.Windows;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 会员类型新增、修改
    /// </summary>
    public partial class MemberType : NewWindow
    {
        public memberTypeInfo TypeInfo { get; set; }

        public MemberType()
        {
            // New types start with Discount 100.
            TypeInfo = new memberTypeInfo();
            TypeInfo.Discount = 100;
            InitializeComponent();
        }

        /// <summary>
        /// 修改：编辑传入类型的副本
        /// </summary>
        public MemberType(memberTypeInfo info)
        {
            // The form edits the object DeepClone returns; the caller's info is not assigned to
            // TypeInfo.
            TypeInfo = info.DeepClone();
            InitializeComponent();
        }

        private void BtnShortCutSave_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(TypeInfo.Name))
            {
                CMessageBox.Show(Constants.InputNameFirst);
                return;
            }
            // ID 0 marks a new record, which gets the shop ids, status 1 and the Insert flag.
            if (TypeInfo.ID == 0)
            {
                TypeInfo.SID = GlobalData.SID;
                TypeInfo.SPID = GlobalData.SPID;
                TypeInfo.Status = 1;
                TypeInfo.AppUpdateFlag = (int)AppUpdateFlag.Insert;
            }
            else if (TypeInfo.AppUpdateFlag != (int)AppUpdateFlag.Insert)
            {
                // A record already flagged Insert stays Insert rather than becoming Update.
                TypeInfo.AppUpdateFlag = (int)AppUpdateFlag.Update;
            }
            TypeInfo.UpdateTime = BaseService.GetNow();
            List<memberTypeInfo> list = new List<memberTypeInfo>();
            list.Add(TypeInfo);
            // The record is sent as a one-item list.
            string result = ClientSynRequest.UpdateMemberType(list);
            if (!string.IsNullOrWhiteSpace(result))
            {
                CMessageBox.Show(result);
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
