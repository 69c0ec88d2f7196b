/*
 * Lets the user pick one member from a list the caller passes in, shown sorted by card number,
 * eight rows per page, optionally limited to cards with status 1. On load it binds the member type
 * and card status lookup columns, reads the stored filter setting and assigns StatusFlag. That
 * assignment runs Select, which rebuilds MemberList, resets to page 1 and saves the setting back.
 * On confirm, the chosen row is left in selectMemberInfo for the caller to read after DialogResult
 * is set.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// MemberSelect.xaml 的交互逻辑
    /// </summary>
    public partial class MemberSelect : NewWindow
    {
        // 会员列表
        public ObservableCollection<memberInfo> MemberList { get; set; }
        // 会员类型列表，绑定到 DataGrid 的会员类型列上。
        public ObservableCollection<memberTypeInfo> MemberTypeList { get; set; }
        // 当前页面，通过 currentPage 属性来跟踪当前显示的页面，并在页面改变时通知界面。
        public virtual string currentPage { get => currentPageValue; set { currentPageValue = value; NotifyPropertyChanged("currentPage"); } }
        /// <summary>
        /// Holds integer text written by LoadRecordListToDataGrid; the paging handlers read it back
        /// with int.Parse.
        /// </summary>
        private string currentPageValue;
        // 总页数，通过 totalPage 属性来跟踪会员列表的总页数，并在总页数改变时通知界面。
        public virtual string totalPage { get => totalPageValue; set { totalPageValue = value; NotifyPropertyChanged("totalPage"); } }
        private string totalPageValue;
        // 会员卡状态筛选参数
        private Sysparms sysparms;
        // 全部会员列表
        private List<memberInfo> allMemberListInfo;
        // 会员卡状态列表
        private ObservableCollection<datagridStatusInfo> cardStatusList = new ObservableCollection<datagridStatusInfo>();
        // 会员卡状态列表属性，通过 CardStatusList 属性来暴露会员卡状态列表，以便在界面上显示会员卡状态信息。
        public ObservableCollection<datagridStatusInfo> CardStatusList { get => cardStatusList; set { cardStatusList = value; NotifyPropertyChanged("CardStatusList"); } }
        // 是否只显示正常状态的会员卡
        private bool statusFlag = false;
        // 设置时按会员卡状态重新筛选会员列表，并保存该设置。
        public bool StatusFlag
        {
            get => statusFlag; set
            {
                statusFlag = value;
                // The field is assigned first because Select reads StatusFlag when saving. Every
                // assignment saves, including the one in Window_Loaded, so sysparms must already
                // be set before this setter runs.
                Select(StatusFlag ? 1 : 0, true);
                NotifyPropertyChanged("StatusFlag");
            }
        }
        // 总行数
        private int totalRowCountValue = 0;
        // 总行数属性，通过 totalRowCount 属性来跟踪会员列表的总行数，并在总行数改变时通知界面。
        public int totalRowCount
        {
            get => totalRowCountValue; set
            {
                totalRowCountValue = value;
                NotifyPropertyChanged("totalRowCount");
            }
        }
        // 选中的会员信息
        public memberInfo selectMemberInfo = null;

        // 每页显示的会员数量
        private int Num = 8;

        /// <summary>
        /// 初始化 MemberSelect 类的新实例。
        /// </summary>
        public MemberSelect()
        {
            // allMemberListInfo stays null here, so Select does nothing and no rows or pages are
            // built.
            InitializeComponent();
        }
        /// <summary>
        /// 构造函数，接收会员列表作为参数
        /// </summary>
        /// <param name="list">会员列表</param>
        public MemberSelect(List<memberInfo> list)
        {
            // OrderBy in Select does not reorder this list itself.
            InitializeComponent();
            // 设置会员列表
            allMemberListInfo = list;
        }

        // 窗体加载时触发的事件处理程序
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // 初始化会员类型列表
            MemberTypeList = new ObservableCollection<memberTypeInfo>();
            // 从数据库中获取会员类型列表
            DbService.GetMemberTypeList("", MemberTypeList);
            // 将会员类型列表绑定到DataGrid中的memberTypeIDColumn列
            memberTypeIDColumn.ItemsSource = MemberTypeList;
            // 获取会员卡状态列表
            CardStatusList = BaseService.GetMemberCardStatusList();
            // 将会员卡状态列表绑定到DataGrid中的memberCardStatusColumn列
            memberCardStatusColumn.ItemsSource = CardStatusList;
            // 从参数中获取会员卡状态筛选标志
            sysparms = DbService.GetParams(GlobalData.SID, Constants.MemberSelectStatusFlag);
            // A new parameter has an empty value, which is not "1", so the filter starts off. The
            // first Select then stores "0".
            if (sysparms == null)
            {
                // 如果参数不存在，则创建新的参数对象
                sysparms = new Sysparms(GlobalData.SID, Constants.MemberSelectStatusFlag, "", Constants.ParamterType_Integer);
            }
            // 设置会员卡状态筛选标志
            StatusFlag = sysparms.Keyvalue == "1" ? true : false;
        }

        // 单击确定按钮的事件处理程序
        private void BtnShortCutSave_Click(object a, RoutedEventArgs c)
        {
            // 如果选中了会员信息
            if (DataGridMember.SelectedItem != null)
            {
                // 获取选中的会员信息
                selectMemberInfo = (memberInfo)DataGridMember.SelectedItem;
            }
            // 没有数据
            else
            {
                // 提示
                if (MemberList.Count > 0)
                {
                    // This prompt appears only when rows exist. With an empty list the dialog
                    // still closes with true and selectMemberInfo null, so callers must check for
                    // null.
                    CMessageBox.Show("请选择会员！");
                    return;
                }
            }

            // 设置对话框的结果为 true
            DialogResult = true;
            // 关闭窗口
            Close();
        }

        // 单击取消按钮的事件处理程序
        private void BtnShortCutCancel_Click(object a, RoutedEventArgs c)
        {
            // 设置对话框的结果为 false
            DialogResult = false;
            // 关闭窗口
            Close();
        }

        /// <summary>
        /// 显示某一页会员列表
        /// </summary>
        /// <param name="a">每页显示的会员数量</param>
        /// <param name="c">当前页码</param>
        private void LoadRecordListToDataGrid(int a, int c)
        {
            // 获取会员总数
            int count = MemberList.Count;
            // 计算总页数
            int page = 0;
            // Rounds up: 17 members at 8 per page gives 17 / 8 = 2 with remainder 1, so 3 pages;
            // 16 gives exactly 2; 0 gives 0 pages.
            if (count % a == 0)
            {
                page = count / a;
            }
            else
            {
                page = (count / a) + 1;
            }
            // 根据参数设置DataGrid中的数据源为指定页的会员数据
            DataGridMember.ItemsSource = MemberList.Take(a * c).Skip(a * (c - 1));
            // 设置总页数和当前页数
            totalPage = page.ToString();
            currentPage = c.ToString();
        }

        // 点击上一页按钮的事件处理函数
        private void BtnUp_Click(object a, RoutedEventArgs b)
        {
            // 获取当前页码
            int c = int.Parse(currentPage);
            if (c > 1)
            {
                LoadRecordListToDataGrid(Num, c - 1);
            }
        }

        // 点击下一页按钮的事件处理函数
        private void BtnNext_Click(object a, RoutedEventArgs b)
        {
            // 获取当前页码
            int c = int.Parse(currentPage);
            // With 0 pages, page 1 is not below 0, so Next does nothing on an empty list.
            if (c < int.Parse(totalPage))
            {
                LoadRecordListToDataGrid(Num, c + 1);
            }
        }

        // 刷新会员列表
        private void Select(int status, bool flag = false)
        {
            // 列不为空
            if (allMemberListInfo != null)
            {
                // 根据会员卡状态筛选会员列表
                if (status == 1)
                {
                    // 会员数不为0
                    if (allMemberListInfo.Where(c => c.CardStatus == 1).Count() > 0)
                    {
                        // If no card has status 1, MemberList is left unchanged, so the list that
                        // was already shown stays in place instead of becoming empty. On the first
                        // load nothing was shown yet, so all members are listed.
                        MemberList = allMemberListInfo.Where(c => c.CardStatus == 1).ToObservableCollection<memberInfo>();
                    }
                }
                else
                {
                    // Status 0 means no filter; every member is listed.
                    MemberList = allMemberListInfo.ToObservableCollection<memberInfo>();
                }
                // 按会员卡号对会员列表进行排序
                MemberList = (MemberList ?? allMemberListInfo.ToObservableCollection<memberInfo>()).OrderBy(c => c.CardNo).ToObservableCollection<memberInfo>();
                // 自动选择第一行
                if (MemberList.Count > 0)
                {
                    DataGridMember.SelectedItem = MemberList[0];
                }
                // 总行数
                totalRowCount = MemberList.Count();
                // 根据会员列表和页面大小，显示第一页的数据
                LoadRecordListToDataGrid(Num, 1);
                // 如果需要记住会员卡状态，则将其保存到数据库
                if (flag)
                {
                    // Stored as "1" or "0", which Window_Loaded compares against "1" on the next
                    // open.
                    sysparms.Keyvalue = StatusFlag ? "1" : "0";
                    DbService.InsertSysParams(sysparms);
                }
            }
        }
    }
}
