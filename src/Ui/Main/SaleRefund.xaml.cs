/*
 * Runs a refund for part or all of a finished sale: the cashier picks return quantities per line,
 * and the window works out the refund amount, sends the money back through a payment platform, the
 * member card or cash, and writes a negative-amount sale. The constructor copies the original
 * sale, keeps its payment lines and loads the payways, and Window_Loaded creates the working
 * buffers and shows the first page of lines. btOK_Click validates the quantities, picks the refund
 * channel, asks for confirmation and calls SummiCheckDone for the money movement. Only after that
 * succeeds does it update the original lines and call UpdatePaymentDB to build and insert the
 * refund records. It then marks the original sale, prints and refreshes the main window.
 */
using ZalroDex.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalroDex.Service;
using ZalroDex.Online;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using ZalroDex.Entity;
using System.Windows.Input;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// SaleRefund.xaml 的交互逻辑
    /// </summary>
    public partial class SaleRefund : Controls.NewWindow
    {
        /// <summary>
        /// 原始单据
        /// </summary>
        public saleMasterInfo m_SaleMaster;
        public virtual saleMasterInfo SaleMaster
        {
            get { return m_SaleMaster; }
            set
            {
                m_SaleMaster = value;
                NotifyPropertyChanged("SaleMaster");
            }
        }

        /// <summary>
        /// 商品列表
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<saleDetailInfo> SaleDetailList { get; set; }

        /// <summary>
        /// 退款金额
        /// </summary>
        public decimal m_RefundAmt;
        /// <summary>
        /// Kept up to date by CalculateTotalPrice on every quantity change; btOK_Click then lowers
        /// it by the original rounding amount, and that lowered value is what gets refunded and
        /// recorded.
        /// </summary>
        public virtual decimal RefundAmt
        {
            get { return m_RefundAmt; }
            set
            {
                m_RefundAmt = value;
                NotifyPropertyChanged("RefundAmt");
            }
        }

        private string _currentPage;
        /// <summary>
        /// 当前页
        /// </summary>
        public virtual string currentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;
                NotifyPropertyChanged("currentPage");
            }
        }

        private string _totalPage;
        /// <summary>
        /// 总页数
        /// </summary>
        public virtual string totalPage
        {
            get { return _totalPage; }
            set
            {
                _totalPage = value;
                NotifyPropertyChanged("totalPage");
            }
        }

        /// <summary>
        /// Working buffers for the refund sale. Window_Loaded creates them, the Build methods fill
        /// them in order, and PrintReceipts and InfoD read them after the save.
        /// </summary>
        private saleMasterInfo _SaleData;
        private List<saleDetailInfo> _SaleDetailList;
        private List<saleMemoInfo> _SaleMemoList;
        private List<salePayWayInfo> _SalePayWayList;

        /// <summary>
        /// 原始付款方式
        /// </summary>
        private ObservableCollection<salePayWayInfo> originalPayWay = null;
        /// <summary>
        /// 退款支付方式
        /// </summary>
        private paywayInfo paywayModel = null;
        /// <summary>
        /// Looked up once in the constructor; they may be null when no payway with that code
        /// exists. btOK_Click matches original payment lines against their IDs.
        /// </summary>
        private paywayInfo paywayModel_Alipay = null;
        private paywayInfo paywayModel_Wechat = null;
        private paywayInfo paywayModel_MemberCard = null;
        /// <summary>
        /// 支付通道列表
        /// </summary>
        private List<paywayInfo> payWayList = null;

        /// <summary>
        /// 使用的付款方式
        /// </summary>
        private salePayWayInfo _UsedPayType = null;
        /// <summary>
        /// Refund reference returned by the payment platform in SummiCheckDone, written into the
        /// refund payment row; it stays empty for cash, member card, or when no platform call is
        /// made.
        /// </summary>
        private string wx_refund = "";

        /// <summary>
        /// Member balance read after the card is credited in SummiCheckDone, stored on the refund
        /// payment row.
        /// </summary>
        private decimal member_current_money = 0;

        /// <summary>
        /// Page size for the detail grid.
        /// </summary>
        private int Num = 10;

        public SaleRefund()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lines with a negative refundable count are dropped, so lines with zero refundable still
        /// show. The refund channel starts as cash here and is only changed in btOK_Click.
        /// </summary>
        public SaleRefund(saleMasterInfo mater, ObservableCollection<saleDetailInfo> detailList, ObservableCollection<salePayWayInfo> salepaywayList)
            : base()
        {
            InitializeComponent();
            SaleMaster = mater.DeepClone();
            SaleDetailList = new ObservableCollection<saleDetailInfo>();
            foreach (var item in detailList)
            {
                if (item.Rcount >= 0) SaleDetailList.Add(item);
            }
            originalPayWay = salepaywayList;

            paywayModel = DbService.GetPayWay(Constants.PAY_CASH);
            payWayList = DbService.GetPayWay();
            paywayModel_Alipay = payWayList.FirstOrDefault(c => c.Code == Constants.PAY_ALIPAY);
            paywayModel_Wechat = payWayList.FirstOrDefault(c => c.Code == Constants.PAY_WECHAT);
            paywayModel_MemberCard = payWayList.FirstOrDefault(c => c.Code == Constants.PAY_MEMBER_CARD);
        }

        /// <summary>
        /// Creates the refund buffers and shows page 1. A window built with the parameterless
        /// constructor gets an empty list here.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (SaleDetailList == null)
            {
                SaleDetailList = new ObservableCollection<saleDetailInfo>();
            }
            _SaleData = new saleMasterInfo();
            _SaleDetailList = new List<saleDetailInfo>();
            _SaleMemoList = new List<saleMemoInfo>();
            _SalePayWayList = new List<salePayWayInfo>();

            loadDataGrid(Num, 1);
        }

        private void btCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
        /// <summary>
        /// Checks the return quantities, then picks the refund channel and asks for confirmation.
        /// SummiCheckDone moves the money, and only after it succeeds is anything written. Any
        /// early return leaves the database untouched.
        /// </summary>
        private void btOK_Click(object sender, RoutedEventArgs e)
        {
            // At least one line must have a positive return quantity before the per-line checks
            // run.
            saleDetailInfo first = SaleDetailList.FirstOrDefault(c => c.Icount > 0);
            if (first == null)
            {
                CMessageBox.Show("请输入退货数量！");
                return;
            }

            // Each line with a return quantity must stay within 1..Rcount. A weighed line must
            // return its whole refundable count; for example 0.5 of a remaining 1.2 is refused.
            foreach (saleDetailInfo item in SaleDetailList)
            {
                if (item.Icount == 0) continue;

                if (item.Icount < 0)
                {
                    CMessageBox.Show("退货数量不能小于0");
                    return;
                }
                else if (item.Icount > item.Rcount)
                {
                    CMessageBox.Show("退货数量大于可退数量");
                    return;
                }
                else
                {
                    if (item.Icount > 0)
                    {
                        //是否称重商品
                        saleMemoInfo weigh = item.SaleMemoList.FirstOrDefault(c => c.IType != 1 && c.Price > 0);
                        // A line counts as weighed when it has a memo whose IType is not 1 and
                        // whose Price is positive.
                        if (weigh != null)
                        {
                            if (item.Icount != item.Rcount)
                            {
                                CMessageBox.Show(item.ProductName + "是称重商品,仅允许整单退货");
                                return;
                            }
                        }
                    }
                }
            }

            CalculateTotalPrice();
            //退款金额需要减去抹零金额,因为从原始单中拿出来的金额已经减去过抹零了
            RefundAmt = RefundAmt - Convert.ToDecimal(SaleMaster.DecAmt ?? 0);
            // A wallet payment line is used only if its amount covers the whole refund. For
            // example, a sale paid 30 by wallet and 20 in cash, with a refund of 40, finds no line
            // and falls back to the member card check, then to cash.
            var _usedStylemember = originalPayWay.FirstOrDefault(c => ((c.PayID == paywayModel_Alipay.ID) || (c.PayID == paywayModel_Wechat.ID)) && (c.RRAmt >= this.RefundAmt));

            if (_usedStylemember != null)
            {
                LogHelper.NotesToFile("原单存在微信或支付宝付款记录");
                // Money goes back through the original payment only when the shop has a terminal
                // SN and key and the platform is one of the three that SummiCheckDone handles.
                // Otherwise the channel stays as it was, which is cash from the constructor.
                if (!string.IsNullOrWhiteSpace(BaseService.GetWoSaiTerminalSN(Global.SID)) && !string.IsNullOrWhiteSpace(BaseService.GetWoSaiTerminalKey(Global.SID)))
                {
                    if (BaseService.PaymentPlatform == EnumPaymentPlatform.LeShua
                        || BaseService.PaymentPlatform == EnumPaymentPlatform.ShouQianBa
                        || BaseService.PaymentPlatform == EnumPaymentPlatform.NorvaNo)
                    {
                        // _UsedPayType supplies the trade numbers and amount that SummiCheckDone
                        // sends to the platform.
                        paywayModel = payWayList.FirstOrDefault(c => c.ID == _usedStylemember.PayID);
                        _UsedPayType = _usedStylemember;
                    }
                    else
                    {
                        LogHelper.NotesToFile("当前支付平台不支持原路退款");
                    }
                }
                else
                {
                    LogHelper.NotesToFile("未配置支付终端,无法原路退款");
                }
            }
            else
            {
                // The member card is tried only when no wallet line qualified. It needs a card
                // payment that covers the refund and has a member attached.
                var member = originalPayWay.FirstOrDefault(c => ((c.PayID == paywayModel_MemberCard.ID) && (c.RRAmt >= this.RefundAmt) && c.MemberID > 0));
                if (member != null)
                {
                    paywayModel = paywayModel_MemberCard;
                    _UsedPayType = member;
                }
            }

            // Reached only when a payway lookup returned null; the refund then goes to cash.
            if (paywayModel == null)
            {
                LogHelper.NotesToFile("原支付方式为空,默认为现金退款");
                paywayModel = payWayList.FirstOrDefault(c => c.Code == Constants.PAY_CASH);
            }
            if (paywayModel.Code == Constants.PAY_ALIPAY || paywayModel.Code == Constants.PAY_WECHAT)
            {
                // When OrderReturnAmt is "1", a warning names the first original payment that has
                // a wallet trade number, and the refund stops if that warning is declined.
                if (Global.SysParainfo.OrderReturnAmt == "1")
                {
                    var popup = new AlipayReturnWarning((originalPayWay.Where(x => !string.IsNullOrWhiteSpace(x.wx_trade))).First().PayName);
                    if (popup.ShowDialog() == false)
                    {
                        return;
                    }
                }
            }
            else if (paywayModel.Code == Constants.PAY_MEMBER_CARD)
            {
                var result = CMessageBox.Show("单据【" + this.SaleMaster.BillNo + "】确定退款到会员卡吗?\n会员卡将增加￥" + this.RefundAmt.ToString() + "的金额.", "提示", CMessageBoxButton.YesNO);
                if (result != CMessageBoxResult.Yes)
                {
                    return;
                }
            }
            else
            {
                var result = CMessageBox.Show("单据【" + this.SaleMaster.BillNo + "】确定退款吗?\n退款金额￥" + this.RefundAmt.ToString() + ".", "提示", CMessageBoxButton.YesNO);
                if (result != CMessageBoxResult.Yes)
                {
                    return;
                }
            }

            // Money moves here, before any database write. A negative result means the platform or
            // member refund failed, so the quantities and records stay unchanged.
            if (SummiCheckDone() < 0)
            {
                return;
            }

            // Adds the returned quantity to each original line's SubQty and saves it, so later
            // refunds see less left to return.
            foreach (var item in SaleDetailList)
            {
                if (item.Icount == 0)
                {
                    continue;
                }
                item.SubQty += item.Icount;
                DbService.UpdateSaleDetailSubQty(item);
            }

            // The result of the save only changes the final message; the original sale is still
            // marked, printed and the main window refreshed.
            bool saved = UpdatePaymentDB(this.SaleMaster);

            //更新原始单据状态
            DbService.UpdateSettleRefund(SaleMaster.ID);
            // Prints from _SaleData and the lists that UpdatePaymentDB filled, so it must run
            // after that call.
            PrintReceipts();

            // Refreshes the main window's next bill number and data, since BuildSaleMasterJson
            // took the current one for the refund sale.
            Global.main.UpdateOrderNo();
            Global.main.InitData();
            // The payments are already reversed, so a failed save is reported, not retried.
            CMessageBox.Show(saved ? Constants.OperSuccess : "退款已完成，但退货记录保存失败！");
            DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// 计算退款金额
        /// </summary>
        public void CalculateTotalPrice()
        {
            // Totals the refund from every line with a positive return quantity. The partial price
            // comes from billItemInfo, capped at the line's paid amount, and the full paid amount
            // is used when the whole original quantity is returned. For example, Qty 3 with RRAmt
            // 27: returning 1 priced at 10 gives 10, returning 2 priced at 28 gives 27, and
            // returning 3 gives 27.
            decimal amt = 0;
            foreach (saleDetailInfo item in SaleDetailList)
            {
                if (item.Icount <= 0)
                {
                    continue;
                }
                var _model = new billItemInfo(item);
                _model.GoodsNum = item.Icount;
                _model.Caluate();
                var _tmp = _model.GoodsAmount;

                // Returning the whole quantity takes RRAmt, so discounts and rounding on the line
                // come back in full.
                if (_tmp > item.RRAmt
                    || item.Icount == item.Qty)
                {
                    amt += item.RRAmt;
                }
                else
                {
                    amt += _tmp;
                }
            }
            RefundAmt = amt;
        }

        public bool UpdatePaymentDB(saleMasterInfo master)
        {
            try
            {
                // Order matters: the details are built first because the master totals are summed
                // from them. Detail MasterID and memo IDs can only be filled after the inserts.
                // The result is false when any of the refund records failed to insert.
                BuildSaleDetailJson();

                BuildSaleMasterJson(master);
                bool saved = DbService.InsertSaleMasterInfo(_SaleData);

                BuildSaleDetailJson2();
                saved &= DbService.InsertSaleDetailInfo(_SaleDetailList);

                BuildSaleDetailMemoJson();
                saved &= DbService.InsertSaleDetailMemoInfo(_SaleMemoList);

                BuildSalePayWayJson();
                saved &= DbService.InsertSalePaWayInfo(_SalePayWayList);

                // Runs after all inserts so the saved master can be updated from the stored data,
                // then InfoD adjusts the stock alerts from the refund lines.
                DbService.UpdateMasterInfoAfterSave(_SaleData, false);
                InfoD(_SaleDetailList);
                // Uploads are started only when online, and any error they raise is ignored so it
                // can't undo the local save.
                if (Global.main.IsOnLine)
                {
                    try
                    {
                        Global.main.RunUpLoadBWorker();

                        if (Global.tableMain != null)
                        {
                            Global.tableMain.RunUpLoadGQDatasBWorker();
                        }

                    }
                    catch
                    { }
                }
                return saved;
            }
            catch (Exception en)
            {
                LogHelper.NotesToFile("更新数据: " + en.Message);
                return false;
            }
        }

        /// <summary>
        /// Fills the refund master from the login, device and original sale, with totals summed
        /// from the negative refund lines. An exception leaves the remaining fields unset and is
        /// swallowed.
        /// </summary>
        public void BuildSaleMasterJson(saleMasterInfo master)
        {
            try
            {
                _SaleData.SID = Global.SID;
                _SaleData.SPID = Global.SPID;
                _SaleData.BillNo = Global.main.BillNo;
                _SaleData.PayID = Global.main.loginUserID;
                _SaleData.OperID = Global.main.loginUserID;
                _SaleData.WDate = DateTime.Now;
                _SaleData.UPFlag = 0;
                _SaleData.HandOverFlag = 0;
                _SaleData.MachNo = Global.main.devicecode;
                _SaleData.DscID = 0;
                _SaleData.DscOperID = 0;
                _SaleData.Discount = 0;
                _SaleData.Status = 1;
                _SaleData.SaleType = 2;
                _SaleData.CreateTime = DateTime.Now;
                _SaleData.MemberID = master.MemberID;
                // The line amounts are negative and the original rounding amount is added back.
                // For example, lines totalling -50 with DecAmt 0.3 give -49.7, which is the
                // negative of RefundAmt after btOK_Click lowered it.
                _SaleData.RRAmt = _SaleDetailList.Sum(c => c.RRAmt) + Convert.ToDecimal(SaleMaster.DecAmt ?? 0);
                _SaleData.Amt = _SaleDetailList.Sum(c => c.Amt);
                _SaleData.AddAmt = _SaleDetailList.Sum(c => c.AddAmt);
                _SaleData.DscAmt = _SaleDetailList.Sum(c => c.DscAmt);
                _SaleData.PresentAmt = _SaleDetailList.Sum(c => c.PresentAmt);
                _SaleData.OtherAmt = _SaleDetailList.Sum(c => c.OtherAmt);
                _SaleData.PayTime = BaseService.GetNow();
                _SaleData.TableID = master.TableID;
                _SaleData.TableNo = master.TableNo;
                // The rounding amount is stored negated, as -0.3 for 0.3. A null becomes 0.
                _SaleData.DecAmt = master.DecAmt == null ? -0 : -master.DecAmt;
                _SaleData.prnreceiptflag = -1;
                _SaleData.serveid = master.serveid;
            }
            catch { }
        }

        /// <summary>
        /// Rebuilds the refund lines from the return quantities, each priced like
        /// CalculateTotalPrice but only capped at RRAmt. Quantities and amounts are negated, SubQty
        /// is reset, and the server IDs of the original line are kept. A failure part way keeps the
        /// lines built so far.
        /// </summary>
        public void BuildSaleDetailJson()
        {
            // Multiplier for the line rounding amount, so it flips sign like the other amounts.
            int RefundFlag = -1;
            try
            {
                _SaleDetailList.Clear();
                foreach (saleDetailInfo item in SaleDetailList)
                {
                    if (item.Icount <= 0)
                    {
                        continue;
                    }
                    var _model = new billItemInfo(item);
                    _model.GoodsNum = item.Icount;
                    _model.Caluate();
                    // The cap keeps a line refund from going above what that line was paid.
                    if (_model.GoodsAmount > item.RRAmt)
                    {
                        _model.GoodsAmount = item.RRAmt;
                    }
                    var _temp = new saleDetailInfo(_model);
                    _temp.Qty *= -1;
                    _temp.SubQty = 0;
                    _temp.Amt *= -1;
                    _temp.RRAmt *= -1;
                    _temp.AddAmt *= -1;
                    _temp.DscAmt *= -1;
                    _temp.PresentAmt *= -1;
                    _temp.OtherAmt *= -1;
                    _temp.DecAmt *= RefundFlag;
                    _temp.iSerMasterID = item.iSerMasterID;
                    _temp.iSerDetailID = item.iSerDetailID;
                    // The return reason is copied only when Global.SaleQuery is set; otherwise the
                    // line keeps the reason from the constructor.
                    if (Global.SaleQuery != null)
                    {
                        _temp.retirereason = Global.SaleQuery.RetireReason;
                    }
                    _SaleDetailList.Add(_temp);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Runs after the master insert and before the detail insert, giving each refund line the
        /// ID that _SaleData holds at that point.
        /// </summary>
        public void BuildSaleDetailJson2()
        {
            foreach (var item in _SaleDetailList)
            {
                item.MasterID = _SaleData.ID;
            }
        }

        /// <summary>
        /// Runs after the detail insert. The memo objects taken from each refund line are changed
        /// in place and then listed for their own insert.
        /// </summary>
        public void BuildSaleDetailMemoJson()
        {
            _SaleMemoList.Clear();

            foreach (var item in _SaleDetailList)
            {
                foreach (var temp in item.SaleMemoList)
                {
                    temp.MasterID = item.MasterID;
                    temp.DetailID = item.ID;
                    _SaleMemoList.Add(temp);
                }
            }
        }

        /// <summary>
        /// Builds a single payment row for the whole refund, in the channel chosen in btOK_Click,
        /// with negative amounts. For a refund of 49.7 the row holds -49.7 in RRAmt and PayAmt.
        /// </summary>
        public void BuildSalePayWayJson()
        {
            _SalePayWayList.Clear();
            salePayWayInfo _model = new salePayWayInfo();
            _model.MasterID = _SaleData.ID;
            _model.RRAmt = RefundAmt * -1;
            _model.PayAmt = RefundAmt * -1;
            _model.PayID = paywayModel.ID;
            _model.PayName = paywayModel.Name;
            _model.OpenFlag = paywayModel.OpenFlag;
            _model.Face = (decimal)paywayModel.Face;
            _model.PointFlag = paywayModel.PointFlag;
            _model.wx_refund = wx_refund;
            // Member, balance and voucher fields are filled only when the channel came from an
            // original payment line, that is for a wallet or member card refund.
            if (_UsedPayType != null)
            {
                _model.MemberID = _UsedPayType.MemberID;
                _model.MemberNowMoney = member_current_money;
                _model.Voucher = _UsedPayType.Voucher;
            }
            
            if(paywayModel.Code == Constants.PAY_ALIPAY || paywayModel.Code == Constants.PAY_WECHAT)
            {         
                //分支更新的原因：如果退款金额小于原单的金额，那么会付方式就为现金，比如一个订单使用的微信付款100元
                //有用户退款10元，在原来的逻辑里面，就会看到单据的付款方式为现金。(如果会商家没有设置使用原付款方式的话)
                if (Global.SysParainfo.OrderReturnAmt == "0") 
                {
                    // With OrderReturnAmt "0", SummiCheckDone does not call the platform, so the
                    // row is recorded under the cash payway. A built-in cash payway is used when
                    // none is stored.
                    paywayInfo _payModel = DbService.GetPayWay(Constants.PAY_CASH);
                    if(_payModel == null)
                    {
                        _payModel = new paywayInfo() { Code = "KUAI_HUI_FU", Name = "现金" };
                    }
                    _model.PayCode = _payModel.Code;
                    _model.PayID = _payModel.ID;
                    _model.PayName = _payModel.Name;
                }
            }        

            _SalePayWayList.Add(_model);
        }

        private void NewBox_KeyUp_1(object sender, System.Windows.Input.KeyEventArgs e)
        {
            CalculateTotalPrice();
        }

        /// <summary>
        /// Shows one page of SaleDetailList and updates the page labels that the buttons parse
        /// back.
        /// </summary>
        private void loadDataGrid(int pageSize, int pageIndex)
        {
            int count = SaleDetailList.Count;
            int page_count = 0;
            // Page count rounds up: 23 lines at 10 per page make 3 pages, and 20 lines make 2. No
            // lines gives 0 pages while the current page still reads 1.
            if (count % pageSize == 0)
            {
                page_count = count / pageSize;
            }
            else
            {
                page_count = (count / pageSize) + 1;
            }
            DataGridDetail.ItemsSource = SaleDetailList.Take(pageSize * pageIndex).Skip(pageSize * (pageIndex - 1));
            totalPage = page_count.ToString();
            currentPage = pageIndex.ToString();
        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            // The page labels are the paging state, so they must hold numbers set by loadDataGrid.
            int page = int.Parse(currentPage);
            if (page > 1)
            {
                loadDataGrid(Num, page - 1);
            }
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            int page = int.Parse(currentPage);
            // Forward paging stops at the last page. With 0 pages it never moves.
            if (page < int.Parse(totalPage))
            {
                loadDataGrid(Num, page + 1);
            }
        }

        #region 打印退款单
        /// <summary>
        /// Prints the refund receipt and saves a print log. Sales without a table always print, and
        /// table sales print only when BillReturnPrintReceipt is "0".
        /// </summary>
        private void PrintReceipts()
        {
            bool _needprint = false;
            if (_SaleData.TableID == null || _SaleData.TableID == 0)
            {
                _needprint = true;
            }
            //加开台模式开台收银的退款也可以开启退款小票打印。
            if (_SaleData.TableID != null && _SaleData.TableID > 0 && Global.SysParainfo.BillReturnPrintReceipt == "0")
            {
                _needprint = true;
            }

            if (!_needprint)
            {
                return;
            }

            // Prints from the same master, lines and payment row that were inserted.
            LptControl.PrintPaymentInfoPushDrawer(_SaleData, _SaleDetailList, _SalePayWayList, false, false, true, false);

            //退款打印记录
            saleMasterInfo _printLog = _SaleData.DeepClone();
            // The log is a copy, so the ProdChgFlag change stays off _SaleData.
            _printLog.ProdChgFlag = 2;
            SocketPrintService.SavePrintLog(_printLog, _SaleDetailList);

        }
        #endregion

        /// <summary>
        /// Lowers the selected line's return quantity by one, never below zero, and recomputes the
        /// refund.
        /// </summary>
        private void btnDec_Click(object sender, RoutedEventArgs e)
        {
            saleDetailInfo model = null;
            if (DataGridDetail.SelectedItem != null)
            {
                model = (saleDetailInfo)DataGridDetail.SelectedItem;
            }

            if (model == null)
            {
                return;
            }

            if (model.Icount > 0)
            {
                model.Icount--;
            }
            CalculateTotalPrice();
        }

        /// <summary>
        /// Raises the selected line's return quantity by one, up to its refundable count, and
        /// recomputes the refund.
        /// </summary>
        private void btnInc_Click(object sender, RoutedEventArgs e)
        {
            saleDetailInfo model = null;
            if (DataGridDetail.SelectedItem != null)
            {
                model = (saleDetailInfo)DataGridDetail.SelectedItem;
            }

            if (model == null)
            {
                return;
            }

            if (model.Icount < model.Rcount)
            {
                model.Icount++;
            }
            CalculateTotalPrice();
        }

        /// <summary>
        /// Moves the refund money for the chosen channel: a wallet payment goes through the current
        /// payment platform, and the member card is credited through the member service. It returns
        /// -1 after showing a message on failure and 1 otherwise. Cash, a skipped wallet refund or
        /// a platform without a case here return 1 with no outside call.
        /// </summary>
        private int SummiCheckDone()
        {
            int check_done = 100;
            // Amount in cents as text; 49.7 becomes "4970".
            var req_amt = Convert.ToInt32(RefundAmt * 100).ToString();
            string code = paywayModel.Code;
            //这两种是指会员支付原通道作为退款
            if (code == Constants.PAY_ALIPAY || code == Constants.PAY_WECHAT)
            {
                // Original payments are not refunded when OrderReturnAmt is "0"; the refund row is
                // then recorded as cash.
                if (Global.SysParainfo.OrderReturnAmt == "0")
                {
                    return 1;
                }

                // Each platform case stores the platform's refund reference in wx_refund for
                // BuildSalePayWayJson.
                switch (BaseService.PaymentPlatform)
                {
                    case EnumPaymentPlatform.ShouQianBa:
                        var _time = System.DateTime.Now.ToString("yyyyMMddHHmmss");
                        // Called with the original trade number, a time stamp down to seconds, and
                        // the amount in cents.
                        var _result = PaymentService.ShowQianBav2_refund(_UsedPayType.wx_trade, _time, req_amt);
                        if (_result.Success)
                        {
                            wx_refund = _result.OrderNo;
                        }
                        else
                        {
                            CMessageBox.Show("退款未成功: " + _result.Message);
                            return -1;
                        }
                        break;
                    case EnumPaymentPlatform.LeShua:
                        var _resultL = LeshuaService.Refund(_UsedPayType.wx_client_sn, _UsedPayType.wx_trade, req_amt);
                        if (_resultL.Success)
                        {
                            wx_refund = _resultL.refund_id;
                        }
                        else
                        {
                            // A failed call is final only when a response or result code is
                            // present and differs from the expected value; otherwise the refund is
                            // looked up before it is called failed.
                            if (!string.IsNullOrWhiteSpace(_resultL.RespCode) && !_resultL.RespCode.Equals("ZFR00000"))
                            {
                                CMessageBox.Show("退款未成功: " + _resultL.Message);
                                return -1;
                            }

                            if (!string.IsNullOrWhiteSpace(_resultL.ResultCode) && !_resultL.ResultCode.Equals("0000"))
                            {
                                CMessageBox.Show("退款未成功: " + _resultL.Message);
                                return -1;
                            }
                            // The lookup result replaces the failed call result, and the refund
                            // reference comes from it.
                            _resultL = LeshuaService.RefundQuery(_UsedPayType.wx_client_sn, _UsedPayType.wx_trade, _resultL);
                            if (_resultL.Success)
                            {
                                //status为10或11代表有退款信息，status为20表示没有退款
                                if (_resultL.status == 11 || _resultL.status == 10 || _resultL.status == 0)
                                {
                                    wx_refund = _resultL.refund_id;
                                }
                                else
                                {
                                    CMessageBox.Show("未获取到退款信息: " + _resultL.Message);
                                    return -1;
                                }
                            }
                            else
                            {
                                CMessageBox.Show("退款未成功: " + _resultL.Message);
                                return -1;
                            }
                        }
                        break;
                    case EnumPaymentPlatform.NorvaNo:
                        // Also sends the original payment amount in cents, so a payment of 100
                        // sends "10000".
                        var _resultB = NorvaNoService.Refund(_UsedPayType.wx_client_sn, _UsedPayType.wx_trade, req_amt, Convert.ToInt32(_UsedPayType.RRAmt * check_done).ToString());
                        if (_resultB.Success)
                        {
                            wx_refund = _resultB.refund_id;
                        }
                        else
                        {
                            if (!string.IsNullOrWhiteSpace(_resultB.RespCode) && !_resultB.RespCode.Equals("ZFR00000"))
                            {
                                CMessageBox.Show("退款未成功: " + _resultB.Message);
                                return -1;
                            }

                            if (!string.IsNullOrWhiteSpace(_resultB.ResultCode) && !_resultB.ResultCode.Equals("0000"))
                            {
                                CMessageBox.Show("退款未成功: " + _resultB.Message);
                                return -1;
                            }
                            _resultB = NorvaNoService.RefundQuery(_UsedPayType.wx_client_sn, _UsedPayType.wx_trade, _resultB);
                            if (_resultB.Success)
                            {
                                //status为10或11代表有退款信息，status为20表示没有退款
                                if (_resultB.status == 11 || _resultB.status == 10 || _resultB.status == 0)
                                {
                                    // After a lookup, this platform's reference is taken from
                                    // leshua_order_id, not refund_id.
                                    wx_refund = _resultB.leshua_order_id;
                                }
                                else
                                {
                                    CMessageBox.Show("未获取到退款信息: " + _resultB.Message);
                                    return -1;
                                }
                            }
                            else
                            {
                                CMessageBox.Show("退款未成功: " + _resultB.Message);
                                return -1;
                            }
                        }
                        break;
                }
            }
            else if (code == Constants.PAY_MEMBER_CARD)
            {
                // The member comes from the original card payment line. The payment's PayID is set
                // on the member before the balance is credited.
                memberInfo _memberInfo = DbService.GetMemberInfo(Global.SPID, _UsedPayType.MemberID);
                if (_memberInfo == null)
                {
                    CMessageBox.Show("找不到会员信息");
                    return -1;
                }

                _memberInfo.PayID = _UsedPayType.PayID;

                // A negative result from the member service cancels the refund; the service is not
                // called again.
                if (MemberOnlineService.ReturnMemberBalance(_memberInfo, RefundAmt, 0) < 0)
                {
                    return -1;
                }
                // NowMoney is read from the same member object after the credit call and later
                // stored on the refund payment row.
                member_current_money = _memberInfo.NowMoney;
            }

            return 1;
        }

        /// <summary>
        /// Adds returned goods back to the stock alert figures. It does nothing when there are no
        /// lines or no alert data, in any other table mode, or when ReturnGQByRefundFlag is not
        /// "0".
        /// </summary>
        private void  InfoD(List<saleDetailInfo> details)
        {
            if (details == null || details.Count()<=0)
            {
                return;
            }
            //退单增加库存
            if (Global.main.GetProductWarnData == null)
            {
                return;
            }

            // Stock alerts are adjusted only in show-table mode 1 and when ReturnGQByRefundFlag
            // is "0".
            if (BaseService.GetShowTableMode(Global.SID) != ((int)ShowTableMode.Sqlite).ToString())
            {
                return;
            }
            //是否需要自动设置预警
            if (Global.SysParainfo.ReturnGQByRefundFlag != "0")
            {
                return;
            }

            var _upList = new List<ProductWarnInfo>();
            foreach (var item in details)
            {
                var model = Global.main.GetProductWarnData.FirstOrDefault(c => c.productid == item.ProductID && c.specid == item.SpecID);
                if (model != null)
                {
                    // Refund quantities are negative, so the absolute value is taken off saleqty:
                    // 12 sold with 3 returned leaves 9.
                    model.saleqty = model.saleqty - Math.Abs(item.Qty);
                    _upList.Add(model);
                }
            }
            if (_upList.Count() >0)
            {
                foreach (var m in _upList)
                {
                    // Each changed alert entry is saved on its own.
                    TableService.TUpdateGQDT(m);
                }
            }
        }
    }
}
