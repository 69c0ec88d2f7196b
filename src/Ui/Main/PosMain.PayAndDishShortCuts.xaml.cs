/*
 * Handles the keyboard and button shortcuts of the cashier window: leaving the app, showing or
 * hiding the quick-pay panel, takeaway orders, the payment dialog, reloading product data and the
 * per-item actions (gift, hurry, hold, call, discount, pack memo). Most handlers first call
 * BaseService.CheckPermission. When that fails they show a warning and fall back to
 * BaseService.UserAuth, and a null result ends the handler. The item actions work on
 * CurrentBillItem. They switch its flags, rebuild its one-character RemarkWords through
 * GetRemarkWords and usually finish with UpdateDetail. Whenever goods stock has to be refreshed,
 * the show-table mode decides the path: Sqlite mode calls TableUpdateGQ, and otherwise online work
 * runs through OnlineUpdateGQ or the PayUpdateGQ flag.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using Lierda.WPFHelper;
using MessageBox = System.Windows.MessageBox;
using System.Linq;
using System.Windows.Controls;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// PosMain.xaml 的交互逻辑
    /// </summary>
    public partial class PosMain : ZalroDex.Controls.NewWindow
    {
        public void CloseWindow()
        {

            // In table mode (show-table mode 1), open items and suspended orders do not block
            // exit. Otherwise open items always block it, and suspended orders need confirmation.
            if (MBillItemsList.Count > 0)
            {
                // The stored show-table mode is a string, so the enum is cast to int and then to
                // text before comparing. In Sqlite mode this branch is skipped and open items do
                // not block closing.
                if (BaseService.GetShowTableMode(GlobalData.SID) != ((int)ShowTableMode.Sqlite).ToString())
                {
                    ZalroDex.Controls.CMessageBox.Show(Constants.CloseMainWindlowWarning);
                    return;
                }
            }

            if (SuspendCount > 0)
            {

                if (BaseService.GetShowTableMode(GlobalData.SID) != ((int)ShowTableMode.Sqlite).ToString())
                {
                    // The prompt shows how many orders are suspended and asks whether to quit; any
                    // answer other than Yes cancels the exit.
                    string warning = "挂单：" + SuspendCount.ToString() + "\r\n" + "是否要退出?";
                    ZalroDex.Controls.CMessageBoxResult result = ZalroDex.Controls.CMessageBox.Show(warning, "提示", ZalroDex.Controls.CMessageBoxButton.YesNO);
                    if (result != ZalroDex.Controls.CMessageBoxResult.Yes) return;
                }
            }

            Log.NotesToFile("收银主页面弹出退出确认提示框");

            // Reached only after both checks pass or are skipped because of table mode.
            GlobalData.Exit();
        }


        public void ShortCutFastPay()
        {
            bool hasPayPermission = BaseService.CheckPermission(EnumPermission.Pay);
            if (!hasPayPermission)
            {
                ZalroDex.Controls.CMessageBox.Show(Constants.ModulePermitWarning);

                // Without the Pay permission the user must be authorised here; a null result means
                // no authorisation, and the panel is left unchanged.
                if (BaseService.UserAuth(EnumPermission.Pay) == null)
                {
                    return;
                }
            }

            Log.NotesToFile("收银主页面显示和隐藏收银页面");
            // The pay panel is toggled. productAreaHeight moves by the same 80 in opposite directions, so
            // repeated toggles return it to its starting value.
            if (gridPay.Visibility == Visibility.Visible)
            {
                productAreaHeight += 80;
                gridPay.Visibility = Visibility.Collapsed;
            }
            else
            {
                // The quick-pay texts are refreshed before the panel is shown, so it never shows
                // stale values.
                SetFastPayText();
                productAreaHeight -= 80;
                gridPay.Visibility = Visibility.Visible;
            }

            // The product grid is rebuilt from index 0, because productAreaHeight has just changed
            // and the number or size of product tiles depends on it.
            InitProductControls(0, Goodscount);
            ShowProduct();
        }


        public void ShortCutToGo()
        {
            bool hasToGoPermission = BaseService.CheckPermission(EnumPermission.ToGoOper);
            if (!hasToGoPermission)
            {
                ZalroDex.Controls.CMessageBox.Show(Constants.ModulePermitWarning);

                if (BaseService.UserAuth(EnumPermission.ToGoOper) == null)
                {
                    return;
                }
            }

            // With items on the bill, only a sale opens the takeaway dialog, and other trade types
            // return with no message. An empty bill opens takeaway management instead.
            if (MBillItemsList.Count > 0)
            {
                if (this.type != tradetype.sale)
                {
                    return;
                }

                Log.NotesToFile("收银主页面打开“外卖单”页面");
                GlobalData.toGo = new ToGo();
                GlobalData.toGo.ShowDialog();
            }
            else
            {
                ShortCutToGoMgmt();
            }
        }

        public void ShortCutPay()
        {
            try
            {
                bool hasPayPermission = BaseService.CheckPermission(EnumPermission.Pay);
                if (!hasPayPermission)
                {
                    ZalroDex.Controls.CMessageBox.Show(Constants.ModulePermitWarning);

                    if (BaseService.UserAuth(EnumPermission.Pay) == null)
                    {
                        return;
                    }
                }

                // An empty bill makes the whole method do nothing.
                if (MBillItemsList.Count > 0)
                {
                    // CheckTableNo and CheckDuplicateItem report failure with a negative value,
                    // which stops the payment before any dialog opens.
                    if (CheckTableNo() < 0)
                    {
                        return;
                    }

                    if (CheckDuplicateItem() < 0)
                    {
                        return;
                    }

                    // 判断微信支付支付宝Ali是否完成报备
                    if (!BaseService.WhechatPayCheckSignSuccess)
                    {
                        Log.NotesToFile("微信或支付宝报备未完成");
                        return;
                    }

                    Log.NotesToFile(BillNo + " " + "应收金额：" + TotalNum.ToString() + " " + "实收金额：" + SaleMaster.RRAmt.ToString());

                    GlobalData.payment = new Payment();

                    // IsPayFormOpen stays true while the modal payment dialog is up, so other code
                    // can tell that a payment is in progress.
                    BaseService.IsPayFormOpen = true;
                    if (GlobalData.payment.ShowDialog() == true)
                    {
                        // In Sqlite table mode the bill's items are pushed to goods stock while
                        // MBillItemsList still holds them. This must happen before
                        // FinishedPayment, because that method calls InitData.
                        if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.Sqlite).ToString())
                        {
                            if (MBillItemsList.Count() > 0)
                            {
                                this.TUpdateGQ(MBillItemsList);
                            }

                            if (GlobalData.main.IsOnLine)
                            {
                                // The empty catch keeps a failed background upload from reaching
                                // the outer catch. That catch would otherwise reset the order
                                // number and data of a bill that has already been paid.
                                try
                                {
                                    if (GlobalData.tableMain != null)
                                    {
                                        GlobalData.tableMain.RunUpLoadGQDatasBWorker();
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }

                        // Runs only when the payment dialog returns true; a cancelled dialog
                        // leaves the bill as it is.
                        FinishedPayment();
                    }
                    BaseService.IsPayFormOpen = false;
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any failure during payment is logged, and the screen moves to a fresh order
                // number with reset data.
                Log.NotesToFile(Constants.PaymentWarning + ex.Message);
                UpdateOrderNo();
                InitData();
                return;
            }

        }

        public void FinishedPayment()
        {
            // The current trade type is saved into type1 before InitData resets the working state.
            type1 = type;
            //初始化极速结算找零及实收金额
            txtchange.DataContext = GlobalData.payment;
            txtreceived.DataContext = GlobalData.payment;
            isshowchange = Visibility.Visible;

            UpdateOrderNo();
            InitData();

            SetFocus(true, 1);

            // In Sqlite mode goods stock is updated at once. Otherwise, when online, only
            // PayUpdateGQ is set, so the update runs later wherever that flag is read.
            if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.Sqlite).ToString())
            {
                this.TableUpdateGQ();
            }
            else
            {
                if (IsOnLine)
                {
                    this.PayUpdateGQ = true;
                }
            }

            this.TxtBarCodeGetFocus();
        }

        public void ShortCutMessage()
        {

        }

        public void ShortCutChangeData()
        {
            // A forced data update needs the network; offline, it is refused with a message.
            if (!IsOnLine)
            {
                ZalroDex.Controls.CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            Log.NotesToFile("收银主页面强制网络更新商品资料");
            this.Cursor = Cursors.Wait;
            // The loading dialog is modal, so the data exchange it runs ends before the exchange
            // flag is cleared and the product lists are rebuilt from the new data.
            GlobalData.logging = new LogLoading();
            GlobalData.logging.ShowDialog();

            BaseService.IsDataExChangeing = false;

            // Product types, their controls and then the products are rebuilt in this order, so
            // the product list is drawn over the new type controls.
            InitProductType();

            InitProductTypeControls();

            ShowProductType();
            ShowAllProduct();

            if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.Sqlite).ToString())
            {
                this.TableUpdateGQ();
            }
            else
            {
                if (IsOnLine)
                {
                    this.OnlineUpdateGQ();
                }
            }

            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Rebuilds the product views the same way as ShortCutChangeData, but with no online check
        /// and no loading dialog.
        /// </summary>
        public void RefreshProduct()
        {
            InitProductType();

            InitProductTypeControls();

            ShowProductType();
            ShowAllProduct();


            if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.Sqlite).ToString())
            {
                this.TableUpdateGQ();
            }
            else
            {
                if (IsOnLine)
                {
                    this.OnlineUpdateGQ();
                }
            }
        }

        public string GetRemarkWords(ZalroDex.Entity.billItemInfo item)
        {
            // Each later check overwrites the earlier one, so only one mark is returned, by
            // priority call > hold > edited quantity > hurry > gift > discount. For example,
            // Discount 90 with HurryFlag 1 gives "Ⅿ". A Discount of 0 or 100 gives no discount
            // mark.
            string remarkMark = "";
            if (item.Discount > 0 && item.Discount < 100) remarkMark = "Ⅾ";
            if (item.PresentFlag == 1) remarkMark = "Ⅽ";
            if (item.HurryFlag == 1) remarkMark = "Ⅿ";
            if (item.EditNumFlag == 1) remarkMark = "Ⅰ";
            if (item.HangDishFlag == 1) remarkMark = "Ⅹ";
            if (item.CallDishFlag == 1) remarkMark = "召";
            return remarkMark;
        }

        public void ShortCutPresent()
        {

            bool hasGivePermission = BaseService.CheckPermission(ZalroDex.Service.EnumPermission.Give);
            if (!hasGivePermission)
            {
                ZalroDex.Controls.CMessageBox.Show(Constants.ModulePermitWarning);

                if (BaseService.UserAuth(ZalroDex.Service.EnumPermission.Give) == null)
                {
                    return;
                }
            }

            if (CurrentBillItem != null)
            {
                // The lowercase presentflag decides whether the item may be gifted at all.
                // PresentFlag records whether it is currently gifted.
                if (CurrentBillItem.presentflag != 1)
                {
                    ZalroDex.Controls.CMessageBox.Show("该商品不允许赠送.");
                    return;
                }

                // A zero quantity ends the method with no message.
                if (CurrentBillItem.GoodsNum == 0) return;

                if (CheckNoPrintGoods() < 0)
                {
                    return;
                }

                // A non-zero SubQty blocks the action with the "already gifted" message.
                if (CurrentBillItem.SubQty != 0m)
                {
                    ZalroDex.Controls.CMessageBox.Show("商品已赠送.");
                    return;
                }


                // 促销商品不能赠送
                if (CurrentBillItem.PromFlag == 1)
                {
                    ZalroDex.Controls.CMessageBox.Show(Constants.PromProdWarning);
                    return;
                }

                // 判断是否有促销商品不允许此操作
                ZalroDex.Entity.billItemInfo findItem = MBillItemsList.FirstOrDefault(q => q.PromFlag == 1);
                if (findItem != null)
                {
                    ZalroDex.Controls.CMessageBox.Show(Constants.PromProdWarning);
                    return;
                }

                // With parameter presentflag "3", gifting an item (not cancelling) requires a
                // reason of list type 4. Cancelling the reason dialog aborts the gift. If no
                // reasons are set up, the gift goes ahead without one.
                if (GlobalData.SysParainfo.presentflag == "3" && CurrentBillItem.PresentFlag == 0)
                {
                    var giftReasons = ZalroDex.Service.DbService.GetSOReasonList(4);
                    if (giftReasons.Count() > 0)
                    {
                        SelectSOReason reasonDialog = new SelectSOReason(giftReasons, "赠送");
                        if (reasonDialog.ShowDialog() == true)
                        {
                            CurrentBillItem.presentreason = reasonDialog.SelectReason;
                            if (MBillItemsList.Contains(CurrentBillItem))
                            {
                                // Writes the reason to the matching entry of the bill list. The
                                // entry is matched by reference and exists only after the Contains
                                // check.
                                MBillItemsList.Where(t => t == CurrentBillItem).First().presentreason = reasonDialog.SelectReason;
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                }


                // Cancels a gift by moving PresentAmt back into GoodsAmount. For example, an item
                // of 28 is gifted as PresentAmt 28 and GoodsAmount 0, and cancelling restores
                // GoodsAmount 28 and zeroes PresentAmt.
                if (CurrentBillItem.PresentFlag == 1)
                {
                    CurrentBillItem.PresentFlag = 0;
                    CurrentBillItem.PresentOperID = 0;
                    CurrentBillItem.RemarkWords = GetRemarkWords(CurrentBillItem);
                    CurrentBillItem.GoodsAmount = CurrentBillItem.PresentAmt;
                    // new DateTime() is DateTime.MinValue, which clears the gift time.
                    CurrentBillItem.PresentTime = new DateTime();
                    CurrentBillItem.PresentAmt = 0;

                    Log.NotesToFile("取消菜品" + @"""" + CurrentBillItem.GoodsName + @"""" + "赠送操作");
                }
                else
                {
                    CurrentBillItem.RemarkWords = "Ⅽ";
                    CurrentBillItem.PresentFlag = 1;
                    CurrentBillItem.PresentAmt = CurrentBillItem.GoodsAmount;
                    CurrentBillItem.GoodsAmount = 0M;
                    CurrentBillItem.PresentOperID = loginUserID;
                    CurrentBillItem.PresentTime = DateTime.Now;

                    Log.NotesToFile("菜品" + @"""" + CurrentBillItem.GoodsName + @"""" + "执行赠送操作");
                }

                // Totals are recalculated before UpdateDetail, so the saved detail and the bill
                // total agree.
                CalculateTotalAmount();

                UpdateDetail(CurrentBillItem);

            }
            else
            {
                ZalroDex.Controls.CMessageBox.Show(Constants.NoGoodsSelected);
            }

        }

        public void ShortCutHurry()
        {
            if (CurrentBillItem != null)
            {
                // Hurrying needs a remaining quantity. The item's quantity minus SubQty must be
                // above zero, so GoodsNum 2 with SubQty 2 returns at once.
                if (CurrentBillItem.GoodsNum == 0) return;

                if (CheckNoPrintGoods() < 0)
                {
                    return;
                }

                if (CurrentBillItem.GoodsNum - CurrentBillItem.SubQty <= 0m) return;

                if (CurrentBillItem.PromFlag == 1)
                {
                    ZalroDex.Controls.CMessageBox.Show(Constants.PromProdWarning);
                    return;
                }

                // Only items whose SqlFlag is 1 (already ordered) can be hurried.
                if (CurrentBillItem.SqlFlag != 1)
                {
                    ZalroDex.Controls.CMessageBox.Show("该菜品未下单,不能进行该操作.");
                    return;
                }

                if (CurrentBillItem.HurryFlag == 1)
                {
                    CurrentBillItem.HurryFlag = 0;
                    // HurryPrnFlag follows HurryFlag, so the hurry slip prints only while the
                    // hurry mark is set.
                    CurrentBillItem.HurryPrnFlag = 0;
                    CurrentBillItem.RemarkWords = GetRemarkWords(CurrentBillItem);
                    Log.NotesToFile("取消菜品" + @"""" + CurrentBillItem.GoodsName + @"""" + "催菜操作");
                }
                else
                {
                    CurrentBillItem.HurryFlag = 1;
                    CurrentBillItem.HurryPrnFlag = 1;
                    // Hurrying an item that was called also clears its hold and call flags, so the
                    // three marks do not overlap.
                    if (CurrentBillItem.CallDishFlag == 1)
                    {
                        CurrentBillItem.HangDishFlag = 0;
                        CurrentBillItem.CallDishFlag = 0;
                    }

                    CurrentBillItem.RemarkWords = GetRemarkWords(CurrentBillItem);
                    Log.NotesToFile("菜品" + @"""" + CurrentBillItem.GoodsName + @"""" + "执行催菜操作");
                }
                UpdateDetail(CurrentBillItem);
            }
            else
            {
                ZalroDex.Controls.CMessageBox.Show(Constants.NoGoodsSelected);
            }
        }

        public void ShortCutSuspendDish()
        {
            if (CurrentBillItem == null)
            {
                ZalroDex.Controls.CMessageBox.Show(Constants.NoGoodsSelected);
                return;
            }

            // Unlike hurry, a hold can only be set or cleared while SqlFlag is not 1, that is,
            // before the item is ordered.
            if (this.CurrentBillItem.SqlFlag == 1)
            {
                ZalroDex.Controls.CMessageBox.Show(Constants.DishUnIsOrder);
                return;
            }

            var bItem = CurrentBillItem;
            if (bItem.HangDishFlag == 1)
            {
                // 取消散点操作
                if (bItem.SuitFlag == 1)
                {
                    // For set-meal items, hangOrCall passes the change to the meal's other items
                    // by SuitID. Code 2 clears a hold, 1 sets it, 4 clears a call and 3 sets it.
                    hangOrCall(bItem.SuitID, 2);
                }
                bItem.HangDishFlag = 0;
                bItem.RemarkWords = GetRemarkWords(bItem);
                Log.NotesToFile("取消菜品" + @"""" + CurrentBillItem.GoodsName + @"""" + "散点操作");
            }
            else
            {
                bItem.HangDishFlag = 1;
                if (bItem.SuitFlag == 1)
                {
                    hangOrCall(bItem.SuitID, 1);
                }
                bItem.RemarkWords = GetRemarkWords(bItem);
                Log.NotesToFile("菜品" + @"""" + CurrentBillItem.GoodsName + @"""" + "执行散点操作");
            }
        }

        public void ShortCutReCall()
        {
            if (CurrentBillItem == null)
            {
                ZalroDex.Controls.CMessageBox.Show(Constants.NoGoodsSelected);
                return;
            }

            // A dish that is ordered, called and already printed as called cannot be changed any
            // more.
            if (CurrentBillItem.SqlFlag == 1 && CurrentBillItem.CallDishFlag == 1 && CurrentBillItem.CallPrnFlag == 1)
            {
                ZalroDex.Controls.CMessageBox.Show("该菜品已呼叫，不能进行该操作.");
                return;
            }

            if (CurrentBillItem.CallDishFlag == 1)
            {
                CurrentBillItem.CallDishFlag = 0;
                if (CurrentBillItem.SuitFlag == 1)
                {
                    hangOrCall(CurrentBillItem.SuitID, 4);
                }
                CurrentBillItem.RemarkWords = GetRemarkWords(CurrentBillItem);
                Log.NotesToFile("取消菜品" + @"""" + CurrentBillItem.GoodsName + @"""" + "呼叫菜操作");
            }
            else
            {
                // A call can only be set on a held item that has been ordered; a held item with
                // SqlFlag 0 is refused.
                if (CurrentBillItem.HangDishFlag != 1)
                {
                    ZalroDex.Controls.CMessageBox.Show("该菜品不是散点菜,不能进行该操作.");
                    return;
                }

                // 未下单并且散点的菜品不能进行该操作
                if (CurrentBillItem.HangDishFlag == 1 && CurrentBillItem.SqlFlag == 0)
                {
                    ZalroDex.Controls.CMessageBox.Show("未下单的菜品不能进行此操作.");
                    return;
                }

                CurrentBillItem.CallDishFlag = 1;
                if (CurrentBillItem.SuitFlag == 1)
                {
                    hangOrCall(CurrentBillItem.SuitID, 3);
                }
                CurrentBillItem.RemarkWords = GetRemarkWords(CurrentBillItem);
                Log.NotesToFile("菜品 " + @"""" + CurrentBillItem.GoodsName + @"""" + " 执行呼叫操作");
            }
        }

        public void ShortCutDiscount()
        {
            if (CurrentBillItem != null)
            {
                // Zero quantity, a gifted item, an item without DscFlag 1, special-price items and
                // whole-bill discount mode ("2") are each refused before any dialog opens.
                if (CurrentBillItem.GoodsNum == 0) return;

                if (CheckNoPrintGoods() < 0)
                {
                    return;
                }

                if (CurrentBillItem.SubQty != 0m)
                {
                    ZalroDex.Controls.CMessageBox.Show(Constants.PresentProdWarning);
                    return;
                }

                if (CurrentBillItem.DscFlag != 1)
                {
                    ZalroDex.Controls.CMessageBox.Show(Constants.GoodsNoDiscount);
                    return;
                }

                if (CurrentBillItem.PresentFlag == 1)
                {
                    ZalroDex.Controls.CMessageBox.Show(Constants.PresentProdNoDiscount);
                    return;
                }

                if (CurrentBillItem.SpecpriceFlag == 1)
                {
                    ZalroDex.Controls.CMessageBox.Show(Constants.SpecPriceProdNoDiscount);
                    return;
                }

                if (GlobalData.SysParainfo.FullDiscount == "2")
                {
                    ZalroDex.Controls.CMessageBox.Show(Constants.FullDiscountOpened);
                    return;
                }


                // 判断ID是否为空,为0时,一般为临时菜
                if (CurrentBillItem.ID != 0)
                {
                    // 促销菜不能打折
                    if (CurrentBillItem.PromFlag == 1 || MBillItemsList.ToList<billItemInfo>().FindAll(x => x.PromFlag == 1).Count() > 0)
                    {
                        ZalroDex.Controls.CMessageBox.Show(Constants.PromProdNoDiscount);
                        return;
                    }
                }


                // Fast-food modes use the change-price dialog; other modes use the table
                // single-item Discount dialog.
                if (enumPosMainModeType == EnumPosMainModeType.QuickFood || enumPosMainModeType == EnumPosMainModeType.TableFastFood)
                {
                    DiscountChangePrice discountChangePrice = new DiscountChangePrice();
                    discountChangePrice.ShowDialog();
                }
                else
                {

                    Log.NotesToFile("收银主页面打开“座台点菜单品打折”页面");
                    Discount discount = new Discount(EnumDiscount.PosMain,"座台点菜单品打折");
                    discount.ShowDialog();
                }
                // UpdateDetail runs however the dialog was closed.
                UpdateDetail(CurrentBillItem);

            }
            else
            {
                ZalroDex.Controls.CMessageBox.Show(Constants.NoGoodsSelected);
            }
        }

        public void ShortCutPack()
        {
            if (CurrentBillItem != null)
            {
                if (CheckNoPrintGoods() < 0)
                {
                    return;
                }

                // 判断是否是零售
                if (ShowPriceButton)
                {
                    ShortCutPrice();
                    return;
                }

                Log.NotesToFile("收银主页面打开“整单备注”操作");
                // The memo is looked up with type "2" for the current SPID. An ID of 0 or less
                // means none was found, and nothing changes.
                var memo = ZalroDex.Service.DbService.GetMemoInfo(GlobalData.SPID, "2");

                if (memo.ID > 0)
                {
                    // 判断CurrentBillItem 备注集合中是否存在当前备注，存在就删除，不存在就加进去
                    var saleMemo = CurrentBillItem.SaleMemoList.FirstOrDefault(m => m.MemoID == memo.ID);
                    if (saleMemo != null)
                    {
                        CurrentBillItem.SaleMemoList.Remove(saleMemo);
                    }
                    else
                    {
                        saleMemo = new saleMemoInfo();
                        saleMemo.MemoID = memo.ID;
                        saleMemo.MemoName = memo.Name;
                        saleMemo.IType = memo.IType;
                        saleMemo.Price = memo.Price;

                        CurrentBillItem.SaleMemoList.Add(saleMemo);
                    }
                    // MemoDesc is rebuilt from the whole memo list. Caluate then reprices the item
                    // with its memo prices before the bill total is recalculated.
                    CurrentBillItem.MemoDesc = BaseService.GetMemoDesc(CurrentBillItem.SaleMemoList); ;

                    CurrentBillItem.Caluate();
                    CalculateTotalAmount();
                }

            }
            else
            {
                ZalroDex.Controls.CMessageBox.Show(Constants.NoGoodsSelected);
            }
        }
    }
}
