/*
 * A WPF dialog collects an ad-hoc dish price from an on-screen keypad or the keyboard, plus a unit
 * and two printer choices. The constructor loads the shop's printer list, and each printer combo
 * box filters that list by print type when it loads. On confirm the amount is validated, and a
 * newly generated code, the price, the flags and the selected FDID and ZDID are written into
 * productInfo. The dialog then closes with DialogResult true. The caller is expected to assign
 * productInfo before the user confirms, because this class only writes fields into it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalroDex.Controls;
using ZalroDex.Entity;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Data;
using System.Windows;
using System.Windows.Input;
using ZalroDex.Service;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// TPDish.xaml 的交互逻辑
    /// </summary>
    public partial class TPDish : NewWindow
    {
        private string _Code;
        public virtual string Code
        {
            get
            {
                return _Code;
            }
            set
            {
                _Code = value;
                this.NotifyPropertyChanged("Code");
            }
        }

        private productInfo _productInfo;
        public productInfo productInfo
        {
            get
            {
                return _productInfo;
            }
            set
            {
                _productInfo = value;
                this.NotifyPropertyChanged("productInfo");
            }
        }

        private ObservableCollection<printInfo> _PrinterList;
        public ObservableCollection<printInfo> PrinterList
        {
            get
            {
                return _PrinterList;
            }
            set
            {
                _PrinterList = value;
                this.NotifyPropertyChanged("PrinterList");
            }
        }

        private ObservableCollection<printInfo> _FDPrinterList;
        public ObservableCollection<printInfo> FDPrinterList
        {
            get
            {
                return _FDPrinterList;
            }
            set
            {
                _FDPrinterList = value;
                this.NotifyPropertyChanged("FDPrinterList");
            }
        }
        private ObservableCollection<printInfo> _ZDPrinterList;
        public ObservableCollection<printInfo> ZDPrinterList
        {
            get
            {
                return _ZDPrinterList;
            }
            set
            {
                _ZDPrinterList = value;
                this.NotifyPropertyChanged("ZDPrinterList");
            }
        }

        /// <summary>
        /// FDID and ZDID are raised through NotifyPropertyChanged so bindings can update them;
        /// BtnConfirm_Click copies both into productInfo.
        /// </summary>
        private int _FDID;
        public virtual int FDID
        {
            get
            {
                return _FDID;
            }
            set
            {
                _FDID = value;
                this.NotifyPropertyChanged("FDID");
            }
        }
        private int _ZDID;
        public virtual int ZDID
        {
            get
            {
                return _ZDID;
            }
            set
            {
                _ZDID = value;
                this.NotifyPropertyChanged("ZDID");
            }
        }

        private List<string> _ProductUnitList;
        public List<string> ProductUnitList
        {
            get { return _ProductUnitList; }
            set { _ProductUnitList = value; }
        }

        /// <summary>
        /// PrinterList is filled before InitializeComponent, so it is already populated when the
        /// later Loaded handlers filter it.
        /// </summary>
        public TPDish(string code)
        {
            PrinterList = new ObservableCollection<printInfo>();
            DbService.GetPrintInfoList(UserLoginInfo.SID, PrinterList);
            this.InitializeComponent();

            this.Code = code;
        }

        /// <summary>
        /// Checks run in order: empty text first, then zero, then the upper limit. Only input that
        /// passes all three reaches productInfo.
        /// </summary>
        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(Amt.Text))
            {
                CMessageBox.Show("金额不可以为空");
                return;
            }
            else
            {
                decimal AmtData = new decimal();
                // When TryParse fails, AmtData stays 0, so text such as "." is reported as a zero
                // amount rather than as invalid. For "12.5", AmtData is 12.5 and passes both
                // limits.
                decimal.TryParse(Amt.Text, out AmtData);
                if (AmtData == 0)
                {
                    CMessageBox.Show("金额不能为0");
                    return;
                }
                else if (AmtData > 999999)
                {
                    CMessageBox.Show("金额过大不可以付款");
                    return;
                }
                else
                {

                    // A fresh product code is generated on every successful confirm, never reused
                    // from an earlier one.
                    productInfo.Code = DbService.GenProductCode();
                    productInfo.Price1 = System.Convert.ToDecimal(Amt.Text);
                    productInfo.PrintFlag = 1;

                    productInfo.TPDishFlag = 1;
                    productInfo.FDID = FDID;
                    productInfo.ZDID = ZDID;
                    productInfo.PrintFlag = 1;

                    this.DialogResult = true;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Every keypad button shares this handler. The backspace key is recognised by its Name,
        /// and every other button inserts its Content at the caret.
        /// </summary>
        private void BtnNum_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button btn = e.OriginalSource as System.Windows.Controls.Button;
            if (btn != null)
            {
                string name = btn.Name;

                int index = 0;

                if (name == "keyBackspace")
                {
                    if (!string.IsNullOrEmpty(Amt.Text))
                    {
                        index = Amt.SelectionStart;
                        if (index != 0)
                        {
                            // This removes the character just before the caret. For example, "123"
                            // with the caret at 2 becomes "13" with the caret at 1. A caret at 0
                            // leaves the text unchanged.
                            Amt.Text = Amt.Text.Substring(0, index - 1) + Amt.Text.Substring(index);
                            index--;
                            Amt.Focus();
                            Amt.Select(index, 0);
                        }
                    }
                }
                else
                {
                    string key = "";
                    string tampStr = "";
                    key = btn.Content.ToString();


                    index = Amt.SelectionStart;
                    tampStr = this.Amt.Text.Substring(0, index) + key + this.Amt.Text.Substring(index);
                    this.Amt.Text = tampStr;
                    Amt.Focus();
                    // After an insert the caret jumps to the end of the text, not to just after
                    // the new character. For example, "13" with the caret at 1 plus key "2" gives
                    // "123" with the caret at 3.
                    Amt.SelectionStart = Amt.Text.Length;
                }
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Amt.Focus();
            Amt.SelectionStart = 0;
        }
        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            // The units are queried for AdminSPID each time the combo box loads. If any come back,
            // index 1 is preselected.
            ProductUnitList = DbService.QueryProductUnit(UserLoginInfo.AdminSPID);
            if (ProductUnitList != null && ProductUnitList.Count() > 0)
            {
                comboxUnitName.SelectedIndex = 1;
            }
        }
        private void ComboBox_Loaded_1(object sender, RoutedEventArgs e)
        {
            // FD printers are those with PrintType 3. A blank printInfo is inserted at index 0 so
            // the first choice is an empty entry.
            FDPrinterList = PrinterList.ToList().FindAll(c => c.PrintType == 3).ToObservableCollection();
            FDPrinterList.Insert(0, new printInfo());
        }
        private void ComboBox_Loaded_ZD(object sender, RoutedEventArgs e)
        {
            // ZD printers are those with PrintType 1, and the same blank first entry is added.
            ZDPrinterList = PrinterList.ToList().FindAll(c => c.PrintType == 1).ToObservableCollection();
            ZDPrinterList.Insert(0, new printInfo());
        }

        /// <summary>
        /// The regex is tested against each piece of typed text, and a piece passes only if it
        /// contains a digit. A lone "." typed on the keyboard is therefore rejected, so a decimal
        /// point can only be entered through the keypad.
        /// </summary>
        private void txPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Regex re = new Regex(@"[0-9]+(.[0-9])?$");
            if (!re.IsMatch(e.Text))
            {
                e.Handled = true;
            }
            else
                e.Handled = false;
        }
        /// <summary>
        /// Space is blocked on key down because the text-input preview handler does not screen it.
        /// </summary>
        private void txPreview_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
                e.Handled = true;
        }

    }
}
