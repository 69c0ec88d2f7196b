/*
 * A WPF dialog takes a discount rate, as a percentage of the original amount from 0 to 100, and
 * applies it to the current bill. The rate comes from an on-screen keypad handled by KyePadClick
 * or from preset buttons routed through Discount_Execute, and both paths end in YesButton_Click.
 * YesButton_Click checks the rate, may ask for a reason or a minimum-discount authorisation,
 * rewrites item amounts in GlobalData.main and closes the window. enumDiscount, set by the
 * constructor, selects the target: Payment and EatInPayment discount every eligible bill item, and
 * PosMain discounts only CurrentBillItem. The presets load into DiscountList on Loaded, and
 * parasSet switches them between button mode and edit mode, saving the list when it switches back.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// Discount.xaml 的交互逻辑
    /// </summary>
    public partial class Discount : NewWindow
    {
        private string _title;
        private string _tips;
        private ObservableCollection<Sysparms> _discountList;
        /// <summary>
        /// Selects the branch taken in YesButton_Click and Discount_Execute; for any value those
        /// switches do not list, no items change but YesButton_Click still closes the window with
        /// DialogResult true.
        /// </summary>
        public EnumDiscount enumDiscount;
        /// <summary>
        /// Holds the rate that YesButton_Click last parsed from the input, and keeps that value
        /// after the window closes.
        /// </summary>
        public decimal cnum;

        /// <summary>
        /// 标题
        /// </summary>
        public virtual string title {
            get { return _title; }
            set {
                _title = value;
                // Notifies bindings; they resolve against this window because UserControl_Loaded
                // sets DataContext to this.
                NotifyPropertyChanged("title");
            }
        }

        /// <summary>
        /// 提示信息
        /// </summary>
        public virtual string Tips {
            get { return _tips; }
            set {
                _tips = value;
                // Tips shows the welcome text set in CustomInitialize, and YesButton_Click
                // replaces it with a warning when the rate is not positive.
                NotifyPropertyChanged("Tips");
            }
        }

        /// <summary>
        /// 快捷折扣列表
        /// </summary>
        public ObservableCollection<Sysparms> DiscountList {
            get { return _discountList; }
            set {
                // Notification fires only when the collection is replaced; later adds and removes
                // are reported by the ObservableCollection itself.
                _discountList = value;
                NotifyPropertyChanged("DiscountList");
            }
        }

        public decimal? LastDscAmt { get; set; }

        /// <summary>
        /// Holds the mode that parasSet compares against; this initializer runs before either
        /// constructor body, and the parameterless constructor then overwrites it.
        /// </summary>
        private string qtdiscountstatus = ValueTools.XdmpAntJtbDmHal64Da("C3e92C295553bce4460b16");
        /// <summary>
        /// When true, the next digit key replaces the whole input instead of inserting at the
        /// caret; each digit key resets it to false.
        /// </summary>
        private bool IsSelectAll = false;

        public Discount(EnumDiscount enums, string title)
        {
            // Builds the XAML tree first so named controls such as input exist before anything
            // touches them; enumDiscount and title are only stored here, and the title binding
            // resolves once Loaded sets DataContext.
            InitializeComponent();
            this.enumDiscount = enums;
            this.title = title;
          
        }
        public Discount() 
        {
            // enumDiscount keeps its default enum value here, so the branch YesButton_Click takes
            // depends on what that default is.
            qtdiscountstatus = "F2修改";
            IsSelectAll = false;
            title = "折扣修改";
            this.InitializeComponent();
        }


        #region 事件
        /// <summary>
        /// 键盘选择
        /// </summary>
        /// <param name="sender">触发源</param>
        /// <param name="e">事件</param>
        private void KyePadClick(object sender, RoutedEventArgs e) {
            // Clicks bubble up from any child element; only those whose original source is a
            // Button are handled, and each button is identified by comparing its Name with
            // ValueTools.XdmpAntJtbDmHal64Da results.
            Button source = e.OriginalSource as Button;
            if (source != null) {
                string name = source.Name;
                // Caret position is captured before branching because every edit below splices
                // text at this index.
                int SelectIndex = this.input.SelectionStart;
                //逐项删除
                if (name == ValueTools.XdmpAntJtbDmHal64Da("5a034DAb6602C96beA8")) {
                    if (string.IsNullOrEmpty(this.input.Text)) {
                        //数量为空不进行操作
                    } else {
                        SelectIndex = this.input.SelectionStart;
                        if (SelectIndex != 0) {
                            // Removes the character just before the caret, so with text "85" and
                            // the caret at 2 the result is "8" with the caret at 1; with the caret
                            // at 0 nothing is removed.
                            this.input.Text = this.input.Text.Substring(0, SelectIndex - 1) +
                                             this.input.Text.Substring(SelectIndex);
                            SelectIndex--;
                            this.input.Focus();
                            this.input.Select(SelectIndex, 0);
                        }
                    }
                }
                //全部清空
                else if (name == ValueTools.XdmpAntJtbDmHal64Da("4e7623E70ACebf8F3dFA4") ||
                         name == ValueTools.XdmpAntJtbDmHal64Da("B766BF448EF85FC37b969F37BdE2e0Fcda9ccBA")) {
                    // Two different button names both lead to the same full clear.
                    this.input.Clear();
                }
                //小数‘.’逻辑
                else if (name == ValueTools.XdmpAntJtbDmHal64Da("B3Ad38af1cf7DC32bc6EfeEcf5b")) {
                    string l = this.input.Text;
                    string s = source.Content.ToString();
                    SelectIndex = this.input.SelectionStart;
                    // A point is inserted only if the text does not already contain the separator
                    // string and the caret is not at position 0, so a rate can neither start with
                    // the separator nor hold two of them.
                    if (!l.Contains(ValueTools.XdmpAntJtbDmHal64Da("6d85c7F0cBb41690CFAc8")) && SelectIndex != 0) {
                        this.input.Text = this.input.Text.Substring(0, SelectIndex) + s +
                                          this.input.Text.Substring(SelectIndex);
                        SelectIndex++;
                        // The caret moves to the end of the text, not to the spot just after the
                        // inserted character, so the SelectIndex increment has no visible effect.
                        this.input.SelectionStart = this.input.Text.Length;  
                    }
                }
                else {
                    //如果输入的是确定按钮
                    if (name == ValueTools.XdmpAntJtbDmHal64Da("9da3f91F204Cft406e95FbfdSe5f62176Bb")) {
                        // The confirm key passes no strreason, so the rate actually typed is the
                        // one applied.
                        this.YesButton_Click();
                    } else {
                        string text = source.Content.ToString();
                        // Digits are accepted only while the text is shorter than TextMaxLength,
                        // whose default is 10000; the numeric limits come from input's Maximum and
                        // Minimum set in CustomInitialize.
                        if (this.input.Text.Length < this.TextMaxLength) {
                            string iputstring = this.input.Text.Substring(0, SelectIndex) + text + this.input.Text.Substring(SelectIndex);
                            if (IsSelectAll) {
                                //如果是全选内容后，原本按数字会被任然保存
                                this.input.Text = text;
                                this.input.Focus();
                                this.input.SelectionStart = this.input.Text.Length; 
                            } else {
                                this.input.Text = iputstring;
                                this.input.Focus();
                                this.input.SelectionStart = this.input.Text.Length;
                            }
                            IsSelectAll = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// strreason, when it is not blank, replaces the typed rate for Payment and EatInPayment
        /// only; Discount_Execute passes "100" this way. When the input is blank the method returns
        /// at once and the dialog stays open.
        /// </summary>
        private void YesButton_Click(string strreason = null) {
            if (this.input.Text.Trim() == string.Empty) {
                return;
            }
            cnum = decimal.Parse(this.input.Text);

            // A zero or negative rate only shows a warning in Tips and leaves the dialog open,
            // with nothing applied.
            if (cnum <= 0) {
                this.Tips = Constants.NumberLowerZeroWarning;
            }
            else {
                string strdiscountreason = "";
                // A reason is asked for only when discountflag is "Y" and the rate is strictly
                // between 0 and 100. Cancelling the reason window aborts with no changes, and an
                // empty reason list continues with an empty reason.
                if (GlobalData.SysParainfo.discountflag == "Y" && cnum>0 && cnum<100) {
                    ObservableCollection<SOReasonInfo> list = DbService.GetSOReasonList(2);
                    if (list.Count() > 0) {
                        var Window = new SelectSOReason(list, "0");
                        if (Window.ShowDialog() == true) {
                            strdiscountreason = Window.SelectReason;
                        } else {
                            return;
                        }
                    }
                    
                }

                //更改折扣所需权限认证
                int discountId = GlobalData.main.loginUserID;
                // discountId starts as the logged-in user. Below the minimum, CheckMinDiscount has
                // already shown its message and BaseService.UserAuth is consulted with the
                // MinDiscount permission; a null result aborts. Otherwise the authorising user's
                // ID is recorded as DisOperID, so with a minimum of 80 a rate of 70 is recorded
                // against that user.
                if (CheckMinDiscount(cnum) < 0) {   //折扣小于超级权限值
                    userInfo userAuth = BaseService.UserAuth(EnumUserAuth.MinDiscount, cnum);
                    if (userAuth == null) {
                        //验证失败直接退出
                        return;
                    }
                    discountId = (int)userAuth.ID;  //收银员ID
                }

                decimal discountnum = 0;
				
                switch (this.enumDiscount) {
                    case EnumDiscount.Payment:
                    case EnumDiscount.EatInPayment:
                        if (!string.IsNullOrWhiteSpace(strreason)) {
                            // From Discount_Execute this is "100", so the loop below restores full
                            // price even though cnum was parsed from the same text.
                            discountnum = Convert.ToDecimal(strreason);
                        } else {
                            discountnum = cnum;
                        }
                        LogHelper.NotesToFile("按全单折扣修改，折扣值：" + discountnum.ToString());

                        //整单折扣
                        foreach (billItemInfo item in GlobalData.main.MBillItemsList) {
                            // An item is skipped unless DscFlag is 1, and also when it is a
                            // present, has a special price, is flagged PromFlag, or is referenced
                            // by another line's PromProductID and PromSpecID. Items with ID 0
                            // bypass the promotion test.
                            if (item.DscFlag != 1) {
                                continue;
                            }
                            if (item.PresentFlag == 1 ) {
                                continue;
                            }
                            if (item.SpecpriceFlag == 1) {
                                continue;
                            }
                            if (item.ID != 0 && (item.PromFlag == 1 ||
                                    (GlobalData.main.MBillItemsList.ToList().FindAll(c => c.PromProductID == item.ID && c.PromSpecID == item.SpecID).Count() > 0))) {
                                continue;
                            }

                            item.DisOperID = discountId;
                            // Discount stores the truncated integer while the amounts below use
                            // the exact decimal: a rate of 85.5 stores 85 but prices at 85.5%.
                            item.Discount = (int)discountnum;
                            item.RemarkWords = "";
                            // Full rate (100) restores the unit price and detaches the member from
                            // the sale by clearing MemberID, memberInfo and payment's MemberInfo.
                            if (item.Discount == 100) {
                                item.GoodsPrice = item.GoodsPriceOrg;
                                if (GlobalData.main.memberInfo != null) {
                                    GlobalData.main.SaleMaster.MemberID = 0;
                                    GlobalData.main.memberInfo = null;
                                    if (this.enumDiscount == EnumDiscount.Payment) {
                                        GlobalData.payment.MemberInfo = null;
                                    } else {
                                        GlobalData.payment.MemberInfo = null;
                                    }
                                    LogHelper.NotesToFile("销毁会员初始化折扣开始施用优惠");
                                }
                            }

                            // Caluate runs first, and the lines after it set GoodsAmount and
                            // DscAmt directly from the original amounts.
                            item.Caluate();
                            // With "Y" the rate applies to GoodsAmountOrg only and AddAmt is added
                            // back undiscounted: Org 50, AddAmt 5 and rate 80 give 40 + 5 = 45
                            // with DscAmt 10. Otherwise the rate applies to GoodsAmountOrgWithAdd,
                            // so 55 at 80 gives 44 with DscAmt 11.
                            if (GlobalData.SysParainfo.MemoAddAmtNotDiscount == "Y") {
                                // Negative quantities force both the amount and DscAmt negative:
                                // Org -50 at 80 gives GoodsAmount -40, DscAmt -10 and, with AddAmt
                                // 5, a final -45. Math.Round on decimals rounds midpoints to even,
                                // so 10.125 becomes 10.12.
                                if (item.GoodsNum < 0) {
                                    item.GoodsAmount = Math.Abs(Math.Round(item.GoodsAmountOrg * discountnum / 100, 2)) * (-1);
                                    item.DscAmt = (Math.Abs(Math.Abs(item.GoodsAmountOrg) - Math.Abs(item.GoodsAmount))) * (-1);
                                    item.GoodsAmount = item.GoodsAmount + Math.Abs(item.AddAmt) * (-1);
                                }
                                else {
                                    item.GoodsAmount = Math.Round(item.GoodsAmountOrg * discountnum / 100, 2);
                                    item.DscAmt = item.GoodsAmountOrg - item.GoodsAmount;
                                    item.GoodsAmount = item.GoodsAmount + item.AddAmt;
                                }

                            }
                            else {
                                if (item.GoodsNum < 0) {
                                    item.GoodsAmount = Math.Abs(Math.Round(item.GoodsAmountOrgWithAdd * discountnum / 100, 2)) * (-1);
                                    item.DscAmt = (Math.Abs(Math.Abs(item.GoodsAmountOrgWithAdd) - Math.Abs(item.GoodsAmount))) * (-1);
                                }
                                else {
                                    item.GoodsAmount = Math.Round(item.GoodsAmountOrgWithAdd * discountnum / 100, 2);
                                    item.DscAmt = item.GoodsAmountOrgWithAdd - item.GoodsAmount;
                                }
                            }
                            // OtherAmt is cleared and the chosen reason is stored only on items
                            // that passed the skip checks.
                            item.OtherAmt = 0;
                            item.discountreason = strdiscountreason;

                        }
                        // Totals are recomputed once, after every item is updated; member prices
                        // and the payment amounts are refreshed next.
                        GlobalData.main.CalculateTotalAmount();
                        GlobalData.main.DBUpdateMemberPrice();
                        if (this.enumDiscount == EnumDiscount.Payment) {
                            GlobalData.payment.InitAmount();
                        } else {
                            GlobalData.payment.InitAmount();
                        }
                        break;
                    case EnumDiscount.PosMain:
                        // The PosMain path has no skip checks, no member reset and no Caluate
                        // call; it uses the same amount formulas on CurrentBillItem alone.
                        discountnum = cnum;
                        
                        //单品折扣
                        GlobalData.main.CurrentBillItem.DisOperID = discountId;
                        // The same truncation applies here, so Discount holds the integer part of
                        // the rate.
                        GlobalData.main.CurrentBillItem.Discount = (int)discountnum;
                        GlobalData.main.CurrentBillItem.RemarkWords = "";
                        if (GlobalData.SysParainfo.MemoAddAmtNotDiscount == "Y") {
                            if (GlobalData.main.CurrentBillItem.GoodsNum < 0) {
                                GlobalData.main.CurrentBillItem.GoodsAmount = Math.Abs(Math.Round(GlobalData.main.CurrentBillItem.GoodsAmountOrg * discountnum / 100, 2)) * (-1);
                                GlobalData.main.CurrentBillItem.DscAmt = (Math.Abs(Math.Abs(GlobalData.main.CurrentBillItem.GoodsAmountOrg) - Math.Abs(GlobalData.main.CurrentBillItem.GoodsAmount))) * (-1);
                                GlobalData.main.CurrentBillItem.GoodsAmount = GlobalData.main.CurrentBillItem.GoodsAmount + Math.Abs(GlobalData.main.CurrentBillItem.AddAmt) * (-1);
                            }
                            else {
                                GlobalData.main.CurrentBillItem.GoodsAmount = Math.Round(GlobalData.main.CurrentBillItem.GoodsAmountOrg * discountnum / 100, 2);
                                GlobalData.main.CurrentBillItem.DscAmt = GlobalData.main.CurrentBillItem.GoodsAmountOrg - GlobalData.main.CurrentBillItem.GoodsAmount;
                                GlobalData.main.CurrentBillItem.GoodsAmount = GlobalData.main.CurrentBillItem.GoodsAmount + GlobalData.main.CurrentBillItem.AddAmt;
                            }
                        }
                        else {
                            if (GlobalData.main.CurrentBillItem.GoodsNum < 0) {
                                GlobalData.main.CurrentBillItem.GoodsAmount = Math.Abs(Math.Round(GlobalData.main.CurrentBillItem.GoodsAmountOrgWithAdd * discountnum / 100, 2)) * (-1);
                                GlobalData.main.CurrentBillItem.DscAmt = (Math.Abs(Math.Abs(GlobalData.main.CurrentBillItem.GoodsAmountOrgWithAdd) - Math.Abs(GlobalData.main.CurrentBillItem.GoodsAmount))) * (-1);
                            }
                            else {
                                GlobalData.main.CurrentBillItem.GoodsAmount = Math.Round(GlobalData.main.CurrentBillItem.GoodsAmountOrgWithAdd * discountnum / 100, 2);
                                GlobalData.main.CurrentBillItem.DscAmt = GlobalData.main.CurrentBillItem.GoodsAmountOrgWithAdd - GlobalData.main.CurrentBillItem.GoodsAmount;

                            }
                        }
                        GlobalData.main.CurrentBillItem.OtherAmt = 0;
                        GlobalData.main.CurrentBillItem.discountreason = strdiscountreason;
                        // Totals are recomputed before the log line is written, and the log
                        // records the original amount including additions next to the new amount.
                        GlobalData.main.CalculateTotalAmount();
                        LogHelper.NotesToFile("按商品折扣修改，商品[" + GlobalData.main.CurrentBillItem.GoodsName+ "]折扣值：" + discountnum.ToString() + ",单品原价：" + 
                            GlobalData.main.CurrentBillItem.GoodsAmountOrgWithAdd.ToString()+ ",单品修改后价格：" + GlobalData.main.CurrentBillItem.GoodsAmount.ToString());
                        break;
                }

                // Reached only when the rate is positive and neither the reason window nor the
                // authorisation aborted.
                this.DialogResult = true;
                this.Close();
            }
        }

        /// <summary>
        /// 输入的个数限制
        /// </summary>
        public int TextMaxLength {
            // The value is read live for the keypad length check, but it is copied into
            // input.MaxLength only once, on Loaded.
            get { return (int) this.GetValue(TextMaxLenthProperty); }
            set { this.SetValue(TextMaxLenthProperty, value); }
        }

        // Using a DependencyProperty as the backing store for TextMaxLenth.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TextMaxLenthProperty =
            DependencyProperty.Register(ValueTools.XdmpAntJtbDmHal64Da("fdFccc0d4e63feccdA7114bBB4BaF955B"), typeof(int), typeof(Discount),
                new UIPropertyMetadata(10000));

        #endregion


        #region 方法

        /// <summary>
        /// 初始化
        /// </summary>
        private void CustomInitialize() {
            Tips = Constants.WelcomePaymentSettleDiscount;
            // Limits the numeric input to the 0–100 range and starts it empty.
            this.input.Maximum = new decimal(100);
            this.input.Minimum = 0;
            this.input.Text = string.Empty;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            // Order matters: MaxLength comes from TextMaxLength, DataContext lets the bindings
            // resolve, and the fresh DiscountList is assigned before DbService.GetDiscountList
            // receives it together with GlobalData.SID.
            this.input.MaxLength = this.TextMaxLength;
            this.DataContext = this;
            this.CustomInitialize();
            this.DiscountList = new ObservableCollection<Sysparms>();
            DbService.GetDiscountList(GlobalData.SID, this.DiscountList);
        }
        /// <summary>
        /// Discount command Handler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        protected void Discount_Execute(object sender, ExecutedRoutedEventArgs e) {
            // A parameter that is not an integer, such as "85.5", parses to 0 here, passes the
            // range check and still reaches YesButton_Click as text; an integer outside 0–100
            // shows a warning instead.
            string discountString = e.Parameter.ToString();
            int discount = 0;
            int.TryParse(discountString, out discount);
            if (discount < 0 || discount > 100) {
                CMessageBox.Show(Constants.IllegallyDiscountWarning);
                return;
            }
            // "No discount" (100) is handled here. Payment and eat-in payment go through the normal
            // path with the rate passed as strreason. PosMain resets the item directly, storing
            // Discount 0 and operator 0 rather than 100.
            if (discount == 100)
            {

                // Payment and EatInPayment close inside YesButton_Click; PosMain resets the item
                // without calling it.
                switch (this.enumDiscount)
                {
                    case EnumDiscount.Payment:
                    case EnumDiscount.EatInPayment:
                        this.input.Text = discountString;
                        YesButton_Click(discountString);
                        break;
                    case EnumDiscount.PosMain:
                        GlobalData.main.CurrentBillItem.Discount = 0;
                        GlobalData.main.CurrentBillItem.DisOperID = 0;
                        GlobalData.main.CurrentBillItem.DscAmt = 0;
                        GlobalData.main.CurrentBillItem.GoodsPrice = GlobalData.main.CurrentBillItem.GoodsPriceOrg;
                        GlobalData.main.CurrentBillItem.RemarkWords = GlobalData.main.GetRemarkWords(GlobalData.main.CurrentBillItem);
                        GlobalData.main.CurrentBillItem.discountreason = "";
                        GlobalData.main.CurrentBillItem.Caluate();
                        GlobalData.main.CalculateTotalAmount();
                        break;
                }
                // In the PosMain case DialogResult is not set before the window closes.
                this.Close();
                return;
            }
            this.input.Text = discountString;
            YesButton_Click();
        }

        protected void Discount_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
            // The command is enabled only when the parameter has non-empty text; otherwise
            // CanExecute keeps its default of false.
            if (e.Parameter != null && !string.IsNullOrEmpty(e.Parameter.ToString())) {
                string param = e.Parameter.ToString();
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// 编辑折扣参数
        /// </summary>
        private void parasSet(object sender, RoutedEventArgs e) {
            Button button = e.OriginalSource as Button;
            if (button != null) {
                // Leaving edit mode hides the six inputs, shows the six preset buttons and saves
                // DiscountList under GlobalData.SID with Constants.Discount_SET; entering edit
                // mode does the reverse and saves nothing.
                if (this.qtdiscountstatus == ValueTools.XdmpAntJtbDmHal64Da("13f85cC0E94F8eaB4676D5571aCEca2")) {
                    //保存并切换到显示模式
                    
                    this.inputDiscount1.Visibility = Visibility.Hidden;
                    this.inputDiscount2.Visibility = Visibility.Hidden;
                    this.inputDiscount3.Visibility = Visibility.Hidden;
                    this.inputDiscount4.Visibility = Visibility.Hidden;
                    this.inputDiscount5.Visibility = Visibility.Hidden;
                    this.inputDiscount6.Visibility = Visibility.Hidden;

                    this.keyDiscount1.Visibility = System.Windows.Visibility.Visible;
                    this.keyDiscount2.Visibility = System.Windows.Visibility.Visible;
                    this.keyDiscount3.Visibility = System.Windows.Visibility.Visible;
                    this.keyDiscount4.Visibility = System.Windows.Visibility.Visible;
                    this.keyDiscount5.Visibility = System.Windows.Visibility.Visible;
                    this.keyDiscount6.Visibility = System.Windows.Visibility.Visible;

                    
                    // The save runs on this thread, so it has finished before the sync thread
                    // below starts.
                    DbService.InsertSysParams(this.DiscountList,  GlobalData.SID.ToString(),Constants.Discount_SET);
                    
                    if (GlobalData.main.IsOnLine)
                    {
                        //更新插件参数
                        try
                        {
                            Thread thrd;
                            // When online, parameter sync runs on a background STA thread so the
                            // dialog does not wait for it. The empty catch covers only creating
                            // and starting the thread, not exceptions raised inside
                            // UpdateParameterInfo.
                            thrd = new Thread(() => ClientSynRequest.UpdateParameterInfo());
                            thrd.SetApartmentState(ApartmentState.STA);
                            thrd.IsBackground = true;
                            thrd.Start();
                        }
                        catch
                        { }
                    }
                    button.Content = ValueTools.XdmpAntJtbDmHal64Da("8e1f70948d6d01B08189cF5e16d1e84f");
                    // The button label and mode are updated last, so the next click takes the
                    // other branch.
                    this.qtdiscountstatus = ValueTools.XdmpAntJtbDmHal64Da("C3e92C295553bce4460b16");
                } else {
                    //切换到编辑模式
                    this.inputDiscount1.Visibility = Visibility.Visible;
                    this.inputDiscount2.Visibility = Visibility.Visible;
                    this.inputDiscount3.Visibility = Visibility.Visible;
                    this.inputDiscount4.Visibility = Visibility.Visible;
                    this.inputDiscount5.Visibility = Visibility.Visible;
                    this.inputDiscount6.Visibility = Visibility.Visible;

                    this.keyDiscount1.Visibility = System.Windows.Visibility.Hidden;
                    this.keyDiscount2.Visibility = System.Windows.Visibility.Hidden;
                    this.keyDiscount3.Visibility = System.Windows.Visibility.Hidden;
                    this.keyDiscount4.Visibility = System.Windows.Visibility.Hidden;
                    this.keyDiscount5.Visibility = System.Windows.Visibility.Hidden;
                    this.keyDiscount6.Visibility = System.Windows.Visibility.Hidden;

                    button.Content = ValueTools.XdmpAntJtbDmHal64Da("749c138ea041eF4Be26553a433C");
                    this.qtdiscountstatus = ValueTools.XdmpAntJtbDmHal64Da("bEdfC3e59BdAEe0EdA6e4819CEbda");
                }
            }
        }

        /// <summary>
        /// 验证折扣允许
        /// </summary>
        /// <param name="discount">折扣值</param>
        /// <returns></returns>
        private int CheckMinDiscount(decimal discount) {
            // Returns -1 after showing the minimum in a message when the rate is below
            // BaseService.GetMinDiscount, and 1 otherwise. A rate equal to the minimum passes, so
            // with a minimum of 70 a rate of 70 is allowed and 69.5 is not.
            decimal mindiscount = BaseService.GetMinDiscount();
            if (discount<mindiscount) {
                CMessageBox.Show(ValueTools.XdmpAntJtbDmHal64Da("20F2aA7dFf796Cb22") + mindiscount.ToString() + ValueTools.XdmpAntJtbDmHal64Da("4CfB00AFE2E4B8D4E6Da829"));
                return -1;
            }
            return 1;
        }

        #endregion
    }
}
