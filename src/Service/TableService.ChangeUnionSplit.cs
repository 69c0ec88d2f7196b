/*
 * Reads and changes saleMaster and saleDetail rows for table operations: loading a bill by its ID
 * or by merge group, adding to print counts, flagging bills deleted, removing or refunding dishes,
 * moving a bill to another table, and linking or unlinking tables in a merge group. Each method is
 * static and goes through SqlDbUtils. Most writes catch exceptions and log or drop them, so only
 * RefundProduct and JudgeHangDishFlag report failure to the caller. Merge state lives in the
 * UnionTableID and UnionTableNo columns: TableUnion sets them, the union readers, print and delete
 * methods select by them, and TableSplit and TableROM reset them to 0 and null.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using Dapper;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace ZalroDex.Service
{
    public partial class TableService
    {
        /// <summary>
        /// 根据saleid获取对应桌台订单
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static List<saleMasterInfo> GetMasterInfo(long id)
        {
            List<saleMasterInfo> masterInfo = new List<saleMasterInfo>();
            // SID and id are joined into the SQL text. IsDeleted is not filtered here, so a bill
            // already flagged deleted is still returned, unlike in GetMasterInfoByUnionTable. If
            // no row matches, the list is empty.
            string sql = @"select * from saleMaster where IsDeposit=0 and SID=" + GlobalData.SID
                + " and ID=" + id;
            return SqlDbUtils.ExecuteList<saleMasterInfo>(sql);
        }

        /// <summary>
        /// 更新打印次数
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static void UpdatePrintCount(long id)
        {
            // The database does the increment, so each call adds one to the stored value. There is
            // no SID check, so the ID alone picks the bill. Exceptions are dropped without a log
            // entry.
            string sql = "update saleMaster set PrintCount=PrintCount+1 where ID=@FMasterID";
            var parameter = new[]
           {
                new SqlParameter("@FMasterID",id)
            };
            try
            {
                SqlDbUtils.ExecuteSql(sql, parameter);
            }
            catch
            {

            }
        }

        /// <summary>
        /// 更新联台主表的打印次数
        /// </summary>
        /// <param name="unionTableID"></param>
        public static void UpdateUnionPrintCount(int unionTableID)
        {
            // One statement raises the count on every live bill in the merge group. For example,
            // three merged tables at PrintCount 0 all become 1. Rows with IsDeleted=1 keep their
            // count.
            string sql = "update saleMaster set PrintCount=PrintCount+1 where UnionTableID=@UnionTableID and IsDeleted=0";
            var parameter = new[]
            {
                new SqlParameter("@UnionTableID",unionTableID)
            };
            try
            {
                SqlDbUtils.ExecuteSql(sql, parameter);
            }
            catch
            {

            }
        }

        /// <summary>
        /// 删除销售订单信息
        /// </summary>
        /// <param name="id"></param>
        public static void DeleteSaleInfo(long id)
        {
            // The row stays in the table with IsDeleted=1, so readers that filter on IsDeleted=0
            // stop seeing it. Success or failure is only written to the log, and the method
            // returns normally either way.
            string sql = @"update  saleMaster  set  IsDeleted=1  where ID=@FMasterID ";
            var parameter = new[]
             {
                new SqlParameter("@FMasterID",id)
              };
            try
            {
                SqlDbUtils.ExecuteSql(sql, parameter);
                LogHelper.NotesToFile("消单成功");
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("消单失败:" + ex.Message);
            }
        }

        public static void DeleteUnionSaleInfo(int unionTableID)
        {
            // Like a sale, the merged bills are only flagged IsDeleted, and errors are ignored.
            string sql = @"update  saleMaster  set  IsDeleted=1  where UnionTableID=@UnionTableID and IsDeleted=0 ";
            // Pass a real merge ID. TableSplit and TableROM write 0 for unmerged bills, so passing
            // 0 would flag every live bill whose UnionTableID is 0.
            var parameter = new[]
             {
                new SqlParameter("@UnionTableID",unionTableID)
              };
            try
            {
                SqlDbUtils.ExecuteSql(sql, parameter);
            }
            catch
            {
            }
        }

        public static void ResetHandDishFlag(long id)
        {
        }


        public static int JudgeHangDishFlag(long id)
        {
            // Fails with -1 unless the shop's table display mode is 1 (main machine) or the
            // scan-code type is check; it also shows a message box, so this must run on the UI
            // thread.
            if (BaseService.GetShowTableMode(GlobalData.SID) != ((int)ShowTableMode.Sqlite).ToString() && GlobalData.SysParainfo.ScanCodeType != ((int)ScanCodeType.check).ToString())
            {
                LogHelper.NotesToFile("JudgeHangDishFlag error:不是待查模式");
                CMessageBox.Show("不是待查模式");
                return -1;
            }
            // The {0} is filled with id by string.Format on the next line. The first term is 1
            // when ISHandByHandInfo is nonzero. With IsCreateOrder written as 1, the sign term is
            // 1 if HaveServing is nonzero and 0 if it is not. With IsCreateOrder written as 0,
            // that term is 0 or -1. For example, ISHandByHandInfo set, HaveServing 0 and
            // IsCreateOrder 0 give 1 + (-1) = 0, so the bill is not counted.
            string sql = @"select count(1)  from saleMaster where ID={0} and SID="
                           + GlobalData.SID + @"
                        and abs(sign(isnull(ISHandByHandInfo,0)))+ sign(abs(sign(isnull(HaveServing,0)))+
                            " + GlobalData.IsCreateOrder.ToString() + @"-1)>0";
            sql = string.Format(sql, id);
            try
            {
                // ExecuteObject gives the count from the first column. Null or blank becomes 0,
                // and anything else is converted to int.
                var ret = SqlDbUtils.ExecuteObject(sql);
                if (ret == null || string.IsNullOrWhiteSpace(ret.ToString()))
                {
                    return 0;
                }

                return Convert.ToInt32(ret);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("JudgeHangDishFlag error:" + ex.Message);
                // An exception returns the same -1 as the mode check above, so a caller cannot
                // tell the two failures apart.
                return -1;
            }
        }

        /// <summary>
        /// 从桌台上撤菜
        /// </summary>
        /// <param name="id"></param>
        /// <param name="detailid"></param>
        public static void DeleteDetail(tableInfo tableInfo, saleMasterInfo saleMaster, long detailid)
        {
            // The master is rebuilt from the table and the bill and saved before the detail row is
            // deleted. An exception in the delete is swallowed, so the master update stands either
            // way.
            saleMasterInfo masterInfo = BuildTableMaster(tableInfo, saleMaster);
            UpdateMaster(masterInfo);

            // Here the detail row is removed outright, unlike masters, which are only flagged
            // IsDeleted. Memo rows tied to this detail are not touched.
            string sql = @" delete from saleDetail where ID=@FDetailID";
            var parameter = new[]
             {
                new SqlParameter("@FDetailID",detailid)
              };
            try
            {
                SqlDbUtils.ExecuteSql(sql, parameter);
            }
            catch
            {

            }
        }

        /// <summary>
        /// 点菜记录补充退菜
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static int RefundProduct(tableInfo tableInfo, saleMasterInfo saleMaster, billItemInfo item)
        {
            // A refund is recorded as a new detail row built from the bill item. If InsertDetail
            // returns a value below 0, the method stops before any memo or master change.
            saleDetailInfo detailInfo = new saleDetailInfo(item);
            List<saleDetailInfo> refundDetails = new List<saleDetailInfo>();
            refundDetails.Add(detailInfo);
            if (InsertDetail(refundDetails) < 0)
            {
                return -1;
            }
            item.DetailID = refundDetails[0].ID;   //记录下退菜单号，方便做修改
            //退菜赠菜加做法
            List<saleMemoInfo> refundMemos = new List<saleMemoInfo>();
            foreach (saleDetailInfo detail in refundDetails)
            {
                // This reads detailInfo.SaleMemoList for every element of refundDetails. That is correct
                // only because the list holds exactly that one detail.
                foreach (saleMemoInfo memo in detailInfo.SaleMemoList)
                {
                    // Each memo takes the MasterID and ID of the detail just inserted, so it
                    // points at the refund row.
                    memo.MasterID = detail.MasterID;
                    memo.DetailID = detail.ID;
                    refundMemos.Add(memo);
                }
            }
            // An empty memo list is still passed to InsertMemo. A negative result returns -1 with
            // the refund detail already written.
            if (InsertMemo(refundMemos) < 0)
            {
                return -1;
            }


            // The master is rebuilt and saved only after the detail and its memos are in. The
            // method returns 1 on success.
            saleMasterInfo masterInfo = BuildTableMaster(tableInfo, saleMaster);
            UpdateMaster(masterInfo);
            return 1;
        }

        /// <summary>
        /// 桌台合并后如果转台 则修改销售单的桌台
        /// </summary>
        /// <param name="oldTable"></param>
        /// <param name="newTable"></param>
        public static void TableChange(tableInfo oldTable, tableInfo newTable, string ChangeMemo = "")
        {
            // One batch moves the bill to the new table, records the move in
            // tbl_sale_table_change, and logs ChangeMemo with the server time in
            // tbl_sale_table_memo. From oldTable, only SaleID is used in this batch.
            string sql = @" Update saleMaster set TableID=@FTableID,TableNo=@FTableCode WHERE ID=@SaleID;
              Insert into tbl_sale_table_change(SaleID ,TableID ,TableCode) values(@SaleID ,@FTableID ,@FTableCode);
              insert into tbl_sale_table_memo(TableID,TableCode,MarkData,OpenedTime)values(@FTableID,@FTableCode,@ChangeMemo,getdate())";
            var parameter = new[]
             {
                new SqlParameter("@SaleID",oldTable.SaleID),
                new SqlParameter("@FTableID",newTable.ID),
                new SqlParameter("@FTableCode",newTable.Code),
                new SqlParameter("@ChangeMemo",ChangeMemo)
                                                          
              };
            try
            {
                // The detail and deposit moves run only if the batch did not throw. Any exception
                // is swallowed, so the later steps are skipped without notice. TableDetailChange
                // gets oldTable so it can match the old TypeID.
                SqlDbUtils.ExecuteSql(sql, parameter);

                //还要更改订单明细  的桌台
                TableDetailChange(oldTable.SaleID, oldTable, newTable.TypeID);
                //这里还要改下订金表的桌台信息
                DepositService.TableChange(oldTable.SaleID, newTable);
            }
            catch
            {

            }
        }

        public static void TableDetailChange(long masterid, tableInfo oldTable, int newTableTypeID)
        {
            // Only detail rows whose TableTypeID equals the old table's type are changed.
            string sql = @"Update saleDetail set TableTypeID=@FTableTypeID where MasterID=@MasterId and TableTypeID=@OldTableTypeId";
            var parameter = new[]
             {                
                new SqlParameter("@MasterId",masterid),      //这里是需要判断 具体订单明细 而不是全部订单明细
                new SqlParameter("@OldTableTypeId",oldTable.TypeID),
                new SqlParameter("@FTableTypeID",newTableTypeID)
              };
            try
            {
                // For example, with old type 3 and new type 5, this bill's rows of type 3 become
                // 5, and rows of any other type stay as they are. When the two types are equal,
                // nothing changes.
                SqlDbUtils.ExecuteSql(sql, parameter);
            }
            catch
            {

            }
        }
        public static List<saleMasterInfo> GetMasterInfoByUnionTable(long id)
        {
            List<saleMasterInfo> masterInfo = new List<saleMasterInfo>();
            // Here id is matched against UnionTableID, not ID. Only non-deposit orders that were
            // not cleared are returned.
            string sql = @"select * from saleMaster where IsDeposit=0 and IsDeleted=0 and SID=" + GlobalData.SID
                + " and UnionTableID=" + id; // tablemasterid
            return SqlDbUtils.ExecuteList<saleMasterInfo>(sql);
        }

        /// <summary>
        /// 桌台合并
        /// </summary>
        /// <param name="id"></param>
        public static void TableUnion(int tableid, int unionTableId, string unionTableNo)
        {
            // The link is kept on the table's open bill, where the map and the merged-bill readers
            // look for it; a failed update is ignored, so the caller cannot tell whether it holds.
            string sql = " update saleMaster set UnionTableID=@UnionTableID, UnionTableNo=@UnionTableNo where TableID=@FTableID and IsDeleted=0";
            var parameter = new[]
             {
                new SqlParameter("@FTableID", tableid),
                new SqlParameter("@UnionTableID",unionTableId),
                new SqlParameter("@UnionTableNo",unionTableNo)
              };
            try
            {
                // Every live bill on tableid gets the same group ID and number, so a table with
                // several open bills brings all of them into the group.
                SqlDbUtils.ExecuteSql(sql, parameter);
            }
            catch
            {

            }
        }




        public static void TableSplit(tableInfo table)
        {
            // This undoes TableUnion for one table by writing 0 and null. Other tables in the
            // group keep their UnionTableID and stay linked to each other.
            string sql = "update saleMaster set UnionTableID=0, UnionTableNo=null where TableID=@FTableID and IsDeleted=0";
            var parameter = new[]
             {
                new SqlParameter("@FTableID",table.ID)
             };
            try
            {
                SqlDbUtils.ExecuteSql(sql, parameter);
            }
            catch
            {

            }
        }

        /// <summary>
        /// 桌台清台
        /// </summary>
        /// <param name="tableID"></param>
        public static void TableROM(int tableID)
        {
            // Clearing a table runs the same update as TableSplit but takes a raw table ID. Only
            // the merge link is reset here, and IsDeleted is left unchanged.
            string sql = "update saleMaster set UnionTableID=0, UnionTableNo=null where TableID=@FTableID and IsDeleted=0";
            var parameter = new[]
             {
                new SqlParameter("@FTableID",tableID)
             };
            try
            {
                SqlDbUtils.ExecuteSql(sql, parameter);
            }
            catch
            {

            }
        }

        public static List<saleDetailInfo> GetUnionDetailInfo(int unionTableId)
        {
            List<saleDetailInfo> details = new List<saleDetailInfo>();
            // For a merged group, details come from tbl_union_info rather than saleDetail and are
            // read into saleDetailInfo objects.
            string sql = @"select * from tbl_union_info WHERE UnionTableID =" + unionTableId.ToString();
            details = SqlDbUtils.ExecuteList<saleDetailInfo>(sql);

            // Memos for the whole group are fetched once and matched in memory by DetailID. For
            // example, a detail with ID 42 receives every memo whose DetailID is 42.
            List<saleMemoInfo> memoList = GetUnionMemoInfo(unionTableId);
            // When the group has no memos, the details are returned without any memos added.
            if (memoList.Count > 0)
            {
                foreach (var detail in details)
                {
                    List<saleMemoInfo> detailMemos = memoList.FindAll((saleMemoInfo memo) => { return memo.DetailID == detail.ID; });
                    foreach (var memo in detailMemos)
                    {
                        detail.SaleMemoList.Add(memo);
                    }
                }
            }

            return details;
        }

        public static List<saleMemoInfo> GetUnionMemoInfo(int unionTableId)
        {
            List<saleMemoInfo> memoList = new List<saleMemoInfo>();
            // Rows are chosen only by UnionTableID, with no SID or IsDeleted filter.
            string sql = @"select * from tbl_union_memo where UnionTableID=" + unionTableId.ToString();
            return SqlDbUtils.ExecuteList<saleMemoInfo>(sql);
        }
    }


}
