/*
 * Backs a dialog that creates, copies or edits a reservation, binding the view to the model held
 * in Master and raising change notifications for most of its properties. The constructors pick the
 * mode: with no model a fresh record is prepared, with isCopy a deep clone has its identity, bill
 * and table fields reset, and otherwise the given model is edited in place. On save, CheckInput
 * validates the input and fills in derived names, the service checks table conflicts, a new
 * reservation with a deposit goes through a payment-method dialog, and then the service saves and
 * the dialog closes with a true result. Tables are picked in a separate union-table window and
 * stored as comma-joined IDs and names.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Ui.Service;
using Lierda.WPFHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZalroDex.Ui.Main.ReserveManage
{
    /// <summary>
    /// ReserveOperation.xaml 的交互逻辑
    /// </summary>
    public partial class ReserveOperation : NewWindow
    {
        /// <summary>
        /// Defaults to true and is set false only by the edit constructor; it gates the
        /// not-in-the-past time checks, the confirmation prompt and the deposit step.
        /// </summary>
        private bool _isADD = true;
        public bool isADD
        {
            get { return _isADD; }
            set { _isADD = value; NotifyPropertyChanged("isADD"); }
        }

        private string _winTitle = "";
        public string winTitle
        {
            get { return _winTitle; }
            set { _winTitle = value; NotifyPropertyChanged("winTitle"); }
        }

        /// <summary>
        /// Replaced wholesale in Init_ADD and after a successful save, so the setter's notification
        /// is what refreshes every binding.
        /// </summary>
        private t_reserve_master_Model _Master = null;
        public t_reserve_master_Model Master
        {
            get { return _Master; }
            set { _Master = value; NotifyPropertyChanged("Master"); }
        }

        private ReserveService Service = new ReserveService();
        /// <summary>
        /// Rebuilt on each read; the empty key lets the salutation be left blank.
        /// </summary>
        public Dictionary<string, string> SignList
        {
            get
            {
                return new Dictionary<string, string>()
                {
                    { "先生", "先生" },
                    { "女士", "女士" },
                    { "小姐", "小姐" },
                    { "", "" },
                };
            }
        }

        /// <summary>
        /// Keys are read from Constant.CustTypes by index, so that array must hold at least three
        /// entries.
        /// </summary>
        public Dictionary<string, string> CustTypeList
        {
            get
            {
                return new Dictionary<string, string>()
                {
                    { Constant.CustTypes[0], "零售" },
                    { Constant.CustTypes[1], "会员" },
                    { Constant.CustTypes[2], "团体" },
                };
            }
        }

        public Dictionary<string, string> SexTypeList
        {
            get
            {
                return new Dictionary<string, string>()
                {
                    { SexType.Male, "男" },
                    { SexType.Female, "女" },
                };
            }
        }

        public Dictionary<int, string> PlanTypeList // 结账方式（1：未知；2：现付；3：预付）
        {
            get
            {
                return new Dictionary<int, string>()
                {
                    { 1, "未知" },
                    { 2, "现付" },
                    { 3, "预付" },
                };
            }
        }

        private IList<tableTypeInfo> _TableTypeList = null;
        public IList<tableTypeInfo> TableTypeList
        {
            get { return _TableTypeList; }
            set { _TableTypeList = value; NotifyPropertyChanged("TableTypeList"); }
        }

        /// <summary>
        /// Unlike the other lists, assigning this raises no change notification; CheckInput looks
        /// up the server's name in it.
        /// </summary>
        private IList<userInfo> _UserList = null;
        public IList<userInfo> UserList
        {
            get { return _UserList; }
            set { _UserList = value; }
        }

        public ReserveOperation()
        {
            InitializeComponent();

            //默认新增
            Init_ADD();
            // The lookup lists are loaded after the mode is set up, in every constructor path.
            GetBaseInfos();
        }

        public ReserveOperation(t_reserve_master_Model model, bool isCopy = false)
        {
            InitializeComponent();

            if (isCopy)
            {
                //新增  （复制会话）
                Init_ADD(model);
            }
            else
            {
                //修改
                Master = model;
                isADD = false;
                winTitle = "预定修改";
                // payamtText is the editable text form of the deposit, formatted to two decimals,
                // so 50 becomes "50.00".
                Master.payamtText = Master.payamt.ToString("0.00");
            }

            GetBaseInfos();
        }

        /// <summary>
        /// 新增时的初始化数据
        /// </summary>
        /// <param name="source">复制会话</param>
        void Init_ADD(t_reserve_master_Model source = null)
        {
            isADD = true;
            // In copy mode this fresh instance is immediately replaced by the clone below.
            Master = new t_reserve_master_Model();
            winTitle = "预定新增";

            if (source != null)
            {
                // Cloning keeps edits from touching the source; the copy keeps none of the
                // source's identity, bill or table selection and starts with status 1.
                Master = source.DeepClone();
                Master.id = 0;
                Master.billid = "";
                Master.billno = "";
                Master.status = 1;
                Master.tableid = "";
                Master.tablename = "";
                if (Master.tableinfos != null && Master.tableinfos.Count() > 0)
                    Master.tableinfos.Clear();
                if (Master.detaillist != null && Master.detaillist.Count() > 0)
                {
                    // Detail lines keep their content but are rebound to the current store, lose
                    // their bill links and get status 1 and a new creation time.
                    foreach (var detail in Master.detaillist)
                    {
                        detail.spid = GlobalData.SPID;
                        detail.sid = GlobalData.SID;
                        detail.mbillid = "";
                        detail.billno = "";
                        detail.status = 1;
                        detail.createtime = BaseService.GetNow();
                    }
                }
                Master.payamtText = Master.payamt.ToString("0.00");
            }

            // Runs for both fresh and copied records, stamping the current store, operator and
            // times.
            Master.spid = GlobalData.SPID;
            Master.sid = GlobalData.SID;
            // int.Parse throws if the login user id is not numeric.
            Master.operid = int.Parse(BaseService.GetLoginUserId());
            Master.opername = BaseService.GetLoginUserName();
            Master.storename = BaseService.GetLoginStoreName();
            // These are set to the moment the window opens, so the add-mode checks in CheckInput
            // reject them on save unless the user moves them later.
            Master.cometime = BaseService.GetNow();
            Master.clocktime = BaseService.GetNow();
            Master.createtime = BaseService.GetNow();
        }

        private void GetBaseInfos()
        {
            // Both lists are loaded for the current store's SID.
            TableTypeList = DbService.QueryTableType(GlobalData.SID);
            UserList = DbService.GetCashUserList(GlobalData.SID);
        }

        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void NewWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Type 1 is a private-room booking, so focus goes to the person count; any other type
            // focuses the table count.
            if (Master.reservetype == 1)
            {
                //包厢预定
                txtPersonNum.Focus();
            }
            else
            {
                txtTableNum.Focus();
            }
        }

        /// <summary>
        /// Shows a message, focuses the offending field where one is named, and returns -1 at the
        /// first failure; returns 1 when all checks pass. It also fills areaname and servename as
        /// side effects, so it must run before Save.
        /// </summary>
        private int CheckInput()
        {
            // Type 2 (hall) needs a positive table count; any other type needs at least one chosen
            // room in tableid.
            if (Master.reservetype == 2)
            {
                //大厅预定
                if (Master.tablenum <= 0)
                {
                    CMessageBox.Show("请输入预定桌数");
                    txtTableNum.Focus();
                    return -1;
                }
            }
            else
            {
                //包厢预定
                if (string.IsNullOrWhiteSpace(Master.tableid))
                {
                    CMessageBox.Show("请选择预定包厢");
                    return -1;
                }
            }

            if (Master.areaid <= 0)
            {
                CMessageBox.Show("请选择区域类型");
                comboxAreaID.Focus();
                return -1;
            }

            // If no area matches, areaname keeps its previous value.
            tableTypeInfo area = TableTypeList.FirstOrDefault(a => a.ID == Master.areaid);
            if (area != null)
                Master.areaname = area.Name;

            if (Master.cometime == DateTime.MinValue)
            {
                CMessageBox.Show("请输入预订日期");
                dtComeTime.Focus();
                return -1;
            }

            // In edit mode, arrival and hold times in the past are accepted.
            if (isADD)
            {
                //当前时间到达时刻
                if (Master.cometime < DateTime.Now)
                {
                    CMessageBox.Show("到店时间必须>=当前时间");
                    return -1;
                }
            }

            if (Master.waittime <= 0)
            {
                CMessageBox.Show("请输入预留时间");
                txtWaitTime.Focus();
                return -1;
            }

            if (Master.clocktime == DateTime.MinValue)
            {
                CMessageBox.Show("请输入保留时刻");
                dtClockTime.Focus();
                return -1;
            }
            // Equal times pass; for example, arrival at 18:00 with a hold time of 18:30 is
            // rejected.
            if (Master.clocktime > Master.cometime)
            {
                CMessageBox.Show("保留时刻必须在到店时间之前");
                dtClockTime.Focus();
                return -1;
            }
            if (isADD)
            {
                //当前时间到达时刻
                if (Master.clocktime < DateTime.Now)
                {
                    CMessageBox.Show("保留时刻必须>=当前时间");
                    return -1;
                }
            }

            if (string.IsNullOrWhiteSpace(Master.custname))
            {
                CMessageBox.Show("请输入客户姓名");
                txtCustName.Focus();
                return -1;
            }

            // Either a landline or a mobile number is enough.
            if (string.IsNullOrWhiteSpace(Master.tel) && string.IsNullOrWhiteSpace(Master.mobile))
            {
                CMessageBox.Show("请输入客户联系电话");
                if (string.IsNullOrWhiteSpace(Master.mobile))
                    txtMoile.Focus();
                else
                    txtTel.Focus();
                return -1;
            }

            // servename is refreshed only when a server is chosen and found in UserList.
            if (Master.serveid > 0)
            {
                userInfo server = UserList.FirstOrDefault(a => a.ID == Master.serveid);
                if (server != null)
                    Master.servename = server.Name;
            }

            return 1;
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
          
            //验证
            if (CheckInput() < 0)
                return;

            //验证桌台是否冲突
            var checkResult = Service.CheckReserveTables(Master);
            // A failed check shows its message in a Yes/No prompt, and any answer other than Yes
            // aborts the save.
            if (!checkResult.Success)
            {
                if (CMessageBox.Show("是否仍执行预定操作？\r\n " + checkResult.Message + "\r\n\r\n预定时段的包厢已被占用为待预定状态。", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                    return;
            }
            else
            {
                // On success, Data is cast to the list of tables reserved in the period, and each
                // chosen table found there gets its own Yes/No prompt.
                List<tableInfo> reserveTables = (List<tableInfo>)checkResult.Data;

                List<tableInfo> chosenTables = DbService.QueryTableInfos(Master.tableid);

                foreach (var table in chosenTables)
                {
                    if (reserveTables.Any(a => a.ID == table.ID))
                    {
                        if (CMessageBox.Show("选择桌台中的" + table.Name + "在预定时段内被占用！改变预定属性包厢将会变为待预定状态，备注信息会感到异常。", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                            return;
                    }
                }
            }

            if (isADD)
            {
                if (CMessageBox.Show("是否确认预定操作？", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                    return;

                //是否收订金
                decimal payamt;
                // A failed parse leaves payamt at 0, so text that cannot be parsed means no
                // deposit is taken.
                decimal.TryParse(Master.payamtText, out payamt);
                Master.payamt = payamt;
                if (Master.payamt > 0)
                {
                    salePayWayInfo PayWay = new salePayWayInfo();
                    // The dialog fills PayWay; a PayID of 0 afterwards means no payment method was
                    // chosen.
                    GlobalData.SelectPayWayWin = new SelectPayWay(PayWay, Master.payamt, Constants.PAYTYPE_REVERVE);
                    bool? payResult = GlobalData.SelectPayWayWin.ShowDialog();
                    if (payResult == false)
                    {
                        CMessageBox.Show("用户取消了付款选择");
                        return;
                    }
                    if (PayWay.PayID == 0)
                    {
                        CMessageBox.Show("缺少订金支付方式");
                        return;
                    }
                    Master.paycode = PayWay.PayCode;
                }

            }

            // Both modes reach Save; edits skip the confirmation prompt and the deposit step.
            var result = Service.Save(Master);
            if (result.Success == false)
            {
                CMessageBox.Show(result.Message);
            }
            else
            {
                //返回提示单号
                Master = (t_reserve_master_Model)result.Data;

                //云端通知更新包厢
                GlobalData.tableMain.RunBWSyncReverseTable();

                // Master now holds the saved model from result.Data, so a caller reading it after
                // a true DialogResult sees the stored record; the room sync is started before the
                // window closes.
                DialogResult = true;

                Close();
            }
        }

        private void btnSelectTable_Click(object sender, RoutedEventArgs e)
        {
            List<tableInfo> selectedTables = new List<tableInfo>();
            if (!string.IsNullOrWhiteSpace(Master.tableid))
            {
                // Tables already chosen are passed in so the picker opens with them preselected.
                selectedTables = DbService.QueryTableInfos(Master.tableid);
            }

            GlobalData.tableUnionWindow = new TableUnion(EnumTalbeUnionType.Reserve, selectedTables);
            var winResult = GlobalData.tableUnionWindow.ShowDialog();
            if (winResult == true)
            {
                string tableid = "";
                string tablename = "";

                // IDs 3 and 7 build "3,7," and the trailing comma is then stripped to give "3,7";
                // if nothing is picked, Master keeps its previous tables.
                foreach (var table in GlobalData.tableUnionWindow.UnionTableList)
                {
                    tableid += table.ID.ToString() + ",";
                    tablename += table.Name.Trim() + ",";
                }
                if (!string.IsNullOrWhiteSpace(tableid))
                {
                    Master.tableid = tableid.Substring(0, tableid.Length - 1);
                    Master.tablename = tablename.Substring(0, tablename.Length - 1);
                }
            }
        }
    }
}
