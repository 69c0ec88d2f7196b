/*
 * Turns the bill on the main screen into the lists a sale is saved with, and runs the payment
 * window's tender and cancel actions. BuildSaleDetailJson fills SaleDetailList from
 * MainInstance.main.MBillItemsList. BuildSaleDetailMemoJson reads that list, so it must run after
 * it, and BuildSalePayWayJson stamps the master ID on the tenders already collected. Tenders come
 * in through FinalPay: PayCheck checks the amount typed in TxtNow, then PayOK moves the shared
 * SalePayWay into SalePayWayList and updates SaleMaster. ShortCutCancel undoes the window's side
 * effects (point deductions, member pricing, chosen reasons) before closing.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using System;
using System.Threading;


namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// Payment.xaml 的交互逻辑
    /// </summary>
    public partial class Payment : NewWindow
    {
        /// <summary> 创建明细Json </summary>
        public void BuildSaleDetailJson()
        {
            // Multiplier used only in the refund branch below.
            int refundSign=-1;
            try
            {
                // The list is rebuilt from scratch on each call, so calling again does not
                // duplicate details.
                SaleDetailList.Clear();

                // One detail is built per bill line, in bill order, and each carries the current
                // master ID.
                foreach (billItemInfo item in MainInstance.main.MBillItemsList)
                {
                    saleDetailInfo sdetails = new saleDetailInfo();
                    sdetails.SID = MainInstance.SID;
                    sdetails.SPID = MainInstance.SPID;
                    sdetails.MasterID = MainInstance.main.SaleMaster.ID;
                    sdetails.ProductID = item.ID;
                    sdetails.ProductName = item.GoodsName;
                    sdetails.Unit = item.GoodsUnitName;
                    sdetails.SpecID = item.SpecID;
                    sdetails.Qty = item.GoodsNum;
                    sdetails.SubQty = item.SubQty;
                    sdetails.PriceOrg = item.GoodsPriceOrg;
                    sdetails.Price = item.GoodsPrice;
                    sdetails.Discount = item.Discount;
                    sdetails.DisOperID = item.DisOperID;
                    sdetails.Amt = item.GoodsAmountOrg;
                    sdetails.DscAmt = item.DscAmt;
                    sdetails.OtherAmt = item.OtherAmt;
                    sdetails.RRAmt = item.GoodsAmount;
                    sdetails.SuitFlag = item.SuitFlag;
                    sdetails.SuitID = item.SuitID;
                    sdetails.SuitGroupID = item.SuitGroupID;
                    sdetails.PresentOperID = item.PresentOperID;
                    sdetails.PresentTime = item.PresentTime;
                    sdetails.PresentFlag = item.PresentFlag;

                    sdetails.HurryFlag = item.HurryFlag;
                    sdetails.HangDishFlag = item.HangDishFlag;
                    sdetails.CallDishFlag = item.CallDishFlag;
                    // A line with no machine number of its own is credited to this device's code.
                    sdetails.MachNo = string.IsNullOrWhiteSpace(item.MachNo) ? MainInstance.main.devicecode : item.MachNo;
                    // An operator ID of 0 means the line has no operator, so the logged-in user is
                    // recorded instead.
                    sdetails.OperID = item.OperID == 0 ? MainInstance.main.loginUserID : item.OperID;


                    // Both deduction amounts are always written as zero here, whatever the bill
                    // line holds.
                    sdetails.SaleDuctAmt = 0;
                    sdetails.ToGoDuctAmt = 0;

                    sdetails.CancelID = item.CancelID;
                    sdetails.CancelTime = item.CancelTime;
                    sdetails.CurFlag = item.CurFlag;
                    sdetails.EditNumFlag = item.EditNumFlag;
                    sdetails.FavourID = item.FavourID;
                    sdetails.FavourFlag = item.FavourFlag;
                    sdetails.SpecpriceFlag = item.SpecpriceFlag;
                    sdetails.PackFlag = item.PackFlag;
                    sdetails.PresentAmt = item.PresentAmt;
                    sdetails.AddAmt = item.AddAmt;
                    sdetails.PrintFlag = item.PrintFlag;
                    sdetails.LabelFlag = item.LabelFlag;
                    sdetails.TypeID = item.TypeID;
                    sdetails.TableTypeID = item.TableTypeID;
                    sdetails.LocalBillNo = item.LocalBillNo;
                    sdetails.TableNo = item.TableNo;
                    sdetails.DecAmt = item.DecAmt;
                    sdetails.PromProductID = item.PromProductID;
                    sdetails.PromSpecID = item.PromSpecID;
                    sdetails.PromFlag = item.PromFlag;
                    sdetails.PromBatchNo = item.PromBatchNo;
                    sdetails.PromUsedQty = item.PromUsedQty;
                    sdetails.OrgTableID = item.OrgTableID;
                    sdetails.TPDishFlag = item.TPDishFlag;
                    sdetails.FDID = item.FDID;
                    sdetails.ZDID = item.ZDID;
                    sdetails.CreateTime = item.DishCreateTime;
                    sdetails.MemoDesc = item.MemoDesc;
                    sdetails.DeliverAmt = item.DeliverAmt;
                    sdetails.PointFlag = item.PointFlag;
                    // Reasons are copied only when the matching system flag is "1"; otherwise the
                    // detail keeps its default.
                    if (MainInstance.SysParainfo.presentflag == "1")
                    {
                        sdetails.presentreason = item.presentreason;
                    }
                    // The line's own discount reason wins. SelectReason, the reason picked in this
                    // window, is the fallback, and ShortCutCancel clears it.
                    if (MainInstance.SysParainfo.discountflag == "1" && !string.IsNullOrWhiteSpace(item.discountreason))
                    {
                        sdetails.discountreason = item.discountreason;
                    }
                    else if (MainInstance.SysParainfo.discountflag == "1" && !string.IsNullOrWhiteSpace(SelectReason))
                    {
                        sdetails.discountreason = SelectReason;
                    }
                    if (MainInstance.SysParainfo.retireflag == "1")
                    {
                        sdetails.retirereason = item.retirereason;
                    }

                    // On a refund every amount and the quantity are stored negated. refundSign is -1, so
                    // DecAmt is negated like the rest.
                    if (MainInstance.main.type == tradetype.retreat)
                    {
                        // Quantity and amounts are flipped once per freshly built detail. Fields
                        // not listed here, such as PriceOrg, Price and DeliverAmt, keep their
                        // sign.
                        sdetails.Qty = sdetails.Qty * -1;
                        sdetails.Amt = sdetails.Amt * -1;
                        sdetails.RRAmt = sdetails.RRAmt * -1;
                        sdetails.AddAmt = sdetails.AddAmt * -1;
                        sdetails.DscAmt = sdetails.DscAmt * -1;
                        sdetails.PresentAmt = sdetails.PresentAmt * -1;
                        sdetails.OtherAmt = sdetails.OtherAmt * -1;
                        sdetails.DecAmt = sdetails.DecAmt * refundSign;
                    }

                    // The memo objects themselves are added, not copies, so
                    // BuildSaleDetailMemoJson later writes IDs onto the same objects the bill line
                    // holds.
                    if (item.SaleMemoList != null)
                    {
                        foreach (saleMemoInfo memoMode in item.SaleMemoList)
                        {
                            sdetails.SaleMemoList.Add(memoMode);
                        }
                    }

                    SaleDetailList.Add(sdetails);
                }
            }
            catch (Exception ex)
            {
                // An exception is only logged: details built before the failure stay in
                // SaleDetailList and the caller is not told.
                LogHelper.NotesToFile("创建明细Json失败:" + ex.ToString());
            }
        }

        /// <summary> 创建明细备注Json </summary>
        public void BuildSaleDetailMemoJson()
        {
            // Flattens every detail's memos into one list. A detail with no memos contributes
            // nothing.
            SaleMemoList.Clear();
            foreach (saleDetailInfo saleDetails in SaleDetailList)
            {
                foreach (saleMemoInfo stdetailmemos in saleDetails.SaleMemoList)
                {
                    stdetailmemos.MasterID = saleDetails.MasterID;
                    // The detail's ID is copied as it stands when this runs; BuildSaleDetailJson
                    // never assigns it, so any ID must be set before this call.
                    stdetailmemos.DetailID = saleDetails.ID;
                    SaleMemoList.Add(stdetailmemos);
                }
            }
        }

        /// <summary> 创建付款方式Json </summary>
        public void BuildSalePayWayJson()
        {
            // Tenders are changed in place, so on a refund each call flips RRAmt and PayAmt again;
            // it should run once per set of tenders.
            int refundSign = -1;
            foreach (salePayWayInfo salePayMode in SalePayWayList)
            {
                salePayMode.MasterID = MainInstance.main.SaleMaster.ID;
                if (MainInstance.main.type == tradetype.retreat)
                {
                    salePayMode.RRAmt = salePayMode.RRAmt * refundSign;
                    salePayMode.PayAmt = salePayMode.PayAmt * refundSign;
                }
            }
        }

        // <summary> 点击放弃按钮 </summary>
        public void ShortCutCancel()
        {
            // The whole confirmation and point-return block is skipped for a table in
            // temporary-payment mode. That means table-temp-payment on, a table present and
            // temppaymentflag 1. Cancelling then goes straight to the resets below.
            if (MainInstance.SysParainfo.TableTempPayment != "1" || MainInstance.main.tableInfo == null || MainInstance.main.tableInfo.temppaymentflag != 1)
            {
                // The user is asked only when at least one tender has been taken; answering
                // anything but Yes keeps the window open.
                if (SalePayWayList.Count > 0)
                {
                    CMessageBoxResult cResult = CMessageBox.Show(Constants.PaymentCancelWarning, DefinedMessageContent.Tips, CMessageBoxButton.YesNO);
                    if (cResult != CMessageBoxResult.Yes)
                    {
                        return;
                    }

                    // The scan-payment check applies only when both a terminal SN and key are
                    // configured for this store.
                    string appID = BaseService.GetWoSaiTerminalSN(MainInstance.SID);
                    string woSaiKey = BaseService.GetWoSaiTerminalKey(MainInstance.SID);
                    if (!string.IsNullOrWhiteSpace(appID) && !string.IsNullOrWhiteSpace(woSaiKey))
                    {
                        paywayInfo alipay = DbService.GetPayWay(Constants.PAY_ALIPAY);
                        paywayInfo weixin = DbService.GetPayWay(Constants.PAY_WECHAT);
                        foreach (salePayWayInfo payWayItem in SalePayWayList)
                        {
                            // An Alipay or WeChat tender that came neither through the app nor
                            // from a deposit blocks cancelling entirely. This is the first such
                            // tender found.
                            if (((alipay != null && payWayItem.PayID == alipay.ID) || (weixin != null && payWayItem.PayID == weixin.ID)) && payWayItem.AppPayFlag != 1 && payWayItem.DepositPayFlag != 1)
                            {
                                CMessageBox.Show(DefinedMessageContent.OnLineScanWarning);
                                return;
                            }
                        }
                    }

                    if (MainInstance.tableMain != null)
                        MainInstance.tableMain.RefreshCT();
                }

                paywayInfo pointPay = DbService.GetPayWay(Constants.PAY_POINT_AMT);
                // Points used as payment are returned one tender at a time, and only for point-pay
                // tenders with a non-zero CPoint.
                foreach (salePayWayInfo payWayItem in SalePayWayList)//积分回退
                {
                    if (pointPay != null)
                    {
                        if (payWayItem.PayID == pointPay.ID && payWayItem.CPoint != 0)
                        {
                            memberInfo MemberInfo = DbService.GetMemberInfo(MainInstance.SPID, payWayItem.MemberID);
                            if (MemberInfo != null)
                            {
                                string msg = StaticString.PointInfo + MemberInfo.CardNo + StaticString.PointInfoUse + payWayItem.CPoint + StaticString.PointInfoCacel;

                                // A result of 0 or less means the return failed. The user then
                                // decides whether to keep cancelling: Yes moves on to the next
                                // tender, No leaves the window open and the tender keeps its
                                // points.
                                if (MemberService.MemberPoint(MemberInfo, payWayItem.CPoint, StaticString.Point_Pay_Cancel_Return) <= 0)
                                {
                                    LogHelper.NotesToFile(msg + StaticString.PointInfoLess);
                                    CMessageBoxResult cResult = CMessageBox.Show(StaticString.PointInfoUse + payWayItem.CPoint + StaticString.PointInfoTurn, StaticString.PointInfoTitle, CMessageBoxButton.YesNO);
                                    if (cResult != CMessageBoxResult.Yes)
                                    {
                                        return;
                                    }
                                }
                                else
                                {
                                    LogHelper.NotesToFile(msg + StaticString.PointInfoReturn);
                                    // Zeroing CPoint after a successful return means a second
                                    // cancel attempt won't return the same points again.
                                    payWayItem.CPoint = 0;
                                }
                            }
                            else
                            {
                                // If the member can't be found, cancelling stops, and tenders
                                // after this one are not processed.
                                LogHelper.NotesToFile(StaticString.PointInfClose + payWayItem.MemberID + StaticString.PointInfoNot);
                                CMessageBox.Show(StaticString.PointCale);
                                return;
                            }
                        }
                    }
                }
            }

            if (MainInstance.main.memberInfo != null)
            {
                // Member pricing is dropped, and the bill repriced and re-totalled, unless
                // PaymentUpdateMPrice is "1". In Sqlite table mode it is dropped even when that
                // setting is "1".
                if (MainInstance.SysParainfo.PaymentUpdateMPrice != "1" || BaseService.GetShowTableMode(MainInstance.SID) == ((int)ShowTableMode.Sqlite).ToString())
                {
                    MainInstance.main.memberInfo = null;             //弃掉会员价，回退原始价格
                    MainInstance.main.ResetPrice();
                    MainInstance.main.CalculateTotalAmount();
                }
            }

            if (MainInstance.SysParainfo.derateflag == "1")
            {
                MainInstance.main.SaleMaster.deratereason = "";
            }

            if (MainInstance.SysParainfo.discountflag == "1")
            {
                SelectReason = "";
            }

            // In Sqlite table mode with a real table (TableID > 0) and ScanCodeType "1", kitchen
            // scan codes are cleared on a background STA thread. The window closes without waiting
            // for it.
            if (BaseService.GetShowTableMode(MainInstance.SID) == ((int)ShowTableMode.Sqlite).ToString() && MainInstance.main.SaleMaster.TableID > 0)
            {
                if (MainInstance.SysParainfo.ScanCodeType == "1")
                {
                    Thread updateKitchenThread = new Thread(ClearKitchenScanCode);
                    updateKitchenThread.SetApartmentState(ApartmentState.STA);
                    updateKitchenThread.IsBackground = true;
                    updateKitchenThread.Start();
                }
            }

            LogHelper.NotesToFile(StaticString.PaymentCleare);
            this.Close();
        }

        /// <summary> 统一调用支付方式 </summary>
        public void FinalPay(paywayInfo pay)
        {
            // PayOK runs only for an amount PayCheck accepted, so a rejected entry leaves
            // SaleMaster and SalePayWayList untouched.
            if (PayCheck(pay)) //校验支付信息
            {
                PayOK(pay); //设置支付的信息
            }
        }

        /// <summary> 校验支付信息 </summary>
        public bool PayCheck(paywayInfo pay)
        {
            try
            {
                // A rate of 0 is treated as 1 (no conversion), and the corrected rate is written
                // back onto the pay method itself.
                if (pay.Rate == 0)
                {
                    pay.Rate = 1;
                }
                SaleMaster.Rate = pay.Rate;
                decimal result;
                // Text that doesn't parse leaves result at 0 and is rejected the same way as an
                // entered zero.
                decimal.TryParse(TxtNow.Text, out result); //把输入的支付金额解析出来
                if (result == 0) //如果输入的支付金额等于0
                {
                    TxtNow.Text = "";
                    CMessageBox.Show(Constants.CashierWithdrawWarning, CMessageBoxButton.OK);
                    TxtFocus();
                    return false;
                }
                SalePayWay.PayAmt = result;
                try
                {
                    // A negative amount is rejected here when the bill total is non-zero. An empty
                    // box already fails at the zero check above.
                    if (TotalAmount != 0 && (SalePayWay.PayAmt == null ||
                    SalePayWay.PayAmt <= 0 || string.IsNullOrEmpty(TxtNow.Text.Trim())))
                    {
                        CMessageBox.Show(Constants.PaymentHigherZero);
                        TxtFocus();
                        return false;
                    }
                }
                catch
                {
                    SalePayWay.PayAmt = 0;
                    SalePayWay.RRAmt = 0;
                    TxtNow.Text = SalePayWay.PayAmt.ToString();
                    return false;
                }

                // On a refund the amount may not exceed what is still due.
                if (MainInstance.main.type == tradetype.retreat && SalePayWay.PayAmt > SaleMaster.ShowDueinAmt)
                {
                    CMessageBox.Show(Constants.PaymentReOverFlowWarning);
                    return false;
                }
                //检验金额平账
                if ((SalePayWay.PayAmt - SaleMaster.ShowDueinAmt) >= Constants.MAX_CHANGE_AMT)
                {
                    // Overpaying by MAX_CHANGE_AMT or more is refused, except for point payment.
                    // For example, with 50 due, entering 50 + MAX_CHANGE_AMT is rejected.
                    if (pay.Code != Constants.PAY_POINT_AMT)
                    {
                        CMessageBox.Show(StaticString.PaymentAmountMost + Constants.MAX_CHANGE_AMT.ToString());
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(StaticString.paymentPayOk + ex.ToString());
                TxtFocus();
                return false;
            }
            return true;
        }

        /// <summary> 设置支付的信息 </summary>
        public void PayOK(paywayInfo pay)
        {
            try
            {
                //master 应收金额
                SaleMaster.RRAmt += BaseService.Round( (decimal)SalePayWay.PayAmt * pay.Rate,2);

                //master 找零
                SaleMaster.ChangeAmt = SalePayWay.PayAmt > SaleMaster.ShowDueinAmt ? SalePayWay.PayAmt - SaleMaster.ShowDueinAmt : 0;
                //pay 应收
                SalePayWay.RRAmt = BaseService.Round((decimal)(SalePayWay.PayAmt - SaleMaster.ChangeAmt) * pay.Rate,2);
                //master 欠款
                SaleMaster.DueinAmt =( SaleMaster.Amt - SaleMaster.RRAmt ) < 0 ? 0 : (SaleMaster.Amt - SaleMaster.RRAmt);
                // When the displayed received and displayed total match, any leftover due, such as
                // a rounding remainder, is forced to 0.
                if (SaleMaster.ShowRRAmt == SaleMaster.ShowAmt && SaleMaster.DueinAmt != 0)
                {
                    SaleMaster.DueinAmt = 0;
                }
                // Stored-value and overpay tenders are tied to the current member's card, and the
                // card number also serves as the voucher.
                if (pay.ID == memberPay.ID || (OverPay != null && pay.ID == OverPay.ID))
                {
                    //会员预付款的人为存入方式
                    SalePayWay.MemberID = MemberInfo.ID;
                    SalePayWay.CardNo = MemberInfo.CardNo;
                    SalePayWay.Voucher = MemberInfo.CardNo;
                    // The in-memory balance is adjusted only while it is above 0. A refund adds
                    // the tender back and a sale subtracts it. The resulting balance is recorded
                    // on the tender either way.
                    if (MemberInfo.NowMoney > 0)
                    {
                        if (type == tradetype.retreat)
                        {
                            MemberInfo.NowMoney += (decimal)SalePayWay.RRAmt;
                        }
                        else
                        {
                            MemberInfo.NowMoney -= (decimal)SalePayWay.RRAmt;
                        }
                    }
                    SalePayWay.MemberNowMoney = MemberInfo.NowMoney;
                }
                // Point payment records which member's points were used and how many, which
                // ShortCutCancel later reads to return them.
                if (pay.Code == Constants.PAY_POINT_AMT)
                {
                    SalePayWay.MemberID = pay.MemberID;
                    SalePayWay.CPoint = pay.SaleCPoint;
                }
                if (pay.Code == Constants.PAY_FAVOURABLE)
                {
                    SalePayWay.Voucher = pay.Voucher;
                }
                SalePayWay.PayID = pay.ID;
                SalePayWay.PayName = pay.Name;
                SalePayWay.OpenFlag = pay.OpenFlag;
                SalePayWay.Face = pay.Face;
                SalePayWay.PointFlag = pay.PointFlag;
                SalePayWay.Rate = pay.Rate;
                if (SaleMaster.ChangeAmt > 0)
                {
                    // A tender with a face value gives no change, so the change is zeroed on both
                    // the master and this tender.
                    if (pay.Face > 0)
                    {
                        SaleMaster.ChangeAmt = 0;
                    }
                    SalePayWay.ChangeAmt = SaleMaster.ChangeAmt;
                }
                SalePayWayList.Add(SalePayWay);
                // TxtNow is pre-filled with the remaining due only when PayAllMoneyNew is "1";
                // otherwise it is left empty.
                TxtNow.Text = SaleMaster.DueinAmt.ToString();
                if (MainInstance.SysParainfo.PayAllMoneyNew != "1")
                {
                    TxtNow.Text = "";
                }
                // A fresh line object is always created. The object just added to
                // SalePayWayList must not be edited by the next tender. While money is still due,
                // the rate also goes back to 1 for that next tender.
                SalePayWay = new salePayWayInfo();
                if (SaleMaster.DueinAmt > 0)
                {
                    SaleMaster.Rate = 1;
                }
                if (SaleMaster.DueinAmt == 0)
                {
                    // Only an Alipay or WeChat tender that settles the bill finishes the sale
                    // automatically; other tenders wait for the user to confirm.
                    if (pay.Code == Constants.PAY_ALIPAY || pay.Code == Constants.PAY_WECHAT)
                    {
                        ShortCutOK();
                    }
                }

                GetPayText();
                TxtFocus();
            }
            catch (Exception ex)
            {
                // Because SaleMaster is updated before the tender is added, a failure partway
                // through can leave it changed without the tender in the list.
                LogHelper.NotesToFile(StaticString.paymentPayOk_2 + ex.ToString());
                CMessageBox.Show(Constants.PaymentPayOKWarning, CMessageBoxButton.OK);

            }
        }
    }
}
