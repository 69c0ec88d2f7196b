/*
 * Two dialog windows for a payment screen. OtherPayWay loads a list of payment methods when it
 * opens and shows them as equal-width tiles in three columns. The user picks one by clicking a
 * tile or pressing digit 1–9. The choice goes into the public paymethod field and, depending on
 * MethodFor, also onto a page or object in the current session, and the window then closes with
 * DialogResult true. Callers must set MethodFor and ShowAll before showing the window, because
 * they are read during loading and when a method is picked. PayMemo only focuses its memo input
 * and closes with true or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalroDex.Entity;
using ZalroDex.Service;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 选择付款方式
    /// </summary>
    public partial class OtherPayWay : Controls.NewWindow
    {
        /// <summary>
        /// Rebuilt from scratch on every resetButton call, one tile per visible payment method.
        /// </summary>
        private List<UserControl> methodUserControls;
        /// <summary>
        /// Filled in Window_Loaded and used by both the tile builder and the keyboard lookup.
        /// </summary>
        private List<paywayInfo> payWayFomat;
        /// <summary>
        /// Holds the chosen method for the caller to read after ShowDialog returns true.
        /// </summary>
        public paywayInfo paymethod;
        private string type = "";//选择付款方式的类型（全款还是定金）
        public string MethodFor = "";//支付方式给页面用于判断来自哪个页面
        /// <summary>
        /// When false, entries named "挂账" get no tile and are skipped by the keyboard lookup.
        /// </summary>
        public bool ShowAll = true;
        public bool IsJFDh = false;//积分兑换

        public OtherPayWay(string type = "")
        {
            InitializeComponent();

            this.type = type;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            payWayFomat = new List<paywayInfo>();
            // Reserve or deposit types load the reserve list; any other value, including the
            // default empty string, loads the other list.
            if (type==Constants.PAYTYPE_REVERVE||type==Constants.PAYTYPE_DEPOSIT)
            {
                payWayFomat = DbService.GetRevervePayWayList();
            }
            else
            {
                payWayFomat = DbService.GetOtherPayWay();
            }
            

            this.resetButton();
        }


        private void resetButton()
        {
            //清空 重新载入
            this.methodUserControls = new List<UserControl>();

            // ActualWidth only has a real value after layout, which is why this runs from Loaded.
            // A 600-wide panel gives tiles 200 wide.
            double width = this.ShowPanel.ActualWidth;
            int len = 3;
            double w = (width - 0) / len;
            this.ShowPanel.ItemWidth = width / len;

            if (ShowAll == true)
            {
                for (int i = 0; i < this.payWayFomat.Count; i++)
                {
                    UserControl r = new UserControl();
                    r.Content = this.payWayFomat[i];
                    // The number shown is the position in the full list, counting hidden entries,
                    // while the key handler matches on Seq.
                    r.ToolTip = "短按键" + (i + 1).ToString() + " 长按进入编辑";
                    r.ContentTemplate = (DataTemplate)this.FindResource("PayWayTemplate");
                    r.Width = w;
                    r.MouseLeftButtonUp += new MouseButtonEventHandler(this.Method_MouseLeftButtonUp);
                    this.methodUserControls.Add(r);
                }
            }
            else
            {
                for (int i = 0; i < this.payWayFomat.Count; i++)
                {



                    // With ?. a null entry gives null, which is not equal to "挂账", so it still
                    // gets a tile.
                    if (payWayFomat[i]?.Name != "挂账")
                    {
                        UserControl r = new UserControl();
                        r.Content = this.payWayFomat[i];
                        r.ToolTip = "短按键" + (i + 1).ToString() + " 长按进入编辑";
                        r.ContentTemplate = (DataTemplate)this.FindResource("PayWayTemplate");
                        r.Width = w;
                        r.MouseLeftButtonUp += new MouseButtonEventHandler(this.Method_MouseLeftButtonUp);
                        this.methodUserControls.Add(r);
                    }
                }
            }

            // Clearing first keeps repeated calls from stacking duplicate tiles.
            this.ShowPanel.Children.Clear();
            foreach (UserControl u in this.methodUserControls)
            {
                this.ShowPanel.Children.Add(u);

            }



        }


        public void Method_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Content is the paywayInfo that resetButton attached to the tile.
            paywayInfo fMethod = (paywayInfo)((UserControl)sender).Content;
            paymethod = fMethod;
            //现调用需要确认付款提款等页面
            if (MethodFor == "PaymentPage")
            {
                AppContext.CurrentSession.PaymentPage.paymethod = fMethod;
            }
            else if (MethodFor == "WithdrawalPage")
            {
                AppContext.CurrentSession.WithdrawalPage.paymethod = fMethod;
            }
            else if (MethodFor == "CashierPages" || MethodFor == "AddMedsPage")
            {

                // These callers read paymethod from the dialog itself, so nothing in the session
                // is changed, and the method returns before reaching the shared close below.
                paymethod = fMethod;
                DialogResult = true;
                Close();
                return;

            }
            else if (MethodFor == "AddAccountPage")
            {
                AppContext.CurrentSession.CouponManage.PayWay = fMethod;
            }
            else if (AppContext.CurrentSession.Cashier != null)
            {
                AppContext.CurrentSession.Cashier.PayWay = fMethod;

            }



            DialogResult = true;
            Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Digits 1–9 on either the main row or the numpad map to a sequence number; any other
            // key, including 0, returns without doing anything.
            int seq = 0;
            switch (e.Key)
            {
                case Key.NumPad1:
                case Key.D1:
                    seq = 1;
                    break;
                case Key.NumPad2:
                case Key.D2:
                    seq = 2;
                    break;
                case Key.NumPad3:
                case Key.D3:
                    seq = 3;
                    break;
                case Key.NumPad4:
                case Key.D4:
                    seq = 4;
                    break;
                case Key.NumPad5:
                case Key.D5:
                    seq = 5;
                    break;
                case Key.NumPad6:
                case Key.D6:
                    seq = 6;
                    break;
                case Key.NumPad7:
                case Key.D7:
                    seq = 7;
                    break;
                case Key.NumPad8:
                case Key.D8:
                    seq = 8;
                    break;
                case Key.NumPad9:
                case Key.D9:
                    seq = 9;
                    break;
                default:
                    return;
            }
            // Takes the first entry whose Seq equals the pressed number and that is visible under
            // ShowAll; if none matches, the window stays open.
            paywayInfo paywayInfo = (from c in this.payWayFomat
                                     where c.Seq == seq && (ShowAll || c.Name != "挂账")
                                     select c).FirstOrDefault<paywayInfo>();
            if (paywayInfo != null)
            {
                paymethod = paywayInfo;
                // Routes the choice the same way as a tile click, but every branch falls through
                // to the same close.
                if (this.MethodFor == "PaymentPage")
                {
                    AppContext.CurrentSession.PaymentPage.paymethod = paywayInfo;
                }
                else if (this.MethodFor == "WithdrawalPage")
                {
                    AppContext.CurrentSession.WithdrawalPage.paymethod = paywayInfo;
                }
                else if (this.MethodFor == "CashierPages" || this.MethodFor == "AddMedsPage")
                {
                    paymethod = paywayInfo;
                }
                else if (this.MethodFor == "AddAccountPage")
                {
                    AppContext.CurrentSession.CouponManage.PayWay = paywayInfo;
                }
                else if (AppContext.CurrentSession.Cashier != null)
                {
                    AppContext.CurrentSession.Cashier.PayWay = paywayInfo;
                }
                DialogResult = true;
                Close();
            }
        }
    }

    /// <summary>
    /// 填写付款备注
    /// </summary>
    public partial class PayMemo : Controls.NewWindow
    {
        /// <summary>
        /// Setting it raises a change notification so bindings on "title" refresh.
        /// </summary>
        public virtual string title
        {
            get
            {
                return this._title;
            }
            set
            {
                this._title = value;
                this.NotifyPropertyChanged("title");
            }
        }
        private string _title = "";

        public PayMemo()
        {
            InitializeComponent();
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            long SID = AppContext.CurrentSession.SID;
            // Focusing the memo box lets the user type at once without clicking.
            this.inputMemo.Focus();
        }



        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult true tells the ShowDialog caller the memo was confirmed; Cancel sets
            // false instead.
            DialogResult = true;
            Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }

}
