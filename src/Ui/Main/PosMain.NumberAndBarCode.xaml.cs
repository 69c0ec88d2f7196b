/*
 * Handles the POS window's keyboard shortcuts for the selected bill item: a memo, a quantity
 * change through a modal dialog, and adding one unit. It also pages the category strip and the
 * order list, and handles keys in the barcode box. Pressing Enter with text in the box searches in
 * order: by Tm, by code, by name, then a general query. One hit adds the product or increments a
 * matching line. Several hits are listed for the user to pick from. No hit either becomes a scan
 * payment or offers to create the product. CurrentBillItem, ShowProducts, GetProductWarnData,
 * InputProductCode and selectedType are shared by all these paths.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// PosMain.xaml 的交互逻辑
    /// </summary>
    public partial class PosMain : NewWindow
    {
        #region << 快捷键方法 03.19 >>

        //快捷键:备注
        public void ShortCutMemo()
        {
            // The guards run in order: table status, whether the item may be edited, then suit
            // items. Suit items (SuitFlag 1) may not take a memo.
            if (CurrentBillItem != null)
            {
                if (CheckTableStatus() < 0)
                {
                    return;
                }
                if (CheckEditBillItem() < 0)
                {
                    CMessageBox.Show(Constants.CannotEditOrder);
                    return;
                }
                if (CurrentBillItem.SuitFlag == 1)
                {
                    CMessageBox.Show(Constants.SuitProductNoMemo);
                    return;
                }
                FileHelper.NotesToFile("快捷键-备注");
                // The memo dialog is modal and kept in GlobalData.memo. The item is refreshed
                // after it closes, whatever the dialog returned.
                GlobalData.memo = new Memo(EnumWindowMemo.Normal, null);
                GlobalData.memo.ShowDialog();
                UpdateBillItems(CurrentBillItem);
            }
            else
            {
                CMessageBox.Show(Constants.NoGoodsSelected);
            }
        }

        //快捷键:改价
        public void ShortCutNumber()
        {
            if (CurrentBillItem != null)
            {
                // An item with EditNumFlag 1 passes this check even when CheckEditBillItem refuses
                // the edit, so its quantity can still be changed.
                if (CheckEditBillItem() < 0 && CurrentBillItem.EditNumFlag != 1)
                {
                    CMessageBox.Show(Constants.CannotEditOrder);
                    return;
                }
                // A quantity change is refused while any "SLDS" promotion is in PromMasterList,
                // unless PermitModiSendNums is "1".
                if (GlobalData.SysParainfo.PermitModiSendNums != "1" && PromMasterList.Where(o => o.PromType == "SLDS").Count() > 0)
                {
                    CMessageBox.Show(Constants.LimitWarning);
                    return;
                }
                if (CurrentBillItem.PromFlag == 1)
                {
                    CMessageBox.Show(Constants.PromProdWarning);
                    return;
                }
                if (CheckTableStatus() < 0)
                {
                    return;
                }
                // Opens the quantity dialog. Passing false lets a confirmed change go on to
                // leftOqtyRemove.
                SettleGQZT(false);
                CalculateUnitPrice(CurrentBillItem);
                // With PermitModiSendNums "1", LoadX2X runs once per unit of the new quantity.
                // Convert.ToInt16 rounds a decimal to the nearest even integer, so 2.5 gives two
                // calls and 3.5 gives four. A quantity of 0 makes no call, and a value above 32767
                // throws.
                if (GlobalData.SysParainfo.PermitModiSendNums == "1")
                {
                    for (int i = 0; i < Convert.ToInt16(CurrentBillItem.GoodsNum); i++)
                    {
                        LoadX2X(CurrentBillItem, 0);
                    }
                }
                else
                {
                    LoadX2X(CurrentBillItem, 0);
                }
                UpdateBillItems(CurrentBillItem);
            }
            else
            {
                CMessageBox.Show(Constants.NoGoodsSelected);
            }
        }

        //效期、数量选择
        private void SettleGQZT(bool skipStockRemove = false)
        {
            // The old quantity is captured before the dialog can change it, so the difference can
            // be computed afterwards.
            decimal OldNum = CurrentBillItem.GoodsNum;
            FileHelper.NotesToFile("快捷键-改价");
            // The dialog opens in Number mode.
            Settle settle = new Settle(EnumSettle.Number, "未设置有效期");
            // The dialog gets a leftOqty only in two cases: exactly one status "2" entry, or more
            // than one status "3" entry. A single status "3" entry leaves leftOqty unset.
            if (CurrentBillItem.IsGQ && GetProductWarnData.Count() > 0) //有效期信息不为空，则赋值给结算界面，在界面中修改后，再赋值给GetProductWarnData并更新界面     
            {
                if (GetProductWarnData.Where(o => o.status == "2").Count() == 1)
                {
                    settle.leftOqty = GetProductWarnData.Where(o => o.status == "2").First().leftOqty;
                }
                else if (GetProductWarnData.Where(o => o.status == "3").Count() > 1)
                {
                    settle.leftOqty = GetProductWarnData.Where(o => o.status == "3").First().leftOqty;
                }
                settle.CurrentBillItem = CurrentBillItem;
                settle.IsGQ = true;
            }
            // ShowDialog returns bool?. A false or null result leaves changeQtyFlag untouched and
            // removes nothing.
            bool? dialogResult = settle.ShowDialog();
            if (dialogResult == true)
            {
                CurrentBillItem.changeQtyFlag = 1;
                // After a confirmed change the difference from the old quantity is passed on, e.g.
                // 3 to 5 passes +2. The flag skipStockRemove skips this, and a zero quantity never passes it.
                if (CurrentBillItem.GoodsNum > 0 && !skipStockRemove)
                {
                    leftOqtyRemove(CurrentBillItem, CurrentBillItem.GoodsNum - OldNum, true);
                }
            }
        }

        //快捷键:数量加一
        public void ShortCutNumAdd()
        {
            if (CurrentBillItem == null)
            {
                CMessageBox.Show(Constants.NoGoodsSelected);
                return;
            }
            // hasWarnSpec becomes true if any spec of the product has a warn entry with its
            // specid. The loop does not stop early, but the result is the same.
            bool hasWarnSpec = false;
            List<productSpecInfo> specList = new List<productSpecInfo>();
            DbService.GetProductSpecListWithName(CurrentBillItem.ID, specList);
            if (specList.Count() > 0)
            {
                foreach (productSpecInfo spec in specList)
                {
                    if (GetProductWarnData.Where(o => o.specid == spec.ID).Count() > 0)
                    {
                        hasWarnSpec = true;
                    }
                }
            }
            // Both flags are already computed, so the non-short-circuit | only combines them. The
            // leftOqtyRemove call with a difference of 0 acts as a check: false stops the add
            // before the quantity changes.
            if (CurrentBillItem.IsGQ | hasWarnSpec)
            {
                if (!leftOqtyRemove(CurrentBillItem, 0, true))
                {
                    return;
                }
            }
            if (CurrentBillItem != null)
            {
                // From here the checks return without a message of their own from this method,
                // unlike ShortCutMemo.
                if (CheckEditBillItem() < 0)
                {
                    return;
                }
                if (CheckTableStatus() < 0)
                {
                    return;
                }
                if (CurrentBillItem.PromFlag == 1)
                {
                    CMessageBox.Show(Constants.PromProdWarning);
                    return;
                }
                FileHelper.NotesToFile("PosMain->ShortCutNumAdd->" + CurrentBillItem.GoodsName + "->数量+1");
                // The order matters. The line is recalculated first, then the suit detail
                // quantities, then the bill total. LoadX2X and the display refresh come last, so
                // they see the new amounts.
                CurrentBillItem.GoodsNum += 1;
                CurrentBillItem.changeQtyFlag = 1;
                CurrentBillItem.Caluate();
                CalcSuitDetailGoodsNums(CurrentBillItem, 1, 0);
                CalculateTotalAmount();
                LoadX2X(CurrentBillItem, 0);
                UpdateBillItems(CurrentBillItem);
            }
            else
            {
                CMessageBox.Show(Constants.NoGoodsSelected);
            }
        }
        #endregion

        //左移2021-08-17

        private void CategoryPageUp_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            // The step is the strip width rounded down to a multiple of 93. For example, a width
            // of 500 gives 500 - 35 = 465, which is five widths of 93. The width is always read
            // from CategoriesScroller, even when the second scroller is moved.
            double beforeScrollToHorizontalOffset;
            double ContentHorizontalOffset;
            // PosMainShow2RowsType "1" selects the two-row strip, CategoriesScroller2.
            if (GlobalData.SysParainfo.PosMainShow2RowsType == "1")
            {
                beforeScrollToHorizontalOffset = CategoriesScroller2.HorizontalOffset;
                ContentHorizontalOffset = CategoriesScroller2.ContentHorizontalOffset;
                CategoriesScroller2.ScrollToHorizontalOffset(beforeScrollToHorizontalOffset - (CategoriesScroller.ActualWidth - CategoriesScroller.ActualWidth % 93));
            }
            else
            {
                beforeScrollToHorizontalOffset = CategoriesScroller.HorizontalOffset;
                ContentHorizontalOffset = CategoriesScroller.ContentHorizontalOffset;
                CategoriesScroller.ScrollToHorizontalOffset(beforeScrollToHorizontalOffset - (CategoriesScroller.ActualWidth - CategoriesScroller.ActualWidth % 93));
            }
        }

        //右移
        private void CategoryPageDown_MouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            double beforeScrollToHorizontalOffset;
            double ContentHorizontalOffset;
            if (GlobalData.SysParainfo.PosMainShow2RowsType == "1")
            {
                beforeScrollToHorizontalOffset = CategoriesScroller2.HorizontalOffset;
                ContentHorizontalOffset = CategoriesScroller2.ContentHorizontalOffset;
                // Scrolls right by the same step that the left handler scrolls back.
                CategoriesScroller2.ScrollToHorizontalOffset(beforeScrollToHorizontalOffset + (CategoriesScroller.ActualWidth - CategoriesScroller.ActualWidth % 93));
            }
            else
            {
                beforeScrollToHorizontalOffset = CategoriesScroller.HorizontalOffset;
                ContentHorizontalOffset = CategoriesScroller.ContentHorizontalOffset;
                CategoriesScroller.ScrollToHorizontalOffset(beforeScrollToHorizontalOffset + (CategoriesScroller.ActualWidth - CategoriesScroller.ActualWidth % 93));
            }
        }

        /// <summary>
        /// Scrolls the order list up by one viewport height.
        /// </summary>
        private void PageUp_MouseLeftButtonUp_1(object sender, RoutedEventArgs e)
        {
            double verticalOffset = OrderScroller.VerticalOffset;
            double viewport = OrderScroller.ViewportHeight;
            OrderScroller.ScrollToVerticalOffset(verticalOffset - viewport);
            // Focus goes back to the barcode box so the next typed or scanned input lands there.
            if (!TxtBarCode.IsFocused)
            {
                TxtBarCodeGetFocus();
            }
        }

        private void PageDown_MouseLeftButtonUp_1(object sender, RoutedEventArgs e)
        {
            double verticalOffset = OrderScroller.VerticalOffset;
            double viewport = OrderScroller.ViewportHeight;
            // Scrolls the order list down by one viewport height.
            OrderScroller.ScrollToVerticalOffset(verticalOffset + viewport);
            if (!TxtBarCode.IsFocused)
            {
                TxtBarCodeGetFocus();
            }
        }


        //键盘事件03.19
        private void TxtBarCode_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            //回车
            if (e.Key == Key.Return && e.KeyboardDevice.Modifiers == ModifierKeys.None)
            {
                // Only Enter with an empty box and no modifiers is handled here: table mode opens
                // the number keyboard, any other mode starts payment. Enter with text is handled
                // in TxtBarCode_KeyUp.
                string BarCode = InputProductCode.Trim();
                if (string.IsNullOrWhiteSpace(BarCode))
                {
                    if (enumPosMainModeType == EnumPosMainModeType.Table)
                    {
                        NumberKeyboardButton_MouseLeftButtonUp(null, null);
                    }
                    else
                    {
                        ShortCutPay();
                    }
                }
            }
            else if (e.Key == Key.Prior)
            {
                // Key.Prior is the Page Up key.
                ShortCutMinWindow();
            }
            // UpdateGQ runs on every key down, whether or not a branch above matched.
            UpdateGQ();
        }

        //上下翻页03.19
        private void TxtBarCode_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Up and Down page the order list. Left and Right call the PageUp/PageDown handlers
            // without the _1 suffix.
            if (e.Key == Key.Down)
            {
                PageDown_MouseLeftButtonUp_1(null, null);
            }
            else if (e.Key == Key.Up)
            {
                PageUp_MouseLeftButtonUp_1(null, null);
            }
            else if (e.Key == Key.Add)
            {
                FileHelper.NotesToFile("PosMain->TxtBarCode_KeyUp->Key.Add");
                // The box is cleared before the quantity changes, both here and for Subtract.
                TxtBarCode.Text = "";
                ShortCutNumAdd();
            }
            else if (e.Key == Key.Subtract)
            {
                TxtBarCode.Text = "";
                ShortCutNumDec();
            }
            else if (e.Key == Key.Left)
            {
                PageUp_MouseLeftButtonUp(null, null);
            }
            else if (e.Key == Key.Right)
            {
                PageDown_MouseLeftButtonUp(null, null);
            }
            else if (e.Key == Key.End)
            {
                ShortCutDrawer();
            }
            else if (e.Key == Key.Return && !string.IsNullOrWhiteSpace(InputProductCode.Trim()))
            {
                string BarCode = InputProductCode.Trim();
                bool direct_return = false;
                FileHelper.NotesToFile("快捷键-Enter" + BarCode);
                //输入条码做加菜操作
                DbService.QueryProductsByTm(ShowProducts, GlobalData.SPID, BarCode, false);
                billItemInfo itemInfo = null;
                if (ShowProducts == null || ShowProducts.Count <= 0)
                {
                    DbService.QueryProductsByCode(ShowProducts, GlobalData.SPID, BarCode, false);
                    bool queryByName = false;
                    // The name search is skipped when ShowProductAllType is "1". If the name
                    // search finds anything, the general query is skipped.
                    if (GlobalData.SysParainfo.ShowProductAllType != "1")
                    {
                        if (ShowProducts == null || ShowProducts.Count <= 0)
                        {
                            DbService.QueryProductsByName(ShowProducts, GlobalData.SPID, BarCode);
                            if (ShowProducts != null && ShowProducts.Count > 0)
                            {
                                queryByName = true;
                            }
                        }
                    }
                    if (!queryByName)
                    {
                        if (ShowProducts == null || ShowProducts.Count <= 0)
                        {
                            DbService.QueryProducts(ShowProducts, GlobalData.SPID, BarCode, false);
                        }
                    }
                }

                if (ShowProducts.Count > 0)
                {
                    // Exactly one hit adds straight to the bill. Several hits go to the product
                    // grid for the user to choose from.
                    if (ShowProducts.Count == 1)
                    {
                        CurrentProduct = ShowProducts[0];

                        // A stopped product or one refused by CheckProduct ends here without
                        // adding anything.
                        if (ShowProducts[0].StopFlag == 1)
                        {
                            CMessageBox.Show(Constants.ProductHasStop);
                            return;
                        }

                        if (CheckProduct(ShowProducts[0]) < 0)
                        {
                            return;
                        }

                        // With a status "2" warn entry whose remaining quantity is zero or less,
                        // the add is refused and the input cleared. A status "3" entry takes one
                        // more unit of sale quantity once the suit choice (if any) is confirmed.
                        if (GetProductWarnData != null)
                        {
                            ProductWarnInfo productWarnInfo = GetProductWarnData.FirstOrDefault(o => o.status == "2");
                            if (productWarnInfo != null && productWarnInfo.leftOqty <= 0)
                            {
                                CMessageBox.Show("开启通用批号扣减，所选商品通用批号剩余数量为0");
                                InputProductCode = string.Empty;
                                return;
                            }
                        }

                        // Cleared before every single-hit add. Only an explicit false from the
                        // suit dialog cancels; null carries on.
                        AddSuitProductList.Clear();
                        if (CurrentProduct.SuitFlag == 1)
                        {
                            GlobalData.SuitChooseProduct = new SuitChooseProduct(CurrentProduct);
                            var dialogResult = GlobalData.SuitChooseProduct.ShowDialog();
                            if (dialogResult == false)
                            {
                                return;
                            }
                        }

                        if (GetProductWarnData != null && GetProductWarnData.Where(o => o.status == "3").Count() > 0)
                        {
                            ProductWarnInfo p3 = GetProductWarnData.Where(o => o.status == "3").First();
                            p3.saleqty++;
                            UpdateGQ();
                        }


                        // Looks for an existing plain line for this product: not a gift, suit or
                        // promotion, and isOrderFoodCombo '2'.
                        itemInfo = MBillItemsList.FirstOrDefault(o => o.ID == ShowProducts[0].ID && o.IsGift == 0 && o.SuitFlag == 0 && o.PromFlag == 0 && o.isOrderFoodCombo.Equals('2'));

                        // With SystemAutoAccumCount "1", scanning the same code twice gives one
                        // line of quantity 2. With any other value it gives two lines of 1.
                        if (itemInfo != null && GlobalData.SysParainfo.SystemAutoAccumCount == "1")
                        {
                            itemInfo.GoodsNum += 1;
                            UpdateBillItems(itemInfo);
                        }
                        else
                        {
                            itemInfo = new billItemInfo(ShowProducts[0]);
                            AddBillItems(itemInfo, 0);
                        }
                        //得到所点的菜，成功加菜
                        FileHelper.NotesToFile("PosMain->TxtBarCode_KeyDown->条码加菜->" + itemInfo.GoodsName + "->" + itemInfo.GoodsNum + "->" + itemInfo.GoodsAmountOrgWithAdd);
                        // Runs on both the increment path and the new-line path. On the increment
                        // path the line is refreshed twice.
                        LoadX2X(itemInfo, 0);
                        UpdateBillItems(itemInfo);
                        // When CloseLikeSearch is not "1", the product grid is reset after the
                        // add.
                        if (GlobalData.SysParainfo.CloseLikeSearch != "1")
                        {
                            direct_return = true;
                        }
                    }
                    else
                    {
                        // Several hits: the grid is shown from index 0, limited to Goodscount
                        // products.
                        ResetCategoryIndex();
                        InitProductControls(0, Goodscount);
                        ShowProduct();
                    }
                }
                else
                {
                    // With no product found, the input is tried as a pay barcode, unless the table
                    // mode is AppOrder.
                    if (BaseService.GetShowTableMode(GlobalData.SID) != ((int)ShowTableMode.AppOrder).ToString() && BaseService.IsPayBarCode(BarCode))
                    {
                        // Returns (retreat) refuse payment barcodes. When IsFSCheckout is not "1",
                        // the barcode is simply cleared.
                        if (type == tradetype.retreat)
                        {
                            CMessageBox.Show(Constants.BarCodeCannotScan);
                        }
                        else if (GlobalData.SysParainfo.IsFSCheckout == "1")
                        {
                            // Without pay permission, a user with that permission can authorise. A
                            // null from UserAuth cancels.
                            bool hasPayPermission = BaseService.CheckPermission(EnumPermission.Pay);
                            if (!hasPayPermission)
                            {
                                CMessageBox.Show(Constants.ModulePermitWarning);
                                if (BaseService.UserAuth(EnumPermission.Pay) == null)
                                {
                                    return;
                                }
                            }
                            // Scan payment needs a non-empty bill, a valid table number and a
                            // passing duplicate check.
                            if (MBillItemsList.Count <= 0)
                            {
                                CMessageBox.Show(Constants.NoGoodsSelected);
                                return;
                            }
                            if (CheckTableNo() < 0)
                            {
                                return;
                            }
                            //开启‘防止重复点餐’时，避免条形枪误触两次也扣减两次库存
                            if (CheckDuplicateItem() < 0)
                            {
                                return;
                            }
                            // Only "alipay" and "wxpay" open a dialog. Any other result opens
                            // nothing but still clears the input. The total is passed both as the
                            // amount and as fullpoints.
                            string paytype = PaymentService.CheckPayWay(BarCode);
                            decimal fullpoints = TotalAmount;
                            if (paytype == "alipay")
                            {
                                GlobalData.alipay = new Alipay(type, TotalAmount, 1, BarCode, fullpoints);
                                GlobalData.alipay.ShowDialog();
                            }
                            if (paytype == "wxpay")
                            {
                                GlobalData.weChat = new WeChat(type, TotalAmount, 1, BarCode, fullpoints);
                                GlobalData.weChat.ShowDialog();
                            }
                            TxtBarCode.Text = "";
                            InputProductCode = string.Empty;
                        }
                        else
                        {
                            TxtBarCode.Text = "";
                            InputProductCode = string.Empty;
                        }
                    }
                    else
                    {
                        //条码扫描查询无结果，提示新增商品
                        if (CMessageBoxResult.OK == CMessageBox.Show(string.Format("{0}{1}" + "\n\tOK:添加商品到商品列表 CANCEL:添加内容到备注", Constants.ManualStockIn, BarCode), CMessageBoxButton.OKCancel))
                        {
                            var window = new TPDish(BarCode);
                            productInfo newProd = new productInfo();
                            newProd.Name = BarCode.Trim();
                            window.productInfo = newProd;
                            window.FDID = GlobalData.SysParainfo.FDID;
                            window.ZDID = GlobalData.SysParainfo.ZDID;
                            var dialogResult = window.ShowDialog();
                            if (dialogResult == true)
                            {
                                //匹配的商品录入成功，加入购物车
                                itemInfo = new billItemInfo(newProd);
                                AddBillItems(itemInfo, 0);
                                FileHelper.NotesToFile("PosMain->TxtBarCode_KeyDown->商品不存在，创建新商品->" + itemInfo.GoodsName + "->" + itemInfo.GoodsAmount);
                            }
                        }
                    }
                    // Every no-hit outcome resets the product grid below.
                    direct_return = true;
                }
                if (direct_return)
                {
                    // The input is emptied before QueryProducts, so the grid reloads with an empty
                    // search under the first category.
                    InputProductCode = string.Empty;
                    if (selectedType != null)
                    {
                        selectedType.IsSelected = false;
                    }
                    selectedType = typeList[0];
                    selectedType.IsSelected = true;
                    DbService.QueryProducts(ShowProducts, GlobalData.SPID, InputProductCode, false);
                    ResetCategoryIndex();
                    InitProductControls(StartIndex, Goodscount);
                    ShowProduct();

                }
                // The input is always cleared and focus returned, whichever branch ran.
                InputProductCode = string.Empty;
                TxtBarCodeGetFocus();
            }
            else
            {
                //检索栏检索
                if (GlobalData.SysParainfo.CloseLikeSearch != "1")
                {
                    try
                    {
                        if (string.IsNullOrWhiteSpace(this.InputProductCode))
                        {
                            if (selectedType != null)
                            {
                                selectedType.IsSelected = false;
                            }
                            selectedType = typeList[0];
                            selectedType.IsSelected = true;
                        }
                        DbService.QueryProducts(ShowProducts, GlobalData.SPID, InputProductCode, false);
                        ResetCategoryIndex();
                        InitProductControls(StartIndex, Goodscount);
                        ShowProduct();
                    }
                    catch
                    {
                        //避免输入特殊字符在搜索时会崩溃
                    }
                }
            }
        }

    }
}
