/*
 * A WPF dialog that moves cargo in (mode 1) or out (mode 2) of delivery storage. The constructors
 * either leave the bill empty or take an existing one and snapshot each row's saved quantity. On
 * Loaded it fetches the storage seats, builds a new bill header if none was given, and sets the
 * editability and visibility flags for the mode. Products are added as detail rows, and the save
 * handler validates them, may ask for an SMS or member-password confirmation, and calls
 * DeliverService.UpdateDeliver. It then hands the result to Print, which can print a cloned bill
 * and closes the dialog on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ZalroDex.Entity;
using ZalroDex.Service;
using System.Collections.ObjectModel;
using ZalroDex.Common;
using ZalroDex.Controls;

namespace ZalroDex.Ui.Main.CargoManage
{
    /// <summary>
    /// CargoOperation.xaml 的交互逻辑
    /// </summary>
    public partial class CargoOperation : NewWindow
    {
        /// <summary>
        /// Supplies bill numbers, persists the bill through UpdateDeliver and prints it.
        /// </summary>
        DeliverService DeliverService = new DeliverService();

        /// <summary>
        /// Provides the seat list read once in NewWindow_Loaded.
        /// </summary>
        DeliverSeatService DeliverSeatService = new DeliverSeatService();

        private DeliverMasterInfo _DeliverMasterInfo;
        /// <summary>
        /// Replacing the whole header raises the change notification; button33_Click instead writes
        /// individual fields straight onto the existing object.
        /// </summary>
        public DeliverMasterInfo DeliverMasterInfo
        {
            get
            {
                return _DeliverMasterInfo;
            }
            set
            {
                this._DeliverMasterInfo = value;
                this.NotifyPropertyChanged("DeliverMasterInfo");
            }
        }
        private ObservableCollection<DeliverdetailInfo> _DeliverdetailInfos;
        /// <summary>
        /// Rows bound to DataGridDetail. When an existing bill is passed in, this is the bill's own
        /// detail collection, so adding or removing rows here changes that bill's detail too.
        /// </summary>
        public ObservableCollection<DeliverdetailInfo> DeliverdetailInfos
        {
            get
            {
                return this._DeliverdetailInfos;
            }
            set
            {
                this._DeliverdetailInfos = value;
                this.NotifyPropertyChanged("DeliverdetailInfos");
            }
        }

        private ObservableCollection<DeliverSeatInfo> _DeliverSeatInfoList;
        /// <summary>
        /// Stays null when the service returns no seats; bSave_Click then blocks stock-in.
        /// </summary>
        public ObservableCollection<DeliverSeatInfo> DeliverSeatInfoList
        {
            get
            {
                return _DeliverSeatInfoList;
            }
            set
            {
                this._DeliverSeatInfoList = value;
                NotifyPropertyChanged("DeliverSeatInfoList");
            }
        }

        private bool _IsReadOnly;
        /// <summary>
        /// True only in mode 2, where the bill is viewed rather than edited.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return _IsReadOnly;
            }
            set
            {
                this._IsReadOnly = value;
                NotifyPropertyChanged("IsReadOnly");
            }
        }

        private bool _BtnIsEnabled;
        /// <summary>
        /// Set to the opposite of TakeIsEnabled in NewWindow_Loaded.
        /// </summary>
        public bool BtnIsEnabled
        {
            get
            {
                return _BtnIsEnabled;
            }
            set
            {
                this._BtnIsEnabled = value;
                NotifyPropertyChanged("BtnIsEnabled");
            }
        }

        private bool _PrintFlag;
        /// <summary>
        /// Not assigned in this class; while false, successful saves skip printing.
        /// </summary>
        public bool PrintFlag
        {
            get
            {
                return _PrintFlag;
            }
            set
            {
                this._PrintFlag = value;
                NotifyPropertyChanged("PrintFlag");
            }
        }

        private bool _TakeIsEnabled;
        public bool TakeIsEnabled
        {
            get
            {
                return _TakeIsEnabled;
            }
            set
            {
                this._TakeIsEnabled = value;
                NotifyPropertyChanged("TakeIsEnabled");
            }
        }

        private Visibility _TaskVisibility;
        public Visibility TaskVisibility
        {
            get
            {
                return _TaskVisibility;
            }
            set
            {
                this._TaskVisibility = value;
                NotifyPropertyChanged("TaskVisibility");
            }
        }

        private Visibility _SaveVisibility;
        public Visibility SaveVisibility
        {
            get
            {
                return _SaveVisibility;
            }
            set
            {
                this._SaveVisibility = value;
                NotifyPropertyChanged("SaveVisibility");
            }
        }

        /// <summary>
        /// 1 means stock-in and 2 means stock-out. NewWindow_Loaded tests for 2 and bSave_Click
        /// tests for 1.
        /// </summary>
        private int isStoring;

        private bool _IsSelectAll;
        public bool IsSelectAll
        {
            get
            {
                return this._IsSelectAll;
            }
            set
            {
                this._IsSelectAll = value;
                this.NotifyPropertyChanged("IsSelectAll");
            }
        }
        /// <summary>
        /// Leaves DeliverMasterInfo null, so NewWindow_Loaded creates a fresh bill header.
        /// </summary>
        public CargoOperation(int isStoring)
        {
            InitializeComponent();
            this.isStoring = isStoring;
        }
        /// <summary>
        /// The bill's detail must be non-null because the loop enumerates it directly.
        /// </summary>
        public CargoOperation(DeliverMasterInfo deliverMasterInfo, int isStoring)
        {
            InitializeComponent();
            DeliverMasterInfo = deliverMasterInfo;
            DeliverdetailInfos = deliverMasterInfo.detail;
            foreach (DeliverdetailInfo di in DeliverdetailInfos)
            {
                // FirstSavednum keeps the quantity as it was when the dialog opened. The stock-out
                // check sums this value, so later edits to savednum do not affect it.
                di.FirstSavednum = di.savednum;
            }
            this.isStoring = isStoring;
        }

        /// <summary>
        /// Opens the member picker and copies the chosen member's name, ID (as a string), mobile
        /// and address into the bill. If the picker is cancelled, the bill is unchanged.
        /// </summary>
        private void button33_Click(object sender, RoutedEventArgs e)
        {
            CargoMemberQuery wind = new CargoMemberQuery();
            if (wind.ShowDialog() == true)
            {
                DeliverMasterInfo.delivername = wind.memberInfo.CardName;
                // bSave_Click later parses this ID back to an int to look up the member's
                // password.
                DeliverMasterInfo.delivervipid = wind.memberInfo.ID.ToString();
                DeliverMasterInfo.mobile = wind.memberInfo.Mobile;
                DeliverMasterInfo.address = wind.memberInfo.Address;
            }
        }
        #region Loaded
        private void NewWindow_Loaded(object sender, RoutedEventArgs e)
        {
            List<DeliverSeatInfo> list = DeliverSeatService.GetDeliverSeatInfo(GlobalInfo.SID, GlobalInfo.SPID);
            if (list != null && list.Count > 0)
            {
                DeliverSeatInfoList = new ObservableCollection<DeliverSeatInfo>(list);
            }
            else
            {
                // Loading continues after this message with a null seat list, so the combo box is
                // bound to null.
                CMessageBox.Show("请先设置货位!");
            }
            this.deliverSeat.ItemsSource = DeliverSeatInfoList;
            // A header is built only when the constructor supplied none; every row added later
            // copies this billno.
            if (DeliverMasterInfo == null)
            {
                DeliverMasterInfo = new DeliverMasterInfo();
                DeliverMasterInfo.createtime = BaseService.GetNow();
                DeliverMasterInfo.opername = BaseService.GetLoginUserName();
                DeliverMasterInfo.operid = BaseService.GetLoginUserId();
                DeliverMasterInfo.sid = GlobalInfo.SID;
                DeliverMasterInfo.spid = GlobalInfo.SPID;
                DeliverMasterInfo.billno = DeliverService.GetBillNoRule();
                // The first seat becomes the default seat code.
                if (DeliverSeatInfoList != null && DeliverSeatInfoList.FirstOrDefault() != null)
                {
                    DeliverMasterInfo.seatcode = DeliverSeatInfoList.FirstOrDefault().code;
                }
            }
            // Mode 2 makes the form read-only and swaps the Save button for the take action.
            if (isStoring == 2)
            {
                IsReadOnly = true;
                BtnIsEnabled = false;
                TakeIsEnabled = true;
                SaveVisibility = Visibility.Collapsed;
                TaskVisibility = Visibility.Visible;
            }
            else
            {
                IsReadOnly = false;
                BtnIsEnabled = true;
                TakeIsEnabled = false;
                SaveVisibility = Visibility.Visible;
                TaskVisibility = Visibility.Collapsed;
            }
            // Binds the grid to this window, so its columns resolve DeliverdetailInfos and the
            // flag properties.
            DataGridDetail.DataContext = this;
        }
        #endregion


        #region bWarehousing_Click 入库
        private void bWarehousing_Click(object sender, RoutedEventArgs e)
        {

        }
        #endregion

        #region button9_Click 添加配送商品
        /// <summary>
        /// Each product chosen in CargoSelect becomes a new row, and duplicates are not merged:
        /// picking the same product twice adds two rows. A new row gets AppUpdateFlag 1, status 1
        /// and IsNew, and its validtime is set 90 days after the current time, so a row added on
        /// day D expires on day D+90.
        /// </summary>
        private void button9_Click(object sender, RoutedEventArgs e)
        {
            CargoSelect wind = new CargoSelect();
            if (wind.ShowDialog() == true && wind.SelectProductList != null && wind.SelectProductList.Any())
            {
                // The collection is still null when the dialog was opened for a new bill.
                if (DeliverdetailInfos == null)
                {
                    this.DeliverdetailInfos = new ObservableCollection<DeliverdetailInfo>();
                }
                foreach (productInfo mi in wind.SelectProductList)
                {
                    DeliverdetailInfo ed = new DeliverdetailInfo()
                    {
                        AppUpdateFlag = 1,
                        billno = DeliverMasterInfo.billno,
                        createtime = BaseService.GetNow(),
                        operid = BaseService.GetLoginUserId(),
                        opername = BaseService.GetLoginUserName(),
                        productname = mi.Name,
                        productid = mi.ID.ToString(),
                        sid = GlobalInfo.SID,
                        spid = GlobalInfo.SPID,
                        unit = mi.UnitName,
                        validtime = BaseService.GetNow().AddDays(90),
                        status = 1,
                        barcode = mi.Code,
                        IsNew = true,
                    };
                    DeliverdetailInfos.Add(ed);
                }
            }
        }
        #endregion

        #region bSave_Click 保存入库
        /// <summary>
        /// In stock-in mode every row is saved. In any other mode only the checked rows are saved,
        /// after the quantity and confirmation checks.
        /// </summary>
        private void bSave_Click(object sender, RoutedEventArgs e)
        {
            if (isStoring == 1)
            {
                if (DeliverdetailInfos == null || DeliverdetailInfos.Count == 0)
                {
                    CMessageBox.Show("请先添加商品!");
                    return;
                }
                if (DeliverSeatInfoList == null || DeliverSeatInfoList.Count == 0)
                {
                    CMessageBox.Show("请先添加货位!");
                    return;
                }
                // Stock-in sends AppUpdateFlag 1, while stock-out sends 3.
                DeliverMasterInfo.AppUpdateFlag = 1;

                int flag = DeliverService.UpdateDeliver(DeliverMasterInfo, DeliverdetailInfos.ToList());
                Print(flag);
            }
            else//出库
            {
                // This is a lazy query; Count, Sum and ToList each re-enumerate the rows and
                // re-read IsSelected.
                IEnumerable<DeliverdetailInfo> detailList = DeliverdetailInfos.Where(i => i.IsSelected);
                if (detailList == null || detailList.Count() == 0)
                {
                    CMessageBox.Show("请先添加商品!");
                    return;
                }
                // Two checked rows with FirstSavednum 0 and 0 are blocked. Rows with 0 and 2 sum
                // to 2 and go through.
                if (detailList.Sum(i => i.FirstSavednum) == 0)
                {
                    CMessageBox.Show("商品数量为0不能出库!");
                    return;
                }

                // When the SMS flag is "1" and a mobile number exists, only the SMS prompt is
                // shown; the member password check in the else branch is skipped.
                if (BaseService.GetDeliverGetSmsFlag() == "1" && !string.IsNullOrWhiteSpace(DeliverMasterInfo.mobile))
                {
                    //提示是否发送短信
                    SMSWarning m = new SMSWarning("温馨提示", DeliverMasterInfo.mobile);
                    if (m.ShowDialog() == false)
                    {
                        return;
                    }
                }
                else if (!string.IsNullOrWhiteSpace(DeliverMasterInfo.delivervipid))
                {
                    //会员验证
                    int vipId = 0;
                    // If parsing fails, vipId stays 0, so the failure is only logged and stock-out
                    // goes ahead without a password check.
                    int.TryParse(DeliverMasterInfo.delivervipid, out vipId);
                    if (vipId > 0)
                    {
                        memberInfo memberInfo = DbService.GetMemberInfo(GlobalData.StoreID, vipId);
                        // A member with no password, or no member found, is logged and does not
                        // block stock-out.
                        if (memberInfo != null && !string.IsNullOrWhiteSpace(memberInfo.Password))
                        {
                            // The password dialog is kept in GlobalInfo.checkPassword and not in a
                            // local variable.
                            GlobalInfo.checkPassword = new MemberPWDCheck(memberInfo.Password);
                            if (GlobalInfo.checkPassword.ShowDialog() == false)
                            {
                                return;
                            }
                        }
                        else
                        {
                            LogHelper.NotesToFile("查询会员" + DeliverMasterInfo.delivervipid + "密码为空!");
                        }
                    }
                    else
                    {
                        LogHelper.NotesToFile("会员ID" + DeliverMasterInfo.delivervipid + "错误，没办法校验密码!");
                    }
                }
                DeliverMasterInfo.AppUpdateFlag = 3;
                // Only the checked rows are sent, with the header's AppUpdateFlag now set to 3.
                int flag = DeliverService.UpdateDeliver(DeliverMasterInfo, detailList.ToList());
                Print(flag);
            }
        }
        #endregion


        #region Print 打印函数
        /// <summary>
        /// A flag of 0 or less is treated as failure: nothing is shown and the window stays open.
        /// </summary>
        private void Print(int flag)
        {
            if (flag > 0) //操作成功
            {
                if (this.PrintFlag)
                {
                    // Printing works on a clone whose detail is set to the rows that were saved. The
                    // bill bound to the form is left untouched.
                    DeliverMasterInfo dfto = DeliverMasterInfo.DeepClone();
                    dfto.detail = isStoring == 1 ? DeliverdetailInfos : new ObservableCollection<DeliverdetailInfo>(DeliverdetailInfos.Where(i => i.IsSelected));
                    DeliverService.Print(dfto, isStoring);
                }
                // Any mode other than 1 or 2 gets no message but still closes.
                if (isStoring == 1)
                {
                    CMessageBox.Show("入库成功!");
                }
                else if (isStoring == 2)
                {
                    CMessageBox.Show("出库成功!");
                }
                // Returns true from ShowDialog to the caller.
                this.DialogResult = true;
                this.Close();
            }
        }
        #endregion
        #region Exit_Click
        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        #region DataGrid_LoadingRow DataGrid添加行号
        private void DataGridDetail_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row is labelled 1.
            e.Row.Header = e.Row.GetIndex() + 1;
        }
        #endregion

        #region button1_Click 移除商品
        /// <summary>
        /// Removes the checked rows from the bound collection only; nothing is saved until
        /// bSave_Click runs.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            if (DeliverdetailInfos == null)
            {
                CMessageBox.Show("请先添加商品!");
                return;
            }
            List<DeliverdetailInfo> removeList = DeliverdetailInfos.Where(i => i.IsSelected).ToList();
            if (removeList == null || removeList.Count == 0)
            {
                CMessageBox.Show("未选中要移除的商品记录!");
                return;
            }
            // removeList is a separate list, so removing from DeliverdetailInfos does not disturb
            // this loop.
            for (int i = removeList.Count - 1; i >= 0; --i)
            {
                DeliverdetailInfos.Remove(removeList[i]);
            }
        }
        #endregion

        #region button3_Click 配送完毕
        /// <summary>
        /// Saves only the row under the grid's selection, not the checked rows. The header's
        /// AppUpdateFlag is whatever it currently holds. On success, the dialog stays open so other
        /// rows can be finished one by one.
        /// </summary>
        private void button3_Click(object sender, RoutedEventArgs e)
        {
            var deliverDetailInfo = DataGridDetail.SelectedItem as DeliverdetailInfo;
            if (deliverDetailInfo == null)
            {
                CMessageBox.Show("请先选中商品.");
                return;
            }
            List<DeliverdetailInfo> deliverDetailInfoList = new List<DeliverdetailInfo>() { deliverDetailInfo };
            int flag = DeliverService.UpdateDeliver(DeliverMasterInfo, deliverDetailInfoList);
            if (flag > 0) //操作成功
            {
                if (this.PrintFlag)
                {
                    DeliverMasterInfo dfto = DeliverMasterInfo.DeepClone();
                    // The printed copy contains just this one row.
                    dfto.detail = new ObservableCollection<DeliverdetailInfo>(deliverDetailInfoList);
                    DeliverService.Print(dfto, isStoring);
                }
                // Marks the row as finished in the grid after a successful save.
                deliverDetailInfo.first = true;
                CMessageBox.Show("保存成功!");
            }
        }
        #endregion

        #region CheckBox_Click 商品行选择改变事件
        /// <summary>
        /// A header-style checkbox that sets IsSelected on every row to match its own state;
        /// IsSelectAll is not updated.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox o = sender as CheckBox;
            if (o == null) return;
            // If the grid's ItemsSource is not an ObservableCollection, for example while it is
            // still unset, nothing happens.
            ObservableCollection<DeliverdetailInfo> getDel = DataGridDetail.ItemsSource as ObservableCollection<DeliverdetailInfo>;
            if (getDel == null) return;
            foreach (var d in getDel)
            {
                if (o.IsChecked == true)
                    d.IsSelected = true;
                else
                    d.IsSelected = false;
            }
        }
        #endregion IsSelectCheckBox_Click 商品行选择改变事件
    }
}
