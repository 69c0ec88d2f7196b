/*
 * Hangs dishes onto a table union and adds dishes to a single table, writing master rows, detail
 * rows and memo rows. UnionHang builds details from the bill items, keeps those with positive
 * quantity and, for every master in the union, adds their amount, inserts copies of the detail
 * records, marks them hung, inserts their memos, updates the master and refreshes its amount.
 * Supplement builds one master and its details, saves the master, inserts the new dishes with
 * their memos and may deduct item SubQty values. Both return -1 as soon as a step fails and 1
 * otherwise. Both save the master through UpdateMaster, which returns 1, 0 or -1 from a stored
 * procedure call.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Dynamic;
using System.Linq;
using System.Windows.Forms;

namespace ZalroDex.Service
{
    public partial class TableService
    {
        public static int UnionHang(tableInfo tableInfo, saleMasterInfo saleMaster, List<billItemInfo> billItemList)
        {
            int unionID = tableInfo.UnionTableID;
            // A UnionTableID of 0 means the table has no union, so there is nothing to hang onto.
            if (unionID == 0) { return -1; }

            //获取餐台信息 (细表信息)
            List<saleDetailInfo> detailList = BuildTableDetail(saleMaster, billItemList);
            if (detailList == null) { return -1; }
            List<saleDetailInfo> hangDetailList = new List<saleDetailInfo>();
            // Only details with a positive Qty are hung. If none remain, the method returns -1
            // before any master is touched.
            hangDetailList.AddRange(detailList.FindAll(m => m.Qty > 0));
            if (!(hangDetailList.Count > 0)) { return -1; }

            //获取挂起菜金额
            decimal prodAmt = hangDetailList.Sum(m => m.RRAmt);

            //获取联台餐台信息 (主表信息)
            List<saleMasterInfo> masterList = GetMasterInfoByUnionTable(unionID);
            // An empty union master list returns -1, so nothing is written.
            if (!(masterList.Count > 0)) { return -1; }

            // Every master in the union gets the whole prodAmt, not a share of it. For example,
            // hung RRAmt values of 10 and 5 give prodAmt 15. A master with RRAmt null becomes 15,
            // and one with 20 becomes 35.
            foreach (saleMasterInfo master in masterList)
            {
                //分摊金额 (更新主表数据)
                master.RRAmt = (master.RRAmt ?? 0M) + prodAmt;

                //编号赋值
                List<saleDetailInfo> hDetailList = new List<saleDetailInfo>();
                // The new list holds the same detail objects as hangDetailList. The fields set
                // below are therefore also seen by the memo loop and the print call, and each pass
                // over a master overwrites them.
                hDetailList.AddRange(hangDetailList);
                foreach (saleDetailInfo detail in hDetailList)
                {
                    detail.MasterID = master.ID;
                    detail.HangDishFlag = 1;
                    detail.MachNo = GlobalData.main.devicecode;
                    detail.OperID = int.Parse(BaseService.GetLoginUserId());
                }

                //插入菜品 (插入细表数据)
                if (InsertDetail(hDetailList) < 0) { return -1; }

                //更新菜品打印状态
                foreach (saleDetailInfo detail in hDetailList)
                {
                    detail.HangPrnFlag = 1;
                    // Each detail is updated with argument 1, which marks it as a hung dish, after
                    // HangPrnFlag has been set on the object.
                    MealOrderService.UpdateDetail(detail, 1);//1为挂起菜
                }

                //插入做法
                List<saleMemoInfo> memoList = new List<saleMemoInfo>();
                // Memos take their MasterID and DetailID from the current detail objects, which at
                // this point carry the current master's ID.
                foreach (saleDetailInfo detail in hangDetailList)
                {
                    foreach (saleMemoInfo memo in detail.SaleMemoList)
                    {
                        memo.MasterID = detail.MasterID;
                        memo.DetailID = detail.ID;
                        memoList.Add(memo);
                    }
                }
                if (InsertMemo(memoList) < 0) { return -1; }

                //更新餐台主表  
                master.HangDishFlag = 1;
                // Setting HangDishFlag before UpdateMaster puts the hung state into the stored
                // master row.
                if (UpdateMaster(master) < 0) { return -1; }

                //刷新主表金额
                RefreshMasterAmount(master.ID);

                //为了避免合台菜被清空，预打单在这里打印
                if (GlobalData.SysParainfo.CPrintTableHangPrint == "1")
                {
                    // The deep clone lets ProdChgFlag be set to 4 for the print log without
                    // changing the master object that has already been saved.
                    saleMasterInfo backupMaster = master.DeepClone<saleMasterInfo>();
                    backupMaster.ProdChgFlag = 4;
                    PrintService printService = new PrintService();
                    printService.SavePrintLogOld(backupMaster, hangDetailList);
                }
            }

            return 1;
        }

        public static int Supplement(tableInfo tableInfo, saleMasterInfo saleMaster, List<billItemInfo> billItemList)
        {
            //主表信息
            saleMasterInfo master = BuildTableMaster(tableInfo, saleMaster);
            //细表信息
            List<saleDetailInfo> detailList = BuildTableDetail(master, billItemList);

            // BuildTableDetail has already run with master before this null check. With no detail
            // rows the method returns -1 before saving anything.
            if (master == null || detailList == null || detailList.Count <= 0) { return -1; }

            //插入或更新餐台主表
            if (UpdateMaster(master) < 0) { return -1; }

            //已下单菜品HangPrintFlag置0                        
            if (detailList[0].ID > 0)
            {
                // Only the first detail is updated with argument 0, and only when its ID is above
                // 0.
                UpdateDetail(detailList[0], 0);           
            }

            //未下单菜品只获取Qty大于0的菜品插入细表
            List<saleDetailInfo> newDishList = new List<saleDetailInfo>();
            // Only details with a positive Qty are inserted. When none qualify, the method still
            // returns 1 after saving the master.
            newDishList.AddRange(detailList.FindAll(m => m.Qty > 0));

            if (newDishList.Count > 0)
            {
                //插入菜品
                if (InsertDetail(newDishList) < 0) { return -1; }

                //新增菜品有做法则扣料
                if (newDishList.Any(m => m.SaleMemoList.Count > 0))
                {
                    // The SubQty deduction runs only when at least one new dish has memos. It then
                    // covers every bill item with a positive SubQty and DetailID, not just the
                    // items behind the new dishes.
                    foreach (billItemInfo item in billItemList)
                    {
                        if (item.SubQty > 0 && item.DetailID > 0)
                        {
                            UpdateDetailSubQty(item.SubQty, item.DetailID);
                        }
                    }
                }

                List<saleMemoInfo> memoList = new List<saleMemoInfo>();
                //插入做法
                foreach (saleDetailInfo detail in newDishList)
                {
                    foreach (saleMemoInfo memo in detail.SaleMemoList)
                    {
                        // Each memo is tied to its detail's MasterID and ID. An empty memo list
                        // still goes through InsertMemo.
                        memo.MasterID = detail.MasterID;
                        memo.DetailID = detail.ID;
                        memoList.Add(memo);
                    }
                }
                if (InsertMemo(memoList) < 0) { return -1; }
            }

            return 1;
        }

        /// <summary>
        /// Returns -1 when the table mode blocks the change or an exception occurs. Returns 1 when
        /// the procedure affects at least one row. Returns 0 when no row is affected.
        /// </summary>
        public static int UpdateMaster(saleMasterInfo master)
        {
            //离线和扫码餐台模式不允许用翻台功能
            if (BaseService.GetShowTableMode(GlobalData.SID) != ((int)ShowTableMode.Sqlite).ToString()
                && GlobalData.SysParainfo.ScanCodeType != ((int)EnumYesNo.Yes).ToString())
            {
                // The stored procedure is not called when the mode check fails. The user sees a
                // message and gets -1.
                LogHelper.NotesToFile("公用方法UpdateMaster：离线和扫码餐台模式不允许用翻台功能");
                CMessageBox.Show("当前餐台模式下，无法操作菜品！");
                return -1;
            }

            string sql = "Proc_UpdateTableMaster";

            // These five amounts are set to 0 when null, which also changes the caller's object.
            // RRAmt, AddAmt and the other nullable fields are passed as they are.
            if (master.Amt == null) { master.Amt = 0M; }
            if (master.DscAmt == null) { master.DscAmt = 0M; }
            if (master.OtherAmt == null) { master.OtherAmt = 0M; }
            if (master.PresentAmt == null) { master.PresentAmt = 0M; }
            if (master.ServiceAmt == null) { master.ServiceAmt = 0M; }

            SqlParameter[] para = {
                new SqlParameter("@MasterID",master.ID),
                new SqlParameter("@Amt",master.Amt),
                new SqlParameter("@RRAmt",master.RRAmt),
                new SqlParameter("@LoginUserid",BaseService.GetLoginUserId()),
                new SqlParameter("@ToGoFlag",master.ToGoFlag),
                new SqlParameter("@UPFlag",master.UPFlag),
                new SqlParameter("@HandOverFlag",master.HandOverFlag),
                new SqlParameter("@DevName",GlobalData.main.devicecode),
                new SqlParameter("@AddAmt",master.AddAmt),
                new SqlParameter("@DscAmt",master.DscAmt),
                new SqlParameter("@OtherAmt",master.OtherAmt),
                new SqlParameter("@PresentAmt",master.PresentAmt),
                new SqlParameter("@SaleType",master.SaleType),
                new SqlParameter("@HangDishFlag",master.HangDishFlag),
                new SqlParameter("@BarCodeDishID",master.BarCodeDishID),
                new SqlParameter("@Remark",master.Remark == null ? "" : master.Remark),
                new SqlParameter("@ServiceAmt",master.ServiceAmt),
                new SqlParameter("@makeflag",master.makeflag),
                new SqlParameter("@MemberID",master.MemberID),
            };

            // Stays 0 when no row is affected. When the call throws, the error message is shown
            // and -1 is returned.
            int flag = 0;
            try
            {
                // Any positive affected-row count from the procedure gives 1, and a count of 0 or
                // less leaves flag at 0.
                if (SqlDbUtils.ExecuteSql(sql, para) > 0)
                {
                    flag = 1;
                }
            }
            catch (Exception ex)
            {
                CMessageBox.Show(ex.Message);
                flag = -1;
            }
            return flag;
        }
    }
}
