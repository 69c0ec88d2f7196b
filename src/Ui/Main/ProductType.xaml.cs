/*
 * Dialog for adding a new product type or editing an existing one. The constructors set the
 * add/edit mode and the working typeInfo. Window_Loaded then loads the current session's types for
 * duplicate-name checks and sets the title. Both save buttons go through Save, which rejects the
 * save when offline or when the name is blank, and warns on duplicate names. It then submits
 * through ClientSynRequest. Cancel reports success if any save-and-add succeeded earlier.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// ProductType.xaml 的交互逻辑
    /// </summary>
    public partial class ProductType : NewWindow
    {
        public virtual string title
        {
            get { return _title; }
            set
            {
                _title = value;
                NotifyPropertyChanged(nameof(title));
            }
        }
        private string _title;

        public typeInfo typeInfo
        {
            get { return _typeInfo; }
            set
            {
                _typeInfo = value;
                NotifyPropertyChanged(nameof(typeInfo));
            }
        }
        private typeInfo _typeInfo;


        private bool isAdd = false;
        private List<typeInfo> ProductList;
        private bool isSaveAdd = false;


        public ProductType()
        {
            isAdd = true;
            typeInfo = new typeInfo();
            InitializeComponent();
        }

        public ProductType(typeInfo info)
        {
            isAdd = false;
            // Edits apply to the result of DeepClone, not to the passed object itself.
            typeInfo = info.DeepClone();
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded once per window; Save checks names against this list, and it is not reloaded
            // after a save-and-add.
            ProductList = DbService.QueryProductType(AppContext.CurrentSession.SPID).ToList();
            if (isAdd)
            {
                title = "添加商品菜单";
                inputName.Focus();
            }
            else
            {
                title = "编辑商品菜单";
                // Save-and-add is only offered in add mode.
                BtnShortCutSaveAdd.Visibility = Visibility.Collapsed;
            }
        }

        private void BtnShortCutSave_Click(object a, RoutedEventArgs c)
        {
            // Save returns 1 on success and -1 on any rejection or failure.
            if (Save() > 0)
            {
                DialogResult = true;
                this.Close();
            }
        }
        private int Save()
        {
            if (!AppContext.CurrentSession.MainWindow.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return -1;
            }
            if (string.IsNullOrWhiteSpace(typeInfo.Name))
            {
                CMessageBox.Show(Constants.InputNameFirst);
                return -1;
            }

            typeInfo existOne = null;
            if (isAdd)
            {
                existOne = ProductList.FirstOrDefault(a => a.Name == typeInfo.Name);
            }
            else
            {
                // Excluding the same ID lets an edited record keep its own name, e.g. saving type
                // 5 unchanged as "Drinks" finds no duplicate.
                existOne = ProductList.FirstOrDefault(a => a.Name == typeInfo.Name && a.ID != typeInfo.ID);
            }
            if (existOne != null)
            {
                string content = "已存在:" + typeInfo.Name + ",请重新命名!";
                CMessageBoxResult c = CMessageBox.Show(content, "保存", CMessageBoxButton.YesNO);
                // A duplicate is only a warning: any answer other than No continues saving.
                if (c == CMessageBoxResult.No) return -1;
            }
            if (isAdd)
            {//添加菜单
                typeInfo.SPID = AppContext.CurrentSession.SPID;
                typeInfo.Level = 1;
                typeInfo.AppUpdateFlag = 1;
            }
            else
            {//更改菜单
                // A record still flagged 1 keeps that flag; any other value becomes 3.
                if (!(typeInfo.AppUpdateFlag == 1)) typeInfo.AppUpdateFlag = 3;
            }

            string msg = ClientSynRequest.UpdateProductType(typeInfo, isAdd);
            // Any non-blank message means failure; only messages other than "Sucess" are shown.
            if (!string.IsNullOrWhiteSpace(msg))
            {
                if (msg != "Sucess")
                {
                    CMessageBox.Show(msg);
                }
                return -1;
            }

            return 1;
        }

        private void BtnShortCutSaveAdd_Click(object a, RoutedEventArgs c)
        {
            if (Save() > 0)
            {
                typeInfo = new typeInfo();
                // Marks that at least one record was saved, so cancelling later still returns
                // true.
                isSaveAdd = true;
                inputName.Focus();
            }
        }
        private void BtnShortCutCancel_Click(object a, RoutedEventArgs c)
        {
            if (isSaveAdd)
            {
                DialogResult = true;
            }
            else
            {
                DialogResult = false;
            }
            this.Close();
        }

    }
}
