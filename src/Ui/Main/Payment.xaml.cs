/*
 * Payment window that settles the current sale. On load it copies the totals from the main
 * screen's state (GlobalData.main) into its own SaleMaster, works out the amount due, and connects
 * an on-screen keypad and the keyboard to the TxtNow amount box. The ReloadValue flag links the
 * keypad buttons, TxtAppentText and TxtNow_KeyDown: while it is false, the next digit replaces
 * what is shown, and once it is true, input is appended or added. Window_Loaded sets up the state
 * the other members read; depending on store settings it may offer member-card payment, open a
 * scan-order detail dialog and show the payment plugin controls. Most properties raise change
 * notifications for the XAML bindings, and the PayText getter also writes the member-pay flag back
 * into the global sale.
 */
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
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Threading;

    public partial class Payment : NewWindow
    {
        /// <summary>
        /// One-shot switch read by InitAmount: when true, the next InitAmount zeroes TotalDecAmount
        /// before FullCut runs and then clears this flag.
        /// </summary>
        public bool boolUseFullCut = false;
        private bool _bhaserror;
        /// <summary>
        /// This window's own sale master, separate from GlobalData.main.SaleMaster; InitAmount
        /// fills in its Amt and DueinAmt.
        /// </summary>
        private saleMasterInfo _salemaster = new saleMasterInfo();
        private salePayWayInfo _salepayway;
        private bool _SetReadOnly = false;
        private ObservableCollection<salePayWayInfo> _SalePayWayList;
        public List<saleDetailInfo> SaleDetailList = new List<saleDetailInfo>();
        public List<saleMemoInfo> SaleMemoList = new List<saleMemoInfo>();
        private memberInfo _memberInfo;
        private DispatcherTimer timer = new DispatcherTimer();
        public paywayInfo PayWay = new paywayInfo();
        /// <summary>
        /// The three pay-way lookups in these field initializers run once per window instance,
        /// during construction and before InitializeComponent.
        /// </summary>
        private paywayInfo memberPay = DbService.GetPayWay(Constants.PAY_MEMBER_CARD);
        public paywayInfo FavourablePay = DbService.GetPayWay(Constants.PAY_FAVOURABLE);
        private paywayInfo OverPay = DbService.GetPayWay(Constants.PAY_MEMBER_OVER);
        private tradetype _type;
        private bool _printFlag = true;
        private ObservableCollection<string> _PayText = new ObservableCollection<string>();
        public decimal TotalAmount;
        public EnumPaymentType enumpayment = EnumPaymentType.Main;
        private decimal _totalDecAmount = decimal.Zero;
        private decimal _totalDepositAmount = decimal.Zero;
        private Visibility _txtInputPayPlugInSetupVisibility = Visibility.Visible;
        private Visibility _payPlugInSetupVisibility = Visibility.Visible;
        private bool IsTextInput;

        private decimal _fullCutAmount = decimal.Zero;
        private string _savedInputAmount = "";

        private List<depositDetailInfo> _depositdetail = new List<depositDetailInfo>();

        public Payment()
        {
            this.InitializeComponent();
            // Sets a process-wide flag as soon as the window object is built, before it is shown.
            BaseService.IsPaying = true;
        }

        public Payment(EnumPaymentType enumpay)
        {
            // Assigned before InitializeComponent so the mode is already set when Window_Loaded
            // checks it.
            this.enumpayment = enumpay;
            this.InitializeComponent();
            BaseService.IsPaying = true;
        }

        private void btn1_Click(object sender, RoutedEventArgs e)
        {
            // TxtAppentText handles this constant specially: it can replace existing text, but it
            // is never written into an empty box.
            this.TxtAppentText(Constants.COMFIRM_PRICE_NOT_USE);
        }

        private void btnExtra_Click(object sender, RoutedEventArgs e)
        {
            // Appending an empty string clears the box when ReloadValue is false and the box has
            // text; when ReloadValue is true and the box has text, the text stays the same.
            this.TxtAppentText("");
        }

        private void btn20_Click(object sender, RoutedEventArgs e)
        {
            // While the user is entering a value, the quick-cash button adds to it; otherwise it
            // replaces the shown amount. For example, "35" with ReloadValue true becomes "55", and
            // a prefilled "110" with ReloadValue false becomes "20". Convert.ToDecimal throws on
            // text that is not a number.
            if (this.ReloadValue && !string.IsNullOrWhiteSpace(this.TxtNow.Text))
            {
                this.TxtNow.Text = (Convert.ToDecimal(this.TxtNow.Text) + 20M).ToString();
            }
            else
            {
                this.TxtNow.Text = 20.ToString();
            }
            // Setting the flag means a second press adds to this amount instead of replacing it.
            this.ReloadValue = true;
        }

        private void btn50_Click(object sender, RoutedEventArgs e)
        {
            if (this.ReloadValue && !string.IsNullOrWhiteSpace(this.TxtNow.Text))
            {
                this.TxtNow.Text = (Convert.ToDecimal(this.TxtNow.Text) + 50M).ToString();
            }
            else
            {
                this.TxtNow.Text = 50.ToString();
            }
            this.ReloadValue = true;
        }

        private void btn100_Click(object sender, RoutedEventArgs e)
        {
            if (this.ReloadValue && !string.IsNullOrWhiteSpace(this.TxtNow.Text))
            {
                this.TxtNow.Text = (Convert.ToDecimal(this.TxtNow.Text) + 100M).ToString();
            }
            else
            {
                this.TxtNow.Text = 100.ToString();
            }
            this.ReloadValue = true;
        }

        private void btn10_Click(object sender, RoutedEventArgs e)
        {
            if (this.ReloadValue && !string.IsNullOrWhiteSpace(this.TxtNow.Text))
            {
                this.TxtNow.Text = (Convert.ToDecimal(this.TxtNow.Text) + 10M).ToString();
            }
            else
            {
                this.TxtNow.Text = 10.ToString();
            }
            this.ReloadValue = true;
        }

        private void btn0_Click(object sender, RoutedEventArgs e)
        {
            this.TxtAppentText("0");
        }

        private void btn1_Click_1(object sender, RoutedEventArgs e)
        {
            this.TxtAppentText("1");
        }

        private void btn2_Click(object sender, RoutedEventArgs e)
        {
            this.TxtAppentText("2");
        }

        private void btn3_Click(object sender, RoutedEventArgs e)
        {
            this.TxtAppentText("3");
        }

        private void btn4_Click(object sender, RoutedEventArgs e)
        {
            this.TxtAppentText("4");
        }

        private void btn5_Click(object sender, RoutedEventArgs e)
        {
            this.TxtAppentText("5");
        }

        private void btn6_Click(object sender, RoutedEventArgs e)
        {
            this.TxtAppentText("6");
        }

        private void btn7_Click(object sender, RoutedEventArgs e)
        {
            this.TxtAppentText("7");
        }

        private void btn8_Click(object sender, RoutedEventArgs e)
        {
            this.TxtAppentText("8");
        }

        private void btn9_Click(object sender, RoutedEventArgs e)
        {
            this.TxtAppentText("9");
        }

        public void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Reset first, so the prefilled amount that InitAmount writes is treated as a value to
            // replace, not to extend.
            this.ReloadValue = false;
            this.SalePayWay = new salePayWayInfo();
            this.SalePayWayList = new ObservableCollection<salePayWayInfo>();
            this.panelBillAmtInfo.DataContext = GlobalData.main;
            this.tableNoPanel.DataContext = GlobalData.main;
            this.type = GlobalData.main.type;
            this.TotalDecAmount = decimal.Zero;
            // The reduction and deposit panels bind to this window's own TotalDecAmount and
            // TotalDepositAmount, not to the main screen.
            this.panelDecAmt.DataContext = this;
            this.panelDepositAmt.DataContext = this;
            this.InitAmount();
            // Sends the computed total, which already includes the min-sale difference and the
            // reduction, to the customer pole display.
            PoleDisplayer.Display(this.SaleMaster.Amt.ToString(), PoleDisplayType.Total);
            this.timer.Tick += new EventHandler(this.timer_Tick);
            this.timer.Interval = TimeSpan.FromSeconds(0.5);
            this.TxtNow.KeyDown += new KeyEventHandler(this.TxtNow_KeyDown);
            // If focus actually moves into TxtNow here, TxtNow_GotFocus empties the box, including
            // any amount InitAmount prefilled.
            this.TxtFocus();
            if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.AppOrder).ToString())
            {
                int? tableId = GlobalData.main.SaleMaster.TableID;
                // True only when TableID has a value greater than zero.
                if (tableId.GetValueOrDefault() > 0 ? (tableId != null) : false)
                {
                    this.BtnShortCutSelectTableNo.Visibility = Visibility.Collapsed;
                    tableId = GlobalData.main.SaleMaster.TableID;
                    // Table-order branch: the table shortcut is hidden because the table is
                    // already fixed, and the service and minimum-sale panels are shown.
                    this.SyncPaidMoneyBarCodeTablePayMx(tableId.Value);
                    this.panelServiceAmt.Visibility = Visibility.Visible;
                    this.panelMinSaleAmt.Visibility = Visibility.Visible;
                    if (GlobalData.SysParainfo.ScanCodeType == "3")
                    {
                        // Polls on a separate STA thread, because SaleDetails is a WPF window and
                        // can only be shown on an STA thread. It retries once a second until the
                        // sale detail exists, then shows the dialog modally with GlobalData.IsModify set
                        // for its duration. Any exception ends the loop silently.
                        Thread thread = new Thread(() => {
                            try
                            {
                                while (true)
                                {
                                    if (this.GetSaleDetail(this.SaleMaster.ID) == null)
                                    {
                                        Thread.Sleep(0x3e8);
                                        continue;
                                    }
                                    SaleDetails details = new SaleDetails(-1, this.SaleMaster.ID);
                                    GlobalData.IsModify = true;
                                    details.ShowDialog();
                                    GlobalData.IsModify = false;
                                    break;
                                }
                            }
                            catch
                            {
                            }
                        });
                        thread.SetApartmentState(ApartmentState.STA);
                        thread.IsBackground = true;
                        thread.Start();
                    }
                    // Uses the sale ID from the main screen's table info, not this window's
                    // SaleMaster.ID, which the polling thread uses.
                    this.GetPrepayMemberCardAmt(GlobalData.main.tableInfo.SaleID);
                    this.AddMemberCardAmt();
                }
            }
            // Single-letter keyboard shortcuts for the payment buttons; these assignments replace
            // any keys set in the markup.
            this.KeyMemberCard.Key = Key.Q;
            this.KeyBankCard.Key = Key.W;
            this.KeyWeChatPay.Key = Key.E;
            this.KeyAliPay.Key = Key.R;
            this.KeyOtherPayWay.Key = Key.P;
            this.KeyCancel.Key = Key.A;
            this.KeyOK.Key = Key.S;
            this.KeyPayMemo.Key = Key.D;
            this.KeyDiscount.Key = Key.F;
            this.KeyPrePrint.Key = Key.G;
            if (this.enumpayment == EnumPaymentType.JustPayWay)
            {
                // Pay-way-only mode hides the table and discount shortcuts, leaving only payment
                // selection.
                this.BtnShortCutSelectTableNo.Visibility = Visibility.Collapsed;
                this.BtnShortCutDiscount.Visibility = Visibility.Collapsed;
            }
            if (GlobalData.main.memberInfo != null)
            {
                // Loads a fresh member record by ID, so the balance checks below use current data
                // rather than the copy held by the main screen.
                this.MemberInfo = DbService.GetMemberInfo(GlobalData.SPID, GlobalData.main.memberInfo.ID);
                if (GlobalData.main.IsOnLine && (BaseService.GetMemberPayFlag(GlobalData.SID) == "1"))
                {
                    decimal? amt;
                    bool offerMemberPay;
                    // Member payment is offered only when the member has a positive balance and
                    // the amount due is a positive non-null value; in every other case
                    // offerMemberPay is false.
                    if ((this.MemberInfo != null) && (this.MemberInfo.NowMoney > decimal.Zero))
                    {
                        amt = this.SaleMaster.DueinAmt;
                        offerMemberPay = (amt.GetValueOrDefault() > 0M) ? (amt != null) : false;
                    }
                    else
                    {
                        offerMemberPay = false;
                    }
                    if (offerMemberPay && (CMessageBox.Show(Constants.MESSAGE_CT_1, Constants.MESSAGE_CT_2, CMessageBoxButton.YesNO) == CMessageBoxResult.Yes))
                    {
                        // Passes whatever TxtNow holds at this point; unless PayAllMoneyNew is
                        // "2", InitAmount has already emptied it.
                        this.FinalMemberPay(this.TxtNow.Text);
                    }
                }
                // This warning is separate from the offer above and does not depend on the online
                // state or the member-pay setting.
                if (((this.MemberInfo != null) && (this.MemberInfo.NowMoney <= decimal.Zero)) && (GlobalData.SysParainfo.MemberMoneyNotEnoughWarning == "1"))
                {
                    CMessageBox.Show(Constants.MESSAGE_CT_3);
                }
                this.GetMemberTotaySaleCount();
            }
            // Records the global sale's discount amount as it stood when the window loaded.
            this.OldDscAmt = GlobalData.main.SaleMaster.DscAmt.DeepClone<decimal?>();
            // int.Parse throws if the receipt print setting is not numeric; any value other than 1
            // turns printing off.
            this.PrintFlag = int.Parse(BaseService.GetReceiptPrintFlag(GlobalData.SID)) == 1;
            if ((BaseService.GetPayPluginSetup() == "1") && (GlobalData.SysParainfo.PayAllMoneyNew == "1"))
            {
                // The text-input plugin area needs both settings: plugin setup "1" and
                // PayAllMoneyNew "1".
                this.TxtInputPayPlugInSetupVisibility = Visibility.Visible;
            }
            else
            {
                this.TxtInputPayPlugInSetupVisibility = Visibility.Collapsed;
            }
            // The second plugin area depends only on plugin setup "2"; any other value collapses
            // it.
            if (BaseService.GetPayPluginSetup() == "2")
            {
                this.PayPlugInSetupVisibility = Visibility.Visible;
            }
            else
            {
                this.PayPlugInSetupVisibility = Visibility.Collapsed;
            }
        }

        public void InitAmount()
        {
            this.type = GlobalData.main.type;
            // Math.Abs makes the amount positive whatever the sign of the main total. Trace: main
            // total -120 gives 120; minsalesdiffamt 10 gives 130; a TotalDecAmount of 15 gives
            // 115; an RRAmt of 5 then gives DueinAmt 110.
            this.TotalAmount = Math.Abs(GlobalData.main.TotalAmount);
            if (GlobalData.main.SaleMaster.minsalesdiffamt != decimal.Zero)
            {
                this.TotalAmount += GlobalData.main.SaleMaster.minsalesdiffamt;
            }
            if (this.boolUseFullCut)
            {
                this.TotalDecAmount = decimal.Zero;
                this.boolUseFullCut = false;
            }
            // FullCut runs after the optional reset above, so a pending boolUseFullCut makes it
            // start from a zero reduction.
            this.FullCut();
            if (this.TotalDecAmount != decimal.Zero)
            {
                this.TotalAmount -= this.TotalDecAmount;
            }
            this.SaleMaster.Amt = new decimal?(this.TotalAmount);
            // The amount due is the total minus the amount already received (RRAmt).
            this.SaleMaster.DueinAmt = this.TotalAmount - this.SaleMaster.RRAmt;
            decimal? dueinAmt = this.SaleMaster.DueinAmt;
            if (dueinAmt.GetValueOrDefault() > 0M ? (dueinAmt != null) : false)
            {
                // The due amount is prefilled only when it is a positive non-null value.
                this.TxtNow.Text = this.SaleMaster.DueinAmt.ToString();
            }
            if (GlobalData.SysParainfo.PayAllMoneyNew != "2")
            {
                // The prefill is kept only when PayAllMoneyNew is "2"; any other value leaves the
                // box empty.
                this.TxtNow.Text = "";
            }
        }

        private void LeaveDo()
        {
            try
            {
                // Setting DialogResult throws if the window was not opened with ShowDialog; the
                // empty catch means such a failure, or one from Close, does not reach the caller.
                this.DialogResult = true;
                this.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// 扫码点餐的销售明细，尚未写入时为 null
        /// </summary>
        private List<saleDetailInfo> GetSaleDetail(long masterID)
        {
            List<saleDetailInfo> list = DbService.GetSaleDetailInfo(masterID);
            return list.Count > 0 ? list : null;
        }

        /// <summary>
        /// 清除厨房扫码信息（本地没有厨房扫码记录，无需处理）
        /// </summary>
        private void ClearKitchenScanCode()
        {
        }

        private void TxtNow_KeyDown(object sender, KeyEventArgs e)
        {
            // The condition is true only when ReloadValue is false and the key is a digit, on
            // either the number row or the numeric pad. The box is then emptied before the digit
            // goes in, so typing replaces a prefilled amount instead of extending it. Other keys
            // and later digits are left alone.
            if (!(this.ReloadValue || ((((e.Key != Key.NumPad0) && (e.Key != Key.NumPad1)) && ((e.Key != Key.NumPad2) && (e.Key != Key.NumPad3))) && (((e.Key != Key.NumPad4) && (e.Key != Key.NumPad5)) && ((e.Key != Key.NumPad6) && (e.Key != Key.NumPad7))) && (((e.Key != Key.NumPad8) && (e.Key != Key.NumPad9)) && ((e.Key != Key.D0) && (e.Key != Key.D1))) && ((((e.Key != Key.D2) && (e.Key != Key.D3)) && ((e.Key != Key.D4) && (e.Key != Key.D5))) && ((e.Key != Key.D6) && (e.Key != Key.D7)))) && ((e.Key != Key.D8) && (e.Key != Key.D9))))
            {
                this.TxtNow.Text = "";
                this.ReloadValue = true;
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
        }

        private void TxtFocus()
        {
            if (!this.TxtNow.IsFocused)
            {
                this.TxtNow.Focus();
            }
            // Moves the caret to the end, so typed digits are added after the current text.
            if (this.TxtNow.SelectionStart != this.TxtNow.Text.Length)
            {
                this.TxtNow.SelectionStart = this.TxtNow.Text.Length;
            }
        }

        private void TxtNow_GotFocus(object sender, RoutedEventArgs e)
        {
            // Every time the box gains focus its text is emptied, whatever ReloadValue is.
            this.TxtNow.Text = string.Empty;
        }

        private void TxtAppentText(string str)
        {
            // ReloadValue false means the shown text is a prefilled or finished value: non-blank
            // text is replaced by str. For example, a prefilled "110" followed by 5 gives "5", and
            // a further 0 gives "50".
            if (!this.ReloadValue)
            {
                if (!string.IsNullOrWhiteSpace(this.TxtNow.Text))
                {
                    this.TxtNow.Text = str;
                    this.ReloadValue = true;
                }
                else if (str != Constants.COMFIRM_PRICE_NOT_USE)
                {
                    NewBox box1 = this.TxtNow;
                    // This branch runs only when the box is blank, so for an empty box the result
                    // is just str; for example, "" followed by 7 gives "7".
                    box1.Text = box1.Text + this.TxtNow.Text + str;
                    this.ReloadValue = true;
                }
            }
            else if (!string.IsNullOrWhiteSpace(this.TxtNow.Text))
            {
                this.TxtNow.Text = this.TxtNow.Text + str;
                this.ReloadValue = true;
            }
            else if (str != Constants.COMFIRM_PRICE_NOT_USE)
            {
                this.TxtNow.Text = this.TxtNow.Text + str;
                this.ReloadValue = true;
            }
        }

        /// <summary>
        /// Backed by IsTextInput. True means the user is building a value, so keypad input extends
        /// it; false means the next input starts over. Setting it raises a change notification.
        /// </summary>
        public virtual bool ReloadValue
        {
            get
            {
                return this.IsTextInput;
            }
            set
            {
                this.IsTextInput = value;
                this.NotifyPropertyChanged("ReloadValue");
            }
        }

        public salePayWayInfo SalePayWay
        {
            get
            {
                return this._salepayway;
            }
            set
            {
                this._salepayway = value;
                this.NotifyPropertyChanged("SalePayWay");
            }
        }

        public saleMasterInfo SaleMaster
        {
            get
            {
                return this._salemaster;
            }
            set
            {
                this._salemaster = value;
                this.NotifyPropertyChanged("SaleMaster");
            }
        }

        public ObservableCollection<salePayWayInfo> SalePayWayList
        {
            get
            {
                return this._SalePayWayList;
            }
            set
            {
                this._SalePayWayList = value;
                this.NotifyPropertyChanged("SalePayWayList");
            }
        }

        public memberInfo MemberInfo
        {
            get
            {
                return this._memberInfo;
            }
            set
            {
                this._memberInfo = value;
                this.NotifyPropertyChanged("MemberInfo");
            }
        }

        public virtual bool PrintFlag
        {
            get
            {
                return this._printFlag;
            }
            set
            {
                this._printFlag = value;
                this.NotifyPropertyChanged("PrintFlag");
            }
        }

        public virtual tradetype type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
                this.NotifyPropertyChanged("type");
            }
        }

        /// <summary>
        /// Reading this property also has a side effect: it sets
        /// GlobalData.main.SaleMaster.MenberPayFlag every time a binding or code reads it.
        /// </summary>
        public ObservableCollection<string> PayText
        {
            get
            {
                // Sets the flag to 0 when there are fewer than four entries or the fourth is
                // blank, and to 1 otherwise. For example, ["a","b","c",""] gives 0 and
                // ["a","b","c","d"] gives 1.
                if ((this._PayText.Count<string>() < 4) || ((this._PayText.Count<string>() >= 4) ? string.IsNullOrWhiteSpace(this._PayText[3]) : false))
                {
                    GlobalData.main.SaleMaster.MenberPayFlag = 0;
                }
                else
                {
                    GlobalData.main.SaleMaster.MenberPayFlag = 1;
                }
                return this._PayText;
            }
            set
            {
                this._PayText = value;
                this.NotifyPropertyChanged("PayText");
            }
        }

        /// <summary>
        /// The reduction InitAmount subtracts from the total; panelDecAmt binds to it.
        /// </summary>
        public decimal TotalDecAmount
        {
            get
            {
                return this._totalDecAmount;
            }
            set
            {
                this._totalDecAmount = value;
                this.NotifyPropertyChanged("TotalDecAmount");
            }
        }

        /// <summary>
        /// Bound by panelDepositAmt through the window's DataContext.
        /// </summary>
        public decimal TotalDepositAmount
        {
            get
            {
                return this._totalDepositAmount;
            }
            set
            {
                this._totalDepositAmount = value;
                this.NotifyPropertyChanged("TotalDepositAmount");
            }
        }

        /// <summary>
        /// Shown only when plugin setup is "1" and PayAllMoneyNew is "1"; Window_Loaded sets it.
        /// </summary>
        public Visibility TxtInputPayPlugInSetupVisibility
        {
            get
            {
                return this._txtInputPayPlugInSetupVisibility;
            }
            set
            {
                this._txtInputPayPlugInSetupVisibility = value;
                this.NotifyPropertyChanged("TxtInputPayPlugInSetupVisibility");
            }
        }

        /// <summary>
        /// Shown only when plugin setup is "2"; Window_Loaded sets it.
        /// </summary>
        public Visibility PayPlugInSetupVisibility
        {
            get
            {
                return this._payPlugInSetupVisibility;
            }
            set
            {
                this._payPlugInSetupVisibility = value;
                this.NotifyPropertyChanged("PayPlugInSetupVisibility");
            }
        }

        public string DerateReason { get; set; }

        /// <summary>
        /// Snapshot that Window_Loaded takes with DeepClone from the global sale's DscAmt.
        /// </summary>
        public decimal? OldDscAmt { get; set; }

        private string SelectReason { get; set; }
    }

    /// <summary>
    /// Selects the window mode; Main is the default, and JustPayWay makes Window_Loaded hide the
    /// table and discount shortcuts.
    /// </summary>
    public enum EnumPaymentType
    {
        Main,
        JustPayWay,
    }
}
