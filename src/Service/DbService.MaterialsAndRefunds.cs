/*
 * Reads and writes the local SQLite store through Dapper. It covers material records, print logs
 * and print tables, refund state on sale bills, settlement links, takeout orders, and sale lines
 * with their memos. Most methods follow the same pattern: take a connection from
 * DbUtils.getConnection, run one statement, write any exception to FileHelper.NotesToFile, and
 * call DbUtils.Close in finally. Errors are not rethrown, so callers get an empty list, null,
 * false or -1 instead. CheckRefundBill and CheckSettleRefund limit their lookups to the shop in
 * GlobalClass.SID.
 */
using System.Collections.Generic;
using Dapper;
using ZalroDex.Entity;
using System;
using ZalroDex.Controls;
using System.Data.SQLite;
using System.Text;
using System.Collections.ObjectModel;

namespace ZalroDex.Service
{
    public partial class DbService : BaseService
    {
        /// <summary>
        /// 更新子单退款金额
        /// </summary>
        /// <param name="info"></param>
        public static void UpdateSaleDetailSubQty(saleMasterInfo info)
        {
            // Any exception is logged and then swallowed, so the caller cannot tell whether
            // the quantities were added.
            try
            {
                SQLiteConnection cnn = DbUtils.getConnection();
                // The CASE treats a null or empty SUBQTY as nothing yet. For example, SUBQTY ''
                // with Qty 3 becomes 3, and SUBQTY '2' with Qty 3 becomes 5. A second run adds Qty
                // again, so the 5 becomes 8.
                string cmd = @"
                        UPDATE sale_detail
                        SET SUBQTY = case when ifnull(SUBQTY,'')='' then Qty else (cast(SUBQTY as int)+Qty) end
                        WHERE master_id = @ID
                    ";
                // Every line of the bill gets its whole quantity added; Dapper binds @ID from info.
                cnn.Query(cmd, info);
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("UpdateSaleDetailSubQty:" + ex.Message);
            }
            finally
            {
                // Close runs after both success and failure, and the connection is released
                // through DbUtils rather than through cnn.
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 从SQLite数据库中读取物料档案
        /// </summary>
        /// <param name="spid"></param>
        /// <param name="parm">材料名称或材料编码</param>
        /// <param name="list"></param>
        public static void QueryMaterial(long spid, string parm, long typeid, long pid, ObservableCollection<stMaterialInfo> list)
        {
            // The list is cleared before the query runs, so a failed query leaves it empty rather
            // than holding the previous results.
            list.Clear();
            try
            {
                // Rows must have mtype 0 or 1 and the exact typeid and pid. Only status -1 is
                // excluded, so status 0 rows are still listed. The numeric arguments are written
                // straight into the SQL text.
                string cmd = @"SELECT _id,spid,name,barcode,units,stock,reserve,supplier,mtype,remark,typeid,pid,isdefault,status,discount
                           FROM spmaterial
                           WHERE spid = " + spid.ToString() + @"
                           AND spid = " + spid.ToString() + @"
                           AND mtype in(1,0)
                           AND typeid = " + typeid.ToString() + @"
                           AND pid = " + pid.ToString() + @"
                           AND status != -1";
                // The filter is added only for non-blank input. Name and barcode are joined before
                // the LIKE, so a term can match either field, or text that spans both: name "Tea"
                // with barcode "123" matches "a12". In SQLite, a null name or barcode makes the
                // joined value null, and that row never matches.
                if(!string.IsNullOrWhiteSpace(parm))
                {
                    cmd += @" AND name||barcode like '%' || @Parm || '%'";
                }
                SQLiteConnection cnn = DbUtils.getConnection();
                // Seq numbers the rows 1, 2, 3… in the order SQLite returns them. The query has no
                // ORDER BY.
                int idx = 1;
                foreach (stMaterialInfo info in cnn.Query<stMaterialInfo>(cmd, new { Parm = parm }))
                {
                    info.Seq = idx;
                    list.Add(info);
                    idx++;
                }
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("QueryMaterial:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 从SQLite数据库中读取物料档案
        /// </summary>
        /// <param name="spid"></param>
        /// <param name="parm">材料名称或材料编码</param>
        /// <param name="list"></param>
        public static void QueryMaterial(long spid, string parm, ObservableCollection<stMaterialInfo> list)
        {
            // Unlike the overload above, this one has no typeid or pid filter and keeps only rows
            // with status exactly 1.
            list.Clear();
            try
            {
                // The single {0} placeholder fills both spid conditions with the same value.
                string cmd = string.Format(@"SELECT _id,spid,name,barcode,units,stock,reserve,supplier,mtype,remark,typeid,pid,isdefault,status,discount
                           FROM spmaterial
                           WHERE spid = {0}
                           AND spid = {0}
                           AND mtype in(1,0)
                           AND status = 1", spid.ToString());
                if (!string.IsNullOrWhiteSpace(parm))
                {
                    cmd += @" AND name||barcode like '%' || @Parm || '%'";
                }
                SQLiteConnection cnn = DbUtils.getConnection();
                int idx = 1;
                foreach (stMaterialInfo info in cnn.Query<stMaterialInfo>(cmd, new { Parm = parm }))
                {
                    info.Seq = idx;
                    list.Add(info);
                    idx++;
                }
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("QueryMaterial:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 从Sqlite数据取得物料列表
        /// </summary>
        public static List<stMaterialInfo> QueryMaterial(long spid)
        {
            // Returns every material of the shop, with no mtype or status filter and no Seq
            // numbering. After a logged error the list comes back with no rows.
            List<stMaterialInfo> materials = new List<stMaterialInfo>();
            try
            {
                string cmd = @"SELECT _id,spid,name,barcode,units,stock,reserve,supplier,mtype,remark,typeid,pid,isdefault,status,discount
                           FROM spmaterial
                           WHERE spid = " + spid.ToString();

                SQLiteConnection cnn = DbUtils.getConnection();
                foreach (stMaterialInfo info in cnn.Query<stMaterialInfo>(cmd))
                {
                    materials.Add(info);
                }
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("QueryMaterial:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return materials;
        }

        /// <summary>
        /// Returns 1 on success and -1 on error. The count of affected rows is discarded, so an ID
        /// that matches no row still returns 1.
        /// </summary>
        public static int UpdateMaterialInfo(stMaterialInfo info)
        {
            int iRet = 1;
            try
            {
                SQLiteConnection cnn = DbUtils.getConnection();
                // Dapper binds the columns from info's properties. typeid, pid, remark and spid
                // are not changed by this statement.
                string cmd = @"
                        UPDATE spmaterial
                        SET name = @Name,
                            barcode = @BarCode,
                            units = @Unit,
                            stock = @Stock,
                            reserve = @Reserve,
                            supplier=@Supplier,
                            mtype=@MaterType,
                            isdefault=@IsDefault,
                            status=@Status,
                            discount=@Discount
                        WHERE _id = @ID
                    ";
                cnn.Execute(cmd,info);
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("UpdateMaterialInfo:" + ex.Message);
                iRet = -1;
            }
            finally
            {
                DbUtils.Close();
            }
            return iRet;
        }

        /// <summary>
        /// 从sql数据库中读取库存量单位列表
        /// </summary>
        /// <param name="spid"></param>
        public static List<string> QueryMaterialUnit(long spid)
        {
            List<string> list = new List<string>();
            try
            {
                // units is aliased as name so that Dapper maps it onto stMaterialInfo.Name. The
                // result therefore lists each distinct unit text once.
                string cmd = @"SELECT distinct units as name FROM spmaterial
                               WHERE spid = @ID";
                SQLiteConnection cnn = DbUtils.getConnection();
                foreach (stMaterialInfo info in cnn.Query<stMaterialInfo>(cmd, new { ID = spid }))
                {
                    list.Add(info.Name);
                }
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("QueryMaterialUnit:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return list;
        }

        /// <summary>
        /// 从sql数据库中读取一个物料信息
        /// </summary>
        /// <param name="spid"></param>
        /// <param name="name"></param>
        public static stMaterialInfo QueryMaterial(long spid, string name)
        {
            // Returns the first row whose name equals the argument exactly. It returns null when
            // no row matches or on error.
            stMaterialInfo material = null;
            try
            {
                string cmd = @"SELECT _id,spid,name,barcode,units,stock,reserve,supplier,mtype,remark,typeid,pid,isdefault,status,discount
                               FROM spmaterial
                               WHERE spid=@ID
                               AND name=@Name";
                SQLiteConnection cnn = DbUtils.getConnection();
                foreach (stMaterialInfo info in cnn.Query<stMaterialInfo>(cmd, new { ID = spid, Name = name }))
                {
                    material = info;
                    break;
                }
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("QueryMaterial:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return material;
        }

        /// <summary>
        /// 批量修改商品信息
        /// </summary>
        /// <param name="dic"></param>
        public static void ProductBatchModify(Dictionary<string, int> dic)
        {
            // Keys are column names and values are the new integer values; "typeid" selects the
            // products of that type. An empty dictionary does nothing.
            if (dic.Count <= 0) return;
            // The discount clause is built apart from the others and appended after them. A value
            // of 0 is skipped, so this method cannot set discount to 0. For example, {stopflag:1,
            // discount:8, typeid:5} gives "set stopflag=1, discount = 8".
            string discountSet = "";
            StringBuilder setClauses = new StringBuilder();
            foreach (KeyValuePair<string, int> kvp in dic)
            {
                if (kvp.Key == "discount")
                {
                    if (kvp.Value != 0)
                    {
                        discountSet = ", discount = " + kvp.Value.ToString() + "";
                    }
                }
                else if (kvp.Key != "typeid")
                {
                    // Keys are written into the SQL as raw column names, so each key must be a
                    // real productInfo column.
                    setClauses.Append(kvp.Key + "=" + kvp.Value.ToString() + ",");
                }
            }
            // If discount and typeid were the only entries, nothing else is set and no statement runs.
            if (string.IsNullOrWhiteSpace(setClauses.ToString()))
            {
                return;
            }
            // Drops the trailing comma from the last "col=value," pair. For example, {stopflag:1,
            // typeid:5} becomes "update productInfo set stopflag=1 where TypeID = @typeid".
            int len = setClauses.ToString().Length;
            string strSql = "update productInfo set " +
                            setClauses.ToString().Substring(0, len - 1) + discountSet + " where TypeID = @typeid";
            try
            {
                SQLiteConnection cnn = DbUtils.getConnection();
                // Without a "typeid" key the indexer throws here. The catch logs the exception,
                // and no update runs.
                cnn.Query(strSql, new { typeid = dic["typeid"] });
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("ProductBatchModify:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 检查账单是否退款
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public static bool CheckRefundBill(string billno)
        {
            bool refunded = false;
            try
            {
                SQLiteConnection cnn = DbUtils.getConnection();
                string cmd = @"
                        select ID FROM t_sale_master WHERE SID=@SpID AND RefundBillNo=@BillNo
                        ";
                // ExecuteScalar returns null when no row matches, so any refund bill of this bill
                // number under the current GlobalClass.SID counts as true. The result is
                // false on error.
                object obj = cnn.ExecuteScalar(cmd, new { SpID = GlobalClass.SID, BillNo = billno });
                if (obj != null)
                {
                    refunded = true;
                }
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("UpdateRecordInfo:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return refunded;
        }

        /// <summary>
        /// 更新打印记录
        /// </summary>
        /// <param name="id"></param>
        public static void UpdatePrintLogTimeOut(string id)
        {
            try
            {
                // id is a comma-separated list. Dapper expands "in @Ids" into one parameter per
                // element, so "12,15" becomes in (@Ids1,@Ids2).
                string cmd = @"UPDATE print_log
                               SET timeout = 1
                               WHERE _id in @Ids";
                // A part that is not a number makes SplitIdList throw. The catch logs it, and no
                // rows are marked.
                List<long> ids = SplitIdList(id);
                SQLiteConnection cnn = DbUtils.getConnection();
                cnn.Query(cmd, new { Ids = ids });

            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("UpdatePrintLogTimeOut:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 获取打印记录
        /// </summary>
        /// <param name="idlist"></param>
        public static List<printLogInfo> GetPrintLogList(string idlist)
        {
            List<printLogInfo> list = new List<printLogInfo>();
            try
            {
                // Only logs with timeout 0 are returned, so entries already flagged by
                // UpdatePrintLogTimeOut are left out. The aliases map the snake_case columns onto
                // printLogInfo properties.
                string cmd = @"SELECT _id,spid,master_id as masterid,detail_id as detailid,save_time as createtime,timeout
                           FROM print_log
                           WHERE timeout = 0
                           AND master_id in @Ids";
                List<long> ids = SplitIdList(idlist);
                SQLiteConnection cnn = DbUtils.getConnection();
                foreach (printLogInfo info in cnn.Query<printLogInfo>(cmd, new { Ids = ids }))
                {
                    list.Add(info);
                }
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("GetPrintLogList:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return list;
        }

        /// <summary>
        /// Turns text such as " '12', \"15\" ,," into [12, 15]. Blank or null input gives an empty
        /// list.
        /// </summary>
        private static List<long> SplitIdList(string ids)
        {
            List<long> result = new List<long>();
            if (string.IsNullOrWhiteSpace(ids)) return result;
            foreach (string part in ids.Split(','))
            {
                // Spaces are trimmed, then quotes, then spaces again, so "' 7 '" also yields 7.
                string idText = part.Trim().Trim('\'', '"').Trim();
                if (idText.Length == 0) continue;
                // long.Parse throws on any other text. This helper does not catch it, so the
                // calling method's catch handles it.
                result.Add(long.Parse(idText));
            }
            return result;
        }

        /// <summary>
        /// 当前备案号是否已经消耗过
        /// </summary>
        /// <param name="memoID">备案ID</param>
        public static bool ChkMemoIsUsed(long memoID)
        {
            // The result is true if any sale_memo row carries this memoid. An error leaves memo
            // null, so a failed query reads as not used.
            saleMemoInfo memo = null;
            try
            {
                string cmd = @"SELECT _id, spid, saleid, memoid, memocode, memoqty
                           FROM sale_memo
                           WHERE memoid = @MemoID";
                SQLiteConnection cnn = DbUtils.getConnection();
                foreach (saleMemoInfo info in cnn.Query<saleMemoInfo>(cmd,new { MemoID = memoID }))
                {
                    memo = info;
                    break;
                }
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("ChkMemoIsUsed" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            if (null == memo) return false;

            return true;
        }

        /// <summary>
        /// 添加日志表
        /// </summary>
        /// <param name="info"></param>
        public static void InsertSystemLog(systemLogInfo info)
        {
            try
            {
                // Both timestamps and the shop id come from info. Nothing is filled in by the code
                // here.
                string cmd = @"INSERT INTO system_log(title,content,creator,creator_code,create_time,update_time,sp_id)
                               VALUES(@Title,@Content,@Creator,@CreatorCode,@CreateTime,@UpdateTime,@SPID)";
                SQLiteConnection cnn = DbUtils.getConnection();
                cnn.Execute(cmd, info);
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("InsertSystemLog:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 更新sqlite出票信息
        /// </summary>
        /// <param name="list"></param>
        public static void UpdatePrintInfo(List<printInfo> list,bool delete)
        {
            try
            {
                SQLiteConnection cnn = DbUtils.getConnection();
                // With delete true the table is emptied first, so the list replaces its contents.
                // With delete false the rows are added to what is already stored.
                if(delete)
                {
                    cnn.Execute(@"DELETE FROM prints", null);
                }
                // INSERT OR IGNORE skips, without error, any row that would break a unique or key
                // constraint of the table. The other rows are still inserted one by one.
                string cmd = @"
                        INSERT OR IGNORE INTO prints([Message],[Command],[Deleted])
                        VALUES(@Message,@Command,@Deleted)
                        ";
                foreach (printInfo info in list)
                {
                    cnn.Execute(cmd, info);
                }
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("UpdatePrintInfo:" + ex.Message);
                // This is the only method here that also shows a message box on error, in addition
                // to writing the log.
                CMessageBox.Show("保存付款方式出错");
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 更新一维码信息
        /// </summary>
        /// <param name="list"></param>
        public static void UpdatePrintProductInfo(List<printProductInfo> list,bool delete)
        {
            try
            {
                SQLiteConnection cnn = DbUtils.getConnection();
                if(delete)
                {
                    // The same replace-or-append pattern as UpdatePrintInfo, now for the
                    // printproducts table.
                    cnn.Execute(@"DELETE FROM printproducts", null);
                }
                // The _id is supplied by the caller. Where it conflicts with a stored key, OR
                // IGNORE keeps the old row instead of overwriting it.
                string cmd = @"
                        INSERT OR IGNORE INTO printproducts(_id,barcode,[name],model,cost,price,transport,dept,printnum,[status])
                        VALUES(@ID,@BarCode,@Name,@MODEL,@CostPrice,@Price,@Transport,@Dept,@PrintNum,@Status)
                        ";
                foreach (printProductInfo info in list)
                {
                    cnn.Execute(cmd, info);
                }
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("UpdatePrintInfo:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 退货成功处理
        /// </summary>
        /// <param name="id"></param>
        public static void UpdateMasterRefund(long id, bool boolVoid)
        {
            try
            {
                // The bill's amount RRAmt is added into onday_refund, and refund_state
                // becomes 2. update_key goes up by one on each change, and the current login user
                // is recorded as operator.
                string cmd = @"UPDATE t_sale_master 
                               SET onday_refund = onday_refund + RRAmt,
                                refund_state = 2,
                                update_key = update_key+1,
                                op_user_id = " + GetLoginUserId() + @"
                               WHERE ID = "+ id.ToString();

                // The note is written before the statement runs, so the log shows the attempt even
                // if the update later fails.
                FileHelper.NotesToFile("退货成功回调1:" + id.ToString());
                // For a void, the statement is replaced. Only update_key and the operator change,
                // and onday_refund and refund_state keep their values.
                if (boolVoid)
                {
                    cmd = @"UPDATE t_sale_master 
                            SET update_key = update_key+1,
                            op_user_id = " + GetLoginUserId() + @"
                           WHERE ID = " + id.ToString();
                }
                SQLiteConnection cnn = DbUtils.getConnection();
                cnn.Query(cmd);
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("UpdateMasterRefundInfo:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 退货成功处理
        /// </summary>
        /// <param name="master"></param>
        public static void UpdateMasterRefundByServer(saleMasterInfo master)
        {
            try
            {
                // The bill is found by BillNo, TableID and an exact RRAmt value. Every row
                // matching all three is set to refund_state 2, and onday_refund is not changed.
                // RRAmt is written into the SQL text through ToString.
                string cmd = "UPDATE t_sale_master "+
                               "SET update_key = update_key+1,"+
                               "refund_state = 2" +
                               ",op_user_id = " + GetLoginUserId() + "" +
                               " WHERE BillNo = @BillNo" +
                               " AND TableID = @TableID" +
				               " AND RRAmt = " + master.RRAmt.ToString();
                // The key values are logged before the update, so the log keeps a record of which
                // bill was targeted.
                FileHelper.NotesToFile("UpdateMasterRefundByServer:" + master.BillNo + "|" + master.TableID + "|" + master.RRAmt.ToString());
                SQLiteConnection cnn = DbUtils.getConnection();
                cnn.Query(cmd, new { BillNo = master.BillNo, TableID = master.TableID });
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("UpdateMasterRefundByServer:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 退货成功处理
        /// </summary>
        /// <param name="id"></param>
        public static void UpdateSettleRefund(long id)
        {
            try
            {
                // Deletes the settlement detail rows of every settlement master linked to the
                // sale. The y_settlemaster rows remain, so CheckSettleRefund still returns true
                // for this sale afterwards.
                string cmd = @"delete from y_settledetail
                            where y_settleid in (
                                Select _id from y_settlemaster
                                where  sale_master_id = " + id.ToString() + @"
                            )";
                SQLiteConnection cnn = DbUtils.getConnection();
                cnn.Query(cmd);
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("UpdateSettleRefund:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 是否有收银账结
        /// </summary>
        /// <param name="id"></param>
        public static bool CheckSettleRefund(long id)
        {
            bool settled = false;
            try
            {
                SQLiteConnection cnn = DbUtils.getConnection();
                string cmd = @"
                        select _id FROM y_settlemaster
                        WHERE spid = @ID AND sale_master_id=@MasterID
                        ";
                // Returns true if the current shop has any settlement master for this sale. It
                // returns false when there is none or on error.
                object obj = cnn.ExecuteScalar(cmd, new { ID = GlobalClass.SID, MasterID = id });
                if (obj != null)
                {
                    settled = true;
                }
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("CheckSettleRefund:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return settled;
        }

        /// <summary>
        /// 获取外卖单的具体信息(外卖单)
        /// </summary>
        /// <param name="masterID"></param>
        public static togoflowInfo GetTakeoutOrderMasterInfo(long masterID)
        {
            // The new instance is discarded at once. The result is null when no togoflow row
            // matches or the query fails, and this catch writes no log.
            togoflowInfo orderInfo = new togoflowInfo();

            try
            {
                orderInfo = null;

                SQLiteConnection cnn = DbUtils.getConnection();
                // The loop does not break, so if several rows share the MasterID the last one
                // returned is kept.
                foreach (togoflowInfo info in cnn.Query<togoflowInfo>("select * from togoflow where MasterID=@MasterID",new { MasterID = masterID }))
                {
                    orderInfo = info;
                }
            }
            catch
            {

            }
            finally
            {
                DbUtils.Close();
            }

            return orderInfo;
        }

        /// <summary>
        /// 获取打印退款单单品备注
        /// </summary>
        /// <param name="masterID"></param>
        /// <returns></returns>
        public static List<saleDetailInfo> GetSaleDetailInfoWithMemo(long masterID)
        {
            List<saleDetailInfo> list = new List<saleDetailInfo>();

            try
            {
                SQLiteConnection cnn = DbUtils.getConnection();
                // Only lines with dish_type 0 are loaded. Memos attached to other lines are
                // fetched below but never attached.
                foreach (saleDetailInfo info in cnn.Query<saleDetailInfo>(@"Select * from sale_detail where master_id=@MasterID and dish_type = 0", new { MasterID = masterID }))
                {
                    list.Add(info);
                }

                //单品备注
                List<saleMemoInfo> memos = new List<saleMemoInfo>();
                // All memos of the bill are read in one query by saleid and then handed out per
                // line, rather than queried line by line.
                foreach (saleMemoInfo info in cnn.Query<saleMemoInfo>("Select * from sale_memo where saleid=@MasterID", new { MasterID = masterID }))
                {
                    memos.Add(info);
                }

                //加入单品备注的列表
                foreach (saleDetailInfo info in list)
                {
                    // A memo belongs to the line whose ID it was saved with (DetailID).
                    List<saleMemoInfo> detailMemos = memos.FindAll(m => m.DetailID == info.ID);
                    // The memos are added into the SaleMemoList already held by each detail. That
                    // list must exist before this step.
                    foreach (saleMemoInfo memo in detailMemos)
                    {
                        info.SaleMemoList.Add(memo);
                    }
                }
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("GetSaleDetailInfoWithMemo:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }

            // If the memo step fails, the lines already loaded are still returned, just without
            // their memos.
            return list;
        }
    }
}
