/*
 * Handles the payment window's shortcut actions. These are QR-code collection through the
 * configured payment platform, member-card payment with balance, recharge, password and SMS
 * checks, derating and whole-order discount dialogs, and settlement and printing after payment.
 * The methods share this class's SaleMaster, SalePayWayList, MemberInfo and TxtNow, and the static
 * DefaultPopUpWindow.main window. ShortCutMemberCard reads a member and passes the saved input
 * amount to FinalMemberPay, which trims that amount to the usable balance and then calls FinalPay
 * with the member pay way. ProcessMemberCardPay and ProcessVoucherPay return 1 to continue or -1
 * to stop, and PrintAfterPay prints and logs according to the trade type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Common.CardReader;
using ZalroDex.Ui.Main.CargoManage;
using Newtonsoft.Json;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// Payment.xaml 的交互逻辑
    /// </summary>
    public partial class Payment
    {
        #region 选择_Enter
        /// <summary>
        /// 支付宝
        /// </summary>
        public void ShortCutAliPay()
        {
            // Acts only while an amount is still due; with nothing due the shortcut does nothing.
            if (SaleMaster.DueinAmt > 0)
            {
                LogHelper.NotesToFile(StringTable.Get(1052746822 ^ 1052363328));
                // Pre-fills the input box with the full due amount before any branch runs.
                TxtNow.Text = SaleMaster.DueinAmt.ToString();
                var WoSaiTerminalSN = BaseService.GetWoSaiTerminalSN(DefaultPopUpWindow.SID);
                var WoSaiTerminalKey = BaseService.GetWoSaiTerminalKey(DefaultPopUpWindow.SID);

                // When either terminal credential is blank, the QR-platform path is skipped. If
                // GetWechatTerminalFlag returns "0" a message is shown and payment stops;
                // otherwise the sale is settled directly with the pay way stored under
                // Constants.PAY_ALIPAY.
                if (string.IsNullOrWhiteSpace(WoSaiTerminalSN) || string.IsNullOrWhiteSpace(WoSaiTerminalKey))
                {
                    if (BaseService.GetWechatTerminalFlag(DefaultPopUpWindow.SID) == "0")
                    {
                        CMessageBox.Show(StringTable.Get(558801887 ^ 558428199));
                        return;
                    }

                    paywayInfo payWayInfo = DbService.GetPayWay(Constants.PAY_ALIPAY);
                    FinalPay(payWayInfo);
                    return;
                }

                // QR-code collection applies only to sales; other trade types return without
                // opening any dialog.
                if (DefaultPopUpWindow.main.type != tradetype.sale)
                {
                    return;
                }

                //收款宝美化二维码
                if (DefaultPopUpWindow.SysParainfo.WxPayWay == "2")
                {
                    // Platforms receive the amount in hundredths as text, for example 12.34
                    // becomes "1234" through amt * 100 and Convert.ToInt32.
                    var amt = SaleMaster.DueinAmt.Value;
                    switch (BaseService.PaymentPlatform)
                    {
                        case EnumPaymentPlatform.ShouQianBa:
                            // A failed call only shows the returned message; the method then ends
                            // without adding a pay line.
                            PaymentService.PaymentResult result = PaymentService.ShowQianBav2_precreate(DefaultPopUpWindow.main.BillNo, Convert.ToInt32(amt * 100).ToString(), "", StringTable.Get(1052746822 ^ 1052753758));
                            if (!result.Success)
                            {
                                CMessageBox.Show("收钱吧二维码接口调用失败:" + result.Message);
                            }
                            break;
                        case EnumPaymentPlatform.LeShua:
                            var leshuaResult = LeshuaService.PayQrcode(DefaultPopUpWindow.main.BillNo, Convert.ToInt32(amt * 100).ToString(), LeshuaService.Alipay);
                            if (!leshuaResult.Success)
                            {
                                CMessageBox.Show("乐刷支付二维码接口调用失败:" + leshuaResult.Message);
                            }
                            break;
                        case EnumPaymentPlatform.NorvaNo:
                            var norvanoResult = NorvaNoService.PayQrcode(DefaultPopUpWindow.main.BillNo, Convert.ToInt32(amt * 100).ToString(), NorvaNoService.Alipay);
                            if (!norvanoResult.Success)
                            {
                                CMessageBox.Show("掌中宝二维码接口调用失败:" + norvanoResult.Message);
                            }
                            break;
                        // Any platform value not handled above shows
                        // Constants.PaymentPlatformWarning and nothing is paid.
                        default:
                            CMessageBox.Show(Constants.PaymentPlatformWarning);
                            break;
                    }

                }
                else
                {
                    //收款宝二维码
                    DefaultPopUpWindow.alipay = new Alipay();
                    // In the other QR mode a new Alipay window is stored on
                    // DefaultPopUpWindow.alipay and shown modally.
                    DefaultPopUpWindow.alipay.ShowDialog();
                }
            }
        }

        /// <summary>
        /// 会员卡
        /// </summary>
        public void ShortCutMemberCard()
        {
            LogHelper.NotesToFile(StringTable.Get(568956209 ^ 569375531));

            // Member-card payment requires the main window to be online and the member pay flag
            // for this SID to be "1".
            if (!DefaultPopUpWindow.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            if (BaseService.GetMemberPayFlag(DefaultPopUpWindow.SID) != "1")
            {
                CMessageBox.Show(Constants.OpenPayFlagWarning);
                return;
            }

            // The typed amount is kept because the member read dialog can change TxtNow;
            // FinalMemberPay later receives this saved value.
            _savedInputAmount = TxtNow.Text;//保存当前文本框金额

            bool isShowMemberCardWindow = true;//是否弹出会员读卡窗口
            // If a member is already loaded and the operator answers Yes, that member is reused
            // and the read window is skipped.
            if (MemberInfo != null)
            {
                var result = CMessageBox.Show(StringTable.Get(-970110377 ^ -970251143), CMessageBoxButton.YesNO);
                if (result == CMessageBoxResult.Yes)
                {
                    isShowMemberCardWindow = false;
                }
            }


            if (isShowMemberCardWindow)
            {
                bool isChangeTextBoxText = false;//查看是否改新文本框金额
                // Records whether the operator had typed an amount that differs from the displayed
                // due amount before the dialog opens.
                if (!SaleMaster.ShowDueinAmt.ToString().Equals(_savedInputAmount))
                {
                    isChangeTextBoxText = true;
                }

                DefaultPopUpWindow.MemberReadWindow = new MemberRead(EnumWinMemberRead.PayByMember);
                var dialogResult = DefaultPopUpWindow.MemberReadWindow.ShowDialog();
                // Closing the read dialog with false cancels the whole shortcut.
                if (dialogResult == false)
                {
                    return;
                }

                // An unedited amount is taken again from ShowDueinAmt after the dialog, so it
                // follows any change made while the dialog was open; a typed amount is kept as
                // entered.
                if (!isChangeTextBoxText)
                {
                    _savedInputAmount = SaleMaster.ShowDueinAmt.ToString();
                }
                GetMemberTotaySaleCount();//获取当天会员卡次数
            }

            // Whichever path ran, payment stops with a tip if no member is set at this point.
            if (MemberInfo == null)
            {
                CMessageBox.Show(Constants.MemberInfoNullTips);
                return;
            }
            FinalMemberPay(_savedInputAmount);
        }

        /// <summary>
        /// 实行会员支付
        /// </summary>
        /// <param name="txtInputAmtOrg">输入文本框中应付金额 或 会员快捷键 原始文本框应付金额</param>
        public void FinalMemberPay(string txtInputAmtOrg)
        {
            // The saved amount is written back only when it parses to a positive value below the
            // due amount. For example, with 50 due, "30" gives 30, while "60", "0" or unparsable
            // text leave TxtNow unchanged.
            if (!string.IsNullOrWhiteSpace(txtInputAmtOrg))
            {
                decimal inputAmt = 0;//有输入金额
                decimal.TryParse(txtInputAmtOrg, out inputAmt);
                if (inputAmt > 0 && inputAmt < SaleMaster.DueinAmt)
                {
                    TxtNow.Text = txtInputAmtOrg;
                }
            }

            // Sums RRAmt of lines already charged to this member with the member pay way, so the
            // usable balance excludes money already applied in this sale; MemberInfo and memberPay
            // must be non-null here.
            decimal payAmt = 0;//当前已有会员卡支付金额
            foreach (var item in SalePayWayList)
            {
                //会员卡支付方式 等于当前支付方式  会员等于当前会员
                if (item.PayID == memberPay.ID && item.MemberID == MemberInfo.ID)
                {
                    payAmt += item.RRAmt.Value;
                }
            }


            if (SaleMaster.DueinAmt > 0)
            {
                // amt defaults to the full due amount; a non-empty TxtNow overrides it, and
                // unparsable text ends the method without a message.
                decimal amt = SaleMaster.DueinAmt.Value;

                if (!string.IsNullOrWhiteSpace(TxtNow.Text))
                {
                    if (!decimal.TryParse(TxtNow.Text, out amt))
                    {
                        return;
                    }
                }

                // Example: a balance of 100 with 30 already used on member lines gives canPayMoney
                // 70.
                decimal canPayMoney = MemberInfo.NowMoney - payAmt;

                // This branch handles a positive balance that is smaller than the requested
                // amount.
                if ((canPayMoney < amt) && (canPayMoney > 0))
                {
                    var confirmed = false;
                    // Recharge is offered only when the recharge flag for this SID is "1" and the
                    // user holds MemberRecharge permission.
                    if (BaseService.GetRechargeFlag(DefaultPopUpWindow.SID) == "1" && BaseService.CheckPermission(EnumPermission.MemberRecharge))
                    {
                        confirmed = CMessageBox.Show(StringTable.Get(-970110377 ^ -970251259) + MemberInfo.NowMoney.ToString(StringTable.Get(438055886 ^ 438091884)) + StringTable.Get(1670387989 ^ 1670805365), CMessageBoxButton.YesNO) == CMessageBoxResult.Yes;
                    }

                    if (confirmed)
                    {
                        DefaultPopUpWindow.memberReCharge = new MemberReCharge(MemberInfo);
                        var dialogResult = DefaultPopUpWindow.memberReCharge.ShowDialog();

                        // After a successful recharge the new balance is copied back and
                        // canPayMoney recomputed; if it now exceeds amt, the full amount goes back
                        // into TxtNow. If it exactly equals amt, TxtNow is left as it is and the
                        // shortfall check below is skipped.
                        if (dialogResult == true)
                        {
                            MemberInfo.NowMoney = DefaultPopUpWindow.memberReCharge.memberInfo.NowMoney;

                            canPayMoney = MemberInfo.NowMoney - payAmt;
                            if (canPayMoney > amt)
                            {
                                TxtNow.Text = amt.ToString();
                            }
                        }
                    }

                    // If the balance is still short, Yes charges only what is left, for example 70
                    // of 100 via TxtNow, while No cancels the payment.
                    if (canPayMoney < amt)
                    {
                        if (CMessageBox.Show(StringTable.Get(1755544455 ^ 1755649493) + MemberInfo.NowMoney.ToString(StringTable.Get((152882073 - 827726992) ^ -674866005)) + StringTable.Get(-1685348000 ^ -1685205218), CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
                        {
                            TxtNow.Text = canPayMoney.ToString();
                        }
                        else
                        {
                            return;
                        }
                    }
                }

                // A zero or negative balance clears the input and stops; the warning appears only
                // when MemberMoneyNotEnoughWarning is "1".
                if (canPayMoney <= 0)
                {
                    TxtNow.Text = "";
                    if (DefaultPopUpWindow.SysParainfo.MemberMoneyNotEnoughWarning == "1")
                    {
                        CMessageBox.Show(StringTable.Get(~1223423606 ^ -1223532209));
                    }
                    return;
                }


                // canAmt is the amount actually charged, read again from TxtNow; empty text leaves
                // it at 0, and Convert.ToDecimal throws on unparsable text.
                decimal canAmt = 0;
                if (!string.IsNullOrWhiteSpace(TxtNow.Text))
                {
                    canAmt = Convert.ToDecimal(TxtNow.Text);
                }

                // A final guard stops without a message when the remaining balance is below
                // canAmt.
                if (MemberInfo.NowMoney - payAmt < canAmt)
                {
                    return;
                }


                if (!string.IsNullOrWhiteSpace(MemberInfo.Password))
                {
                    if (MemberInfo.isnullpassword == 1 && canAmt <= MemberInfo.nosecretamt
                        && MemberInfo.nosecretamt > 0)
                    {

                    }
                    else
                    {
                        DefaultPopUpWindow.checkPassword = new MemberPWDCheck(MemberInfo.Password);
                        var dialogResult = DefaultPopUpWindow.checkPassword.ShowDialog();

                        if (dialogResult == false)
                        {
                            return;
                        }
                    }
                }

                // When the VIP pay auth flag is "1" and a mobile number is on file, the SMS
                // confirmation dialog must also return true.
                if (BaseService.GetVipPayAuthFlag() == "1" && !string.IsNullOrWhiteSpace(MemberInfo.Mobile))
                {
                    SMSWarning win = new SMSWarning(StringTable.Get(-2082827164 ^ 1635740240 ^ -492597100), MemberInfo.Mobile);
                    var dialogResult = win.ShowDialog();

                    if (dialogResult == false)
                    {
                        return;
                    }
                }

                // Marks the sale as member-paid and hands the member to the main window before
                // FinalPay adds the member pay line.
                DefaultPopUpWindow.main.SaleMaster.MenberPayFlag = 1;
                DefaultPopUpWindow.main.memberInfo = MemberInfo;
                FinalPay(memberPay);

                // After paying, the input shows the remaining due amount, or is cleared when
                // nothing is left.
                if (SaleMaster.DueinAmt > 0)
                {
                    TxtNow.Text = SaleMaster.DueinAmt.ToString();
                }
                else
                {
                    TxtNow.Text = "";
                }

                // Unless PayAllMoneyNew equals the compared table string, the input is cleared
                // regardless of what remains due.
                if (DefaultPopUpWindow.SysParainfo.PayAllMoneyNew != StringTable.Get(846165523 ^ 846163211))
                {
                    TxtNow.Text = "";
                }
            }
            return;
        }

        /// <summary>
        /// 减免金额
        /// </summary>
        public void ShortCutDecAmount()
        {
            // Clears DerateReason, opens the derate dialog, then shows SaleMaster.Amt as the total
            // on the pole display.
            if (SaleMaster.DueinAmt > 0)
            {
                DerateReason = "";
                SHowDialogJMCount();

                PoleDisplayer.Display(SaleMaster.Amt.ToString(), PoleDisplayType.Total);
            }
        }
        public void SHowDialogJMCount()
        {
            // Shows a modal Settle window in DecAmount mode.
            Settle Jm = new Settle(EnumSettle.DecAmount, "减免金额");
            Jm.ShowDialog();
        }
        /// <summary>
        /// 整单折扣
        /// </summary>
        public void ShortCutDiscount()
        {
            if (SaleMaster.DueinAmt > 0)
            {
                // A whole-order discount is refused once any amount has been received (RRAmt > 0)
                // or when FullDiscount is "1".
                if (SaleMaster.RRAmt > 0)
                {
                    CMessageBox.Show(Constants.PaymentDiscountWarning);
                    return;
                }

                if (DefaultPopUpWindow.SysParainfo.FullDiscount == "1")
                {
                    CMessageBox.Show(Constants.FullDiscountOpened);
                    return;
                }

                ShowDialogDiscount();

                PoleDisplayer.Display(SaleMaster.Amt.ToString(), PoleDisplayType.Total);
            }
        }
        private void ShowDialogDiscount()
        {
            Discount win1 = new Discount(EnumDiscount.Payment, StringTable.Get(1927668741 ^ 1927618205));
            // The dialog receives a deep copy of the current DscAmt as LastDscAmt rather than the
            // sale's own object.
            win1.LastDscAmt = DefaultPopUpWindow.main.SaleMaster.DscAmt.DeepClone();
            win1.ShowDialog();
        }
        #endregion



        #region 内部公共方法

        #region 私有方法
        //添加会员
        private void BtmAddMember_Click(object sender, RoutedEventArgs e)
        {
            // barCode stays empty, so the IC card reader is queried and its result is passed as
            // the card type argument.
            string barCode = "";//会员卡号或手机号
            string cardType = "";//会员卡类型

            if (string.IsNullOrWhiteSpace(barCode))
            {
                cardType = ICCardReader.GetCardNo();
            }
            List<memberInfo> memberList = new List<memberInfo>();
            // A failed lookup returns; an empty list leaves MemberInfo unchanged, otherwise the
            // first match is deep-copied.
            if (!MemberService.GetMemberInfo(barCode, cardType, memberList))
            {
                return;
            }
            if (memberList.Count > 0)
            {
                MemberInfo = memberList[0].DeepClone();
            }

            //防止主窗口扫码已选择会员，遂支付时 弹出支付窗口重新选择会员  使用支付会员优先
            if (DefaultPopUpWindow.main.memberInfo == null)
            {
                // Runs only when the main window has no member yet: member prices are reloaded,
                // totals recalculated and saved, and amounts re-initialised; a member already
                // chosen on the main window keeps its prices.
                DefaultPopUpWindow.main.memberInfo = MemberInfo.DeepClone();
                DefaultPopUpWindow.main.ReloadPriceByMember();
                DefaultPopUpWindow.main.CalculateTotalAmount();
                DefaultPopUpWindow.main.DBUpdateMemberPrice();
                InitAmount();
            }

            decimal payAmt = 0;//当前已有会员支付方式金额  防止重复对会员卡支付方式进行金额累计计算
            foreach (var item in SalePayWayList)
            {
                //会员卡支付方式 等于当前支付方式  会员等于当前会员
                if (item.PayID == memberPay.ID && item.MemberID == MemberInfo.ID)
                {
                    payAmt += item.RRAmt.Value;
                }
            }

            // If the balance covers part but not all of the due amount, the input is set to the
            // balance, for example 50 of 80 due; otherwise TxtNow is untouched.
            decimal amt = SaleMaster.DueinAmt.Value;
            decimal canPayMoney = MemberInfo.NowMoney - payAmt;

            if ((canPayMoney < amt) && (canPayMoney > 0))
            {
                TxtNow.Text = canPayMoney.ToString();
            }
        }

        //会员卡支付结算
        private int ProcessMemberCardPay()
        {
            // Returns 1 when there are no pay lines; otherwise it stops at the first failure and
            // returns -1.
            if (SalePayWayList == null)
            {
                return 1;
            }

            foreach (var item in SalePayWayList)
            {
                // App-paid and deposit lines are excluded from member balance posting.
                if (item.AppPayFlag == 1)
                {
                    continue;
                }

                if (item.DepositPayFlag == 1)
                {
                    continue;
                }

                // Only member-card or overpay lines bound to a member (MemberID > 0) are posted;
                // OverPay may be null.
                if ((item.PayID == memberPay.ID || (OverPay != null && item.PayID == OverPay.ID))
                    && item.MemberID > 0)
                {
                    if (DefaultPopUpWindow.main.type == tradetype.retreat)
                    {
                        // For a retreat the member is reloaded from the local database by SPID and
                        // MemberID, given the member card pay way, and RRAmt is posted as it
                        // stands; a missing member shows a message and returns -1.
                        paywayInfo payWayInfo = DbService.GetPayWay(Constants.PAY_MEMBER_CARD);
                        memberInfo member = DbService.GetMemberInfo(DefaultPopUpWindow.SPID, item.MemberID);
                        if (member == null)
                        {
                            CMessageBox.Show(StringTable.Get(~170015733 ^ -170153286));
                            return -1;
                        }

                        member.PayID = payWayInfo.ID;

                        if (MemberService.MemberPay(member.ID, member.CardNo, DefaultPopUpWindow.main.BillNo, item.RRAmt.Value, member.PayID) < 0)
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        // For other trade types RRAmt is negated, for example 30 becomes -30, and
                        // posted with the line's own card number and pay ID.
                        var modifyAmt = item.RRAmt.Value * -1;
                        if (MemberService.MemberPay(item.MemberID, item.CardNo, DefaultPopUpWindow.main.BillNo, modifyAmt, item.PayID) < 0)
                        {
                            return -1;
                        }
                    }
                }
            }

            return 1;
        }

        private int ProcessVoucherPay()
        {
            if (SalePayWayList == null)
            {
                return 1;
            }

            // Returns 1 with nothing to do when there are no lines, no favourable pay way, or no
            // line uses that pay way.
            if (FavourablePay == null)
            {
                return 1;
            }

            var favourableCount = SalePayWayList.Where(x => x.PayID == FavourablePay.ID).Count();
            if (favourableCount <= 0)
            {
                return 1;
            }

            // Voucher lines cannot be verified offline, so a message is shown and -1 is returned.
            if (!DefaultPopUpWindow.main.IsOnLine)
            {
                CMessageBox.Show(StringTable.Get(1201275610 ^ 1201433628));
                return -1;
            }

            foreach (var item in SalePayWayList)
            {
                if (item.PayID == FavourablePay.ID)
                {
                    // Each voucher line is verified with its voucher, RRAmt and the bill number;
                    // the first negative result stops with -1.
                    if (FavourableService.Verify(item.Voucher, item.RRAmt.Value, DefaultPopUpWindow.main.BillNo) < 0)
                    {
                        return -1;
                    }
                }
            }
            return 1;
        }

        //支付完成后打印
        private void PrintAfterPay()
        {
            // JustPayWay mode skips the pole display and all printing.
            if (enumpayment == EnumPaymentType.JustPayWay)
            {
                return;
            }

            PoleDisplayer.Display(SaleMaster.ChangeAmt.ToString(), PoleDisplayType.Change);
            // Shows the change amount, then prints payment info using list copies of the detail
            // and pay lines.
            LptControl.PrintPaymentInfoPushDrawer(DefaultPopUpWindow.main.SaleMaster, SaleDetailList.ToList(), SalePayWayList.ToList(), false, false, PrintFlag, false);

            LogHelper.NotesToFile(StringTable.Get(194991111 ^ 194591475));
            if (type == tradetype.sale)
            {
                // Labels are printed for a sale when the table mode is not 1 or when no table is
                // attached to the sale.
                if (BaseService.GetShowTableMode(DefaultPopUpWindow.SID) != ((int)ShowTableMode.Sqlite).ToString() || DefaultPopUpWindow.main.SaleMaster.TableID == 0)
                {
                    // Label printing is followed by saving a print log for the sale.
                    LptControl.PrintLabelInfo(DefaultPopUpWindow.main.SaleMaster, SaleDetailList.ToList(), false, false, PrintFlag, false);

                    //逐台打印日志
                    PrintService printService = new PrintService();
                    printService.SavePrintLogOld(DefaultPopUpWindow.main.SaleMaster, SaleDetailList);
                    LogHelper.NotesToFile(StringTable.Get(~-245955654 ^ 246321933));
                }
            }

            //补录单需要打印制作明细
            if (type == tradetype.retreat)
            {
                // For a retreat the print log is saved from a deep copy with ProdChgFlag set to 2,
                // leaving the live SaleMaster unchanged.
                PrintService printService = new PrintService();
                saleMasterInfo _saleMaster = DefaultPopUpWindow.main.SaleMaster.DeepClone();
                _saleMaster.ProdChgFlag = 2;

                printService.SavePrintLogOld(_saleMaster, SaleDetailList);
            }

        }

        //订单制作标识
        private void BtnTableNo_Click(object sender, RoutedEventArgs e)
        {
            // Shows a modal Settle window in TableNo mode.
            Settle win1 = new Settle(EnumSettle.TableNo, StringTable.Get(~-1906676256 ^ 1906665625));
            win1.ShowDialog();
        }

        #endregion

        #region 外部公共方法


        //用餐方式 #
        public void ShortCutSelectTableNo()
        {
            // Same TableNo dialog as BtnTableNo_Click, reachable as a public shortcut.
            Settle win1 = new Settle(EnumSettle.TableNo, StringTable.Get(-79274683 ^ -2018818130 ^ 2095964269));
            win1.ShowDialog();
        }

        /// <summary>
        /// 检查是否可以逐台打印
        /// </summary>
        /// <returns></returns>
        public int CheckTableNo()
        {
            return 1;
        }


        public void GetPayText()
        {
            // Five buckets: indexes 0 to 3 hold four matched pay-way codes and index 4 holds all
            // other codes; one code is left out entirely, and lines whose PayID has no pay way are
            // skipped.
            decimal[] payAmt = new decimal[5] { 0, 0, 0, 0, 0 };
            PayText.Clear();
            foreach (var item in SalePayWayList)
            {
                // Each line counts its net amount, PayAmt minus ChangeAmt; for example, 100 paid
                // with 20 change adds 80.
                decimal theAmt = item.PayAmt.Value - item.ChangeAmt.Value;
                var payWayInfotemp = DbService.GetPayWay(item.PayID);
                if (payWayInfotemp == null)
                {
                    continue;
                }
                string code = payWayInfotemp.Code;
                if (code == StringTable.Get((272304374 + -1430059478) ^ -1157707024))
                {
                    continue;
                }
                if (code == StringTable.Get(1231295656 ^ 616302344 ^ 1842927176))
                {
                    payAmt[0] += theAmt;
                }
                else if (code == StringTable.Get(-956426680 ^ -956378184))
                {
                    payAmt[1] += theAmt;
                }
                else if (code == StringTable.Get(1755544455 ^ 1755561599))
                {
                    payAmt[2] += theAmt;
                }
                else if (code == StringTable.Get(853602643 ^ 853554315))
                {
                    payAmt[3] += theAmt;
                }
                else
                {
                    payAmt[4] += theAmt;
                }
            }

            // PayText always gets five entries in bucket order, and non-positive totals become
            // empty strings, so positions stay fixed.
            for (int i = 0; i < payAmt.Length; i++)
            {
                string amountText = "";
                if (payAmt[i] > 0)
                {
                    amountText = payAmt[i].ToString(StringTable.Get(-1548958500 ^ -1548803738));
                }
                PayText.Add(amountText);
            }
        }



        //预打印
        public void ShortCutPrePrint()
        {
            // Without PrePrint permission a warning is shown and another user must authorise
            // through UserAuth; a null result cancels.
            if (!BaseService.CheckPermission(EnumPermission.PrePrint))
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                userInfo permission = BaseService.UserAuth(EnumPermission.PrePrint);
                if (permission == null)
                {
                    return;
                }
            }

            //餐台制单模式、在线且开启预打印二维码时，选择二维码类型
            if (BaseService.GetShowTableMode(DefaultPopUpWindow.SID) == ((int)ShowTableMode.Sqlite).ToString() && DefaultPopUpWindow.main.IsOnLine
                && DefaultPopUpWindow.SysParainfo.PrePrintGenQRCode != "0")
            {
                // The QR type chooser appears only in Sqlite table mode, while online with
                // PrePrintGenQRCode not "0", and for the platform value checked here; cancelling
                // it stops the pre-print.
                if (BaseService.PaymentPlatform == EnumPaymentPlatform.ShouQianBa)
                {
                    PrePrintQRBarcodeType prePrintQrBarcodeType = new PrePrintQRBarcodeType();

                    var dialogResult = prePrintQrBarcodeType.ShowDialog();
                    if (dialogResult == false)
                        return;
                }
            }

            // Every path that has not returned continues to ShortCutPrePrintFinal.
            ShortCutPrePrintFinal();
        }

        /// <summary>
        /// 付款说明
        /// </summary>
        public void ShortCutPayMemo()
        {
            // Shows PayMemo modally; a cancelled dialog leads to no further action.
            PayMemo _PayMemo = new PayMemo();
            var result = _PayMemo.ShowDialog();
            if (result == false)
            {
                //选择了取消
            }
        }
        #endregion
        #endregion


    }
}
