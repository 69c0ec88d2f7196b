/*
 * Shows the deposit payments recorded against one master id, refunds the ones the user ticks
 * through the channel each was paid by, and detaches each refunded deposit from its sale details.
 * The constructor loads the rows, and selecting a row loads that deposit's sale details into
 * SaleDetailList. The OK handler checks, asks for confirmation, then hands the ticked rows to
 * SaveRefundMasterInfo, which works row by row and calls ResetTempPaymentID after each successful
 * refund. On closing, the table's deposit flag is cleared once no deposit rows remain for the
 * master id.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Online;
using Lierda.WPFHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// TempPaymentReturn.xaml 的交互逻辑
    /// </summary>
    public partial class TempPaymentReturn : NewWindow
    {
        /// <summary>
        /// Master id passed to the constructor; every record query, the sale-detail lookup and the
        /// final table flag update are keyed on it.
        /// </summary>
        private long _marterid = 0;
        private ObservableCollection<barCodeTablePayMxInfo> _payMxInfoList;
        /// <summary>
        /// Replacing the whole collection raises a change notification so bindings pick up the new
        /// list; removals inside ResetTempPaymentID go through the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<barCodeTablePayMxInfo> PayMxInfoList
        {
            get { return _payMxInfoList; }
            set
            {
                _payMxInfoList = value;
                this.NotifyPropertyChanged("PayMxInfoList");
            }
        }

        /// <summary>
        /// Sale details of the deposit currently selected in DataGridMaster, replaced wholesale on
        /// each selection change.
        /// </summary>
        private ObservableCollection<saleDetailInfo> _saleDetailList;
        public ObservableCollection<saleDetailInfo> SaleDetailList
        {
            get { return _saleDetailList; }
            set
            {
                _saleDetailList = value;
                this.NotifyPropertyChanged("SaleDetailList");
            }
        }
        /// <summary>
        /// The tableInfo argument is used only for its Name, which is copied onto every loaded row.
        /// </summary>
        public TempPaymentReturn(long masterid, tableInfo info)
        {
            InitializeComponent();
            _marterid = masterid;
            // Loads the deposit payment rows recorded for this master id.
            PayMxInfoList = TableService.GetAppPayRecordInfo(_marterid).ToObservableCollection();
            if (PayMxInfoList.Count() > 0)
            {
                foreach (var item in PayMxInfoList)
                {
                    item.Name = info.Name;
                }
                // Preselecting the first row gives DataGridMaster_SelectionChanged a row to load
                // sale details for when the window opens.
                DataGridMaster.SelectedItem = PayMxInfoList[0];
            }
        }
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row headers show a 1-based position: the row at index 0 is labelled 1.
            e.Row.Header = e.Row.GetIndex() + 1;
        }
        /// <summary>
        /// The ordering is check, confirm, warn, refund. Any early return leaves the window open
        /// with the unrefunded rows still listed.
        /// </summary>
        private void keyOk_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing when the list is missing or no row is ticked.
            if (PayMxInfoList == null || !PayMxInfoList.Any(c => c.IsSelected))
                return;
            // FindAll builds a separate list, so ResetTempPaymentID can remove refunded rows from
            // PayMxInfoList while this list is still being walked.
            List<barCodeTablePayMxInfo> _selectmxinfo = PayMxInfoList.ToList().FindAll(c => c.IsSelected == true);
            foreach (var item in _selectmxinfo)
            {
                if (!item.IsSelected) { continue; }
                // Only "zfb" and "wzf" rows are checked here, and only when both terminal values
                // are set and the row has a trade number.
                if (item.Code == "zfb" || item.Code == "wzf")
                {
                    string wosai_sn = BaseService.GetWoSaiTerminalSN(UserInfo.SID);
                    string wosai_key = BaseService.GetWoSaiTerminalKey(UserInfo.SID);
                    if (!string.IsNullOrWhiteSpace(wosai_sn) && !string.IsNullOrWhiteSpace(wosai_key))
                    {
                        if (!string.IsNullOrWhiteSpace(item.TradeNo))
                        {
                            if (!string.IsNullOrWhiteSpace(DbService.GetParams(UserInfo.SID, Constants.T0_MODE).Keyvalue))
                            {
                                // With the LeShua platform and the T0 mode parameter equal to
                                // "yes", the whole batch stops before any confirmation, with a
                                // prompt to do a same-amount payment first.
                                if (BaseService.PaymentPlatform == EnumPaymentPlatform.LeShua &&
                                    DbService.GetParams(UserInfo.SID, Constants.T0_MODE).Keyvalue == "yes")
                                {
                                    CMessageBox.Show("请先做一笔相同金额的支付宝或微信支付，点击直接退款！");
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            // Only an explicit Yes continues. Any other answer returns with nothing refunded.
            var result = CMessageBox.Show("退款", "确定退回暂存金额？", CMessageBoxButton.YesNO);
            if (result != CMessageBoxResult.Yes)
                return;
            var hasTradeNo = false;
            NotesHelperHelper.NotesToFile($"");
            // True when at least one ticked row carries a trade number.
            hasTradeNo = _selectmxinfo.Where(c => !string.IsNullOrWhiteSpace(c.TradeNo)).Count() > 0;
            if (hasTradeNo)
            {
                // The warning dialog is given the PayName of the first such row only, even when
                // several rows have trade numbers.
                AlipayReturnWarning alipayReturnWarning = new AlipayReturnWarning(_selectmxinfo.Where(c => !string.IsNullOrWhiteSpace(c.TradeNo)).First().PayName);
                bool? showDialog = alipayReturnWarning.ShowDialog();
                // Only an explicit false cancels; a null dialog result lets the refund proceed.
                if (showDialog == false)
                    return;
            }
            // A negative result stops here and the window stays open. Rows refunded before the
            // failure have already been removed from the list.
            if (SaveRefundMasterInfo(_selectmxinfo) < 0)
                return;
            CMessageBox.Show(Constants.OperSuccess);
            // Setting DialogResult and closing leads to the closing handler, which checks whether
            // the table's deposit flag can be cleared.
            DialogResult = true;
            this.Close();
        }

        #region 暂存退款
        /// <summary>
        /// Returns 1 when the loop finishes and -1 at the first row that fails; there is no
        /// rollback of earlier rows. Each ticked row is routed by its PayCode to the member,
        /// payment platform, point or coupon path, and any other known code is simply detached.
        /// </summary>
        private int SaveRefundMasterInfo(List<barCodeTablePayMxInfo> sellmxinfo)
        {
            // Looks up the payment methods so each row's PayCode can be matched to a configured
            // entry.
            List<paywayInfo> paywayInfoList = DbService.GetPayWay();
            foreach (barCodeTablePayMxInfo selectItem in sellmxinfo)
            {
                // Rows whose PayCode has no matching payment method are skipped and stay in the
                // list.
                paywayInfo paywayItem = paywayInfoList.FirstOrDefault(c => c.Code == selectItem.PayCode);
                if (paywayItem == null)
                    continue;
                // Member-card payments are refunded to the card of the member stored on the row.
                if (paywayItem.Code == "hyk")
                {
                    // Without a positive MemberID the row is neither refunded nor detached and
                    // stays listed.
                    if (selectItem.MemberID > 0)
                    {
                        // A member missing from the local store aborts the batch with a prompt to
                        // download member data.
                        memberInfo memberInfos = DbService.GetMemberInfo(UserInfo.SPID, (long)selectItem.MemberID);
                        if (memberInfos == null)
                        {
                            CMessageBox.Show("退款失败，请先下载会员信息！");
                            return -1;
                        }
                        memberInfos.PayID = paywayItem.ID;
                        // Refunds TotalAmount to the member's balance; a negative result aborts
                        // without detaching the row.
                        if (MemberOnlineService.ReturnMemberBalance(memberInfos, selectItem.TotalAmount, 0M) < 0)
                            return -1;
                        ResetTempPaymentID(selectItem);
                    }
                    continue;
                }
                if (paywayItem.Code == "zfb" || paywayItem.Code == "wzf")
                {
                    string wosai_sn = BaseService.GetWoSaiTerminalSN(UserInfo.SID);
                    string wosai_key = BaseService.GetWoSaiTerminalKey(UserInfo.SID);
                    // If either terminal value is blank, the row is left as it is and the loop
                    // moves on, yet the method can still return 1.
                    if (!string.IsNullOrWhiteSpace(wosai_sn) && !string.IsNullOrWhiteSpace(wosai_key))
                    {
                        switch (BaseService.PaymentPlatform)
                        {
                            case EnumPaymentPlatform.ShouQianBa:
                                #region
                                {
                                    // Amounts go to the platform in hundredths as a string: 12.34
                                    // becomes "1234".
                                    string TotalAmount = Convert.ToInt32(selectItem.TotalAmount * 100).ToString();
                                    string RequestCode = DateTime.Now.ToString("yyyyMMddHHmmsss");
                                    // The refund is matched to the original payment by TradeNo,
                                    // with a newly built timestamp string as the request code.
                                    PaymentService.PaymentResult paymentResult = PaymentService.ShowQianBav2_refund(selectItem.TradeNo, RequestCode, TotalAmount);
                                    if (paymentResult.Success)
                                    {
                                        ResetTempPaymentID(selectItem);
                                    }
                                    else
                                    {
                                        CMessageBox.Show("退款失败，原因:" + paymentResult.Message);
                                        return -1;
                                    }
                                }
                                #endregion
                                break;
                            case EnumPaymentPlatform.LeShua:
                                #region
                                {
                                    // LeShua refunds NetAmount, while the ShouQianBa and NorvaNo
                                    // branches refund TotalAmount, so a row whose two amounts
                                    // differ refunds a different sum here.
                                    var refund = LeshuaService.Refund(selectItem.ClientSN, selectItem.TradeNo, Convert.ToInt32(selectItem.NetAmount * 100).ToString());
                                    if (refund.Success)
                                    {
                                        ResetTempPaymentID(selectItem);
                                    }
                                    else
                                    {
                                        // A non-success response is first screened: a RespCode
                                        // other than "0000" or a ResultCode other than "S" fails
                                        // at once, but blank codes fall through to a status query.
                                        if (!string.IsNullOrWhiteSpace(refund.RespCode) && !refund.RespCode.Equals("0000"))
                                        {
                                            CMessageBox.Show("退款失败，原因:" + refund.Message);
                                            return -1;
                                        }
                                        if (!string.IsNullOrWhiteSpace(refund.ResultCode) && !refund.ResultCode.Equals("S"))
                                        {
                                            CMessageBox.Show("退款失败，原因:" + refund.Message);
                                            return -1;
                                        }
                                        // The query result replaces the refund result, and its
                                        // Success and status decide the row.
                                        refund = LeshuaService.RefundQuery(selectItem.ClientSN, selectItem.TradeNo, refund);
                                        if (refund.Success)
                                        {
                                            // Status 11, 10 or 0 is taken as refunded; any other
                                            // status aborts the batch.
                                            if (refund.status == 11 || refund.status == 10 || refund.status == 0)
                                            {
                                                ResetTempPaymentID(selectItem);
                                            }
                                            else
                                            {
                                                CMessageBox.Show("退款失败，原因:" + refund.Message);
                                                return -1;
                                            }
                                        }
                                        else
                                        {
                                            CMessageBox.Show("退款失败，原因:" + refund.Message);
                                            return -1;
                                        }
                                    }
                                }
                                #endregion
                                break;
                            case EnumPaymentPlatform.NorvaNo:
                                #region
                                {
                                    // The same TotalAmount in hundredths is passed as both amount
                                    // arguments, for example "1234" and "1234".
                                    var refund = NorvaNoService.Refund(selectItem.ClientSN, selectItem.TradeNo, Convert.ToInt32(selectItem.TotalAmount * 100).ToString(), Convert.ToInt32(selectItem.TotalAmount * 100).ToString());
                                    if (refund.Success)
                                    {
                                        ResetTempPaymentID(selectItem);
                                    }
                                    else
                                    {
                                        if (!string.IsNullOrWhiteSpace(refund.RespCode) && !refund.RespCode.Equals("0000"))
                                        {
                                            CMessageBox.Show("退款失败，原因:" + refund.Message);
                                            return -1;
                                        }
                                        if (!string.IsNullOrWhiteSpace(refund.ResultCode) && !refund.ResultCode.Equals("S"))
                                        {
                                            CMessageBox.Show("退款失败，原因:" + refund.Message);
                                            return -1;
                                        }
                                        // The fallback query follows the same screening and status
                                        // rules as the LeShua branch.
                                        refund = NorvaNoService.RefundQuery(selectItem.ClientSN, selectItem.TradeNo, refund);
                                        if (refund.Success)
                                        {
                                            if (refund.status == 11 || refund.status == 10 || refund.status == 0)
                                            {
                                                ResetTempPaymentID(selectItem);
                                            }
                                            else
                                            {
                                                CMessageBox.Show("退款失败，原因:" + refund.Message);
                                                return -1;
                                            }
                                        }
                                        else
                                        {
                                            CMessageBox.Show("退款失败，原因:" + refund.Message);
                                            return -1;
                                        }
                                    }
                                }
                                #endregion
                                break;
                            // An unrecognised platform aborts the batch without showing a message.
                            default:
                                return -1;
                        }
                    }
                    // Skips the remaining code checks; "zfb" and "wzf" rows are handled only by
                    // the branch above.
                    continue;
                }
                // A "jfdh" row needs a positive MemberID; otherwise it stays listed without being
                // refunded.
                if (paywayItem.Code == "jfdh")
                {
                    if (selectItem.MemberID > 0)
                    {
                        memberInfo memberInfo1 = DbService.GetMemberInfo(UserInfo.SPID, (long)selectItem.MemberID);
                        if (memberInfo1 == null)
                        {
                            CMessageBox.Show("退款失败，请先下载会员信息！");
                            return -1;
                        }
                        // Voucher is converted to an integer and passed to MemberPoint with "退积分";
                        // a result of zero or less aborts the batch.
                        if (MemberService.MemberPoint(memberInfo1, Convert.ToInt32(selectItem.Voucher), "退积分") <= 0)
                        {
                            return -1;
                        }
                        ResetTempPaymentID(selectItem);
                    }
                    continue;
                }
                // A "txmq" row is rolled back by BillNo and Voucher only when Voucher is set; with
                // a blank Voucher it stays listed. Every other code falls to the else branch and
                // is detached with no outside call.
                if (paywayItem.Code == "txmq")
                {
                    if (!string.IsNullOrWhiteSpace(selectItem.Voucher))
                    {
                        if (MemberService.CouponRolling(selectItem.BillNo, selectItem.Voucher) < 0)
                        {
                            return -1;
                        }
                        ResetTempPaymentID(selectItem);
                    }
                }
                else
                    ResetTempPaymentID(selectItem);
            }
            // Reaching here means no row failed, although some rows may have been skipped and left
            // in the list.
            return 1;
        }

        /// <summary>
        /// 重置暂存关联
        /// </summary>
        /// <param name="barCodeTablePayMxInfo"></param>
        private void ResetTempPaymentID(barCodeTablePayMxInfo barCodeTablePayMxInfo)
        {
            // The deposit record is deleted before the sale details are detached from it. Both use
            // the row's own MasterID and temppaymentid. The row also leaves the list, so a retry
            // after a failed batch cannot select and refund it again.
            TableService.DeleteTempPaymentInfo(barCodeTablePayMxInfo.temppaymentid);
            TableService.ResetDetailTempPaymentID(barCodeTablePayMxInfo.MasterID, barCodeTablePayMxInfo.temppaymentid);
            PayMxInfoList.Remove(barCodeTablePayMxInfo);
        }
        #endregion
        /// <summary>
        /// 当退款暂存全部成功时才重置
        /// </summary>
        private void ResetTableTemPaymentInfo()
        {
            // Reloads the deposit rows for the master id instead of using PayMxInfoList, so the
            // check reflects what is still stored.
            var ret = TableService.GetAppPayRecordInfo(_marterid);
            if (ret == null || ret.Count <= 0)
            {
                // Clears the table's deposit flag to 0 only when no deposit rows remain. Any
                // leftover row keeps it set.
                TableService.UpdateTableTempPayment(_marterid, 0);
            }
        }

        /// <summary>
        /// 退款-窗口关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs on every close, including cancel, so a window closed after refunding every row
            // still clears the flag.
            ResetTableTemPaymentInfo();
        }
        /// <summary>
        /// 选择改变时刷新下方明细列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridMaster_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection, for example after the selected row is removed, keeps the
            // current sale details.
            if (DataGridMaster.SelectedItem == null)
                return;
            barCodeTablePayMxInfo masterInfo = DataGridMaster.SelectedItem as barCodeTablePayMxInfo;
            if (masterInfo == null)
                return;
            // Loads only the sale details tied to the selected row's temppaymentid under this
            // master id.
            SaleDetailList = TableService.GetSaleDetailByTempPayment(_marterid, masterInfo.temppaymentid).ToObservableCollection();
        }
    }
}
