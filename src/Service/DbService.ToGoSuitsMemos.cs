/*
 * Reads and writes SQLite rows for take-out orders (TOGOFLOW), set-meal groups and their dishes,
 * memos, and the take-out staff list, with Dapper mapping @-parameters to object properties of the
 * same name. Each method gets a connection from DbUtils.getConnection, runs one statement or one
 * statement per list item, and calls DbUtils.Close in finally, so Close runs on success and on
 * failure. Exceptions are caught and logged. Some methods also show a message box, and callers
 * then get defaults such as 0, an empty list or an unchanged object. Loaders clear the caller's
 * collection before querying, so a failed query can leave it empty or partly filled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZalroDex.Entity;
using ZalroDex.Utils;
using System.Data;
using System.Data.SQLite;
using System.Windows;
using Dapper;
using ZalroDex.Controls;


namespace ZalroDex.Service
{
    public partial class DbService : BaseService
    {

        /// <summary>
        /// ID is not in the column list, so the database assigns it, and info.ID is not set
        /// afterwards.
        /// </summary>
        public static void InsertToGoFlow(togoflowInfo info)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();

                // Errors are only logged, so a failed insert leaves no row and the caller is not told.
                conn.Execute("INSERT INTO TOGOFLOW(MasterID,Name,Mobile,Address,ToGoUser,Remark,BillNo,RRAmt,CreateTime,Status,Spell,FID) VALUES(@MasterID,@Name,@Mobile,@Address,@ToGoUser,@Remark,@BillNo,@RRAmt,@CreateTime,@Status,@Spell,@FID)", info);

            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("InsertToGoFlow" + ex.Message);

            }
            finally
            {
                // Runs whether the insert succeeded or threw, so the connection is released either
                // way.
                DbUtils.Close();
            }
        }

        /// <summary>
        /// Writes the same twelve columns that InsertToGoFlow writes. Unlike the insert, a failure
        /// here also shows a message box besides the log entry.
        /// </summary>
        public static void UpdateToGoFlow(togoflowInfo info)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();

                // ID is the key and is never changed here. If no row has that ID, nothing is
                // updated and no error is raised.
                conn.Execute("UPDATE TOGOFLOW SET MasterID=@MasterID,Name=@Name,Mobile=@Mobile,Address=@Address,ToGoUser=@ToGoUser,Remark=@Remark,BillNo=@BillNo,RRAmt=@RRAmt,CreateTime=@CreateTime,Status=@Status,Spell=@Spell,FID=@FID WHERE ID=@ID", info);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("UpdateToGoFlow" + ex.Message);
                CMessageBox.Show("更新外卖单失败！");

            }
            finally
            {
                DbUtils.Close();
            }
        }

        public static void UpdatePayTime(long masterid)
        {
            try
            {
                // datetime() with no arguments is SQLite's current UTC time as 'YYYY-MM-DD
                // HH:MM:SS' text. Every row with this MASTERID is stamped, not just one.
                string sql = "UPDATE togoflow SET PAYTIME=datetime() WHERE MASTERID = @MASTERID";
                SQLiteConnection conn = DbUtils.getConnection();
                conn.Execute(sql, new { MASTERID = masterid });
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("UpdatePayTime" + ex.Message);
                CMessageBox.Show("更新支付时间失败！");


            }
            finally
            {
                DbUtils.Close();
            }
        }

        public static void UpdatePayMoneyInfo(long masterid, decimal mnopay,decimal mrealmoney)
        {
            try
            {
                // ZFPOS receives mnopay and SFPOS receives mrealmoney. Every row sharing the
                // MASTERID gets the same pair.
                string sql = "UPDATE togoflow SET ZFPOS=@ZFPOS,SFPOS=@SFPOS WHERE MASTERID = @MASTERID";
                SQLiteConnection conn = DbUtils.getConnection();
                conn.Execute(sql, new { ZFPOS = mnopay, SFPOS = mrealmoney, MASTERID = masterid });
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("UpdatePayMoneyInfo" + ex.Message);
                CMessageBox.Show("更新支付时间失败！");


            }
            finally
            {
                DbUtils.Close();
            }
        }

        public static void UpdateStatus(long masterid, int status)
        {
            try
            {
                // This writes the SELLSTATUS column, not the Status column that UpdateToGoFlow
                // sets, and it restamps ADDTIME with the current UTC time.
                string sql = "UPDATE TOGOFLOW SET SELLSTATUS=@SELLSTATUS,ADDTIME=datetime() WHERE MASTERID = @MASTERID";

                SQLiteConnection conn = DbUtils.getConnection();
                conn.Execute(sql, new { SELLSTATUS = status, MASTERID = masterid });
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("UpdateStatus" + ex.Message);

                CMessageBox.Show("更新账单状态失败！");
            }
            finally
            {
                DbUtils.Close();
            }
        }

        public static void UpdateBillPrnNums(long masterid)
        {
            try
            {
                // The increment happens inside one SQL statement, so no read-then-write gap exists
                // in this method. If PRNNUMS is NULL, NULL+1 stays NULL in SQLite.
                string sql = "UPDATE togoflow SET  PRNNUMS=PRNNUMS+1 WHERE MASTERID=@MASTERID";
                SQLiteConnection conn = DbUtils.getConnection();
                conn.Execute(sql, new { MASTERID = masterid });
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("UpdateBillPrnNums" + ex.Message);
                CMessageBox.Show("更新账单打印次数失败！");


            }
            finally
            {
                DbUtils.Close();
            }
        }

        public static int GetBillPrnNums(long masterid)
        {
            int result = 0;
            try
            {
                string sql = "SELECT PRNNUMS FROM togoflow WHERE MASTERID=@MASTERID";
                SQLiteConnection conn = DbUtils.getConnection();
                // ExecuteScalar yields null when no row matches and the first row's value when
                // several do.
                object obj = conn.ExecuteScalar(sql, new { MASTERID = masterid });

                // A NULL column arrives as DBNull, which passes this check. int.Parse then fails,
                // the catch logs it, and 0 is returned, the same as for a missing row.
                if (obj != null)
                    result = int.Parse(obj.ToString());

            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetBillPrnNums" + ex.Message);

            }
            finally
            {
                DbUtils.Close();
            }
            return result;
        }


        /// <summary>
        /// 取套餐商品
        /// </summary>

        public static void GetSuitInfo(long productid, List<suitInfo> suitList)
        {
            // Cleared before the try, so if the query fails the caller gets an empty or partly
            // filled list.
            suitList.Clear();
            try
            {

                SQLiteConnection conn = DbUtils.getConnection();
                foreach (var suit in conn.Query<suitInfo>("SELECT * FROM suitInfo WHERE ProductID=@suitid", new { suitid = productid }))
                {
                    suitList.Add(suit);

                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetSuitInfo" + ex.Message);

            }
            finally
            {
                DbUtils.Close();
            }

        }

        public static void GetAllSuitInfo(List<suitInfo> suitList)
        {
            suitList.Clear();
            try
            {

                SQLiteConnection conn = DbUtils.getConnection();
                // Returns every suitInfo row except the one whose ID is -1000. No ORDER BY is
                // given, so the order is whatever SQLite returns.
                foreach (var suit in conn.Query<suitInfo>("SELECT * FROM suitInfo WHERE ID!=-1000;", new { suitid = -1000 }))
                {
                    suitList.Add(suit);

                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetAllSuitInfo" + ex.Message);

            }
            finally
            {
                DbUtils.Close();
            }
        }

        public static void GetSuitInfo(long productid, ObservableCollection<suitInfo> suitList)
        {
            suitList.Clear();
            try
            {

                SQLiteConnection conn = DbUtils.getConnection();
                // Counter for the in-memory renumbering described below.
                int i = 1;
                // iSort is renumbered 1, 2, 3… in stored iSort order, so gaps or duplicates in
                // the stored iSort do not show up.
                foreach (var suit in conn.Query<suitInfo>("SELECT * FROM suitInfo WHERE ProductID=@suitid ORDER BY iSort", new { suitid = productid }))
                {
                    // Only the in-memory objects change. The new numbers reach the table only if
                    // the items are later passed to UpdateSuitInfo, which writes iSort by ID.
                    suit.iSort = i;
                    suitList.Add(suit);
                    i++;

                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetSuitInfo" + ex.Message);

            }
            finally
            {
                DbUtils.Close();
            }
        }

        public static void GetSuitProductInfo(long productid, List<suitProductInfo> suitProdList)
        {
            suitProdList.Clear();
            try
            {

                SQLiteConnection conn = DbUtils.getConnection();
                // Rows come from suitDishInfo filtered by MealProductID and are mapped onto
                // suitProductInfo by column name.
                foreach (var dish in conn.Query<suitProductInfo>("SELECT * FROM suitDishInfo WHERE MealProductID=@suitid", new { suitid = productid }))
                {
                    suitProdList.Add(dish);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetSuitProductInfo" + ex.Message);

            }
            finally
            {
                DbUtils.Close();
            }

        }


        /// <summary>
        /// 取指定组的商品
        /// </summary>
        public static List<suitProductInfo> GetSuitProdctInfo(int groupID)
        {
            // A fresh list is always returned, so the caller never gets null; on failure it is
            // empty or holds the rows read before the error.
            List<suitProductInfo> suitProducts = new List<suitProductInfo>();
            try
            {

                SQLiteConnection conn = DbUtils.getConnection();
                // Filters on SuitID, whereas GetSuitProductInfo filters on MealProductID.
                foreach (var dish in conn.Query<suitProductInfo>("SELECT * FROM suitDishInfo WHERE SuitID=@groupID", new { groupID = groupID }))
                {

                    suitProducts.Add(dish);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetSuitProdctInfo" + ex.Message);

            }
            finally
            {
                DbUtils.Close();
            }
            return suitProducts;
        }


        /// <summary>
        /// 取所有套餐商品
        /// </summary>
        public static List<suitProductInfo> GetAllSuitProdctInfo()
        {
            List<suitProductInfo> suitProducts = new List<suitProductInfo>();
            try
            {

                SQLiteConnection conn = DbUtils.getConnection();
                // Returns all suitDishInfo rows except those with SuitID -1000.
                foreach (var dish in conn.Query<suitProductInfo>("SELECT * FROM suitDishInfo WHERE SuitID!=@groupID", new { groupID = -1000 }))
                {
                    suitProducts.Add(dish);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetAllSuitProdctInfo" + ex.Message);

            }
            finally
            {
                DbUtils.Close();
            }
            return suitProducts;
        }
        /// <summary>
        /// 查询组商品网格集成
        /// </summary>
        public static List<productInfo> QuerySuitProducts(int suitID,long spid)
        {
            List<productInfo> products = new List<productInfo>();
            try
            {

                SQLiteConnection conn = DbUtils.getConnection();
                // Both conditions must hold: the row's productid equals spid and its suitid equals
                // suitID.
                foreach (var product in conn.Query<productInfo>("SELECT * FROM productInfo WHERE productid=@productid and suitid=@suitid", new { productid = spid, suitid = suitID }))
                {

                    products.Add(product);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("QuerySuitProducts" + ex.Message);

            }
            finally
            {
                DbUtils.Close();
            }
            return products;
        }

        public static void GetSuitProdctInfo(int groupID, ObservableCollection<suitProductInfo> productList)
        {
            // Cleared first so the bound collection shows only this group. Each Add raises a
            // CollectionChanged notification, so a bound view updates once per row.
            productList.Clear();
            try
            {

                SQLiteConnection conn = DbUtils.getConnection();
                foreach (var dish in conn.Query<suitProductInfo>("SELECT * FROM suitDishInfo WHERE SuitID=@groupID", new { groupID = groupID }))
                {
                    productList.Add(dish);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetSuitProdctInfo" + ex.Message);

            }
            finally
            {
                DbUtils.Close();
            }
        }

        public static void InsertMemoInfo(memoInfo info)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();

                // AUTOID comes from the caller and is not generated here. GetTableLastID returns a
                // table's current maximum AUTOID.
                conn.Execute("INSERT INTO MEMO(AUTOID,MEMODATA,ADDTIME,SID,EMPID) VALUES(@AUTOID,@MEMODATA,@ADDTIME,@SID,@EMPID);", info);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("InsertMemoInfo" + ex.Message);

            }
            finally
            {
                DbUtils.Close();
            }
        }

        public static void UpdateMemoInfo(memoInfo info)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();

                // Rows are matched by AUTOID alone, not by SID. Setting AUTOID to its own value
                // leaves the key unchanged.
                conn.Execute("UPDATE MEMO SET AUTOID=@AUTOID, MEMODATA=@MEMODATA, ADDTIME=@ADDTIME, SID=@SID, EMPID=@EMPID WHERE AUTOID=@AUTOID;", info);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("UpdateMemoInfo" + ex.Message);

            }
            finally
            {
                DbUtils.Close();
            }
        }

        public static int DeleteMemoInfo(long spid, long memoid)
        {
            // Starts at 1 and drops to 0 only if the statement throws. Deleting zero rows still
            // returns 1.
            int result = 1;
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();

                // A memo is removed only when both the store ID and the memo ID match.
                conn.Query("DELETE FROM MEMO WHERE SID=@SID AND AUTOID=@AUTOID;", new { SID = spid, AUTOID = memoid });
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("DeleteMemoInfo" + ex.Message);
                result = 0;

            }
            finally
            {
                DbUtils.Close();
            }
            return result;
        }

        public static void GetToGoUserList(long sid, Dictionary<int, string> list)
        {
            // The dictionary is keyed by the numeric Keyid and maps to the display text in
            // Keyvalue.
            list.Clear();
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                // Only server-side rows for this store and type are read, and the row whose KEYID
                // is 'Key' is skipped.
                foreach (var param in conn.Query<Sysparms>("SELECT * FROM SYSPARMS WHERE type=@type AND storeid=@storeid AND isServer=1 AND KEYID !='Key'", new { type = Constants.ToGoUser_SET, storeid = sid }))
                {
                    // int.Parse throws on a non-numeric Keyid, and Dictionary.Add throws on a
                    // repeated key. Either one ends the loop, leaving the entries added so far.
                    list.Add(int.Parse(param.Keyid), param.Keyvalue);

                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetToGoUserList" + ex.Message);

            }
            finally
            {
                DbUtils.Close();
            }

            // The defaults apply only when nothing was loaded, either because no rows matched or
            // because the first row failed. If some entries were added before an error, no
            // defaults are added.
            if (!(list.Count > 0))
            {
                for (int i = 1; i <= 9; i++)
                {
                    // Keys run 1 to 9, and each value is the number followed by "号", for example 3
                    // → "3号".
                    list.Add(i, i.ToString() + "号");
                }
            }

        }

        /// <summary>
        /// Uses the same query as the dictionary overload but keeps whole Sysparms rows, so Keyid
        /// is not parsed and a non-numeric Keyid does not stop the load.
        /// </summary>
        public static void GetToGoUserList(long sid, ObservableCollection<Sysparms> list)
        {
            list.Clear();
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (var param in conn.Query<Sysparms>("SELECT * FROM SYSPARMS WHERE type=@type AND storeid=@storeid AND isServer=1 AND KEYID !='Key'", new { type = Constants.ToGoUser_SET, storeid = sid }))
                {
                    list.Add(param);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetToGoUserList" + ex.Message);

            }
            finally
            {
                DbUtils.Close();
            }

            if (!(list.Count > 0))
            {
                // The nine default entries are built only in memory and are never inserted. Their
                // fields match the query filter (store, type, isServer = 1), so they look like
                // loaded rows.
                for (int i = 1; i <= 9; i++)
                {
                    Sysparms si = new Sysparms();
                    si.Storeid = sid;
                    si.Keyid = i.ToString();

                    si.Keyvalue = i.ToString() + "号";

                    si.Type = Constants.ToGoUser_SET;
                    si.isServer = 1;
                    list.Add(si);
                }
            }

        }

        public static int GetTableLastID(string tablename)
        {
            int result = 0;
            try
            {
                // The table name is wrapped in double quotes with any inner quote doubled, so the
                // name is treated as one identifier and cannot end the quoting early.
                string sql = "SELECT MAX(AUTOID) FROM \"" + tablename.Replace("\"", "\"\"") + "\"";

                SQLiteConnection conn = DbUtils.getConnection();
                // On an empty table MAX gives NULL, which comes back as DBNull. int.Parse fails on
                // it and 0 is returned. For example, AUTOIDs 3 and 7 return 7.
                object obj = conn.ExecuteScalar(sql);

                if (obj != null)
                    result = int.Parse(obj.ToString());

            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetTableLastID" + ex.Message);

            }
            finally
            {
                DbUtils.Close();
            }
            return result;
        }


        public static void InsertSuitInfo(suitInfo info)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();

                // The INSERT produces no result set, so ExecuteScalar returns the value of the
                // SELECT: the rowid just inserted on this connection.
                object obj = conn.ExecuteScalar("INSERT INTO suitInfo(TRUID,suitid,suitName,memo,num,pcts,pro,suitType,sortIndex) VALUES(@TRUID,@suitid,@suitName,@memo,@num,@pcts,@pro,@suitType,@sortIndex); SELECT last_insert_rowid()", info);
                if (obj != null)
                {
                    // Copies the new rowid back into the caller's object. If parsing fails, the
                    // row is already inserted but ID keeps its old value.
                    info.ID = int.Parse(obj.ToString());
                }

            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("InsertSuitInfo" + ex.Message);

            }
            finally
            {
                DbUtils.Close();
            }
        }

        public static void UpdateSuitInfo(List<suitInfo> list)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();

                foreach (var p in list)
                {
                    // Each item is updated by its ID. An exception stops the loop, so items after
                    // the failing one are not written. An item whose ID matches no row changes
                    // nothing.
                    conn.Execute("UPDATE suitInfo SET ProductID=@ProductID,Name=@Name,MaxSelect=@MaxSelect,iSort=@iSort,Status=@Status,AppUpdateFlag=@AppUpdateFlag WHERE ID=@ID", p);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("UpdateSuitInfo" + ex.Message);

            }
            finally
            {
                DbUtils.Close();
            }
        }

        public static void InsertSuitProductInfo(List<suitProductInfo> list)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();

                foreach (var p in list)
                {
                    // One INSERT per item. If one insert throws, the remaining items in the list
                    // are skipped.
                    conn.Execute("INSERT INTO suitProductInfo(TRUID,productid,name,price,discount,memberPrice,suitid,status,isSuitGroup,num,disrate,groupid) VALUES(@TRUID,@PRODUCTID,@name,@price,@discount,@memberPrice,@suitid,@status,@isSuitGroup,@num,@disrate,@groupid);", p);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("InsertSuitProductInfo" + ex.Message);

            }
            finally
            {
                DbUtils.Close();
            }
        }


        public static void UpdateSuitProductInfo(List<suitProductInfo> list)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();

                foreach (var p in list)
                {
                    // Matched by ID like UpdateSuitInfo. iSort and the other listed columns are
                    // overwritten with the item's values.
                    conn.Execute("UPDATE suitProductInfo SET ProductID=@ProductID,SuitID=@SuitID,SpecID=@SpecID,Qty=@Qty,DefSelect=@DefSelect,MustSelect=@MustSelect,iSort=@iSort,PriceADD=@PriceADD,Status=@Status,AppUpdateFlag=@AppUpdateFlag WHERE ID=@ID", p);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("UpdateSuitProductInfo" + ex.Message);

            }
            finally
            {
                DbUtils.Close();
            }
        }

        public static void DeleteSuitProductInfo(List<suitProductInfo> list)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();

                foreach (var p in list)
                {
                    // Every row sharing this item's productid, groupid and suitid is removed, not
                    // just one. A failing delete stops the loop for the remaining items.
                    conn.Execute("DELETE FROM suitProductInfo WHERE productid=@PRODUCTID AND groupid=@GROUPID AND suitid=@SUITID", p);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("DeleteSuitProductInfo" + ex.Message);

            }
            finally
            {
                DbUtils.Close();
            }
        }
    }
}
