/*
 * Shortcut handlers for the Payment window that settle a bill. Each handler takes an amount from
 * the TxtNow box or from SaleMaster.DueinAmt, picks a pay way, and passes it to FinalPay or PayOK.
 * The handlers share state: SalePayWayList holds the pay items, SaleMaster.DueinAmt holds what is
 * still owed, and SaleMaster.Rate holds the rate in use. ShortCutOK closes the bill once nothing
 * is owed: it saves the bill, prints, and leaves the window. AdjustRateSettlement adds a balancing
 * item when exchange rates make the paid total differ from the bill amount.
 */
namespace ZalroDex.Ui.Main
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using ZalroDex.Controls;
    using ZalroDex.Entity;
    using ZalroDex.Service;
    using System.Data;

    /// <summary>
    /// Payment.xaml 的交互逻辑
    /// </summary>
    public partial class Payment : NewWindow
    {
        #region 汇率调整使账单金额和支付金额一致

        /// <summary>
        /// 汇率调整结算
        /// </summary>
        public void AdjustRateSettlement()
        {
            if (SalePayWayList == null) { return; }
            // Only bills with at least one item whose Rate is not 1 are balanced. When every item
            // is at rate 1, the list is left untouched.
            int ratedPayCount = SalePayWayList.Where(item => item.Rate != 1).Count();
            if (ratedPayCount <= 0) { return; }
            //所以支付金额等于已优惠后的应收金额
            decimal payamt = SalePayWayList.Sum(item => item.PayAmt).Value;
            // The gap goes into RRAmt, and PayAmt stays 0. For example, with Amt 100 and a PayAmt
            // sum of 99.5, a PAY_DEC item with RRAmt 0.5 is added, so the received side matches
            // the bill.
            if (payamt != SaleMaster.Amt)
            {
                paywayInfo decPayWay = DbService.GetPayWay(Constants.PAY_DEC);
                salePayWayInfo decItem = new salePayWayInfo()
                {
                    PayID = decPayWay.ID,
                    PayName = decPayWay.Name,
                    OpenFlag = decPayWay.OpenFlag,
                    Face = 0,
                    PointFlag = decPayWay.PointFlag,
                    Rate = decPayWay.Rate,
                    PayAmt = 0,
                    RRAmt = SaleMaster.Amt - payamt
                };
                SalePayWayList.Add(decItem);
            }
        }

        #endregion

        #region 快捷方式

        /// <summary>
        /// 使用NewBox输入的金额作为支付金额结账
        /// </summary>
        public void ShortCutOK()
        {
            decimal pay = 0;
            // If the text fails to parse, TryParse sets pay to 0. The upper-limit check then
            // passes, and the steps below work from DueinAmt rather than from this value.
            decimal.TryParse(TxtNow.Text.Trim(), out pay);
            if (pay > 1000000)
            {
                CMessageBox.Show("支付金额请勿大于1000000");
                return;
            }
            MyLog.NotesToFile("收银付款-确定付款页");
            // The flag stays true while payment is being completed. It is cleared at the end, so
            // an early return after a failed save leaves it set.
            _bhaserror = true;
            // A table number is filled in here only for sales when the system does not generate
            // one automatically. It takes the value returned by GetMaxTableNo for this store and
            // the current time.
            if ((main.SysParainfo.TableNoAutoGen == "0") && (type == tradetype.sale))
            {
                SaleMaster.TableNo = DbService.GetMaxTableNo(main.SID, DateTime.Now).ToString();
            }
            // Any amount still owed is paid off with the cash pay way through FinalPay.
            if (SaleMaster.DueinAmt > 0)
            {
                paywayInfo cash = DbService.GetPayWay(Constants.PAY_CASH);
                FinalPay(cash);

            }
            // A bill with nothing owed and no pay items still gets a cash item through PayOK, so
            // the saved bill carries a pay way.
            if (SaleMaster.DueinAmt == 0 && !(SalePayWayList.Count > 0)) //金额为0时自动给默认支付方式现金               
            {
                paywayInfo cash = DbService.GetPayWay(Constants.PAY_CASH);
                PayOK(cash);
            }

            // A negative DueinAmt means the customer overpaid. For example, DueinAmt -5 adds a
            // change item with PayAmt and RRAmt both -5 and sets DueinAmt to 0, which lets the
            // save below run.
            if (SaleMaster.DueinAmt < 0) 
            {
                salePayWayInfo changeItem = new salePayWayInfo();
                changeItem.PayID = DbService.GetPayId("Change", main.SID);
                changeItem.PayName = "找零";
                changeItem.PayAmt = SaleMaster.DueinAmt;
                changeItem.RRAmt = SaleMaster.DueinAmt;
                this.SalePayWayList.Add(changeItem);
                SaleMaster.DueinAmt = 0;
            }

            if (SaleMaster.DueinAmt == 0)
            {
                // A negative result from UpdatePaymentDB stops the handler before printing or
                // leaving the window.
                int saveResult = UpdatePaymentDB();
                if (saveResult < 0)
                {
                    return;
                }
                //插入数据失败返回
                try
                {
                    // Printing errors are swallowed, so a receipt failure never blocks leaving the
                    // window after a successful save.
                    PrintAfterPay();
                }
                catch
                { }

                MyLog.NotesToFile("支付完成，开始打印小票");
              
                LeaveDo();
            }
            _bhaserror = false;

            //点餐模式支付完成后从未结账表中删除订单
            if (BaseService.GetShowTableMode(main.SID) == ((int)ShowTableMode.AppOrder).ToString())
            {
                // In app-order table mode, the first open order with this bill number is dropped
                // from main.YDPaymentList. This step is skipped only when the save above returned
                // a negative result.
                if (main.YDPaymentList.Where(item => item.BillNo == this.SaleMaster.BillNo).Count() > 0)
                {
                    YDPaymentInfo R = main.YDPaymentList.Where(item => item.BillNo == this.SaleMaster.BillNo).First();
                    main.YDPaymentList.Remove(R);
                }
            }

        }

        /// <summary>
        /// 用其他支付方式结账
        /// </summary>
        public void ShortCutOtherPayWay()
        {
            // PayWay is cleared before the dialog opens, so the null check after it only passes
            // when a pay way was chosen during this call.
            this.PayWay = null;

            if (SaleMaster.DueinAmt>0)
            {
                main.OtherPayWay = new OtherPayWay("");
                if (main.OtherPayWay.ShowDialog() == true)
                {
                    if (this.PayWay != null)
                    {
                        MyLog.NotesToFile("支付对话框-其他支付方式-" + PayWay.Name);
                        //如果汇率为0时默认为1
                        if (this.PayWay.Rate == 0)
                        {
                            // A rate of 0 is treated as 1, which avoids dividing by zero when the
                            // amount is converted below.
                            this.PayWay.Rate = 1;
                        }
                        SaleMaster.Rate = this.PayWay.Rate;
                        if (!string.IsNullOrWhiteSpace(TxtNow.Text))
                        {
                            decimal nowpaymoney = 0;
                            decimal.TryParse(TxtNow.Text, out nowpaymoney);
                            // The typed amount is converted into the chosen pay way's unit and
                            // rounded to 2 places. For example, 100 at rate 6.5 becomes 15.38.
                            TxtNow.Text = BaseService.Round((nowpaymoney / this.PayWay.Rate), 2).ToString("###0.##");
                        }
                        // A pay way with a positive Face value is paid at exactly that face
                        // amount, and the method returns early. That early return skips the rate
                        // reset and the text-box refill at the end.
                        if (PayWay.Face > 0)
                        {
                            this.TxtNow.Text = PayWay.Face.ToString();
                            FinalPay(PayWay);
                            return;
                        }
                        else if (PayWay.Code == Constants.PAY_POINT_AMT)//积分抵现金额付款
                        {
                            main.memberPointAmt = new MemberPointAmt();
                            main.memberPointAmt.PayWayInfo = this.PayWay;
                            if (main.memberPointAmt.ShowDialog() == true)
                            {
                                // The amount to pay is the SaleCAmt computed by the points dialog.
                                // If that dialog is cancelled, nothing is paid.
                                TxtNow.Text = main.memberPointAmt.PayWayInfo.SaleCAmt.ToString();
                                FinalPay(PayWay);
                            }
                        }
                        else if (PayWay.Code == Constants.PAY_FAVOURABLE)//优惠付款快捷方式
                        {
                            // Favourable payment needs main.main to be online.
                            if (!main.main.IsOnLine)
                            {
                                CMessageBox.Show(Constants.OfflineExecutionWaning);
                                return;
                            }

                            // Favourable payment is refused when FullDiscount is "0" and a
                            // FullDisPercent is set.
                            if (main.SysParainfo.FullDiscount =="0" && !string.IsNullOrWhiteSpace(main.SysParainfo.FullDisPercent))
                            {
                                CMessageBox.Show("当前单据已执行优惠政策，不允许再优惠");
                                return;
                            }
                            Settle settle = new Settle(EnumSettle.Favourable, "优惠支付");
                            if (settle.ShowDialog() == true)
                            {
                                TxtNow.Text = PayWay.Face.ToString();
                                FinalPay(PayWay);
                                //最实付金额大于0并且会员信息不为空并且会员余额大于0并且系统开启会员余额抵现功能
                                if (SaleMaster.DueinAmt > 0 && MemberInfo != null && MemberInfo.NowMoney > 0 && BaseService.GetMemberPayFlag(main.SID) == "1")
                                {
                                    if (CMessageBox.Show("当前会员可用余额不为0，是否执行储值支付" + SaleMaster.DueinAmt.ToString() + "元？", "信息提示", CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
                                    {
                                        FinalMemberPay((SaleMaster.DueinAmt).ToString());
                                    }
                                }
                            }
                        }
                        else if (PayWay.Code == Constants.PAY_MEMBER_OVER)//会员透支付款的快捷方式
                        {
                            ShortCutMemberOverPay();
                        }
                        else
                        {
                            // When PayAllMoney is "1", the full ShowDueinAmt is paid directly.
                            // Otherwise the BankCard dialog collects the amount, and its total is
                            // used.
                            if (main.SysParainfo.PayAllMoney == "1")
                            {
                                this.TxtNow.Text = SaleMaster.ShowDueinAmt.ToString();
                                FinalPay(PayWay);
                            }
                            else
                            {
                                main.bankCard = new BankCard(this.PayWay, SaleMaster.ShowDueinAmt);
                                if (main.bankCard.ShowDialog() == true)
                                {
                                    TxtNow.Text = main.bankCard.total.ToString();
                                    FinalPay(this.PayWay);
                                }
                            }

                        }

                    }

                }
                // The rate goes back to 1 after any other-pay-way dialog. The box is refilled with
                // what is still owed, and then cleared unless PayAllMoneyNew is "1".
                SaleMaster.Rate = 1;
                if (SaleMaster.DueinAmt > 0) this.TxtNow.Text = SaleMaster.ShowDueinAmt.ToString();
                if (main.SysParainfo.PayAllMoneyNew != "1") TxtNow.Text = "";
            }
            this.TxtFocus();

        }

        /// <summary>
        /// 会员透支付快捷方式
        /// </summary>
        public void ShortCutMemberOverPay()
        {
            if (!main.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            // Overdraft payment is refused in retreat (refund) mode.
            if (type == tradetype.retreat)
            {
                CMessageBox.Show(Constants.RefundModeWarning);
                return;
            }

            // With no member loaded, a member-read dialog is shown. Cancelling it returns at once,
            // and a dialog that ends without loading a member is caught by the second null check.
            if (MemberInfo == null)
            {
                main.memberRead = new MemberRead(EnumWinMemberRead.PayByMember);
                if (main.memberRead.ShowDialog() == false)
                {
                    //中间取消返回；
                    return;
                }
            }
            if (MemberInfo == null)
            {
                CMessageBox.Show(Constants.MemberInfoNullTips);
                return;
            }

            decimal overamt = 0;
            if (!string.IsNullOrWhiteSpace(TxtNow.Text))
            {
                // Non-numeric text leaves 0, which the check below refuses.
                decimal.TryParse(TxtNow.Text, out overamt);
            }
            else
            {
                // An empty box means the whole amount owed is put on overdraft.
                overamt = SaleMaster.DueinAmt.Value; //输入金额为0时默认赋值应付金额
            }
            //输入金额<0；不能透支
            if (overamt <= 0)
            {
                CMessageBox.Show(Constants.MemberOverAmtLessZeroWarning);
                return;
            }
            //会员透支付款必须在会员资料中开启允许透支开关；
            if (MemberInfo.overdrawflag != 1)
            {
                CMessageBox.Show(Constants.MemberOverFlagCloseWarning);
                return;
            }
            // A member with a positive stored balance cannot overdraw. After this check, NowMoney
            // is 0 or negative.
            if (MemberInfo.NowMoney > 0)
            {
                CMessageBox.Show(Constants.MemberHasNowMoneyCannotOver);
                return;
            }

            decimal overTotalAmt = 0;
            // RRAmt is totalled over the overdraft items this member already has on this bill, so
            // repeated overdraft payments together stay within the limit.
            foreach (salePayWayInfo payItem in SalePayWayList)
            {
                if (payItem.PayID == OverPay.ID && payItem.MemberID == MemberInfo.ID)
                {
                    overTotalAmt = overTotalAmt + payItem.RRAmt.Value;
                }
            }

            // The remaining credit is NowMoney + overdrawamt - overTotalAmt, and the new amount
            // must fit in it. For example, NowMoney -20, overdrawamt 100, an earlier 30 and a
            // request of 60 give -10, so the request is refused, and the available amount shown is
            // 50.
            if (MemberInfo.NowMoney + MemberInfo.overdrawamt - overTotalAmt - overamt < 0)
            {
                decimal amt = (MemberInfo.overdrawamt + MemberInfo.NowMoney) - overTotalAmt;
                CMessageBox.Show("当前会员可透支额度为" + MemberInfo.overdrawamt.ToString("###0.##") + "。储值余额为：" + Math.Abs(MemberInfo.NowMoney).ToString("###0.##") + "。本单可用透支余额为" + amt.ToString("###0.##") + "，请确定。");
                return;
            }

            //判断会员是否开启了密码验证方式；如果已开启需输入会员密码
            if (!string.IsNullOrWhiteSpace(MemberInfo.Password))
            {
                if (MemberInfo.isnullpassword == 1 && (overamt <= MemberInfo.nosecretamt && MemberInfo.nosecretamt > 0))
                {
                }
                else
                {
                    main.checkPassword = new MemberPWDCheck(MemberInfo.Password);
                    if (main.checkPassword.ShowDialog() == false)
                    {
                        return;
                    }
                }
            }

            // The member-pay flag and the member are set on main.main before FinalPay records the
            // OverPay item.
            main.main.SaleMaster.MenberPayFlag = 1;
            main.main.memberInfo = MemberInfo;
            FinalPay(OverPay);
        }

        /// <summary>
        /// 快捷方式 银行pos机
        /// </summary>
        public void ShortCutBankCard()
        {
            // Nothing happens when no amount is owed.
            if (SaleMaster.DueinAmt > 0)
            {
                MyLog.NotesToFile("支付对话框-银行卡消费");
                paywayInfo bankPayWay = DbService.GetPayWay(Constants.PAY_BANK);
                // The bank pay way's rate is applied to SaleMaster before the dialog opens. The
                // amount actually paid is the total the BankCard dialog returns.
                this.SaleMaster.Rate = bankPayWay.Rate;
                this.TxtNow.Text = SaleMaster.ShowDueinAmt.ToString();
                main.bankCard = new BankCard(bankPayWay, SaleMaster.ShowDueinAmt);
                if (main.bankCard.ShowDialog() == true)
                {
                    TxtNow.Text = main.bankCard.total.ToString();
                    FinalPay(bankPayWay);
                }

            }
        }

        /// <summary>
        /// 快捷方式 微信刷脸支付
        /// </summary>
        public void ShortCutWeChatFacePay()
        {

            if (SaleMaster.DueinAmt > 0)
            {
                TxtNow.Text = SaleMaster.DueinAmt.ToString();
                // The request amount is sent in whole cents. For example, 12.34 becomes "1234".
                decimal pay = (decimal)SaleMaster.DueinAmt;
                string terminalNo = BaseService.GetDeviceCode(main.SID);//终端号
                string terminalName = BaseService.GetLoginStoreName();//门店名称 
                if (main.FaceSwip == true)
                {
                    FSResult fssresult = new FSResult();
                    fssresult = NewFaceSwipService.FaceSwipPay(BaseService.Getwxfaceappid(main.SID), BaseService.Getwxfaceaccount(main.SID), @"示例商户-微信刷脸支付", main.SID.ToString(), terminalName, terminalNo, main.main.BillNo, Convert.ToInt32(pay * 100).ToString());

                    if (fssresult != null)
                    {
                        // The PAY_WECHAT item is recorded only when the face-swipe result reports
                        // success. A null result or a failed result shows a message and records
                        // nothing.
                        if (fssresult.IsSUCCESS)
                        {
                            paywayInfo wechatpayWay = DbService.GetPayWay(Constants.PAY_WECHAT);
                            FinalPay(wechatpayWay);
                        }
                        else
                        {
                            CMessageBox.Show("支付返回错误:请联系技术人员处理");
                        }
                    }
                    else
                    {
                        CMessageBox.Show("支付请求失败，请联系技术人员处理");
                    }
                }
                else
                {
                    CMessageBox.Show("扫脸支付未升级自动");
                }
            }
        }

        /// <summary>
        /// 微信快捷收银
        /// </summary>
        public void ShortCutWeChatPay()
        {
            // When face-swipe pay is switched on system-wide and the user confirms, control goes
            // to face-swipe pay and this method returns. Answering No falls through to the normal
            // flow.
            if (main.SysParainfo.StartWXFacePay == "1")
            {
                string messageInfo = "警告！主界面已经开启微信刷脸支付\n是否确定再通过当前界面继续使用微信支付？";
                CMessageBoxResult dr = CMessageBox.Show(messageInfo, "确定框", CMessageBoxButton.YesNO);
                if (dr == CMessageBoxResult.Yes)
                {
                    ShortCutWeChatFacePay();//继续支付时继续执行刷脸支付
                    return;
                }

            }
            if (SaleMaster.DueinAmt > 0)
            {
                MyLog.NotesToFile("支付对话框-微信");
                this.TxtNow.Text = SaleMaster.DueinAmt.ToString();
                string wooPayTerminalNO = BaseService.GetWoSaiTerminalSN(main.SID);
                string wooPayKey = BaseService.GetWoSaiTerminalKey(main.SID);

                //未设置线下支付商户号使用微信扫码支付
                if (string.IsNullOrWhiteSpace(wooPayTerminalNO) || string.IsNullOrWhiteSpace(wooPayKey))
                {
                    if (BaseService.GetWechatTerminalFlag(main.SID) == "1")
                    {
                        CMessageBox.Show("当前系统支付已经关闭，支付操作失败");
                    }
                    else
                    {
                        paywayInfo wechatpayWay = DbService.GetPayWay(Constants.PAY_WECHAT);
                        FinalPay(wechatpayWay);
                    }
                }
                else
                {
                    // Terminal payment applies only to sales. In other trade types this branch
                    // does nothing.
                    if (main.main.type == ZalroDex.Service.tradetype.sale)
                    {
                        if (main.SysParainfo.WxPayWay == "1")//使用新支付系统
                        {
                            decimal DueinAmt = SaleMaster.DueinAmt.Value;

                            // Each platform gets the bill number and the amount owed in whole
                            // cents. Only a failed request is reported here. On success nothing is
                            // added to SalePayWayList in this method.
                            switch (BaseService.PaymentPlatform)
                            {
                                case EnumPaymentPlatform.ShouQianBa:

                                    PaymentService.PaymentResult presultforshouqian = PaymentService.ShowQianBav2_precreate(main.main.BillNo, Convert.ToInt32(DueinAmt * 100).ToString(), "", "示例商户");
                                    if (presultforshouqian.Success == false) { CMessageBox.Show("请求支付失败" + presultforshouqian.Message); } break;


                                case EnumPaymentPlatform.LeShua:
                                    LeshuaService.LeshuaPaymentResult presultfortoshua = LeshuaService.PayQrcode(main.main.BillNo, Convert.ToInt32(DueinAmt * 100).ToString(), LeshuaService.WeiChat);
                                    if (presultfortoshua.Success == false) { CMessageBox.Show("请求支付失败" + presultfortoshua.Message); } break;
                                case EnumPaymentPlatform.NorvaNo:
                                    NorvaNoService.NorvaNoResult presultfortbep = NorvaNoService.PayQrcode(main.main.BillNo, Convert.ToInt32(DueinAmt * 100).ToString(), NorvaNoService.WeiChat);
                                    if (presultfortbep.Success == false) { CMessageBox.Show("请求支付失败" + presultfortbep.Message); } break;
                                default:
                                    CMessageBox.Show(Constants.PaymentPlatformWarning);
                                    break;
                            }
                        }
                        else//使用沃赛支付
                        {
                            // With WxPayWay not "1", payment goes through the modal WeChat dialog,
                            // and its result is not checked here.
                            main.weChat = new WeChat();
                            main.weChat.ShowDialog();
                        }
                    }
                }

            }
        }

        #endregion

       
    }
}
