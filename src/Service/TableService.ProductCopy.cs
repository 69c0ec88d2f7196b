/*
 * Copies a set of order lines onto the first sale found for each target table, inserting cloned
 * lines and their memos, then raising that sale's amount and hang-dish flag and, when asked,
 * logging the printable copies. A separate helper writes a third-party order number onto one sale
 * master row.
 */
using ZalroDex.Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using ZalroDex.Service;

namespace ZalroDex.Service
{
    public partial class TableService
    {
        //菜品转台
        public static int ProductCopy(List<saleDetailInfo> detailList, List<tableInfo> tableList, bool printflag)
        {
            // Returns -1 for empty input, 1 after every table is handled, and -1 at the first
            // failed insert or update without touching the remaining tables.
            if (detailList.Count <= 0 || tableList.Count <= 0) return -1;
            foreach (tableInfo table in tableList)
            {
                List<saleMasterInfo> tableMasters = TableService.GetMasterInfoByTable(table.ID);
                // Tables with no sale are skipped, not treated as an error.
                if (tableMasters.Count <= 0) continue;
                saleMasterInfo master = tableMasters[0];
                decimal copiedAmount = 0;
                int hangDishFlag = 0;
                List<saleDetailInfo> copiedDetails = new List<saleDetailInfo>();
                foreach (saleDetailInfo detail in detailList)
                {
                    // Each table gets its own clones, so source lines and other tables' copies are
                    // not re-pointed.
                    saleDetailInfo copiedDetail = detail.DeepClone<saleDetailInfo>();
                    copiedDetail.MasterID = master.ID;
                    copiedDetails.Add(copiedDetail);
                    copiedAmount += copiedDetail.RRAmt;
                    if (detail.HangDishFlag == 1) hangDishFlag = 1;
                }
                if (TableService.InsertDetail(copiedDetails) < 0) { return -1; }
                List<saleMemoInfo> copiedMemos = new List<saleMemoInfo>();
                foreach (saleDetailInfo copiedDetail in copiedDetails)
                {
                    foreach (saleMemoInfo memo in copiedDetail.SaleMemoList)
                    {
                        // Memos take the copy's ID, which is read only after InsertDetail has run.
                        memo.MasterID = copiedDetail.MasterID;
                        memo.DetailID = copiedDetail.ID;
                        copiedMemos.Add(memo);
                    }
                }
                if (TableService.InsertMemo(copiedMemos) < 0) { return -1; }
                // A null amount counts as zero, so a null total plus 12.5 copied gives 12.5.
                master.RRAmt = (master.RRAmt == null ? 0 : master.RRAmt) + copiedAmount;
                // Overwrites the sale's flag: 0 unless a copied line hangs, even if the sale was
                // already 1.
                master.HangDishFlag = hangDishFlag;
                if (TableService.UpdateMaster(master) < 0) { return -1; }

                if (printflag)
                {
                    List<saleDetailInfo> printDetails = copiedDetails.FindAll(p => p.PrintFlag == 1);
                    if (printDetails.Count > 0)
                    {
                        PrintService printservice = new PrintService();
                        printservice.SavePrintLogOld(master, printDetails);
                    }
                }
            }
            return 1;
        }

        #region 更新第三方订单编号
        public static void UpdateThirdOrderID(long id, string thirorderid)
        {
            string sql = "update saleMaster set ThirdOrderID=@Thirid where ID=@ID";
            SqlParameter[] Parameters = {
                                            new SqlParameter("@ID", id),
                                            new SqlParameter("@Thirid", thirorderid)
                                        };
            try
            {
                // Any exception is caught and dropped, so callers get no sign of failure.
                SqlDbUtils.ExecuteSql(sql, Parameters);
            }
            catch { }
        }
        #endregion
    }
}
