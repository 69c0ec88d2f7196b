/*
 * Dialog for adding or editing a dining table. The constructor picks the mode: with no arguments
 * or a type ID it adds, and with a tableInfo it edits a deep clone. Window_Loaded loads the table
 * types, creates a fresh tableInfo in add mode, and loads the existing tables used for duplicate
 * checks. It also loads the option lists. Saving first requires a non-zero Person, then Save
 * validates fields, time ranges and uniqueness, sets flags and the operator, and sends the table
 * through ClientSynRequest.UpdateTable. DialogResult becomes true only on success.
 */
using ZalroDex.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ZalroDex.Service;
using ZalroDex.Entity;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// Table.xaml 的交互逻辑
    /// </summary>
    public partial class Table : NewWindow
    {
        private string _title;
        public virtual string title
        {
            get { return _title; }
            set
            {
                _title = value;
                NotifyPropertyChanged("title");
            }
        }
        private tableInfo _tableInfo;
        /// <summary>
        /// The table being edited. It is set by the edit constructor, or in Window_Loaded in add
        /// mode, and bound through NotifyPropertyChanged.
        /// </summary>
        public tableInfo tableInfo
        {
            get { return _tableInfo; }
            set
            {
                _tableInfo = value;
                NotifyPropertyChanged("tableInfo");
            }
        }

        //桌台列表
        private List<tableInfo> tableList;

        //餐台类型列表
        private IList<tableTypeInfo> _tableTypeList;
        public IList<tableTypeInfo> TableTypeList
        {
            get { return _tableTypeList; }
            set
            {
                _tableTypeList = value;
                NotifyPropertyChanged("TableTypeList");
            }
        }

        /// <summary>
        /// 桌台参加服务费类型列表
        /// </summary>
        public virtual ObservableCollection<datagridStatusInfo> TableServiceFlagList
        {
            get { return _tableServiceFlagList; }
            set
            {
                _tableServiceFlagList = value;
                NotifyPropertyChanged("TableServiceFlagList");
            }
        }

        /// <summary>
        /// 桌台最低消费类型列表
        /// </summary>
        public virtual ObservableCollection<datagridStatusInfo> TableMinSaleAmtTypeList
        {
            get { return _tableMinSaleAmtTypeList; }
            set
            {
                _tableMinSaleAmtTypeList = value;
                NotifyPropertyChanged("TableMinSaleAmtTypeList");
            }
        }
        private ObservableCollection<datagridStatusInfo> _tableServiceFlagList;
        private ObservableCollection<datagridStatusInfo> _tableMinSaleAmtTypeList;


        /// <summary>
        /// Only the edit constructor sets this to false. It selects the title, the duplicate-check
        /// filters and the update flag.
        /// </summary>
        private bool isAdd = true; //true：添加，false：编辑
        /// <summary>
        /// Preset type for a new table. 0 leaves TypeID unset.
        /// </summary>
        private int typeID = 0;

        #region 构造函数
        public Table()
        {
            InitializeComponent();
        }
        public Table(int typeid)
        {
            InitializeComponent();
            this.typeID = typeid;
        }

        public Table(tableInfo table)
        {
            isAdd = false;
            // The dialog edits the object returned by DeepClone, not the passed table. It is
            // assigned before InitializeComponent.
            tableInfo = table.DeepClone();
            InitializeComponent();
        }

        #endregion

        #region 页面事件
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            TableTypeList = DbService.QueryTableType(Global.SID);

            if (isAdd)
            {
                this.title = "添加餐厅桌台";
                this.tableInfo = new tableInfo();
                inputCode.Focus();
                btnGenCode.Visibility = Visibility.Visible;
                // Only a positive typeID is copied, so Table(0) behaves like the no-argument
                // constructor.
                if (typeID > 0)
                {
                    this.tableInfo.TypeID = typeID;
                }
            }
            else
            {
                this.title = "编辑桌台";
            }

            // Loaded once here. Save checks code and name uniqueness against this snapshot only.
            this.tableList = DbService.QueryTableInfo(Global.SID);

            TableServiceFlagList = BaseService.GetTableServiceFlagList();
            TableMinSaleAmtTypeList = BaseService.GetTableMinSaleTypeList();
        }
        #endregion

        /// <summary>
        /// 取消并关闭
        /// </summary>
        private void BtnShortCutCancel_Click(object a, RoutedEventArgs c)
        {
            this.DialogResult = false;
            Close();
        }

        /// <summary>
        /// 保存并关闭
        /// </summary>
        private void BtnShortCutSave_Click(object a, RoutedEventArgs c)
        {
            var person = tableInfo.Person;
            // Checked before Save, so a Person of 0 blocks saving even when every other field is
            // valid.
            if (person == 0)
            {
                CMessageBox.Show("人数为0,不能保存");
                return;
            }

            // Save returns 1 on success and -1 after showing a message.
            int count = Save();
            if (count > 0)
            {
                this.DialogResult = true;
                Close();
            }
        }

        private int Save()
        {
            // The checks stop at the first failure, show one message and return -1.
            if (string.IsNullOrWhiteSpace(tableInfo.Code))
            {
                CMessageBox.Show(Constants.InputCodeFirst);
                return -1;
            }

            if (BaseService.ContainChineseChar(tableInfo.Code))
            {
                CMessageBox.Show("编码不能包含中文");
                return -1;
            }


            if (string.IsNullOrWhiteSpace(tableInfo.Name))
            {
                CMessageBox.Show(Constants.InputNameFirst);
                return -1;
            }

            if (tableInfo.TypeID == 0)
            {
                CMessageBox.Show(Constants.InputTypeFirst);
                return -1;
            }
            // A time pair is checked only when either value is set. Start 22:00 with end 06:00
            // fails because start >= end. A set start with an unset end also fails, since the end
            // is DateTime.MinValue.
            if (tableInfo.addstarttime != default(DateTime) || tableInfo.addendtime != default(DateTime))
            {
                if (tableInfo.addstarttime >= tableInfo.addendtime)
                {
                    CMessageBox.Show("进台开始时间小于结束时间");
                    return -1;
                }
            }
            if (tableInfo.nightstarttime != default(DateTime) || tableInfo.nightendtime != default(DateTime))
            {
                if (tableInfo.nightstarttime >= tableInfo.nightendtime)
                {
                    CMessageBox.Show("锁台开始时间小于结束时间");
                    return -1;
                }
            }

            tableInfo exist = null;
            if (isAdd)
            {
                // In add mode any table with the same code conflicts. In edit mode the table's own
                // ID is excluded.
                exist = tableList.FirstOrDefault(a => a.Code == tableInfo.Code);
            }
            else
            {
                exist = tableList.FirstOrDefault(a => a.Code == tableInfo.Code && a.ID != tableInfo.ID);
            }

            if (exist != null)
            {
                CMessageBox.Show("编码【" + tableInfo.Code + "】已存在，请更换其他编码");
                return -1;
            }
            // Reset so a code match cannot carry over into the name check.
            exist = null;
            if (isAdd)
            {
                exist = tableList.FirstOrDefault(a => a.Name == tableInfo.Name);
            }
            else
            {
                exist = tableList.FirstOrDefault(a => a.Name == tableInfo.Name && a.ID != tableInfo.ID);
            }

            if (exist != null)
            {
                CMessageBox.Show("名称【" + tableInfo.Name + "】已存在，请更换其他名称");
                return -1;
            }

            if (isAdd)
            {
                tableInfo.SPID = Global.SPID;
                tableInfo.SID = Global.SID;
                tableInfo.AppUpdateFlag = 1;
            }
            else
            {
                // An edited table keeps flag 1 if it already had it, so a table not yet synced as
                // new is not marked as an update (3).
                if (tableInfo.AppUpdateFlag != 1)
                {
                    tableInfo.AppUpdateFlag = 3;
                }
            }

            // Int32.Parse throws if the login user id is not numeric.
            tableInfo.OperID = Int32.Parse(BaseService.GetLoginUserId());

            // A non-blank result string is treated as an error message and shown. A blank result
            // means success.
            string result = ClientSynRequest.UpdateTable(tableInfo);
            if (!string.IsNullOrWhiteSpace(result))
            {
                CMessageBox.Show(result);
                return -1;
            }
            return 1;
        }

        private void btnGenCode_Click(object a, RoutedEventArgs c)
        {
            tableInfo.Code = TableService.GenTableCode();
        }

        private void cbxServiceFlagList_SelectionChanged(object a, SelectionChangedEventArgs c)
        {
            // ServiceFlag 0 or 4 hides the service amount box. Any other value shows it.
            if (tableInfo.ServiceFlag == 0 || tableInfo.ServiceFlag == 4)
            {
                txtServiceAmt.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                txtServiceAmt.Visibility = System.Windows.Visibility.Visible;
            }
        }
    }
}
