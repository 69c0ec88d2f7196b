/*
 * Runs the dine-in table lifecycle against the open-bill tables: opening a table, moving its bill
 * to another table, adding dishes, returning dishes, and settling the bill with a single cash
 * payment. Each table-level operation reloads the table list for GlobalData.SID and finds the
 * table by its Code. It then takes the first bill from TableService.GetMasterInfoByTable as the
 * current open bill, so a table counts as open for ordering when that list is non-empty. Results
 * come back as a MealResult whose mealret is negative on failure and whose mealretstr carries the
 * message, and exceptions are caught and turned into such a result. The expected order is
 * MealFounding, then MealOrder or MealRefund any number of times, then MealSettle, which copies
 * the bill into saved sales and deletes the open one, while MealSuspendDish, MealReCall and
 * GetRemarkWords act on a single in-memory bill item.
 */
using ZalroDex.Common;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Utils;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Collections.ObjectModel;

namespace ZalroDex.Service
{
    /// <summary>
    /// Holds no state of its own: each static method reads configuration from GlobalData and
    /// reloads what it needs. One call sees another's changes only through the database.
    /// </summary>
    public class MealOrderService
    {
        /// <summary>
        /// Opens a table for the given number of guests. Returns -10 when no table has Code
        /// tableno, -1 when the table already has an open bill, -3 when no bill can be read back
        /// after Founding, and 1 on success. person must parse as an integer, otherwise the parse
        /// throws and the catch returns -1 with a generic failure text.
        /// </summary>
        public static MealResult MealFounding(string tableno, string person, string waitercode, int teafeeflag = 0)
        {
            MealResult mResult = new MealResult();
            try
            {
                List<tableInfo> MealTabList = DbService.QueryTableInfo(GlobalData.SID);
                List<saleMasterInfo> MasterList = new List<saleMasterInfo>();
                tableInfo mTable = MealTabList.FirstOrDefault(c => c.Code == tableno);
                if (mTable != null)
                {
                    MasterList = TableService.GetMasterInfoByTable(mTable.ID);
                }
                else
                {
                    mResult.mealret = -10;
                    mResult.mealretstr = @"当前台桌配置不存在,餐厅ID可能不匹配";
                    return mResult;
                }
                saleMasterInfo master = null;
                if (MasterList.Count > 0)
                {
                    mResult.mealret = -1;
                    mResult.mealretstr = tableno + @"已开台";
                    return mResult;
                }
                List<saleDetailInfo> billDetailList = new List<saleDetailInfo>();
                tableInfo BillTableInfo = MealTabList.FirstOrDefault(c => c.Code == tableno);
                if (BillTableInfo == null)
                {
                    mResult.mealret = -2;
                    mResult.mealretstr = tableno + @"开台失败";
                    return mResult;
                }
                // Guest count and operator are set on a deep copy, so the table object returned by
                // QueryTableInfo keeps its loaded values. Only the copy is handed to Founding,
                // while BillTableInfo's ID is used afterwards to read the new bill back.
                tableInfo CurrentBillTableInfo = BillTableInfo.DeepClone();
                int serverId = 0;
                // An unknown or blank waiter code leaves serverId at 0, and then the copy keeps
                // whatever serveid it was loaded with.
                string sid = DbService.GetOperraterID(waitercode);
                if (!string.IsNullOrWhiteSpace(sid))
                {
                    serverId = int.Parse(sid);
                }
                //加载本机点菜员按人数开台
                CurrentBillTableInfo.Person = int.Parse(person);
                CurrentBillTableInfo.ActPerson = int.Parse(person);
                if (serverId != 0)
                {
                    CurrentBillTableInfo.serveid = serverId;
                }
                int Autosvrid = 0;
                // The operator recorded on the bill is the one mapped from
                // BaseService.MealOrderLoginCode when that lookup yields a non-zero ID; otherwise
                // it is the currently logged-in user.
                string svrId = DbService.GetOperraterID(BaseService.MealOrderLoginCode);
                if (!string.IsNullOrWhiteSpace(svrId))
                {
                    Autosvrid = int.Parse(svrId);
                }
                if (Autosvrid != 0)
                {
                    CurrentBillTableInfo.OperID = Autosvrid;
                    CurrentBillTableInfo.OperCode = BaseService.MealOrderLoginCode;
                }
                else
                {
                    CurrentBillTableInfo.OperID = GlobalData.main.loginUserID;
                    CurrentBillTableInfo.OperCode = BaseService.GetLoginUserCode();
                }
            
                tableInfo table = CurrentBillTableInfo;
                tableInfo BillTable = BillTableInfo;
                // Founding's result is only tested for being above zero. Zero or a negative value
                // skips the read-back, leaves master null and leads to the -3 result below.
                int founding = TableService.Founding(table, 0);
                if (founding > 0)
                {
                    List<saleMasterInfo> billlist = TableService.GetMasterInfoByTable(BillTable.ID);
                    if (billlist.Count > 0)
                    {
                        // Only the first open bill is used, matching the already-open check above
                        // that looks at the same list.
                        master = billlist[0];
                        List<saleDetailInfo> detaillist = TableService.GetDetailInfo(master.ID);
                        if (detaillist != null && detaillist.Count > 0)
                        {
                            billDetailList.AddRange(detaillist);
                        }
                    }
                }
                LogHelper.NotesToFile("开台成功" + tableno);
                if (master == null)
                {
                    mResult.mealret = -3;
                    mResult.mealretstr = tableno + @"开台失败";
                    return mResult;
                }
                List<saleDetailInfo> PrintList = new List<saleDetailInfo>();

                // The print log is written only when the new bill already has detail rows; a bill
                // opened with no dishes prints nothing here.
                if (billDetailList.Count > 0)
                {
                    PrintList.AddRange(billDetailList);
                    PrintService ps = new PrintService();
                    ps.SavePrintLogOld(master, PrintList);
                }
                mResult.mealret = 1;
                mResult.mealretstr = tableno + @"开台成功";
                return mResult;
            }
            catch (Exception ex)
            {
                // Any exception, including a non-numeric person or a waiter ID that int.Parse
                // rejects, lands here with -1. That is the same code as the already-open case, so
                // callers cannot tell the two apart by mealret alone.
                mResult.mealret = -1;
                mResult.mealretstr = "开台失败";
                return mResult;
            }
        }
        /// <summary>
        /// Moves the open bill from oldTableNo to newTableNo through TableService.TableChange. The
        /// old table must exist (-4 otherwise) and must not have TableStatus 0 after the open-bill
        /// check. The new table must exist (-3) and must have TableStatus 0 as loaded (-2
        /// otherwise). mealret is 1 on success and -1 on the blocked-status case or any exception.
        /// </summary>
        public static MealResult MealTableChange(string oldTableNo, string newTableNo)
        {
            MealResult mResult = new MealResult();
            try
            {
                tableInfo table = new tableInfo();
                List<tableInfo> MealTabList = DbService.QueryTableInfo(GlobalData.SID);
                List<tableInfo> MealTabListOld = MealTabList.FindAll(c => c.Code == oldTableNo);
                if (MealTabListOld != null && MealTabListOld.Count() > 0)
                {
                    table = MealTabListOld[0];
                    List<saleMasterInfo> MasterList = new List<saleMasterInfo>();
                    MasterList = TableService.GetMasterInfoByTable(table.ID);
                    // When an open bill exists, the old table's in-memory status and SaleID are
                    // overwritten before the status test. An open bill therefore always lets the
                    // move go ahead, and TableChange receives the bill's ID in SaleID. Without a
                    // bill, the status loaded from QueryTableInfo decides.
                    if (MasterList.Count > 0)
                    {
                        table.TableStatus = 3;
                        table.SaleID = MasterList[0].ID;
                    }
                    if (table.TableStatus == 0)
                    {
                        mResult.mealret = -1;
                        mResult.mealretstr = oldTableNo + @"存在未下单的点菜信息," + oldTableNo + @"不能换台";
                    }
                    else
                    {
                        tableInfo tableNew = new tableInfo();
                        List<tableInfo> MealTabListNew = MealTabList.FindAll(c => c.Code == newTableNo);
                        if (MealTabListNew != null && MealTabListNew.Count() > 0)
                        {
                            tableNew = MealTabListNew[0];
                            // Unlike the old table, the new table's status is taken as loaded,
                            // without looking up its open bills.
                            if (tableNew.TableStatus != 0)
                            {
                                mResult.mealret = -2;
                                mResult.mealretstr = oldTableNo + @"不能换台至:" + newTableNo + @"台桌已开台";

                            }
                            else
                            {
                                // mealret is set to 1 before TableChange runs; if TableChange
                                // throws, the catch below replaces it with -1.
                                mResult.mealret = 1;
                                TableService.TableChange(table, tableNew, "");
                                mResult.mealretstr = @"换台成功:" + oldTableNo + @"->" + newTableNo;
                            }
                        }
                        else
                        {
                            mResult.mealret = -3;
                            mResult.mealretstr = newTableNo + @"台桌配置不存在";
                        }
                    }
                }
                else
                {
                    mResult.mealret = -4;
                    mResult.mealretstr = oldTableNo + @"台桌配置不存在";
                }
            }
            catch (Exception ex)
            {
                mResult.mealret = -1;
                mResult.mealretstr = @"换台失败";
            }
            return mResult;
        }
        /// <summary>
        /// Adds the dishes in BillDetailList to the table's open bill. Returns -10 for an unknown
        /// table, -1 when no bill is open, -2 when the detail insert fails, and -3 when the option
        /// insert or the master update fails. The incoming items are not changed: each is
        /// deep-cloned, and the clones are stored, printed and summed. The success path sets only
        /// mealretstr, leaving mealret as the MealResult was constructed.
        /// </summary>
        public static MealResult MealOrder(string TableNo, List<saleDetailInfo> BillDetailList)
        {
            MealResult mResult = new MealResult();
            try
            {
                saleMasterInfo master = null;
                long currentTableSaleId = 0;
                string remark = "";
                //或获取当前台桌数据
                List<tableInfo> MealTabList = DbService.QueryTableInfo(GlobalData.SID);
                List<productInfo> Products = DbService.QueryProducts(GlobalData.CompanyID, false);
                List<saleMasterInfo> MasterList = new List<saleMasterInfo>();
                tableInfo BillTableInfo = MealTabList.FirstOrDefault(c => c.Code == TableNo);
                if (BillTableInfo != null)
                {
                    MasterList = TableService.GetMasterInfoByTable(BillTableInfo.ID);
                }
                else
                {
                    mResult.mealret = -10;
                    mResult.mealretstr = @"当前台桌配置不存在,餐厅ID可能不匹配";
                    return mResult;
                }
                if (MasterList.Count > 0)
                {
                    master = MasterList[0];
                    // Null amounts on the loaded bill are set to zero so the += totals further
                    // down have a value to add to.
                    if (master.RRAmt == null)
                    {
                        master.RRAmt = decimal.Zero;
                    }
                    if (master.Amt == null)
                    {
                        master.Amt = decimal.Zero;
                    }
                    currentTableSaleId = master.ID;
                    decimal tempAmt = decimal.Zero;
                    decimal tempRRamt = decimal.Zero;
                    decimal tempAddamt = decimal.Zero;
                    decimal tempdscamt = decimal.Zero;
                    List<ProductWarnInfo> productWarnList = new List<ProductWarnInfo>();
                    List<saleDetailInfo> SaleDetailList = new List<saleDetailInfo>();
                    foreach (saleDetailInfo item in BillDetailList)
                    {
                        saleDetailInfo mm = item.DeepClone();
                        mm.MasterID = master.ID;
                        // Print, label and discount flags come from the product catalog when the
                        // product ID is found there; otherwise the incoming values are kept.
                        productInfo product = Products.FirstOrDefault(c => c.ID == item.ProductID);
                        if (product != null)
                        {
                            mm.DscFlag = product.DscFlag;
                            mm.PrintFlag = product.PrintFlag;
                            mm.LabelFlag = product.LabelFlag;
                        }
                        mm.MachNo = BaseService.GetDeviceCode(GlobalData.SID);
                        // OperID 0 means no operator was supplied, so the logged-in user is
                        // recorded. GetLoginUserId must return an integer string, or int.Parse
                        // throws and the whole call reports -1.
                        if (mm.OperID == 0)
                        {
                            mm.OperID = int.Parse(BaseService.GetLoginUserId());
                        }
                        // DateTime.MinValue lies below the range of a SQL Server datetime column,
                        // so unset present and cancel times are replaced with the fixed date
                        // parsed from the string literal.
                        if (mm.PresentTime == DateTime.MinValue)
                        {
                            mm.PresentTime = Convert.ToDateTime(@"1900-01-01 00:00:00");
                        }
                        if (mm.CancelTime == DateTime.MinValue)
                        {
                            mm.CancelTime = Convert.ToDateTime(@"1900-01-01 00:00:00");
                        }
                        // TableTypeID always comes from the table the bill is on, not from the
                        // incoming item.
                        mm.TableTypeID = BillTableInfo.TypeID;
                        SaleDetailList.Add(mm);
                        {
                            // These four running totals feed the master update after the insert;
                            // tempAmt is only written to the log and never added to the master.
                            tempAmt += mm.Amt;
                            tempRRamt += mm.RRAmt;
                            tempAddamt += mm.AddAmt;
                            tempdscamt += mm.DscAmt;

                            if (GlobalData.main.GetProductWarnData != null)
                            {
                                // The warning entry is updated in place inside the shared
                                // GetProductWarnData list. If two ordered lines share a product
                                // and spec, the same entry gains both quantities and appears twice
                                // in productWarnList, and each occurrence is passed to
                                // TUpdateGQDT.
                                var temp = GlobalData.main.GetProductWarnData.FirstOrDefault(c => c.productid == mm.ProductID && c.specid == mm.SpecID);
                                if (temp != null)
                                {
                                    temp.saleqty += mm.Qty;
                                    productWarnList.Add(temp);
                                }
                            }
                        }
                        LogHelper.NotesToFile(@"示例餐厅|" + master.BillNo + @"|点菜:" + mm.ProductName + @"|" + mm.RRAmt + @"|金额:" + tempAmt + @",应收金额:" + tempRRamt);
                    }
                    // A negative return from InsertDetail stops the order before any option,
                    // master or print work; zero or a positive return is treated as success.
                    if (TableService.InsertDetail(SaleDetailList) < 0)
                    {
                        LogHelper.NotesToFile(@"单号" + master.BillNo + @"下单失败");
                        mResult.mealret = -2;
                        mResult.mealretstr = TableNo + @"下单失败";
                        return mResult;
                    }
                    else
                    {
                        string ss = string.Empty;
                        string sss = string.Empty;

                        List<saleMemoInfo> memoList = new List<saleMemoInfo>();
                        // Options are gathered only after InsertDetail, and each takes mm.ID as
                        // its DetailID, so they point at the ID each clone holds after the insert.
                        foreach (saleDetailInfo mm in SaleDetailList)
                        {
                            foreach (saleMemoInfo mmm in mm.SaleMemoList)
                            {
                                mmm.MasterID = mm.MasterID;
                                mmm.DetailID = mm.ID;
                                memoList.Add(mmm);
                            }
                        }
                        // InsertMemo is called even when no line has options. A negative return
                        // gives -3 after the detail rows are already stored.
                        if (TableService.InsertMemo(memoList) < 0)
                        {
                            LogHelper.NotesToFile(@"单号" + master.BillNo + @"下单备注插入失败");
                            mResult.mealret = -3;
                            mResult.mealretstr = TableNo + @"下单备注插入失败";
                            return mResult;
                        }
                        // The master's Amt and RRAmt both grow by the lines' RRAmt plus AddAmt,
                        // not by the lines' Amt. Example: lines with RRAmt 30 and 20 and AddAmt 5
                        // and 0 add 55 to both, so a master Amt of 100 becomes 155, while DscAmt
                        // grows by the summed DscAmt alone.
                        master.Amt += tempRRamt;
                        master.RRAmt += tempRRamt;
                        master.DscAmt += tempdscamt;
                        master.AddAmt += tempAddamt;
                        master.Amt += tempAddamt;
                        master.RRAmt += tempAddamt;
                        master.MachNo = BaseService.GetDeviceCode(GlobalData.SID);
                        if (!string.IsNullOrWhiteSpace(remark))
                        {
                            master.PrintRemark = remark;
                            master.Remark = remark;
                        }
                        // The hung flag is recounted from the database after the new lines are in,
                        // so earlier hung dishes on the bill also count. The -1 that
                        // JudgeHangDishFlag returns on error or blocked mode sets the flag to 0.
                        int ret = JudgeHangDishFlag(master.ID);
                        if (ret > 0)
                        {
                            master.HangDishFlag = 1;
                        }
                        else
                        {
                            master.HangDishFlag = 0;
                        }
                        if (productWarnList.Count() > 0)
                        {
                            foreach (var item in productWarnList)
                            {
                                TableService.TUpdateGQDT(item);
                            }
                        }
                        #region 打印标签
                        // Labels, the hang pre-print and the hurry pre-print are all produced
                        // before UpdateMaster, so they happen even when the master update then
                        // fails.
                        LptControl.ScanCodePrintLabelInfo(master, SaleDetailList, false, false, true, false);
                        #endregion

                        #region 挂菜预印单
                        if (GlobalData.SysParainfo.CPrintTableHangPrint == @"1")
                        {
                            List<saleDetailInfo> hangPreDetail = new List<saleDetailInfo>();
                            // Only hung lines not yet pre-printed are taken. Each is marked
                            // HangPrnFlag = 1 in the database before the print log is saved, and
                            // the printed master is a clone with ProdChgFlag 4, which leaves the
                            // master saved below unchanged.
                            hangPreDetail.AddRange(SaleDetailList.FindAll(c => c.HangDishFlag == 1 && c.HangPrnFlag != 1));
                            if (hangPreDetail.Count > 0)
                            {
                                foreach (var item in hangPreDetail)
                                {
                                    UpdateDetail(item, 1);
                                }
                                saleMasterInfo HangMaster = master.DeepClone<saleMasterInfo>();
                                HangMaster.ProdChgFlag = 4;
                                PrintService ps = new PrintService();
                                ps.SavePrintLogOld(HangMaster, hangPreDetail);
                            }
                        }
                        #endregion
                        #region 催菜预印单
                        List<saleDetailInfo> hurryPreDetail = new List<saleDetailInfo>();
                        // Takes every positive-quantity line that is neither hung nor called and
                        // not already hurry-printed. Since the hang pre-print needs HangDishFlag 1
                        // and this one needs it not 1, a line goes to at most one of the two.
                        hurryPreDetail.AddRange(SaleDetailList.FindAll(c => c.Qty > decimal.Zero && c.HangDishFlag != 1 && c.CallDishFlag != 1 && c.HurryPrnFlag != 1));
                        if (hurryPreDetail.Count > 0)
                        {
                            saleMasterInfo hurryMaster = master.DeepClone<saleMasterInfo>();
                            PrintService ps = new PrintService();
                            ps.SavePrintLogOld(hurryMaster, hurryPreDetail);
                        }
                        #endregion
                        int updateret = TableService.UpdateMaster(master);
                        if (updateret < 0)
                        {
                            LogHelper.NotesToFile(@"单号" + master.BillNo + @"更新主单数据失败");
                            mResult.mealret = -3;
                            mResult.mealretstr = TableNo + @"下单失败";
                        }
                        else
                        {
                            mResult.mealretstr = @"下单成功";
                        }
                    }
                }
                else
                {
                    mResult.mealret = -1;
                    mResult.mealretstr = TableNo + @"尚未开台";
                }
            }
            catch (Exception)
            {
                mResult.mealret = -1;
                mResult.mealretstr = @"下单发生错误";
            }
            return mResult;
        }
        /// <summary>
        /// Counts the bill's hung dishes that are not presented, not called, have dscflag other
        /// than 3, and have quantity above zero. Returns -1 and shows a message when the table
        /// display mode is not 1 (main machine) and the scan-code type is non-zero. A null or
        /// empty scalar counts as 0.
        /// </summary>
        public static int JudgeHangDishFlag(long id)
        {
            // Both this early -1 and the one from the catch below mean the count could not be
            // made. MealOrder treats any value not above zero as having no hung dish.
            if (BaseService.GetShowTableMode(GlobalData.SID) != ((int)ShowTableMode.Sqlite).ToString() &&
                GlobalData.SysParainfo.ScanCodeType != @"0")
            {
                LogHelper.NotesToFile(@"请更改后重新启动");
                CMessageBox.Show(@"暂时无法使用此功能");
                return -1;
            }
            // SID and CompanyID are concatenated in directly, while MasterID is left as the {0}
            // placeholder and filled by string.Format next, so id 42 gives MasterID=42.
            string sql = @"SELECT count(ID) AS LastID FROM saleDetail where SID=" + GlobalData.SID.ToString() + @" and SPID=" + GlobalData.CompanyID.ToString() + @" and MasterID={0} and presentflag = 0 and HangDishFlag = 1 and dscflag<>3 and CallDishFlag=0 and Qty>0";
            sql = string.Format(sql, id);
            try
            {
                object objlastid = SqlDbUtils.ExecuteObject(sql);
                if(objlastid == null || string.IsNullOrWhiteSpace(objlastid.ToString()))
                {
                    return 0;
                }
                return Convert.ToInt32(objlastid);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(@"JudgeHangDishFlag :" + ex.Message);
                return -1;
            }
        }
        /// <summary>
        /// Writes one saleDetail row back by its ID. upFlag 0 rewrites the prices, amounts,
        /// present, hurry, call and hang fields and both reason texts; upFlag 1 sets only
        /// HangPrnFlag; any other value runs a two-statement batch on PickTime and PickTime2 using
        /// the server time. A null item returns 1 without touching the database, and a failure
        /// shows the error in a message box and returns -1.
        /// </summary>
        public static int UpdateDetail(saleDetailInfo item, int upFlag = 0)
        {
            if (item == null)
            {
                return 1;
            }
            string sql = @"";
            if (upFlag == 0)
            {
                sql = @"update saledetail set Qty = @Qty,Price = @Price,Discount = @Discount,DisOperID = @DisOperID,Amt = @Amt,DscAmt = @DscAmt,OtherAmt = @OtherAmt,RRAmt = @RRAmt,PresentOperID = @PresentOperID,
                  PresentTime = @PresentTime,PresentFlag = @PresentFlag,PresentAmt = @PresentAmt,HurryFlag = @HurryFlag,CallDishFlag = @CallDishFlag,HangDishFlag = @HangDishFlag,presentreason = @presentreason,PriceOrg = @PriceOrg,
                  AddAmt = @AddAmt,discountreason = @discountreason where ID = @ID";
            }
            else if (upFlag == 1)
            {
                sql = @"update saledetail set HangPrnFlag = 1 where ID = @ID";
            }
            else
            {
                sql = @"
update saledetail set PickTime=getdate() where ID=@ID and PickTime is null;
update saledetail set PickTime2=getdate() where ID=@ID and PickTime is not null;
";
            }
            // PresentTime is clamped on the item itself, so the caller's object changes too; null
            // reason texts are sent as empty strings.
            item.PresentTime = SetSqlMinDateTime(item.PresentTime);
            // The full parameter array is passed for every variant, even though the upFlag 1 and
            // pick-time statements refer only to @ID.
            SqlParameter[] sp = new SqlParameter[]
                {
                    new SqlParameter(@"ID",item.ID),
                    new SqlParameter(@"Qty",item.Qty),
                    new SqlParameter(@"Price",item.Price),
                    new SqlParameter(@"Discount",item.Discount),
                    new SqlParameter(@"DisOperID",item.DisOperID),
                    new SqlParameter(@"Amt",item.Amt),
                    new SqlParameter(@"DscAmt",item.DscAmt),
                    new SqlParameter(@"OtherAmt",item.OtherAmt),
                    new SqlParameter(@"RRAmt",item.RRAmt),
                    new SqlParameter(@"PresentOperID",item.PresentOperID),
                    new SqlParameter(@"PresentTime",item.PresentTime),
                    new SqlParameter(@"PresentFlag",item.PresentFlag),
                    new SqlParameter(@"PresentAmt",item.PresentAmt),
                    new SqlParameter(@"HurryFlag",item.HurryFlag),
                    new SqlParameter(@"CallDishFlag",item.CallDishFlag),
                    new SqlParameter(@"HangDishFlag",item.HangDishFlag),
                    new SqlParameter(@"presentreason",item.presentreason == null? "" : item.presentreason),
                    new SqlParameter(@"PriceOrg",item.PriceOrg),
                    new SqlParameter(@"AddAmt",item.AddAmt),
                    new SqlParameter(@"discountreason",item.discountreason == null? "" : item.discountreason)
                };
            try
            {
                SqlDbUtils.ExecuteSql(sql, sp);
            }
            catch (Exception ex)
            {
                CMessageBox.Show(ex.Message);
                return -1;
            }
            return 1;
        }
        /// <summary>
        /// Clamps a date into the range a SQL Server datetime column accepts. Null,
        /// default(DateTime) and anything earlier than SqlDateTime.MinValue come back as that
        /// minimum, converted through its string form; any later value is returned unchanged.
        /// </summary>
        public static DateTime SetSqlMinDateTime(DateTime? dtCheck)
        {
            DateTime dtMin;
            System.Data.SqlTypes.SqlDateTime dtimeMin = System.Data.SqlTypes.SqlDateTime.MinValue;
            dtMin = Convert.ToDateTime(dtimeMin.ToString());
            if (dtCheck == null || dtCheck == default(DateTime) || dtCheck < dtMin)
            {
                return dtMin;
            }
            return (DateTime)dtCheck;
        }
        /// <summary>
        /// Picks one label for a bill item, and each later check overwrites the earlier one, so
        /// precedence runs call, hang, edit, hurry, present, discount. Example: an item that is
        /// presented, hurried and hung gets the hung label. Discount counts only strictly between 0
        /// and 100, so 0 and 100 give no label, and an item matching nothing gets an empty string.
        /// </summary>
        public static string GetRemarkWords(billItemInfo item)
        {
            string remark = "";
            if (item.Discount > 0 && item.Discount < 100)
            {
                remark = @"折扣";
            }
            if (item.PresentFlag == 1)
            {
                remark = @"赠菜";
            }
            if (item.HurryFlag == 1)
            {
                remark = @"催菜";
            }
            if (item.EditNumFlag == 1)
            {
                remark = @"修改";
            }
            if (item.HangDishFlag == 1)
            {
                remark = @"挂起";
            }
            if (item.CallDishFlag == 1)
            {
                remark = @"退菜";
            }
            return remark;
        }
        /// <summary>
        /// Marks an item as hung before it is ordered. Items already ordered (SqlFlag 1) get -1 and
        /// are left unchanged; otherwise the flag and remark text are set and the result is
        /// returned as constructed.
        /// </summary>
        public static MealResult MealSuspendDish(billItemInfo CurrentBillItem)
        {
            MealResult res = new MealResult();
            if (CurrentBillItem.SqlFlag == 1)
            {
                res.mealret = -1;
                res.mealretstr = @"已下单,不允许";
            }
            else
            {
                CurrentBillItem.HangDishFlag = 1;
                CurrentBillItem.RemarkWords = GetRemarkWords(CurrentBillItem);
                LogHelper.NotesToFile(@"挂起" + CurrentBillItem.GoodsName + @"成功");
            }
            return res;
        }
        /// <summary>
        /// Releases a hung item that has already been ordered by setting CallDishFlag. Checks run
        /// in order: ordered, called and call-printed gives -1; not hung gives -3; hung but SqlFlag
        /// 0 gives -4. Anything passing all three is hung with SqlFlag other than 0. Example:
        /// SqlFlag 1, hung and called but CallPrnFlag 0 passes, and the flag is set again.
        /// </summary>
        public static MealResult MealReCall(billItemInfo CurrentBillItem)
        {
            MealResult res = new MealResult();
            if (CurrentBillItem.SqlFlag == 1 && CurrentBillItem.CallDishFlag == 1 && CurrentBillItem.CallPrnFlag == 1)
            {
                res.mealret = -1;
                res.mealretstr = @"已叫起";
            }
            else if (CurrentBillItem.HangDishFlag != 1)
            {
                res.mealret = -3;
                res.mealretstr = @"未挂菜";
            }
            else if (CurrentBillItem.HangDishFlag == 1 && CurrentBillItem.SqlFlag == 0)
            {
                res.mealret = -4;
                res.mealretstr = @"未下单，无法使用此功能";
            }
            else
            {
                CurrentBillItem.CallDishFlag = 1;
                CurrentBillItem.RemarkWords = GetRemarkWords(CurrentBillItem);
                LogHelper.NotesToFile(@"退菜" + CurrentBillItem.GoodsName + @"成功");
            }
            return res;
        }
        /// <summary>
        /// Records returned dishes as new detail rows on the open bill. Each requested quantity is
        /// added to the ordered quantity of the same product, and the sum must not go below zero.
        /// After the insert, the master totals are rebuilt from every stored detail rather than
        /// adjusted by the new lines.
        /// </summary>
        public static MealResult MealRefund(string TableNo, List<saleDetailInfo> BillDetailList)
        {
            MealResult mResult = new MealResult();
            try
            {
                saleMasterInfo master = null;
                long currentTableSaleId = 0;
                bool flag = true;
                List<tableInfo> MealTabList = DbService.QueryTableInfo(GlobalData.SID);
                List<productInfo> Products = DbService.QueryProducts(GlobalData.CompanyID, false);
                List<saleMasterInfo> MasterList = new List<saleMasterInfo>();
                tableInfo BillTableInfo = MealTabList.FirstOrDefault(c => c.Code == TableNo);
                if (BillTableInfo != null)
                {
                    MasterList = TableService.GetMasterInfoByTable(BillTableInfo.ID);
                }
                else
                {
                    mResult.mealret = -10;
                    mResult.mealretstr = @"当前台桌配置不存在,餐厅ID可能不匹配";
                    return mResult;
                }
                if (MasterList.Count > 0)
                {
                    master = MasterList[0];
                    if (master.RRAmt == null)
                    {
                        master.RRAmt = decimal.Zero;
                    }
                    if (master.Amt == null)
                    {
                        master.Amt = decimal.Zero;
                    }
                    currentTableSaleId = master.ID;
                    List<saleDetailInfo> detaillist = new List<saleDetailInfo>();
                    ObservableCollection<saleDetailInfo> tempSaleListDetails = new ObservableCollection<saleDetailInfo>();
                    tempSaleListDetails.Clear();
                    // The grouped detail list serves only the checks below; the rebuild further
                    // down reads the ungrouped details with GetDetailInfo.
                    TableService.GetSaleDetailGroupListByID(currentTableSaleId, tempSaleListDetails);
                    detaillist = tempSaleListDetails.ToList<saleDetailInfo>();
                    if (detaillist.Count() < 1)
                    {
                        // A bill with no stored lines has nothing to return and fails with -1.
                        mResult.mealret = -1;
                        mResult.mealretstr = TableNo + @"退菜失败";
                        return mResult;
                    }
                    // Every requested product must appear on the bill; the first one missing stops
                    // the whole return with -1 before anything is written.
                    foreach (var item in BillDetailList)
                    {
                        if (detaillist.FirstOrDefault((saleDetailInfo a) => a.ProductID == item.ProductID) == null)
                        {
                            LogHelper.NotesToFile(master.BillNo + @"非本订单菜品" + item.ProductName);
                            mResult.mealret = -1;
                            mResult.mealretstr = TableNo + @"主菜" + item.ProductName;
                            return mResult;
                        }
                    }
                    // Only the first request for a product is compared, and each failing bill line
                    // appends its own shortage text, so several shortages are reported together.
                    // Example: 3 ordered and a request of -5 give -2, which is below zero, so flag
                    // turns false; a request of -2 leaves 1 and passes.
                    foreach (saleDetailInfo item in detaillist)
                    {
                        if (BillDetailList.FirstOrDefault((saleDetailInfo a) => a.ProductID == item.ProductID) != null)
                        {
                            decimal memoTemp = item.Qty;
                            if (BillDetailList.FirstOrDefault((saleDetailInfo a) => a.ProductID == item.ProductID).Qty + memoTemp < decimal.Zero)
                            {
                                flag = false;
                                mResult.mealretstr += BillDetailList.FirstOrDefault((saleDetailInfo a) => a.ProductID == item.ProductID).ProductName + @"数量不足:" + memoTemp.ToString() + @":";
                            }
                        }
                    }
                    if (!flag)
                    {
                        LogHelper.NotesToFile(master.BillNo + @"    " + mResult.mealretstr);
                        mResult.mealret = -1;
                        return mResult;
                    }
                    List<saleDetailInfo> saleDetailProducts = new List<saleDetailInfo>();
                    foreach (saleDetailInfo item in BillDetailList)
                    {
                        // Each request is cloned and completed the same way MealOrder completes
                        // its lines, except that TableTypeID is not set here.
                        saleDetailInfo mm = item.DeepClone();
                        mm.MasterID = master.ID;
                        productInfo product = Products.FirstOrDefault((productInfo c) => c.ID == item.ProductID);
                        if (product != null)
                        {
                            mm.DscFlag = product.DscFlag;
                            mm.PrintFlag = product.PrintFlag;
                            mm.LabelFlag = product.LabelFlag;
                        }
                        mm.MachNo = BaseService.GetDeviceCode(GlobalData.SID);
                        if (mm.OperID == 0)
                        {
                            mm.OperID = int.Parse(BaseService.GetLoginUserId());
                        }
                        if (mm.PresentTime == DateTime.MinValue)
                        {
                            mm.PresentTime = Convert.ToDateTime(@"1900-01-01 00:00:00");
                        }
                        if (mm.CancelTime == DateTime.MinValue)
                        {
                            mm.CancelTime = Convert.ToDateTime(@"1900-01-01 00:00:00");
                        }
                        saleDetailInfo first = saleDetailProducts.FirstOrDefault((saleDetailInfo c) => c.ID == mm.ID);
                        saleDetailProducts.Add(mm);
                        LogHelper.NotesToFile(@"单号" + master.BillNo + @"退菜:" + mm.ProductName + @"成功");
                    }
                    if (TableService.InsertDetail(saleDetailProducts) < 0)
                    {
                        LogHelper.NotesToFile(master.BillNo + @"插入退菜数据失败");
                        mResult.mealret = -2;
                        mResult.mealretstr = TableNo + @"退菜失败";
                        return mResult;
                    }

                    // The print log receives only the returned lines, written right after their
                    // insert and before the master is updated.
                    PrintService ps = new PrintService();
                    ps.SavePrintLogOld(master, saleDetailProducts);

                    decimal tempAmt = decimal.Zero;
                    decimal tempRRamt = decimal.Zero;
                    decimal tempAddamt = decimal.Zero;
                    decimal tempdscamt = decimal.Zero;
                    // Totals come from all stored details, including the lines just inserted,
                    // under MealOrder's rule: Amt and RRAmt both equal summed RRAmt plus summed
                    // AddAmt, and summed Amt is not used.
                    List<saleDetailInfo> saleDetailMaster = TableService.GetDetailInfo(master.ID);
                    foreach (var td in saleDetailMaster)
                    {
                        tempAmt += td.Amt;
                        tempRRamt += td.RRAmt;
                        tempAddamt += td.AddAmt;
                        tempdscamt += td.DscAmt;
                    }
                    master.Amt = tempRRamt;
                    master.RRAmt = tempRRamt;
                    master.DscAmt = tempdscamt;
                    master.AddAmt = tempAddamt;
                    master.Amt += tempAddamt;
                    master.RRAmt += tempAddamt;
                    if (TableService.UpdateMaster(master) < 0)
                    {
                        LogHelper.NotesToFile(@"单号" + master.BillNo + @"更新主单失败");
                        mResult.mealret = -3;
                        mResult.mealretstr = TableNo + @"退菜失败";
                    }
                }
                else
                {
                    mResult.mealret = -3;
                    mResult.mealretstr = TableNo + @"退菜出错";
                }

            }
            catch
            {
                mResult.mealret = -1;
                mResult.mealretstr = @"退菜发生错误";
            }
            // Results with mealret zero or above get the success text here, replacing any message
            // set earlier; negative codes keep their own text.
            if (mResult.mealret >= 0)
            {
                mResult.mealretstr = TableNo + @"退菜成功";
            }
            return mResult;
        }
        /// <summary>
        /// Settles the open bill on a table with one cash payment and closes it. Totals are rebuilt
        /// from the stored details, then the master, details, options and payment are written as a
        /// saved sale. Only after that is the receipt printed with the drawer push, deposits
        /// settled, and the open bill deleted by its original ID. Failed inserts return -13 or -14,
        /// an unopened table gives -15, and any exception gives -1.
        /// </summary>
        public static MealResult MealSettle(string TableNo)
        {
            // Used only as the payment's Rate.
            int serialnumber = 1;
            MealResult mResult = new MealResult();
            try
            {
                saleMasterInfo master = null;
                long currentTableSaleId = 0;
                List<tableInfo> MealTabList = DbService.QueryTableInfo(GlobalData.SID);
                List<productInfo> Products = DbService.QueryProducts(GlobalData.CompanyID, false);
                List<saleMasterInfo> MasterList = new List<saleMasterInfo>();
                tableInfo BillTableInfo = MealTabList.FirstOrDefault(c => c.Code == TableNo);
                if (BillTableInfo != null)
                {
                    MasterList = TableService.GetMasterInfoByTable(BillTableInfo.ID);
                }
                else
                {
                    mResult.mealret = -10;
                    mResult.mealretstr = @"当前台桌配置不存在,餐厅ID可能不匹配";
                    return mResult;
                }
                if (MasterList.Count > 0)
                {
                    decimal billtotalship = decimal.Zero;
                    decimal allpayrrmt = decimal.Zero;
                    decimal alladdamt = decimal.Zero;
                    decimal alldscamt = decimal.Zero;
                    master = MasterList[0];
                    currentTableSaleId = master.ID;
                    List<saleDetailInfo> saleDetailProducts = TableService.GetDetailInfo(currentTableSaleId);
                    foreach (var td in saleDetailProducts)
                    {
                        billtotalship += td.Amt;
                        allpayrrmt += td.RRAmt;
                        alladdamt += td.AddAmt;
                        alldscamt += td.DscAmt;
                    }
                    // Same total rule as MealOrder and MealRefund: Amt and RRAmt become summed
                    // RRAmt plus summed AddAmt.
                    master.Amt = allpayrrmt;
                    master.RRAmt = allpayrrmt;
                    master.DscAmt = alldscamt;
                    master.AddAmt = alladdamt;
                    master.Amt += alladdamt;
                    master.RRAmt += alladdamt;
                    List<salePayWayInfo> payList = new List<salePayWayInfo>();
                    // MasterID keeps the open bill's ID for the deposit return and DeleteSaleInfo
                    // at the end. The saved rows below take master.ID as it stands after
                    // InsertSaleMasterInfo.
                    long MasterID = currentTableSaleId;
                    if (MasterID <= 0)
                    {
                        mResult.mealret = -11;
                        mResult.mealretstr = @"md.ID<=0,账单预览，换台出现";
                        return mResult;
                    }
                    tableInfo currenttable = BillTableInfo;
                    if (currenttable.ID <= 0)
                    {
                        mResult.mealret = -12;
                        mResult.mealretstr = @"换台失败";
                        return mResult;
                    }
                    LogHelper.NotesToFile(@"换台 " + currenttable.Name + @" 台结");
                    // With automatic numbering switched on, the bill's TableNo is replaced by the
                    // value from DbService.GetMaxTableNo for the current time.
                    if (GlobalData.SysParainfo.TableNoAutoGen == @"1")
                    {
                        master.TableNo = DbService.GetMaxTableNo(GlobalData.SID, DateTime.Now).ToString();
                    }
                    // The whole amount is paid with the cash pay way, with no split between pay
                    // ways.
                    paywayInfo payWay = DbService.GetPayWay(Constants.PAY_CASH);
                    master.PayTime = DateTime.Now;
                    master.WDate = DateTime.Now;
                    master.localbillno = master.BillNo;
                    master.SaleType = 1;
                    master.prnreceiptflag = -1;
                    if (!DbService.InsertSaleMasterInfo(master))
                    {
                        mResult.mealret = -13;
                        mResult.mealretstr = @"插入账单主信息失败";
                        LogHelper.NotesToFile(mResult.mealretstr);
                        return mResult;
                    }
                    // Details are re-pointed at master.ID after its insert, and MemoDesc is built
                    // from each line's options before the details are written.
                    foreach (saleDetailInfo item in saleDetailProducts)
                    {
                        item.MasterID = master.ID;
                        item.MemoDesc = BaseService.GetMemoDesc(item.SaleMemoList);
                    }
                    if (!DbService.InsertSaleDetailInfo(saleDetailProducts))
                    {
                        mResult.mealret = -14;
                        mResult.mealretstr = @"插入账单详细失败";
                        LogHelper.NotesToFile(mResult.mealretstr);
                        return mResult;
                    }
                    // The options are taken after the details are stored, so each carries its
                    // dish's new ID.
                    List<saleMemoInfo> memoList = new List<saleMemoInfo>();
                    foreach (saleDetailInfo detailItem in saleDetailProducts)
                    {
                        foreach (saleMemoInfo mItem in detailItem.SaleMemoList)
                        {
                            mItem.MasterID = detailItem.MasterID;
                            mItem.DetailID = detailItem.ID;
                            memoList.Add(mItem);
                        }
                    }
                    DbService.InsertSaleDetailMemoInfo(memoList);
                    salePayWayInfo m = new salePayWayInfo();
                    m.MasterID = master.ID;

                    m.PayID = payWay.ID;
                    m.PayName = payWay.Name;
                    // PayAmt and RRAmt both carry master.Amt, the rebuilt total, with zero change
                    // and zero face value.
                    m.PayAmt = master.Amt;
                    m.Rate = serialnumber;
                    m.RRAmt = master.Amt;
                    m.ChangeAmt = default(decimal);
                    m.Voucher = payWay.Voucher;
                    m.Face = default(decimal);
                    m.OpenFlag = payWay.OpenFlag;
                    m.PointFlag = payWay.PointFlag;
                    payList.Add(m);
                    if (!DbService.InsertSalePaWayInfo(payList))
                    {
                        mResult.mealret = -14;
                        mResult.mealretstr = @"插入支付失败";
                        LogHelper.NotesToFile(mResult.mealretstr);
                        return mResult;
                    }
                    DbService.UpdateMasterInfoAfterSave(master, false);

                    // Printing, the deposit return and the deletion run only after every checked
                    // insert has succeeded. DeleteSaleInfo removes the open bill by the ID read
                    // before the saved master was inserted.
                    LptControl.PrintPaymentInfoPushDrawer(master, saleDetailProducts.ToList(), payList.ToList()
                      , false, false, true, false);
                    DepositService.ReturnBySettle(MasterID, null);
                    TableService.DeleteSaleInfo(MasterID);
                    mResult.mealret = 1;
                    mResult.mealretstr = @"台结成功";
                }
                else
                {
                    mResult.mealret = -15;
                    mResult.mealretstr = @"账单预览,台桌未开台";
                }
            }
            catch
            {
                mResult.mealret = -1;
                mResult.mealretstr = @"台结失败";
            }
            return mResult;
        }
    }
}
