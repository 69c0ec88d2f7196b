/*
 * A WPF dialog that creates a batch of member records from a number range and saves them on a
 * worker thread while it reports progress. Window_Loaded fills the bound lists, and the card
 * status list is cut down to IDs 0 and 1. A save click checks the range, the type and the length.
 * MemberService.BatchAddMember then fills MemberAddList, and each member in it is written with
 * DbService.UpdateMemberInfo. The dialog closes with a true result unless Cancel was pressed
 * first.
 */
#pragma warning disable 1591

namespace ZalroDex.Ui.Main
{
    using ZalroDex.Controls;
    using ZalroDex.Entity;
    using ZalroDex.Service;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// MemberBatchAdd.xaml 的交互逻辑
    /// </summary>
    /// <summary>
    /// MemberBatchAdd
    /// </summary>
    public partial class MemberBatchAdd : NewWindow
    {
        #region 依赖属性

        /// <summary>
        /// MaxValue
        /// </summary>
        public virtual double MaxValue
        {
            get
            {
                return _maxvalue;
            }
            set
            {
                _maxvalue = value;
                // The notification lets bound progress controls pick up the new upper bound.
                this.NotifyPropertyChanged("MaxValue");
            }
        }

        /// <summary>
        /// NowValue
        /// </summary>
        public virtual double NowValue
        {
            get
            {
                return _nowvalue;
            }
            set
            {
                _nowvalue = value;
                // The worker thread assigns this property too, so the change notification can be
                // raised off the UI thread.
                this.NotifyPropertyChanged("NowValue");
            }
        }

        /// <summary>
        /// memberBatchAdd
        /// </summary>
        public memberBatchAddInfo memberBatchAdd
        {
            get
            {
                return _memberBatchAdd;
            }
            set
            {
                _memberBatchAdd = value;
                this.NotifyPropertyChanged("memberBatchAdd");
            }
        }

        /// <summary>
        /// MemberTypeList
        /// </summary>
        public ObservableCollection<memberTypeInfo> MemberTypeList
        {
            get
            {
                return _memberTypeList;
            }
            set
            {
                _memberTypeList = value;
                this.NotifyPropertyChanged("MemberTypeList");
            }
        }

        /// <summary>
        /// CardStatusList
        /// </summary>
        public ObservableCollection<datagridStatusInfo> CardStatusList
        {
            get
            {
                return _cardStatusList;
            }
            set
            {
                _cardStatusList = value;
                this.NotifyPropertyChanged("CardStatusList");
            }
        }
        #endregion

        private memberBatchAddInfo _memberBatchAdd;
        /// <summary>
        /// Both progress values start at zero, and Window_Loaded then sets the range to 0 to 100.
        /// </summary>
        private double _maxvalue = 0;
        private double _nowvalue = 0;
        private ObservableCollection<memberTypeInfo> _memberTypeList;
        private ObservableCollection<datagridStatusInfo> _cardStatusList;
        /// <summary>
        /// BatchAddMember fills this list, and the save thread then reads it item by item.
        /// </summary>
        public List<memberInfo> MemberAddList;
        /// <summary>
        /// This flag is set when a save thread starts and is not cleared here, so every later save
        /// click returns at once.
        /// </summary>
        private volatile bool _saving = false;
        /// <summary>
        /// The dispatcher callback at the end of a save checks this flag, so a save that finishes
        /// after Cancel does not set DialogResult or close the window again.
        /// </summary>
        private volatile bool _cancelled = false;

        /// <summary>
        /// 构造函数
        /// </summary>
        public MemberBatchAdd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load事件
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            memberBatchAdd = new memberBatchAddInfo();
            MemberAddList = new List<memberInfo>();
            MemberTypeList = new ObservableCollection<memberTypeInfo>();
            DbService.GetMemberTypeList("", MemberTypeList);
            CardStatusList = BaseService.GetMemberCardStatusList();

            // The loop walks backwards so that removing an item does not skip the one after it;
            // for example, IDs 0, 1, 2, 3 become 0, 1.
            for (int i = CardStatusList.Count - 1; i >= 0; i--)
            {
                if (CardStatusList[i].ID != 0 && CardStatusList[i].ID != 1)
                {
                    CardStatusList.Remove(CardStatusList[i]);
                }
            }
            NowValue = 0;
            MaxValue = 100;
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnShortCutCancel_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set before the window closes so the pending save callback returns
            // without acting.
            _cancelled = true;
            this.DialogResult = false;
            this.Close();
        }

        /// <summary>
        /// 保存卡片信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnShortCutSave_Click(object sender, RoutedEventArgs e)
        {
            if (_saving)
            {
                return;
            }
            // A Start or End of zero is treated as not entered.
            if (memberBatchAdd.Start == 0)
            {
                CMessageBox.Show(Constants.InputStartNow);
            }
            else if (memberBatchAdd.End == 0)
            {
                CMessageBox.Show(Constants.InputEndNow);
            }
            else if (memberBatchAdd.Start > memberBatchAdd.End)
            {
                // Only Start greater than End is rejected, so an equal Start and End passes this
                // check.
                CMessageBox.Show(Constants.StartLessThanEnd);
            }
            else if (memberBatchAdd.TypeID == 0)
            {
                CMessageBox.Show(Constants.InputTypeFirst);
            }
            else if (memberBatchAdd.Length <= memberBatchAdd.Prefix.Length)
            {
                CMessageBox.Show(Constants.InputLengthMoreThanPrefix);
            }
            else if (MemberService.BatchAddMember(memberBatchAdd, MemberAddList) >= 0)
            {
                if (MemberAddList.Count > 0)
                {
                    // The progress maximum becomes the member count, so 50 members give a bar from
                    // 0 to 50.
                    MaxValue = MemberAddList.Count();
                    Thread _thread = null;
                    _saving = true;
                    _thread = new Thread(() =>
                    {
                        // NowValue is raised before each write, so it reaches the count as the
                        // last write starts.
                        NowValue = 0;
                        foreach (var item in MemberAddList)
                        {
                            NowValue += 1;
                            DbService.UpdateMemberInfo(item);
                        }
                        // DialogResult and Close must run on the UI thread, so they are posted
                        // through the Dispatcher.
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            if (_cancelled)
                            {
                                return;
                            }
                            this.DialogResult = true;
                            this.Close();
                        }));
                    });
                    // A background thread does not keep the process alive after the application
                    // exits.
                    _thread.IsBackground = true;
                    _thread.Start();
                }
            }
        }

        /// <summary>
        /// 改变会员类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboxType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A type matches only if its ID is the selected one and both AppAmt and RechargeAmt
            // are positive.
            var memtype = MemberTypeList.FirstOrDefault(o => o.ID == memberBatchAdd.TypeID && o.AppAmt > 0 && o.RechargeAmt > 0);
            // If the reader port setting differs from this literal and such a type is selected,
            // the status is forced to 0 and locked; otherwise the combo is enabled again and keeps
            // its current value.
            if (GlobalData.SysParainfo.CardReaderPort != "发卡器" && memtype != null)
            {
                comboxStatus.IsEnabled = false;
                memberBatchAdd.CardStatus = 0;
            }
            else
            {
                comboxStatus.IsEnabled = true;
            }
        }
    }
}
#pragma warning restore 1591
