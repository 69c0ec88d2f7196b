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
            // Returns -1 when either list is empty, 1 once every target table has been processed;
            // tables with no open order are skipped silently.
            if (detailList.Count <= 0 || tableList.Count <= 0) return -1;
            foreach (tableInfo tv in tableList)
            {
                List<saleMasterInfo> mastertablist = TableService.GetMasterInfoByTable(tv.ID);
                if (mastertablist.Count <= 0) continue;
                saleMasterInfo masterinfo = mastertablist[0];
                decimal dprramt = 0;
                int dhdflag = 0;
                List<saleDetailInfo> copydetaillist = new List<saleDetailInfo>();
                foreach (saleDetailInfo sdv in detailList)
                {
                    saleDetailInfo inseritem = sdv.DeepClone<saleDetailInfo>();
                    inseritem.MasterID = masterinfo.ID;
                    copydetaillist.Add(inseritem);
                    dprramt += inseritem.RRAmt;
                    if (sdv.HangDishFlag == 1) dhdflag = 1;
                }
                // A failure returns at once, so tables handled earlier keep their copied lines and
                // updated totals; nothing is rolled back.
                if (TableService.InsertDetail(copydetaillist) < 0) { return -1; }
                List<saleMemoInfo> copymemolist = new List<saleMemoInfo>();
                // Memos are read after InsertDetail so each one takes the detail ID assigned on
                // insert.
                foreach (saleDetailInfo dv in copydetaillist)
                {
                    foreach (saleMemoInfo mv in dv.SaleMemoList)
                    {
                        mv.MasterID = dv.MasterID;
                        mv.DetailID = dv.ID;
                        copymemolist.Add(mv);
                    }
                }
                if (TableService.InsertMemo(copymemolist) < 0) { return -1; }
                // A null total is treated as 0. Example: null plus copied lines of 12.5 and 7.5
                // gives 20.
                masterinfo.RRAmt = (masterinfo.RRAmt == null ? 0 : masterinfo.RRAmt) + dprramt;
                // The hold flag is overwritten, not combined: copying only unheld dishes sets an
                // already held order back to 0.
                masterinfo.HangDishFlag = dhdflag;
                if (TableService.UpdateMaster(masterinfo) < 0) { return -1; }

                if (printflag)
                {
                    // Only copied dishes with PrintFlag 1 are queued, and only for this table's
                    // order.
                    List<saleDetailInfo> printdetaillist = copydetaillist.FindAll(p => p.PrintFlag == 1);
                    if (printdetaillist.Count > 0)
                    {
                        PrintService printservice = new PrintService();
                        printservice.SavePrintLogOld(masterinfo, printdetaillist);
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
                SqlDbUtils.ExecuteSql(sql, Parameters);
            }
            catch { }
        }
        #endregion
    }
}
