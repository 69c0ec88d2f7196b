/*
 * Code-behind for a dialog that creates or edits one printer record, either a kitchen printer or a
 * cashier printer, chosen by the bKTD flag given to a constructor. The constructor picks insert or
 * update mode and fills printInfo, the object the dialog edits. Window_Loaded then loads the
 * option lists, fills the character-count box and shows or hides controls for the chosen mode. The
 * check-box and combo handlers keep the style list, title and derived fields in step as the user
 * edits. The Save button checks the main-machine rule, then Save validates, fills defaults and
 * writes the record through DbService before closing with a true DialogResult.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// Printer.xaml 的交互逻辑
    /// </summary>
   
    public partial class Printer
    {
        private string _title;
        /// <summary>
        /// Each bindable property here follows one pattern: the setter stores the value, then calls
        /// NotifyPropertyChanged with the property's own name, so the name string must match the
        /// property name exactly.
        /// </summary>
        public virtual string title
        {
            get { return _title; }
            set
            {
                _title = value;
                NotifyPropertyChanged("title");
            }
        }

        private int _CDDKTDRepType = 0;
        /// <summary>
        /// Set only by comboRepName_SelectionChanged, to 0 for the first kitchen style or an empty
        /// selection and to 1 for any other style.
        /// </summary>
        public virtual int CDDKTDRepType
        {
            get { return _CDDKTDRepType; }
            set
            {
                _CDDKTDRepType = value;
                NotifyPropertyChanged("CDDKTDRepType");
            }
        }

        private int _CDDKTDPrnType = 0;
        public virtual int CDDKTDPrnType
        {
            get { return _CDDKTDPrnType; }
            set
            {
                _CDDKTDPrnType = value;
                NotifyPropertyChanged("CDDKTDPrnType");
            }
        }

        //点击打开窗体时传入的打印项相关信息
        private bool _bShowExisted = false;//是否是新增
        /// <summary>
        /// Decides the mode everywhere else: which controls Window_Loaded shows, which style list
        /// is loaded, the default title, the ZDID value and whether the main-machine check in the
        /// save handler applies.
        /// </summary>
        private bool _bKTDView = false;//是否显示出单
        private printInfo _printInfo;
        public printInfo printInfo
        {
            get { return _printInfo; }
            set
            {
                _printInfo = value;
                NotifyPropertyChanged("printInfo");
            }
        }
        /// <summary>
        /// Creates a new record: _bShowExisted is set true, which Save reads as "insert" despite
        /// the field's name. In kitchen mode the new printInfo starts with PrintType 4 and PrintWay
        /// 2 before the window is built.
        /// </summary>
        public Printer(bool bKTD)
        {
            _bShowExisted = true;
            _bKTDView = bKTD;
            this.printInfo = new printInfo();
            if (bKTD)
            {
                this.printInfo.PrintType = 4;
                this.printInfo.PrintWay = 2;
            }
            title = Constants.AddPrinter;
            this.InitializeComponent();
        }

        /// <summary>
        /// Edits a record: the dialog works on whatever info.DeepClone() returns, not on info
        /// itself, and Save later updates it. A null info throws NullReferenceException here.
        /// </summary>
        public Printer(printInfo info, bool bKTD)
        {
            _bShowExisted = false;
            _bKTDView = bKTD;
            this.printInfo = info.DeepClone();
            title = Constants.EidtPrinter;
            this.InitializeComponent();
        }


        #region 打印机类型相关

        /// <summary>
        /// 打印机类型列表
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<hardWareInfo> _PrinterTypeList;
        public System.Collections.ObjectModel.ObservableCollection<hardWareInfo> PrinterTypeList
        {
            get
            {
                return _PrinterTypeList;
            }
            set
            {
                _PrinterTypeList = value;
                NotifyPropertyChanged("PrinterTypeList");
            }
        }


        /// <summary>
        /// 厨打打印机样式列表
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<string> _PrinRepNameList;
        /// <summary>
        /// Loaded in Window_Loaded with list 2 for kitchen mode and list 1 otherwise, then reloaded
        /// by the checkByTable, checkByProd and check4 handlers whenever the print grouping
        /// changes.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> PrinRepNameList
        {
            get
            {
                return _PrinRepNameList;
            }
            set
            {
                _PrinRepNameList = value;
                NotifyPropertyChanged("PrinRepNameList");
            }
        }

        /// <summary>
        /// 端口类型列表
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<string> _RepPortTypeList;
        public System.Collections.ObjectModel.ObservableCollection<string> RepPortTypeList
        {
            get
            {
                return _RepPortTypeList;
            }
            set
            {
                _RepPortTypeList = value;
                NotifyPropertyChanged("RepPortTypeList");
            }
        }


        /// <summary>
        /// 打印机宽度列表
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<int> _PrinterPageTypeList;
        public System.Collections.ObjectModel.ObservableCollection<int> PrinterPageTypeList
        {
            get
            {
                return _PrinterPageTypeList;
            }
            set
            {
                _PrinterPageTypeList = value;
                NotifyPropertyChanged("PrinterPageTypeList");
            }
        }




        /// <summary>
        /// 驱动打印机列表
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<string> _DriverPrnNameList;
        public System.Collections.ObjectModel.ObservableCollection<string> DriverPrnNameList
        {
            get
            {
                return _DriverPrnNameList;
            }
            set
            {
                _DriverPrnNameList = value;
                NotifyPropertyChanged("DriverPrnNameList");
            }
        }

        #endregion

        #region 事件

        /// <summary>
        /// Runs once when the window loads. The lists are assigned before any mode-specific code
        /// runs, and the title default matches the one Save applies, so a blank title shows as
        /// kitchen or cashier from the start.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.PrinterTypeList = DeviceService.GetPrinterTypeList();//打印机类型
            this.RepPortTypeList = PrnRepService.GetItemRepPortType();//端口类型
            this.PrinterPageTypeList = DeviceService.GetPrinterPageTypeList();//打印机纸张宽度
            this.DriverPrnNameList = PrnRepService.GetLabelPrnName();//标签驱动打印机
            txtPageCharNum.Text = printInfo.PageCharNum.ToString();

            if (string.IsNullOrWhiteSpace(printInfo.PrintTitle))
            {
                if (_bKTDView)
                {
                    printInfo.PrintTitle = "厨打";
                }
                else
                {
                    printInfo.PrintTitle = "收银";
                }
            }

            // In kitchen mode the cashier controls (sign type, print type info, check1, check3,
            // checkByProd) are hidden, and check4 and checkByTable lose their margins so the
            // remaining boxes line up.
            if (_bKTDView)
            {
                //不配置收银单出单方式
                pnlSignType.Visibility = Visibility.Collapsed;
                txtSignType.Visibility = Visibility.Collapsed;
                pnlPrnTypeInfo.Visibility = Visibility.Collapsed;
                txtPrnTypeInfo.Visibility = Visibility.Collapsed;

                check1.Visibility = Visibility.Collapsed;
                check3.Visibility = Visibility.Collapsed;
                this.check4.Visibility = Visibility.Visible;
                this.check4.Margin = new System.Windows.Thickness(0);

                this.checkByProd.Visibility = Visibility.Collapsed;
                this.checkByTable.Margin = new System.Windows.Thickness(0);
                this.PrinRepNameList = PrnRepService.GetPrinRepNameList(2);
            }
            else
            {
                check1.Visibility = Visibility.Visible;
                check3.Visibility = Visibility.Visible;
                this.check4.Visibility = Visibility.Collapsed;
                pnlSignType.Visibility = Visibility.Visible;
                txtSignType.Visibility = Visibility.Visible;
                pnlPrnTypeInfo.Visibility = Visibility.Visible;
                txtPrnTypeInfo.Visibility = Visibility.Visible;

                this.PrinRepNameList = PrnRepService.GetPrinRepNameList(1);
            }
            // Only a ChkStatus of exactly 1 ticks the box; 0 or any other value leaves it clear.
            if (printInfo.ChkStatus == 1)
            {
                this.bchxChkStatus.IsChecked = true;
            }
            else
            {
                this.bchxChkStatus.IsChecked = false;
            }
        }

        private void BtnShortCutCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// On a machine that is not the main one, only kitchen printers may be saved; a cashier
        /// printer there gets a warning and the dialog stays open. The dialog closes only when Save
        /// returns a positive value.
        /// </summary>
        private void BtnShortCutSave_Click(object sender, RoutedEventArgs e)
        {
            if (BaseService.GetMainMachine(AppContext.CurrentSession.SID) != Constants.MainMach && this._bKTDView == false)
            {
                CMessageBox.Show(Constants.EditMainMachCPrintWarning);
                return;
            }
            if (Save() > 0)
            {
                DialogResult = true;
                Close();
            }
        }

        /// <summary>
        /// Returns -1 on the first failed check and 1 after the write. Checks run in a fixed order.
        /// ChkStatus and PageCharNum are written into printInfo before the name check, so a save
        /// that fails later still leaves those two changes in the edited object.
        /// </summary>
        private int Save()
        {
            if (!string.IsNullOrWhiteSpace(txtPageCharNum.Text))
            {
                // Non-numeric text or values above 32767 show the message and stop the save. Blank text
                // keeps the current PageCharNum, so the zero check below catches a blank box only
                // when that value is 0.
                short nPageCharNum;
                if (!short.TryParse(txtPageCharNum.Text.Trim(), out nPageCharNum))
                {
                    CMessageBox.Show("打印机汉字数值不能为空，且必须大于0");
                    return -1;
                }
                printInfo.PageCharNum = nPageCharNum;
            }
            if (printInfo.PageCharNum == 0)
            {
                CMessageBox.Show("打印机汉字数值不能为空，且必须大于0");
                return -1;
            }

            // A null IsChecked counts as unchecked here, so it stores 0.
            if (this.bchxChkStatus.IsChecked == true)
            {
                printInfo.ChkStatus = 1;
            }
            else
            {
                printInfo.ChkStatus = 0;
            }
            
            if (string.IsNullOrWhiteSpace(printInfo.Name))
            {
                CMessageBox.Show(Constants.InputNameFirst);
                return -1;
            }

            if (string.IsNullOrWhiteSpace(printInfo.PrintTitle))
            {
                if (_bKTDView)
                {
                    printInfo.PrintTitle = "厨打";
                }
                else
                {
                    printInfo.PrintTitle = "收银";
                }
            }

            if (string.IsNullOrWhiteSpace(printInfo.Port))
            {
                CMessageBox.Show(Constants.InputPortFirst);
                return -1;
            }

            // The connection type is taken from the combo's displayed text, so the comparison
            // depends on that text matching the Constants strings exactly.
            if (comboPrnType.Text == Constants.NetPrinter && string.IsNullOrWhiteSpace(printInfo.IP))//判断打印机连接方式
            {
                CMessageBox.Show("选择【网络打印机】，IP地址不能为空！");
                return -1;
            }

            if (comboPrnType.Text == Constants.DriverPrinter && printInfo.sPrinterName == "-1")
            {
                CMessageBox.Show("选择【驱动打印机】，要选择系统已安装打印机！");
                return -1;
            }
            if (printInfo.sPrnRepName == "-1" && comboPrnType.Text == Constants.LocalPrinter)
            {
                CMessageBox.Show("[驱动打印机]的样式不能为空！！");
                return -1;
            }

            if (string.IsNullOrWhiteSpace(printInfo.StatusCmd))
            {
                printInfo.StatusCmd = "ESC V";
            }

            // Zero and negative print counts both become 1.
            if (!(printInfo.PrintTimes > 0))
            { printInfo.PrintTimes = 1; }


            printInfo.SID = AppContext.CurrentSession.SID;
            // 厨打队列按 PrinterPortType 选网口（填了 IP）或驱动，SavePrintLogOld 按 ZDID 分单：
            // 厨打 1，收银 0（桌台模式 2 时为 -1）
            printInfo.PrinterPortType = string.IsNullOrWhiteSpace(printInfo.IP) ? 0 : 1;
            // Kitchen mode or check3 sets ZDID to 1. Otherwise check1 or check2 sets 0, or -1 when
            // the table mode setting equals the AppOrder value as text. With none of these ticked,
            // ZDID keeps the value it already had.
            if (_bKTDView || check3.IsChecked == true)
            {
                printInfo.ZDID = 1;
            }
            else if (check1.IsChecked == true || check2.IsChecked == true)
            {
                printInfo.ZDID = BaseService.GetShowTableMode(printInfo.SID) == ((int)ShowTableMode.AppOrder).ToString() ? -1 : 0;
            }
            // int.Parse throws if the login user id is not a whole number. Such an exception ends
            // the save without a message.
            printInfo.UpdateID = int.Parse(BaseService.GetLoginUserId());
            // true comes from the no-record constructor, so a new record is inserted; an edited
            // record is updated.
            if (_bShowExisted)
            {
                DbService.InsertPrintInfo(printInfo);
            }
            else
            {
                DbService.UpdatePrintInfo(printInfo);
            }
            CMessageBox.Show(Constants.SaveSuccess);
            return 1;
        }


        /// <summary>
        /// Presets the character count and status check from the chosen paper width, for example 58
        /// gives 8 characters with the status check off, and 80 gives 12 with it on. Widths other
        /// than 58, 76 and 80 leave both controls as they are.
        /// </summary>
        private void comboPrnWitdh_Selected(object sender, SelectionChangedEventArgs e)
        {
            switch (printInfo.PageType)
            {
                case 58://58mm热敏打印
                    this.txtPageCharNum.Text = "8";
                    this.bchxChkStatus.IsChecked = false; ;
                    break;
                case 76:
                    this.txtPageCharNum.Text = "10";
                    this.bchxChkStatus.IsChecked = true;
                    break;
                case 80://80mm热敏打印
                    this.txtPageCharNum.Text = "12"; ;
                    this.bchxChkStatus.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// Assigning IsChecked true here has no further effect, because the box is already checked
        /// when this event fires. Only new records get the cashier title; an edited record keeps
        /// its own title.
        /// </summary>
        private void checkByTable_Checked(object sender, RoutedEventArgs e)
        {
            this.checkByTable.IsChecked = true;
            this.PrinRepNameList = PrnRepService.GetPrinRepNameList(1);
            if (_bShowExisted)
            { this.printInfo.PrintTitle = "收银"; }
        }

        /// <summary>
        /// Same as the by-table handler, but sets the kitchen title for new records. It loads list
        /// 1, not the kitchen list 2.
        /// </summary>
        private void checkByProd_Checked(object sender, RoutedEventArgs e)
        {
            this.checkByProd.IsChecked = true;
            this.PrinRepNameList = PrnRepService.GetPrinRepNameList(1);
            if (_bShowExisted)
            { this.printInfo.PrintTitle = "厨打"; }
        }

        /// <summary>
        /// If checkByTable was unchecked, setting it raises its Checked handler first, which loads
        /// list 1 and, for a new record, sets the cashier title. The next line then replaces list 1
        /// with list 2, so kitchen styles end up shown.
        /// </summary>
        private void check4_Checked(object sender, RoutedEventArgs e)
        {
            this.checkByTable.IsChecked = true;
            this.PrinRepNameList = PrnRepService.GetPrinRepNameList(2);
        }

        /// <summary>
        /// 厨打样式改变时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboRepName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Convert.ToString turns a null selection into an empty string, so clearing the combo
            // also yields type 0. For example, "厨打样式1" gives 0 and any other style name gives 1.
            string sSty = "";
            sSty = Convert.ToString(comboRepName.SelectedValue);
            if (sSty == "厨打样式1" || string.IsNullOrWhiteSpace(sSty))
            {
                CDDKTDRepType = 0;
            }
            else
            {
                CDDKTDRepType = 1;
            }
        }
        #endregion

        private void check5_Checked(object sender, RoutedEventArgs e)
        {

        }

    }
}
