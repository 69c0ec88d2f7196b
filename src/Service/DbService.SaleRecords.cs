/*
 * Reads sales records from SQLite through Dapper: single bills by shop and ID, filtered bill lists
 * with and without paging, and bill lines with their memos. Each list query is built by appending
 * AND clauses to a fixed base query, and the queryInfo object is passed straight to Dapper so its
 * properties fill the @ parameters. Every method takes its connection from DbUtils.getConnection
 * and calls DbUtils.Close in a finally block. Exceptions are logged and not rethrown, so on
 * failure callers see an empty or partly filled result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;


using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Dapper;
using ZalroDex.Entity;


namespace ZalroDex.Service
{
    public partial class DbService : BaseService
    {

        // 获取销售记录单据资料
        public static void GetSaleMasterInfo(long sid, long id, saleMasterInfo masterInfo)
        {
            try
            {
                string masterSql = "select * from t_sale_master where shopid=@sid and masterid=@id";
                SQLiteConnection conn = DbUtils.getConnection ();
                // Dapper binds @sid and @id from the anonymous object. CopyModel is called with
                // the caller's masterInfo and each matching row, and nothing is returned. If no
                // row matches, CopyModel is never called and masterInfo stays as the caller passed
                // it.
                foreach (saleMasterInfo info in conn.Query<saleMasterInfo>(masterSql, new { sid = sid, id = id }))
                {
                    masterInfo.CopyModel(masterInfo, info);
                }
            }
            catch (Exception error)
            {
                // Only the message text is logged. The caller gets no signal that the lookup
                // failed.
                LogHelper.NotesToFile("GetSaleMasterInfo:" + error.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }


        // 根据ID返回销售记录单据资料
        public static saleMasterInfo GetSaleMasterInfo(long sid, long id)
        {
            // Starts as a fresh object, so a missing bill or a failed query returns an empty
            // saleMasterInfo rather than null.
            saleMasterInfo result = new saleMasterInfo();

            try
            {
                // The left join on both UserID and ShopID keeps the bill even when no matching
                // shop user exists. In that case SyID and Sydy get no value.
                string masterSql = "SELECT u.ID as SyID, u.UserName as Sydy,a.* FROM t_sale_master a left join t_shopuser u on a.UserID=u.UserID and a.ShopID=u.ShopID where a.shopid=@sid and a.masterid=@id";
                SQLiteConnection conn = DbUtils.getConnection();

                foreach (saleMasterInfo info in conn.Query<saleMasterInfo>(masterSql, new { sid = sid, id = id }))
                {
                    // If several rows match, each one overwrites result, so the last row returned
                    // wins.
                    result = info;
                }
            }
            catch (Exception error)
            {
                LogHelper.NotesToFile("GetSaleMasterInfo:" + error.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return result;
        }

        #region 零售日销售记录
        public static void GetSaleMasterInfo(queryInfo info, ObservableCollection<saleMasterInfo> list)
        {
            // The list is cleared before the try, so it is emptied even when the query then fails.
            list.Clear();
            try
            {
                // The always-true 1>0 lets each optional filter below start with AND, whatever
                // combination of filters is set.
                string strSql = "SELECT c.vipname as vipName,u.UserName as sydy,a.* FROM t_sale_master a left join t_member c on a.vipid = c.vipid left join t_shopuser u on a.UserID=u.UserID and a.ShopID=u.ShopID where 1>0 ";

                // A UserID of zero or less adds no user filter.
                if (info.UserID > 0)
                {
                    strSql += " AND a.UserID = @UserID ";
                }

                if (!string.IsNullOrWhiteSpace(info.MinDate))
                {
                    strSql += " AND a.MasterDate >= @MinDate";
                }

                if (!string.IsNullOrWhiteSpace(info.MaxDate))
                {
                    strSql += " AND a.MasterDate <= @MaxDate";
                }

                if (!string.IsNullOrWhiteSpace(info.Note))
                {
                    // Note matches the bill note exactly or any part of MasterID. The % wildcards
                    // are joined in SQL with ||, so the text stays a bound parameter. For example,
                    // Note 123 matches MasterID 51230.
                    strSql += " AND (a.Note = @Note OR a.MasterID LIKE '%' || @Note || '%')";
                }

                if (!string.IsNullOrWhiteSpace(info.Note2))
                {
                    strSql += " AND a.HandNo = @Note2";
                }

                // Newest bills come first by row ID, and this order also fixes the Seq numbers
                // below.
                strSql += " ORDER BY a.ID DESC ";
                SQLiteConnection conn = DbUtils.getConnection();

                int cnt = 1;
                // Dapper fills @UserID, @MinDate, @MaxDate, @Note and @Note2 from the same-named
                // properties of info.
                foreach (saleMasterInfo item in conn.Query<saleMasterInfo>(strSql, info))
                {
                    // Seq is a 1-based display row number in result order.
                    item.Seq = cnt;
                    list.Add(item);
                    cnt++;
                }
            }
            catch (Exception error)
            {
                LogHelper.NotesToFile("GetSaleMasterInfo:" + error.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        #endregion

        #region 销售记录分页查询
        /// <summary>
        /// 销售记录分页查询
        /// </summary>
        /// <param name="info"></param>
        /// <param name="list"></param>
        /// <param name="page"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public static queryResultInfo GetSaleMasterInfoNorvaNoTime(queryInfo info, ObservableCollection<saleMasterInfo> list, int page = 1, int pagesize = 10)
        {
            list.Clear();
            // This fresh object is returned as it is unless the totals query below runs.
            queryResultInfo result = new queryResultInfo();
            // Page 0 is treated like page 1 for the offset. For example, page 3 with pagesize 10
            // gives offset (3-1)*10 = 20, which returns rows 21 to 30.
            int offset = ((page == 0 ? 1 : page) - 1) * pagesize;
            
            try
            {
                string strSql = @"SELECT c.vipname as vipName,u.UserName as sydy, F.description as timeIntervalName, a.* FROM t_sale_master a  
                                left join t_member c on a.vipid = c.vipid left join t_shopuser u 
                                on a.UserID=u.UserID and a.ShopID=u.ShopID 
                                left join t_shoptimeinterval F ON a.timeintervalid=F.timeintervalId 
                                and a.shopid=F.shopid where 1>0 ";//只要父单

                //分页总数统计
                string sqlCount = "SELECT count(1) as Count, SUM(a.payamount1) as RRAmt,SUM(a.vipcardpay) as vipcardpay  FROM t_sale_master a  left join t_member c on a.vipid = c.vipid  where 1>0 ";

                // Each filter is added to both strings in the same way, so the totals cover
                // exactly the rows the pages walk through. The count query joins only t_member,
                // which the Cardno filter needs for c.cardno.
                if (info.UserID > 0)
                {
                    strSql += " AND a.UserID = @UserID "; sqlCount += " AND a.UserID = @UserID ";
                }

                if (!string.IsNullOrWhiteSpace(info.MinDate))
                {
                    strSql += " AND a.MasterDate >= @MinDate"; sqlCount += " AND a.MasterDate >= @MinDate"; ;
                }

                if (!string.IsNullOrWhiteSpace(info.MaxDate))
                {
                    strSql += " AND a.MasterDate <= @MaxDate"; sqlCount += " AND a.MasterDate <= @MaxDate";
                }

                if (!string.IsNullOrWhiteSpace(info.Note))
                {
                    strSql += " AND (a.Note = @Note OR a.MasterID LIKE '%' || @Note || '%')"; sqlCount += " AND (a.Note = @Note OR a.MasterID LIKE '%' || @Note || '%')";
                }

                if (!string.IsNullOrWhiteSpace(info.Note2))
                {
                    strSql += " AND a.HandNo = @Note2";
                    sqlCount += " AND a.HandNo = @Note2";
                }

                // A TypeFlag of 0 means any type.
                if (info.TypeFlag != 0)
                {
                    strSql += " AND a.TypeFlag = @TypeFlag";
                    sqlCount += " AND a.TypeFlag = @TypeFlag";
                }

                // ParentID 0 restricts both queries to top-level bills.
                strSql += " AND a.ParentID = 0 ";
                sqlCount += " AND a.ParentID = 0 ";

                // Note3 matches either the old or the new card number on the bill. Cardno also
                // matches the member's own card through the t_member join.
                if (!string.IsNullOrWhiteSpace(info.Note3))
                {
                    strSql += " AND (a.cardno_old = @Note3 OR a.cardno_new = @Note3)";
                    sqlCount += " AND (a.cardno_old = @Note3 OR a.cardno_new = @Note3)";
                }

                if (!string.IsNullOrWhiteSpace(info.Cardno))
                {
                    strSql += " AND (a.cardno_old = @Cardno OR a.cardno_new = @Cardno OR c.cardno = @Cardno) ";
                    sqlCount += " AND (a.cardno_old = @Cardno OR a.cardno_new = @Cardno OR c.cardno = @Cardno)";
                }

                strSql += " ORDER BY a.ID DESC ";
                // Limit and offset are formatted into the text as integers after ORDER BY, so
                // paging follows the ID DESC order.
                strSql += string.Format(" limit {0} offset {1} ", pagesize, offset);
               
                SQLiteConnection conn = DbUtils.getConnection();

                int cnt = 1;
                foreach (saleMasterInfo item in conn.Query<saleMasterInfo>(strSql, info))
                {
                    // Seq continues across pages. With offset 20, the first row of page 3 gets 21.
                    item.Seq = offset + cnt;
                    list.Add(item);
                    cnt++;
                }

                //第一页返回列表总条数
                if (page == 0)
                {
                    // Totals are fetched only when page is 0. Page 0 returns the first page plus
                    // Count, RRAmt as the sum of payamount1, and vipcardpay, while page 1 and
                    // later return the fresh result. The aggregate query yields one row, and the
                    // loop stops after taking it.
                    foreach (queryResultInfo item in conn.Query<queryResultInfo>(sqlCount, info))
                    {
                        result = item;
                        break;
                    }
                }
            }
            catch (Exception error)
            {
                LogHelper.NotesToFile("GetSaleMasterInfoNorvaNoTime:" + error.Message);
            }
            finally
            {
                DbUtils.Close();
            }

            return result;
        }

        /// <summary>
        /// Uses the same filters as the paged overload except Note3 and Cardno, with no limit and
        /// no totals. It loads every matching top-level bill, numbered from 1.
        /// </summary>
        public static void GetSaleMasterInfoNorvaNoTime(queryInfo info, ObservableCollection<saleMasterInfo> list)
        {
            list.Clear();

            try
            {
                string strSql = @"SELECT c.vipname as vipName,u.UserName as sydy,F.description as timeIntervalName, a.* FROM t_sale_master a 
                                left join t_member c on a.vipid = c.vipid left join t_shopuser u 
                                on a.UserID=u.UserID and a.ShopID=u.ShopID 
                                left join t_shoptimeinterval F ON a.timeintervalid=F.timeintervalId 
                                and a.shopid=F.shopid where 1>0 ";

                if (info.UserID > 0)
                {
                    strSql += " AND a.UserID = @UserID ";
                }

                if (!string.IsNullOrWhiteSpace(info.MinDate))
                {
                    strSql += " AND a.MasterDate >= @MinDate";
                }

                if (!string.IsNullOrWhiteSpace(info.MaxDate))
                {
                    strSql += " AND a.MasterDate <= @MaxDate";
                }

                if (!string.IsNullOrWhiteSpace(info.Note))
                {
                    strSql += " AND (a.Note = @Note OR a.MasterID LIKE '%' || @Note || '%')";
                }

                if (!string.IsNullOrWhiteSpace(info.Note2))
                {
                    strSql += " AND a.HandNo = @Note2";
                }

                if (info.TypeFlag != 0)
                {
                    strSql += " AND a.TypeFlag = @TypeFlag";
                }

                strSql += " AND a.ParentID = 0 ";
                strSql += " ORDER BY a.ID DESC ";

                SQLiteConnection conn = DbUtils.getConnection();

                int cnt = 1;
                foreach (saleMasterInfo item in conn.Query<saleMasterInfo>(strSql, info))
                {
                    item.Seq = cnt;
                    list.Add(item);
                    cnt++;
                }
            }
            catch (Exception error)
            {
                LogHelper.NotesToFile("GetSaleMasterInfoNorvaNoTime:" + error.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        #endregion

        // 获取销售记录单据的商品资料
        public static void GetSaleDetailInfo(long sid, long masterID, ObservableCollection<saleDetailInfo> SaleDetailList)
        {
            // Cleared before the try, so a failed query leaves the collection empty or holding
            // only the lines read before the error.
            SaleDetailList.Clear();
            try
            {
                // Lines are filtered by both shop and bill, while the memo query below filters
                // only by masterID.
                string detailSql = "select * from sale_detail where shopid=@sid and masterid=@masterID";

                SQLiteConnection conn = DbUtils.getConnection();
                int serial = 1;
                foreach (saleDetailInfo info in conn.Query<saleDetailInfo>(detailSql, new { sid = sid, masterID = masterID }))
                {
                    info.Seq = serial;
                    SaleDetailList.Add(info);
                    serial++;
                }

                // Left joins add the verifier's name, the return reason text matched per shop, the
                // employee name and the item name from t_shopconst. A missing lookup leaves that
                // column empty without dropping the memo.
                string memoSql = @"select m.* 
                              ,u1.UserName as verifydy
                              , rr.description as return_reasoname 
                              ,u.EmployeeName as eName
                              ,t1.itemname as itemnoname  from sale_memo m LEFT JOIN t_shopuser u ON m.userid = u.UserID 
                              LEFT JOIN t_shopuser u1 on m.verifyid = u1.UserID
                              LEFT JOIN t_returnreason rr on m.sp_reason = rr.reasonid and m.ShopID =rr.ShopID
                              left join t_shopconst t1 on m.ShopID = t1.ShopID and m.itemno = t1.itemno where m.masterid=@masterID; ";

                // All memos for the bill are read once into a list, so each line is matched in
                // memory rather than with one query per line.
                List<saleMemoInfo> memos = new List<saleMemoInfo>();
                foreach (saleMemoInfo info in conn.Query<saleMemoInfo>(memoSql, new { masterID = masterID }))
                {
                    memos.Add(info);
                }
                foreach (var item in SaleDetailList)
                {
                    // A memo belongs to a line when its DetailID equals the line's ID (the checkout
                    // saves it so). A line with no matching memo keeps an empty SaleMemoList.
                    var saleMemos = memos.FindAll((x) => x.MasterID == item.MasterID && x.DetailID == item.ID);
                    foreach(var memo in saleMemos)
                    {
                        // Memos are appended to the SaleMemoList of line objects just read from
                        // the query.
                        item.SaleMemoList.Add(memo);
                    }
                    
                }
            }
            catch (Exception error)
            {
                LogHelper.NotesToFile("GetSaleDetailInfo:" + error.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// Reads lines by masterID alone, with no shop filter, and returns a new list. On error,
        /// the list holds whatever lines were read before the failure.
        /// </summary>
        public static List<saleDetailInfo> GetSaleDetailInfo(long masterID)
        {
            List<saleDetailInfo> list = new List<saleDetailInfo>();
            try
            {
                string detailSql = "select * from sale_detail where masterID=@masterID";
                SQLiteConnection conn = DbUtils.getConnection();

                foreach (saleDetailInfo info in conn.Query<saleDetailInfo>(detailSql, new { masterID = masterID }))
                {
                    // dt is called with each line's ProductID and SPID. A non-null result is
                    // indexed, and its first element supplies SubTypeID and PayAmount, cast to int
                    // and decimal for servetype and serveamt. A null result leaves both fields as
                    // read, and a failed cast ends the loop through the catch.
                    dynamic serve = dt(info.ProductID, info.SPID);
                    if (serve != null)
                    {
                        info.servetype = (int)serve[0].SubTypeID;
                        info.serveamt = (decimal)serve[0].PayAmount;
                    }
                    list.Add(info);
                }
            }
            catch (Exception error)
            {
                LogHelper.NotesToFile("GetSaleDetailInfo:" + error.Message);
            }
            finally
            {
                // The connection is closed here even after an error, and the list built so far is
                // still returned.
                DbUtils.Close();
            }
            return list;
        }

    }
}
