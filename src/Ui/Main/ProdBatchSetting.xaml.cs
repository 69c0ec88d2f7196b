/*
 * Drives a dialog that applies chosen flag and service-mode settings to every product of one
 * product type in a single request. Loading fills the type list, resets some flags and binds the
 * service-mode combo box, whose selection toggles which input controls show and sets
 * productInfo.servetype. The text-change handlers copy valid typed amounts into
 * productInfo.serveamt. On save, only the ticked settings plus typeid are packed into a
 * string-to-int dictionary and sent to ClientSynRequest.ProductBatchModify; the window closes with
 * DialogResult true only when that call returns a positive count.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// ProdBatchSetting.xaml 的交互逻辑
    /// </summary>
    public partial class ProdBatchSetting : NewWindow
    {
        public ProdBatchSetting()
        {
            InitializeComponent();
        }
        public ProdBatchSetting(int typeid)
        {
            InitializeComponent();
            // The field initializer has already created _productInfo before this body runs, so
            // TypeID can be set here; it later picks the type name shown in the save confirmation.
            this.productInfo.TypeID = typeid;
        }

        public IList<Entity.typeInfo> ProductTypeList { get; set; }

        /// <summary>
        /// The setter raises a change notification so bindings refresh when the whole productInfo
        /// object is replaced.
        /// </summary>
        public productInfo productInfo { get { return _productInfo; } set { _productInfo = value; NotifyPropertyChanged("productInfo"); } }

        private productInfo _productInfo = new productInfo();
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {        
            // These three flags start at 0 each time the window loads, so ticking their checkboxes
            // without changing them sends 0.
            productInfo.DscFlag = 0;
            productInfo.PrintFlag = 0;
            productInfo.ScanFlag = 0;
            this.ProductTypeList = DbService.QueryProductType(0);
            // An entry with ID 0 is appended so a TypeID of 0 still resolves to a non-empty name
            // on save and passes the type check.
            var n = new Entity.typeInfo { ID = 0, Name = "无" };
            this.ProductTypeList.Add(n);
            BindingServeType();
        }

        /// <summary>
        /// While false, combo box selection events are ignored so BindingServeType can set the
        /// selection without re-running ServeTypeChanged through the event.
        /// </summary>
        private bool issetServeType = true;

        
        private void ServeType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.issetServeType)
                this.ServeTypeChanged(-1);
        }
        /// <summary>
        /// 服务方式变化
        /// </summary>
        /// <param name="servetype">值为-1表示取下拉框当前选中的服务方式</param>
        private void ServeTypeChanged(int servetype = -1)
        {
            // The -1 default reads the combo box's current value. Any other argument is used as
            // the mode code directly.
            switch (servetype == -1 ? ServeType.SelectedValue.ToString() : servetype.ToString())
            {
                //无
                case "0":
                    this.Protl.Visibility = Visibility.Visible;
                    this.NoProt.Visibility = Visibility.Visible;
                    this.Prob.Visibility = Visibility.Visible;

                    this.Prot.Visibility = Visibility.Hidden;
                    this.AMoneytl.Visibility = Visibility.Hidden;
                    this.AMoneyt.Visibility = Visibility.Hidden;
                    this.AMoneyb.Visibility = Visibility.Hidden;
                    this.productInfo.servetype = 0;
                    break;
                //消费金额
                case "1":
                    this.Protl.Visibility = Visibility.Hidden;
                    this.Prot.Visibility = Visibility.Hidden;
                    this.Prob.Visibility = Visibility.Hidden;
                    this.NoProt.Visibility = Visibility.Hidden;
                    this.AMoneytl.Visibility = Visibility.Visible;
                    this.AMoneyt.Visibility = Visibility.Visible;
                    this.AMoneyb.Visibility = Visibility.Visible;
                    this.productInfo.servetype = 1;

                    // The amount box is refilled from productInfo only when an explicit positive
                    // mode is passed. Selection events pass -1, so changing the combo box leaves
                    // the typed text as it is.
                    if (servetype > 0)
                    {
                        this.AMoneyt.Text = this.productInfo.servetype == 1 ? this.productInfo.serveamt.ToString() : "";
                    }
                    break;
                //打折
                case "2":
                    this.Protl.Visibility = Visibility.Visible;
                    this.Prot.Visibility = Visibility.Visible;
                    this.Prob.Visibility = Visibility.Visible;

                    this.NoProt.Visibility = Visibility.Hidden;
                    this.AMoneytl.Visibility = Visibility.Hidden;
                    this.AMoneyt.Visibility = Visibility.Hidden;
                    this.AMoneyb.Visibility = Visibility.Hidden;
                    this.productInfo.servetype = 2;

                    if (servetype > 0)
                    {
                        this.Protext.Text = this.productInfo.servetype == 2 ? this.productInfo.serveamt.ToString() : "";
                    }
                    break;
            }
        }

        /// <summary>
        /// 绑定服务方式
        /// </summary>
        public void BindingServeType()
        {
            // The DicCode strings "0", "1" and "2" match the case labels in ServeTypeChanged and
            // are the values SelectedValue returns.
            var dictionary = new List<Sys_Dictionary>();
            dictionary.Insert(0, new Sys_Dictionary { DicValue = "体验金", DicCode = "0" });
            dictionary.Insert(1, new Sys_Dictionary { DicValue = "消费金", DicCode = "1" });
            dictionary.Insert(2, new Sys_Dictionary { DicValue = "折扣", DicCode = "2" });
            this.ServeType.ItemsSource = dictionary;
            this.issetServeType = false;
            ServeType.SelectedValue = (this.productInfo.servetype).ToString();
            // Passing 0 forces the "0" layout and sets servetype to 0, whatever value was selected
            // on the line before.
            this.ServeTypeChanged(0);
            this.issetServeType = true;
        }
        private void BtnShortCutSave_Click(object sender, RoutedEventArgs e)
        {
            // At least one setting checkbox must be ticked. Otherwise the dictionary would carry
            // only typeid and nothing to change.
            if (this.chxStopFlag.IsChecked == false && this.chxDscFlag.IsChecked == false && this.chxEditNumFlag.IsChecked == false && this.chxSuitFlag.IsChecked == false
             && this.chxCurFlag.IsChecked == false && this.chxLabelFlag.IsChecked == false && this.chxPrintFlag.IsChecked == false
             && this.chxServeType.IsChecked == false && this.chxScanFlag.IsChecked == false)
            {
                CMessageBox.Show("请选择了一个设置项目进行批量设定！");
                return;
            }
            var strtypename = "";
            // Resolves the type name for the confirmation text. For example, TypeID 0 matches the
            // added "无" entry. A TypeID missing from the list leaves the name empty and aborts the
            // save.
            var obj = ProductTypeList.FirstOrDefault(t => t.ID == this.productInfo.TypeID);
            if (obj != null)
            {
                strtypename = obj.Name;
            }
            if (string.IsNullOrWhiteSpace(strtypename))
            {
                CMessageBox.Show("批量的类型获取失败！");
                return;
            }
            var msg = "您确定批量全部『" + strtypename + "』全部商品设置为以下内容吗？";
            var Result = CMessageBox.Show(msg, "提示", CMessageBoxButton.YesNO);
            if (Result == CMessageBoxResult.No)
            {
                return;
            }
            // Keys are lower-case column-style names, each added at most once, so Dictionary.Add
            // never meets a duplicate key here.
            var queryDic = new Dictionary<string, int>();
            if (this.chxStopFlag.IsChecked == true)
            {
                queryDic.Add("stopflag", this.productInfo.StopFlag);
            }
            if (this.chxDscFlag.IsChecked == true)
            {
                queryDic.Add("dscflag", this.productInfo.DscFlag);
            }
            if (this.chxEditNumFlag.IsChecked == true)
            {
                queryDic.Add("editnumflag", this.productInfo.EditNumFlag);
            }
            if (this.chxSuitFlag.IsChecked == true)
            {
                queryDic.Add("suitflag", this.productInfo.SuitFlag);
            }
            if (this.chxCurFlag.IsChecked == true)
            {
                queryDic.Add("curflag", this.productInfo.CurFlag);
            }
            if (this.chxLabelFlag.IsChecked == true)
            {
                queryDic.Add("labelflag", this.productInfo.LabelFlag);
            }
            if (this.chxPrintFlag.IsChecked == true)
            {
                queryDic.Add("printflag", this.productInfo.PrintFlag);
            }
            if (this.chxScanFlag.IsChecked == true)
            {
                queryDic.Add("scanflag", this.productInfo.ScanFlag);
            }
            //服务方式
            if (this.chxServeType.IsChecked == true)
            {
               if (this.productInfo.servetype == 2)
               {
                   uint pro;
                   // Discount mode is checked again from the box text on save, accepting only
                   // whole numbers 1 to 99. Empty text, 0, 100 and above, and anything unparsable
                   // all stop the save.
                   if (!uint.TryParse(this.Protext.Text, out pro) || pro == 0 || pro >= 100)
                   {
                       CMessageBox.Show("请输入有效的折扣！");
                       return;
                   }
                   this.productInfo.serveamt = pro;
               }
               // servetype and serveamt are always sent together, so consumption mode sends the
               // last nonzero amount kept by AMoneyt_TextChanged.
               queryDic.Add("servetype", this.productInfo.servetype);
               queryDic.Add("serveamt", Convert.ToInt32(this.productInfo.serveamt));
            }

            // typeid is always added last and is the filter for which products the batch change
            // applies to.
            queryDic.Add("typeid", this.productInfo.TypeID);
            // If the request returns 0 or less, the window stays open with no message, so the user
            // can retry.
            if (ClientSynRequest.ProductBatchModify(queryDic) > 0)
            {
                this.DialogResult = true;
                this.Close();
            }
        }

        private void BtnShortCutCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void txPreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // The pattern tests only the newly typed chunk, not the whole box text. Non-digit
            // input is cancelled by marking the event handled.
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("^[0-9]*$");
            if (!re.IsMatch(e.Text))
            {
                e.Handled = true;
                return;
            }
            if (!(string.IsNullOrWhiteSpace(e.Text) || 0 <= Convert.ToUInt32(e.Text)) || Convert.ToUInt32(e.Text) > 100)
            {
                e.Handled = true;
            }
            e.Handled = false;
        }
        private void tx_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Space is blocked at key-down so the numeric boxes do not receive blanks.
            if (e.Key == System.Windows.Input.Key.Space) e.Handled = true;
        }

        private void AMoneyt_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("^[0-9]*$");
            if (!re.IsMatch(e.Text))
            {
                e.Handled = true;
            }
            else e.Handled = false;
        }

        /// <summary>
        /// Only values 1 to 99 update serveamt, and anything else keeps the last valid value.
        /// Typing 1, 5, 0 leaves serveamt at 15 until the save check rejects the text "150".
        /// </summary>
        private void Protext_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(this.Protext.Text))
            {
                uint pro;
                if (uint.TryParse(this.Protext.Text, out pro) && pro > 0 && pro < 100)
                {
                    this.productInfo.serveamt = pro;
                }
            }
        }

        private void AMoneyt_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(this.AMoneyt.Text))
            {
                uint amount;
                // Clearing the box or entering 0 leaves serveamt at its previous nonzero value,
                // which is what save then sends.
                if (uint.TryParse(this.AMoneyt.Text, out amount) && amount != 0)
                {
                    this.productInfo.serveamt = amount;
                }
            }
        }
    }
}
