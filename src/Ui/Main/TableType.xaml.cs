/*
 * A WPF dialog adds or edits one table-type record and saves it through ClientSynRequest.
 * Window_Loaded loads all table types for Card.SID into TableTypeList and sets the title and
 * buttons for the mode. Save checks the name, asks before keeping a duplicate, sets the IDs and
 * sync flag, and returns 1 on success or -1 otherwise. The Save buttons set DialogResult from that
 * result.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Controls;
namespace ZalroDex.Ui.Main
{
    public partial class TableType : NewWindow
    {
        private string _title;
        public virtual string title
        {
            get
            {
                return this._title;
            }
            set
            {
                this._title = value;
                this.NotifyPropertyChanged("title");
            }
        }
        private global::ZalroDex.Entity.tableTypeInfo _tableTypeInfo;
        public global::ZalroDex.Entity.tableTypeInfo tableTypeInfo
        {
            get
            {
                return this._tableTypeInfo;
            }
            set
            {
                this._tableTypeInfo = value;
                this.NotifyPropertyChanged("tableTypeInfo");
            }
        }
        /// <summary>
        /// True selects insert mode; only the constructor that takes an existing record clears it.
        /// </summary>
        private bool _isNewInfo = true;
        /// <summary>
        /// Set once save-and-add succeeds, so Cancel still returns true after something was saved.
        /// </summary>
        private bool _saveAndAdd = false;
        /// <summary>
        /// Filled in Window_Loaded; Save reads it for the duplicate check, so loading must come
        /// first.
        /// </summary>
        List<tableTypeInfo> TableTypeList;
        public TableType()
        {
            this.InitializeComponent();
            this.tableTypeInfo = new tableTypeInfo();
        }

        public TableType(tableTypeInfo info)
        {
            this.InitializeComponent();
            this._isNewInfo = false;
            // Edits go to the object returned by DeepClone, not to the passed instance.
            this.tableTypeInfo = info.DeepClone();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //取得全部数据，用于验证名称是有重复
            TableTypeList = DbService.QueryTableType(Card.SID).ToList();
            
            if (_isNewInfo)
            {
                title = "台桌信息";
                inputName.Focus();
            }
            else
            {
                title = "修改台桌信息";
                // Save-and-add is only offered when adding records.
                BtnShortCutSaveAdd.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 关闭窗口 若已通过保存并新增保存过数据 DialogResult为true 否则为false
        /// </summary>
        void BtnShortCutCancel_Click(object sender, RoutedEventArgs e)
        {
            if (_saveAndAdd)
            {
                DialogResult = true;
            }
            else
            {
                DialogResult = false;
            }
            this.Close();
        }

        void BtnShortCutSave_Click(object sender, RoutedEventArgs e)
        {
            if (Save() > 0)
            {
                DialogResult = true;
                this.Close();
            }
        }
        /// <summary>
        /// 保存当前窗口数据并继续添加 不关闭窗口 只清空窗口的数据
        /// </summary>
        void BtnShortCutSaveAdd_Click(object sender, RoutedEventArgs e)
        {
            if (Save() > 0)
            {
                // The blank record replaces the saved one, and _isNewInfo stays true, so the next
                // save inserts again.
                tableTypeInfo = new tableTypeInfo();
                _saveAndAdd = true;
                inputName.Focus();
            }
        }
        /// <summary>
        /// 保存当前窗口数据,名称与已有台桌重复时询问是否继续保存
        /// 返回大于0表示有数据被保存,否则没有保存
        /// </summary>
        int Save()
        {
            if (string.IsNullOrWhiteSpace(tableTypeInfo.Name))
            {
                CMessageBox.Show(Constants.InputNameFirst);
                return -1;
            }

            tableTypeInfo existing = null;
            if (_isNewInfo)
            {
                existing = TableTypeList.FirstOrDefault(d => d.Name == tableTypeInfo.Name);
            }
            else
            {
                // The record's own ID is excluded, so renaming record 5 to its current name finds
                // no duplicate, while another record with that name does.
                existing = TableTypeList.FirstOrDefault(d => d.Name == tableTypeInfo.Name && !(d.ID == tableTypeInfo.ID));
            }
            if (existing != null)
            {
                var message = "台桌 " + tableTypeInfo.Name + " 已经存在,继续保存吗?";
                var answer = CMessageBox.Show(message, "台桌存在", CMessageBoxButton.YesNO);
                if (answer == CMessageBoxResult.No)
                {
                    return -1;
                }
            }
            if (_isNewInfo)
            {
                tableTypeInfo.SPID = Card.SPID;
                tableTypeInfo.SID = Card.SID;
                tableTypeInfo.AppUpdateFlag = (int)AppUpdateFlag.Insert;
            }
            else
            {
                // A record still flagged Insert keeps that flag, so it is still inserted; any
                // other flag becomes Update.
                if (!(tableTypeInfo.AppUpdateFlag == (int)AppUpdateFlag.Insert))
                {
                    tableTypeInfo.AppUpdateFlag = (int)AppUpdateFlag.Update;
                }
            }
            var result = ClientSynRequest.UpdateTableTypeInfo(tableTypeInfo);
            // An empty or whitespace reply means success; any other text is shown as the error,
            // and Save returns -1.
            if (!String.IsNullOrWhiteSpace(result))
            {
                CMessageBox.Show(result);
                return -1;
            }
            return 1;
        }
    }
}
