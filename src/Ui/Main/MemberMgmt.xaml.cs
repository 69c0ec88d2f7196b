/*
 * Runs the member management window, which has panels for member types, general members, gifts,
 * settings and card status. ShowPanel records the active mode in MemberMgmtType, shows the
 * matching panel and calls ShowBottomButtom. ShowBottomButtom sets the bottom buttons and loads
 * that mode's data. Each search fills one of the shared ObservableCollections through DbService or
 * ClientSynRequest, then calls ShowCurPage, which slices that collection into the active grid
 * using the page size Num. Adds, edits, deletes and card-status actions mostly open a modal dialog
 * or call MemberService, then run the tab's search again to refresh the grid. Many of these
 * actions refuse to run while Global.main.IsOnLine is false.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Data.SQLite;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Lierda.WPFHelper;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Controls;
using System.Windows.Media.Imaging;
using ZalroDex.Service.Component;
using ZalroDex.Common.CardReader;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// MemberMgmt.xaml 的交互逻辑
    /// </summary>
    public partial class MemberMgmt : NewWindow
    {
        /// <summary>
        /// Holds the member types shown on the Type panel, filled by ShortCutSearchType. This
        /// auto-property raises no change notification. It is created in Window_Loaded before
        /// ShowPanel("Type") runs, because ShowCurPage reads its Count.
        /// </summary>
        public ObservableCollection<memberTypeInfo> MemberTypeList
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the General panel's search results. BtnShortCutSearchByCard_Click can swap it for
        /// a new collection. The grid still shows the new one because ShowCurPage assigns
        /// DataGridMember.ItemsSource directly, not through a binding to this property.
        /// </summary>
        public ObservableCollection<memberInfo> MemberList
        {
            get;
            set;
        }

        /// <summary>
        /// Filled in the deferred part of Window_Loaded and shared as ItemsSource by the member
        /// card-status column and the card-status column. Unlike the plain fields StatusList and
        /// PerfeTypeList, this setter raises change notification.
        /// </summary>
        private ObservableCollection<datagridStatusInfo> _CardStatusList = new ObservableCollection<datagridStatusInfo>();
        /// <summary>
        /// 卡片状态
        /// </summary>
        public ObservableCollection<datagridStatusInfo> CardStatusList
        {
            get
            {
                return _CardStatusList;
            }
            set
            {
                _CardStatusList = value;
                NotifyPropertyChanged("CardStatusList");
            }
        }

        /// <summary>
        /// Flag/status lookup loaded in Window_Loaded and used as ItemsSource by both the type flag
        /// column and the type status column.
        /// </summary>
        public ObservableCollection<datagridStatusInfo> StatusList;

        public ObservableCollection<datagridStatusInfo> PerfeTypeList;

        /// <summary>
        /// Every member type plus an extra row with ID 0 at index 0, rebuilt each time the General
        /// panel is shown. Both member-type columns use it as their lookup.
        /// </summary>
        public ObservableCollection<memberTypeInfo> MemberTypeAllList
        {
            get;
            set;
        }
        /// <summary>
        /// Gift rows for the Gift panel, refreshed by ShortCutSearchGift. Rows added locally carry
        /// AppUpdateFlag values that SaveGift reads to decide what to send.
        /// </summary>
        public ObservableCollection<memberGiftInfo> MemberGiftList
        {
            get;
            set;
        }

        public List<productInfo> ProductList { get; set; }

        public List<specInfo> SpecInfoList { get; set; }

        /// <summary>
        /// Results of ShortCutCardStatusSearchMember, paged into DataGridCardStatusMember. The
        /// lost, open, cancel, re-issue and return actions read their selected item from this grid.
        /// </summary>
        public ObservableCollection<memberInfo> CardStatusMemberList
        {
            get;
            set;
        }

        //会员类型
        private int _SelectMemberType = 0;
        /// <summary>
        /// ShortCutSearchMember passes this as the member-type filter. ShowBottomButtom resets it
        /// to 0 whenever the General panel opens, and 0 is the ID of the extra row inserted at the
        /// head of MemberTypeAllList.
        /// </summary>
        public int SelectMemberType
        {
            get
            {
                return _SelectMemberType;
            }
            set
            {
                _SelectMemberType = value;
                NotifyPropertyChanged("SelectMemberType");
            }
        }

        //会员卡状态
        private int _SelectMemberCardStatus = 99;
        /// <summary>
        /// Passed as the card-status argument of the Card Status search. Its starting value, 99, is
        /// the same literal the General search always passes, so both tabs start with the same
        /// status argument.
        /// </summary>
        public int SelectMemberCardStatus
        {
            get
            {
                return _SelectMemberCardStatus;
            }
            set
            {
                _SelectMemberCardStatus = value;
                NotifyPropertyChanged("SelectMemberCardStatus");
            }
        }

        private string _currentPage;
        /// <summary>
        /// ShowCurPage writes currentPage and totalPage as strings. btnUp_Click and btnNext_Click
        /// read them back with int.Parse, and EditMember and DelMember reuse currentPage to keep
        /// the grid on the page the user was viewing.
        /// </summary>
        public virtual string currentPage
        {
            get
            {
                return _currentPage;
            }
            set
            {
                _currentPage = value;
                NotifyPropertyChanged("currentPage");
            }
        }

        private string _totalPage;
        public virtual string totalPage
        {
            get
            {
                return _totalPage;
            }
            set
            {
                _totalPage = value;
                NotifyPropertyChanged("totalPage");
            }
        }

        private decimal _integral;
        /// <summary>
        /// Sum of NowZF over the member rows on the current General page only, not over the whole
        /// result set. ShowCurPage recomputes it each time it shows a page.
        /// </summary>
        public virtual decimal Integral
        {
            get
            {
                return _integral;
            }
            set
            {
                _integral = value;
                NotifyPropertyChanged("Integral");
            }
        }


        /// <summary>
        /// Starts collapsed. Window_Loaded makes the IC card controls visible unless the configured
        /// reader type or port matches one of the three values tested there.
        /// </summary>
        private Visibility _ICCardVisibility = Visibility.Collapsed;

        /// <summary>
        /// ICCard是否可用
        /// </summary>
        public virtual Visibility ICCardVisibility
        {
            get
            {
                return _ICCardVisibility;
            }
            set
            {
                _ICCardVisibility = value;
                NotifyPropertyChanged("ICCardVisibility");
            }
        }

        /// <summary>
        /// Controls whether the IC options popup is open; btnICMore_Click flips it on every click.
        /// </summary>
        private bool _popICOpen = false;

        /// <summary>
        /// 其他参数弹窗是否打开
        /// </summary>
        public bool popICOpen
        {
            get
            {
                return _popICOpen;
            }
            set
            {
                _popICOpen = value;
                NotifyPropertyChanged("popICOpen");
            }
        }

        /// <summary>
        /// Active panel mode set by ShowPanel. ShowBottomButtom, ShowCurPage and the ShortCut
        /// dispatch methods switch on it. Modes that have no case in a given switch, such as
        /// Setting, do nothing there.
        /// </summary>
        private EnumMemberMgmtType MemberMgmtType;

        /// <summary>
        /// Read as the new card number and RFID right after a MemberRead dialog returns true, in
        /// BtnMemberReApp_Click and BtnMemberRead_Click. The shown code only initialises them to
        /// empty strings.
        /// </summary>
        public string ReAppNewCardNo = "";
        public string ReAppNewRFID = "";

        /// <summary>
        /// Handed to MemberService.MemberChangePwd after the ChangePassword dialog returns true.
        /// The shown code never assigns it.
        /// </summary>
        public updatePwdInfo UpdatePwdInfo;
        public MemberMgmt()
        {
            InitializeComponent();
        }

        public decimal ReturnMemberNowMoney = 0;

        private decimal _balance;
        /// <summary>
        /// Sum of NowMoney over the member rows on the current General page, recomputed by
        /// ShowCurPage alongside Integral.
        /// </summary>
        public virtual decimal Balance
        {
            get
            {
                return _balance;
            }
            set
            {
                _balance = value;
                NotifyPropertyChanged("Balance");
            }
        }

        /// <summary>
        /// Set once in the deferred Window_Loaded work to the window's ActualHeight minus 205
        /// pixels of fixed chrome. The property raises no change notification.
        /// </summary>
        public double settingPanelHeight { get; set; }

        /// <summary>
        /// Page size for every grid, derived from the work-area height at construction. For
        /// example, a work area 1040 high gives (1040 - 190) / 35 = 24.29, which Convert.ToInt32
        /// rounds to 24, minus 1 = 23 rows per page.
        /// </summary>
        int Num = Convert.ToInt32((SystemParameters.WorkArea.Height - 190) / 35) - 1;

        /// <summary>
        /// 检测会员信息
        /// </summary>
        private void CheckMemberInfo()
        {
            // Pulls member records through ClientSynRequest and passes the list to
            // CompareSynVersion.UpdateMemberInfo. Both Window_Loaded and the refresh button run it
            // before any member search.
            List<memberInfo> list = ClientSynRequest.CheckMemberInfo();
            CompareSynVersion.UpdateMemberInfo(list);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The collections must exist before ShowPanel("Type") below, because ShowCurPage reads
            // their Count and the searches fill them in place.
            MemberTypeList = new ObservableCollection<memberTypeInfo>();
            MemberTypeAllList = new ObservableCollection<memberTypeInfo>();
            MemberList = new ObservableCollection<memberInfo>();
            MemberGiftList = new ObservableCollection<memberGiftInfo>();
            CardStatusMemberList = new ObservableCollection<memberInfo>();

            // A custom logo replaces the default only when an OEM ID is set and a logo path is
            // given. The path may be relative or absolute.
            if (OEMService.OEMID > 0 && !string.IsNullOrWhiteSpace(OEMService.MainLogoPic))
            {
                logImage.Source = new BitmapImage(new Uri(OEMService.MainLogoPic, UriKind.RelativeOrAbsolute));
            }

            //ICCard的可用性
            if (Global.SysParainfo.CardReaderType == "串口" || Global.SysParainfo.CardReaderPort.ToLower() == "USBHID".ToLower() || Global.SysParainfo.CardReaderPort.ToLower() == "com")
            {
                // The IC card controls stay hidden when the reader type is the serial option or
                // the port is USBHID or com, compared without case. Every other setup shows them.
                ICCardVisibility = Visibility.Collapsed;
            }
            else
            {
                ICCardVisibility = Visibility.Visible;
            }

            // Member data is synced before the first panel is shown, so the first search reads
            // updated records.
            CheckMemberInfo();

            // Hides the Type and Gift tab buttons before the default panel opens.
            CheckUserPrivilege();
            // Opens the Type panel as the starting view, which also runs the first member-type
            // search.
            ShowPanel("Type");

            //加载用户视图地显示方式
            Dispatcher.BeginInvoke(new Action(delegate
            {
                // Queued with Dispatcher.BeginInvoke, so this work runs after Window_Loaded
                // returns. Any exception here is only written to the log file and the window stays
                // open.
                try
                {
                    StatusList = BaseService.GetFlagStatusList();
                    typeFlagColumn.ItemsSource = StatusList;
                    typeStatusColumn.ItemsSource = StatusList;

                    PerfeTypeList = BaseService.GetMemberTypePerfeTypeList();
                    perfeTypeColumn.ItemsSource = PerfeTypeList;

                    CardStatusList = BaseService.GetMemberCardStatusList();
                    memberCardStatusColumn.ItemsSource = CardStatusList;
                    cardStatusColumn.ItemsSource = CardStatusList;

                    // For example, an ActualHeight of 900 gives 900 - 50 - 55 - 55 - 25 = 715.
                    settingPanelHeight = ActualHeight - 50 - 55 - 55 - 25;

                    SpecInfoList = new List<specInfo>();

                    // Sizes the member grid to its container minus 80 pixels. This depends on main
                    // already having an ActualHeight when the queued action runs.
                    DataGridMember.Height = this.main.ActualHeight - 80;
                }
                catch (Exception ex)
                {
                    // The logged text is the load-failure prefix followed by the exception
                    // message.
                    LogHelper.NotesToFile("会员管理加载失败：" + ex.Message);
                }
            }));
        }

        private void CheckUserPrivilege()
        {
            // Only the Type and Gift buttons are permission-gated here. The other tabs stay
            // visible and check rights inside their actions instead.
            var hasTypeRight = BaseService.CheckPermission(EnumPermission.MemberType);
            if (!hasTypeRight)
            {
                Type.Visibility = Visibility.Collapsed;
            }
            var hasGiftRight = BaseService.CheckPermission(EnumPermission.MemberGift);
            if (!hasGiftRight)
            {
                Gift.Visibility = Visibility.Collapsed;
            }
        }


        #region 分类Panel切换
        private void ShowType(object sender, RoutedEventArgs e)
        {
            // The clicked button's Name selects the panel, so button names must match panel names
            // minus "Panel". Events whose OriginalSource is not itself a Button change nothing.
            var button = e.OriginalSource as Button;
            if (button != null)
            {
                var panelName = button.Name;
                this.ShowPanel(panelName);
            }
        }

        private void ShowPanel(string name)
        {
            // An unrecognised name leaves MemberMgmtType unchanged, but the panel hiding and
            // showing below still runs with that name.
            switch (name)
            {
                case "Type":
                    MemberMgmtType = EnumMemberMgmtType.Type;
                    break;
                case "General":
                    MemberMgmtType = EnumMemberMgmtType.General;
                    break;
                case "Gift":
                    MemberMgmtType = EnumMemberMgmtType.Gift;
                    break;
                case "Setting":
                    MemberMgmtType = EnumMemberMgmtType.Setting;
                    break;
                case "CardStatus":
                    MemberMgmtType = EnumMemberMgmtType.CardStatus;
                    break;
            }


            // Collapses every StackPanel under main that the helper finds for "StackPanel", then
            // shows only the requested one.
            List<StackPanel> panels = ZalroDex.Service.VisualHelperTreeExtension.GetChildsByBlueName<StackPanel>(main, "StackPanel");
            foreach (StackPanel panel in panels)
            {
                panel.Visibility = Visibility.Collapsed;
            }
            // For example, "Gift" shows the StackPanel named "GiftPanel". GetChildByName must find
            // a panel with that name, because its result is used without a null check.
            string typeName = name + "Panel";
            StackPanel type = ZalroDex.Service.VisualHelperTreeExtension.GetChildByName<StackPanel>(main, typeName);
            type.Visibility = Visibility.Visible;
            // Refreshes the buttons and data for the newly set mode.
            ShowBottomButtom();
        }

        #region 底部按钮及其显示
        private void ShowBottomButtom()
        {
            // Resets every button to its default state first. Each mode below then only turns on
            // or hides what differs from that default.
            BtnMemberIssue.Visibility = Visibility.Collapsed;
            BtnMemberReCharge.Visibility = Visibility.Collapsed;
            showPagePanel.Visibility = Visibility.Visible;

            BtnShortCutSave.Visibility = Visibility.Collapsed;
            cardStatusButtoms.Visibility = Visibility.Collapsed;

            BtnShortCutAdd.Visibility = Visibility.Visible;
            BtnShortCutEdit.Visibility = Visibility.Visible;

            switch (this.MemberMgmtType)
            {
                case EnumMemberMgmtType.Type:
                    ShortCutSearchType();
                    break;
                case EnumMemberMgmtType.General:
                    // Reloads every member type, then puts a row with ID 0 at the front so that
                    // members with type 0 have a name in both lookup columns.
                    DbService.GetMemberTypeList("", MemberTypeAllList);

                    memberTypeInfo gridType = new memberTypeInfo();
                    gridType.SPID = Global.SPID;
                    gridType.SID = Global.SID;
                    gridType.ID = 0;
                    gridType.Name = "散客";
                    MemberTypeAllList.Insert(0, gridType);

                    memberTypeIDColumn.ItemsSource = MemberTypeAllList;
                    cardStatusMemberTypeColumn.ItemsSource = MemberTypeAllList;

                    // No member search runs directly here. The list is loaded by the type combobox
                    // handler, the search box or the refresh button.
                    this.SelectMemberType = 0;
                    // Issue and recharge buttons appear only with their own permission. Add is
                    // hidden without the add permission, while Edit stays visible.
                    if (BaseService.CheckPermission(EnumPermission.MemberIssue))
                    {
                        BtnMemberIssue.Visibility = Visibility.Visible;
                    }
                    if (BaseService.CheckPermission(EnumPermission.MemberRecharge))
                    {
                        BtnMemberReCharge.Visibility = Visibility.Visible;
                    }
                    if (!BaseService.CheckPermission(EnumPermission.MemberAdd))
                    {
                        BtnShortCutAdd.Visibility = Visibility.Collapsed;
                    }
                    break;
                case EnumMemberMgmtType.Gift:
                    // Gift rows are edited inline in the grid, so this mode shows Save and loads
                    // the gift list right away.
                    BtnShortCutSave.Visibility = Visibility.Visible;
                    ShortCutSearchGift();
                    break;
                case EnumMemberMgmtType.CardStatus:
                    // Card status actions use their own button group instead of Add and Edit.
                    BtnShortCutAdd.Visibility = Visibility.Collapsed;
                    BtnShortCutEdit.Visibility = Visibility.Collapsed;
                    cardStatusButtoms.Visibility = Visibility.Visible;
                    ShortCutCardStatusSearchMember();
                    break;
            }
        }
        #endregion

        #region 返回
        public void ShortCutReturn()
        {
            // Closes this window; no unsaved gift rows are checked first.
            this.Close();
        }
        #endregion
        #endregion


        private void ShowCurPage(int pageSize, int currentPage)
        {
            //根据类型的切换显示不同的datagrid
            int itemCount = 0;
            // Counts the rows of the collection that belongs to the active mode. In Setting mode
            // the count stays 0.
            switch (MemberMgmtType)
            {
                case EnumMemberMgmtType.Type:
                    itemCount = MemberTypeList.Count;
                    break;
                case EnumMemberMgmtType.General:
                    itemCount = MemberList.Count;
                    break;
                case EnumMemberMgmtType.Gift:
                    itemCount = MemberGiftList.Count;
                    break;
                case EnumMemberMgmtType.CardStatus:
                    itemCount = CardStatusMemberList.Count;
                    break;
            }
            int pageCount = 0;

            // Rounds the page count up. For example, 47 rows at 23 per page gives 47 % 23 = 1, so
            // 47 / 23 + 1 = 3 pages. Zero rows gives 0 pages while the current page is still shown
            // as 1.
            if (itemCount % pageSize == 0)
            {
                pageCount = itemCount / pageSize;
            }
            else
            {
                pageCount = itemCount / pageSize + 1;
            }
            switch (MemberMgmtType)
            {
                case EnumMemberMgmtType.Type:
                    // Take then Skip selects rows pageSize*(page-1) .. pageSize*page-1. With pageSize = 23 and
                    // page 2 that is items 23..45. The result is a lazy query over the live
                    // collection, so later edits to the collection show up when the grid
                    // re-enumerates.
                    DataGridType.ItemsSource = MemberTypeList.Take(pageSize * currentPage).Skip(pageSize * (currentPage - 1));
                    break;
                case EnumMemberMgmtType.General:
                    // Same Take/Skip slice as the Type case. The slice is lazy, so the two Sum
                    // calls and the grid each enumerate MemberList again.
                    var queryItems = MemberList.Take(pageSize * currentPage).Skip(pageSize * (currentPage - 1));
                    DataGridMember.ItemsSource = queryItems;
                    // Integral and Balance therefore cover only the rows visible on this page.
                    Integral = queryItems.Sum(i => i.NowZF);
                    Balance = queryItems.Sum(i => i.NowMoney);
                    break;
                case EnumMemberMgmtType.Gift:
                    // The gift grid is not re-sliced here; only the page counters below change.
                    break;
                case EnumMemberMgmtType.CardStatus:
                    DataGridCardStatusMember.ItemsSource = CardStatusMemberList.Take(pageSize * currentPage).Skip(pageSize * (currentPage - 1));
                    break;
            }
            // These strings feed the page label and the up/down buttons.
            this.totalPage = pageCount.ToString();
            this.currentPage = currentPage.ToString();
        }
        #region 翻页 
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            // Moves back one page unless already on page 1.
            int nowPage = int.Parse(this.currentPage);
            if (nowPage > 1)
            {
                ShowCurPage(Num, nowPage - 1);
            }
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            // Moves forward unless already on the last page. With totalPage "0", page 1 never
            // moves forward.
            int nowPage = int.Parse(this.currentPage);
            if (nowPage < int.Parse(this.totalPage))
            {
                ShowCurPage(Num, nowPage + 1);
            }
        }
        #endregion

        #region 分类

        private void inputType_KeyUp(object sender, KeyEventArgs e)
        {
            // Every key release runs the search again, so each keystroke queries the database.
            this.ShortCutSearchType();
        }
        public void ShortCutSearchType()
        {
            // Fills MemberTypeList in place with types matching the trimmed box text, then shows
            // page 1.
            string key = this.inputType.Text.Trim();
            DbService.GetMemberTypeList(key, MemberTypeList);
            ShowCurPage(Num, 1);
        }
        #endregion

        #region 常规
        private void inputMember_KeyUp(object sender, KeyEventArgs e)
        {
            this.ShortCutSearchMember();
        }

        public void ShortCutSearchMember(string currentpage = "")
        {
            // The key comes from the search box, not from the argument. The type filter is
            // SelectMemberType and the status argument is always 99.
            string key = this.inputMember.Text.Trim();
            DbService.GetMemberList(key, SelectMemberType, 99, MemberList);
            // The argument only decides the page. An empty string goes back to page 1, while any
            // other value, even a card number, keeps the currently shown page.
            if (currentpage == "")
            {
                ShowCurPage(Num, 1);
            }
            else
            {
                ShowCurPage(Num, Convert.ToInt32(currentPage));
            }
        }
        #region 新增、编辑、删除
        #region 新增
        public void ShortCutAdd()
        {
            // Card Status and Setting modes have no add action.
            switch (this.MemberMgmtType)
            {
                case EnumMemberMgmtType.Type:
                    this.AddType();
                    break;
                case EnumMemberMgmtType.General:
                    this.AddMember();
                    break;
                case EnumMemberMgmtType.Gift:
                    this.AddGift();
                    break;
            }
        }

        private void AddType()
        {
            // Without the right, a warning is shown and BaseService.UserAuth is called. A non-null
            // result lets the add continue, and null stops it. AddMember and
            // BtnMemberBatchAdd_Click use the same pattern.
            var auth = BaseService.CheckPermission(EnumPermission.MemberType);
            if (!auth)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.MemberType) != null)
                {
                }
                else
                {
                    return;
                }
            }

            // The list is searched again only when the dialog returns true. A cancelled dialog
            // leaves the grid as it was.
            Global.MemberTypewin = new MemberType();
            bool? dialogResult = Global.MemberTypewin.ShowDialog();
            if (dialogResult == true)
            {
                ShortCutSearchType();
            }
        }

        private void AddMember()
        {
            var auth = BaseService.CheckPermission(EnumPermission.MemberAdd);
            if (!auth)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.MemberAdd) != null)
                {
                }
                else
                {
                    return;
                }
            }
            // The online check comes after the permission check, so an authorised user working
            // offline still gets the offline warning.
            if (!Global.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
            }
            else
            {
                Global.member = new Member();
                bool? dialogResult = Global.member.ShowDialog();
                if (dialogResult == true)
                {
                    ShortCutSearchMember();
                }
            }
        }

        private void AddGift()
        {
            if (!Global.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
            }
            else
            {
                // Adds an unsaved gift row to the grid. Nothing reaches the server until SaveGift
                // runs.
                memberGiftInfo info = new memberGiftInfo();
                info.StartTime = BaseService.GetToday();
                // The end date is today at midnight, obtained by formatting DateTime.Now as a date
                // and parsing it back.
                info.EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd"));
                info.SID = Global.SID;
                info.SPID = Global.SPID;
                info.Operid = int.Parse(BaseService.GetLoginUserId());
                // Flag 1 marks a new row. SaveGift sends rows with a flag above 0, and
                // ChangeGiftUpdateInfo never turns flag 1 into 3.
                info.AppUpdateFlag = 1;
                this.MemberGiftList.Add(info);
            }
        }
        #endregion

        #region 编辑
        public void ShortCutEdit()
        {
            // Only types and general members can be edited through this shortcut. Gift rows are
            // edited directly in their grid.
            switch (this.MemberMgmtType)
            {
                case EnumMemberMgmtType.Type:
                    this.EditType();
                    break;
                case EnumMemberMgmtType.General:
                    this.EditMember();
                    break;
            }
        }

        public void EditType()
        {
            // Unlike AddType, no permission check runs here; without the right, CheckUserPrivilege
            // has already hidden the Type tab button.
            memberTypeInfo m = this.DataGridType.SelectedItem as memberTypeInfo;
            if (m == null)
            {
                CMessageBox.Show(Constants.SelectMemberTypeFirst);
                return;
            }
            Global.MemberTypewin = new MemberType(m);
            bool? dialogResult = Global.MemberTypewin.ShowDialog();
            if (dialogResult == true)
            {
                ShortCutSearchType();
            }
        }

        private void EditMember()
        {
            if (!Global.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            memberInfo m = this.DataGridMember.SelectedItem as memberInfo;
            if (m == null)
            {
                CMessageBox.Show(Constants.SelectMemberFirst);
                return;
            }
            // Before the dialog opens, validflag is set from validdate: 1 when a date is present
            // and is not default(DateTime), otherwise 0.
            m.validflag = 0;
            if (m.validdate != null && m.validdate != default(DateTime))
            {
                m.validflag = 1;
            }

            Global.member = new Member(m);
            bool? dialogResult = Global.member.ShowDialog();
            if (dialogResult == true)
            {
                // Passing currentPage keeps the grid on the same page after a successful edit.
                ShortCutSearchMember(this.currentPage);
            }
        }
        #endregion

        #region 删除
        public void ShortCutDel()
        {
            // Card Status and Setting modes have no delete action.
            switch (this.MemberMgmtType)
            {
                case EnumMemberMgmtType.Type:
                    this.DelType();
                    break;
                case EnumMemberMgmtType.General:
                    this.DelMember();
                    break;
                case EnumMemberMgmtType.Gift:
                    this.DelGift();
                    break;
            }
        }
        private void DelType()
        {

            memberTypeInfo m = this.DataGridType.SelectedItem as memberTypeInfo;
            if (m == null)
            {
                CMessageBox.Show(Constants.SelectMemberTypeFirst);
                return;
            }

            // A type still in use by a member is refused before any confirmation is asked.
            if (MemberOper.MemberTypeIsUsed(m.ID))
            {
                CMessageBox.Show(Constants.DeleteMemberTypeWarning);
                return;
            }

            string tip = "确定删除 " + m.Name + " 吗？";
            CMessageBoxResult msgBoxResult = CMessageBox.Show(tip, "请选择", CMessageBoxButton.YesNO);
            if (msgBoxResult == CMessageBoxResult.No)
            {
                return;
            }

            // The type is deleted softly: the selected object is given AppUpdateFlag 2, Status 0
            // and a new UpdateTime, then sent as an update.
            m.AppUpdateFlag = 2;
            m.Status = 0;
            m.UpdateTime = BaseService.GetNow();
            List<memberTypeInfo> list = new List<memberTypeInfo>();
            list.Add(m);
            string result = ClientSynRequest.UpdateMemberType(list);
            // UpdateMemberType reports failure as a non-blank message, which is shown as is. A
            // blank result means success.
            if (!String.IsNullOrWhiteSpace(result))
            {
                CMessageBox.Show(result);
                return;
            }
            else
            {
                CMessageBox.Show(Constants.DeleteSuccess);
                ShortCutSearchType();
            }
        }
        private void DelMember()
        {
            if (!Global.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            memberInfo m = this.DataGridMember.SelectedItem as memberInfo;
            if (m == null)
            {
                CMessageBox.Show(Constants.SelectMemberFirst);
                return;
            }
            string tip = "确定删除 " + m.CardNo + " " + m.CardName + " 吗？";
            CMessageBoxResult msgBoxResult = CMessageBox.Show(tip, "请选择", CMessageBoxButton.YesNO);
            if (msgBoxResult == CMessageBoxResult.No)
            {
                return;
            }

            // Only a negative count aborts, and it does so silently. A count of 0 still shows the
            // success message and refreshes the grid.
            int count = MemberService.DeleteMember(m);
            if (count < 0)
            {
                return;
            }
            CMessageBox.Show(Constants.DeleteSuccess);
            ShortCutSearchMember(this.currentPage);

        }
        private void DelGift()
        {
            if (!Global.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            memberGiftInfo m = this.DataGridGift.SelectedItem as memberGiftInfo;
            if (m == null)
            {
                CMessageBox.Show(Constants.SelectGiftFirst);
                return;
            }



            // A row with ID 0 is treated as never saved, so it is removed from the list without
            // confirmation or any server call.
            if (m.ID == 0)
            {
                MemberGiftList.Remove(m);
            }
            else
            {
                string tip = "确定删除选中项";
                CMessageBoxResult msgBoxResult = CMessageBox.Show(tip, "请选择", CMessageBoxButton.YesNO);
                if (msgBoxResult == CMessageBoxResult.No)
                {
                    return;
                }

                // Saved rows are deleted softly, like types: Status 0, AppUpdateFlag 2 and a fresh
                // UpdateTime, then sent through UpdateMemberGift.
                m.Status = 0;
                m.AppUpdateFlag = 2;
                m.UpdateTime = BaseService.GetNow();
                List<memberGiftInfo> list = new List<memberGiftInfo>();
                list.Add(m);
                string result = ClientSynRequest.UpdateMemberGift(list);
                if (!String.IsNullOrWhiteSpace(result))
                {
                    CMessageBox.Show(result);
                    return;
                }
                else
                {
                    CMessageBox.Show(Constants.SaveSuccess);
                    ShortCutSearchGift();
                }

            }
        }
        #endregion
        #endregion

        #region 保存
        public void ShortCutSave()
        {
            // Only the Gift mode has a save action.
            switch (this.MemberMgmtType)
            {
                case EnumMemberMgmtType.Gift:
                    this.SaveGift();
                    break;
            }
        }

        private void SaveGift()
        {
            if (!Global.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            // Picks only rows with a pending change: 1 for new, 2 for deleted, 3 for edited. Rows
            // with flag 0 are never sent.
            List<memberGiftInfo> list = this.MemberGiftList.ToList().FindAll(c => c.AppUpdateFlag > 0);
            //先检查输入数据是否合理
            foreach (memberGiftInfo m in list)
            {
                // The first invalid row stops the whole save, and nothing is sent. Name must not
                // be blank, Count and NeedZF must not be 0, and StartTime must not be after
                // EndTime.
                if (string.IsNullOrWhiteSpace(m.GiftName))
                {
                    CMessageBox.Show(Constants.InputNameFirst);
                    return;
                }
                if (m.Count == 0)
                {
                    CMessageBox.Show(Constants.InputNumFirst);
                    return;
                }
                if (m.NeedZF == 0)
                {
                    CMessageBox.Show(Constants.InputPointFirst);
                    return;
                }
                // An equal start and end time is accepted; only a start later than the end is
                // refused.
                if (m.StartTime > m.EndTime)
                {
                    CMessageBox.Show(Constants.StartTimeMustLessThanEndTime);
                    return;
                }
                m.UpdateTime = BaseService.GetNow();
            }
            //更新至本地数据库同时发送服务器
            var result = ClientSynRequest.UpdateMemberGift(list);
            // Same result rule as the deletes: non-blank text is an error message, and blank means
            // success, after which the gift list is reloaded.
            if (!String.IsNullOrWhiteSpace(result))
            {
                CMessageBox.Show(result);
                return;
            }
            else
            {
                CMessageBox.Show(Constants.SaveSuccess);
                ShortCutSearchGift();
            }

        }

        #endregion

        private void comboxMemberType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changing the member type reruns the General search and resets the grid to page 1.
            this.ShortCutSearchMember();
        }
        #endregion

        #region 等级设置
        private void ShowSetting(object sender, RoutedEventArgs e)
        {
            // Switches sub-panels inside the settings area using the same Name + "Panel" rule as
            // ShowPanel.
            var button = e.OriginalSource as Button;
            if (button != null)
            {
                var name = button.Name;
                List<StackPanel> panels = ZalroDex.Service.VisualHelperTreeExtension.GetChildsByBlueName<StackPanel>(settingMain, "StackPanel");
                foreach (StackPanel panel in panels)
                {
                    // The outer settingPanel container is skipped so that it stays visible while
                    // its children are swapped.
                    if (panel.Name == "settingPanel")
                    {
                        continue;
                    }
                    panel.Visibility = Visibility.Collapsed;
                }
                string typeName = name + "Panel";
                StackPanel type = ZalroDex.Service.VisualHelperTreeExtension.GetChildByName<StackPanel>(settingMain, typeName);
                type.Visibility = Visibility.Visible;
            }
        }
        #endregion

        public void inputGift_KeyUp(object sender, KeyEventArgs e)
        {
            this.ShortCutSearchGift();
        }

        public void ShortCutSearchGift()
        {
            // Offline, MemberGiftList is not reloaded and keeps its current rows, but the page
            // counters are still reset to page 1.
            string key = this.inputGift.Text.Trim();
            if (Global.main.IsOnLine)
            {
                ClientSynRequest.GetMemberGift(key, MemberGiftList);
            }

            ShowCurPage(Num, 1);
        }
        #region 有效期设置功能

        /// <summary>
        /// 编辑优惠设置的值
        /// </summary>
        private void ChangeGiftUpdateInfo()
        {
            // Marks the selected existing gift as edited (3) so SaveGift sends it. A new row keeps
            // flag 1, so it is still sent as new.
            memberGiftInfo m = this.DataGridGift.SelectedItem as memberGiftInfo;
            if (m != null && m.AppUpdateFlag != 1)
            {
                m.AppUpdateFlag = 3;
            }
        }
        /// <summary>
        /// Each of the five LostFocus handlers below only calls ChangeGiftUpdateInfo when focus
        /// leaves an editable gift field.
        /// </summary>
        private void inputGiftNeedZF_LostFocus(object sender, RoutedEventArgs e)
        {
            ChangeGiftUpdateInfo();
        }

        private void inputGiftCount_LostFocus(object sender, RoutedEventArgs e)
        {
            ChangeGiftUpdateInfo();
        }

        private void DataGridGift_LostFocus(object sender, RoutedEventArgs e)
        {
            ChangeGiftUpdateInfo();
        }

        private void DataGridGiftEndTime_LostFocus(object sender, RoutedEventArgs e)
        {
            ChangeGiftUpdateInfo();
        }

        private void inputGiftName_LostFocus(object sender, RoutedEventArgs e)
        {
            ChangeGiftUpdateInfo();
        }
        #endregion


        private void BtnMemberIssue_Click(object sender, RoutedEventArgs e)
        {
            // Card issuing has no online check and no permission check here; the Issue button is
            // shown only when the user has that permission.
            memberInfo m = this.DataGridMember.SelectedItem as memberInfo;
            if (m == null)
            {
                CMessageBox.Show(Constants.SelectMemberFirst);
                return;
            }

            // Only a member with CardStatus 0 may be issued a card. Any other status is refused.
            if (m.CardStatus != 0)
            {
                CMessageBox.Show(Constants.MemberHadIssued);
                return;
            }

            // The second argument 1 opens the Member dialog in a different mode from the add and
            // edit calls.
            Global.member = new Member(m, 1);
            bool? dialogResult = Global.member.ShowDialog();
            if (dialogResult == true)
            {
                ShortCutSearchMember();
            }
        }

        private void btnMemberRefresh_Click(object sender, RoutedEventArgs e)
        {
            if (!Global.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            // Local member data is cleared before CheckMemberInfo re-syncs it, and the search then
            // reads the reloaded data.
            MemberOper.ClearMemberInfo();
            CheckMemberInfo();
            ShortCutSearchMember();
        }

        private void BtnMemberReCharge_Click(object sender, RoutedEventArgs e)
        {
            if (!Global.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            // Recharge is refused when the store's recharge flag is "0" (switched off). Unlike
            // adding, there is no UserAuth override when the permission is missing.
            if (BaseService.GetRechargeFlag(Global.SID) == "0")
            {
                CMessageBox.Show(Constants.OpenRechargeFlagWarning);
                return;
            }

            // A missing recharge permission is refused outright, after the online and
            // recharge-flag checks.
            var auth = BaseService.CheckPermission(EnumPermission.MemberRecharge);
            if (!auth)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                return;
            }

            memberInfo m = this.DataGridMember.SelectedItem as memberInfo;
            if (m == null)
            {
                CMessageBox.Show(Constants.SelectMemberFirst);
                return;
            }

            // The list is searched again only when the recharge dialog returns true.
            Global.memberReCharge = new MemberReCharge(m);
            bool? dialogResult = Global.memberReCharge.ShowDialog();
            if (dialogResult == true)
            {
                ShortCutSearchMember();
            }
        }

        #region 会员卡状态
        private void inputCardStatusMember_KeyUp(object sender, KeyEventArgs e)
        {
            this.ShortCutCardStatusSearchMember();
        }
        public void ShortCutCardStatusSearchMember()
        {
            // Searches with the trimmed text in the Card Status box.
            string key = this.inputCardStatusMember.Text.Trim();
            // With a blank box the key comes from the IC card reader. Clearing the box by keyboard
            // therefore triggers a card read on key-up.
            if (string.IsNullOrWhiteSpace(key)) { key = ICCardReader.ReadCardNo(); }
            // The type argument is fixed at 0 and the status comes from SelectMemberCardStatus.
            DbService.GetMemberList(key, 0, SelectMemberCardStatus, CardStatusMemberList);
            ShowCurPage(Num, 1);
        }

        private void BtnMemberReturn_Click(object sender, RoutedEventArgs e)
        {
            if (!Global.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            memberInfo m = this.DataGridCardStatusMember.SelectedItem as memberInfo;
            if (m == null)
            {
                CMessageBox.Show(Constants.SelectMemberFirst);
                return;
            }

            // Reloads the member by card number into the same object before the return dialog
            // opens, so the dialog gets current values.
            MemberService.GetMemberInfo(m.CardNo, "", m);
            MemberBackCard backcard = new MemberBackCard(m);
            backcard.ShowDialog();
            // Both grids are refreshed whatever the dialog result. The non-empty card number only
            // keeps the General grid on its current page.
            ShortCutSearchMember(m.CardNo);
            ShortCutCardStatusSearchMember();
        }

        private void BtnMemberLost_Click(object sender, RoutedEventArgs e)
        {
            if (!Global.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            memberInfo m = this.DataGridCardStatusMember.SelectedItem as memberInfo;
            if (m == null)
            {
                CMessageBox.Show(Constants.SelectMemberFirst);
                return;
            }

            // Status 2 is refused here as already lost.
            if (m.CardStatus == 2)
            {
                CMessageBox.Show(Constants.MemberHasLost);
                return;
            }

            //挂失  
            string tip = "确定挂失\n姓名：" + m.CardName + "\n卡号：" + m.CardNo + "\n吗？";
            CMessageBoxResult msgBoxResult = CMessageBox.Show(tip, "请选择", CMessageBoxButton.YesNO);
            if (msgBoxResult == CMessageBoxResult.No)
            {
                return;
            }

            // The second argument 1 marks the card as lost. BtnMemberOpen_Click passes 0 for a
            // card in status 2. Only a positive count shows success and refreshes the grid.
            int count = MemberService.MemberLost(m, 1);
            if (count > 0)
            {
                CMessageBox.Show(Constants.SaveSuccess);
                ShortCutCardStatusSearchMember();
            }
        }

        private void BtnMemberOpen_Click(object sender, RoutedEventArgs e)
        {
            if (!Global.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            memberInfo m = this.DataGridCardStatusMember.SelectedItem as memberInfo;
            if (m == null)
            {
                CMessageBox.Show(Constants.SelectMemberFirst);
                return;
            }

            // Status 1 is refused here as already open.
            if (m.CardStatus == 1)
            {
                CMessageBox.Show(Constants.MemberHasOpen);
                return;
            }

            //开卡
            string tip = "确定开卡\n姓名：" + m.CardName + "\n卡号：" + m.CardNo + "\n吗？";
            CMessageBoxResult msgBoxResult = CMessageBox.Show(tip, "请选择", CMessageBoxButton.YesNO);
            if (msgBoxResult == CMessageBoxResult.No)
            {
                return;
            }
            // A lost card (status 2) is reopened through MemberLost with 0, not through
            // EditMember.
            if (m.CardStatus == 2)//挂失状态挂失
            {
                int count = MemberService.MemberLost(m, 0);
                if (count > 0)
                {
                    CMessageBox.Show(Constants.SaveSuccess);
                    ShortCutCardStatusSearchMember();
                }
            }
            else
            {
                // Any other status is changed to 1 on a deep clone, so the grid's item is
                // unchanged unless EditMember returns a positive count. Only then is the local
                // record updated.
                memberInfo m2 = m.DeepClone();
                m2.CardStatus = 1;
                if (MemberService.EditMember(m2) > 0)
                {
                    DbService.UpdateMemberInfo(m2);
                    CMessageBox.Show(Constants.SaveSuccess);
                    ShortCutCardStatusSearchMember();
                }
            }
        }

        private void BtnMemberCancel_Click(object sender, RoutedEventArgs e)
        {
            if (!Global.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            memberInfo m = this.DataGridCardStatusMember.SelectedItem as memberInfo;
            if (m == null)
            {
                CMessageBox.Show(Constants.SelectMemberFirst);
                return;
            }

            // Statuses 3 and 1 are refused, so only members in other statuses, such as 0 or 2,
            // reach RecycleMember.
            if (m.CardStatus == 3)
            {
                CMessageBox.Show(Constants.MemberHasCancel);
                return;
            }
            if (m.CardStatus == 1)
            {
                CMessageBox.Show(Constants.MemberCancelNeedLostFirst);
                return;
            }

            //注销  
            string tip = "确定注销会员\n姓名：" + m.CardName + "\n卡号：" + m.CardNo + "\n吗？";
            CMessageBoxResult msgBoxResult = CMessageBox.Show(tip, "请选择", CMessageBoxButton.YesNO);
            if (msgBoxResult == CMessageBoxResult.No)
            {
                return;
            }

            // Only a positive count shows success and reloads the Card Status list.
            int count = MemberService.RecycleMember(m);
            if (count > 0)
            {
                CMessageBox.Show(Constants.SaveSuccess);
                ShortCutCardStatusSearchMember();
            }
        }

        private void BtnMemberReApp_Click(object sender, RoutedEventArgs e)
        {
            if (!Global.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            memberInfo m = this.DataGridCardStatusMember.SelectedItem as memberInfo;
            if (m == null)
            {
                CMessageBox.Show(Constants.SelectMemberFirst);
                return;
            }

            // A member whose card was never issued (status 0) cannot have the card re-issued.
            if (m.CardStatus == 0)
            {
                CMessageBox.Show(Constants.NotIssueMemberWarning);
                return;
            }

            //补办
            string tip = "确定重办\n姓名：" + m.CardName + "\n卡号：" + m.CardNo + "\n吗？";
            CMessageBoxResult msgBoxResult = CMessageBox.Show(tip, "请选择", CMessageBoxButton.YesNO);
            if (msgBoxResult == CMessageBoxResult.No)
            {
                return;
            }

            // The MemberRead dialog runs in new-member input mode. The new card number and RFID
            // are then read from ReAppNewCardNo and ReAppNewRFID.
            Global.memberRead = new MemberRead(EnumWinMemberRead.InputNewMember);
            bool? dialogResult = Global.memberRead.ShowDialog();
            if (dialogResult == true)
            {
                // If the dialog is cancelled or the count is not positive, nothing else happens
                // and no message is shown.
                int count = MemberService.MemberChangeCardNo(m, ReAppNewCardNo, ReAppNewRFID);
                if (count > 0)
                {
                    CMessageBox.Show(Constants.SaveSuccess);
                    ShortCutCardStatusSearchMember();
                }
            }
        }

        #endregion

        private void BtnMemberPwd_Click(object sender, RoutedEventArgs e)
        {
            if (!Global.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            memberInfo m = this.DataGridMember.SelectedItem as memberInfo;
            if (m == null)
            {
                CMessageBox.Show(Constants.SelectMemberFirst);
                return;
            }
            // The dialog receives the member's current password. The change itself is saved only
            // after the dialog returns true.
            Global.ChangePasswordWin = new ChangePassword(EnumChangePassword.Member, m.Password);
            bool? dialogResult = Global.ChangePasswordWin.ShowDialog();
            if (dialogResult == true)
            {
                // The change uses whatever UpdatePwdInfo holds when the dialog closes.
                int count = MemberService.MemberChangePwd(m, this.UpdatePwdInfo);
                if (count > 0)
                {
                    CMessageBox.Show(Constants.SaveSuccess);
                    ShortCutSearchMember();
                }

            }

        }

        private void BtnMemberBatchAdd_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same permission check and UserAuth override as AddMember, and the online
            // check follows it.
            var auth = BaseService.CheckPermission(EnumPermission.MemberBatchAdd);
            if (!auth)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                if (BaseService.UserAuth(EnumPermission.MemberBatchAdd) != null)
                {
                }
                else
                {
                    return;
                }
            }

            // Runs after the permission check, so an authorised user working offline is still
            // refused here.
            if (!Global.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            Global.memberbatchAddwin = new MemberBatchAdd();
            bool? dialogResult = Global.memberbatchAddwin.ShowDialog();
            if (dialogResult == true)
            {
                ShortCutSearchMember();
            }
        }

        private void BtnShortCutSearchByCard_Click(object sender, RoutedEventArgs e)
        {
            // Looks up the member by the card number read from the reader. A blank read shows the
            // read-failed message.
            string key = ICCardReader.ReadCardNo();
            if (!String.IsNullOrWhiteSpace(key))
            {
                List<memberInfo> list = new List<memberInfo>();
                memberInfo memberinfo = new memberInfo();
                // The string "0" is passed as the first argument here. The RFID duplicate checks
                // further down pass "1" instead.
                bool haveMem = MemberService.GetMemberInfo("0", key, memberinfo);
                if (memberinfo != null && haveMem == true)//有信息
                {
                    list.Add(memberinfo);
                    // MemberList is replaced by a one-row collection, so the General grid shows
                    // only this member. The next search fills this new collection in place.
                    this.MemberList = list.ToObservableCollection();
                    ShowCurPage(Num, 1);
                }
                else//没有信息
                {
                    CMessageBox.Show(Constants.NoMember);
                }
            }
            else
            {
                CMessageBox.Show("读卡失败");
            }
        }

        private void comboxCardStatus_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.ShortCutCardStatusSearchMember();
        }

        private void BtnMemberBatchReCharge_Click(object sender, RoutedEventArgs e)
        {
            if (!Global.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            // Runs the same online, recharge-flag and permission checks, in the same order, as the
            // single recharge.
            if (BaseService.GetRechargeFlag(Global.SID) == "0")
            {
                CMessageBox.Show(Constants.OpenRechargeFlagWarning);
                return;
            }

            var auth = BaseService.CheckPermission(EnumPermission.MemberRecharge);
            if (!auth)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                return;
            }

            // The General list is searched again only when the batch dialog returns true.
            MemberBatchReCharge win = new MemberBatchReCharge();
            bool? dialogResult = win.ShowDialog();
            if (dialogResult == true)
            {
                ShortCutSearchMember();
            }


        }

        private void btnReadCard_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnCancle_Click(object sender, RoutedEventArgs e)
        {
            if (!Global.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            memberInfo m = this.DataGridMember.SelectedItem as memberInfo;
            if (m == null)
            {
                CMessageBox.Show(Constants.SelectMemberFirst);
                return;
            }

            // Reads the card on the reader; a blank result stops with the read-failed message.
            string newRFID = ICCardReader.ReadCardNo();
            if (string.IsNullOrWhiteSpace(newRFID))
            {
                CMessageBox.Show("读卡失败");
                return;
            }

            //判断卡不能重复使用
            if (!string.IsNullOrWhiteSpace(newRFID))
            {
                List<memberInfo> rfidList = new List<memberInfo>();
                memberInfo rfidInfo = new memberInfo();
                // Looks up a member by this RFID. Either outcome of a match stops the action: a
                // different member's card or the same member's card. Only an RFID that no member
                // holds goes on.
                bool rfidIsExist = MemberService.GetMemberInfo("1", newRFID, rfidInfo);
                if (rfidInfo != null && rfidIsExist == true)
                {
                    if (rfidInfo.CardNo != m.CardNo)
                    {
                        CMessageBox.Show("该卡卡号已是会员卡,卡号为" + rfidInfo.CardNo);
                        return;
                    }
                    else if (rfidInfo.CardNo == m.CardNo)
                    {
                        CMessageBox.Show("该卡已是该会员卡,不需要重办");
                        return;
                    }
                }
            }

            // The new RFID is written to the selected grid object before saving.
            m.rfid = newRFID;
            // A negative count means failure. Zero or more shows the success message, and the grid
            // is not searched again.
            if (MemberService.EditMember(m) < 0)
            {
                CMessageBox.Show(Constants.SaveFail);
                return;
            }
            else
            {
                CMessageBox.Show(Constants.OperSuccess);
            }


        }


        private void BtnMemberRead_Click(object sender, RoutedEventArgs e)
        {
            if (!Global.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            memberInfo m = this.DataGridMember.SelectedItem as memberInfo;
            if (m == null)
            {
                CMessageBox.Show(Constants.SelectMemberFirst);
                return;
            }
            // Reads the presented card first; it must not already belong to any member, checked
            // the same way as in btnCancle_Click.
            string newRFID = ICCardReader.ReadCardNo();
            if (string.IsNullOrWhiteSpace(newRFID))
            {
                CMessageBox.Show("读卡失败");
                return;
            }


            if (!string.IsNullOrWhiteSpace(newRFID))
            {
                List<memberInfo> rfidList = new List<memberInfo>();
                memberInfo rfidInfo = new memberInfo();
                // A match with the selected member's own card number is refused too.
                bool rfidIsExist = MemberService.GetMemberInfo("1", newRFID, rfidInfo);
                if (rfidInfo != null && rfidIsExist == true)
                {
                    if (rfidInfo.CardNo != m.CardNo)
                    {
                        CMessageBox.Show("该卡卡号已是会员卡,卡号为" + rfidInfo.CardNo);
                        return;
                    }
                    else if (rfidInfo.CardNo == m.CardNo)
                    {
                        CMessageBox.Show("该卡已是该会员卡");
                        return;
                    }
                }
            }

            // The member's RFID is cleared and saved before the read dialog. If the dialog is
            // cancelled or the re-bind fails, the old RFID is saved back.
            string oldRFID = m.rfid;
            m.rfid = "";
            MemberService.EditMember(m);
            Global.memberRead = new MemberRead(EnumWinMemberRead.InputNewMember);
            bool? dialogResult = Global.memberRead.ShowDialog();
            if (dialogResult == true)
            {
                // On success the General search runs again. The non-empty new card number keeps
                // the current page, and the key still comes from the search box.
                int count = MemberService.MemberChangeCardNo(m, ReAppNewCardNo, ReAppNewRFID);
                if (count > 0)
                {
                    CMessageBox.Show(Constants.OperSuccess);
                    // The early return skips the RFID restore below, so the re-bound card stays.
                    ShortCutSearchMember(ReAppNewCardNo);
                    return;
                }
            }
            // Reached when the dialog is not confirmed or MemberChangeCardNo does not return a
            // positive count.
            m.rfid = oldRFID;
            MemberService.EditMember(m);
        }

        private void btnICMore_Click(object sender, RoutedEventArgs e)
        {
            // Each click flips the popup between open and closed.
            popICOpen = !popICOpen;
        }
    }
}
