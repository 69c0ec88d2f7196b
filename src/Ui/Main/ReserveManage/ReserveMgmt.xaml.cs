/*
 * Lists restaurant reservations for a date range in a master grid, shows the selected
 * reservation's products in a detail grid, and runs the actions on a reservation: create, edit,
 * copy, cancel, delete, accept, reset or edit its products, print a slip, and open its table. The
 * window is its own DataContext, so the query fields and the two ObservableCollections reach the
 * XAML bindings through NotifyPropertyChanged. Query rebuilds MasterList from ReserveService and
 * sets the master grid's selection, which fires DataGridMaster_SelectionChanged to fill DetailList
 * and switch the product buttons. Handlers that change a reservation through ReserveService first
 * check that GlobalData.main is online, and most of them refresh with Query after success. Product
 * editing and table opening hand the reservation and its items to the shared GlobalData.main
 * window and show it.
 */
using ZalroDex.Entity;
using ZalroDex.Controls;
using ZalroDex.Service;
using ZalroDex.Ui.Service;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalroDex.Ui.Main.ReserveManage;

namespace ZalroDex.Ui.Main.ReserveManage
{
    /// <summary>
    /// ReserveMgmt.xaml 的交互逻辑
    /// </summary>
    public partial class ReserveMgmt : NewWindow
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime StartDate
        {
            get { return _startDate; }
            set
            {
                _startDate = value;
                // Raising the change lets bound date pickers follow values set in code, such as
                // the defaults from Window_Loaded.
                NotifyPropertyChanged("StartDate");
            }
        }

        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime EndDate
        {
            get { return _endDate; }
            set
            {
                _endDate = value;
                NotifyPropertyChanged("EndDate");
            }
        }

        /// <summary>
        /// 查询条件
        /// </summary>
        public string Code
        {
            get { return _code; }
            set
            {
                _code = value;
                NotifyPropertyChanged("Code");
            }
        }

        /// <summary>
        /// 查询日期类型
        /// </summary>
        public int DateType
        {
            get { return _dateType; }
            set
            {
                _dateType = value;
                NotifyPropertyChanged("DateType");
            }
        }

        /// <summary>
        /// 查询日期类型列表
        /// </summary>
        public System.Collections.Generic.Dictionary<int, string> DateTypeList
        {
            get
            {
                // A new dictionary is built on each get. Its keys are the values DateType takes
                // through the binding, and key 0 matches the initial _dateType.
                System.Collections.Generic.Dictionary<int, string> list = new System.Collections.Generic.Dictionary<int, string>();
                list.Add(1, "订金登记时间");
                list.Add(2, "预订就餐时间");
                list.Add(0, "创建预订时间");
                return list;
            }
        }

        /// <summary>
        /// 查询状态
        /// </summary>
        public int Status
        {
            get { return _status; }
            set
            {
                _status = value;
                NotifyPropertyChanged("Status");
            }
        }

        /// <summary>
        /// 查询状态
        /// </summary>
        public System.Collections.Generic.Dictionary<int, string> StatusList
        {
            get
            {
                // Built fresh on each get like DateTypeList; key 1 matches the initial _status, so
                // the first query filters on that status.
                System.Collections.Generic.Dictionary<int, string> list = new System.Collections.Generic.Dictionary<int, string>();
                list.Add(1, "未开台");
                list.Add(2, "已开台");
                list.Add(3, "已接受");
                list.Add(4, "已作废");
                list.Add(0, "未知状态");
                return list;
            }
        }

        /// <summary>
        /// Query replaces the whole collection rather than filling it, so the setter must raise the
        /// change for the grid to rebind.
        /// </summary>
        public ObservableCollection<t_reserve_master_Model> MasterList
        {
            get { return _masterlist; }
            set
            {
                _masterlist = value;
                NotifyPropertyChanged("MasterList");
            }
        }

        /// <summary>
        /// Replaced with a new collection built from the selected master's detaillist on each
        /// selection change; btnDeleteProduct removes from it and sends what remains to the
        /// service.
        /// </summary>
        public ObservableCollection<t_reserve_detail_Model> DetailList
        {
            get { return _detaillist; }
            set
            {
                _detaillist = value;
                NotifyPropertyChanged("DetailList");
            }
        }

        private DateTime _startDate;
        private DateTime _endDate;
        private string _code;
        /// <summary>
        /// Initial filter values: date type 0 and status 1, the same keys present in DateTypeList
        /// and StatusList.
        /// </summary>
        private int _dateType = 0;
        private int _status = 1;

        private ObservableCollection<t_reserve_master_Model> _masterlist = new ObservableCollection<t_reserve_master_Model>();
        private ObservableCollection<t_reserve_detail_Model> _detaillist = new ObservableCollection<t_reserve_detail_Model>();

        /// <summary>
        /// One service instance per window, used for every query and change made here.
        /// </summary>
        ReserveService _dataService = new ReserveService();
        /// <summary>
        /// When nonzero, copied onto set-meal items before AddSuitBillItem in EditProduct and
        /// btnReSet_Click; both reset it to 0 after their loop, but only when there were items to
        /// add.
        /// </summary>
        public long TempID = 0;

        public ReserveMgmt()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the default range before assigning DataContext, so the first binding pass reads
        /// today's range.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Round-tripping through the short date string drops the time part, giving today at
            // 00:00:00.
            StartDate = DateTime.Parse(DateTime.Now.ToShortDateString());
            // Next midnight minus one second, so the default range is today 00:00:00 through
            // 23:59:59 inclusive.
            EndDate = DateTime.Parse(DateTime.Now.ToShortDateString()).AddDays(1).AddSeconds(-1);
            this.DataContext = this;
            inputInput.Focus();
        }

        private void btnSET_Click(object sender, RoutedEventArgs e)
        {
            // A fresh search does not try to keep the old selection, so the first row is selected.
            Query(false);
        }
        /// <param name="selectLastMaster">是否选择上一次的键值</param>
        public void Query(bool selectLastMaster = true)
        {
            // Equal start and end times are accepted; only a start later than the end is refused.
            if (StartDate > EndDate)
            {
                CMessageBox.Show("开始日期不能大于结束日期");
                return;
            }

            t_reserve_master_Model LastMaster = null;
            // The selection is read before the lists are cleared, because clearing MasterList
            // empties the grid's SelectedItem.
            if (selectLastMaster)
            {
                if (DataGridMaster.SelectedItem != null)
                    LastMaster = (t_reserve_master_Model)DataGridMaster.SelectedItem;
            }

            // Cleared before the service call, so on failure both grids stay empty after the
            // message.
            MasterList.Clear();
            DetailList.Clear();

            // Filters on the bound date type, date range, status and Code text.
            BusinessResult result = _dataService.Query(DateType, StartDate, EndDate, Status, Code);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return;
            }

            // The cast expects Data to be a List of masters whenever Success is true.
            var data = (System.Collections.Generic.List<t_reserve_master_Model>)result.Data;
            MasterList = data.ToObservableCollection();

            if (MasterList.Count > 0)
            {

                t_reserve_master_Model LMaster = null;
                // Matched by billid because the reloaded rows are new objects, not the ones the
                // grid held before.
                if ((selectLastMaster) && (LastMaster != null))
                {
                    LMaster = MasterList.FirstOrDefault(c => c.billid == LastMaster.billid);
                }

                if (LMaster != null)
                {
                    // Setting SelectedItem fires DataGridMaster_SelectionChanged, which loads
                    // DetailList and switches the product buttons.
                    DataGridMaster.SelectedItem = LMaster;
                }
                else
                {
                    DataGridMaster.SelectedItem = MasterList[0];
                }
                
                // Runs after the selection is set, so the selection handler sees rows before
                // GetTableName has been called on them.
                foreach (var item in MasterList)
                {
                    item.GetTableName();
                }
            }
        }


        private void BtnReturn_Click(object sender, RoutedEventArgs e)
        {
            // EditProduct and btnReSet_Click hide tableMain; returning resyncs it and makes it
            // visible again.
            Close();
            GlobalData.tableMain.RunBWSyncReverseTable();
            GlobalData.tableMain.Visibility = Visibility.Visible;
        }

        private void DataGridMaster_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is null while MasterList is being cleared or replaced; DetailList is
            // then left for Query to clear.
            if (DataGridMaster.SelectedItem == null)
                return;
            DetailList.Clear();
            t_reserve_master_Model item = DataGridMaster.SelectedItem as t_reserve_master_Model;
            
            // With a null detaillist DetailList stays empty after the Clear above, which leads to
            // the order button below.
            if (item.detaillist != null)
            {
                DetailList = item.detaillist.ToObservableCollection();
            }
            // Only one of the two product buttons is visible: edit when the reservation already
            // has products, order when it has none. Both call EditProduct.
            if (DetailList.Count > 0)
            {
                btnEditProduct.Visibility = Visibility.Visible;
                btnOrder.Visibility = Visibility.Collapsed;
            }
            else
            {
                btnEditProduct.Visibility = Visibility.Collapsed;
                btnOrder.Visibility = Visibility.Visible;
            }
        }

        private void DataGridMaster_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row headers show 1-based positions, e.g. the first row gets 1.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void DataGridDetail_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void btnPreview_Click(object sender, RoutedEventArgs e)
        {
            if (DataGridMaster.SelectedItem == null)
                return;

            t_reserve_master_Model item = (t_reserve_master_Model)DataGridMaster.SelectedItem;
            // Opens a modal preview of the selected reservation; nothing is refreshed afterwards.
            ReservePreview win = new ReservePreview(item);
            win.ShowDialog();

        }
        /// <summary>
        /// Shows a message and returns -1 for status 3 or 2; any other status returns 1. Callers
        /// stop on a negative result.
        /// </summary>
        private int CheckMasterStatus(t_reserve_master_Model currentSelectMaster)
        {
            if (currentSelectMaster.status == 3)
            {
                CMessageBox.Show("预订单已作废,不允许修改");
                return -1;
            }
            if (currentSelectMaster.status == 2)
            {
                CMessageBox.Show("预订单已开台,不允许修改");
                return -1;
            }
            return 1;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (!GlobalData.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            if (DataGridMaster.SelectedItem == null)
            {
                return;
            }
            t_reserve_master_Model item = (t_reserve_master_Model)DataGridMaster.SelectedItem;
            if (CheckMasterStatus(item) < 0)
            {
                return;
            }
            // Order of checks: online, a selection, status, then user confirmation; only then is
            // the cancel sent.
            if (CMessageBox.Show("确认要删除具体的菜单物理吗?", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }
            BusinessResult result = _dataService.Cancel(item);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
            }
            else
            {
                CMessageBox.Show(Constants.OperSuccess);
                // Refreshes keeping the cancelled reservation selected if it is still returned.
                Query();
            }
        }

        private void btnNew_Click(object sender, RoutedEventArgs e)
        {
            if (!GlobalData.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            // Built with no reservation; the list is refreshed only when the dialog returns true.
            ReserveOperation win = new ReserveOperation();
            bool? dialogResult = win.ShowDialog();
            if (dialogResult == true)
            {
                Query();
            }
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (!GlobalData.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            if (DataGridMaster.SelectedItem == null)
            {
                return;
            }
            t_reserve_master_Model item = (t_reserve_master_Model)DataGridMaster.SelectedItem;
            if (CheckMasterStatus(item) < 0)
            {
                return;
            }
            // Passes false as the second argument; btnCopy_Click uses true with the same
            // constructor.
            ReserveOperation win = new ReserveOperation(item, false);
            bool? dialogResult = win.ShowDialog();
            if (dialogResult == true)
            {
                Query();
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (!GlobalData.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            if (DataGridMaster.SelectedItem == null)
            {
                return;
            }
            t_reserve_master_Model item = (t_reserve_master_Model)DataGridMaster.SelectedItem;
            // Deletion is allowed only for a reservation whose status is 3; every other status
            // shows the message.
            if (item.status != 3)
            {
                CMessageBox.Show("存在已接受的订单无法删除");
                return;
            }
            if (CMessageBox.Show("确认要删除改预订单吗?", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }
            BusinessResult result = _dataService.Delete(item.billid);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
            }
            else Query(false);
        }

        private void btnDeleteProduct_Click(object sender, RoutedEventArgs e)
        {
            if (!GlobalData.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            if (DataGridMaster.SelectedItem == null)
            {
                return;
            }
            // Both a reservation and one of its products must be selected.
            if (DataGridDetail.SelectedItem == null)
            {
                return;
            }
            t_reserve_master_Model item = (t_reserve_master_Model)DataGridMaster.SelectedItem;
            if (CheckMasterStatus(item) < 0)
            {
                return;
            }
            var detailitem = DataGridDetail.SelectedItem as t_reserve_detail_Model;

            if (CMessageBox.Show("确定要删除预订单上的产品[" + detailitem.productname + "]?", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }

            // The product is removed from the local list first, and the remaining list is what
            // UpdateDetail receives for the bill. On failure the local list keeps the removal
            // until the next query or selection change.
            DetailList.Remove(detailitem);


            var result = _dataService.UpdateDetail(item.billid, DetailList.ToList());

            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return;
            }
            else
                Query();
        }

        private void btnEditProduct_Click(object sender, RoutedEventArgs e)
        {
            EditProduct();
        }

        private void btnOrder_Click(object sender, RoutedEventArgs e)
        {
            EditProduct();
        }
        /// <summary>
        /// Hands the selected reservation to GlobalData.main in reserve mode: tableMain is hidden,
        /// tableInfo cleared and ReserveMaster set before the products are added, then the main
        /// window is shown. This window stays open.
        /// </summary>
        private void EditProduct()
        {
            if (!GlobalData.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            if (DataGridMaster.SelectedItem == null)
            {
                return;
            }
            t_reserve_master_Model item = (t_reserve_master_Model)DataGridMaster.SelectedItem;
            if (CheckMasterStatus(item) < 0)
            {
                return;
            }
            LogHelper.NotesToFile("ReserveMgmt 567"+"current reserve bill: " + item.billno);
            GlobalData.tableMain.Visibility = Visibility.Hidden;
            GlobalData.main.tableInfo = null;
            GlobalData.main.ReserveMaster = item;
            if (DetailList.Count > 0)
            {
                foreach (var model in DetailList)
                {
                    // Items with SuitGroupID 0 are added one by one with AddBillItems; set-meal
                    // items go through AddSuitBillItem, carrying TempID when it is set.
                    billItemInfo tmpitem = new billItemInfo(model); 
                    if (tmpitem.SuitGroupID == 0)
                    {
                        GlobalData.main.AddBillItems(tmpitem, 1);
                    }
                    else
                    {
                        if (TempID != 0)
                        {
                            tmpitem.TempID = TempID;
                        }
                        GlobalData.main.AddSuitBillItem(tmpitem);
                    }
                }
                TempID = 0;
            }
            GlobalData.main.SetTableReserveMode();
            GlobalData.main.Show();
        }

        private void btnResetDetail_Click(object sender, RoutedEventArgs e)
        {
            if (!GlobalData.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            if (DataGridMaster.SelectedItem == null)
            {
                return;
            }
            // Here the confirmation comes before the status check, unlike the other handlers.
            if (CMessageBox.Show("确定要重置预订单上是产品清单?", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }

            t_reserve_master_Model item = (t_reserve_master_Model)DataGridMaster.SelectedItem;
            if (CheckMasterStatus(item) < 0)
            {
                return;
            }
            // Resets the product list of the reservation by billid; success shows a message and
            // refreshes.
            var result = _dataService.ResetDetail(item.billid);

            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return;
            }
            CMessageBox.Show(Constants.OperSuccess);
            Query();
        }


        private void btnComplete_Click(object sender, RoutedEventArgs e)
        {
            if (!GlobalData.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            if (DataGridMaster.SelectedItem == null)
            {
                return;
            }
            t_reserve_master_Model item = (t_reserve_master_Model)DataGridMaster.SelectedItem;
            if (CheckMasterStatus(item) < 0)
            {
                return;
            }
            // Marks the reservation as accepted after the user confirms; status must pass
            // CheckMasterStatus first.
            if (CMessageBox.Show("确认前台已经接受订单?", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }
            BusinessResult result = _dataService.Complete(item);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
            }
            else
            {
                CMessageBox.Show(Constants.OperSuccess);
                Query();
            }
        }

        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            if (!GlobalData.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            if (DataGridMaster.SelectedItem == null)
            {
                return;
            }

            // Copying skips CheckMasterStatus, so a reservation in any status can be copied.
            t_reserve_master_Model item = (t_reserve_master_Model)DataGridMaster.SelectedItem;
            if (CMessageBox.Show("确认要复制该订单?", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }

            // true asks the dialog to create a new reservation from this one; win.Master is read
            // only after it returns true.
            ReserveOperation win = new ReserveOperation(item, true);
            bool? dialogResult = win.ShowDialog();
            if (dialogResult == true)
            {
                if (item.detaillist != null && item.detaillist.Count() > 0)
                {
                    // Deep-cloned so the source reservation's detail items are not changed when
                    // they are re-pointed below.
                    var detailitems = item.detaillist.DeepClone();
                    foreach (var detailitem in detailitems)
                    {
                        // Each cloned item gets the current store ids, the new master's billid and
                        // billno, and status 1 before saving.
                        detailitem.spid = GlobalData.SPID;
                        detailitem.sid = GlobalData.SID;
                        detailitem.mbillid = win.Master.billid;
                        detailitem.billno = win.Master.billno;
                        detailitem.status = 1;
                    }
                    var result = _dataService.UpdateDetail(win.Master.billid, detailitems);
                    if (!result.Success)
                    {
                        CMessageBox.Show(result.Message);
                        return;
                    }
                }
                // Refreshes even when the source had no products; a failed detail save returns
                // before refreshing.
                Query();
            }

        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            t_reserve_master_Model item = null;
            if (DataGridMaster.SelectedItem != null)
                item = (t_reserve_master_Model)DataGridMaster.SelectedItem;

            if (item == null)
            {
                CMessageBox.Show("没有可以打印的预订小票");
                return;
            }

            printInfo printer = new printInfo();

            try
            {
                // Printing happens only when a receipt printer name is set and is not the text
                // NULL in any letter case; otherwise the handler does nothing.
                if (!string.IsNullOrWhiteSpace(GlobalData.SysParainfo.ReceiptPrinterName) && GlobalData.SysParainfo.ReceiptPrinterName.ToUpper() != "NULL")
                {
                    string noteTitle = string.Empty;
                    // A blank NoteTitle falls back to the logged-in store name.
                    if (string.IsNullOrWhiteSpace(GlobalData.SysParainfo.NoteTitle))
                    {
                        noteTitle = BaseService.GetLoginStoreName();
                    }
                    else
                    {
                        noteTitle = GlobalData.SysParainfo.NoteTitle;
                    }

                    var printticketinfos = new System.Collections.Generic.List<PrnTicketInfo>();
                    printer.sPrinterName = GlobalData.SysParainfo.ReceiptPrinterName;

                    printSendInfo printsendinfo = new printSendInfo();
                    printsendinfo.Printer = printer;

                    int lineLength = 32;
                    // int.Parse throws on a missing or non-numeric ReceiptLength, so 32 is used;
                    // e.g. "48" gives 48, "" gives 32.
                    try
                    {
                        lineLength = int.Parse(GlobalData.SysParainfo.ReceiptLength);
                    }
                    catch
                    {
                        lineLength = 32;
                    }

                    //门店名称
                    PrnTicketInfo info = new PrnTicketInfo();
                    info.sPrnLineStr = "  " + noteTitle;
                    // Only the title line uses font 12 with iSolid 1; every other line uses font
                    // 8.
                    info.iPrnFontNo = 12;
                    info.iSolid = 1;
                    printticketinfos.Add(info);

                    // 餐厅预订凭证
                    info = new PrnTicketInfo();
                    // Centres the heading within lineLength characters, padding with spaces.
                    info.sPrnLineStr = StringExtensions.SubStringByCharCenter("餐厅预订凭证", lineLength, " ",1);
                    info.iPrnFontNo = 8;
                    printticketinfos.Add(info);

                    // 虚线
                    info = new PrnTicketInfo();
                    // A separator of lineLength asterisks, e.g. 32 asterisks for the default
                    // width.
                    info.sPrnLineStr = StringExtensions.SubStringByCharRight("".PadRight(lineLength, '*'), lineLength, "*");
                    info.iPrnFontNo = 8;
                    printticketinfos.Add(info);

                    info = new PrnTicketInfo();
                    info.sPrnLineStr = "预订单号:" + item.billno;
                    info.iPrnFontNo = 8;
                    printticketinfos.Add(info);

                    info = new PrnTicketInfo();
                    // The "g" format gives short date and short time in the current culture.
                    info.sPrnLineStr = "预订时间:" + item.cometime.ToString("g");
                    info.iPrnFontNo = 8;
                    printticketinfos.Add(info);

                    info = new PrnTicketInfo();
                    info.sPrnLineStr = "停留时间:" + item.waittime.ToString()+"小时";
                    info.iPrnFontNo = 8;
                    printticketinfos.Add(info);

                    info = new PrnTicketInfo();
                    info.sPrnLineStr = "预订人数:" + item.personnum.ToString()+"人";
                    info.iPrnFontNo = 8;
                    printticketinfos.Add(info);

                    info = new PrnTicketInfo();
                    // A null custname, mobile or tablename makes ToString throw; the outer catch
                    // logs it and nothing is sent to the printer.
                    info.sPrnLineStr = "预订人姓名:" + item.custname.ToString();
                    info.iPrnFontNo = 8;
                    printticketinfos.Add(info);

                    info = new PrnTicketInfo();
                    info.sPrnLineStr = "预订人电话:" + item.mobile.ToString();
                    info.iPrnFontNo = 8;
                    printticketinfos.Add(info);

                    info = new PrnTicketInfo();
                    info.sPrnLineStr = "预订区位:" + item.tablename.ToString();
                    info.iPrnFontNo = 8;
                    printticketinfos.Add(info);

                    info = new PrnTicketInfo();
                    // Two decimals, e.g. a deposit of 150 prints as 150.00.
                    info.sPrnLineStr = "订金:" + item.payamt.ToString("f2")+"元";
                    info.iPrnFontNo = 8;
                    printticketinfos.Add(info);

                    info = new PrnTicketInfo();
                    info.sPrnLineStr = "操作员:" + item.opername;
                    info.iPrnFontNo = 8;
                    printticketinfos.Add(info);

                    info = new PrnTicketInfo();
                    info.sPrnLineStr = "打印时间:" + item.createtime.ToString("yyyy-MM-dd HH:mm:ss");
                    info.iPrnFontNo = 8;
                    printticketinfos.Add(info);

                    printsendinfo.PrnTicketInfoList = printticketinfos;

                    // All lines are sent to the printer together in one printSendInfo.
                    LptControl.DriverPrintHandle(printsendinfo);
                }
            }
            catch (Exception ex)
            {
                // Any print failure is only written to the log; the user sees no message.
                LogHelper.NotesToFile("ReserveMenu 1232:" + ex.Message);
            }
        }

        /// <summary>
        /// 开台
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnReSet_Click(object sender, RoutedEventArgs e)
        {
            if (DataGridMaster.SelectedItem == null)
                return;

            t_reserve_master_Model item = (t_reserve_master_Model)DataGridMaster.SelectedItem;

            // Only status 1 reservations can be opened at their table.
            if (item.status != 1)
            {
                CMessageBox.Show("只有状态未开台的预订单可以操作");
                return;
            }
            int tableid = 0;
            // An unparsable tableid leaves tableid at 0, which is then looked up like any other
            // id.
            int.TryParse(item.tableid, out tableid);
            var reserveTableInfo = DbService.QueryTableInfoByID(tableid);
            if (reserveTableInfo == null)
            {
                LogHelper.NotesToFile(string.Format("ReserveMenu 1294: Table does not exist, which Table ID is {0}", tableid));
                CMessageBox.Show("预订开台的餐台不存在");
                return;
            }

            // The table must exist both in the database and in tableMain's loaded list, and its
            // TableStatus must be 0.
            tableInfo currTableInfo = GlobalData.tableMain.AllTableList.FirstOrDefault(c => c.ID == reserveTableInfo.ID);
            if (currTableInfo == null)
            {
                CMessageBox.Show("预订开台的餐台不存在");
                return;
            }

            if (currTableInfo.TableStatus != 0)
            {
                CMessageBox.Show("预订开台的餐台已被开");
                return;
            }

            if (CMessageBox.Show("确定要开台" + "[" + reserveTableInfo.Name + "]?", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }
            LogHelper.NotesToFile("open tableid: " + reserveTableInfo.Name + " / " + item.tableid + " reserver billid: " + item.billid);

            // Links the new table sale to this reservation by its billid.
            reserveTableInfo.ReverseBillID = item.billid;

            // A person count of 0 or less leaves the table's own Person and ActPerson values.
            if (item.personnum > 0)
            {
                reserveTableInfo.Person = item.personnum;
                reserveTableInfo.ActPerson = item.personnum;
            }

            if (TableService.FoundingCheck(reserveTableInfo, false) < 0)
            {
                return;
            }

            // On success this window closes with DialogResult true and tableMain is hidden before
            // the main window is filled.
            if (TableService.Founding(reserveTableInfo,0) > 0)
            {
                this.DialogResult = true;
                this.Close();
                GlobalData.tableMain.Visibility = Visibility.Hidden;
                var itemmaster = TableService.GetMasterInfoByTable(reserveTableInfo.ID);
                // The first sale master found for the table supplies sale id, person count,
                // operator and bill number; with none found the main window is not filled or
                // shown.
                if (itemmaster.Count > 0)
                {
                    reserveTableInfo.SaleID = itemmaster[0].ID;
                    reserveTableInfo.ActPerson = itemmaster[0].PersonNum;
                    reserveTableInfo.OperCode = itemmaster[0].OperCode;
                    reserveTableInfo.BillNo = itemmaster[0].BillNo;
                    // Member info is loaded only when the sale master carries a member id above 0.
                    if (itemmaster[0].MemberID > 0)
                    {
                        GlobalData.main.memberInfo = DbService.GetMemberInfo(GlobalData.StoreID, itemmaster[0].MemberID);
                        GlobalData.main.SaleMaster.MemberID = itemmaster[0].MemberID;
                    }

                    GlobalData.main.tableInfo = reserveTableInfo;

                    var dtlDetailList = TableService.GetOriginalByTable(reserveTableInfo.ID);

                    // Items already on the table are added first with AddBillItems and 0, then the
                    // reservation's products with 1 or as set-meal items.
                    foreach (var dtlitem in dtlDetailList)
                    {
                        var tmpitem = new billItemInfo(dtlitem);
                        GlobalData.main.AddBillItems(tmpitem, 0);
                    }

                    var reserveDetailList = item.detaillist;
                    if (reserveDetailList != null && reserveDetailList.Count() > 0)
                    {
                        foreach (var reserveItem in reserveDetailList)
                        {
                            var tmpitem = new billItemInfo(reserveItem);
                            if (tmpitem.SuitGroupID == 0)
                            {
                                GlobalData.main.AddBillItems(tmpitem, 1);
                            }
                            else
                            {
                                if (TempID != 0)
                                {
                                    tmpitem.TempID = TempID;
                                }
                                GlobalData.main.AddSuitBillItem(tmpitem);
                            }
                            // SqlFlag is set to 0 after each reservation item has been added.
                            tmpitem.SqlFlag = 0;
                        }
                        TempID = 0;
                    }
                    // Switches the main window to table mode, not the reserve mode EditProduct
                    // uses, then shows it.
                    GlobalData.main.SetTableMode();
                    GlobalData.main.Show();
                }
            }
        }
    }
}
