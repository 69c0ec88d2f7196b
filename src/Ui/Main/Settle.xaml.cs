/*
 * Shows a numeric keypad dialog whose job is chosen by an EnumSettle value. The constructors store
 * the mode, the title and optional limits; UserControl_Loaded then sets the data context and calls
 * setTips, which sets the prompt and input bounds for that mode. keyButtonClick edits the text
 * and, on the OK key, validates the number and writes it into shared session objects reached
 * through AppContext.CurrentSession, then closes with DialogResult true. Each failed check returns
 * before DialogResult is set, so the dialog stays open. The Favourable mode runs CheckFavourable,
 * which looks up a voucher by the entered number and tests it against the current bill.
 */
using ZalroDex.Controls;
using ZalroDex.Service;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 结算
    /// </summary>
    public partial class Settle : NewWindow
    {
        /// <summary>
        /// Registered under the name "TextMaxLenth" with a default of 10000; TextMaxLength wraps
        /// it, UserControl_Loaded copies it into input.MaxLength, and keypad digits are refused
        /// once the text reaches it.
        /// </summary>
        public static readonly DependencyProperty TextMaxLenthProperty =
            DependencyProperty.Register("TextMaxLenth", typeof(int), typeof(Settle),
                new UIPropertyMetadata(10000));

        public Entity.billItemInfo CurrentBillItem;

        private string titleValue;

        /// <summary>
        /// Backing field for Tips; the prompt reaches the view through binding because
        /// UserControl_Loaded sets DataContext to this window.
        /// </summary>
        private string tips;
        /// <summary>
        /// Selects both the bounds set by setTips and the branch that applies the number when OK is
        /// pressed.
        /// </summary>
        public EnumSettle enumsettle;

        /// <summary>
        /// Holds the last number parsed on OK; CheckFavourable reads it back as the voucher number.
        /// </summary>
        public decimal enteredNum;
        /// <summary>
        /// Set only by the two constructors that take a max; it becomes input.Maximum for
        /// MemberReturnAmt, TableNo, SuitProductNums, TableRefundProduct and TableProductChangeQty,
        /// and stays 0 otherwise.
        /// </summary>
        public decimal maxNum;

        /// <summary>
        /// Set only by the item constructor; setTips reads its GoodsName for EditNumFlag and
        /// CurProductPrice, so those modes need that constructor or setTips hits a null reference.
        /// </summary>
        private Entity.billItemInfo curProduct;

        /// <summary>
        /// Appended in parentheses to the prompt by setTips when it is not blank.
        /// </summary>
        private string remark;
        /// <summary>
        /// When true, OK rejects an entry that exceeds leftOqty by more than one.
        /// </summary>
        public bool LimitToLeftQty = false;

        /// <summary>
        /// 效期商品：按剩余数量限制（同 LimitToLeftQty）
        /// </summary>
        public bool IsGQ
        {
            // IsGQ has no field of its own; reading or writing it reads or writes LimitToLeftQty.
            get { return LimitToLeftQty; }
            set { LimitToLeftQty = value; }
        }

        /// <summary>
        /// 剩余可结算数量
        /// </summary>
        public decimal leftOqty { get; set; }

        /// <summary>
        /// Raises a change notification so the bound title updates; keyButtonClick and
        /// txPreviewTextInput compare this value with Constants.WelcomeSettleNumber to cap the
        /// entry length.
        /// </summary>
        public virtual string title
        {
            get { return this.titleValue; }
            set
            {
                this.titleValue = value;
                this.NotifyPropertyChanged("title");
            }
        }

        public virtual string Tips
        {
            get { return this.tips; }
            set
            {
                this.tips = value;
                this.NotifyPropertyChanged("Tips");
            }
        }

        /// <summary>
        /// Every constructor calls InitializeComponent first, so the input control exists before
        /// setTips runs on Loaded.
        /// </summary>
        public Settle(EnumSettle enums, string title)
        {
            InitializeComponent();
            this.enumsettle = enums;
            this.title = title;
        }

        public Settle(EnumSettle enums, string title, Entity.billItemInfo item)
        {
            InitializeComponent();
            this.enumsettle = enums;
            this.title = title;
            this.curProduct = item;
        }

        public Settle(EnumSettle enums, string title, decimal max)
        {
            InitializeComponent();
            this.enumsettle = enums;
            this.title = title;
            this.maxNum = max;
        }

        public Settle(EnumSettle enums, string title, decimal max, string remark)
        {
            InitializeComponent();
            this.enumsettle = enums;
            this.title = title;
            this.maxNum = max;
            this.remark = remark;
        }

        /// <summary>
        /// Leaves enumsettle at its default value and all limits at zero.
        /// </summary>
        public Settle()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles every keypad button through the routed click; the key is told apart by the
        /// button's Name, and any name not matched below is treated as a character key whose
        /// Content is inserted.
        /// </summary>
        private void keyButtonClick(object sender, RoutedEventArgs e)
        {
            // Runs before any key is handled, OK included: with that title, text longer than four
            // characters such as "12345" is cleared with a warning on the next press.
            if (this.input.Text.Length > 4 && this.title == Constants.WelcomeSettleNumber)
            {
                Controls.CMessageBox.Show("菜单数量有误！");
                this.input.Text = "";
                return;
            }

            //System.Windows.Controls.Button结算键盘后台处理
            Button key = e.OriginalSource as Button;
            // Only clicks whose original source is a Button are handled; other sources fall
            // through with no effect.
            if (key != null)
            {
                string keyName = key.Name;
                int selectPosition = this.input.SelectionStart;
                if (keyName == "keyBackspace")
                {
                    if (!string.IsNullOrEmpty(this.input.Text))
                    {
                        selectPosition = this.input.SelectionStart;
                        // Deletes the character left of the caret and moves the caret back one,
                        // e.g. "123" with caret 2 becomes "13" with caret 1; at position 0 nothing
                        // changes.
                        if (selectPosition != 0)
                        {
                            //在输入框中删除了一个字符时。光标位置，需要左移
                            this.input.Text = this.input.Text.Substring(0, selectPosition - 1) + this.input.Text.Substring(selectPosition);
                            selectPosition = selectPosition - 1;
                            this.input.Focus();
                            this.input.Select(selectPosition, 0);
                        }
                    }
                }
                else if (keyName == "keyClear")
                {
                    this.input.Clear();
                    this.input.Focus();
                }
                else if (keyName == "keySharp")
                {
                    // Inserts the key's content at the caret, but only when the text has no "."
                    // yet and the caret is not at the start, so an entry can never begin with or
                    // hold two decimal points; the caret then goes to the end.
                    string current = this.input.Text;
                    string keycode = key.Content.ToString();

                    selectPosition = this.input.SelectionStart;

                    //已经有小数点或在第0位时不允许输入小数点
                    if (!current.Contains(".") && selectPosition != 0)
                    {
                        this.input.Text = this.input.Text.Substring(0, selectPosition) + keycode + this.input.Text.Substring(selectPosition);
                        selectPosition = selectPosition + 1;
                        this.input.SelectionStart = this.input.Text.Length;
                    }
                }
                else if (keyName == "keyOk")
                {
                    // An empty or blank entry does nothing and keeps the dialog open.
                    if (this.input.Text.Trim() == string.Empty)
                    {
                        return;
                    }
                    if(LimitToLeftQty)
                    {
                        // With leftOqty 3 an entry of 4 still passes and 4.5 is refused; a refusal
                        // clears the text and keeps the dialog open.
                        if (Convert.ToDecimal(this.input.Text.Trim()) > leftOqty + 1)
                        {
                            CMessageBox.Show("消费数量大于预订剩余数量" + leftOqty + "份");
                            input.Text = string.Empty;
                            return;
                        }
                    }
                    // decimal.Parse throws on text that is not a number, and no exception is
                    // caught here.
                    this.enteredNum = decimal.Parse(this.input.Text);

                    // Price modes accept zero but not negatives; every other mode needs a value
                    // above zero.
                    if (this.enumsettle == EnumSettle.PriceChange || this.enumsettle == EnumSettle.CurProductPrice)
                    {
                        if (this.enteredNum < 0)
                        {
                            this.Tips = Constants.NumberLowerOrEqualZeroWarning;
                            return;
                        }
                    }
                    else
                    {
                        if (this.enteredNum <= 0)
                        {
                            this.Tips = Constants.NumberLowerZeroWarning;
                            return;
                        }
                    }

                    switch (this.enumsettle)
                    {
                        // Reduces the amount still due by the entered sum, within the user's
                        // limit. Example: Amt 100, RRAmt 20, entry 0.5 gives Amt 99.5 and DueinAmt
                        // 79.5, and TotalDecAmount grows by 0.5.
                        case EnumSettle.DecAmount:
                            {
                                //DenAmount数值必须大于0
                                if (this.enteredNum <= 0)
                                {
                                    return;
                                }

                                //判断赋值是否大于需要付款的金额
                                if (this.enteredNum > AppContext.CurrentSession.PaymentWindow.SaleMaster.DueinAmt)
                                {
                                    return;
                                }
                                Diagnostics2.FileLogger.NotesToFile("本次抹零金额：" + this.enteredNum);
                                //如果设置了金额，则不能超过设置值
                                //无权操作 弹出授权页面
                                Entity.userInfo userInfo = DbService.GetUserInfo(AppContext.CurrentSession.SID, int.Parse(BaseService.GetLoginUserId()));
                                // When no user record is found the limit check is skipped.
                                // Otherwise the running total is checked, not just this entry:
                                // with DerateAmt 5, TotalDecAmount 3 and entry 4, the sum 7 is
                                // over the limit, so a manager authorization is asked for and a
                                // null result aborts.
                                if (userInfo != null)
                                {
                                    if (this.enteredNum + AppContext.CurrentSession.PaymentWindow.TotalDecAmount > userInfo.DerateAmt)
                                    {
                                        CMessageBox.Show("无权操作抹零金额!最多抹" + userInfo.DerateAmt + "元!");
                                        Entity.userInfo managerinfo = BaseService.UserAuth(EnumUserAuth.MaxDecAmt, this.enteredNum + AppContext.CurrentSession.PaymentWindow.TotalDecAmount);
                                        if (managerinfo == null)
                                            return;
                                    }


                                }
                                // Order matters: Amt is reduced before DueinAmt is recomputed from
                                // it, and the displayed text is refreshed last.
                                AppContext.CurrentSession.PaymentWindow.TotalDecAmount = AppContext.CurrentSession.PaymentWindow.TotalDecAmount + this.enteredNum;
                                AppContext.CurrentSession.PaymentWindow.SaleMaster.Amt = AppContext.CurrentSession.PaymentWindow.SaleMaster.Amt - this.enteredNum;
                                AppContext.CurrentSession.PaymentWindow.SaleMaster.DueinAmt = AppContext.CurrentSession.PaymentWindow.SaleMaster.Amt - AppContext.CurrentSession.PaymentWindow.SaleMaster.RRAmt;
                                AppContext.CurrentSession.PaymentWindow.TxtNow.Text = AppContext.CurrentSession.PaymentWindow.SaleMaster.DueinAmt.ToString();
                            }
                            break;
                        // No value is applied here; the dialog simply closes with enteredNum set.
                        case EnumSettle.Discount:
                            break;
                        // Sets the quantity on the main window's current item, then updates the
                        // bill row and the suit detail quantities before recomputing totals, so
                        // the total uses the new numbers.
                        case EnumSettle.Number:
                            //현재 선택된 상품의 수량 변경
                            AppContext.CurrentSession.MainWindow.CurrentBillItem.GoodsNum = this.enteredNum;
                            AppContext.CurrentSession.MainWindow.UpdateBillItems(AppContext.CurrentSession.MainWindow.CurrentBillItem);
                            AppContext.CurrentSession.MainWindow.CalcSuitDetailGoodsNums(AppContext.CurrentSession.MainWindow.CurrentBillItem, 0, 0);
                            AppContext.CurrentSession.MainWindow.CalculateTotalAmount();
                            Diagnostics2.FileLogger.NotesToFile("改变数量：" + AppContext.CurrentSession.MainWindow.CurrentBillItem.GoodsName + "数量：" + this.enteredNum);

                            break;
                        case EnumSettle.PriceChange:
                            AppContext.CurrentSession.MainWindow.CurrentBillItem.GoodsPrice = this.enteredNum;
                            AppContext.CurrentSession.MainWindow.UpdateBillItems(AppContext.CurrentSession.MainWindow.CurrentBillItem);
                            break;
                        // Sets both the price and the original price, and only on the item passed
                        // to the constructor.
                        case EnumSettle.CurProductPrice:
                            if (this.curProduct != null)
                            {
                                this.curProduct.GoodsPrice = this.enteredNum;
                                this.curProduct.GoodsPriceOrg = this.enteredNum;
                            }
                            break;
                        case EnumSettle.EditNumFlag:
                            if (this.curProduct != null)
                            {
                                this.curProduct.GoodsNum = this.enteredNum;
                            }
                            break;
                        // Writes the amount to whichever of the member and the member management
                        // window exist; either may be null.
                        case EnumSettle.MemberReturnAmt:
                            if (AppContext.CurrentSession.member != null)
                            {
                                AppContext.CurrentSession.member.ReturnMemberNowMoney = this.enteredNum;
                            }
                            if (AppContext.CurrentSession.MemberMgmtWindow != null)
                            {
                                AppContext.CurrentSession.MemberMgmtWindow.ReturnMemberNowMoney = this.enteredNum;
                            }
                            break;
                        // Stored as the decimal's text form; setTips sets zero decimal places for
                        // this mode.
                        case EnumSettle.TableNo:
                            AppContext.CurrentSession.MainWindow.SaleMaster.TableNo = this.enteredNum.ToString();
                            Diagnostics2.FileLogger.NotesToFile("桌号：" + AppContext.CurrentSession.MainWindow.SaleMaster.TableNo);
                            break;
                        case EnumSettle.SuitProductNums:
                            AppContext.CurrentSession.SuitChooseProduct.SelectSuitProduct.Qty = this.enteredNum;

                            Diagnostics2.FileLogger.NotesToFile("修改套菜内容数量：" + AppContext.CurrentSession.SuitChooseProduct.SelectSuitProduct.Name + "数量：" + this.enteredNum);
                            break;
                        case EnumSettle.TableRefundProduct:
                            AppContext.CurrentSession.MainWindow.TableRefundNums = this.enteredNum;
                            break;
                        case EnumSettle.InputAccount:
                            if (AppContext.CurrentSession.loongJson != null)
                            {
                                AppContext.CurrentSession.loongJson.InputAccount = this.enteredNum.ToString();
                            }
                            break;
                        // Without a payment window no voucher check is run and the dialog still
                        // closes; a negative result from CheckFavourable keeps it open.
                        case EnumSettle.Favourable:
                            if (AppContext.CurrentSession.PaymentWindow != null)
                            {
                                if (CheckFavourable() < 0)
                                {
                                    return;
                                }
                            }
                            break;
                        case EnumSettle.MemoQty:
                            if (AppContext.CurrentSession.memo != null)
                            {
                                AppContext.CurrentSession.memo.CurrentSelectMemo.Qty = this.enteredNum;
                            }
                            break;
                        case EnumSettle.TableProductChangeQty:
                            if (AppContext.CurrentSession.tableProductChange != null)
                            {
                                AppContext.CurrentSession.tableProductChange.CurrentSaleDetail.Icount = this.enteredNum;
                            }
                            break;
                    }

                    // Reached only after every check for the mode has passed.
                    this.DialogResult = true;
                    this.Close();
                    return;
                }
                else
                {
                    //数字键盘按键
                    string keycode = key.Content.ToString();
                    // When the whole text is selected, as after setTips calls SelectAll on a
                    // prefilled price, the key replaces it instead of being inserted.
                    if (this.input.SelectionLength == this.input.Text.Length && this.input.Text.Length != 0)
                    {
                        this.input.Text = keycode;
                        this.input.Focus();
                        this.input.SelectionStart = this.input.Text.Length;
                    }
                    else
                    {
                        // Otherwise the key is inserted at the caret only while the text is
                        // shorter than TextMaxLength, and the caret moves to the end.
                        if (this.input.Text.Length < this.TextMaxLength)
                        {
                            string temp = this.input.Text.Substring(0, selectPosition) + keycode + this.input.Text.Substring(selectPosition);
                          
                            this.input.Text = temp;
                            this.input.Focus();
                            this.input.SelectionStart = this.input.Text.Length;
                        }
                    }
                }               
            }
           
        }

        public int TextMaxLength
        {
            get { return (int)GetValue(TextMaxLenthProperty); }
            set { SetValue(TextMaxLenthProperty, value); }
        }
        /// <summary>
        /// Sets the prompt, the input control's Maximum, Minimum and DecimalPlaces for the current
        /// mode; modes not listed keep the control's existing settings. It then appends the remark,
        /// focuses the input and selects all, so the first key typed replaces any prefilled text.
        /// </summary>
        private void setTips()
        {
            switch (this.enumsettle)
            {
                case EnumSettle.DecAmount:
                    this.Tips = Constants.WelcomeSettleDecAmount;
                    // Uses DueinAmt.Value, which throws if the amount due is null.
                    this.input.Maximum = AppContext.CurrentSession.PaymentWindow.SaleMaster.DueinAmt.Value;
                    this.input.Minimum = 0;
                    this.input.DecimalPlaces = 2;
                    break;
                case EnumSettle.Discount:
                    this.Tips = Constants.WelcomePaymentSettleDiscount;
                    this.input.Maximum = 99;
                    this.input.Minimum = 0;
                    this.input.Text = string.Empty;
                    break;
                case EnumSettle.Number:
                    this.Tips = Constants.WelcomeSettleNumber;
                    this.input.Maximum = 99999;
                    this.input.Minimum = 0;
                    this.input.DecimalPlaces = 3;
                    break;
                case EnumSettle.MemberReturnAmt:
                    this.Tips = Constants.WelcomeMemberReturnAmount;
                    this.input.Maximum = this.maxNum;
                    this.input.Minimum = 0;
                    this.input.DecimalPlaces = 2;
                    break;
                case EnumSettle.TableNo:
                    this.Tips = Constants.WelcomeSelectTableNo;
                    this.input.Maximum = this.maxNum;
                    this.input.Minimum = 0;
                    this.input.DecimalPlaces = 0;
                    break;
                case EnumSettle.PriceChange:
                    this.Tips = Constants.WelcomePriceChange;
                    this.input.Maximum = 999999;
                    this.input.Minimum = 0;
                    this.input.DecimalPlaces = 2;
                    break;
                case EnumSettle.EditNumFlag:
                    // Needs curProduct, which only the item constructor sets.
                    this.Tips = Constants.WelcomeEditNumFlag + "（" + this.curProduct.GoodsName + "）;请输入数量";
                    this.input.Maximum = 99999;
                    this.input.Minimum = 0;
                    this.input.DecimalPlaces = 3;
                    break;
                case EnumSettle.CurProductPrice:
                    this.Tips = Constants.WelcomePriceChange + "（" + this.curProduct.GoodsName + "）;请输入价格";
                    this.input.Maximum = 999999;
                    this.input.Minimum = 0;
                    this.input.DecimalPlaces = 2;
                    // A price is prefilled only when the item already has one above zero.
                    if (this.curProduct.GoodsPrice > 0)
                    {
                        this.input.Text = this.curProduct.GoodsPrice.ToString();
                    }
                    break;
                case EnumSettle.SuitProductNums:
                    this.Tips = Constants.WelcomeSettleNumber;
                    this.input.Maximum = this.maxNum;
                    this.input.Minimum = 0;
                    this.input.DecimalPlaces = 2;
                    break;
                case EnumSettle.TableRefundProduct:
                    this.Tips = Constants.WelcomeTableRefundProduct;
                    this.input.Maximum = this.maxNum;
                    this.input.Minimum = 0;
                    this.input.DecimalPlaces = 2;
                    break;
                case EnumSettle.InputAccount:
                    this.Tips = Constants.WelcomeInputAccount;
                    this.input.Maximum = 9999999999999;
                    this.input.Minimum = 0;
                    this.input.DecimalPlaces = 0;
                    break;
                case EnumSettle.Favourable:
                    this.Tips = "优惠卡号";
                    this.input.Maximum = 99999999999999999L;
                    this.input.Minimum = 0;
                    this.input.DecimalPlaces = 0;
                    break;
                case EnumSettle.MemoQty:
                    this.Tips = "备注数量";
                    this.input.Maximum = 9999;
                    this.input.Minimum = 1;
                    this.input.DecimalPlaces = 0;
                    break;
                case EnumSettle.TableProductChangeQty:
                    this.Tips = "数量";
                    this.input.Maximum = this.maxNum;
                    this.input.Minimum = 1;
                    this.input.DecimalPlaces = 0;
                    break;
            }
            if (!string.IsNullOrWhiteSpace(this.remark))
            {
                this.Tips = this.Tips + "（" + this.remark + "）";
            }

            this.input.Focus();
            this.input.SelectAll();
        }

        /// <summary>
        /// Sets MaxLength and DataContext before setTips, so the prompt it sets is shown through
        /// the bindings.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.input.MaxLength = TextMaxLength;
            this.DataContext = this;
            setTips();
        }

        /// <summary>
        /// Applies the same four-character guard to typed input; marking the event handled stops
        /// the typed character from being added after the text is cleared.
        /// </summary>
        private void txPreviewTextInput(object sender, TextCompositionEventArgs e)
        {

            System.Text.RegularExpressions.Regex reg = new Regex("[^0-9]+");
            if (this.input.Text.Length > 4 && title == Constants.WelcomeSettleNumber)
            {
                Controls.CMessageBox.Show("菜单数量有误！");
                this.input.Text = "";
                e.Handled = true;
                return;

            }
        }

        /// <summary>
        /// 检查优惠卡规则
        /// </summary>
        /// <returns></returns>
        private int CheckFavourable()
        {
            // The voucher number is the entered decimal as text. The method returns -1 on any
            // rejection and 1 on success, and on success it has already set the pay way's face
            // value and voucher.
            string voucher = enteredNum.ToString();//优惠卡号

            //卡号规则必须存在
            Entity.favourableInfo item = FavourableClient.FavourableService.Query(voucher);
            // An unknown voucher clears the entry and refocuses it with no message.
            if (item == null)
            {
                this.input.Text = "";
                this.input.Focus();
                return -1;
            }

            if (item.FaceAmt <= 0)
            {
                CMessageBox.Show(Constants.FavourableCodeLowerZeroWarning);
                return -1;
            }

            //检测相同卡号是否已经授权过
            if (AppContext.CurrentSession.PaymentWindow.SalePayWayList != null
                && AppContext.CurrentSession.PaymentWindow.SalePayWayList.Count(c => c.PayID == AppContext.CurrentSession.PaymentWindow.FavourablePay.ID && c.Voucher == voucher) > 0)
            {
                // Refused when the payment list already holds a favourable pay with this same
                // voucher.
                CMessageBox.Show("优惠卡" + voucher + "已授权使用！");
                this.input.Text = "";
                this.input.Focus();
                return -1;
            }

            // itemlimit 1 limits the card to categories and 2 to products; either limit with a
            // null or empty id list is refused.
            if (item.itemlimit == 1 && (item.limitidlist == null || item.limitidlist.Count() <= 0))
            {
                CMessageBox.Show("优惠卡" + item.FNo + "指定菜类已经失效");
                return -1;
            }

            if (item.itemlimit == 2 && (item.limitidlist == null || item.limitidlist.Count() <= 0))
            {
                CMessageBox.Show("优惠卡" + item.FNo + "指定菜品已经失效");
                return -1;
            }

            // UseScope is a comma-separated list of flags: index 0 allows special-price items, 1
            // promotion items, 2 full-cut use, 3 discounted items; a missing entry counts as 0,
            // not allowed. Convert.ToInt16 throws on an entry that is not numeric. Example:
            // "1,0,1,0" lets special-price items count but skips promotion and discounted items.
            string[] Usej = item.UseScope.Split(Convert.ToChar(","));
            int Condition1 = Usej.Length > 0 && Usej[0] != null ? Convert.ToInt16(Usej[0]) : 0;
            int Condition2 = Usej.Length > 1 && Usej[1] != null ? Convert.ToInt16(Usej[1]) : 0;
            int Condition3 = Usej.Length > 2 && Usej[2] != null ? Convert.ToInt16(Usej[2]) : 0;
            int Condition4 = Usej.Length > 3 && Usej[3] != null ? Convert.ToInt16(Usej[3]) : 0;

            // Refused when full-cut is in use on the payment window and flag 2 does not allow it.
            if (AppContext.CurrentSession.PaymentWindow.boolUseFullCut && Condition3 != 1)
            {
                CMessageBox.Show("服务费不允许使用全场折扣优惠");
                return -1;
            }

            // include adds up GoodsAmount of every bill item that passes the filters below; the
            // two flags record whether any item matched the category or product limit.
            bool ginclcate = false;
            bool gincl = false;
            decimal include = 0;
            foreach (Entity.billItemInfo info in AppContext.CurrentSession.MainWindow.MBillItemsList)
            {
                //是否可以用在特价菜上
                if (info.SpecpriceFlag == 1 && Condition1 != 1)
                {
                    continue;
                }
                //是否可以用在折扣菜上
                if (info.Discount != 100 && Condition4 != 1)
                {
                    continue;
                }
                //是否参加促销菜上
                if ((info.PromFlag == 1 || AppContext.CurrentSession.MainWindow.MBillItemsList.Count(c => c.PromProductID == info.ID && c.PromSpecID == info.SpecID) > 0) && Condition2 != 1)
                {
                    continue;
                }

                if (item.itemlimit == 1)
                {
                    if (item.limitidlist != null && !item.limitidlist.Contains(info.TypeID.ToString().Trim()))
                    {
                        continue;
                    }
                    ginclcate = true;
                }
                else if (item.itemlimit == 2)
                {
                    if (item.limitidlist != null && !item.limitidlist.Contains(info.ID.ToString().Trim()))
                    {
                        continue;
                    }
                    gincl = true;
                }
                include = include + info.GoodsAmount;
            }

            // Refused when no bill item matched the card's category or product list.
            if (item.itemlimit == 1 && !ginclcate)
            {
                CMessageBox.Show("优惠卡" + item.FNo + "指定菜类已经失效");
                return -1;
            }

            if (item.itemlimit == 2 && !gincl)
            {
                CMessageBox.Show("优惠卡" + item.FNo + "指定菜品已经失效");
                return -1;
            }
            if (include >= item.MinAmt)
            {
                // The face value is the eligible total capped at FaceAmt, cut to a whole number by
                // the int cast: total 85.5 with FaceAmt 50 gives 50; total 30.7 gives 30.
                AppContext.CurrentSession.PaymentWindow.PayWay.Face = (int)(include > item.FaceAmt ? item.FaceAmt : include);
                AppContext.CurrentSession.PaymentWindow.PayWay.Voucher = voucher;//优惠卡号
            }
            else
            {
                // Refused when the eligible total is below MinAmt; the face value stays unset.
                CMessageBox.Show("消费金额未超过指定菜类合计金额" + include + "，需大于等于" + item.MinAmt);
                return -1;
            }

            // A card linked to a member with CardStatus 1 attaches a copy of that member. Only
            // when the main window has no member yet are prices reloaded, totals recomputed,
            // member prices saved and payment amounts rebuilt, in that order; the payment window
            // gets its own copy in either case.
            if (item.MemberInfo != null)
            {
                if (item.MemberInfo.CardStatus == 1)
                {
                    if (AppContext.CurrentSession.MainWindow.memberInfo == null)
                    {
                        AppContext.CurrentSession.MainWindow.memberInfo = item.MemberInfo.DeepClone();
                        AppContext.CurrentSession.MainWindow.ReloadPriceByMember();

                        //计算总额
                        AppContext.CurrentSession.MainWindow.CalculateTotalAmount();
                        AppContext.CurrentSession.MainWindow.DBUpdateMemberPrice();
                        AppContext.CurrentSession.PaymentWindow.InitAmount();
                    }
                    AppContext.CurrentSession.PaymentWindow.MemberInfo = item.MemberInfo.DeepClone();
                }
            }


            return 1;
        }
    }

}
