/*
 * A dialog that either opens a table, recording headcount, server, operator and open time, or
 * changes the headcount of an open table, depending on the mode fixed by the constructor.
 * Window_Loaded prepares tableInfo and the buttons for that mode and loads the server list, while
 * an on-screen keypad edits the input box. The three opening buttons share a sequence: parse the
 * headcount, copy the selected server into both tableInfo and the main window's SaleMaster, then
 * call TableService.FoundingCheck followed by TableService.Founding. The order and reservation
 * variants then load the table's sale record and items into GlobalVariable.main and show it. The
 * reservation button appears only after the table constructor finds the table in
 * TableService.ReverseTableList and its reservation lookup returns records.
 */
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Controls;
using ZalroDex.Ui.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// Interaction logic for TableFounding.xaml
    /// </summary>
    public partial class TableFounding : Controls.NewWindow
    {
        private string _title;
        /// <summary>
        /// 标题
        /// </summary>
        public virtual string title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                NotifyPropertyChanged("title");
            }
        }

        private tableInfo _tableInfo;
        /// <summary>
        /// The working table record. Every button handler writes headcount and server into it and
        /// passes it to TableService, and the main window receives it after an open succeeds.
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

        /// <summary>
        /// Window_Loaded switches on this value. The parameterless constructor leaves it at
        /// Founding.
        /// </summary>
        private EnumTableFoundingType _NowType = EnumTableFoundingType.Founding;

        /// <summary>
        /// This is non-null only when the table's ID is in TableService.ReverseTableList, and only
        /// then is the reservation lookup run.
        /// </summary>
        private tableInfo _ReverseTableInfo = null;

        ReserveService _ReserveService = new Ui.Service.ReserveService();
        /// <summary>
        /// This stays null unless the table constructor's reservation lookup succeeds.
        /// BtnShortCutReverseFounding_Click refuses to continue while it is null or empty.
        /// </summary>
        List<t_reserve_master_Model> t_reserve_masterlist = null;
        /// <summary>
        /// When this is non-zero, it is stamped onto reservation items with a nonzero SuitGroupID
        /// before they reach AddSuitBillItem. It is reset to 0 once a reservation's items have been
        /// added.
        /// </summary>
        public long TempID = 0;

        /// <summary>
        /// Starts with an empty tableInfo in Founding mode, and no reservation lookup is made.
        /// </summary>
        public TableFounding()
        {
            this.InitializeComponent();
            tableInfo = new tableInfo();
        }

        /// <summary>
        /// Opens in Founding mode and also checks for reservations, so this constructor alone can
        /// make the reservation button visible.
        /// </summary>
        public TableFounding(tableInfo table)
        {
            this.InitializeComponent();
            tableInfo = table.DeepClone();
            _NowType = EnumTableFoundingType.Founding;

            // Checking for null first keeps FirstOrDefault from being called on a missing list.
            if (TableService.ReverseTableList != null && TableService.ReverseTableList.Count() > 0)
            {
                _ReverseTableInfo = TableService.ReverseTableList.FirstOrDefault(a => a.ID == tableInfo.ID);
            }
            if (_ReverseTableInfo != null)
            {
                BusinessResult result = _ReserveService.GetMasterByTable(tableInfo.ID);
                if (result.Success)
                {
                    if (result.Data != null)
                    {
                        // The cast expects Data to be a List<t_reserve_master_Model>. The button
                        // is shown only when that list has at least one entry.
                        t_reserve_masterlist = (List<t_reserve_master_Model>)result.Data;
                        if (t_reserve_masterlist != null && t_reserve_masterlist.Count() > 0)
                        {
                            BtnShortCutReverseFounding.Visibility = Visibility.Visible;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Used when the mode is given explicitly, such as UpdatePerson. No reservation lookup is
        /// done here.
        /// </summary>
        public TableFounding(tableInfo table, EnumTableFoundingType foundingType)
        {
            this.InitializeComponent();
            tableInfo = table.DeepClone();
            _NowType = foundingType;
        }

        /// <summary>
        /// The servers from DbService.GetServeflaglist for the current SID, bound to the window and
        /// handed to the pc picker.
        /// </summary>
        private List<userInfo> _Userlist = new List<userInfo>();

        public List<userInfo> Userlist
        {
            get { return _Userlist; }
            set { _Userlist = value; NotifyPropertyChanged("Userlist"); }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            switch (_NowType)
            {
                // Founding resets Person to 0 and stamps the logged-in operator and the current
                // time. int.Parse throws if the login ID is not numeric.
                case EnumTableFoundingType.Founding:
                    title = "请输入人数";
                    tableInfo.Person = 0;
                    tableInfo.OperID = int.Parse(BaseService.GetLoginUserId());
                    tableInfo.OpenTime = DateTime.Now;
                    tableInfo.OperCode = BaseService.GetLoginUserCode();
                    break;
                case EnumTableFoundingType.UpdatePerson:
                    // UpdatePerson pre-fills the input with the current ActPerson and swaps the
                    // open and order buttons for the OK button.
                    title = "调人数";
                    input.Text = tableInfo.ActPerson.ToString();
                    BtnShortCutOK.Visibility = Visibility.Visible;
                    BtnShortCutFounding.Visibility = Visibility.Collapsed;
                    BtnShortCutOrder.Visibility = Visibility.Collapsed;
                    break;
                default:
                    break;
            }
            input.Focus();

            // The server list is loaded in both modes. Only Founding uses it to pick a default
            // server.
            Userlist = DbService.GetServeflaglist(GlobalVariable.SID);
            pc.userlist = Userlist;
            if (_NowType == EnumTableFoundingType.Founding)
            {
                if (Userlist != null && Userlist.Count() > 0)
                {
                    // The logged-in user becomes the default server only if that user is in the
                    // list. Otherwise serveid keeps the value from the passed table.
                    userInfo user = Userlist.FirstOrDefault(c => c.ID == int.Parse(BaseService.GetLoginUserId()));
                    if (user != null)
                    {
                        tableInfo.serveid = (int)user.ID;
                    }
                }
            }
        }

        /// <summary>
        /// One handler serves every keypad key by reading the clicked Button from e.OriginalSource
        /// and branching on its Name.
        /// </summary>
        private void key_Click(object sender, RoutedEventArgs e)
        {
            Button btn = e.OriginalSource as Button;
            if (btn != null)
            {
                string name = btn.Name as string;
                string text = tableInfo.Person.ToString();
                int index = input.SelectionStart;
                // Backspace deletes the character before the caret and does nothing at position 0.
                // For example, "12" with the caret at 2 becomes "1" with the caret at 1.
                if (name == "keyBackspace")
                { // 退格按钮
                    if (!string.IsNullOrEmpty(input.Text))
                    {
                        index = input.SelectionStart;  // 获取光标位置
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
                { // 非退格按钮
                    // Any other key inserts its Content at the caret and then moves the caret to
                    // the end. For example, "12" with the caret at 1 plus key "5" gives "152" with
                    // the caret at 3.
                    string suijia = btn.Content.ToString();
                    if (input.Text.Length < 9999)
                    {
                        string inputText = input.Text.Substring(0, index) + suijia + input.Text.Substring(index);
                        input.Text = inputText;
                        input.Focus();
                        input.SelectionStart = input.Text.Length;
                    }
                }
            }
        }

        private void BtnShortCutCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel returns false to whoever opened the dialog with ShowDialog.
            DialogResult = false;
            this.Close();
        }
        /// <summary>
        /// 开台
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnShortCutFounding_Click(object sender, RoutedEventArgs e)
        {
            // Blank input keeps the Person value set in Window_Loaded, which is 0 in Founding
            // mode. int.TryParse accepts any integer here, including 0 and negatives, and a
            // non-numeric entry shows the prompt and stops.
            if (!string.IsNullOrWhiteSpace(input.Text))
            {
                int person;
                if (!int.TryParse(input.Text, out person))
                {
                    CMessageBox.Show("请输入人数");
                    return;
                }
                tableInfo.Person = person;
                tableInfo.ActPerson = tableInfo.Person;
            }

            // The main window's serveid is cleared first, so a server from an earlier sale is not
            // carried over when nothing is selected. tableInfo.serveid still keeps the default set
            // on load.
            GlobalVariable.main.SaleMaster.serveid = 0;
            if (ServeId.SelectedValue != null)
            {
                tableInfo.serveid = Convert.ToInt32(ServeId.SelectedValue);
                GlobalVariable.main.SaleMaster.serveid = tableInfo.serveid;
            }
            // A negative check result leaves the dialog open with nothing saved. This path passes
            // true as the second argument, while the reservation path passes false.
            if (TableService.FoundingCheck(tableInfo, true) < 0) { }
            else
            {
                // DialogResult becomes true only when Founding reports a positive result.
                if (TableService.Founding(tableInfo) > 0)
                {
                    DialogResult = true;
                    Close();
                }
            }
        }

        /// <summary>
        /// 开台并下单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnShortCutOrder_Click(object sender, RoutedEventArgs e)
        {
            // Validation and server handling match BtnShortCutFounding_Click, but success
            // continues into the main window.
            if (!string.IsNullOrWhiteSpace(input.Text))
            {
                int person;
                if (!int.TryParse(input.Text, out person))
                {
                    CMessageBox.Show("请输入人数");
                    return;
                }
                tableInfo.Person = person;
                tableInfo.ActPerson = tableInfo.Person;
            }

            GlobalVariable.main.SaleMaster.serveid = 0;
            if (ServeId.SelectedValue != null)
            {
                tableInfo.serveid = Convert.ToInt32(ServeId.SelectedValue);
                GlobalVariable.main.SaleMaster.serveid = tableInfo.serveid;
            }
            if (TableService.FoundingCheck(tableInfo, true) < 0) { }
            else
            {
                if (TableService.Founding(tableInfo) > 0)
                {
                    // The dialog closes without setting DialogResult, and the main window is then
                    // driven directly.
                    Close();
                    GlobalVariable.main.CancelBtn.Visibility = Visibility.Hidden;
                    // The first sale record returned for the table supplies SaleID, ActPerson,
                    // OperCode and BillNo. If the list is empty, the main window is not shown.
                    List<saleMasterInfo> salelist = TableService.GetMasterInfoByTable(tableInfo.ID);
                    if (salelist.Count > 0)
                    {
                        tableInfo.SaleID = salelist[0].ID;
                        tableInfo.ActPerson = salelist[0].PersonNum;
                        tableInfo.OperCode = salelist[0].OperCode;
                        tableInfo.BillNo = salelist[0].BillNo;
                        if (salelist[0].MemberID > 0)
                        {
                            // A member attached to the sale is loaded into the main window so the
                            // order continues under that member.
                            GlobalVariable.main.memberInfo = DbService.GetMemberInfo(GlobalData.StoreID, salelist[0].MemberID);
                            GlobalVariable.main.SaleMaster.MemberID = salelist[0].MemberID;
                        }
                        GlobalVariable.main.tableInfo = tableInfo;
                        // Table mode is set before the items are added here. The reservation path
                        // sets it after adding items.
                        GlobalVariable.main.SetTableMode();
                        // Existing items are fetched by the new SaleID and added one by one as
                        // billItemInfo.
                        List<saleDetailInfo> detaillist = TableService.GetDetailInfo(tableInfo.SaleID);
                        foreach (saleDetailInfo sale in detaillist)
                        {
                            billItemInfo billItem = new billItemInfo(sale);
                            GlobalVariable.main.AddBillItems(billItem);
                        }
                        GlobalVariable.main.Show();
                    }
                }
            }
        }

        private void BtnShortCutOK_Click(object sender, RoutedEventArgs e)
        {
            // A failed TryParse leaves the value at 0. Blank, non-numeric, zero or negative input
            // therefore all reach the prompt below, while "3 " parses as 3 after trimming.
            int _person = 0;
            if (!string.IsNullOrWhiteSpace(input.Text.Trim()))
            {
                int.TryParse(input.Text.Trim(), out _person);

            }
            if (_person <= 0)
            {
                CMessageBox.Show("请输入人数");
                return;
            }
            // Only tableInfo.serveid is updated here. The main window's SaleMaster.serveid is not
            // touched in this mode.
            if (ServeId.SelectedValue != null)
            {
                tableInfo.serveid = Convert.ToInt32(ServeId.SelectedValue);
            }
            if (TableService.UpdatePerson(tableInfo, _person) > 0)
            {
                // Amounts are refreshed for the new headcount only after UpdatePerson reports
                // success.
                TableService.RefreshOriginalAmount(tableInfo, _person);
                DialogResult = true;
                Close();
            }
        }

        private void pc_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            // When the picker's binding updates, its id becomes the server, and the picker panel
            // Gpc is swapped back for Gbt.
            tableInfo.serveid = Convert.ToInt32(pc.id);
            Gpc.Visibility = Visibility.Hidden;
            Gbt.Visibility = Visibility.Visible;
        }

        private void PageHiddenButton_Click(object sender, RoutedEventArgs e)
        {
            // Toggles between the picker panel and the button panel, so exactly one of Gpc and Gbt
            // is visible.
            if (Gpc.Visibility == Visibility.Hidden)
            {
                Gpc.Visibility = Visibility.Visible;
                Gbt.Visibility = Visibility.Hidden;
            }
            else
            {
                Gpc.Visibility = Visibility.Hidden;
                Gbt.Visibility = Visibility.Visible;
            }
        }

        private void BtnShortCutReverseFounding_Click(object sender, RoutedEventArgs e)
        {
            #region
            if (t_reserve_masterlist == null || !(t_reserve_masterlist.Count() > 0))
            {
                CMessageBox.Show("无可用已预约信息");
                return;
            }
            t_reserve_master_Model _reserveMasterInfo = null;
            // A single reservation is used directly. With several, ReserveSelect lets the user
            // choose, and cancelling returns without changes.
            if (t_reserve_masterlist.Count() == 1)
            {
                _reserveMasterInfo = t_reserve_masterlist[0];
            }
            else
            {
                Main.ReserveManage.ReserveSelect reserveSelect = new Main.ReserveManage.ReserveSelect(t_reserve_masterlist);
                var reserveSelectResult = reserveSelect.ShowDialog();
                if (reserveSelectResult == true)
                {
                    if (reserveSelect.selectMaster != null)
                    {
                        _reserveMasterInfo = reserveSelect.selectMaster;
                    }
                }
                else
                {
                    return;
                }
            }
            // This is reached when ReserveSelect returns true but provides no selection.
            if (_reserveMasterInfo == null)
            {
                return;
            }

            LogHelper.NotesToFile("开台 " + tableInfo.Name + " 选择预约单 " + _reserveMasterInfo.billid);

            // The reservation bill ID is put on the table before Founding, so the open is recorded
            // against that reservation.
            tableInfo.ReverseBillID = _reserveMasterInfo.billid;

            // A positive reservation headcount overwrites whatever was typed. A headcount of 0
            // leaves the input untouched.
            if (_reserveMasterInfo.personnum > 0)
            {
                input.Text = _reserveMasterInfo.personnum.ToString();
            }

            if (!string.IsNullOrWhiteSpace(input.Text))
            {
                int person;
                if (!int.TryParse(input.Text, out person))
                {
                    CMessageBox.Show("请输入人数");
                    return;
                }
                tableInfo.Person = person;
                tableInfo.ActPerson = tableInfo.Person;
            }

            GlobalVariable.main.SaleMaster.serveid = 0;
            if (ServeId.SelectedValue != null)
            {
                tableInfo.serveid = Convert.ToInt32(ServeId.SelectedValue);
                GlobalVariable.main.SaleMaster.serveid = tableInfo.serveid;
            }
            // Unlike the other two open paths, the check is called with false.
            if (TableService.FoundingCheck(tableInfo, false) < 0) { return; }
            else
            {
                if (TableService.Founding(tableInfo) > 0)
                {
                    // This path sets DialogResult to true before closing and then fills the main
                    // window.
                    DialogResult = true;
                    Close();
                    GlobalVariable.main.CancelBtn.Visibility = Visibility.Hidden;
                    List<saleMasterInfo> salelist = TableService.GetMasterInfoByTable(tableInfo.ID);
                    if (salelist.Count > 0)
                    {
                        tableInfo.SaleID = salelist[0].ID;
                        tableInfo.ActPerson = salelist[0].PersonNum;
                        tableInfo.OperCode = salelist[0].OperCode;
                        tableInfo.BillNo = salelist[0].BillNo;
                        if (salelist[0].MemberID > 0)
                        {
                            GlobalVariable.main.memberInfo = DbService.GetMemberInfo(GlobalData.StoreID, salelist[0].MemberID);
                            GlobalVariable.main.SaleMaster.MemberID = salelist[0].MemberID;
                        }
                        GlobalVariable.main.tableInfo = tableInfo;
                        // Existing items are read by table ID through GetOriginalByTable, not by
                        // SaleID as in the order path.
                        List<saleDetailInfo> detaillist = TableService.GetOriginalByTable(tableInfo.ID);
                        foreach (saleDetailInfo sale in detaillist)
                        {
                            billItemInfo billItem = new billItemInfo(sale);
                            GlobalVariable.main.AddBillItems(billItem);
                        }
                        List<t_reserve_detail_Model> detaillist2 = _reserveMasterInfo.detaillist;
                        if (detaillist2 != null && detaillist2.Count() > 0)
                        {
                            foreach (t_reserve_detail_Model reserve in detaillist2)
                            {
                                billItemInfo billItem = new billItemInfo(reserve);
                                // Items with SuitGroupID 0 go through AddBillItems with a second
                                // argument of 1. Grouped items go through AddSuitBillItem,
                                // carrying TempID when it is set.
                                if (billItem.SuitGroupID == 0)
                                {
                                    GlobalVariable.main.AddBillItems(billItem, 1);
                                }
                                else
                                {
                                    if (TempID != 0)
                                    {
                                        billItem.TempID = TempID;
                                    }
                                    GlobalVariable.main.AddSuitBillItem(billItem);
                                }
                                // SqlFlag is set to 0 on each item after it has been passed to the
                                // main window.
                                billItem.SqlFlag = 0;
                            }
                            TempID = 0;
                        }

                        // Table mode is switched on only after the existing and reserved items
                        // have been added, and then the main window is shown.
                        GlobalVariable.main.SetTableMode();
                        GlobalVariable.main.Show();
                    }
                }
            }
            #endregion
        }
    }
}
