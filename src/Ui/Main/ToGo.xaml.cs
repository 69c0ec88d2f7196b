/*
 * Collects the details of a take-away order and, on confirmation, writes them onto the current
 * sale in SelfInfo.main.SaleMaster. The details are an address, a mobile number, a remark and a
 * chosen user. On confirmation it also saves the payment and a togoflowInfo record, optionally
 * prints, and resets the main screen. On-screen keypads append to ToGoFlow.Address or
 * ToGoFlow.Mobile according to enumNumber, which the two text boxes' focus handlers set. Each edit
 * runs SearchAddress, which refills AddressList from the database and uses SetDefault to show
 * either the matching-history list or the default-address panel. Window_Loaded must run before the
 * other handlers, because it sets the DataContext and creates the collections they fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using System.Collections.ObjectModel;
using System.Threading;


namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// ToGo.xaml 的交互逻辑
    /// </summary>
    public partial class ToGo : NewWindow
    {
        /// <summary>
        /// Chooses which field Key_ClickC edits; the focus handlers and both list-selection
        /// handlers set it.
        /// </summary>
        public EnumToGoNumber enumNumber;
        ObservableCollection<Sysparms> _ToGoUserList;
        /// <summary>
        /// Filled by DbService.GetToGoUserList on load, and saved under Constants.ToGoUser_SET when
        /// the user-settings toggle leaves edit mode.
        /// </summary>
        public ObservableCollection<Sysparms> ToGoUserList
        {
            set
            {
                _ToGoUserList = value;
                NotifyPropertyChanged("ToGoUserList");
            }
            get { return _ToGoUserList; }
        }

        /// <summary>
        /// Record being built for the current order; it is created with the window, so handlers can
        /// read it before anything is entered. Btn_OK adds MasterID, Status and Spell to it and
        /// inserts it.
        /// </summary>
        private togoflowInfo _ToGoFlow = new togoflowInfo();
        public togoflowInfo ToGoFlow
        {
            get { return _ToGoFlow; }
            set
            {
                _ToGoFlow = value;
                NotifyPropertyChanged("ToGoFlow");
            }
        }
        /// <summary>
        /// Starts true; Window_Loaded clears it when the stored flag differs, and Btn_OK stores the
        /// current value back, so the choice carries over to the next order.
        /// </summary>
        bool _IsPrint = true;
        public virtual bool PrintFlag
        {
            get { return _IsPrint; }
            set
            {
                _IsPrint = value;
                NotifyPropertyChanged("PrintFlag");
            }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ObservableCollection<togoaddressInfo> _Addresslist;
        /// <summary>
        /// Default addresses loaded by InitDefAddress; ddlDefAddress_SelectionChanged and
        /// click_DefAddressAddr5 read items of this type from lbDefAddress.
        /// </summary>
        public ObservableCollection<togoaddressInfo> DefAddressList
        {
            get { return _Addresslist; }
            set { _Addresslist = value; NotifyPropertyChanged("DefAddressList"); }
        }
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ObservableCollection<togoflowInfo> _Toollist;
        /// <summary>
        /// History matches for the current address or mobile text, refilled by SearchAddress and
        /// read back through lbAddress in DDL_SelectionChanged.
        /// </summary>
        public ObservableCollection<togoflowInfo> AddressList
        {
            get { return _Toollist; }
            set { _Toollist = value; NotifyPropertyChanged("AddressList"); }
        }

        /// <summary>
        /// Mode of the user-settings toggle: "确定" means the user buttons are showing, "设置" means
        /// the name text boxes are being edited. The button caption shows the action to take, so it
        /// does not equal this value.
        /// </summary>
        string UserButtonflag = "确定";
        /// <summary>
        /// Text of the highlighted user button, or empty when none is selected; Btn_OK refuses to
        /// finish while it is blank.
        /// </summary>
        string User = "";
        public ToGo()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The DbService calls below are handed these collections to fill, so each must exist
            // before its call.
            ToGoUserList = new ObservableCollection<Sysparms>();
            inputMobile.Focus();
            this.DataContext = this;
            DbService.GetToGoUserList(SelfInfo.SID, ToGoUserList);
            AddressList = new ObservableCollection<togoflowInfo>();
            DefAddressList = new ObservableCollection<togoaddressInfo>();
            InitDefAddress();

            // Any stored value other than Constants.TOGO_PRINT, including null or empty, turns
            // printing off; otherwise the default of true stays.
            String printFlag = BaseService.GetToGoPrintFlag(SelfInfo.SID);
            if (printFlag != Constants.TOGO_PRINT)
            {
                PrintFlag = false;
            }
            inputMobile.Focus();
        }

        private void Btn_OK(Object sender, RoutedEventArgs e)
        {
            // Address is checked before user, and only one message is shown per click; mobile and
            // name are not required.
            if (String.IsNullOrWhiteSpace(ToGoFlow.Address))
            {
                CMessageBox.Show(Constants.NoToGoAddr);
                return;
            }
            else if (String.IsNullOrWhiteSpace(User))
            {
                CMessageBox.Show(Constants.NoToGoUser);
                return;
            }
            // The user goes onto both the flow record and the sale master.
            ToGoFlow.ToGoUser = User;
            SelfInfo.main.SaleMaster.ToGoUser = User;

            // A blank remark leaves the master's existing PrintRemark and Remark untouched instead
            // of clearing them.
            if (!String.IsNullOrWhiteSpace(ToGoFlow.Remark))
            {
                SelfInfo.main.SaleMaster.PrintRemark = ToGoFlow.Remark;
                SelfInfo.main.SaleMaster.Remark = ToGoFlow.Remark;
            }
            SelfInfo.main.SaleMaster.ToGoFlag = 1;
            //地址信息
            SelfInfo.main.SaleMaster.ToGoInfo = "0**"
                + ToGoFlow.Address.Trim()
                + "**"
                + ToGoFlow.Name
                + "**"
                + ToGoFlow.Mobile;

            // The new payment is saved before MasterID is copied. Its SaleDetailList is then used
            // by the print log and the printers, and only afterwards is it set to null.
            SelfInfo.payment = new Payment();
            SelfInfo.payment.UpdatePaymentDB();
            ToGoFlow.MasterID = SelfInfo.main.SaleMaster.ID;
            ToGoFlow.Status = 1;
            // The spelling index is built from the untrimmed address and stored with the record
            // before the insert.
            ToGoFlow.Spell = BaseService.GetChineseSpell(ToGoFlow.Address);
            DbService.InsertToGoFlow(ToGoFlow);

            // The print log is written whether or not printing is enabled.
            SocketPrintService.SavePrintLog(SelfInfo.main.SaleMaster, SelfInfo.payment.SaleDetailList);
            if (PrintFlag)
            {
                SelfInfo.main.SaleMaster.PrintReceiptType = 1;
                // An empty pay-way list is passed, so no payment lines come from this call.
                List<ZalroDex.Entity.salePayWayInfo> payWayList = new List<salePayWayInfo>();
                LptControl.PrintPaymentInfoPushDrawerByOldMode(SelfInfo.main.SaleMaster, SelfInfo.payment.SaleDetailList, payWayList, false, false, true, false, false);
                LptControl.PrintLabelInfo(SelfInfo.main.SaleMaster, SelfInfo.payment.SaleDetailList, false, false, true, false);
            }

            // Dish updates and the background upload only happen in show-table mode 1.
            // Upload errors are swallowed, so the order still completes offline or when the upload
            // fails.
            if (BaseService.GetShowTableMode(SelfInfo.SID) == Constants.ShowMode_Based)
            {
                if (SelfInfo.main.MBillItemsList.Count() > 0)
                {
                    SelfInfo.main.TUpdateGQ(SelfInfo.main.MBillItemsList);
                }

                if (SelfInfo.main.IsOnLine)
                {
                    try
                    {
                        if (SelfInfo.tableMain != null)
                        {
                            SelfInfo.tableMain.RunUpLoadGQDatasBWorker();
                        }
                    }
                    catch
                    {
                    }
                }
            }
            // Cleared only after printing and the upload step, which both depend on it.
            SelfInfo.payment = null;
            // Persists the current checkbox state for Window_Loaded to read next time.
            string FlagValue = Constants.NO_TOGO_PRINT;
            if (PrintFlag)
            {
                FlagValue = Constants.TOGO_PRINT;
            }
            Sysparms s = new Sysparms(SelfInfo.SID, Constants.TOGO_PRINT, FlagValue);
            DbService.InsertSysParams(s);

            // Order number and main data are refreshed before the window closes, so the main
            // screen is ready for the next sale.
            SelfInfo.main.UpdateOrderNo();
            SelfInfo.main.InitData();
            this.Close();
        }

        private void Img_Return_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Keyboard_Click(object sender, RoutedEventArgs e)
        {
            // Every key on this keyboard goes to the address through AddConnect, whichever field
            // has focus.
            Button btn = e.OriginalSource as Button;
            if (btn != null)
            {
                AddConnect(btn.Content.ToString());
            }
        }

        private void Key_ClickC(object sender, RoutedEventArgs e)
        {
            Button btn = e.OriginalSource as Button;
            if (btn != null)
            {

                // Buttons are told apart by Name: keyC clears the active field, key_ deletes one
                // character, and any other key appends its caption.
                if (btn.Name == "keyC")
                {
                    switch (enumNumber)
                    {
                        case EnumToGoNumber.Address:
                            ToGoFlow.Address = "";
                            inputAddress.Focus();
                            break;
                        case EnumToGoNumber.Mobile:
                            ToGoFlow.Mobile = "";
                            inputMobile.Focus();
                            break;
                    }
                }
                else if (btn.Name == "key_")//退格
                {
                    // Deletes the character left of the caret. For example, "12345" with the caret
                    // at 3 becomes "12" + "45" = "1245", and the caret moves to 2. With the caret
                    // at 0 nothing is removed and no search runs.
                    int index;
                    switch (enumNumber)
                    {
                        case EnumToGoNumber.Address:
                            if (!string.IsNullOrEmpty(inputAddress.Text))
                            {
                                inputAddress.Focus();
                                index = inputAddress.SelectionStart;
                                if (index != 0)
                                {
                                    inputAddress.Text = inputAddress.Text.Substring(0, index - 1) + inputAddress.Text.Substring(index);
                                    index--;
                                    inputAddress.Select(index, 0);
                                    // The search uses ToGoFlow.Address rather than the text box
                                    // text.
                                    SearchAddress(ToGoFlow.Address);
                                }
                            }
                            break;
                        case EnumToGoNumber.Mobile:
                            if (!string.IsNullOrEmpty(inputMobile.Text))
                            {
                                inputMobile.Focus();
                                index = inputMobile.SelectionStart;
                                if (index != 0)
                                {
                                    inputMobile.Text = inputMobile.Text.Substring(0, index - 1) + inputMobile.Text.Substring(index);
                                    index--;
                                    inputMobile.Select(index, 0);
                                    // Mobile edits also search history, so an earlier order can be
                                    // found by phone number.
                                    SearchAddress(ToGoFlow.Mobile);
                                }
                            }
                            break;
                    }
                }
                else
                {
                    switch (enumNumber)
                    {
                        case EnumToGoNumber.Address:
                            // Captions are appended as text; letters and digits are handled the
                            // same way.
                            AddConnect(btn.Content.ToString());
                            break;
                        case EnumToGoNumber.Mobile:
                            AddNum(btn.Content.ToString());
                            break;
                    }
                }
            }
        }

        private void inputMobile_GotFocus(object sender, RoutedEventArgs e)
        {
            // Moving focus is what switches the keypad's target field.
            enumNumber = EnumToGoNumber.Mobile;
        }

        private void inputAddress_GotFocus(object sender, RoutedEventArgs e)
        {
            enumNumber = EnumToGoNumber.Address;
        }
        /// <summary>
        /// 赋地址值
        /// </summary>
        /// <param name="a"></param>
        void AddConnect(string a)
        {
            // Appends to the end of the address rather than at the caret, then moves the caret to
            // the end of the box and searches with the new address.
            ToGoFlow.Address += a;
            if (inputAddress.SelectionStart != inputAddress.Text.Length)
            {
                inputAddress.SelectionStart = inputAddress.Text.Length;
            }

            inputAddress.Focus();
            SearchAddress(ToGoFlow.Address);
        }
        void AddNum(string a)
        {
            // Works like AddConnect for the mobile number: it appends at the end and then searches
            // with the mobile.
            ToGoFlow.Mobile += a;
            if (inputMobile.SelectionStart != inputMobile.Text.Length)
            {
                inputMobile.SelectionStart = inputMobile.Text.Length;
            }
            inputMobile.Focus();
            SearchAddress(ToGoFlow.Mobile);
        }

        private void UserKeyboard_Click(object sender, RoutedEventArgs e)
        {

            Button btn = e.OriginalSource as Button;
            if (btn != null)
            {
                // "#000000" is the unselected background for all nine user buttons.
                String btnOverColor = "#000000";
                // Tapping the highlighted user again turns it back to black and clears User.
                // Tapping another user resets all nine to black, highlights the tapped one with
                // COLOR_REUSESELECT, and takes its caption as User.
                if (btn.Content.ToString() == User)
                {
                    btn.Background = new SolidColorBrush((Color)(ColorConverter.ConvertFromString(btnOverColor)));
                    User = "";
                }
                else
                {
                    btnUser1.Background = new SolidColorBrush((Color)(ColorConverter.ConvertFromString(btnOverColor)));
                    btnUser2.Background = new SolidColorBrush((Color)(ColorConverter.ConvertFromString(btnOverColor)));
                    btnUser3.Background = new SolidColorBrush((Color)(ColorConverter.ConvertFromString(btnOverColor)));
                    btnUser4.Background = new SolidColorBrush((Color)(ColorConverter.ConvertFromString(btnOverColor)));
                    btnUser5.Background = new SolidColorBrush((Color)(ColorConverter.ConvertFromString(btnOverColor)));
                    btnUser6.Background = new SolidColorBrush((Color)(ColorConverter.ConvertFromString(btnOverColor)));
                    btnUser7.Background = new SolidColorBrush((Color)(ColorConverter.ConvertFromString(btnOverColor)));
                    btnUser8.Background = new SolidColorBrush((Color)(ColorConverter.ConvertFromString(btnOverColor)));
                    btnUser9.Background = new SolidColorBrush((Color)(ColorConverter.ConvertFromString(btnOverColor)));
                    btn.Background = new SolidColorBrush((Color)(ColorConverter.ConvertFromString(Constants.COLOR_REUSESELECT)));
                    User = btn.Content.ToString();
                }
            }
        }


        private void Btn_UserButton_Click(object sender, RoutedEventArgs e)
        {
            Button btn = e.OriginalSource as Button;
            if (btn != null)
            {
                // Leaving edit mode hides the nine name boxes, shows the buttons, and saves
                // ToGoUserList. When online, it also starts a parameter upload.
                if (UserButtonflag == "设置")
                {
                    inputUser1.Visibility = Visibility.Collapsed;
                    inputUser2.Visibility = Visibility.Collapsed;
                    inputUser3.Visibility = Visibility.Collapsed;
                    inputUser4.Visibility = Visibility.Collapsed;
                    inputUser5.Visibility = Visibility.Collapsed;
                    inputUser6.Visibility = Visibility.Collapsed;
                    inputUser7.Visibility = Visibility.Collapsed;
                    inputUser8.Visibility = Visibility.Collapsed;
                    inputUser9.Visibility = Visibility.Collapsed;
                    btnUser1.Visibility = Visibility.Visible;
                    btnUser2.Visibility = Visibility.Visible;
                    btnUser3.Visibility = Visibility.Visible;
                    btnUser4.Visibility = Visibility.Visible;
                    btnUser5.Visibility = Visibility.Visible;
                    btnUser6.Visibility = Visibility.Visible;
                    btnUser7.Visibility = Visibility.Visible;
                    btnUser8.Visibility = Visibility.Visible;
                    btnUser9.Visibility = Visibility.Visible;
                    DbService.InsertSysParams(ToGoUserList, SelfInfo.SID.ToString(), Constants.ToGoUser_SET);
                    if (SelfInfo.main.IsOnLine)
                    {
                        try
                        {
                            // The upload runs on a background STA thread, so the dialog does not
                            // wait for it and the thread does not keep the process alive. Any
                            // exception while starting it is ignored.
                            Thread thread = new Thread(() => ClientSynRequest.UpdateParameterInfo());
                            thread.SetApartmentState(ApartmentState.STA);
                            thread.IsBackground = true;
                            thread.Start();
                        }
                        catch
                        {
                        }
                    }
                    btn.Content = "设置";
                    UserButtonflag = "确定";
                }
                else
                {
                    // Entering edit mode swaps the buttons for the nine name boxes, and the
                    // caption becomes "关闭".
                    inputUser1.Visibility = Visibility.Visible;
                    inputUser2.Visibility = Visibility.Visible;
                    inputUser3.Visibility = Visibility.Visible;
                    inputUser4.Visibility = Visibility.Visible;
                    inputUser5.Visibility = Visibility.Visible;
                    inputUser6.Visibility = Visibility.Visible;
                    inputUser7.Visibility = Visibility.Visible;
                    inputUser8.Visibility = Visibility.Visible;
                    inputUser9.Visibility = Visibility.Visible;
                    btnUser1.Visibility = Visibility.Collapsed;
                    btnUser2.Visibility = Visibility.Collapsed;
                    btnUser3.Visibility = Visibility.Collapsed;
                    btnUser4.Visibility = Visibility.Collapsed;
                    btnUser5.Visibility = Visibility.Collapsed;
                    btnUser6.Visibility = Visibility.Collapsed;
                    btnUser7.Visibility = Visibility.Collapsed;
                    btnUser8.Visibility = Visibility.Collapsed;
                    btnUser9.Visibility = Visibility.Collapsed;
                    btn.Content = "关闭";
                    UserButtonflag = "设置";
                }
            }
        }

        private void inputAddress_KeyUp(object sender, KeyEventArgs e)
        {
            // Key-up in either box reruns the search with that field's bound value.
            SearchAddress(ToGoFlow.Address);
        }
        private void inputMobile_KeyUp(object sender, KeyEventArgs e)
        {
            SearchAddress(ToGoFlow.Mobile);
        }

        void SearchAddress(String str)
        {
            // The default panel is hidden first, unless both fields are blank. Once the query has
            // filled AddressList, the panel is shown again if nothing matched or the search text
            // is blank. For example, "abc" with 0 matches shows the defaults, while 3 matches
            // shows the history list.
            SetDefault(false);

            DbService.GetToGoAddress(str, AddressList);
            if (AddressList.Count == 0 || string.IsNullOrWhiteSpace(str))
            {
                SetDefault(true);
            }
        }

        void InitDefAddress()
        {
            // Loads every default address for this SID, using an empty filter string.
            DbService.GetRemark(SelfInfo.SID, "", EnumAddressType.DefAddress, DefAddressList);
        }


        void SetDefault(Boolean b)
        {
            // Passing true always shows the default-address panel. Passing false shows it only
            // while both address and mobile are blank. The panel and the history list are never
            // both visible.
            if ((string.IsNullOrWhiteSpace(ToGoFlow.Address) && string.IsNullOrWhiteSpace(ToGoFlow.Mobile)) || b)
            {
                lbDefAddress.Visibility = Visibility.Visible;
                panelDefAddress.Visibility = Visibility.Visible;
                lbAddress.Visibility = Visibility.Collapsed;
            }
            else
            {
                lbDefAddress.Visibility = Visibility.Collapsed;
                panelDefAddress.Visibility = Visibility.Collapsed;
                lbAddress.Visibility = Visibility.Visible;
            }
        }

        private void DDL_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Picking a history entry copies its address, name and mobile, and points the keypad
            // at the address. It does not search again.
            togoflowInfo flow = lbAddress.SelectedItem as togoflowInfo;
            if (flow != null)
            {
                enumNumber = EnumToGoNumber.Address;
                ToGoFlow.Address = flow.Address;
                ToGoFlow.Name = flow.Name;
                ToGoFlow.Mobile = flow.Mobile;
            }
        }

        private void ddlDefAddress_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A default address replaces only the address, puts the caret at its end, and searches
            // history with it.
            togoaddressInfo flow = lbDefAddress.SelectedItem as togoaddressInfo;
            if (flow != null)
            {
                enumNumber = EnumToGoNumber.Address;
                ToGoFlow.Address = flow.Address;
                inputAddress.Focus();
                inputAddress.SelectionStart = flow.Address.Length;
                SearchAddress(ToGoFlow.Address);
            }
        }

        /// <summary>
        /// 清空地址
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClearAddress_Click(object sender, RoutedEventArgs e)
        {
            // The default panel is forced on even if the mobile still holds text.
            ToGoFlow.Address = "";
            SetDefault(true);
            inputAddress.Focus();
        }

        private void btnClearMobile_Click(object sender, RoutedEventArgs e)
        {
            ToGoFlow.Mobile = "";
            SetDefault(true);
            inputMobile.Focus();
        }
                
        private void click_DefAddressAddr4(object sender, RoutedEventArgs e)
        {
            // Opens the default-address editor as a modal dialog, and reloads the list only when
            // it returns true.
            SelfInfo.RemarkWin = new Remark(EnumRemarkType.DefAddress);
            bool? a = SelfInfo.RemarkWin.ShowDialog();
            if (a == true)
            {
                SetDefault(true);
                InitDefAddress();
            }

        }

        private void click_DefAddressAddr5(object sender, RoutedEventArgs e)
        {
            // A deletion needs a selected default address and a Yes answer. The item is marked
            // with AppUpdateFlag 2 and Status 0, sent through UpdateToGoAddressInfo, and then the
            // list is reloaded.
            togoaddressInfo flow = lbDefAddress.SelectedItem as togoaddressInfo;
            if (flow == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
                return;
            }
            else
            {
                string str = "确定要删除 "
                    + flow.Address
                    + " 吗？";
                CMessageBoxResult result = CMessageBox.Show(str, "提示", CMessageBoxButton.YesNO);
                if (result == CMessageBoxResult.Yes)
                {
                    flow.AppUpdateFlag = 2;
                    flow.Status = 0;
                    ClientSynRequest.UpdateToGoAddressInfo(flow);
                    // The current address is cleared as well, so it no longer shows the deleted
                    // entry.
                    ToGoFlow.Address = "";
                    SetDefault(true);
                    InitDefAddress();
                }
            }
        }

        private void key7_Click_1(object sender, RoutedEventArgs e)
        {
            // Looks up the control named by Constants.addrnow in this window's visual tree. If it
            // is missing, nothing happens.
            Control control = VisualHelperTreeExtension.GetChildByName<Control>(this, Constants.addrnow);
            if (control != null)
            {
                PCKeyBoard keyBoard = new PCKeyBoard(control, "");
                keyBoard.ShowDialog();
                // After the PC keyboard closes, the search uses the text box text rather than
                // ToGoFlow.Address.
                SearchAddress(inputAddress.Text);
            }
        }
    }
}
