/*
 * Adjusts the sale's amounts while the payment window is open. It partly refunds a scanned
 * ShouQianBa payment when the order total goes down, and works out a full-cut discount from the
 * main window's bill items. It also applies settled deposits to the amount still due, and moves
 * earlier favourable-pay amounts into the discount for restaurant temp payments. The methods share
 * SaleMaster, SalePayWayList and TotalDecAmount, and those that change amounts end by calling
 * GetPayText so the shown text matches. Each one first checks a switch from
 * CurrentSession.SysParainfo or BaseService, or a condition on the sale, before it changes
 * anything.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalroDex.Common;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using System.Threading.Tasks;
using System.Windows.Media.Animation;
using TAlex.WPF.Controls;
using CurrentSession = AppContext.CurrentSession;
using FileLogger = Diagnostics2.FileLogger;

namespace ZalroDex.Ui.Main
{
    public partial class Payment : NewWindow
    {

        /// <param name="reduceAmount">减小的金额</param>
        private int wosai_refund(decimal reduceAmount)
        {
            // Returns 1 only after a successful refund. Every other path returns -1, including
            // when the user declines, the terminal is not configured, the platform does not match,
            // the refund fails, or no payment matches.
            string text = "确认要重新调整订单金额减少" + reduceAmount.ToString("c2") + "吗?";
            var ret = CMessageBox.Show(text, "确认", CMessageBoxButton.YesNO);
            if (ret != CMessageBoxResult.Yes) return -1;
            string terminalSN = BaseService.GetWoSaiTerminalSN(CurrentSession.SID);
            string terminalSecretKey = BaseService.GetWoSaiTerminalKey(CurrentSession.SID);

            if (string.IsNullOrWhiteSpace(terminalSN) || string.IsNullOrWhiteSpace(terminalSecretKey))
            {
                CMessageBox.Show("未配置收钱吧元境设备参数，请联系管理人员");
                return -1;
            }
            if (BaseService.PaymentPlatform != EnumPaymentPlatform.ShouQianBa)
            {
                CMessageBox.Show("收钱吧场景不匹配");
                return -1;
            }
            // Uses the first scanned payment (AppPayFlag 1) whose RRAmt covers the whole
            // reduction, and returns on that match whether the refund succeeds or fails. A
            // reduction is never split across several payments.
            foreach (var payItem in SalePayWayList)
            {
                if (payItem.AppPayFlag == 1 && payItem.RRAmt >= reduceAmount)
                {
                    // The platform gets the amount in cents as text, so a reduction of 12.34 is
                    // sent as "1234".
                    var amountInCents = Convert.ToInt32(reduceAmount * 100).ToString();
                    // The refund number is the local time down to the second.
                    var refundno = DateTime.Now.ToString("yyyyMMddHHmmss");
                    var refundResult = PaymentService.ShowQianBav2_refund(payItem.wx_trade, refundno, amountInCents);
                    if (refundResult.Success)
                    {
                        string logText = "scan按照左付款金额PayAmt" + payItem.PayAmt + "右付款金额RRAmt" + SaleMaster.Amt + "按照左付款金额扣除PayAmt售价Amt" + reduceAmount + "，发起退款";
                        FileLogger.NotesToFile(logText);
                        // The pay line, the line's RRAmt and the master RRAmt all drop by the same
                        // amount. DueinAmt is then set to 0 rather than worked out again.
                        payItem.PayAmt -= reduceAmount;
                        payItem.RRAmt -= reduceAmount;
                        SaleMaster.RRAmt -= reduceAmount;
                        SaleMaster.DueinAmt = 0;
                        GetPayText();
                        return 1;
                    }
                    CMessageBox.Show("退款发生错误：" + refundResult.Message);
                    return -1;
                }
            }

            CMessageBox.Show("没有可退款" + reduceAmount.ToString("c2") + "的收钱吧付款记录");
            return -1;
        }

        /// <summary>
        /// 满减
        /// </summary>
        private void FullCut()
        {
            decimal totalgoodsamount = 0;   //商品金额
            decimal totalcutamount = 0;     //满减金额
            string bSpecpriceUserFlag = BaseService.GetFullCutSpecPriceJoinFlag(CurrentSession.SID);
            string bpromUserFlag = BaseService.GetFullCutPromJoinFlag(CurrentSession.SID);

            //使用满减标志复位
            boolUseFullCut = false;
            // Special-price, promotion and ordinary amounts are kept apart; CheckFullCut takes the
            // whole total and the special-price and promotion parts it leaves out.
            decimal spectotal = 0, promtotal = 0;
            // Each item's amount goes into exactly one bucket. The special-price test runs first,
            // so an item that is both special-price and promotional counts only in spectotal.
            foreach (var info in CurrentSession.MainWindow.MBillItemsList)
            {
                //餐厅开台时存在临时点菜信息，不需要影响正式点菜数据
                if (CurrentSession.SysParainfo.TableTempPayment == "2" && !string.IsNullOrWhiteSpace(info.temppaymentid))
                    continue;

                //计算行商品金额=商品数量*商品售价
                if (info.SpecpriceFlag == 1)//特价商品太多，直接单独相加处理
                {
                    spectotal += info.GoodsAmount;
                }
                else if (CurrentSession.MainWindow.MBillItemsList.Any(x => x.temppaymentid == info.ID.ToString()) || info.PromFlag == 1)
                {
                    promtotal += info.GoodsAmount;
                }
                else
                {
                    totalgoodsamount += info.GoodsAmount;
                }
            }
            //加服务费
            totalgoodsamount += (((CurrentSession.MainWindow.SaleMaster == null) || (CurrentSession.MainWindow.SaleMaster.ServiceAmt == null)) ? (decimal)0 : Convert.ToDecimal(CurrentSession.MainWindow.SaleMaster.ServiceAmt));            
            // Adds the minimum-sales difference, but only when there is a SaleMaster.
            totalgoodsamount += ((CurrentSession.MainWindow.SaleMaster == null) ? (decimal)0 : (Convert.ToDecimal(CurrentSession.MainWindow.SaleMaster.minsalesdiffamt)));
            // Only ordinary goods plus service amounts are tested here. If they come to zero or
            // less, there is no full cut even when special-price or promotion items exist, and
            // boolUseFullCut stays false from the reset above.
            if (totalgoodsamount <= 0)
                return;

            //判断按照满减优惠规则，是否能进行满减，返回满减金额
            totalcutamount = PromotionService.CheckFullCut(totalgoodsamount + spectotal + promtotal, spectotal, promtotal);
            if (totalcutamount <= 0)
                return;

            // The full-cut amount replaces TotalDecAmount instead of being added to it.
            TotalDecAmount = totalcutamount;
            _fullCutAmount = totalcutamount;
            boolUseFullCut = true;
        }

        /// <summary>
        /// 打印
        /// </summary>
        private void cbxChgPrint_Click(object sender, RoutedEventArgs e)
        {
            // Each click saves the current PrintFlag as "1" or "0" under RECEIPT_PRINT_FLAG.
            var strPrintFlag = PrintFlag ? "1" : "0";
            DbService.InsertSysParams(new Sysparms(CurrentSession.SID, Constants.RECEIPT_PRINT_FLAG, strPrintFlag));
        }

        public void GetMemberTotaySaleCount()
        {
            if (CurrentSession.SysParainfo.GetMemberTodaySaleCount != "1")
            {
                return;
            }

            if (MemberInfo == null || MemberInfo.ID == 0)
            {
                return;
            }

            // The count is fetched on a background task, so MemberInfo is updated from that thread
            // after this method has returned.
            Task.Factory.StartNew(delegate
            {
                var todayCount = ClientSynRequest.GetMemberTodaySaleCount(MemberInfo.ID.ToString());
                // Only a positive count overwrites the member's value, so a result of zero keeps
                // the earlier value.
                if (todayCount > 0)
                {
                    MemberInfo.todaysalecount = todayCount;
                    MemberInfo.todaysalecountText = MemberInfo.todaysalecountText;
                }
            });
        }

        /// <summary>
        /// 预存会员卡余额数据
        /// </summary>
        private void GetPrepayMemberCardAmt(long salemasterid)
        {
            var rate = 1;
            if (salemasterid <= 0)
            {
                return;
            }

            //获取押金
            _depositdetail = DepositService.GetDepositList(salemasterid);
            // Available deposit is payamt minus deductedamt, summed over records with status 1.
            TotalDepositAmount = _depositdetail.Where(x => x.status == 1).Sum(x => x.payamt - x.deductedamt);
            
            // With DepositBySettle "1", deposits are used in list order until nothing is due.
            // Example: due 100 with deposits of 60 and 70 available. The first adds a 60 pay line
            // and the second adds 40. RRAmt then rises by 100, DueinAmt becomes 0 and
            // TotalDepositAmount falls from 130 to 30.
            if (CurrentSession.SysParainfo.DepositBySettle == "1")
            {
                // .Value throws InvalidOperationException if Amt or RRAmt is null.
                decimal remainingDue = (SaleMaster.Amt - SaleMaster.RRAmt).Value;
                decimal pPrepayAmt = 0;
                foreach (var deposit in _depositdetail)
                {
                    if (deposit.status != 1)//只取状态为结账的预存
                        continue;

                    var canDeduct = deposit.payamt - deposit.deductedamt;
                    if (canDeduct <= 0)
                    {
                        continue;
                    }

                    if (remainingDue <= 0)
                    {
                        break;
                    }

                    decimal deduct = 0;
                    if (canDeduct < remainingDue)
                    {
                        deduct = canDeduct;
                    }
                    else
                    {
                        deduct = remainingDue;
                    }
                    // Each deduction becomes its own pay line. It carries the deposit's pay method
                    // and trade fields and is marked DepositPayFlag 1.
                    var prepayEnt = new salePayWayInfo
                    {
                        PayID = deposit.payid,
                        PayCode = deposit.paycode,
                        PayName = deposit.payname,
                        PayAmt = deduct,           //转入金额
                        Rate = rate,
                        RRAmt = deduct,
                        wx_client_sn = deposit.wx_client_sn,
                        wx_trade = deposit.wx_trade,
                        wx_refund = deposit.wx_refund,
                        Voucher = "Wosai",
                        DepositPayFlag = 1
                    };
                    SalePayWayList.Add(prepayEnt);

                    pPrepayAmt += deduct;
                    remainingDue -= deduct;
                    // Raises deductedamt on the loaded record, so a later pass sees only the part
                    // that is left.
                    deposit.deductedamt += deduct;// 扣除已经使用的预存额度
                }

                SaleMaster.RRAmt += pPrepayAmt;
                SaleMaster.DueinAmt = SaleMaster.Amt - SaleMaster.RRAmt;
                TxtNow.Text = SaleMaster.DueinAmt.ToString();

                TotalDepositAmount -= pPrepayAmt;
                GetPayText();
            }
        }



        /// <summary>
        /// 会员余额为餐厅通码使用
        /// </summary>
        private void AddMemberCardAmt()
        {
            // Runs only for restaurant temp payments (TableTempPayment "2") on a table whose
            // temppaymentflag is 1.
            if (!(CurrentSession.SysParainfo.TableTempPayment == "2" && CurrentSession.MainWindow.tableInfo.temppaymentflag == 1))
                return;
            if (!SalePayWayList.Any(x => x.PayID == FavourablePay.ID))
                return;

            // Lines paid with FavourablePay that are not app payments are counted as discount.
            var oldTotalDecAmount = SalePayWayList.Where(x => x.PayID == FavourablePay.ID && !(x.AppPayFlag == 1)).Sum(x => x.PayAmt);
            decimal sumOldTotalDecAmount = (decimal)oldTotalDecAmount;

            TotalDecAmount += sumOldTotalDecAmount;
            
            // Amt and RRAmt fall by the same sum, so the amount due does not change. Example: Amt
            // 200, RRAmt 150 and 30 favourable gives Amt 170 and RRAmt 120, and 50 is still due.
            SaleMaster.Amt -= sumOldTotalDecAmount;
            SaleMaster.RRAmt -= sumOldTotalDecAmount;
            SaleMaster.DueinAmt = SaleMaster.Amt - SaleMaster.RRAmt;
            TxtNow.Text = SaleMaster.DueinAmt.ToString();

            GetPayText();
        }
    }
}
