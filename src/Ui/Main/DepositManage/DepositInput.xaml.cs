/*
 * A dialog for taking a deposit against a table's bill. It loads the print setting and the
 * existing deposit total when shown. The on-screen keypad builds an amount in TxtNow, and each
 * payment button passes a tag to ShortCutProc. ShortCutProc checks the amount and resolves a
 * payway, either directly for cash or through a modal payment dialog. It then calls SaveDeposit,
 * which closes the window with DialogResult true on success. Only after that check passes does
 * ShortCutProc print the receipt, if PrintFlag is set.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Controls;

namespace ZalroDex.Ui.Main.DepositManage
{
    /// <summary>
    /// DepositInput 的交互逻辑
    /// </summary>
    public partial class DepositInput : NewWindow
    {
        /// <summary>
        /// The table bill passed in by the caller. Its SaleID, ID, Name, BillNo, Code and
        /// TableDepositAmount feed the load query, the saved record and the printed receipt.
        /// </summary>
        private tableInfo curTable;//当前餐台单
        public DepositInput(tableInfo info)
        {
            InitializeComponent();
            curTable = info;          
        }
        #region Attribute
        private bool _PrintFlag = true;
        /// <summary>
        /// Whether a receipt is printed after a successful save. It is loaded from the per-store
        /// setting in Window_Loaded and written back as "1" or "0" by cbxChgPrint_Click.
        /// </summary>
        public virtual bool PrintFlag
        {
            get { return _PrintFlag; }
            set { _PrintFlag = value; NotifyPropertyChanged("PrintFlag"); }
        }

        private decimal _totalAmt = 0;
        /// <summary>
        /// The deposit total already recorded for this sale. It is raised through
        /// NotifyPropertyChanged so bound controls can show it.
        /// </summary>
        public virtual decimal totalAmt
        {
            get { return _totalAmt; }
            set { _totalAmt = value; NotifyPropertyChanged("totalAmt"); }
        }
        #endregion
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            TxtNow.Focus();

            // The stored setting must parse as an integer, or int.Parse throws here. Only the
            // value 1 enables printing, so "0" or "2" both leave it off.
            PrintFlag = int.Parse(BaseService.GetDepositInputPrintFlag(GlobalData.SID)) == 1 ? true : false;

            // The total is looked up by the table's SaleID, so it covers deposits already saved
            // against the same sale.
            totalAmt = DepositService.GetOrgDepositTotalAmt(curTable.SaleID);

        }

        #region 键盘输入
        /// <summary>
        /// Appends the key's text to the amount box, so "00" adds two zeros at once. A leading "+"
        /// is dropped while the box is empty or whitespace. The caret is moved to the end
        /// afterwards, so the next key also appends there.
        /// </summary>
        private void NumKeyClick(string a)
        {
            if (!String.IsNullOrWhiteSpace(TxtNow.Text))
            {
                TxtNow.Text += a;
            }
            else
            {
                if (a != "+") //第一个符号不能为加号
                {
                    TxtNow.Text += a;
                }
            }

            TxtNow.SelectionStart = TxtNow.Text.Length;
            TxtNow.Focus();
        }
        private void num1_Click(object sender, RoutedEventArgs e)
        {
            NumKeyClick("1");

        }
        private void num2_Click(object sender, RoutedEventArgs e)
        {

            NumKeyClick("2");
        }
        private void num3_Click(object sender, RoutedEventArgs e)
        {

            NumKeyClick("3");

        }
        private void num4_Click(object sender, RoutedEventArgs e)
        {

            NumKeyClick("4");

        }
        private void num5_Click(object sender, RoutedEventArgs e)
        {

            NumKeyClick("5");

        }
        private void num6_Click(object sender, RoutedEventArgs e)
        {

            NumKeyClick("6");

        }
        private void num7_Click(object sender, RoutedEventArgs e)
        {

            NumKeyClick("7");

        }
        private void num8_Click(object sender, RoutedEventArgs e)
        {

            NumKeyClick("8");

        }
        private void num9_Click(object sender, RoutedEventArgs e)
        {

            NumKeyClick("9");

        }
        private void num0_Click(object sender, RoutedEventArgs e)
        {

            NumKeyClick("0");
        }

        private void num00_Click(object sender, RoutedEventArgs e)
        {

            NumKeyClick("00");
        }

        private void point_Click(object sender, RoutedEventArgs e)
        {

            NumKeyClick(".");
        }

        /// <summary>
        /// Preset-amount buttons replace any typed text with a fixed value (here 100) and hand
        /// their own tag to ShortCutProc. ShortCutProc re-parses the box, so the same amount limits
        /// apply as for typed input.
        /// </summary>
        private void BtnKeyD_Click(object sender, RoutedEventArgs e)
        {
            TxtNow.Text = 100.ToString();
            ShortCutProc("d");
        }

        private void BtnKeyC_Click(object sender, RoutedEventArgs e)
        {
            TxtNow.Text = 10.ToString();
            ShortCutProc("c");
        }

        private void BtnKeyE_Click(object sender, RoutedEventArgs e)
        {
            TxtNow.Text = 20.ToString();
            ShortCutProc("e");
        }

        private void BtnKeyF_Click(object sender, RoutedEventArgs e)
        {
            TxtNow.Text = 50.ToString();
            ShortCutProc("f");
        }
        /// <summary>
        /// Clears the amount. A later ShortCutProc call then parses nothing, gets 0 and shows the
        /// enter-amount message.
        /// </summary>
        void keyclear_Click(object sender, RoutedEventArgs e)
        {
            TxtNow.Text = "";
        }
        #endregion

        #region 快捷功能
        /// <summary>
        /// The payment method comes from the button's Tag. A sender that is not a Button is
        /// ignored.
        /// </summary>
        private void BtnShortCut_Click(object sender, RoutedEventArgs e)
        {
            Button Btn = sender as Button;
            if (Btn == null) { return; }
            ShortCutProc(Btn.Tag.ToString());
          
        }

        private void BtnOtherPayWay_Click(object sender, RoutedEventArgs e)
        {
            Button Btn = sender as Button;
            if (Btn == null) { return; }
            ShortCutProc(Btn.Tag.ToString());
        }

        /// <summary>
        /// 快捷方式处理
        /// </summary>
        /// <param name="tag"></param>
        private void ShortCutProc(string tag)
        {
            // When TryParse fails, payamt is left at 0, so text like "." or "1.2.3" is caught by
            // the <= 0 check below. Valid amounts run from just above 0 up to and including
            // MaxPriceNumber; for example, 50.5 passes if the maximum is larger.
            decimal payamt;
            decimal.TryParse(TxtNow.Text, out payamt);
            if (payamt <= 0)
            {
                CMessageBox.Show("请输入你的付款金额.");
                return;
            }
            else if (payamt > Constants.MaxPriceNumber)
            {
                CMessageBox.Show("收款金额不要超过" + Constants.MaxPriceNumber.ToString());
                return;
            }
            paywayInfo payinfo = null;
            // Tag "a" is cash and reads the cash payway straight from the database, with no
            // dialog.
            if (tag == "a")//现金
            {
                //保存数据
                payinfo = DbService.GetPayWay(Constants.PAY_CASH);
            }
            else if (tag == "b" || tag == "i") //微信支付
            {
                string terminalsn = BaseService.GetWoSaiTerminalSN(GlobalData.SID);
                string terminalkey = BaseService.GetWoSaiTerminalKey(GlobalData.SID);
                // The block applies only when the terminal SN or key is blank and the wechat
                // terminal flag is also "0". If either credential is present, or the flag has any
                // other value, the flow goes on to the payment dialog.
                if (string.IsNullOrWhiteSpace(terminalsn) || string.IsNullOrWhiteSpace(terminalkey))
                {
                    if (BaseService.GetWechatTerminalFlag(GlobalData.SID) == "0")
                    {
                        CMessageBox.Show("请先去【设置管理】的【终端管理】配置触点和密钥.");
                        return;
                    }
                }

                if (tag == "b")
                {

                    // The dialog is modal and kept in GlobalData. Its PayOKFlag and PayWayInfo are
                    // read only after ShowDialog returns, and a cancelled or failed payment ends
                    // the flow without saving.
                    GlobalData.weChat = new WeChat("订金支付", payamt);
                    GlobalData.weChat.ShowDialog();
                    //调用微信的验证页面
                    if (GlobalData.weChat.PayOKFlag)
                    {
                        payinfo = GlobalData.weChat.PayWayInfo;
                    }
                    else
                    {
                        return;
                    }
                }
                else if (tag == "i")  //支付宝支付
                {
                    GlobalData.alipay = new Alipay("订金支付", payamt);
                    GlobalData.alipay.ShowDialog();
                    //调用支付宝的验证页面
                    if (GlobalData.alipay.PayOKFlag)
                    {
                        payinfo = GlobalData.alipay.PayWayInfo;
                    }
                    else
                    {
                        return;
                    }
                }

            }
            else if (tag == "j") //其它付款方式
            {
                // Tag "j" opens the other-payment picker for the deposit pay type. Only an
                // explicit false from ShowDialog stops here; otherwise the chosen paymethod is
                // used if it is not null.
                GlobalData.OtherPayWay = new OtherPayWay(Constants.PAYTYPE_DEPOSIT);
                GlobalData.OtherPayWay.MethodFor = "订金支付";
                if (GlobalData.OtherPayWay.ShowDialog() == false) { return; }

                if (GlobalData.OtherPayWay.paymethod != null) { payinfo = GlobalData.OtherPayWay.paymethod; }
            }
            //保存信息
            if (payinfo == null)
            {
                CMessageBox.Show("未能获取到支付方式信息.");
                return;
            }
            else
            {
                // SaveDeposit signals success only by setting DialogResult to true, so the check
                // below is how a failed save is detected. Printing therefore happens only after
                // the record is stored.
                SaveDeposit(payinfo, payamt);
                if (this.DialogResult != true)
                {
                    CMessageBox.Show("订金保存失败.");
                    return;
                }
                if (PrintFlag)
                {
                    PrnDepositInputInfo(payamt);
                }
            }
        }
        #endregion

        /// <summary>
        /// 打印单据
        /// </summary>
        public void PrnDepositInputInfo(decimal payamt)
        {
            // Builds the receipt as a list of lines, each with its own font number and a flag for
            // bold (iSolid) text, and sends them to PrnRepService in one call. ReceiptLength must
            // parse as an integer, or int.Parse throws before anything prints.
            List<PrnTicketInfo> mPrnTicketInfolist = new List<PrnTicketInfo>();

            PrnTicketInfo xPrnTicketInfo = new PrnTicketInfo();
            // The store name is centred in 20 fewer columns than the full receipt width and
            // printed in the larger font 12 with iSolid set. The null-conditional leaves the line
            // null when no store name is returned.
            xPrnTicketInfo.sPrnLineStr = BaseService.GetLoginStoreName()?.SubStringByCharCenter(int.Parse(GlobalData.SysParainfo.ReceiptLength) - 20, ",", 1);
            xPrnTicketInfo.iPrnFontNo = 12;
            xPrnTicketInfo.iSolid = 1;
            mPrnTicketInfolist.Add(xPrnTicketInfo);

            xPrnTicketInfo = new PrnTicketInfo();
            xPrnTicketInfo.sPrnLineStr = "-订金-".SubStringByCharCenter(int.Parse(GlobalData.SysParainfo.ReceiptLength), "-", 1);
            xPrnTicketInfo.iPrnFontNo = 8;
            xPrnTicketInfo.iSolid = 0;
            mPrnTicketInfolist.Add(xPrnTicketInfo);

            xPrnTicketInfo = new PrnTicketInfo();
            // Only the time of day is printed, not the date.
            xPrnTicketInfo.sPrnLineStr = "业务时间:" + DateTime.Now.ToString("HH:mm:ss");
            xPrnTicketInfo.iPrnFontNo = 8;
            xPrnTicketInfo.iSolid = 0;
            mPrnTicketInfolist.Add(xPrnTicketInfo);

            xPrnTicketInfo = new PrnTicketInfo();
            xPrnTicketInfo.sPrnLineStr = "操作员:" + BaseService.GetLoginUserName();
            xPrnTicketInfo.iPrnFontNo = 8;
            xPrnTicketInfo.iSolid = 0;
            mPrnTicketInfolist.Add(xPrnTicketInfo);
            xPrnTicketInfo = new PrnTicketInfo();

            xPrnTicketInfo = new PrnTicketInfo();
            xPrnTicketInfo.sPrnLineStr = "业务序号:" + curTable.BillNo;
            xPrnTicketInfo.iPrnFontNo = 8;
            xPrnTicketInfo.iSolid = 0;
            mPrnTicketInfolist.Add(xPrnTicketInfo);
            xPrnTicketInfo = new PrnTicketInfo();

            xPrnTicketInfo.sPrnLineStr = "单  号:" + curTable.Code;
            xPrnTicketInfo.iPrnFontNo = 8;
            xPrnTicketInfo.iSolid = 0;
            mPrnTicketInfolist.Add(xPrnTicketInfo);
            xPrnTicketInfo = new PrnTicketInfo();

            xPrnTicketInfo.sPrnLineStr = "餐  台:" + curTable.Name;
            xPrnTicketInfo.iPrnFontNo = 8;
            xPrnTicketInfo.iSolid = 0;
            mPrnTicketInfolist.Add(xPrnTicketInfo);
            xPrnTicketInfo = new PrnTicketInfo();

            xPrnTicketInfo.sPrnLineStr = "金  额:" + payamt.ToString("0.00");
            xPrnTicketInfo.iPrnFontNo = 8;
            xPrnTicketInfo.iSolid = 0;
            mPrnTicketInfolist.Add(xPrnTicketInfo);
            xPrnTicketInfo = new PrnTicketInfo();

            // The total adds this payment to the table's TableDepositAmount; for example, a prior
            // 30.00 plus 50 prints 80.00. It does not use the totalAmt property loaded at startup.
            xPrnTicketInfo.sPrnLineStr = "合  计:" + (curTable.TableDepositAmount + payamt).ToString("0.00");
            xPrnTicketInfo.iPrnFontNo = 8;
            xPrnTicketInfo.iSolid = 0;
            mPrnTicketInfolist.Add(xPrnTicketInfo);

            xPrnTicketInfo = new PrnTicketInfo();
            xPrnTicketInfo.sPrnLineStr = " ";
            xPrnTicketInfo.iPrnFontNo = 8;
            xPrnTicketInfo.iSolid = 0;
            mPrnTicketInfolist.Add(xPrnTicketInfo);

            xPrnTicketInfo = new PrnTicketInfo();
            xPrnTicketInfo.sPrnLineStr = "--订金--".SubStringByCharCenter(int.Parse(GlobalData.SysParainfo.ReceiptLength), "-", 1);
            xPrnTicketInfo.iPrnFontNo = 8;
            xPrnTicketInfo.iSolid = 0;
            mPrnTicketInfolist.Add(xPrnTicketInfo);

            PrnRepService.PrnTicketInfoList(mPrnTicketInfolist);
        }
        /// <summary>
        /// 保存订金信息
        /// </summary>
        /// <param name="pay"></param>
        public void SaveDeposit(paywayInfo pay, decimal _payamt)
        {
            depositDetailInfo info = new depositDetailInfo()
            {

                spid = GlobalData.SPID,
                sid = GlobalData.SID,
                masterid = curTable.SaleID,
                tableid = curTable.ID,
                tablename = curTable.Name,
                localbillno = curTable.BillNo,
                payid = pay.ID,
                paycode = pay.Code,
                payname = pay.Name,
                payamt = _payamt,
                rate = pay.Rate,
                rramt = _payamt,
                wx_trade = pay.wx_trade,
                wx_client_sn = pay.wx_client_sn,
                wx_refund = pay.wx_refund,
                remark = "",
                status = 1,
                createtime = DateTime.Now,
                operid = int.Parse(BaseService.GetLoginUserId()),
                opername = BaseService.GetLoginUserName(),
                machno =BaseService.GetDeviceCode(GlobalData.SID)

            };
            // Any positive result from Save counts as success. Setting DialogResult on this modal
            // window ends it, and Close follows. A zero or negative result leaves the window open
            // with DialogResult unset.
            if (DepositService.Save(info) > 0)
            {
                this.DialogResult = true;
                this.Close();
                
            }

        }

        private void cbxChgPrint_Click(object sender, RoutedEventArgs e)
        {
            // Stores the current PrintFlag in the "1"/"0" form that Window_Loaded parses on the
            // next open, under the deposit-input print key for this store.
            string isprint = PrintFlag == true ? "1" : "0";
            //保存打印选项
            DbService.InsertSysParams(new Sysparms(GlobalData.SID, Constants.DEPOSITINPUT_PRINT_FLAG, isprint));
        }
    }
}
