/*
 * Copies one table's dish lines onto every order of a merged (union) table group, and moves dish
 * lines from one order to another. UnionOrder and UnionSupplement both build detail rows from the
 * bill items with BuildTableDetail, add the rows' summed amount to each order returned by
 * GetMasterInfoByUnionTable, and insert the rows and their memos under that order. Each order is
 * then saved with UpdateMaster and RefreshMasterAmount. UnionOrder also queues kitchen, order and
 * supplement print jobs through PrintService. The ProductChange overloads reassign either
 * unordered rows or ordered rows to another order, splitting an ordered row when only part of its
 * quantity moves. The int-returning methods return 1 on success and -1 as soon as any step fails.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace ZalroDex.Service
{
    public partial class TableService
    {
        //并桌
        public static int UnionOrder(tableInfo tableInfo, saleMasterInfo saleMaster, List<billItemInfo> billItemList)
        {
            string JoinDate = "";
            // A UnionTableID of 0 means the table is not in a merged group, so nothing is spread
            // and -1 is returned.
            int unionTableId = tableInfo.UnionTableID;
            if (unionTableId == 0)
            {
                return -1;
            }

            // BuildTableDetail signals failure with null, which ends the merge with -1 before any
            // order is touched.
            List<saleDetailInfo> detailList = BuildTableDetail(saleMaster, billItemList);
            if (detailList == null)
            {
                return -1;
            }
            List<saleDetailInfo> otherCompleteDetailList = new List<saleDetailInfo>();
            // Rows with Status 9 are the ones copied into every merged order, and their summed
            // RRAmt is added to each order's total.
            otherCompleteDetailList.AddRange(detailList.FindAll(delegate(saleDetailInfo detail) { return detail.Status == 9; }));
            List<saleDetailInfo> currentProdDetailList = new List<saleDetailInfo>();
            JoinDate = detailList[0].CreateTime.ToString();
            // The first row with Status 1, if there is one, decides which rows count as current
            // products for the hang-dish print further down.
            saleDetailInfo orderDetailInfo = detailList.FirstOrDefault(delegate(saleDetailInfo detail) { return detail.Status == 1; });
            //当菜单中是已经下单的菜品，由于是并台但是没有刷新，会导致主单没有产生
            if (orderDetailInfo == null)
            {
                // With no Status-1 row only Status-0 rows are taken, otherwise every non-9 row is
                // taken; for statuses {0,1,9} that gives {0,1}, for {0,9} just {0}.
                currentProdDetailList.AddRange(detailList.FindAll(detail => detail.Status == 0));
            }
            else
            {
                currentProdDetailList.AddRange(detailList.FindAll(delegate(saleDetailInfo detail) { return detail.Status != 9; }));
            }

            // Example: two Status-9 rows of 12.5 and 7.5 give 20, so with three merged orders each
            // order's RRAmt rises by 20.
            decimal totalCompleteAmt = otherCompleteDetailList.Sum(detail => detail.RRAmt);

            List<saleMasterInfo> masterInfoList = GetMasterInfoByUnionTable(unionTableId);

            // An empty group ends the merge with -1, before any insert or print happens.
            if (masterInfoList.Count <= 0)
            {
                return -1;
            }

            // In one-table print mode each print category is sent only for the first order in the
            // loop, so one ticket covers the whole group; in other modes each order gets its own
            // ticket.
            bool IsPrintKitchenName = false;
            bool IsPrintOrderName = false;
            bool IsPrintPackName = false;
            bool IsPrintBillName = false;
            bool IsPrintSupplementName = false;

            string unionStr = "";
            string PrintRemark = "";
            // Joins the group's table numbers for the one-table remark; tables A1 and A2 give
            // "A1,A2," and the trailing comma is cut before the prefix is added.
            if (SysService.SysParainfo.CPrintUnionTableOneTableFlag == ZalroDex.Service.PrintService.OneTable)
            {
                foreach (var master in masterInfoList)
                {
                    unionStr = unionStr + master.TableNo + ",";
                }

                if (unionStr.Length > 0)
                {
                    unionStr = unionStr.Substring(0, unionStr.Length - 1);
                    PrintRemark = "并台:" + unionStr;
                }
            }

            foreach (saleMasterInfo masterInfo in masterInfoList)
            {

                // RRAmt can be null and is then counted as 0 before the completed amount is added.
                if (masterInfo.RRAmt == null)
                {
                    masterInfo.RRAmt = 0;
                }
                masterInfo.RRAmt = masterInfo.RRAmt + totalCompleteAmt;

                //copy菜品和备注
                List<saleDetailInfo> newCompleteDetailList = new List<saleDetailInfo>();
                // AddRange copies references, so the same saleDetailInfo objects are reused for
                // every order, and each pass overwrites their MasterID, MachNo and OperID before
                // inserting them again.
                if (otherCompleteDetailList.Count > 0)
                {
                    newCompleteDetailList.AddRange(otherCompleteDetailList);
                }

                List<saleDetailInfo> newCurrentProdDetailList = new List<saleDetailInfo>();
                if (currentProdDetailList.Count > 0)
                {
                    newCurrentProdDetailList.AddRange(currentProdDetailList);
                }

                if (newCompleteDetailList.Count > 0)
                {
                    foreach (saleDetailInfo detail in newCompleteDetailList)
                    {
                        detail.MasterID = masterInfo.ID;
                        detail.MachNo = SysService.main.devicecode;
                        // int.Parse throws a FormatException if the login user id is not numeric,
                        // and that exception is not caught here.
                        detail.OperID = int.Parse(BaseService.GetLoginUserId());
                    }
                    if (InsertDetail(newCompleteDetailList) < 0)
                    {
                        return -1;
                    }
                    // Memos are linked through detail.ID as it stands after InsertDetail, so the
                    // detail insert has to run before the memo loop.
                    List<saleMemoInfo> newMemoList = new List<saleMemoInfo>();
                    foreach (var detail in newCompleteDetailList)
                    {
                        foreach (var memo in detail.SaleMemoList)
                        {
                            memo.MasterID = detail.MasterID;
                            memo.DetailID = detail.ID;
                            newMemoList.Add(memo);
                        }
                    }
                    if (InsertMemo(newMemoList) < 0)
                    {
                        return -1;
                    }
                }

                // Created anew for each order and filled only by the hang-dish step further down.
                List<saleDetailInfo> hangDishList = new List<saleDetailInfo>();

                //更新数据库并刷新界面
                if (UpdateMaster(masterInfo) < 0)
                {
                    return -1;
                }
                // The amount refresh runs after the first save so that the print jobs below are
                // built from the order's current totals.
                RefreshMasterAmount(masterInfo.ID);

                #region 备菜打印

                //打印标签
                List<saleDetailInfo> printCancelDetailList = new List<saleDetailInfo>();
                // Only completed rows with PrintStatus 3 get a label print, and the order itself
                // is passed to PrintLabelInfo, not a clone.
                printCancelDetailList.AddRange(otherCompleteDetailList.FindAll(detail => detail.PrintStatus == 3));
                if (printCancelDetailList.Count > 0)
                {
                    LptControl.PrintLabelInfo(masterInfo, printCancelDetailList, false, false, true, false);
                }

                //打印加菜
                List<saleDetailInfo> printAddDetailList = new List<saleDetailInfo>();
                // Rows with PrintStatus 2 come from the whole built list, not only the completed
                // rows, and each is reset through UpdateDetail with 0 on every pass of the loop.
                printAddDetailList.AddRange(detailList.FindAll(detail => detail.PrintStatus == 2));
                if (printAddDetailList.Count > 0)
                {
                    foreach (var detail in printAddDetailList)
                    {
                        UpdateDetail(detail, 0);
                    }
                    // Printing uses a DeepClone so the ProdChgFlag and PrintRemark set for the
                    // ticket stay off masterInfo, which is saved again at the end of the pass.
                    saleMasterInfo prtMaster = masterInfo.DeepClone();
                    prtMaster.ProdChgFlag = 7;

                    if (SysService.SysParainfo.CPrintUnionTableOneTableFlag == ZalroDex.Service.PrintService.OneTable)
                    {
                        // The flag turns true on the first order, so later orders in one-table
                        // mode skip this ticket.
                        if (!IsPrintKitchenName)
                        {
                            IsPrintKitchenName = true;
                            prtMaster.PrintRemark = PrintRemark;
                            PrintService service = new PrintService();
                            service.SavePrintLogOld(prtMaster, printAddDetailList);
                        }
                    }
                    else
                    {
                        PrintService service = new PrintService();
                        service.SavePrintLogOld(prtMaster, printAddDetailList);
                    }
                }

                #endregion

                #region 划菜打印

                //打印划菜
                if (SysService.SysParainfo.CPrintTableHangPrint == ZalroDex.Service.PrintService.PrintNeed)
                {
                    var hangList = new List<saleDetailInfo>();
                    // Rows with a ProductKitNo above 0 are marked through
                    // MealOrderService.UpdateDetail with 1 and printed with ProdChgFlag 4, but
                    // only when hang printing is enabled.
                    hangList.AddRange(detailList.FindAll(detail => detail.ProductKitNo > 0));
                    if (hangList.Count > 0)
                    {
                        foreach (var detail in hangList)
                        {
                            MealOrderService.UpdateDetail(detail, 1);
                        }
                        saleMasterInfo prtMaster = masterInfo.DeepClone();
                        prtMaster.ProdChgFlag = 4;

                        if (SysService.SysParainfo.CPrintUnionTableOneTableFlag == ZalroDex.Service.PrintService.OneTable)
                        {
                            if (!IsPrintOrderName)
                            {
                                IsPrintOrderName = true;
                                prtMaster.PrintRemark = PrintRemark;
                                PrintService service = new PrintService();
                                service.SavePrintLogOld(prtMaster, hangList);
                            }
                        }
                        else
                        {
                            PrintService service = new PrintService();
                            service.SavePrintLogOld(prtMaster, hangList);
                        }
                    }
                }

                #endregion

                //打印点菜单
                var workOrderList = new List<saleDetailInfo>();
                // Rows with ProductKitNo 0 and PrintFlag 0 are marked with 2 whether or not order
                // printing is on; the print setting only decides whether a ticket with ProdChgFlag
                // 5 follows.
                workOrderList.AddRange(detailList.FindAll(detail => detail.ProductKitNo == 0 && detail.PrintFlag == 0));
                if (workOrderList.Count > 0)
                {
                    foreach (var detail in workOrderList)
                    {
                        MealOrderService.UpdateDetail(detail, 2);
                    }
                    if (SysService.SysParainfo.CPrintTableOrderPrint == ZalroDex.Service.PrintService.PrintNeed)
                    {
                        saleMasterInfo prtMaster = masterInfo.DeepClone();
                        prtMaster.ProdChgFlag = 5;

                        if (SysService.SysParainfo.CPrintUnionTableOneTableFlag == ZalroDex.Service.PrintService.OneTable)
                        {
                            if (!IsPrintPackName)
                            {
                                IsPrintPackName = true;
                                prtMaster.PrintRemark = PrintRemark;
                                PrintService service = new PrintService();
                                service.SavePrintLogOld(prtMaster, workOrderList);
                            }
                        }
                        else
                        {
                            PrintService service = new PrintService();
                            service.SavePrintLogOld(prtMaster, workOrderList);
                        }
                    }
                }

                //打印划菜单
                hangDishList.AddRange(newCurrentProdDetailList.FindAll(detail => detail.PrintStatus == 5));
                // The current-product rows with PrintStatus 5 are printed here; ProdChgFlag
                // becomes 6 only if some built row has HangDishFlag 1, otherwise the clone keeps
                // the order's own flag.
                if (hangDishList.Count > 0)
                {
                    saleMasterInfo prtMaster = masterInfo.DeepClone();
                    saleDetailInfo hangDishInfo = detailList.FirstOrDefault(product => product.HangDishFlag == 1);
                    if (hangDishInfo != null)
                    {
                        prtMaster.ProdChgFlag = 6;
                    }

                    if (SysService.SysParainfo.CPrintUnionTableOneTableFlag == ZalroDex.Service.PrintService.OneTable)
                    {
                        if (!IsPrintBillName)
                        {
                            IsPrintBillName = true;
                            prtMaster.PrintRemark = PrintRemark;
                            PrintService service = new PrintService();
                            service.SavePrintLogOld(prtMaster, hangDishList);
                        }
                    }
                    else
                    {
                        PrintService service = new PrintService();
                        service.SavePrintLogOld(prtMaster, hangDishList);
                    }
                }

                //打印补菜状态
                List<saleDetailInfo> supplementedPrintList = new List<saleDetailInfo>();
                // Completed rows still at PrintStatus 0 are printed as a supplement with
                // ProdChgFlag 2.
                supplementedPrintList.AddRange(newCompleteDetailList.FindAll(detail => detail.PrintStatus == 0));
                if (supplementedPrintList.Count > 0)
                {
                    PrintService service = new PrintService();
                    saleMasterInfo prtMaster = masterInfo.DeepClone();
                    prtMaster.ProdChgFlag = 2;

                    if (SysService.SysParainfo.CPrintUnionTableOneTableFlag == ZalroDex.Service.PrintService.OneTable)
                    {
                        if (!IsPrintSupplementName)
                        {
                            IsPrintSupplementName = true;
                            prtMaster.PrintRemark = PrintRemark;
                            service.SavePrintLogOld(prtMaster, supplementedPrintList);
                        }
                    }
                    else
                    {
                        service.SavePrintLogOld(prtMaster, supplementedPrintList);
                    }
                }

                //更新数据库并刷新界面
                int count = JudgeHangDishFlag(masterInfo.ID);
                // A positive count from JudgeHangDishFlag sets the order's HangDishFlag to 1, and
                // a count of 0 clears it, so the flag follows the database rather than this call's
                // rows.
                if (count > 0)
                {
                    masterInfo.HangDishFlag = 1;
                }
                else
                {
                    masterInfo.HangDishFlag = 0;
                }

                // The second save stores the HangDishFlag just set, and the refresh recalculates
                // the amount after it.
                if (UpdateMaster(masterInfo) < 0)
                {
                    return -1;
                }

                RefreshMasterAmount(masterInfo.ID);
            }
            // Returns 1 only after every order in the group has been handled.
            return 1;
        }

        //补菜
        public static int UnionSupplement(tableInfo tableInfo, saleMasterInfo saleMaster, List<billItemInfo> billItemList)
        {
            // Works like the merge above, but only Status-0 (not yet submitted) rows are copied,
            // and nothing is printed.
            int unionTableId = tableInfo.UnionTableID;
            if (unionTableId == 0)
            {
                return -1;
            }

            List<saleDetailInfo> detailList = BuildTableDetail(saleMaster, billItemList);
            if (detailList == null)
            {
                return -1;
            }
            List<saleDetailInfo> waitSubmitProdDetailList = new List<saleDetailInfo>();
            waitSubmitProdDetailList.AddRange(detailList.FindAll(detail => detail.Status == 0));
            // With no unsubmitted rows the call ends with -1, whereas UnionOrder goes on with an
            // empty list.
            if (waitSubmitProdDetailList.Count <= 0)
            {
                return -1;
            }

            // The unsubmitted rows' total is added to each order, so two orders with 30 of new
            // dishes each rise by 30.
            decimal totalCompleteAmt = waitSubmitProdDetailList.Sum(detail => detail.RRAmt);

            List<saleMasterInfo> masterInfoList = GetMasterInfoByUnionTable(unionTableId);

            if (masterInfoList.Count <= 0)
            {
                return -1;
            }

            foreach (saleMasterInfo masterInfo in masterInfoList)
            {

                if (masterInfo.RRAmt == null)
                {
                    masterInfo.RRAmt = 0;
                }
                masterInfo.RRAmt = masterInfo.RRAmt + totalCompleteAmt;

                //copy菜品和备注
                List<saleDetailInfo> newCompleteDetailList = new List<saleDetailInfo>();
                // Holds the same row objects on every pass, so MasterID is reassigned before each
                // InsertDetail.
                newCompleteDetailList.AddRange(waitSubmitProdDetailList);

                // The check at the top of the method already made this list non-empty, so this
                // branch always runs.
                if (newCompleteDetailList.Count > 0)
                {
                    foreach (saleDetailInfo detail in newCompleteDetailList)
                    {
                        detail.MasterID = masterInfo.ID;
                        detail.MachNo = SysService.main.devicecode;
                        detail.OperID = int.Parse(BaseService.GetLoginUserId());
                    }
                    if (InsertDetail(newCompleteDetailList) < 0)
                    {
                        return -1;
                    }
                    List<saleMemoInfo> newMemoList = new List<saleMemoInfo>();
                    foreach (var detail in newCompleteDetailList)
                    {
                        foreach (var memo in detail.SaleMemoList)
                        {
                            memo.MasterID = detail.MasterID;
                            memo.DetailID = detail.ID;
                            newMemoList.Add(memo);
                        }
                    }
                    if (InsertMemo(newMemoList) < 0)
                    {
                        return -1;
                    }
                }

                //更新数据库并刷新界面
                if (UpdateMaster(masterInfo) < 0)
                {
                    return -1;
                }
                // Each order is saved and its amount refreshed before the next order is processed.
                RefreshMasterAmount(masterInfo.ID);
            }

            return 1;
        }

        /// <summary>
        /// This only ever raises RRAmt to rramt and never lowers it. Every order of the table
        /// with a smaller amount is updated.
        /// </summary>
        public static void UpdateMasterAmt(int tableid, decimal rramt)
        {
            // The RRAmt condition in the WHERE clause is what keeps higher amounts in place; for
            // orders at 50 and 80 with rramt 60, only the first changes.
            string sqlUpdateMaster = @"update [saleMaster]
                                        set [RRAmt] = @rramt
                                        where 1=1
                                        and [TableID] = @tableid
                                        and [RRAmt] < @rramt
                                        ";
            SqlParameter[] sqlParaMaster = new SqlParameter[]{
                    new SqlParameter("@tableid", tableid),
                    new SqlParameter("@rramt", rramt),
                };
            // Any exception is discarded and the method returns nothing, so a caller cannot tell
            // whether the update ran.
            try
            {
                SqlDbUtils.ExecuteSql(sqlUpdateMaster, sqlParaMaster);
            }
            catch
            {
            }
        }

        //开台
        public static bool isFreeTable(tableInfo table)
        {
            // TableStatus 0 counts as a free table; any other value is not free.
            if (table.TableStatus == 0)
            {
                return true;
            }
            return false;
        }

        // saleid为0单独判断， saleid不为0不要用到这个地方
        public static bool isEmptyTable(tableInfo table)
        {
            // A table with TableStatus 0 returns false here, so free tables are not reported as
            // empty.
            if (table.TableStatus != 0)
            {
                // A non-free table counts as empty when its sale has no rows at all, or none with
                // Status 1 (ordered).
                List<saleDetailInfo> detailList = GetDetailInfo(table.SaleID);
                // Logs the SaleID before the rows are checked.
                LogHelper.NotesToFile("桌台saleid:" + table.SaleID.ToString());
                if (detailList.Count > 0)
                {
                    saleDetailInfo orderDetail = detailList.FirstOrDefault(detail => detail.Status == 1);
                    if (orderDetail == null)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        //菜品修改——未下单
        public static int ProductChange(string detailList, long masterid, int orgtableid)
        {
            long parsedId;
            // Splits the comma list, trims each entry and keeps only entries that parse as long; "
            // 12, x,7" becomes "12,7".
            string idList = string.Join(",", detailList.Split(',').Select(id => id.Trim()).Where(id => long.TryParse(id, out parsedId)).ToArray());
            // Only Status-0 rows move; rows in the list with any other status are left untouched.
            string update = @" update [saleDetail] set MasterID=@masterid, OrgTableID = @orgtableid
                                  where Status = 0 and ID in (" + idList + ")";
            SqlParameter[] param = new SqlParameter[] { new SqlParameter("@masterid", masterid), new SqlParameter("@orgtableid", orgtableid) };

            try
            {
                // When no entry parsed, the IN list is empty and SQL Server rejects the statement,
                // which lands in the catch below.
                SqlDbUtils.ExecuteSql(update, param);
            }
            catch (Exception ex)
            {
                // The error text is shown to the user in a message box and -1 is returned.
                CMessageBox.Show(ex.Message);
                return -1;
            }

            return 1;
        }

        //菜品修改——已下单
        public static int ProductChange(List<saleDetailInfo> detailList, long masterid, int orgtableid)
        {
            List<saleDetailInfo> newDetailList = new List<saleDetailInfo>();
            List<saleMemoInfo> newMemoList = new List<saleMemoInfo>();
            foreach (saleDetailInfo detail in detailList)
            {
                // When Icount equals Qty the whole row moves to the new order in place; otherwise
                // the row is split.
                if (detail.Icount == detail.Qty)
                {
                    string update = string.Format(@" update [saleDetail] set MasterID={0}, OrgTableID = '{1}'
                                  where ID = '{2}'", masterid, orgtableid, detail.ID);
                    try
                    {
                        SqlDbUtils.ExecuteSql(update);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.NotesToFile("菜品修改:" + detail.ProductName + @" 改成全部改成未下单状态失败：" + ex.ToString());
                        // Rows handled in earlier iterations are not reverted here when a later
                        // row fails.
                        return -1;
                    }
                }
                else
                {

                    // The lists are cleared on each split so they only ever hold this row and its
                    // memos.
                    newDetailList.Clear();
                    newMemoList.Clear();
                    saleDetailInfo newDetail = detail.DeepClone();
                    // Example: with Qty 5 and Icount 2, the copy gets Qty 2 and is recalculated
                    // through billItemInfo.Caluate before being rebuilt as a detail row.
                    newDetail.Qty = detail.Icount;
                    newDetail.MasterID = masterid;
                    newDetail.OrgTableID = orgtableid;
                    billItemInfo item = new billItemInfo(newDetail);
                    item.Caluate();
                    newDetail = new saleDetailInfo(item);
                    newDetailList.Add(newDetail);
                    // The memos carried by the rebuilt row are deep-cloned, so the original row
                    // keeps its own memos.
                    if (newDetail.SaleMemoList != null && newDetail.SaleMemoList.Count() > 0)
                    {
                        foreach (saleMemoInfo memo in newDetail.SaleMemoList)
                        {
                            saleMemoInfo newSaleMemo = memo.DeepClone();
                            newMemoList.Add(newSaleMemo);
                        }
                    }

                    if (InsertDetail(newDetailList) < 0)
                    {
                        LogHelper.NotesToFile("菜品修改:" + detail.ProductName + @" 菜品插入deatil失败");
                        return -1;
                    }

                    if (newMemoList.Count() > 0)
                    {
                        foreach (saleMemoInfo memo in newMemoList)
                        {
                            memo.MasterID = masterid;
                            // Every copied memo points at the newly inserted row, which is the
                            // only entry in newDetailList.
                            memo.DetailID = newDetailList[0].ID;
                        }

                        if (InsertMemo(newMemoList) < 0)
                        {
                            LogHelper.NotesToFile("菜品修改:" + detail.ProductName + @" 菜品插入memo失败");
                            return -1;
                        }
                    }

                    // Continuing the example, the original row keeps Qty 3 and is recalculated
                    // before being saved through UpdateDetail with 0.
                    detail.Qty = detail.Qty - detail.Icount;
                    item = new billItemInfo(detail);
                    item.Caluate();
                    saleDetailInfo detailInfo = new saleDetailInfo(item);

                    if (UpdateDetail(detailInfo, 0) < 0)
                    {
                        LogHelper.NotesToFile("菜品修改:" + detail.ProductName + @" 菜品更新detail失败：" );
                        return -1;
                    }
                }
            }

            // Returns 1 once every row in the list has been moved or split.
            return 1;
        }
    }
}
