/*
 * Turns a table's bill items into sale detail records and saves them through four entry points:
 * calling held dishes, calling dishes across joined tables, placing an order, and holding dishes.
 * Each entry point except the joined-table one first builds the master with BuildTableMaster and
 * the details with BuildTableDetail, then writes the master. It then inserts or updates details
 * and their memos. Depending on SysCommonData.SysParainfo switches, it queues print logs through
 * PrintService.SavePrintLogOld, passing a DeepClone of the master whose ProdChgFlag is set per
 * print kind. Every entry point returns 1 on success and -1 at the first failed step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using Dapper;
using System.Windows;
using Lierda.WPFHelper;
using System.Threading;
using ZalroDex.Entity;
using Newtonsoft.Json.Linq;
namespace ZalroDex.Service
{
    public partial class TableService
    {
        /// <summary>
        /// Maps each bill item to one saleDetailInfo, keeping input order. The master supplies
        /// MasterID, MachNo and OperID, and SysCommonData supplies SID and SPID. Any exception,
        /// including a null master or a null SaleMemoList on a non-empty list, makes the method
        /// return null. Every method in this file that calls it treats null as failure. An empty
        /// input gives an empty list, which every caller except UnionTableCallDish rejects.
        /// </summary>
        public static List<saleDetailInfo> BuildTableDetail(saleMasterInfo master, List<billItemInfo> billItemList)
        {
            try
            {
                List<saleDetailInfo> list = new List<saleDetailInfo>();
                foreach (billItemInfo item in billItemList)
                {
                    var detail = new saleDetailInfo();
                    // DetailID carries the id of an already stored detail, if any. Order checks
                    // the first entry's ID to decide whether existing dish data must be updated
                    // first.
                    detail.ID = item.DetailID;
                    detail.SID = SysCommonData.SID;
                    detail.SPID = SysCommonData.SPID;
                    detail.MasterID = master.ID;
                    detail.ProductID = item.ID;
                    detail.ProductName = item.GoodsName;
                    detail.Unit = item.GoodsUnitName;
                    detail.SpecID = item.SpecID;
                    detail.Qty = item.GoodsNum;
                    detail.SubQty = item.SubQty;
                    detail.PriceOrg = item.GoodsPriceOrg;
                    detail.Price = item.GoodsPrice;
                    detail.MPrice = item.GoodsMPrice;
                    detail.Discount = item.Discount;
                    detail.DisOperID = item.DisOperID;
                    detail.Amt = item.GoodsAmountOrg;
                    detail.DscAmt = item.DscAmt;
                    detail.OtherAmt = item.OtherAmt;
                    detail.RRAmt = item.GoodsAmount;
                    detail.SuitFlag = item.SuitFlag;
                    detail.SuitID = item.SuitID;
                    detail.SuitGroupID = item.SuitGroupID;
                    detail.PresentOperID = item.PresentOperID;
                    detail.PresentTime = item.PresentTime;
                    detail.PresentFlag = item.PresentFlag;
                    detail.MachNo = master.MachNo;
                    detail.OperID = master.OperID;
                    // Both deduction amounts always start at zero, whatever the bill item holds.
                    detail.SaleDuctAmt = 0;
                    detail.ToGoDuctAmt = 0;
                    detail.CancelID = item.CancelID;
                    detail.CancelTime = item.CancelTime;
                    detail.CurFlag = item.CurFlag;
                    detail.EditNumFlag = item.EditNumFlag;
                    detail.FavourID = item.FavourID;
                    detail.FavourFlag = item.FavourFlag;
                    detail.SpecpriceFlag = item.SpecpriceFlag;
                    detail.PackFlag = item.PackFlag;
                    detail.PresentAmt = item.PresentAmt;
                    detail.AddAmt = item.AddAmt;
                    detail.PrintFlag = item.PrintFlag;
                    detail.LabelFlag = item.LabelFlag;
                    detail.TypeID = item.TypeID;
                    detail.TableTypeID = item.TableTypeID;
                    // When SqlFlag is 1, the dish keeps its stored creation time; otherwise it is
                    // stamped with the current time. Order later groups details by CreateTime, so
                    // this choice decides which details count as created together.
                    if (item.SqlFlag == 1)
                    {
                        detail.CreateTime = item.DishCreateTime;
                    }
                    else
                    {
                        detail.CreateTime = DateTime.Now;
                    }
                    detail.SqlFlag = item.SqlFlag;
                    detail.DscFlag = item.DscFlag;
                    detail.OriginalFlag = item.OriginalFlag;
                    detail.PromProductID = item.PromProductID;
                    detail.PromSpecID = item.PromSpecID;
                    detail.PromFlag = item.PromFlag;
                    detail.PromBatchNo = item.PromBatchNo;
                    detail.PromUsedQty = item.PromUsedQty;
                    detail.OrgTableID = item.OrgTableID;
                    detail.HurryFlag = item.HurryFlag;
                    detail.TPDishFlag = item.TPDishFlag;
                    detail.FDID = item.FDID;
                    detail.ZDID = item.ZDID;
                    detail.HangDishFlag = item.HangDishFlag;
                    detail.CallDishFlag = item.CallDishFlag;
                    detail.CallPrnFlag = item.CallPrnFlag;
                    detail.HangPrnFlag = item.HangPrnFlag;
                    detail.MemoDesc = item.MemoDesc;
                    detail.HurryPrnFlag = item.HurryPrnFlag;
                    detail.PointFlag = item.PointFlag;
                    // Each reason text is copied only when its system switch is "1". Otherwise the
                    // detail keeps whatever its constructor set.
                    if (SysCommonData.SysParainfo.discountflag == "1")
                    {
                        detail.discountreason = item.discountreason;
                    }
                    if (SysCommonData.SysParainfo.presentflag == "1")
                    {
                        detail.presentreason = item.presentreason;
                    }
                    if (SysCommonData.SysParainfo.retireflag == "1")
                    {
                        detail.retirereason = item.retirereason;
                    }
                    // Memos are copied entry by entry into the detail's own SaleMemoList. Order
                    // and Hang later fill in MasterID and DetailID on them.
                    foreach (saleMemoInfo memo in item.SaleMemoList)
                    {
                        detail.SaleMemoList.Add(memo);
                    }
                    list.Add(detail);
                }
                return list;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// 添加或修改餐桌下单信息
        /// </summary>
        /// <param name="tableInfo">餐桌信息</param>
        /// <param name="saleMaster">订单主表</param>
        /// <param name="billItemList">餐桌菜式明细</param>
        public static int TableCallDish(tableInfo tableInfo, saleMasterInfo saleMaster, List<billItemInfo> billItemList)
        {
            // The details are built from the master before the null check. A null master therefore
            // already turns the details into null through the catch in BuildTableDetail.
            saleMasterInfo master = BuildTableMaster(tableInfo, saleMaster);
            List<saleDetailInfo> details = BuildTableDetail(master, billItemList);
            if (master == null || details == null || details.Count <= 0)
            {
                return -1;
            }
            // The hang flag is cleared before the master is written, so the stored master no
            // longer shows held dishes once they are called.
            master.HangDishFlag = 0;
            if (UpdateMaster(master) < 0)
            {
                return -1;
            }
            // Each detail still marked as held is passed to UpdateDetail with mode 0.
            List<saleDetailInfo> heldDetails = new List<saleDetailInfo>();
            heldDetails.AddRange(details.FindAll(item => item.HangDishFlag == 1));
            foreach (var item in heldDetails)
            {
                UpdateDetail(item, 0);
            }
            // Dishes marked for calling get CallPrnFlag 1 and are saved with the CallDish print
            // flag through MealOrderService.UpdateDetail.
            List<saleDetailInfo> callDishDetails = new List<saleDetailInfo>();
            callDishDetails.AddRange(details.FindAll(item => item.CallDishFlag == 1));
            foreach (var item in callDishDetails)
            {
                if (item.CallDishFlag == 1)
                {
                    item.CallPrnFlag = 1;
                    MealOrderService.UpdateDetail(item, ((int)BillPrintFlagEnum.CallDish));
                }
            }
            // A print log is produced only when CPrintTableOrderPrint is "1".
            if (SysCommonData.SysParainfo.CPrintTableOrderPrint == "1")
            {
                List<saleDetailInfo> printDetails = new List<saleDetailInfo>();
                foreach (saleDetailInfo item in callDishDetails)
                {
                    saleDetailInfo printDetail = item.DeepClone();
                    // Only the quantity not yet served is printed. For example, Qty 3 with SubQty
                    // 1 prints 2, while Qty 2 with SubQty 2 gives 0 and the dish is dropped. The
                    // change is made on the DeepClone result, not on the entry in callDishDetails.
                    printDetail.Qty = printDetail.Qty - printDetail.SubQty;
                    if (printDetail.Qty > 0)
                    {
                        printDetails.Add(printDetail);
                    }
                }
                if (printDetails.Count > 0)
                {
                    // ProdChgFlag 5 is the value that every call-dish print log in this file uses.
                    saleMasterInfo printMaster = master.DeepClone();
                    printMaster.ProdChgFlag = 5;
                    PrintService printService = new PrintService();
                    printService.SavePrintLogOld(printMaster, printDetails);
                }
            }
            // Returns 1 even when nothing was called or printed.
            return 1;
        }
        /// <summary>
        /// 添加联台餐桌下单
        /// </summary>
        /// <param name="tableInfo">餐桌信息</param>
        /// <param name="saleMaster">订单主表</param>
        /// <param name="billItemList">餐桌菜式明细</param>
        public static int UnionTableCallDish(tableInfo tableInfo, saleMasterInfo saleMaster, List<billItemInfo> billItemList)
        {
            // A UnionTableID of 0 fails at once, before any data is built.
            var unionTableID = tableInfo.UnionTableID;
            if (unionTableID == 0)
            {
                return -1;
            }
            // Unlike the other entry points, the given saleMaster is used directly without
            // BuildTableMaster. An empty detail list is accepted here; only null fails.
            List<saleDetailInfo> details = BuildTableDetail(saleMaster, billItemList);
            if (details == null)
            {
                return -1;
            }
            List<saleDetailInfo> calledDetails = new List<saleDetailInfo>();
            calledDetails.AddRange(details.FindAll(item => item.CallDishFlag == (int)EnumYesNo.Yes));
            // The RRAmt of the called dishes is summed once and added to every master in the
            // joined group. For example, called dishes of 10 and 15 add 25 to each master's RRAmt.
            decimal calledAmount = calledDetails.Sum(item => item.RRAmt);
            List<saleMasterInfo> masterList = GetMasterInfoByUnionTable(unionTableID);
            if (masterList.Count <= 0)
            {
                return -1;
            }
            foreach (var item in masterList)
            {
                // A null RRAmt is treated as 0, so the addition does not leave the amount null.
                if (item.RRAmt == null)
                {
                    item.RRAmt = 0;
                }
                item.RRAmt = item.RRAmt + calledAmount;
                List<saleDetailInfo> detailList = new List<saleDetailInfo>();
                if (calledDetails.Count > 0)
                {
                    //方便函数修改，给变量重新申请内存空间
                    detailList.AddRange(calledDetails);
                }
                // For a master that holds dishes, its call-dish details are loaded and its detail
                // hang flags are reset. Its own flag is cleared before UpdateMaster writes it.
                List<saleDetailInfo> heldCallDetails = new List<saleDetailInfo>();
                if (item.HangDishFlag == (int)EnumYesNo.Yes)
                {
                    heldCallDetails = GetCallDishDetailInfo(item.ID);
                    ResetHandDishFlag(item.ID);
                    item.HangDishFlag = 0;
                }
                // A failed write returns -1 mid-loop. The masters earlier in the loop have already
                // been written by then.
                if (UpdateMaster(item) < 0)
                {
                    return -1;
                }
                // Only the details loaded for a held master are marked CallPrnFlag 1 and saved
                // with the CallDish print flag; calledDetails is not saved here.
                foreach (var entity in heldCallDetails)
                {
                    entity.CallPrnFlag = 1;
                    MealOrderService.UpdateDetail(entity, ((int)BillPrintFlagEnum.CallDish));
                }
                // The master amount is refreshed after this master's detail updates.
                RefreshMasterAmount(item.ID);
                if (SysCommonData.SysParainfo.CPrintTableOrderPrint == "1")
                {
                    // The print log lists only the held details loaded from the database, not the
                    // newly called dishes.
                    if (heldCallDetails.Count > 0)
                    {
                        saleMasterInfo newMaster = item.DeepClone();
                        newMaster.ProdChgFlag = 5;
                        PrintService printService = new PrintService();
                        printService.SavePrintLogOld(newMaster, heldCallDetails);
                    }
                }
            }
            return 1;
        }
        public static int Order(tableInfo tableInfo, saleMasterInfo saleMaster, List<billItemInfo> billItemList)
        {
            // Same build and validation as TableCallDish, except that the master's hang flag is
            // left as built until it is recomputed near the end.
            saleMasterInfo master = BuildTableMaster(tableInfo, saleMaster);
            List<saleDetailInfo> details = BuildTableDetail(master, billItemList);
            if (master == null || details == null || details.Count <= 0)
            {
                return -1;
            }
            if (UpdateMaster(master) < 0)//主表数据
            {
                DebugHelper.NotesToFile("下单 Function: UpdateMaster -> UpdateMaster");
                return -1;
            }
            //如果有已经存在的菜式,删除原菜式信息。
            if (details[0].ID > 0)
            {
                UpdateDetail(details[0], 0);
            }
            // Held dishes are excluded from insertion here. Only the rest are inserted, and only
            // they get memos, labels and pack prints.
            List<saleDetailInfo> newDetails = new List<saleDetailInfo>();
            newDetails.AddRange(details.FindAll(item => item.HangDishFlag != (int)EnumYesNo.Yes));
            List<saleDetailInfo> jointPrintCandidates = new List<saleDetailInfo>();
            // The joint-print candidates depend on detailstize. If no detail has detailstize 1,
            // the candidates are the details created at the same time as the first one. Otherwise
            // they are the details with both FDID and ZDID set. The candidates are picked before
            // insertion and filtered by CDPrintFlag later.
            DateTime firsttime = details[0].CreateTime;
            saleDetailInfo first = details.FirstOrDefault(item => item.detailstize == 1);
            if (first == null)
            {
                jointPrintCandidates.AddRange(details.FindAll(d => d.CreateTime == firsttime));
                DebugHelper.NotesToFile("下单 Function:  d.CreateTime == firsttime");
            }
            else
            {
                jointPrintCandidates.AddRange(details.FindAll(item => item.FDID != null && item.ZDID != null));
            }
            if (InsertDetail(newDetails) < 0)
            {
                DebugHelper.NotesToFile("下单 Function: InsertDetail -> InsertDetail");
                return -1;
            }

            // Each memo takes the MasterID of its detail and the detail's ID as it stands after
            // InsertDetail.
            List<saleMemoInfo> memoList = new List<saleMemoInfo>();
            foreach (var detail in newDetails)
            {
                foreach (var memo in detail.SaleMemoList)
                {
                    memo.MasterID = detail.MasterID;
                    memo.DetailID = detail.ID;
                    memoList.Add(memo);
                }
            }
            if (InsertMemo(memoList) < 0)
            {
                DebugHelper.NotesToFile("下单 Function: InsertMemo -> InsertMemo");
                return -1;
            }
            // The raw bill items are checked, not the built details. One held item is enough to
            // reset the detail hang flags of the whole master.
            billItemInfo hangItem = billItemList.FirstOrDefault(item => item.HangDishFlag == 1);
            if (hangItem != null)
            {
                ResetHandDishFlag(master.ID);
            }
            List<saleDetailInfo> labelDetails = new List<saleDetailInfo>();
            labelDetails.AddRange(newDetails.FindAll(item => item.LabelFlag == (int)EnumYesNo.Yes));
            if (labelDetails.Count > 0)
            {
                LptControl.PrintLabelInfo(master, labelDetails, false, false, true, false);//标签打印
            }
            // The kitchen print covers all details with PrintFlag set, held ones included. Each is
            // updated with mode 0 and then logged with ProdChgFlag 7.
            List<saleDetailInfo> kitchenDetails = new List<saleDetailInfo>();
            kitchenDetails.AddRange(details.FindAll(item => item.PrintFlag == (int)EnumYesNo.Yes));
            if (kitchenDetails.Count > 0)
            {
                foreach (var detail in kitchenDetails)
                {
                    UpdateDetail(detail, 0);
                }
                saleMasterInfo newMaster = master.DeepClone();
                newMaster.ProdChgFlag = 7;
                PrintService printService = new PrintService();
                printService.SavePrintLogOld(newMaster, kitchenDetails);
            }
            // Held dishes get the HangDish print flag and a print log with ProdChgFlag 4, the same
            // value Hang uses. This happens only when CPrintTableHangPrint is "1".
            if (SysCommonData.SysParainfo.CPrintTableHangPrint == "1")
            {
                List<saleDetailInfo> heldDetails = new List<saleDetailInfo>();
                heldDetails.AddRange(details.FindAll(item => item.HangDishFlag == (int)EnumYesNo.Yes));
                if (heldDetails.Count > 0)
                {
                    foreach (var detail in heldDetails)
                    {
                        MealOrderService.UpdateDetail(detail, ((int)BillPrintFlagEnum.HangDish));
                    }
                    saleMasterInfo newMaster = master.DeepClone();
                    newMaster.ProdChgFlag = 4;
                    PrintService printService = new PrintService();
                    printService.SavePrintLogOld(newMaster, heldDetails);
                }
            }
            // Called dishes are always saved with the CallDish print flag, but only printed when
            // CPrintTableOrderPrint is "1". Unlike TableCallDish, quantities are printed
            // unchanged.
            List<saleDetailInfo> callDishDetails = new List<saleDetailInfo>();
            callDishDetails.AddRange(details.FindAll(item => item.CallDishFlag == (int)EnumYesNo.Yes));
            if (callDishDetails.Count > 0)
            {
                foreach (var detail in callDishDetails)
                {
                    MealOrderService.UpdateDetail(detail, ((int)BillPrintFlagEnum.CallDish));
                }
                if (SysCommonData.SysParainfo.CPrintTableOrderPrint == "1")
                {
                    saleMasterInfo newMaster = master.DeepClone();
                    newMaster.ProdChgFlag = 5;
                    PrintService printService = new PrintService();
                    printService.SavePrintLogOld(newMaster, callDishDetails);
                }
            }
            // If any detail has CurFlag set, the joint print uses ProdChgFlag 6. Otherwise the
            // clone keeps the ProdChgFlag the master already had.
            List<saleDetailInfo> jointPrintDetails = new List<saleDetailInfo>();
            jointPrintDetails.AddRange(jointPrintCandidates.FindAll(item => item.CDPrintFlag == (int)EnumYesNo.Yes));
            if (jointPrintDetails.Count > 0)
            {
                saleMasterInfo newMaster = master.DeepClone();
                //判断是否新下单，如是新下单区分联台打印逻辑
                saleDetailInfo curDetail = details.FirstOrDefault(item => item.CurFlag == (int)EnumYesNo.Yes);
                if (curDetail != null)
                {
                    newMaster.ProdChgFlag = 6;
                }
                PrintService printService = new PrintService();
                printService.SavePrintLogOld(newMaster, jointPrintDetails);
            }
            // Packed new dishes are logged with ProdChgFlag 2. Then every bill item, packed or
            // not, that has both a positive SubQty and a stored DetailID gets its served quantity
            // written.
            List<saleDetailInfo> packedDetails = new List<saleDetailInfo>();
            packedDetails.AddRange(newDetails.FindAll(item => item.PackFlag == 1));
            if (packedDetails.Count > 0)
            {
                PrintService printService = new PrintService();
                saleMasterInfo newMaster = master.DeepClone();
                newMaster.ProdChgFlag = 2;
                printService.SavePrintLogOld(newMaster, packedDetails);
                //将打包赠送菜式的已出品做更改
                foreach (var gaveItem in billItemList)
                {
                    if (gaveItem.SubQty > 0 && gaveItem.DetailID > 0)
                    {
                        UpdateDetailSubQty(gaveItem.SubQty, gaveItem.DetailID);
                    }
                }
            }
            // The master's hang flag is recomputed from the count JudgeHangDishFlag returns. For
            // example, a count of 2 sets it to 1 and a count of 0 sets it to 0. The master is then
            // written a second time to store the flag.
            int count = JudgeHangDishFlag(master.ID);
            if (count > 0)
            {
                master.HangDishFlag = 1;
            }
            else
            {
                master.HangDishFlag = 0;
            }
            if (UpdateMaster(master) < 0)
            {
                return -1;
            }
            //清台后  就算是生成二维码
            if (SysCommonData.SysParainfo.QRCodeClearTable == "1" &&
                SysCommonData.SysParainfo.ScanCodeType == "3")
            {
                List<int> listTableID = new List<int>();
                listTableID.Add(master.TableID.Value);
                Thread thread = new Thread(delegate() { QRCode.CreateTableQRCode(listTableID); });
                thread.SetApartmentState(ApartmentState.STA);//串行
                thread.IsBackground = true;
                thread.Start();
            }
            return 1;
        }
        public static int Hang(tableInfo tableInfo, saleMasterInfo saleMaster, List<billItemInfo> billItemList)
        {
            // Same build and validation as the other entry points. The master is then stored with
            // its hang flag set before any detail is written.
            saleMasterInfo master = BuildTableMaster(tableInfo, saleMaster);
            List<saleDetailInfo> details = BuildTableDetail(master, billItemList);
            if (master == null || details == null || details.Count <= 0)
            {
                return -1;
            }
            master.HangDishFlag = ((int)EnumYesNo.Yes);
            if (UpdateMaster(master) < 0)
            {
                return -1;
            }
            // Only details that already carry the hang flag are taken. Details without it are
            // neither inserted nor printed by this method.
            List<saleDetailInfo> heldDetails = new List<saleDetailInfo>();
            heldDetails.AddRange(details.FindAll(item => item.HangDishFlag == (int)EnumYesNo.Yes));
            foreach (var item in heldDetails)
            {
                item.HangDishFlag = ((int)EnumYesNo.Yes);
            }
            // With no held details, only the master update happens and the method still returns 1.
            if (heldDetails.Count > 0)
            {
                if (InsertDetail(heldDetails) < 0)
                {
                    return -1;
                }
                // Each inserted held dish gets HangPrnFlag 1 and is saved with the HangDish print
                // flag, whether or not a print log follows.
                foreach (var item in heldDetails)
                {
                    item.HangPrnFlag = 1;
                    MealOrderService.UpdateDetail(item, ((int)BillPrintFlagEnum.HangDish));
                }
                // As in Order, each memo takes its detail's MasterID and the ID after insertion
                // before all memos are inserted together.
                List<saleMemoInfo> memoList = new List<saleMemoInfo>();
                foreach (var detail in heldDetails)
                {
                    foreach (var memo in detail.SaleMemoList)
                    {
                        memo.MasterID = detail.MasterID;
                        memo.DetailID = detail.ID;
                        memoList.Add(memo);
                    }
                }
                if (InsertMemo(memoList) < 0)
                {
                    return -1;
                }
                // The hang print log with ProdChgFlag 4 is written only when CPrintTableHangPrint
                // is "1".
                if (SysCommonData.SysParainfo.CPrintTableHangPrint == "1")
                {
                    saleMasterInfo newMaster = master.DeepClone();
                    newMaster.ProdChgFlag = 4;
                    PrintService printService = new PrintService();
                    printService.SavePrintLogOld(newMaster, heldDetails);
                }
            }
            return 1;
        }
    }
}
