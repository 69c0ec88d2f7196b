/*
 * Removes or refunds one dish on a table order. RemoveBillItems takes the line at an index of
 * MBillItemsList and follows one of two paths. If the table data mode is Sqlite and the line is
 * already stored with a DetailID, the line stays and a negative-quantity copy is appended, and the
 * original's SubQty is raised. Otherwise UpdateRemoveBillItems drops the line from the list,
 * OrderPanel and the second screen, and the line is queued in delBillItemsList. When the
 * refund-to-stock parameter is on and CanGQ is true, matching stock-warning entries then decide
 * whether quantity goes back through leftOqtyAdd or MoreSpecleftOqtyAdd.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Utils;
using Lierda.WPFHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalroDex.Ui.Main
{
    partial class PosMain
    {
        #region 退菜
        /// <summary>
        /// 桌台退菜
        /// </summary>
        /// <param name="i">当前选中的序号</param>
        public void RemoveBillItems(int i,int MBTS=0,decimal ZDTC=0,bool CanGQ=true)
        {
            billItemInfo obj = new billItemInfo();
            // temp keeps the original reference, which is what delBillItemsList receives on the
            // delete path.
            var temp = MBillItemsList[i];//当前菜品
            long detailID = MBillItemsList[i].DetailID;
            bool SqlFlag = MBillItemsList[i].SqlFlag == 1;
            // The deep clone becomes the negative refund line on the first path; on the delete
            // path it still carries the original positive quantity, which the stock code below
            // reads.
            obj = MBillItemsList[i].DeepClone();
            LogHelper.NotesToFile(string.Format("桌台退菜分析开始,退菜品名->{0},退菜SqlFlag->{1},退菜DetailID->{2}", temp.GoodsName, temp.SqlFlag, detailID));
            // The refund-line path needs all of these: Sqlite mode, SqlFlag 1, DetailID above 0,
            // and either CallDishFlag 0 or hang, call and print flags all 1. Any other line, such
            // as an unsaved dish with SqlFlag 0, is simply deleted in the else branch.
            if (BaseService.GetShowTableMode(GlobalData.SID) == ((int)ShowTableMode.Sqlite).ToString()
                && SqlFlag //此退货为数据库有的菜品
                && detailID > 0 && (temp.CallDishFlag == 0 || (temp.HangDishFlag == 1 && temp.CallDishFlag == 1 && temp.CallPrnFlag == 1))
                )
            {
                // TableRefundNums is a shared field, so it is reset to keep an earlier call's
                // count from being reused; the Settle dialog branch below does not assign it
                // within this method.
                TableRefundNums = 0;
                //部分退菜
                if (this.isReturningBill)
                {
                    // When the whole bill is being returned, the refund is what has not yet been
                    // refunded, e.g. GoodsNum 5 and SubQty 2 give 3.
                    TableRefundNums = MBillItemsList[i].GoodsNum - MBillItemsList[i].SubQty;
                }
                else
                {
                    // An MBTS of 0 means the caller gave no count, so the count comes from the
                    // dialog or from the line itself.
                    if (MBTS == 0)
                    {
                        if (MBillItemsList[i].GoodsNum > 1)
                        {
                            decimal num = MBillItemsList[i].GoodsNum - MBillItemsList[i].SubQty;
                            // For more than one unit, the partial-refund dialog gets the remaining
                            // quantity num; cancelling it (ShowDialog false) abandons the refund
                            // before anything on the bill has changed.
                            Settle win = new Settle(EnumSettle.TableRefundProduct, "部分退菜", num);
                            if (win.ShowDialog() == false)
                            {
                                return;
                            }
                        }
                        else
                        {
                            // A single-unit line is refunded whole.
                            TableRefundNums = MBillItemsList[i].GoodsNum;
                        }
                        // MBTS is overwritten with the chosen count so the stock code further down
                        // sees it; Convert.ToInt32 rounds a decimal to the nearest integer with
                        // ties to even, so 2.5 becomes 2.
                        MBTS = Convert.ToInt32(TableRefundNums);
                    }
                    else
                    {
                        // A caller-supplied MBTS equal to removedSuitQty refunds this line's full
                        // GoodsNum; any other value is used as the count itself.
                        if (MBTS != removedSuitQty)
                        {
                            TableRefundNums = MBTS;
                        }
                        else
                        {
                            TableRefundNums = MBillItemsList[i].GoodsNum;
                        }
                    }
                }
                // A partial refund, where the count differs from GoodsNum, is refused when any
                // attached sale memo is marked Selected; the warning is shown and the bill is
                // still unchanged.
                if (MBillItemsList[i].SaleMemoList != null
                    && MBillItemsList[i].SaleMemoList.Count > 0
                    && TableRefundNums != MBillItemsList[i].GoodsNum)
                {
                    ZalroDex.Entity.saleMemoInfo smomodel = MBillItemsList[i].SaleMemoList.FirstOrDefault(p => p.Selected == true);
                    if (smomodel != null)
                    {
                        CMessageBox.Show(Constants.TableRefundPartWarning);
                        return;
                    }
                }
                // The copy is turned into a new, unsaved line: it loses its DetailID and stored
                // flag, has its hang, promotion, refunded-quantity and hurry flags reset, and
                // takes the current tempID.
                obj.SqlFlag = 0;
                obj.DetailID = 0;
                obj.HangDishFlag = 0;
                obj.PromFlag = 0;
                obj.SubQty = 0;
                obj.TempID = tempID;
                // A negative quantity records the refund, e.g. refunding 2 units gives GoodsNum
                // -2.
                obj.GoodsNum = TableRefundNums * -1;
                obj.retirereason = TableRefundReason;//退菜原因
                obj.CallDishFlag = 0;//堂食退菜时呼单标志设为0，更改售后未上菜的数量的显示，不然退菜也显示剩余数量
                obj.HurryFlag = 0;
                // A line outside any suit group (SuitGroupID 0) is recalculated, appended to
                // MBillItemsList and shown as a new control in OrderPanel; a suit member goes
                // through AddSuitBillItem instead.
                if (obj.SuitGroupID == 0)
                {
                    obj.Caluate();//重新计算总金额
                    MBillItemsList.Add(obj);

                    UserControl newUserControl = new UserControl();
                    newUserControl.Content = obj;
                    newUserControl.ContentTemplate = (DataTemplate)this.FindResource("ProductDetailTemplate");
                    // Both left-button release and double click are routed to
                    // itemOrderUserControl_MouseLeftButtonUp.
                    newUserControl.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(itemOrderUserControl_MouseLeftButtonUp);
                    newUserControl.MouseDoubleClick += new MouseButtonEventHandler(itemOrderUserControl_MouseLeftButtonUp);
                    OrderPanel.Children.Add(newUserControl);
                    // The second screen in GlobalData.TWD is updated only when the OtherScreen
                    // parameter is "1" and TWD exists.
                    if (GlobalData.SysParainfo.OtherScreen == "1" && GlobalData.TWD != null)
                    {
                        GlobalData.TWD.AddBillItems(obj);
                    }
                }
                else
                {
                    AddSuitBillItem(obj);
                }
                LogHelper.NotesToFile(obj.GoodsName + "菜品添加到退菜数据库");
                // SubQty adds up the refunds on the original line, e.g. with 3 ordered, refunds of
                // 1 and then 2 bring SubQty to 3, equal to GoodsNum.
                MBillItemsList[i].SubQty += TableRefundNums;//订单当前菜品退货数量
                if (MBillItemsList[i].SubQty == MBillItemsList[i].GoodsNum)
                {
                    // Applies only once the whole quantity has been refunded; a partly refunded
                    // hung dish keeps its flag.
                    if (MBillItemsList[i].HangDishFlag == 1)
                    {
                        MBillItemsList[i].CallDishFlag = 1;//售后未上菜为0，上菜为1
                    }
                }
                CalculateTotalAmount();
            }
            else
            {
                // On the delete path no negative line is created; the line is removed and kept in
                // delBillItemsList.
                UpdateRemoveBillItems(i);
                delBillItemsList.Add(temp);
            }
            // Stock hand-back runs after either path; passing CanGQ false skips it.
            if (GlobalData.SysParainfo.ReturnGQByRefundFlag == "1" && CanGQ)
            {
                bool IsExistWarn = false;
                // With per-spec stock warnings on and a spec chosen, the match uses guid,
                // otherwise the product ID; both look only at SaleType 1 entries.
                if (obj.SpecID != 0 && GlobalData.SysParainfo.MoreSpecRateGuQing == "1")
                {
                    if (GetProductWarnData.Where(p => p.SaleType == 1 && p.guid == obj.guid).Count() > 0)
                    {
                        IsExistWarn = true;
                        // On the first path obj is the refund line now in MBillItemsList; on the
                        // delete path it is a detached clone.
                        obj.IsGQ = true;
                    }
                    else
                    {
                        IsExistWarn = false;
                    }
                }
                else
                {
                    //预警数量
                    if (GetProductWarnData.Where(p => p.SaleType == 1 && p.productid == obj.ID).Count() > 0)
                    {
                        IsExistWarn = true;
                        obj.IsGQ = true;
                    }
                    else
                    {
                        IsExistWarn = false;
                    }
                }
                // The predicate tests obj.IsSuitFlag, so this block runs only for a suit member
                // (IsSuitFlag 2) whose SuitID appears in the warning data.
                if (GetProductWarnData.Where(p => obj.IsSuitFlag == 2 && p.SuitID == obj.SuitID).Count() > 0)
                {
                    // Reads leftOqty of the first entry of SaleType 2 in per-spec mode, or of
                    // SaleType 1 otherwise. The method returns here if that value is 0 while MBTS
                    // is positive, or if it is below MBTS or ZDTC. Such a return skips the
                    // hand-back and the bill-empty update, e.g. leftOqty 1 with MBTS 2.
                    if (GlobalData.SysParainfo.MoreSpecRateGuQing == "1")
                    {
                        if (GetProductWarnData.Where(p => p.SaleType == 2).Count() > 0)
                        {
                            List<ProductWarnInfo> getproductwarninfo = GetProductWarnData.Where(p => p.SaleType == 2).ToList();
                            if (getproductwarninfo.First().leftOqty == 0 && MBTS > 0)
                            {
                                return;
                            }
                            if (MBTS != 0 || ZDTC != 0)
                            {
                                if (getproductwarninfo.First().leftOqty < MBTS)
                                {
                                    return;
                                }
                                if (getproductwarninfo.First().leftOqty < ZDTC)
                                {
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (GetProductWarnData.Where(p => p.SaleType == 1).Count() > 0)
                        {
                            List<ProductWarnInfo> getproductwarninfo = GetProductWarnData.Where(p => p.SaleType == 1).ToList();
                            if (getproductwarninfo.First().leftOqty == 0 && MBTS > 0)
                            {
                                return;
                            }
                            if (MBTS != 0 || ZDTC != 0)
                            {
                                if (getproductwarninfo.First().leftOqty < MBTS)
                                {
                                    return;
                                }
                                if (getproductwarninfo.First().leftOqty < ZDTC)
                                {
                                    return;
                                }
                            }
                        }
                    }

                }
                //是否存在预警
                if (IsExistWarn)
                {
                    // A ZDTC of 0 means no explicit hand-back count; a non-zero ZDTC is passed on
                    // directly in the else branch.
                    if (ZDTC == 0)
                    {
                        if (this.isDeletingByShortCut)
                        {
                            // With a count, the suit's component quantity scales it: MBTS 2 and
                            // component Qty 3 give 6. If the line's absolute GoodsNum is 4, 6
                            // exceeds it and 4 is handed back; otherwise 6 is. First() throws when
                            // obj.ID is not among the suit products.
                            if (MBTS != 0)
                            {
                                List<suitProductInfo> SuitProductList = new List<suitProductInfo>();
                                DbService.GetSuitProductInfo(obj.SuitID, SuitProductList);
                                if (Math.Abs(MBTS) * SuitProductList.Where(p => p.ProductID == obj.ID).First().Qty > Math.Abs(obj.GoodsNum))
                                {
                                    // In per-spec mode, the spec entry matching obj.SpecID is
                                    // passed along when one exists.
                                    if (GlobalData.SysParainfo.MoreSpecRateGuQing == "1")
                                    {
                                        if (obj.prodSpecList != null
                                            && obj.prodSpecList.Count() > 0)
                                        {
                                            productSpecInfo model = obj.prodSpecList.Where(x => x.ID == obj.SpecID).FirstOrDefault();
                                            if (model != null)
                                            {
                                                MoreSpecleftOqtyAdd(obj, 1, Math.Abs(obj.GoodsNum), model);
                                            }
                                            else
                                            {
                                                MoreSpecleftOqtyAdd(obj, 1, Math.Abs(obj.GoodsNum));
                                            }
                                        }
                                        else
                                        {
                                            MoreSpecleftOqtyAdd(obj, 1, Math.Abs(obj.GoodsNum));
                                        }

                                    }
                                    else
                                    {
                                        leftOqtyAdd(obj, 1, Convert.ToInt32(Math.Abs(obj.GoodsNum)));
                                    }
                                }
                                else
                                {
                                    leftOqtyAdd(obj, 1, Convert.ToInt32(Math.Abs(MBTS) * SuitProductList.Where(p => p.ProductID == obj.ID).First().Qty));
                                }
                            }
                            else
                            {
                                // Without a count, the hand-back is called with quantity 0.
                                if (GlobalData.SysParainfo.MoreSpecRateGuQing == "1")
                                {
                                    if (obj.prodSpecList != null
                                        && obj.prodSpecList.Count() > 0)
                                    {
                                        productSpecInfo model = obj.prodSpecList.Where(x => x.ID == obj.SpecID).FirstOrDefault();
                                        if (model != null)
                                        {
                                            MoreSpecleftOqtyAdd(obj, 1, 0, model);
                                        }
                                        else
                                        {
                                            leftOqtyAdd(obj, 1, 0);
                                        }
                                    }
                                    else
                                    {
                                        leftOqtyAdd(obj, 1, 0);
                                    }
                                }
                                else
                                {
                                    leftOqtyAdd(obj, 1, 0);
                                }
                            }
                        }
                        else
                        {
                            // Outside shortcut deletion, the call uses 0 for both the second
                            // argument and the quantity.
                            leftOqtyAdd(obj, 0, 0);
                        }
                    }
                    else
                    {
                        // Convert.ToInt32 rounds the explicit count, e.g. 1.5 becomes 2.
                        leftOqtyAdd(obj, 1, Convert.ToInt32(ZDTC));
                    }
                }
            }
            // Refund lines stay in MBillItemsList, so a bill holding only refunded dishes is not
            // marked empty.
            if (MBillItemsList.Count() > 0)
            {
                this.isBillEmpty = false;
            }
            else
            {
                this.isBillEmpty = true;
            }
            // The order button caption is set on both paths whenever the method gets this far.
            this.BtnTableOrder.Content = "取消预约";
        }
        /// <summary>
        /// 桌台退菜
        /// </summary>
        /// <param name="index"></param>
        private void UpdateRemoveBillItems(int index)
        {
            LogHelper.NotesToFile("桌台退菜删除OrderPanel菜品");
            // OrderPanel.Children is offset by one from MBillItemsList, so row index of the list is
            // child index + 1; removing the control first keeps both indices aligned before the list
            // shrinks.
            OrderPanel.Children.RemoveAt(index + 1);
            MBillItemsList.Remove(MBillItemsList[index]);

            if (GlobalData.SysParainfo.OtherScreen == "1" && GlobalData.TWD != null)
            {
                // The second screen is given the MBillItemsList index, not the OrderPanel child
                // index.
                GlobalData.TWD.RemoveBillItems(index);
            }
        }
        #endregion 
    }
}
