/*
 * Recomputes the quantities of child lines that belong to a set item and maintains the promotional
 * lines of an "N for X" offer inside PosMain's shared MBillItemsList. CalcSuitDetailGoodsNums
 * rescales each child of a set parent from the parent's GoodsNum and, when adding, raises the
 * matching saleqty in GetProductWarnData. LoadX2X sums the eligible quantity of one product and
 * spec and asks PromotionService.CheckX2X for a promotion. Depending on the answer, it reverses or
 * deletes the linked promotional lines, or it builds new ones, and then it recalculates the total.
 * Every line added here goes through AddPromBillItem, which assigns TempID and Index, appends the
 * line to the list and the order panel, and mirrors it on a second screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using Lierda.WPFHelper;
using Newtonsoft.Json;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// PosMain.xaml 的交互逻辑
    /// </summary>
    public partial class PosMain
    {
        /// <summary>
        /// 计算子项商品数量
        /// </summary>
        /// <param name="billItem">主商品</param>
        /// <param name="i">数量类型（0减 1加）</param>
        /// <param name="z">整组计算 减数量时需要组合原始数量(主商品消费数量 / 单个子商品数量)</param>
        public void CalcSuitDetailGoodsNums(billItemInfo billItem, int i = 0, int z = 0)
        {
            //该商品是否为套餐组别
            if (billItem.SuitFlag != 1)
                return;

            //获取组合下所有单品
            var suitProList = new List<suitProductInfo>();
            // suitProList receives the set's composition rows for billItem.ID. Each row gives the
            // Qty of one ProductID and SpecID per unit of the set, and its SuitID is matched
            // against a child's SuitGroupID.
            DbService.GetSuitProductInfo(billItem.ID, suitProList);

            // Child lines are found by sharing both the parent's SuitID and its TempID, so two
            // copies of the same set in the cart are kept apart by TempID.
            long suitID = billItem.SuitID;
            long tempId = billItem.TempID;

            //遍历小票商品
            foreach (var b in from b in MBillItemsList
                              where b.SuitID == suitID && b.TempID == tempId
                              && b.SuitGroupID > 0
                              let sp = suitProList.FirstOrDefault(f => f.SuitID == b.SuitGroupID
                                  && f.ProductID == b.ID && f.SpecID == b.SpecID)
                              where null != sp || b.TPDishFlag == 1
                              let _sp = sp ?? new suitProductInfo { Qty = 1M }
                              select new { b, _sp })
            {
                // Children without a matching composition row stay in the query only when
                // TPDishFlag is 1, and they then use a per-set Qty of 1. With i equal to 0, the
                // child is only rescaled; for example, parent GoodsNum 3 and Qty 2 give 6.
                if (i == 0)
                {
                    //计算消费数量
                    b.b.GoodsNum = billItem.GoodsNum * b._sp.Qty;

                    //刷新界面
                    b.b.Caluate();
                }
                else
                {
                    // A child is left unchanged when its warn entry has a leftOqty below i times
                    // its per-set Qty, or when z is non-zero and its current count in whole sets
                    // is below z. For example, GoodsNum 4 with Qty 2 is 2 sets, so z 3 skips the
                    // child.
                    if ((GetProductWarnData.Count(f => b.b.ID == f.productid && b.b.SpecID == f.specid && b._sp.Qty > 0) > 0 
                        && GetProductWarnData.First(f => b.b.ID == f.productid && b.b.SpecID == f.specid).leftOqty < i * b._sp.Qty) || (z != 0 && b.b.GoodsNum / b._sp.Qty < z))
                        continue;

                    //计算消费数量
                    b.b.GoodsNum = billItem.GoodsNum * b._sp.Qty;

                    //刷新界面
                    b.b.Caluate();

                    //如果当前子商品有低价提醒信息，减少剩余量
                    if (GetProductWarnData.Count(f => b.b.ID == f.productid
                                                      && b.b.SpecID == f.specid) > 0)
                    {
                        // The value read and written here is saleqty, which grows by i times the
                        // per-set Qty; for example, i 2 and Qty 3 add 6.
                        var leftOqty = GetProductWarnData.First(f => b.b.ID == f.productid
                                                              && b.b.SpecID == f.specid).saleqty;
                        GetProductWarnData.First(f => b.b.ID == f.productid
                                                              && b.b.SpecID == f.specid).saleqty = leftOqty + i * b._sp.Qty;

                        // Runs once for each adjusted child that has a warn entry, after that
                        // entry's saleqty has changed.
                        UpdateGQ();
                    }
                }
            }
        }


        /// <summary>
        /// N元X件
        /// </summary>
        /// <param name="OldGoodsNum">删除商品时影响的商品数量</param>
        public void LoadX2X(billItemInfo item,int OldGoodsNum =0)
        {
            // When the product ID is 0, the method returns before CalculateTotalAmount, so no
            // total is recalculated.
            long productId = item.ID;
            long specId = item.SpecID;
            if (productId == 0)
                return;
            // Only full-price lines (Discount 100) that are neither gifts nor special-price lines
            // count toward the threshold quantity passed to CheckX2X.
            decimal totalGoodsNum = 0;
            foreach (billItemInfo cartItem in MBillItemsList)
            {
                if (cartItem.PresentFlag == 1 || cartItem.Discount != 100 || cartItem.SpecpriceFlag == 1)
                    continue;
                // Promotional lines are excluded so that the lines this method adds never feed
                // back into totalGoodsNum.
                if (cartItem.ID == productId && cartItem.SpecID == specId && (cartItem.PromFlag != 1))
                {
                    totalGoodsNum += cartItem.GoodsNum;
                }
            }
            // A null result sends the method into the removal branch. A non-null promotion is then
            // handled by its LimitType and Type.
            prodPromotionMasterInfo promaster = PromotionService.CheckX2X(productId, (int)specId, totalGoodsNum);
            if (promaster == null)
            {
                //移除优惠的时候
                billItemInfo billItem = MBillItemsList.FirstOrDefault(f => f.ID == productId && f.SpecID == specId);
                // Linked promotional lines are only looked for while the cart still holds a line
                // for this product and spec.
                if (billItem != null)
                {
                    // Walk backwards because RemoveBillItems(i) shrinks the list, and a forward
                    // index would skip the element that moves into slot i.
                    for (int i = MBillItemsList.Count - 1; i >= 0; i--)
                    {
                        billItemInfo promItem = MBillItemsList[i];
                        // Matches the promotional lines tied back to this product and spec through
                        // the PromProductID and PromSpecID set when they were created.
                        if (promItem.PromFlag == 1 && promItem.PromProductID == productId && promItem.PromSpecID == specId)
                        {
                            // A line with SqlFlag 1 is not deleted. Instead, a clone with a
                            // negated GoodsNum, DetailID 0 and SqlFlag 0 is added, so GoodsNum 2
                            // produces a line of -2. The clone is appended at the end, so the
                            // backward loop never revisits it.
                            if (promItem.SqlFlag == 1)
                            {
                                var itemTemp = promItem.DeepClone();
                                itemTemp.DetailID = 0;
                                itemTemp.SqlFlag = 0;
                                itemTemp.GoodsNum = promItem.GoodsNum * -1;
                                AddPromBillItem(itemTemp);
                            }
                            else
                                RemoveBillItems(i);//非数据行改变数量时购物车删除
                            //N元X件关联商品处理库存


                            var IsGQ = false;
                            //判断是否低价提醒
                            var productSpecList = new List<productSpecInfo>();
                            // When the product has spec rows, warn entries are matched per spec
                            // through Depict. Without spec rows, only the product ID is matched,
                            // and the result is recorded on promItem.IsGQ.
                            DbService.GetProductSpecListWithName(promItem.ID, productSpecList);
                            if(productSpecList.Count() > 0)
                            {
                                foreach (var p in productSpecList)
                                {
                                    if (GetProductWarnData.Where(f => f.productid == p.ProductID && f.specid == p.Depict).Count() > 0)
                                    {
                                        IsGQ = true;
                                    }
                                }
                            } else
                            {
                                if (GetProductWarnData.Count(f => f.productid == promItem.ID) > 0)
                                {
                                    promItem.IsGQ = true;
                                }
                            }
                            if (promItem.IsGQ || IsGQ)
                            {
                                // Gives quantity back through leftOqtyAdd, passing GoodsNum
                                // converted to int (Convert.ToInt32 rounds to nearest, with ties
                                // to even) or 1 when GoodsNum is zero.
                                if (GetProductWarnData.Where(f => f.productid == promItem.ID).Count() > 0)
                                {
                                    leftOqtyAdd(promItem, 1, promItem.GoodsNum == 0 ? 1 : Convert.ToInt32(promItem.GoodsNum));
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                promaster.ProductName = item.GoodsName;
                var detailList = new List<prodPromotionDetailInfo>();
                // Lines are built here only when Type is also 1; a LimitType 1 promotion with any
                // other Type adds nothing and falls through to the total recalculation.
                if (promaster.LimitType == 1) //限定商品
                {
                    if (promaster.Type == 1) //赠送商品
                    {
                        // Integer truncation means only complete sets earn gifts. For example, totalGoodsNum
                        // 5 with Qty 2 gives 2.
                        int multiple = (int)(totalGoodsNum / promaster.Qty);
                        detailList = PromotionService.GetPromDetailList(promaster.ID);
                        foreach (var d in detailList)
                        {
                            // Detail rows with a zero per-set quantity would always produce zero,
                            // so they are skipped.
                            if (d.Qty == 0)
                                continue;
                            // Target is the per-set gift quantity times the number of complete
                            // sets, minus what the cart already holds for that product and spec
                            // outside gift lines. Existing promotional lines for this product count
                            // toward the detail of the same product and spec. For example, Qty 3 and totalGoodsNum 7 give multiple
                            // 2; with detail Qty 1 and one such item already in the cart, qty is
                            // 1.
                            var qty = d.Qty * multiple - MBillItemsList.ToList().FindAll(es => {
                                if (es.PromFlag == 1 && es.PromProductID == productId && es.PromSpecID == specId)
                                    return es.PromFlag == 1 && es.PromProductID == productId && es.PromSpecID == specId && es.PresentFlag != 1;
                                else
                                    return es.ID == d.ProductID && es.SpecID == d.SpecID && es.PresentFlag != 1;
                            }).Sum(es =>
                            {
                                if (es.PromFlag == 1 && es.PromProductID == productId && es.PromSpecID == specId)
                                    return es.ID == d.ProductID && es.SpecID == d.SpecID ? es.GoodsNum : 0;
                                else
                                    return es.GoodsNum;
                            });
                            // Zero means the cart already holds the target amount. A negative qty
                            // still creates a line, with a negative GoodsNum, which removes
                            // surplus promotional quantity.
                            if (qty == 0)
                                continue;
                            // AddPrice is split evenly across the detail rows and then per unit,
                            // and rounded to 4 decimals. For example, AddPrice 10 with 2 details
                            // and d.Qty 1 gives 5.0000 each.
                            var price = Math.Round(promaster.AddPrice / detailList.Count / d.Qty, 4);
                            var product = DbService.QueryProducts(d.ProductID);
                            // The line starts from the product record, and its name, spec, flags
                            // and price are then overridden. The PromProductID and PromSpecID
                            // links are what the removal branch later searches for.
                            billItemInfo new_item = new billItemInfo(product);
                            new_item.GoodsName = "<N元X件优惠>" + d.Name;
                            new_item.SpecID = d.SpecID;
                            new_item.PromFlag = 1;
                            new_item.PromProductID = item.ID;//关联赠送商品
                            new_item.PromSpecID = item.SpecID;//关联赠送商品的规格
                            new_item.GoodsNum = qty;
                            new_item.GoodsPrice = price;
                            var gqFlag = false;
                            //判断是否低价提醒
                            var productSpecList = new List<productSpecInfo>();
                            DbService.GetProductSpecListWithName(new_item.ID, productSpecList);
                            if (productSpecList.Count() > 0)
                            {
                                foreach (var p in productSpecList)
                                {
                                    if (GetProductWarnData.Where(f => f.productid == p.ProductID && f.specid == p.Depict).Count() > 0)
                                    {
                                        gqFlag = true;
                                    }
                                }
                            }else
                            {
                                if (GetProductWarnData.Count(f => f.productid == new_item.ID) > 0)
                                {
                                    new_item.IsGQ = true;
                                }
                            }
                            if (new_item.IsGQ || gqFlag)
                            {
                                // A positive quantity is added only if the product's first warn
                                // entry still has leftOqty above 0 and leftOqtyRemove succeeds.
                                // Otherwise the promotional line is not added at all.
                                if (new_item.GoodsNum > 0)
                                {
                                    if (GetProductWarnData.Where(f => f.productid == new_item.ID).Count() > 0 && GetProductWarnData.First(f => f.productid == new_item.ID).leftOqty > 0)
                                    {
                                        if (leftOqtyRemove(new_item, new_item.GoodsNum == 0 ? 1 : new_item.GoodsNum,false))
                                        {
                                            AddPromBillItem(new_item);
                                        }
                                    }
                                }
                                else
                                {
                                    // For a negative quantity, the warn quantity is restored only
                                    // when the absolute OldGoodsNum does not exceed the number of
                                    // full-price lines. The line itself is added either way.
                                    var discountCount = MBillItemsList.Count(f => f.Discount == 100);
                                    if (GetProductWarnData.Where(f => f.productid == new_item.ID).Count() > 0 && Math.Abs(OldGoodsNum) <= Math.Abs(discountCount))
                                    {//OldGoodsNum小于商品
                                        leftOqtyAdd(new_item, 1, new_item.GoodsNum == 0 ? 1 : Convert.ToInt32(Math.Abs(new_item.GoodsNum)));
                                    }
                                    AddPromBillItem(new_item);
                                }
                            }else
                            {
                                // Products without any warn entries get their promotional line
                                // unconditionally.
                                AddPromBillItem(new_item);
                            }
                        }
                    }
                }
                else //混合或品类
                {
                    // isOldLoad stays true on the growing path and when no promotional lines
                    // exist. It is cleared once existing promotional lines are being reduced,
                    // which later switches the warn handling from leftOqtyRemove to leftOqtyAdd.
                    bool isOldLoad = true;
                    //根据混合品类或服装品类的商品分组
                    List<billItemInfo> AmountGroup = MBillItemsList.ToList().FindAll(f =>
                        f.PromFlag != 1 && f.Discount == 100 && f.PresentFlag != 1 && f.SpecpriceFlag != 1 &&
                        ("," + promaster.ProdIDs + ",").Contains("," + f.TypeID + ",")).GroupBy(p => p.TypeID).Select(f => f.First()).ToList();
                    // AmountGroup keeps the first eligible line for each TypeID listed in the
                    // comma-separated ProdIDs. Wrapping both sides in commas stops a TypeID of 1
                    // from matching inside 12. count sums the GoodsAmount of those lines.
                    decimal count = AmountGroup.Sum(f => f.GoodsAmount);
                    // The number of extra sets is the set count of totalGoodsNum minus the set count already
                    // covered by the grouped amount. A positive value adds promotional lines, a
                    // negative value removes them, and zero changes nothing.
                    int multiple = (int)(totalGoodsNum / promaster.Qty) - (int)(count / promaster.Qty);
                    // With zero extra sets nothing is added or removed, but CalculateTotalAmount
                    // still runs at the end.
                    if (multiple != 0)
                    {
                        string timeFlag;
                        if (multiple > 0)
                        {
                            // The dialog is modal. A false result returns at once, so no lines are
                            // added and no total is recalculated.
                            ChooseX2XDetail chooseX2X = new ChooseX2XDetail(promaster, detailList);
                            if (chooseX2X.ShowDialog() == false)
                                return;
                        }
                        else //减数量
                        {
                            //购物车有N元X件数据项
                            var promBillItemList = MBillItemsList.ToList().FindAll(s => s.PromFlag == 1);
                            if (promBillItemList.Count > 0)
                            {
                                // Promotional lines are grouped by the product and spec they are
                                // linked to. More than one group means the dialog is used to
                                // choose which lines to reduce.
                                var groupByGoodsList = promBillItemList.GroupBy(f => new { f.PromProductID, f.PromSpecID }).Select(f => f.ToList()).ToList();
                                if (groupByGoodsList.Count > 1)
                                {
                                    var chooseX2X = new ChooseX2XDetail(promaster, detailList, promBillItemList);
                                    // OldGoodsNum is handed to the dialog only when the caller
                                    // supplied a non-zero value.
                                    if (OldGoodsNum != 0)
                                        chooseX2X.OldGoodsNum = OldGoodsNum;
                                    if (chooseX2X.ShowDialog() == false)
                                        return;
                                    isOldLoad = false;
                                }
                                else
                                {
                                    //赠品
                                    if (promaster.Type == 2)
                                    {
                                        // With a single linked group and Type 2, a one-unit detail
                                        // row is built from the first promotional line's product,
                                        // name and spec. Other types look up the promotion's own
                                        // detail row for that product and spec.
                                        prodPromotionDetailInfo detailinfo = new prodPromotionDetailInfo();
                                        detailinfo.ProductID = groupByGoodsList[0][0].ID;
                                        detailinfo.Name = groupByGoodsList[0][0].GoodsName;
                                        detailinfo.SpecID = groupByGoodsList[0][0].SpecID;
                                        detailinfo.Qty = 1;
                                        detailList.Add(detailinfo);
                                    }
                                    else //折扣
                                    {
                                        var list = PromotionService.GetPromDetailList(promaster.ID);
                                        var details = list.FirstOrDefault(f => f.ProductID == groupByGoodsList[0][0].ID && f.SpecID == groupByGoodsList[0][0].SpecID);
                                        if (details != null)
                                            detailList.Add(details);
                                    }
                                    isOldLoad = false;
                                }
                            }
                        }
                        // One timestamp is shared as PromBatchNo by every line created in this
                        // pass, which ties them together as a batch.
                        timeFlag = BaseService.GetTimeStamp();
                        foreach (prodPromotionDetailInfo d in detailList)
                        {
                            if (d.Qty == 0)
                                continue;
                            // qty follows the sign of multiple; for example, d.Qty 1 with multiple
                            // -1 yields a line of -1 that offsets an earlier one.
                            var qty = d.Qty * multiple;
                            var price = Math.Round(promaster.AddPrice / detailList.Count / d.Qty, 4);
                            var product = DbService.QueryProducts(d.ProductID);
                            billItemInfo new_item = new billItemInfo(product);
                            // Names copied from an existing promotional line, as on the Type 2
                            // path, already carry the prefix, so it is not added twice.
                            if (d.Name.IndexOf("<N元X件优惠>") < 0)
                                new_item.GoodsName = "<N元X件优惠>" + d.Name;
                            else
                                new_item.GoodsName = d.Name;
                            new_item.SpecID = d.SpecID;
                            new_item.PromFlag = 1;
                            new_item.PromProductID = productId;//关联赠送商品
                            new_item.PromSpecID = specId;//关联赠送商品的规格
                            new_item.GoodsNum = qty;
                            new_item.GoodsPrice = price;
                            new_item.PromBatchNo = timeFlag;//优惠批次号
                            // Records the qualifying quantity this batch consumes; for example,
                            // multiple 2 with promaster.Qty 3 gives 6.00.
                            new_item.PromUsedQty = Math.Round((multiple * promaster.Qty), 2);//优惠商品消耗数量

                            // In this branch the line is added before the warn check, unlike the
                            // limited-product branch, so it stays in the cart even if the check
                            // below ends the method.
                            AddPromBillItem(new_item);
                            var gqFlag = false;
                            //判断是否低价提醒
                            var productSpecList = new List<productSpecInfo>();
                            DbService.GetProductSpecListWithName(new_item.ID, productSpecList);
                            if (productSpecList.Count() > 0)
                            {
                                foreach (var p in productSpecList)
                                {
                                    if (GetProductWarnData.Where(f => f.productid == p.ProductID && f.specid == p.Depict).Count() > 0)
                                    {
                                        gqFlag = true;
                                    }
                                }
                            }
                            else
                            {
                                if (GetProductWarnData.Count(f => f.productid == new_item.ID) > 0)
                                {
                                    new_item.IsGQ = true;
                                }
                            }
                            if (new_item.IsGQ || gqFlag)
                            {
                                if (isOldLoad)
                                {
                                    // When leftOqtyRemove fails, the method returns at once: the
                                    // remaining detail rows are skipped, and the final
                                    // CalculateTotalAmount here does not run.
                                    if (!leftOqtyRemove(new_item, new_item.GoodsNum == 0 ? 1 : new_item.GoodsNum,true))
                                    {
                                        return;
                                    }
                                }
                                else
                                {
                                    // As in the limited-product branch, the warn quantity is
                                    // restored only when the absolute OldGoodsNum does not exceed
                                    // the count of full-price lines.
                                    var discountCount = MBillItemsList.Count(f => f.Discount == 100);
                                    if (GetProductWarnData.Where(f => f.productid == new_item.ID).Count() > 0 && Math.Abs(OldGoodsNum) <= Math.Abs(discountCount))
                                    {
                                        leftOqtyAdd(new_item, 1, new_item.GoodsNum == 0 ? 1 : Convert.ToInt32(Math.Abs(new_item.GoodsNum)));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            //要最后计算
            CalculateTotalAmount();
        }


        //优惠加的项并不会真正保存到数据表里面，算好传出去显示就可以
        public void AddPromBillItem(billItemInfo item)
        {
            // tempID is a running counter, so each added line gets a fresh TempID.
            // CalcSuitDetailGoodsNums relies on TempID to tell instances apart. Index is the
            // one-based position the line will take after it is appended.
            tempID++;
            item.TempID = tempID;
            item.Index = MBillItemsList.Count + 1;
            // The line is computed before it is appended, and the total is recalculated after, so
            // the new line's amount is already in the total.
            item.Caluate();
            MBillItemsList.Add(item);
            CalculateTotalAmount();

            // Each cart line is shown through the ProductInOrder template. Releasing the left
            // button and double-clicking both call the same handler. FindResource throws if that
            // resource cannot be found.
            UserControl billItemControl = new UserControl();
            billItemControl.Content = item;
            billItemControl.ContentTemplate = (DataTemplate)FindResource("ProductInOrder");
            billItemControl.MouseLeftButtonUp += itemOrderUserControl_MouseLeftButtonUp;
            billItemControl.MouseDoubleClick += itemOrderUserControl_MouseLeftButtonUp;
            OrderPanel.Children.Add(billItemControl);

            // The line is mirrored only when the configured OtherScreen mode equals this
            // particular value and a second screen instance exists.
            if (GlobalData.SysParainfo.OtherScreen == "组合屏" && GlobalData.SecondScreen != null)
            {
                GlobalData.SecondScreen.AddSuitBillItem(item);
            }
        }


        /// <summary>
        /// The body is empty, so calling this method has no effect.
        /// </summary>
        private void chkScreenMode(string mode)
        {

        }

        /// <summary>
        /// The handler body is empty, so this layout-complete event has no effect.
        /// </summary>
        private void LoadCategorysLayoutComplete(object sender, EventArgs e)
        {
        }
    }
}
