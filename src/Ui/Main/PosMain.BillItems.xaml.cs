/*
 * Keeps the bill's line list, its on-screen order panel and the sale header totals in step.
 * AddBillItems runs a chain of optional dialogs (spec choice, market price, scale weight, product
 * memo), any of which can end the add before anything is stored. Otherwise it stamps the line with
 * a fresh TempID and a 1-based Index, appends it to MBillItemsList and a matching row to
 * OrderPanel, makes it current, adds suit components and recalculates. UpdateBillItems
 * recalculates an edited line and scrolls to it, and CalculateTotalAmount folds the list into
 * SaleMaster and the Total* properties. CurrentBillItem and SelectSuitBillItem hold the shared
 * selection state.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Speech.Synthesis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ZXing.QrCode.Internal;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// PosMain.xaml 的交互逻辑
    /// </summary>
    public partial class PosMain : NewWindow
    {
        #region 加减商品数量
        /// <summary>
        /// Picks what the pole display shows from DisplayShowAmtType. "2" shows the whole bill's
        /// TotalOrgAmt as a total, and "1" shows this line's GoodsAmount as a total. Any other
        /// value shows the unit price in Price mode.
        /// </summary>
        private void setShowItemPic(billItemInfo items)
        {
            if (GlobalData.SysParainfo.DisplayShowAmtType == "2")
            {                
                PoleDisplayer.Display((TotalOrgAmt).ToString(), PoleDisplayType.Total);
            }
            else if (GlobalData.SysParainfo.DisplayShowAmtType == "1")
            {
                PoleDisplayer.Display(items.GoodsAmount.ToString(), PoleDisplayType.Total);
            }
            else
            {
                PoleDisplayer.Display(items.GoodsPrice.ToString(), PoleDisplayType.Price);
            }
        }
        #endregion 加减商品数量
        /// <summary>
        /// 重新计算账单总金额（流水额、优惠金额等）
        /// </summary>
        public void CalculateTotalAmount()
        {
            // totalamt collects list prices, totalgoodsamt collects the receivable, and the rest
            // collect discount, gift, add-on, service, fix-up, quantity and shortfall amounts.
            decimal totalamt = 0;
            decimal totalgoodsamt = 0;
            decimal totaldscamt = 0;
            decimal totalpresentamt = 0;
            decimal totaladdamt = 0;
            decimal totalServiceAmt = 0;
            decimal totalFixAmt = 0;
            decimal totalqty = 0;
            decimal totalsalesdiff = 0; //销售未达标

            decimal modifyAmt = 0;//调价金额

            // Only lines with SuitGroupID 0 add to the quantity, so suit components are not
            // counted as items. Lines at special price or on promotion add their GoodsAmount to
            // totalamt, and other lines add GoodsAmountOrg. For example, a line with
            // GoodsAmountOrg 20 and GoodsAmount 16 adds 16 with a flag set and 20 without one.
            // GoodsAmount always goes into totalgoodsamt.
            foreach (var item in MBillItemsList)
            {
                if (item.SuitGroupID == 0)
                {
                    totalqty += item.GoodsNum;
                }
                if(item.SpecpriceFlag == 1 || item.PromFlag == 1)
                {
                    totalamt += item.GoodsAmount;
                }
                else
                {
                    totalamt += item.GoodsAmountOrg;
                }
                totaldscamt += item.DscAmt;
                totalpresentamt += item.PresentAmt;
                totaladdamt += item.AddAmt;
                totalgoodsamt += item.GoodsAmount;

                if(item.PromFlag == 1)
                {
                    modifyAmt += item.GoodsAmountOrg;
                }

            }
            // The header amounts are written before the table-service call, which receives
            // SaleMaster and can read these totals.
            SaleMaster.Amt = totalamt;
            SaleMaster.DscAmt = totaldscamt;
            SaleMaster.PresentAmt = totalpresentamt; //赠送金额
            SaleMaster.AddAmt = totaladdamt;

            //餐桌按合同约定销售金额用于计算是否收服务费
            if (tableInfo != null && tableInfo.ID > 0 && calcServiceAmt == true)
            {
                //计算桌台费等服务费
                totalServiceAmt = TableService.GetTableServiceAmt(tableInfo.ID, SaleMaster, tableInfo);
                // The table service charge becomes part of the receivable, and it is also kept
                // apart in ServiceAmt.
                if (totalServiceAmt != 0)
                {
                    totalgoodsamt += totalServiceAmt;
                }
            }

            // AmountHandle receives the receivable by ref, so it can change totalgoodsamt in
            // place. Its return value is stored as OtherAmt.
            totalFixAmt = AmountHandleService.AmountHandle(ref totalgoodsamt);

            SaleMaster.OtherAmt = totalFixAmt;
            //增加桌台费
            SaleMaster.ServiceAmt = totalServiceAmt;

            //到店餐桌执行 否则差额补偿窗口保存重算不会在补充额外消费等
            if (tableInfo != null && tableInfo.ID > 0 )
            {
                //修改应收：1、计算销售补齐差额
                totalsalesdiff = TableService.GetTableMinSalesDiffAmt(SaleMaster, tableInfo, MBillItemsList);
                // When the table has a minimum-sales shortfall, the fix amount is put back into
                // the receivable and OtherAmt is zeroed. For example, a receivable of 99 with a
                // fix of 0.5 becomes 99.5 with OtherAmt 0. The shortfall itself is not added here;
                // it is only stored in minsalesdiffamt.
                if (totalsalesdiff != decimal.Zero)
                {
                    totalgoodsamt = totalgoodsamt + totalFixAmt; //累计尾数计算
                    totalFixAmt = 0;
                    SaleMaster.OtherAmt = totalFixAmt;
                }
            }

            //销售未达标补充额
            SaleMaster.minsalesdiffamt = totalsalesdiff;
            
            // RRAmt and TotalAmount both carry the final receivable, including any service charge.
            SaleMaster.RRAmt = totalgoodsamt;
            TotalAmount = totalgoodsamt;
            TotalNum = totalqty;
            //商品价格累计
            TotalOrgAmt = totalamt + totaladdamt;
            TotalServiceAmt = totalServiceAmt;
           // The discount is list price plus add-ons plus service, minus the receivable. For
           // example, totalamt 100, add-ons 10, service 5 and RRAmt 98 give TotalOrgAmt 110 and a
           // discount of 110 + 5 − 98 = 17. The service charge is counted on both sides, so it
           // cancels out.
           TotalDiscountAmt = TotalOrgAmt + TotalServiceAmt - Convert.ToDecimal(SaleMaster.RRAmt);


            //点击应收款调价
            if(gridPay.Visibility == Visibility.Visible)
            {
                // The fast-pay text is refreshed only while the payment grid is open, so it shows
                // the new receivable.
                SetFastPayText(); //加载默认付款方式
            }
        }

        /// <summary>
        ///  修改账单中商品信息
        /// </summary>
        /// <param name="item"></param>
        public void UpdateBillItems(billItemInfo item)
        {
            // items refers to the same object as item, so the changes below act on the caller's
            // instance.
            var items = item;

            // The line is recalculated first so that CalculateTotalAmount sees its new amounts.
            items.Caluate();

            CalculateTotalAmount();
            //根据ID去更新账单中的商品
            var existingItem = MBillItemsList.FirstOrDefault(m => m.ID == items.ID && m.TempID == items.TempID);
            // Lines are matched on ID plus TempID, because the same product can appear on several
            // lines that share an ID.
            if (existingItem != null)
            {
                #region 自动定位账单中的商品
                // Index is 1-based, so the scroll target is a share of the full height. For
                // example, Index 5 of 10 lines gives per 0.4, and the view scrolls to 40% of
                // ExtentHeight.
                double per = (existingItem.Index - 1) / (double)MBillItemsList.Count;

                double v1 = OrderScroller.VerticalOffset; // 获取垂直偏移量  
                double extentHeight = OrderScroller.ExtentHeight; // 获取高度 
                //自动定位账单中的商品 
                OrderScroller.ScrollToVerticalOffset(extentHeight * per);

                #endregion 自动定位账单中的商品
                //修改了叫起厨房商品的份数
                existingItem.CallDishFlag = items.CallDishFlag;
                // Only the call-dish and hang-dish flags are copied onto the matched line.
                existingItem.HangDishFlag = items.HangDishFlag;
            }
            // The old selection is cleared before the edited line becomes current, so only one
            // line stays highlighted.
            if (CurrentBillItem != null)
            {
                CurrentBillItem.IsSelected = false;
            }
            CurrentBillItem = items;
            CurrentBillItem.IsSelected = true;
            // Clears any half-typed product code after the edit.
            InputProductCode = "";


            #region 规格设置
            // CurGQFlag is set to 1 when the product has no specs or is a suit. Otherwise it keeps
            // its earlier value.
            List<productSpecInfo> productSpecList = new List<productSpecInfo>();
            DbService.GetProductSpecList(items.ID, productSpecList);

            if (productSpecList.Count == 0 || items.SuitFlag == 1)
            {
                CurGQFlag = 1;
            }
            #endregion 设置规格属性
        }

        #region  添加账单中商品
        /// <summary>
        /// 添加账单中商品
        /// </summary>
        /// <param name="item"></param>
        public void AddBillItems(billItemInfo item, long IsTempID = 0)
        {
            // items is the caller's object, so every change below is also seen by the caller.
            var items = item;

            isshowchange = Visibility.Collapsed;

            #region 扫码单项优惠 清除方式减免金额
            // For lines with SqlFlag 1, OtherAmt is subtracted from GoodsAmount once and then
            // zeroed, so a later pass cannot subtract it again. For example, GoodsAmount 30 with
            // OtherAmt 5 becomes 25 with OtherAmt 0.
            if (items.SqlFlag == 1)
            {
                if (items.OtherAmt != 0)
                {
                    items.GoodsAmount = items.GoodsAmount - items.OtherAmt;
                    items.OtherAmt = 0;
                }             
            }
            #endregion
            #region 到店餐桌类型
            // Both tableMain and its CurrentTable must be non-null before the table type is copied
            // onto the line.
            if (GlobalData.tableMain != null)
            {
                if (GlobalData.tableMain.CurrentTable != null)
                {
                    //到店餐桌执行 否则差额补偿窗口保存重算不会在补充额外消费等
                    items.TableTypeID = GlobalData.tableMain.CurrentTable.TypeID;
                }
            }
            #endregion
            #region 规格设置
            // The spec dialog runs only for lines with no spec yet (SpecID 0), SqlFlag 0, at least
            // one spec in the database and SuitFlag other than 1. Every other case sets CurGQFlag
            // to 1.
            if (items.SpecID == 0)
            {
                if (items.SqlFlag == 0)
                        {
                        List<productSpecInfo> productSpecList = new List<productSpecInfo>();
                        DbService.GetProductSpecList(items.ID, productSpecList);

                        if (productSpecList.Count > 0 && items.SuitFlag != 1)
                        {
                            #region 更多规格录入
                            // Branch with MoreSpecRateGuQing "1". Here the dialog opens first, and
                            // stock checks happen only on the specs that were chosen.
                            if (GlobalData.SysParainfo.MoreSpecRateGuQing == "1")
                            {
                                //规格录入
                                GlobalData.specSelect = new SpecSelect(items);

                                var specDialogResult = GlobalData.specSelect.ShowDialog();
                                // ShowDialog returns bool?, so only an explicit false ends the
                                // add. In that case the line is never added to the bill.
                                if (specDialogResult == false)
                                {
                                    CurGQFlag = 0;
                                    return;
                                }

                                if (items.prodSpecList != null)
                                {
                                    foreach (productSpecInfo tmp in items.prodSpecList)
                                    {
                                        if (tmp.SelectedNow)
                                        {
                                            #region 预警数量 
                                            if (GetProductWarnData.Where(a => a.uprodcode == items.GoodsCode && a.speCnt == 1).Count() > 0)
                                            {
                                                // The sale is blocked when the product's spec warning
                                                // entry's remaining quantity is no more than the
                                                // chosen spec's stock quantity.
                                                if (GetProductWarnData.Where(a => a.uprodcode == items.GoodsCode && a.speCnt == 1).First().leftOqty <= tmp.StockQty)
                                                {
                                                    //产品规格已达到预警存量，销售受限，请调整参数！
                                                    Controls.CMessageBox.Show("产品规格已达到预警存量，销售受限，请调整参数！");
                                                    CurGQFlag = 0;
                                                    return;
                                                }
                                            }
                                            // Every chosen spec adds its StockQty to the product's
                                            // warning saleqty. For example, saleqty 3 plus
                                            // StockQty 2 gives 5. This lookup does not filter on
                                            // speCnt.
                                            decimal oldnum = 0;
                                            decimal newnum = 0;
                                            oldnum = tmp.StockQty;
                                            if (GetProductWarnData.Where(a => a.uprodcode == items.GoodsCode).Count() > 0)
                                            {
                                                newnum = GetProductWarnData.Where(a => a.uprodcode == items.GoodsCode).First().saleqty;
                                                GetProductWarnData.Where(a => a.uprodcode == items.GoodsCode).First().saleqty = newnum + oldnum;
                                            }

                                            #endregion 预警数量 
                                        }

                                    }

                                    //更新输入界面
                                    UpdateGQ();
                                }

                                // CurGQFlag is reset to 0 once spec entry has finished.
                                CurGQFlag = 0;
                            }
                            else
                            {
                                #region 更新规格预警数量 
                                // Before the dialog opens, each spec gets its leftOqty from the
                                // product's speCnt 1 warning entry. With no such entry, each spec
                                // gets IsGQ false and leftOqty 0.
                                if (items.prodSpecList != null && items.prodSpecList.Count() > 0)
                                {
                                    foreach (productSpecInfo tmp in items.prodSpecList)
                                    {
                                        if (GetProductWarnData.Where(a => a.uprodcode == items.GoodsCode && a.speCnt == 1).Count() > 0)
                                        {
                                            tmp.leftOqty = GetProductWarnData.Where(a => a.uprodcode == items.GoodsCode && a.speCnt == 1).First().leftOqty;
                                        }
                                        else
                                        {
                                            tmp.IsGQ = false;
                                            tmp.leftOqty = 0;
                                        }
                                    }
                                }

                                #endregion 更新规格预警数量 
                                //规格录入
                                GlobalData.specSelect = new SpecSelect(items);

                                // Cancelling here also resets CurGQFlag to 0 and ends the add
                                // before the line is stored.
                                var specDialogResult = GlobalData.specSelect.ShowDialog();
                                if (specDialogResult == false)
                                {
                                    CurGQFlag = 0;
                                    return;
                                }

                                if (items.prodSpecList != null)
                                {
                                    foreach (productSpecInfo tmp in items.prodSpecList)
                                    {
                                        if (tmp.SelectedNow)
                                        {
                                            #region 预警数量

                                            // In this branch, every chosen spec raises saleqty by
                                            // 1, not by the spec's StockQty.
                                            if (GetProductWarnData.Where(a => a.uprodcode == items.GoodsCode && a.speCnt == 1).Count() > 0)
                                            {
                                                GetProductWarnData.Where(a => a.uprodcode == items.GoodsCode && a.speCnt == 1).First().saleqty++;
                                            }

                                            #endregion 预警数量

                                        }

                                    }

                                    //更新输入界面
                                    UpdateGQ();
                                }
                                // CurGQFlag is reset to 0 once spec entry has finished.
                                CurGQFlag = 0;
                            }

                            #endregion 更多规格录入
                        }
                        else
                        {
                            // The product has no specs, or it is a suit.
                            CurGQFlag = 1;
                        }
                    }
                    else
                    {
                        // The line came with SqlFlag set, so spec entry is skipped.
                        CurGQFlag = 1;
                    }
            }
            else
            {
                // A spec is already set on the line, so no dialog is shown.
                CurGQFlag = 1;
            }
            #endregion 设置规格属性
            // The price, weight and memo prompts run only for lines that are not suspended and
            // have SqlFlag 0.
            if (items.SuspendFlag == 0 && items.SqlFlag == 0)
            {
                //先输入价格
                if (items.CurFlag == 1)
                {
                    // A market-price dish needs its price entered first, and cancelling the dialog
                    // ends the add.
                    Settle settle = new Settle(EnumSettle.CurProductPrice, "时价菜-", items);
                    var dialogResult = settle.ShowDialog();
                    if (dialogResult == false)
                    {
                        return;
                    }
                }
                //禁售商品判断
                if (GlobalData.SysParainfo.SellProductPriceZeroUsed == "0" && items.GoodsPrice == 0)
                {
                    Controls.CMessageBox.Show(Constants.ProductPromptMsg);
                }
                else if (GlobalData.SysParainfo.SellProductPriceZeroUsed == "1" && items.GoodsPrice == 0)
                {
                    Controls.CMessageBox.Show(Constants.ProductBannedSaleMsg);                    
                    return;
                }
                // Weighed products take their quantity from the scale. With a USB scale the weight
                // is entered in a Settle dialog; otherwise the weight is read from a serial port.
                if (items.EditNumFlag == 1)
                {
                    //计重类商品
                    if (GlobalData.SysParainfo.DigitalScalePort.ToLower() == "usb")
                    {
                        Settle settle1 = new Settle(EnumSettle.EditNumFlag, "计重类商品-", items);
                        var dialogResult = settle1.ShowDialog();
                        if (dialogResult == false)
                        {
                            return;
                        }
                    }
                    else
                    {
                        // In the "识别" mode a countdown dialog waits, the port is closed, and a
                        // weight of zero or less ends the add. Any other weight becomes GoodsNum.
                        ElectronicService.GetWeight();
                        if (GlobalData.SysParainfo.DigitalScaleWeightMode.Contains("识别"))
                        {
                            CountDown countDown = new CountDown();
                            countDown.ShowDialog();
                            ElectronicService.closePort();

                            if (GlobalData.main.Weight <= 0)
                            {
                                return;
                            }
                            items.GoodsNum = GlobalData.main.Weight;
                        }
                        else if (GlobalData.SysParainfo.DigitalScaleWeightMode.Contains("实时"))
                        {
                            //实时显示重量
                            GlobalData.elecShow = new ElecShow(items);
                            var dialogResult = GlobalData.elecShow.ShowDialog();
                            if (dialogResult == false)
                            {
                                // The port is closed whether the live-weight dialog is accepted or
                                // cancelled.
                                ElectronicService.closePort();
                                return;
                            }
                            ElectronicService.closePort();
                        }
                        // After either serial mode, a Weight of 0 on this window ends the add.
                        if (Weight == 0)
                        {
                            return;
                        }
                    }
                }
                //全单打折情况
                if (GlobalData.SysParainfo.FullDiscount == "0" && items.DscFlag == 1)
                {
                    //获取全部折扣方案（用于全单打折处理）
                    items.Discount = BaseService.GetFullDiscount(items);
                }
                //是否启用商品备注
                if (GlobalData.SysParainfo.IsOpenPCT == "1")
                {
                    // Memos are offered only when the line has none yet and the product has memo
                    // options. Cancelling ends the add only when MustSelectProductMemoFlag is "1".
                    if (items.SaleMemoList.Count == 0)
                    {
                        List<productMemoInfo> productmemolist = new List<productMemoInfo>();
                        DbService.GetProductMemoList(items.ID, productmemolist);

                        if (productmemolist.Count > 0 && items.SuitFlag != 1)
                        {
                            //商品备注
                            GlobalData.memoWindow = new Memo(EnumWindowMemo.ProductMemo, items);
                            var dialogResult = GlobalData.memoWindow.ShowDialog();
                            if (dialogResult == false)
                            {
                                if (GlobalData.SysParainfo.MustSelectProductMemoFlag == "1")
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
            }

            CloseelefScaleWindow(false, 0); //关闭电子秤弹窗

            // tempID is raised before it is assigned, so each added line gets a new TempID.
            // UpdateBillItems relies on this to tell repeated adds of one product apart.
            HasBillItem = true;
            tempID++;
            items.TempID = tempID; //临时记录相同商品叠加


            // When IsTempID is non-zero, the new TempID is also passed on to tableMain.
            if (IsTempID != 0)
            {
                //临时id（区分同名商品）
                GlobalData.tableMain.TempID = items.TempID;
            }
            // Promotion lines are not recalculated or repriced here, so their incoming amounts
            // stay as they are.
            if (items.PromFlag != 1)
            {
                items.Caluate();
            }
            // Index equals the line's 1-based position after the Add below, and UpdateBillItems
            // uses it for scrolling.
            items.Index = MBillItemsList.Count + 1;
            #region 打印标签
            // LabelFlag is taken from the shown product with the same ID, if there is one.
            var p = ShowProducts.FirstOrDefault(a => a.ID == item.ID);
            if (p != null)
            {
                items.LabelFlag = p.LabelFlag;
            }
            #endregion
            // The list and OrderPanel are appended in the same order, so row N on screen is line N
            // in the list.
            MBillItemsList.Add(items);
            #region 创建订单UI元素
            // The row's Content is the line object itself, and the click handler gets the line
            // back by casting Content.
            UserControl uc = new UserControl();
            uc.Content = items;
            uc.ContentTemplate = (DataTemplate)FindResource("OrderUsreControl");
            uc.MouseLeftButtonUp += itemOrderUserControl_MouseLeftButtonUp;
            // A double click goes to the same handler as a single click.
            uc.MouseDoubleClick += itemOrderUserControl_MouseLeftButtonUp;

            OrderPanel.Children.Add(uc);
            #endregion
            if (items.PromFlag != 1)
            {
                ReloadPrice(items, false); //刷新商品价格
            }

            #region 设置选中项 和当前选择的账单

            // The new line becomes the only selected main line.
            if (CurrentBillItem != null)
            {
                CurrentBillItem.IsSelected = false;
            }
            CurrentBillItem = items;
            CurrentBillItem.IsSelected = true;
            #endregion 设置选中项 和当前选择的账单
            // With OtherScreen "1", the new line is also sent to the second screen, if one is set
            // up.
            if (GlobalData.SysParainfo.OtherScreen == "1")
            {
                #region 拓威双屏显示当前输入账单内容
                if (GlobalData.sendmes != null)
                {
                    GlobalData.sendmes.AddBillItems(items);
                }
                #endregion
            }
            #region 清除套菜选中状态
            // Adding a line clears any selected suit component.
            if (SelectSuitBillItem != null)
            {
                SelectSuitBillItem.IsSelected = false;
            }
            SelectSuitBillItem = null;
            #endregion
            #region 判断加入是否套菜主商品
            // For a suit's main line, SuitID is set to the line's own ID and the table type is set
            // again. AddSuitProductItems then adds the components after the main line is already
            // in the list.
            if (items.SuitFlag == 1)
            {
                CurrentBillItem.SuitID = CurrentBillItem.ID;
                #region 到店餐桌类型 防止牌什么一开始是谁都不是后续选套餐时候为空掉
                if (GlobalData.tableMain != null)
                {
                    if (GlobalData.tableMain.CurrentTable != null)
                    {
                        //到店餐桌执行 否则差额补偿窗口保存重算不会在补充额外消费等
                        CurrentBillItem.TableTypeID = GlobalData.tableMain.CurrentTable.TypeID;
                    }
                }
                #endregion
                AddSuitProductItems(CurrentBillItem.SuitID);
            }
            #endregion

            // Totals are calculated after the suit components are added, so they are included.
            CalculateTotalAmount();

            #region 自动定位账单中的商品
            //获取可滚动方向的 初始 偏移量 Here (getScrollableHeight())/2
            //垂直方向：VerticalOffset 对应 ScrollableHeight
            //水平方向：HorizontalOffset 对应 ScrollableWidth
            double v1 = OrderScroller.VerticalOffset; // 获取垂直偏移量  
            // Scrolling to the full extent height moves the view to the bottom, where the new line
            // sits.
            double extentHeight = OrderScroller.ExtentHeight; // 获取高度 
            //自动定位账单中的最后一个商品 
            OrderScroller.ScrollToVerticalOffset(extentHeight);

            #endregion 自动定位账单中的商品
            InputProductCode = "";

            #region 判断控制领导键、功能键显示和收起
            // After the Add above the list holds at least one line, so this branch sets
            // isBillEmpty to false.
            if (MBillItemsList.Count() > 0)
            {
                //有账单商品
                isBillEmpty = false;
            }
            else
            {
                isBillEmpty = true;
            }
            #endregion
            #region 自动打开输入商品数量
            // With AutoInputGoodsNum "0", the quantity detail opens at once for plain lines. It is
            // skipped for suspended lines, lines with SqlFlag 1 and weighed lines.
            if (GlobalData.SysParainfo.AutoInputGoodsNum == "0")
            {
                if (items.SuspendFlag == 0 && items.SqlFlag == 0 && items.EditNumFlag != 1)
                {
                    //打开弹窗
                    BtnProductDetail(true);
                }
            }

            #endregion 自动打开输入商品数量
        }
        /// <summary>
        /// A row whose line has SuitGroupID 0 becomes the current main line and clears the suit
        /// selection. A suit component row becomes SelectSuitBillItem and leaves CurrentBillItem
        /// unchanged. In both cases, the clicked line is sent to the second screen when OtherScreen
        /// is "1".
        /// </summary>
        void itemOrderUserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            UserControl uc = (UserControl)sender;
           var item= (billItemInfo)(uc.Content);

            //增加商品选择
            if (item.SuitGroupID == 0)
            {
                if (CurrentBillItem != null)
                {
                    CurrentBillItem.IsSelected = false;
                }
                CurrentBillItem = item;
                CurrentBillItem.IsSelected = true;

                //普通商品选择后关闭套菜选中
                if (SelectSuitBillItem != null)
                {
                    SelectSuitBillItem.IsSelected = false;
                }
                SelectSuitBillItem = null;
            }
            else
            {
                if (SelectSuitBillItem != null)
                {
                    SelectSuitBillItem.IsSelected = false;
                }
                SelectSuitBillItem = item;
                SelectSuitBillItem.IsSelected = true;
            }

            if (GlobalData.SysParainfo.OtherScreen == "1")
            {
                //拓威双屏显示当前输入账单内容
                if (GlobalData.sendmes != null)
                {
                    GlobalData.sendmes.setShowItemPic(item, true);
                }
            }
        }
        #endregion
    }
}
