/*
 * A dialog that either creates a spec record or edits a DeepClone of an existing one, with the
 * form bound through the notifying title and specInfo properties. On load it fetches the spec list
 * for GlobalData.AdminSPID and sets the title by mode. Save checks the name, asks before allowing
 * a duplicate name, sets SPID and the update flag, then sends the record through
 * ClientSynRequest.UpdateSpecInfo. The save, save-and-add and cancel buttons set DialogResult from
 * whether anything was saved.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Window = ZalroDex.Controls.NewWindow;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// Spec.xaml 的交互逻辑
    /// </summary>
    public partial class Spec : Window
    {
        public virtual string title
        {
            get { return _title; }
            set
            {
                _title = value;
                base.NotifyPropertyChanged(Conf.Conf8);
            }
        }
        string _title;

        public specInfo specInfo
        {
            get { return _specInfo; }
            set
            {
                _specInfo = value;
                base.NotifyPropertyChanged(Conf.Conf29);
            }
        }
        private specInfo _specInfo;

        /// <summary>
        /// Loaded once in Window_Loaded and used only for the duplicate-name check in Save; it is
        /// not refreshed after saves.
        /// </summary>
        List<specInfo> SpecInfoList;

        /// <summary>
        /// 用于新增
        /// </summary>
        public Spec()
        {
            isInsert = true;
            this.specInfo = new specInfo();
            InitializeComponent();
        }

        /// <summary>
        /// 用于修改,编辑传入规格的副本
        /// </summary>
        public Spec(specInfo info)
        {
            isInsert = false;
            // Editing a clone leaves the caller's object unchanged when the dialog is cancelled.
            this.specInfo = info.DeepClone();
            InitializeComponent();
        }
        bool isInsert = false;//是否是新增
        /// <summary>
        /// Set only after a successful save-and-add, so that cancelling still reports a change to
        /// the caller.
        /// </summary>
        bool IsNew = false;//是否已保存并新增过
        #region 事件
        /// <summary>
        /// Window加载事件 ==>里面判断是新是改
        /// </summary>
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SpecInfoList = new List<specInfo>();
            DbService.GetSpecInfoList(GlobalData.AdminSPID, SpecInfoList);

            if (isInsert)
            {
                title = Conf65.Conf111;
                inputName.Focus();
            }
            else
            {
                title = Conf65.Conf22;
                // Hidden in edit mode because save-and-add swaps in a blank record while isInsert
                // stays false.
                BtnShortCutSaveAdd.Visibility = Visibility.Collapsed;//新增按钮
            }
        }

        /// <summary>
        /// 保存按钮,ui按钮触发
        /// </summary>
        void BtnShortCutSave_Click(object a, RoutedEventArgs c)
        {
            if (Save() > 0)
            {
                this.DialogResult = true;
                this.Close();
            }
        }

        // 保存数据。名称为空或重名且不覆盖时返回-1,成功返回1
        int Save()
        {
            if (string.IsNullOrWhiteSpace(specInfo.Name))
            {
                CMessageBox.Show(Constants.InputNameFirst);
                return -1;
            }
            specInfo Spec = null;
            if (isInsert)
            {
                // In insert mode any existing entry with the same name counts as a duplicate.
                Spec = SpecInfoList.FirstOrDefault(a => a.Name == specInfo.Name);
            }
            else
            {
                // Excludes the record's own ID, so keeping a name unchanged is not a duplicate:
                // when editing ID 5 "Large", only another ID named "Large" triggers the prompt.
                Spec = SpecInfoList.FirstOrDefault(a => a.Name == specInfo.Name && a.ID != specInfo.ID);
            }
            if (Spec != null)
            {
                string szTmp = "规格名称:" + specInfo.Name + "重复,覆盖创建?";
                // Yes continues the save despite the duplicate; No returns -1 and keeps the dialog
                // open.
                CMessageBoxResult result = (CMessageBox.Show(szTmp, Constants.Prompt, CMessageBoxButton.YesNO));
                if (result == CMessageBoxResult.No)
                {
                    return -1;
                }
            }
            if (isInsert)
            {
                specInfo.SPID = GlobalData.AdminSPID;
                specInfo.AppUpdateFlag = (int)AppUpdateFlag.Insert;
            }
            else
            {
                // A record whose flag is still Insert keeps it; any other flag becomes Update.
                if (specInfo.AppUpdateFlag != (int)AppUpdateFlag.Insert)
                {
                    specInfo.AppUpdateFlag = (int)AppUpdateFlag.Update;
                }
            }
            String ret = ClientSynRequest.UpdateSpecInfo(specInfo, isInsert);
            // A non-empty return is treated as an error message, shown to the user, and the save
            // fails.
            if (!String.IsNullOrWhiteSpace(ret))
            {
                CMessageBox.Show(ret);
                return -1;
            }

            if (isInsert)
            {
                // Every open Product window receives the ID that specInfo holds after the update
                // call.
                foreach (Product product in Application.Current.Windows.OfType<Product>())
                {
                    product.LastSpecID = specInfo.ID;
                }
            }
            return 1;
        }

        /// <summary>
        /// 保存并新增,ui按钮触发
        /// </summary>
        void BtnShortCutSaveAdd_Click(object a, RoutedEventArgs c)
        {
            if (Save() > 0)
            {
                // Replacing the bound object clears the form; isInsert stays true, so the next
                // Save inserts again.
                specInfo = new specInfo();
                IsNew = true;
                inputName.Focus();
            }
        }

        /// <summary>
        /// 取消按钮,ui按钮触发
        /// 已保存并新增过则返回true,否则返回false,然后关闭页面
        /// </summary>
        void BtnShortCutCancel_Click(object a, RoutedEventArgs c)
        {
            if (IsNew)
            {
                this.DialogResult = true;
            }
            else
            {
                this.DialogResult = false;
            }
            this.Close();
        }
        #endregion
    }
}
