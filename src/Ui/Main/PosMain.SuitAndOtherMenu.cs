/*
 * Handles the bill's keyboard shortcuts and its "other" popup menu. It lowers a line's quantity,
 * giving stock back and removing a finished suit, and adds suit component lines with their stock
 * taken off. It also reprices lines for a member or resets discounts, opens the suit memo, suit
 * change, member, sales, handover and return windows, and builds the quick-pay amount list. The
 * methods share the window's MBillItemsList, CurrentBillItem, SelectSuitBillItem and the AppReg
 * settings. A change to a line is followed by Caluate on that line and usually
 * CalculateTotalAmount on the whole bill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using System.Data;
using System.Windows.Media.Animation;
using log4net;
using Lierda.WPFHelper;

namespace ZalroDex.Ui.Main
{
    public partial class PosMain : NewWindow
    {
        #region 快捷键

        public void ShortCutNumDec()
        {
            // onlyQue marks a dish whose stock is tracked per spec and which has a warning row. It
            // can only become true when CurrentBillItem is set, because specList stays empty
            // otherwise.
            bool onlyQue = false;
            List<productSpecInfo> specList = new List<productSpecInfo>();
            if (CurrentBillItem != null)
                DbService.GetProductSpecListWithName(CurrentBillItem.ID, specList);
            if (specList.Count() > 0)
            {
                // Unless MoreSpecRateGuQing is "1", only the first spec is compared. Either way, a
                // warning row for the product itself also counts, because the two tests are joined
                // with OR.
                if (AppReg.SysParainfo.MoreSpecRateGuQing != "1")
                {
                    if (GetProductWarnData.Where(pw => (CurrentBillItem.ID == pw.productid) ||
                                                        (
                                                            pw.specid == specList.FirstOrDefault().ID
                                                        )).Count() > 0)
                    {
                        onlyQue = true;
                    }
                }
                else
                {
                    foreach (var p in specList)
                    {
                        if (GetProductWarnData.Where(pw => (CurrentBillItem.ID == pw.productid) ||
                                                   (
                                                       pw.specid == p.ID
                                                   )).Count() > 0)
                        {
                            onlyQue = true;
                        }
                    }
                }
            }
            if (CurrentBillItem != null)
            {
                // Both checks run before any stock is returned, so a refused decrement leaves the
                // stock as it was.
                if (checktime() < 0)
                    return;

                // A negative result from either check ends the shortcut with the bill unchanged.
                if (checkOqty() < 0)
                    return;
                if (CurrentBillItem != null)
                {
                    // For a sold-out or stock-warned item with more than one unit, the unit being
                    // removed is first returned to the remaining stock. At a quantity of one, no
                    // stock is given back here. A promotion item is not lowered below, so it
                    // returns no stock either.
                    if ((CurrentBillItem.IsGQ || onlyQue) && CurrentBillItem.PromFlag != 1)
                    {
                        if (CurrentBillItem.GoodsNum > 1)
                        {
                            // Unless MoreSpecRateGuQing is "1", an item with its own spec list
                            // returns stock through MoreSpecleftOqtyAdd, using its first sold-out
                            // spec or null when none is marked. Every other case uses leftOqtyAdd.
                            if (AppReg.SysParainfo.MoreSpecRateGuQing != "1")
                            {
                                if (CurrentBillItem.prodSpecList != null && CurrentBillItem.prodSpecList.Count() > 0)
                                {
                                    var p = CurrentBillItem.prodSpecList.Where(ps => (ps.IsGQ == true)).FirstOrDefault();
                                    if (p != null)
                                    {
                                        MoreSpecleftOqtyAdd(CurrentBillItem, 0, 0, p);
                                    }
                                    else
                                    {
                                        MoreSpecleftOqtyAdd(CurrentBillItem, 0, 0, null);
                                    }
                                }
                                else
                                {
                                    leftOqtyAdd(CurrentBillItem, 0, 0);
                                }
                            }
                            else
                            {
                                leftOqtyAdd(CurrentBillItem, 0, 0);
                            }
                        }
                    }
                }

                // A promotion line only gets the warning, and its quantity stays as it is.
                if (CurrentBillItem.PromFlag == 1) CMessageBox.Show(Constants.PromProdWarning);
                else
                {
                    CLog.NotesToFile("快捷数量扣减：" + CurrentBillItem.GoodsName + ",托盘出货0");
                    // The quantity before the decrement is kept, rounded to a whole number, so the
                    // suit detail and LoadX2X can compare it with the new value. For example, 3
                    // becomes 2, with an old quantity of 3 and a change of -1.
                    var oldQty = Convert.ToInt32(CurrentBillItem.GoodsNum);
                    CurrentBillItem.GoodsNum -= 1;
                    CurrentBillItem.changeQtyFlag = 1;
                    CurrentBillItem.Caluate();
                    CalcSuitDetailGoodsNums(CurrentBillItem, -1, oldQty);
                    LoadX2X(CurrentBillItem, oldQty);
                    // At a quantity below one the line leaves the bill. For a suit line, every
                    // line of the same suit copy goes with it, matched by both SuitID and TempID.
                    if (CurrentBillItem.GoodsNum < 1)
                    {
                        if (CurrentBillItem.SuitFlag == 1)
                        {
                            var suitID = CurrentBillItem.SuitID;
                            var tempID = CurrentBillItem.TempID;
                            // The loop walks from the end so that any shift caused by a removal
                            // only touches indexes already visited.
                            for (int i = MBillItemsList.Count - 1; i >= 0; i--)
                            {
                                if (MBillItemsList[i].SuitID == suitID && MBillItemsList[i].TempID == tempID)
                                {
                                    #region 核心套餐（点选零数量时，删除相同的套餐核心商品）
                                    var suitProductList = new List<suitProductInfo>();
                                    DbService.GetSuitProductInfo(MBillItemsList[i].SuitID, suitProductList);
                                    // A suit product row with IsSelect "2" for this dish passes
                                    // that row's Qty to RemoveBillItems. Other lines pass 0.
                                    if (suitProductList.Where(sp => (sp.ProductID == MBillItemsList[i].ID && sp.IsSelect == "2")).Count() > 0)
                                    {
                                        #region 选择数量扣补
                                        // The last flag is false only when the quantity landed
                                        // exactly on zero. For example, 1 becomes 0 and gives
                                        // false, while 0.5 becomes -0.5 and gives true.
                                        if (CurrentBillItem.GoodsNum != 0)
                                        {
                                            RemoveBillItems(i, 0, suitProductList.Where(sp => (sp.ProductID == MBillItemsList[i].ID && sp.IsSelect == "2")).First().Qty, true);
                                        }
                                        else
                                        {
                                            RemoveBillItems(i, 0, suitProductList.Where(sp => (sp.ProductID == MBillItemsList[i].ID && sp.IsSelect == "2")).First().Qty, false);
                                        }
                                        #endregion
                                    }
                                    else
                                    {
                                        RemoveBillItems(i, 0, 0, true);
                                    }
                                    #endregion
                                }
                            }
                        }
                        else
                        {
                            RemoveBillItems(MBillItemsList.IndexOf(CurrentBillItem), 0, 0, true);
                        }
                        // The current line is gone, so the selection and the spec number entry are
                        // cleared. ScrollToBottom then receives null.
                        CurrentBillItem = null;
                        ClearSpecNum();
                    }
                    CalculateTotalAmount();
                    ScrollToBottom(CurrentBillItem);
                }
            }
            else
            {
                CMessageBox.Show(Constants.NoGoodsSelected);
            }
        }

        /// <summary>
        /// 改变套餐核心商品挂起标记
        /// </summary>
        /// <param name="suitId">套餐编号</param>
        /// <param name="type">类型(1挂起2取消挂起3呼叫4取消呼叫)</param>
        private void hangOrCall(long suitId, int type)
        {
            // Every bill line with this SuitID is changed, whatever its TempID. A type other than
            // 1 to 4 is treated as a hang (1).
            int _type = type;

            foreach (billItemInfo info in MBillItemsList)
            {
                if (info.SuitID == suitId)
                {
                    switch (_type)
                    {
                        case 1:
                            info.HangDishFlag = 1;
                            break;
                        case 2:
                            info.HangDishFlag = 0;
                            break;
                        case 3:
                            info.CallDishFlag = 1;
                            break;
                        case 4:
                            info.CallDishFlag = 0;
                            break;
                        default:
                            info.HangDishFlag = 1;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Turns the rows queued in AddSuitProductList into bill lines of the suit copy identified
        /// by suitId and the current tempID. CurrentBillItem must be set, because its TableTypeID
        /// is copied onto each line. A product the database cannot find is skipped.
        /// </summary>
        private void AddSuitProductItems(long suitId)
        {
            if (AddSuitProductList.Count <= 0)
                return;
            foreach (suitProductInfo suitProduct in AddSuitProductList)
            {
                productInfo product = DbService.QueryProducts(suitProduct.ProductID);
                if (product == null)
                    continue;
                billItemInfo billItemModel = new billItemInfo(product);
                // SuitGroupID holds the suit definition from the product row, while SuitID holds
                // the id passed in. The add-on price PriceADD serves as both the original and the
                // current price.
                billItemModel.SuitGroupID = suitProduct.SuitID;
                billItemModel.GoodsNum = suitProduct.Qty;
                billItemModel.SuitID = suitId;
                billItemModel.GoodsName = "[套]" + suitProduct.Name;
                billItemModel.SpecID = suitProduct.SpecID;
                billItemModel.GoodsPriceOrg = suitProduct.PriceADD;
                billItemModel.GoodsPrice = suitProduct.PriceADD;
                billItemModel.TempID = tempID;
                billItemModel.TableTypeID = CurrentBillItem.TableTypeID;
                // The line is shown and totalled before the stock check below. A failed check
                // therefore does not take it back.
                AddSuitBillItem(billItemModel);
                bool onlyQue = false;
                List<productSpecInfo> specList = new List<productSpecInfo>();
                DbService.GetProductSpecListWithName(billItemModel.ID, specList);
                if (specList.Count() > 0)
                {
                    foreach (var spec in specList)
                    {
                        // A warning row of this dish and spec (specid as the sold-out screen
                        // saves it) means the dish is sold by spec.
                        if (GetProductWarnData.Where(pw => pw.productid == billItemModel.ID && pw.specid == spec.SpecID).Count() > 0)
                        {
                            onlyQue = true;
                        }
                    }
                }
                else if (GetProductWarnData.Where(pw => pw.productid == billItemModel.ID).Count() > 0)
                {
                    billItemModel.IsGQ = true;
                }
                if (billItemModel.IsGQ || onlyQue)
                {
                    // Stock is taken for the line's quantity, and a quantity of 0 takes 1. If
                    // leftOqtyRemove refuses, the method returns at once: later rows are not added
                    // and AddSuitProductList keeps all its entries.
                    if (!leftOqtyRemove(billItemModel, billItemModel.GoodsNum == 0m ? 1m : billItemModel.GoodsNum, true))
                        return;
                }
            }

            // The queue is emptied only after every row went through, so the next suit starts with
            // an empty list.
            AddSuitProductList.Clear();
        }
        /// <summary>
        /// 添加一个套餐
        /// </summary>
        /// <param name="item"></param>
        public void AddSuitBillItem(billItemInfo item)
        {
            // Caluate runs before the line joins the list, so CalculateTotalAmount already
            // includes its amount.
            item.Caluate();           
            MBillItemsList.Add(item);
            CalculateTotalAmount();
            UserControl userControl = new System.Windows.Controls.UserControl();
            userControl.Content = item;
            // Each line gets its own UserControl built from BillItemTemplate. A single click and a
            // double click both go to the same selection handler.
            userControl.ContentTemplate = (DataTemplate)FindResource("BillItemTemplate");
            userControl.MouseLeftButtonUp += new MouseButtonEventHandler(itemOrderUserControl_MouseLeftButtonUp);
            userControl.MouseDoubleClick += new MouseButtonEventHandler(itemOrderUserControl_MouseLeftButtonUp);
            OrderPanel.Children.Add(userControl);
            // When a second screen is configured, the same item is mirrored to the customer
            // display.
            if (AppReg.SysParainfo.OtherScreen == "1")
            {
                if (AppReg.SecondScreen != null)
                {
                    AppReg.SecondScreen.AddSuitBillItem(item);
                }
            }
        }
        /// <summary>
        /// Opens the memo dialog in suit mode. ShowDialog blocks until it closes, and only then is
        /// the selected suit line scrolled into view.
        /// </summary>
        public void ShortCustSuitMemo()
        {
            if (SelectSuitBillItem != null)
            {
                CLog.NotesToFile("修改备注：" + SelectSuitBillItem.GoodsName + ",套餐0");

                AppReg.memo = new Memo(EnumWindowMemo.Suit);
                AppReg.memo.ShowDialog();

                ScrollToBottom(SelectSuitBillItem);
            }
            else
            {
                CMessageBox.Show(Constants.NoGoodsSelected);
            }
        }
        public void ShortCustSuitChgProducts()
        {
            if (SelectSuitBillItem != null)
            {
                // Suit lines shipped by tray (TPDishFlag 1) cannot have their products changed.
                if(SelectSuitBillItem.TPDishFlag==1)
                {
                    CMessageBox.Show("托盘出货不支持套餐变量");
                    return;
                }
                List<suitProductInfo> CurrentSuitList = new List<suitProductInfo>();
                CurrentSuitList = DbService.GetSuitProdctInfo(SelectSuitBillItem.SuitGroupID);
                // A suit whose products include a row with IsSelect "1" and quantity 0 is refused
                // before the change dialog opens.
                var suitProductMandatoryInfoCount = CurrentSuitList.Find(item => item.IsSelect == "1" && item.Qty == 0);
                if (suitProductMandatoryInfoCount != null)
                {
                    CMessageBox.Show(Constants.MustSelectNoChange);
                    return;
                }
                CLog.NotesToFile("套餐变更：" + SelectSuitBillItem.GoodsName + ",套餐0");

                AppReg.suitChgProduct = new SuitChgProduct(SelectSuitBillItem);
                AppReg.suitChgProduct.ShowDialog();
            }
            else
            {
                CMessageBox.Show(Constants.NoGoodsSelected);
            }
        }

        /// <summary>
        /// Passes byMember true, so lines with no remaining quantity are repriced too. Gifted,
        /// promotion and duplicate lines are still skipped inside ReloadPrice.
        /// </summary>
        public void ReloadPriceByMember()
        {
            foreach (var item in this.MBillItemsList)
            {
                ReloadPrice(item, true);
            }
        }

        public void ReloadPrice(billItemInfo item, bool byMember = false)
        {
            billItemInfo info = item;
            if (info.PresentFlag == 1)
                return;
            // Gifted and promotion items keep their price. So does any item whose ID and ComboId
            // match another line in the bill; its own line is not counted.
            if (info.ID != 0L && (info.PromFlag == 1 || this.MBillItemsList.ToList().FindAll(bi => bi != info && bi.ID == info.ID && bi.ComboId == info.ComboId).Count > 0))
                return;
            // The remaining quantity is GoodsNum less SubQty. When nothing remains, only a
            // member-driven reload goes on.
            decimal num = info.GoodsNum - info.SubQty;
            if (num <= 0 && !byMember)
                return;
            // old starts as the current price and becomes the member price when a member is set.
            // CheckSpecPrice runs after that and may change GoodsPrice on its own.
            decimal old = info.GoodsPrice;
            if (this.memberInfo != null)
                old = MemberService.GetMemberPrice(this.memberInfo, info);
            PromotionService.CheckSpecPrice(info);
            if (this.memberInfo != null)
            {
                // When GetMemberPriceDirect is "1", the member price always wins. Otherwise it
                // wins only when it is smaller in absolute value. For example, a special price of
                // 18 against a member price of 20 keeps 18, while 15 replaces it. When the member
                // price wins, SpecpriceFlag is set to 0.
                if (AppReg.SysParainfo.GetMemberPriceDirect == "1")
                {
                    info.GoodsPrice = old;
                    info.SpecpriceFlag = 0;
                }
                else if (Math.Abs(info.GoodsPrice) > Math.Abs(old))
                {
                    info.GoodsPrice = old;
                    info.SpecpriceFlag = 0;
                }
            }
            info.Caluate();
        }

        public void ResetPrice()
        {
            foreach (billItemInfo bi in MBillItemsList)
            {
                // Each line goes back to a discount of 100 and its original price. Lines marked
                // DscFlag 1 instead take FullDisPercent when FullDiscount is "1" and the percent
                // is not blank; Convert.ToInt32 throws on a value that is not a whole number.
                bi.Discount = 100;
                if (AppReg.SysParainfo.FullDiscount == "1" && bi.DscFlag == 1)
                {
                    if (!string.IsNullOrWhiteSpace(AppReg.SysParainfo.FullDisPercent))
                    {
                        bi.Discount = Convert.ToInt32(AppReg.SysParainfo.FullDisPercent);
                    }
                }
                bi.GoodsPrice = bi.GoodsPriceOrg;
                bi.Caluate();
                // The discount amount is taken after Caluate, so it uses the refreshed amounts.
                // For example, 50 - 45 - 0 + 0 gives 5.
                bi.DscAmt = bi.GoodsAmountOrgWithAdd - bi.GoodsAmount - bi.PresentAmt + bi.OtherAmt;
            }
        }
        public void ShortCutOther()
        {
            // Without the permission a warning is shown and authorization is requested. A null
            // result from UserAuth ends the shortcut, and any other result lets the popup toggle.
            bool result = BaseService.CheckPermission(EnumPermission.OtherFunc);
            if (!result)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                var auth = BaseService.UserAuth(EnumPermission.OtherFunc);
                if (auth == null)
                {
                    return;
                }
            }
            Pop_Other.IsOpen = !Pop_Other.IsOpen;
        }

        #region 弹出菜单事件

        /// <summary>
        /// 新建会员（新建会员功能）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewMember(object sender, RoutedEventArgs e)
        {
            // Creating a member needs the online state and the MemberIssue permission. Unlike the
            // shortcuts, there is no authorization fallback.
            if (!AppReg.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            bool result = BaseService.CheckPermission(EnumPermission.MemberIssue);
            if (!result)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                return;
            }
            AppReg.member = new Member(null, 1);
            AppReg.member.ShowDialog();
        }

        /// <summary>
        /// 会员储值（弹出充值界面）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MemberRechargeFunction(object sender, RoutedEventArgs e)
        {
            // Recharge follows the same gate as creating a member, with the MemberRecharge
            // permission.
            if (!AppReg.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            bool result = BaseService.CheckPermission(EnumPermission.MemberRecharge);
            if (!result)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                return;
            }

            AppReg.memberReCharge = new MemberReCharge();
            AppReg.memberReCharge.ShowDialog();
        }

        /// <summary>
        /// 会员查询（会员查询）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MemberQueryFunction(object sender, RoutedEventArgs e)
        {
            // A member search only needs the online state. No permission is checked.
            if (!AppReg.main.IsOnLine)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            AppReg.member = new Member(EnumMemberOperType.Search);
            AppReg.member.ShowDialog();
        }


        /// <summary>
        /// 销售查询（弹出销售查询页面）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SellSearchFunction(object sender, RoutedEventArgs e)
        {
            AppReg.SaleQuery = new SaleQuery();
            AppReg.SaleQuery.ShowDialog();
        }

        private void OtherMenuClick(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 交接班（弹出交接班页面）
        /// 销售笔数（弹出【交接班小计】页面）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandOverFunction(object sender, RoutedEventArgs e)
        {
            // Opens the handover window on its sale count page.
            HandOver handOver = new HandOver(EnumHandOverType.SaleCount);
            handOver.ShowDialog();
        }
        private void Return(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 退货操作 （快捷键退货转换）
        /// </summary>
        public void ShortCutRefund()
        {
            // Uses the same permission-then-authorization pattern as ShortCutOther, with the
            // ReturnProduct permission.
            bool result = BaseService.CheckPermission(EnumPermission.ReturnProduct);
            if (!result)
            {
                CMessageBox.Show(Constants.ModulePermitWarning);
                var auth = BaseService.UserAuth(EnumPermission.ReturnProduct);
                if (auth == null)
                {
                    return;
                }
            }
            // Switching to returns only exists in the take-out and table fast food modes. In any
            // other mode the shortcut does nothing.
            if (enumPosMainModeType != EnumPosMainModeType.TakeOutMode && enumPosMainModeType != EnumPosMainModeType.TableFastFood)
            {
                return;
            }
            #region 逻辑  (点击退货按钮时，退货｜正销售
            // The trade type can only flip on an empty bill, so no line is ever counted under both
            // sale and return. Any other type value is left alone.
            if (MBillItemsList.Count > 0)
            {
                CMessageBox.Show(Constants.ChangePaymentTypeWarning);
            }
            else
            {
                CLog.NotesToFile("退货操作：");

                if (type == tradetype.sale)
                {
                    type = tradetype.retreat;
                }
                else if (type == tradetype.retreat)
                {
                    type = tradetype.sale;
                }
            }
            #endregion
        }
        #endregion

        #region 金额快速支付按钮
        /// <summary>
        /// 金额按钮
        /// </summary>
        private void SetFastPayText()
        {
            // Fills FastPayText with the bill total followed by larger rounded amounts for the
            // quick-pay buttons.
            FastPayText.Clear();

            decimal num = TotalAmount;
            decimal nums;
            nums = 0;
            // nums is the next hundred above the total, except that exactly 100 stays 100. For
            // example, 37 gives 100 and 200 gives 300. It fills every slot that no rule below
            // replaces.
            if (num == 100)
            {
                nums = 100;
            }
            else
            {
                nums = (int)(num / 100) * 100 + 100;
            }

            // Slot 0 is the total itself. Slots 1 to 4 round up to the next 5, 10, 50 and 100 when
            // the total is not already a multiple; the multiple-of-5 rule only applies above 100.
            // Slot 5 gives 20 for a total of 10. Slot 6 gives 50 or 100 plus the last digit for
            // totals under 50 or under 100 that are not multiples of 5.
            decimal[] arrays = { num, nums, nums, nums, nums, nums, nums, nums};

            //5
            if (num % 5 != 0
                && num > 100)
                arrays[1] = (int)(num / 5) * 5 + 5;

            //10
            if (num % 10 != 0)
                arrays[2] = (int)(num / 10) * 10 + 10;

            //50
            if (num % 50 != 0)
                arrays[3] = (int)(num / 50) * 50 + 50;

            if (num % 100 != 0)
                arrays[4] = (int)(num / 100) * 100 + 100;

            if (num == 10)
                arrays[5] = 20;

            if (num < 50)
            {
                if (num % 5 != 0)
                {
                    arrays[6] = 50 + num % 10;
                }
            }
            else if (num < 100)
            {
                if (num % 5 != 0)
                {
                    arrays[6] = 100 + num % 10;
                }
            }

            // Each pass moves the smallest remaining value to position i, so the array ends in
            // ascending order. For example, a total of 37 gives [37,100,40,50,100,100,57,100],
            // which sorts to [37,40,50,57,100,100,100,100].
            for (int i = 0; i < arrays.Length; i++)
            {
                for (int j = i; j < arrays.Length - 1; j++)
                {
                    if (arrays[i] >= arrays[j + 1])
                    {
                        var temp = arrays[i];
                        arrays[i] = arrays[j + 1];
                        arrays[j + 1] = temp;
                    }
                }
            }

            // max is the largest candidate and is read after sorting. It is used for padding.
            decimal max = arrays[arrays.Length - 1];
            for (int i = 0; i < arrays.Length; i++)
            {
                var payamt = arrays[i];
                // Repeated amounts are dropped by comparing their text, so the example above lists
                // 37, 40, 50, 57 and 100.
                var haveSame = FastPayText.FirstOrDefault(g => (Convert.ToString(g) == Convert.ToString(payamt)));
                if (string.IsNullOrWhiteSpace(haveSame))
                {
                    FastPayText.Add(payamt.ToString());
                }
            }
            // A list shorter than five is padded with max until it holds six entries. For example,
            // a total of 100 leaves only "100", so five more copies are added.
            if (FastPayText.Count < 5)
            {
                for (int i = FastPayText.Count; i <= 5; i++)
                {
                    FastPayText.Add(max.ToString());
                }
            }
        }
        #endregion
        #endregion
    }      
}
