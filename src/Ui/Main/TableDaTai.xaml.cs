/*
 * A modal dialog either opens a table with a guest count or changes the guest count of a table
 * that is already open, depending on the mode given to the constructor. Window_Loaded prepares the
 * working tableInfo and the visible buttons for that mode, and the on-screen keypad edits the
 * input box. The buttons then validate the count and hand the table to TableService. The order
 * button also copies the table's first sale record and its detail lines into the main window
 * through AppParams.main.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;


namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// TableDaTai.xaml 的交互逻辑
    /// </summary>
    public partial class TableDaTai : NewWindow
    {
        private string _title;
        /// <summary>
        /// Each setter stores the value and then raises NotifyPropertyChanged with the property
        /// name, so listeners read the new value.
        /// </summary>
        public virtual string title
        {
            get { return _title; }
            set
            {
                _title = value; NotifyPropertyChanged("title");
            }
        }
        /// <summary>
        /// The working table is edited by Window_Loaded and the buttons. Constructors that take a
        /// table store the result of DeepClone, not the passed object.
        /// </summary>
        private tableInfo _tableInfo;

        public tableInfo tableInfo
        {
            get { return _tableInfo; }
            set { _tableInfo = value; NotifyPropertyChanged("tableInfo"); }
        }

        /// <summary>
        /// The parameterless and one-argument constructors leave this at Founding. Only the
        /// two-argument constructor can choose another mode.
        /// </summary>
        private EnumTableDaTaiType _foundingType = EnumTableDaTaiType.Founding;

        public TableDaTai()
        {
            InitializeComponent();
            this.tableInfo = new tableInfo();
        }

        public TableDaTai(tableInfo table)
        {
            InitializeComponent();

            this.tableInfo = table.DeepClone();
            this._foundingType = EnumTableDaTaiType.Founding;
        }
        public TableDaTai(tableInfo table, EnumTableDaTaiType foundingType)
        {
            InitializeComponent();

            this.tableInfo = table.DeepClone();
            this._foundingType = foundingType;
        }
        /// <summary>
        /// This is filled once in Window_Loaded from DbService for AppParams.SID.
        /// </summary>
        private List<userInfo> _Userlist;

        public List<userInfo> Userlist
        {
            get { return _Userlist; }
            set { _Userlist = value; NotifyPropertyChanged("Userlist"); }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // In Founding mode, Person is reset to 0, so an empty input opens the table with zero
            // guests. int.Parse throws if the login user id is not numeric.
            switch (_foundingType)
            {
                case EnumTableDaTaiType.Founding:
                    title = "开台";
                    tableInfo.Person = 0;
                    tableInfo.OperID = int.Parse(BaseService.GetLoginUserId());
                    tableInfo.OpenTime = DateTime.Now;
                    tableInfo.OperCode = BaseService.GetLoginUserCode();
                    break;
                case EnumTableDaTaiType.UpdatePerson:
                    title = "修改人数";
                    // UpdatePerson pre-fills the current ActPerson and shows only the OK button,
                    // so this mode can only save through BtnShortCutOK_Click.
                    input.Text = tableInfo.ActPerson.ToString();
                    BtnShortCutOK.Visibility = Visibility.Visible;
                    BtnShortCutFounding.Visibility = Visibility.Collapsed;
                    BtnShortCutOrder.Visibility = Visibility.Collapsed;
                    break;
            }
            input.Focus();
            Userlist = DbService.GetServeflaglist(AppParams.SID);
        }

        private void KeyboardInputBtn_Click(object sender, RoutedEventArgs e)
        {
            // The handler reads OriginalSource, so one handler can serve every keypad button. Any
            // other source is ignored.
            Button button = e.OriginalSource as Button;
            if (button != null)
            {
                string buttonName = button.Name;
                string personText = tableInfo.Person.ToString();
                int index = input.SelectionStart;
                if (buttonName == "keyBackspace")
                {
                    if (!string.IsNullOrEmpty(input.Text))
                    {
                        index = input.SelectionStart;
                        // A caret at position 0 has no character before it to delete. Example:
                        // "152" with the caret at 2 becomes "1" + "2" = "12", and the caret moves
                        // back to 1.
                        if (index != 0)
                        {
                            input.Text = input.Text.Substring(0, index - 1) + input.Text.Substring(index);
                            index--;
                            input.Focus();
                            input.Select(index, 0);
                        }
                    }
                }
                else
                {
                    string keyText = button.Content.ToString();
                    // Inserts are capped at nine characters. With digit keys this keeps the value
                    // at or below 999,999,999, which is under Int32.MaxValue, so TryParse
                    // succeeds.
                    if (input.Text.Length + keyText.Length <= 9)
                    {
                        input.Text = input.Text.Substring(0, index) + keyText + input.Text.Substring(index);
                        input.Focus();
                        // The key text is inserted at the caret, but the caret then jumps to the
                        // end. Example: "12" with the caret at 1 and key "5" gives "152" with the
                        // caret at 3.
                        input.SelectionStart = input.Text.Length;
                    }
                }
            }
        }
        private void BtnShortCutCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void BtnShortCutFounding_Click(object sender, RoutedEventArgs e)
        {
            // Blank input keeps the existing Person value. Text that does not parse stops with a
            // message. ActPerson is set to the same count.
            if (!string.IsNullOrWhiteSpace(input.Text))
            {
                int person;
                if (!int.TryParse(input.Text, out person))
                {
                    CMessageBox.Show("输入的人数不合法！");
                    return;
                }
                tableInfo.Person = person;
                tableInfo.ActPerson = tableInfo.Person;
            }
            if (ServeId.SelectedValue!=null)
            {
                tableInfo.serveid = Convert.ToInt32(ServeId.SelectedValue);
            }
            // A negative check result returns silently, and the dialog stays open. Any message is
            // left to FoundingCheck.
            if (TableService.FoundingCheck(tableInfo, true) < 0)
            {
                return;
            }
            // The dialog closes with a true result only when Founding returns a positive value.
            if (TableService.Founding(tableInfo, 0) > 0)
            {
                DialogResult = true;
                Close();

            }
        }

        /// <summary>
        /// This validates and opens the table the same way as the founding button. After closing,
        /// it loads the new sale into the main window for ordering.
        /// </summary>
        private void BtnShortCutOrder_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(input.Text))
            {
                int person;
                if (!int.TryParse(input.Text, out person))
                {
                    CMessageBox.Show("输入的人数不合法！");
                    return;
                }
                tableInfo.Person = person;
                tableInfo.ActPerson = tableInfo.Person;
            }
            if (ServeId.SelectedValue != null)
            {
                tableInfo.serveid = Convert.ToInt32(ServeId.SelectedValue);
            }
            if (TableService.FoundingCheck(tableInfo, true) < 0)
            {
                return;
            }
            if (TableService.Founding(tableInfo, 0) > 0)
            {
                DialogResult = true;
                Close();

                AppParams.main.tbOrderID.Visibility = Visibility.Hidden;
                List<saleMasterInfo> masterList = TableService.GetMasterInfoByTable(tableInfo.ID);
                // Only the first sale record is used. If there are none, nothing is copied and the
                // main window is not shown.
                if (masterList.Count > 0)
                {
                    tableInfo.SaleID = masterList[0].ID;
                    tableInfo.ActPerson = masterList[0].PersonNum;
                    tableInfo.OperCode = masterList[0].OperCode;
                    tableInfo.BillNo = masterList[0].BillNo;
                    // A member is loaded only when the sale has a MemberID greater than 0.
                    if (masterList[0].MemberID > 0)
                    {
                        AppParams.main.memberInfo = DbService.GetMemberInfo(GlobalData.StoreID, masterList[0].MemberID);
                        AppParams.main.SaleMaster.MemberID = masterList[0].MemberID;
                    }
                    AppParams.main.tableInfo = tableInfo;
                    AppParams.main.SetTableMode();

                    List<saleDetailInfo> detailList = TableService.GetDetailInfo(tableInfo.SaleID);
                    // Each stored detail line is wrapped as a bill item and added to the main
                    // window before it is shown.
                    foreach (var item in detailList)
                    {
                        billItemInfo orderInfo = new billItemInfo(item);

                        AppParams.main.AddBillItems(orderInfo, 0L);
                    }
                    AppParams.main.Show();
                }

            }
        }
        private void BtnShortCutOK_Click(object sender, RoutedEventArgs e)
        {
            int num = 0;
            // A failed TryParse leaves num at 0. Empty input, non-numeric text, zero and negative
            // counts are all rejected by the single check below.
            if (!string.IsNullOrWhiteSpace(input.Text.Trim()))
            {
                int.TryParse(input.Text.Trim(), out num);
            }
            if (num <= 0)
            {
                CMessageBox.Show("输入的人数不合法！");
                return;
            }
            // RefreshOriginalAmount runs only after UpdatePerson reports a positive result, and it
            // gets the same new count.
            if (TableService.UpdatePerson(tableInfo, num) > 0)
            {
                TableService.RefreshOriginalAmount(tableInfo, num);
                DialogResult = true;
                Close();
            }
        }

    }
}
