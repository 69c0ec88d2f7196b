/*
 * Runs the quick checkout paths of the main point-of-sale window, plus several popup and
 * display-mode switches. The fixed-amount cash buttons and member-card payment first check the
 * bill with CheckTableNo and CheckDuplicateItem, then call AddPayment. AddPayment builds a
 * one-line Payment on the shared main.payment, saves it, drives the pole display and printers,
 * logs the print and calls FinishedPayment before clearing main.payment. The table-sign handlers
 * instead let Payment run its own shortcut flow and finish the sale only when nothing remains due.
 * The remaining handlers toggle the printer and sort popups, switch the second screen's mode, and
 * rearrange panels for table and table-fast-food modes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ZalroDex.Controls;
using System.Windows.Documents;
using ZalroDex.Service;
using System.Speech.Synthesis;
using ZalroDex.Entity;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 点餐主界面
    /// </summary>
    public partial class PosMain : NewWindow
    {
        /// <summary>
        /// Settles the whole bill with a single tender line. customPayAmt must be at least
        /// TotalAmount, or the method returns silently. For a refund it must equal TotalAmount
        /// exactly, because a larger amount is rejected with a warning.
        /// </summary>
        private void AddPayment(paywayInfo paywayInfo, decimal customPayAmt, memberInfo memberInfo)
        {
            decimal rate = 1;
            if (TotalAmount > customPayAmt) return;
            if (type == tradetype.retreat && customPayAmt > TotalAmount)
            {
                CMessageBox.Show(Constants.PaymentReOverFlowWarning);
                return;
            }

            // Example for a sale: TotalAmount 37 and customPayAmt 50 give changeAmt 13. For a
            // refund the earlier checks force the change to 0.
            decimal changeAmt = customPayAmt - TotalAmount;
            salePayWayInfo payWayInfo = new salePayWayInfo()
            {
                PayID = paywayInfo.ID,
                PayName = paywayInfo.Name,
                PayAmt = customPayAmt,//支付金额
                Rate = rate,//汇率
                RRAmt = TotalAmount,//应收金额
                ChangeAmt = changeAmt,//找零金额
                Voucher = paywayInfo.Voucher,
                Face = 0,
                OpenFlag = paywayInfo.OpenFlag,
                wx_trade = paywayInfo.wx_trade,
                wx_client_sn = paywayInfo.wx_client_sn,
                PointFlag = paywayInfo.PointFlag
            };

            // For a member payment the card number replaces the pay way's Voucher, so the tender
            // line is tied to the card.
            if (memberInfo != null)
            {
                payWayInfo.MemberID = memberInfo.ID;
                payWayInfo.CardNo = memberInfo.CardNo;
                payWayInfo.Voucher = memberInfo.CardNo;
            }

            // A fresh Payment replaces whatever main.payment held, and its master totals are set
            // from the same amounts as the tender line.
            main.payment = new Payment();
            main.payment.SaleMaster.Amt = TotalAmount;
            main.payment.SaleMaster.RRAmt = customPayAmt;
            main.payment.SaleMaster.ChangeAmt = changeAmt;
            main.payment.SalePayWayList = new ObservableCollection<salePayWayInfo>();
            main.payment.SalePayWayList.Add(payWayInfo);

            // A negative result stops here, so nothing is displayed, printed or finished for this
            // sale.
            int rtn = main.payment.UpdatePaymentDB();

            if (rtn < 0) return;
            PoleDisplayer.Display(changeAmt.ToString(), PoleDisplayType.Change);
            // Prints with this window's SaleMaster, using the detail and pay-way lists held by
            // main.payment.
            LptControl.PrintPaymentInfoPushDrawer(
                   SaleMaster, main.payment.SaleDetailList.ToList(), main.payment.SalePayWayList.ToList(), false, false, true, false);
            LptControl.PrintLabelInfo(SaleMaster, main.payment.SaleDetailList.ToList(), false, false, true, false);
            // A sale logs the print with SaleMaster as it is, while a refund logs a flagged copy.
            if (type == tradetype.sale)
            {
                PrintService ps = new PrintService();
                ps.SavePrintLog(SaleMaster, main.payment.SaleDetailList);
            }
            if (type == tradetype.retreat)
            {
                PrintService ps = new PrintService();
                // The log gets a deep copy, so setting ProdChgFlag to 2 marks only the refund log
                // and leaves SaleMaster unchanged.
                saleMasterInfo smaster = ObjectCopierExtensions.DeepClone(SaleMaster);
                smaster.ProdChgFlag = 2;
                ps.SavePrintLog(smaster, main.payment.SaleDetailList);

            }
            // FinishedPayment runs while main.payment is still set, and only after that is the
            // shared reference cleared.
            FinishedPayment();

            main.payment = null;
        }

        //快捷支付
        private void BtnConfirm_Cash(object sender, RoutedEventArgs e)
        {
            // The cash pay way is looked up before the button is checked, so the lookup happens
            // even when the click is ignored.
            paywayInfo payWayInfo = DbService.GetPayWay(Constants.PAY_CASH);

            // Acts only when the click came from a Button. Its Tag holds an index from 0 to 4 into
            // FastPayText.
            Button btn = e.OriginalSource as Button;
            if (btn != null)
            {
                if (CheckTableNo() < 0) return;
                if (CheckDuplicateItem() < 0) return;
                // When the global WeChat sign check has failed, cash quick-pay is blocked as well,
                // and the reason is only written to the log.
                if (!BaseService.WhechatPayCheckSignSuccess)
                {
                    Log.NotesToFile("微信证书有误请联系厂商");
                    return;
                }


                // Example: Tag "2" with FastPayText[2] equal to "100" pays 100. If 100 is below
                // TotalAmount, AddPayment does nothing. A non-numeric Tag throws here, because
                // there is no try block.
                int i = int.Parse(btn.Tag.ToString());
                if (i >= 0 && i <= 4)
                {
                    decimal payAmount = Convert.ToDecimal(FastPayText[i]);
                    AddPayment(payWayInfo, payAmount, null);
                }
            }
            e.Handled = true;
        }
        #region --积分，会员卡，
        //会员卡支付
        private void BtnConfirm_Member(object sender, RoutedEventArgs e)
        {
            try
            {
                //脱机模式暂不支持会员卡支付
                if (!IsOnLine)
                {
                    CMessageBox.Show(Constants.OfflineExecutionWaning);
                    return;
                }
                // Member payment is allowed only when the store's member-pay flag is exactly "1".
                if (BaseService.GetMemberPayFlag(GlobalData.SID) != "1")
                {
                    CMessageBox.Show(Constants.OpenPayFlagWarning);
                    return;
                }
                #region 没有会员验证判断
                if (CheckTableNo() < 0) return;
                if (CheckDuplicateItem() < 0) return;
                #endregion
                // The member is read through a modal dialog. Cancelling it ends the flow, and
                // afterwards the memberInfo field is what gets checked.
                main.memberRead = new MemberRead(EnumWinMemberRead.FastPayByMember);
                if (main.memberRead.ShowDialog() == false)
                {
                    return;
                }
                #region 判断金额是否够
                if (memberInfo == null)
                {
                    CMessageBox.Show(Constants.MemberInfoNullTips);
                    return;
                }
                decimal billTotal = TotalAmount;
                // The card balance must cover the whole bill. Example: NowMoney 80 against a bill
                // of 95 is rejected.
                if (memberInfo.NowMoney < billTotal)
                {
                    CMessageBox.Show(Constants.MemberAmountNotEnoughPay);
                    return;
                }
                #endregion
                #region 会员密码验证判断
                if (!string.IsNullOrWhiteSpace(memberInfo.Password))
                {
                    if (memberInfo.isnullpassword == 1 && billTotal <= memberInfo.nosecretamt && memberInfo.nosecretamt > 0)
                    {

                    }
                    else
                    {
                        main.checkPassword = new MemberPWDCheck(memberInfo.Password);
                        if (main.checkPassword.ShowDialog() == false)
                        {
                            return;
                        }
                    }
                }
                #endregion
                #region 提交支付
                paywayInfo payWayInfo = DbService.GetPayWay(Constants.PAY_MEMBER_CARD);
                // The card pays exactly the bill total, so AddPayment records no change.
                AddPayment(payWayInfo, billTotal, memberInfo);

                #endregion
            }
            catch (Exception ex)
            {
                // Any failure is logged and followed by UpdateOrderNo and InitData, which start
                // the window over on a new order.
                Log.NotesToFile(Constants.PayFail + ex.Message);
                //分销处理异常的情况下
                UpdateOrderNo();
                InitData();
            }
            e.Handled = true;
        }

        #endregion

        //结账
        private void BtnTableSign_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CheckTableNo() < 0) return;
                if (CheckDuplicateItem() < 0) return;
                // A new Payment gets empty pay-way state. Its amount panels are bound to this
                // window, so InitAmount reads this bill before the shortcut flow runs.
                main.payment = new Payment();
                main.payment.SalePayWay = new salePayWayInfo();
                main.payment.SalePayWayList = new ObservableCollection<salePayWayInfo>();
                main.payment.panelBillAmtInfo.DataContext = this;
                main.payment.tableNoPanel.DataContext = this;
                main.payment.InitAmount();
                main.payment.ShortCutAliPay();

                // DueinAmt of 0 means the shortcut flow covered the bill, so the sale is finished.
                // Otherwise it is left open, and main.payment is cleared in both cases.
                if (main.payment.SaleMaster.DueinAmt == 0)
                {
                    FinishedPayment();
                }
                main.payment = null;
            }
            catch (Exception ex)
            {
                Log.NotesToFile(Constants.PayFail + ex.Message);
                //分销处理异常的情况下
                UpdateOrderNo();
                InitData();
            }
            e.Handled = true;
        }

        //结账
        private void BtnTableSignWeChatPay_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CheckTableNo() < 0) return;
                if (CheckDuplicateItem() < 0) return;
             
                // Same sequence as BtnTableSign_Click; only the shortcut payment method called on
                // Payment differs.
                main.payment = new Payment();
                main.payment.SalePayWay = new salePayWayInfo();
                main.payment.SalePayWayList = new ObservableCollection<salePayWayInfo>();
                main.payment.panelBillAmtInfo.DataContext = this;
                main.payment.tableNoPanel.DataContext = this;
                main.payment.InitAmount();
                main.payment.ShortCutWeChatPay();

                if (main.payment.SaleMaster.DueinAmt == 0)
                {
                    FinishedPayment();
                }
                main.payment = null;
            }
            catch (Exception ex)
            {
                Log.NotesToFile(Constants.PayFail + ex.Message);
                //分销处理异常的情况下
                UpdateOrderNo();
                InitData();
            }
            e.Handled = true;
        }

        /// <summary>
        /// Returns -1 to abort checkout (empty bill, or a required wait number still missing) and 1
        /// to continue. As a side effect it sets SaleMaster.TableNo.
        /// </summary>
        public int CheckTableNo()
        {
            if (MBillItemsList.Count <= 0)
            {
                CMessageBox.Show(Constants.NoGoodsSelected);
                return -1;
            }

            // An automatic wait number applies only to sales. It comes from the store's highest
            // number for the current date as returned by DbService.
            if (main.SysParainfo.TableNoAutoGen == "1" && type == tradetype.sale)
            {
                maxTableNo = DbService.GetMaxTableNo(GlobalData.SID, DateTime.Now);
                SaleMaster.TableNo = maxTableNo.ToString();
            }
            else
            {
                // Otherwise the number is cleared first, so only a choice made in the dialog can
                // satisfy the required-number check below.
                SaleMaster.TableNo = "";
                if (main.SysParainfo.MustSelectTableNo == "1")
                {
                    Settle tableNoDialog = new Settle(EnumSettle.TableNo, "请选择等位号");
                    tableNoDialog.ShowDialog();
                }
            }

            //如果必须选择等位号则弹出提示
            if (main.SysParainfo.MustSelectTableNo == "1" && string.IsNullOrWhiteSpace(SaleMaster.TableNo))
            {
                CMessageBox.Show(Constants.MustSelectTableNo);
                return -1;
            }
            return 1;
        }
        #region --打印情况
        /// <summary>
        /// The setter raises change notification when the collection is replaced. Clearing and
        /// refilling the same instance updates the grid through the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<printInfo> CheckPrinterList
        {
            get { return printerList; }
            set
            {
                printerList = value;
                this.NotifyPropertyChanged("CheckPrinterList");
            }
        }

        //单据打印情况
        private void BtnPrin_Click(object sender, RoutedEventArgs e)
        {
            // The popup toggles on each click, and the printer list is reloaded from the database
            // only when it opens.
            pop_Printer.IsOpen = !pop_Printer.IsOpen;
            if (pop_Printer.IsOpen)
            {
                if (CheckPrinterList == null)
                {
                    CheckPrinterList = new ObservableCollection<printInfo>();

                }
                CheckPrinterList.Clear();
                DbService.GetPrintListNoCludeTD(main.SID, CheckPrinterList);


            }
        }


        //打印日志下钻查看
        private void DataGridPrinter_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection becomes null when it is cleared, which must not open the print log window.
            printInfo selectedPrinter = DataGridPrinter.SelectedItem as printInfo;
            if (selectedPrinter == null)
            {
                return;
            }
            main.PRintlogQuery = new PrintLogQuery(selectedPrinter);
            main.PRintlogQuery.ShowDialog();

        }
        #endregion

        


        /// <summary>
        /// Does anything only when the second screen is enabled and a screen manager exists. A
        /// mouse move with state 0 switches to mode 0. A call that is not a mouse move switches to
        /// mode 1. Both reset the idle counter, and a mouse move with any other state does nothing.
        /// </summary>
        private void SwitchScreen(bool isMouseMove, int state)
        {
            if (main.SysParainfo.OtherScreen == "1" && main.screenManager != null)
            {
                if (isMouseMove)
                {
                    if ((state) == 0)
                    {
                        main.screenManager.idleCount = 0;
                        if (main.screenManager.screenMode != 0)
                        {
                            main.screenManager.setScreenMode(0);
                        }
                    }
                }
                else
                {
                    main.screenManager.idleCount = 0;
                    if (main.screenManager.screenMode != 1)
                    {
                        main.screenManager.setScreenMode(1);
                    }
                }
            }
        }


        #region 商品排序功能
        //商品排序按钮
        private void BtnProductSort_Click(object sender, RoutedEventArgs e)
        {
            // Labels are reset on every open so that only one button carries the marker.
            Pop_Sort.IsOpen = !Pop_Sort.IsOpen;
            if (Pop_Sort.IsOpen)
            {
                const string selStr = "●";
                string productSortBy = ProductService.GetProductSortBy(main.SID);//商品排序字段

                #region 切换时重置
                BtnProductSortBy1.Content = "默认排序";
                BtnProductSortBy2.Content = "销售金额";
                BtnProductSortBy3.Content = "销售量";
                BtnProductSortBy4.Content = "库存量";
                #endregion

                // The stored sort key picks the button by name. Example: key "3" marks
                // BtnProductSortBy3 as "●销售量". A key with no matching button leaves every label
                // unmarked.
                string name = "BtnProductSortBy" + productSortBy;
                var btn = gridSort.GetChildByName<Button>(name);
                if (btn != null)
                {
                    btn.Content = selStr + btn.Content;
                }
            }
        }

        private void Btn_Consume_Click(object sender, RoutedEventArgs e)
        {
            Button btn = e.OriginalSource as Button;
            if (btn != null)
            {
                string value = btn.Tag.ToString();
                switch (value)
                {
                    // After the custom sort dialog succeeds, the product list is refreshed only if
                    // that key is already the active sort. Otherwise the new order appears once it
                    // is selected.
                    case "999888":
                        //自定义排序
                        string productSortBy = ProductService.GetProductSortBy(main.SID);//商品排序字段
                        main.ProductSort = new ProductSort();
                        if (main.ProductSort.ShowDialog() == true)//成功，刷新排序
                        {
                            if (productSortBy == "999888")
                            {
                                ShowAllProduct();
                                UpdateGQ();
                            }
                        }

                        break;
                    // Saves the custom values in main.productsortinfos and makes "998999" the
                    // active sort key.
                    case "998999":
                        //更新自定义排序值time
                        ProductService.InsertProductSortInfo(main.productsortinfos);
                        ProductService.SetProductSortBy(main.SID, value);
                        ShowAllProduct();
                        UpdateGQ();
                        break;
                    default:
                        // Any other Tag is stored as the sort key as it is, then the product list
                        // is rebuilt.
                        ProductService.SetProductSortBy(main.SID, value);
                        ShowAllProduct();
                        UpdateGQ();
                        break;
                }
                //隐藏SortHidePop
                Pop_Sort.IsOpen = false;
            }
        }
        #endregion


        //外卖
        public void ShortCutTakeOut()
        {
            // Take-out ordering needs an online connection.
            if (!IsOnLine) { CMessageBox.Show(Constants.OfflineExecutionWaning); return; }
            main.TakeOut = new TakeOut();
            main.TakeOut.ShowDialog();
        }

        //前台台位
        public void SetTableMode()
        {
            Log.NotesToFile("测试--前台台位");
            // Table mode always forces a sale trade type and shows the table panels and
            // service-amount panel. The order up and down buttons are widened to 190.
            this.enumPosMainModeType = EnumPosMainModeType.Table;
            this.type = tradetype.sale;
            panelFastFood.Visibility = Visibility.Collapsed;
            //暂不开放相关功能，产品需求减少风险
            BtnShortCutCancelAll.Visibility = Visibility.Collapsed;
            BtnShortCutRefund.Visibility = Visibility.Collapsed;
            BtnShortCutSuspend.Visibility = Visibility.Collapsed;
            isshowchange = Visibility.Collapsed;

            panelTableOrderFastFood.Visibility = Visibility.Collapsed;
            panelTableOrderToGo.Visibility = Visibility.Collapsed;
            txtBillNo.Visibility = Visibility.Collapsed;
            BtnOrderUp.Visibility = Visibility.Collapsed;
            BtnOrderDown.Visibility = Visibility.Collapsed;
            ShowPriceButton = true;

            panelTableInfo.Visibility = Visibility.Visible;
            panelTableOrder.Visibility = Visibility.Visible;
            txtTableBillNo.Visibility = Visibility.Visible;
            panelTableOrderUpDown.Visibility = Visibility.Visible;
            panelServiceAmt.Visibility = Visibility.Visible;
            BtnTableOrder.Content = "单  据";
            BtnTableShortCutSuspend.Visibility = Visibility.Collapsed;
            BtnTableOrderUp.Width = 190;
            BtnTableOrderUp.MaxWidth = 190;
            BtnTableOrderDown.Width = 190;
            BtnTableOrderDown.MaxWidth = 190;
            panelTableReserveOrder.Visibility = Visibility.Collapsed;
            txtTableReserveBillNo.Visibility = Visibility.Collapsed;

            // In the Sqlite table display mode, the current table's sale is locked (when one
            // exists with a positive SaleID) before the tables are refreshed.
            if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.Sqlite).ToString())
            {
                if (tableInfo!=null&&tableInfo.SaleID > 0)
                {
                    TableService.lockTable(tableInfo.SaleID);
                }
                TableUpdateGQ();
            }
            // Focus goes back to the barcode box after the layout changes.
            TxtBarCodeGetFocus();
        }

        //餐桌速食模式
        public void SetTableFastFoodMode()
        {
            Log.NotesToFile("测试--餐桌速食模式");
            // Unlike table mode, this leaves the trade type as it is and locks no table. It shows
            // the fast-food order panel and suspend button and narrows the order buttons to 125.
            this.enumPosMainModeType = EnumPosMainModeType.TableFastFood;
            panelFastFood.Visibility = Visibility.Collapsed;
            BtnShortCutCancelAll.Visibility = Visibility.Collapsed;
            BtnShortCutRefund.Visibility = Visibility.Collapsed;
            BtnShortCutSuspend.Visibility = Visibility.Collapsed;
            isshowchange = Visibility.Collapsed;

            panelTableOrder.Visibility = Visibility.Collapsed;
            panelTableOrderToGo.Visibility = Visibility.Collapsed;
            panelTableInfo.Visibility = Visibility.Collapsed;
            txtTableBillNo.Visibility = Visibility.Collapsed;
            BtnOrderUp.Visibility = Visibility.Collapsed;
            BtnOrderDown.Visibility = Visibility.Collapsed;
            panelTableInfo.Visibility = Visibility.Collapsed;
            ShowPriceButton = false;
            panelTableOrderFastFood.Visibility = Visibility.Visible;
            txtBillNo.Visibility = Visibility.Visible;
            panelTableOrderUpDown.Visibility = Visibility.Visible;
            BtnTableShortCutSuspend.Visibility = Visibility.Visible;
            BtnTableOrderUp.Width = 125;
            BtnTableOrderUp.MaxWidth = 125;
            BtnTableOrderDown.Width = 125;
            BtnTableOrderDown.MaxWidth = 125;
            panelTableReserveOrder.Visibility = Visibility.Collapsed;
            txtTableReserveBillNo.Visibility = Visibility.Collapsed;
            // The table refresh happens only in the Sqlite table display mode.
            if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.Sqlite).ToString())
            {
                TableUpdateGQ();
            }
            TxtBarCodeGetFocus();
        }
    }
}
