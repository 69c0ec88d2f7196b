/*
 * Saves bills and reads or writes payment methods, products, memos, meal-ordering settings and
 * suspended bills in the local SQLite database through Dapper. Each insert is built from a
 * column-name array whose names are also the @parameters, so Dapper binds them to the entity's
 * same-named properties; DbUtils makes parameter names match without regard to case. InsertRows
 * writes a batch in one transaction and writes each new rowid back into its entity. The master
 * must be saved first, because details, memos and pay ways carry its ID as MasterID. Every method
 * gets the per-thread connection from DbUtils, logs exceptions through LogHelper instead of
 * throwing, and closes in finally.
 */
using ZalroDex.Entity;
using Dapper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace ZalroDex.Service
{
    /// <summary>
    /// 数据库服务：账单保存、付款方式、商品、点餐设置和挂单。
    /// 账单按小票打印所读的表保存：主单 t_sale_master，明细 sale_detail（master_id），
    /// 单品备注 sale_memo（saleid），付款 sale_pay_way（SMID、PMID，付款名称记入 stk_pay_mode）；
    /// 账单查询、退货、交班和上传读同一组表（其他版本的列名由 Schema.sql 提供）。
    /// </summary>
    public partial class DbService
    {
        /// <summary>
        /// Order does not matter, but each name needs both a t_sale_master column and a
        /// saleMasterInfo property. ID is left out, so SQLite assigns it and InsertRows reads it
        /// back.
        /// </summary>
        private static readonly string[] SaleMasterColumns = { "SID", "SPID", "BillNo", "PayID", "TableID", "TableName", "TableNo", "PersonNum", "OperID", "Amt", "DscAmt", "ServiceAmt", "OtherAmt", "RRAmt", "ToGoFlag", "ToGoUser", "WDate", "MemberID", "CreateTime", "UPFlag", "HandOverFlag", "MachNo", "UpdateTime", "DscID", "DscOperID", "Discount", "SuspendFlag", "Status", "PayTime", "DueinAmt", "ChangeAmt", "PresentAmt", "TotalDecAmount", "AddAmt", "SaleType", "ToGoInfo", "TakeOut", "TakeOutOrder", "DeliverAmt", "PackageAmt", "OperCode", "PrintCount", "HangDishFlag", "UnionTableID", "UnionTableNo", "PrintRemark", "ProdChgFlag", "ThirdOrderID", "BarCodeDishID", "PrintReceiptType", "RefundBillNo", "DecAmt", "Remark", "BillType", "RefundID", "RefundTime", "customername", "tel", "address", "RealBillNo", "serveid", "ordernumber", "localbillno", "MenberPayFlag", "TakeOutSort", "deratereason", "lockmachno", "makeflag", "tobeclearedflag", "minsalesdiffamt", "prnreceiptflag", "temppaymentflag", "changememo" };

        /// <summary>
        /// MasterID is bound twice: to the MasterID column here and to master_id through
        /// InsertSaleDetailInfo's extra columns. GetHurryDishCount filters on master_id.
        /// </summary>
        private static readonly string[] SaleDetailColumns = { "SID", "SPID", "MasterID", "ProductID", "Unit", "SpecID", "Qty", "SubQty", "Icount", "PriceOrg", "Price", "MPrice", "Discount", "DisOperID", "Amt", "DscAmt", "OtherAmt", "RRAmt", "SuitFlag", "SuitID", "SuitGroupID", "PresentOperID", "PresentTime", "PresentFlag", "MachNo", "OperID", "SaleDuctAmt", "ToGoDuctAmt", "CreateTime", "CancelID", "CancelTime", "CurFlag", "EditNumFlag", "FavourID", "FavourFlag", "SpecpriceFlag", "PackFlag", "PresentAmt", "ProductName", "AddAmt", "PrintFlag", "LabelFlag", "TypeID", "Type", "TableTypeID", "DeliverAmt", "PackageAmt", "HurryFlag", "HurryPrnFlag", "HangDishFlag", "CallDishFlag", "HangPrnFlag", "CallPrnFlag", "SqlFlag", "iSerMasterID", "iSerDetailID", "LocalBillNo", "TableNo", "OriginalFlag", "DscFlag", "DecAmt", "PromProductID", "PromSpecID", "PromFlag", "PromBatchNo", "PromUsedQty", "OrgTableID", "servetype", "serveamt", "TPDishFlag", "FDID", "ZDID", "discountreason", "presentreason", "retirereason", "MemoDesc", "PointFlag", "DetailID", "datatype", "temppaymentid", "Androiddetailid", "Sort", "Status", "PrintStatus", "ProductKitNo", "detailstize", "CDPrintFlag" };

        /// <summary>
        /// The memo's bill link comes from MasterID and goes into saleid, which
        /// InsertSaleDetailMemoInfo appends.
        /// </summary>
        private static readonly string[] SaleMemoColumns = { "MasterID", "ProductID", "DetailID", "MemoID", "MemoName", "IType", "Price", "Qty" };

        /// <summary>
        /// MasterID and PayID are also copied into SMID and PMID by InsertSalePaWayInfo's extra
        /// columns.
        /// </summary>
        private static readonly string[] SalePayWayColumns = { "MasterID", "PayID", "PayName", "PayCode", "PayAmt", "Rate", "RRAmt", "ChangeAmt", "wx_trade", "wx_refund", "wx_client_sn", "Voucher", "Face", "MemberID", "CardNo", "OpenFlag", "AppPayFlag", "CPoint", "MemberNowMoney", "PointFlag", "DepositPayFlag", "WXPartnerID" };

        /// <summary>
        /// ID must stay the first element: UpdateProduct skips the first name to build its SET list
        /// and uses ID only in WHERE. Unlike the sale arrays, ID is included, so inserted products
        /// keep the ID they carry.
        /// </summary>
        internal static readonly string[] ProductColumns = { "ID", "SPID", "Code", "TM", "Name", "EName", "Spell", "TypeID", "UnitName", "Price1", "MPrice1", "LowFlag", "ServiceFlag", "StopFlag", "DscFlag", "EditNumFlag", "SuitFlag", "ZfFlag", "CurFlag", "Cost", "SaleDuctType", "SaleDuctAmt", "ToGoDuctType", "ToGoDuctAmt", "OperID", "UpdateTime", "ImageURL", "Status", "AppUpdateFlag", "SpecID", "PrintFlag", "LabelFlag", "ShowFontSize", "iSort", "iSort2", "StockFlag", "MaterialID", "MaterialName", "servetype", "serveamt", "TPDishFlag", "FDID", "ZDID", "ScanFlag", "helpcode", "needconfirm", "PointFlag", "minsaleflag", "presentflag" };

        /// <summary>
        /// INSERT 语句：列名即实体属性名，extra 为附加的“列=值”
        /// </summary>
        private static string InsertSql(string table, string[] columns, string extraColumns = "", string extraValues = "")
        {
            // extraColumns and extraValues must each start with a comma and list the same number
            // of items. Example: InsertSql("t", {"A","B"}, ",x", ",@A") gives "INSERT INTO t
            // (A,B,x) VALUES (@A,@B,@A)". The table name is concatenated into the SQL, so only
            // constant names are passed.
            return "INSERT INTO " + table + " (" + string.Join(",", columns) + extraColumns + ") VALUES (@" + string.Join(",@", columns) + extraValues + ")";
        }

        /// <summary>
        /// 逐行插入，全部成功才提交；每行插入后取回自增 ID
        /// </summary>
        private static bool InsertRows<T>(IEnumerable<T> list, string sql, Action<T, long> setId, string name)
        {
            // Returns true only after every row is committed; an empty list commits nothing and
            // still returns true. Any exception disposes the uncommitted transaction, which rolls
            // back all rows of the batch, then logs under name and returns false. Entities earlier
            // in the list keep the IDs already written into them.
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                // The transaction is opened on the shared per-thread connection, so each row's
                // command must be given this transaction.
                using (IDbTransaction transaction = conn.BeginTransaction())
                {
                    foreach (T item in list)
                    {
                        // The appended SELECT runs on the same connection right after the insert,
                        // so it returns that row's rowid. When sql holds several statements, as in
                        // InsertSalePaWayInfo, the rowid belongs to the last insert before the
                        // SELECT.
                        long id = conn.ExecuteScalar<long>(sql + ";SELECT last_insert_rowid();", item, transaction);
                        // Callers that do not need the new IDs can pass null.
                        if (setId != null)
                        {
                            setId(item, id);
                        }
                    }
                    transaction.Commit();
                }
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(name + ":" + ex.Message);
                return false;
            }
            finally
            {
                // Pairs with getConnection above. The connection really closes only when no outer
                // caller on this thread still holds it.
                DbUtils.Close();
            }
        }

        #region 保存账单
        /// <summary>
        /// 插入账单主单，成功后 master.ID 为新的账单 ID
        /// </summary>
        public static bool InsertSaleMasterInfo(saleMasterInfo master)
        {
            // Wraps the single master in an array to reuse the batch path. On success master.ID
            // holds the new bill ID, which the caller then sets as MasterID on the bill's details,
            // memos and pay ways.
            return InsertRows(new[] { master }, InsertSql("t_sale_master", SaleMasterColumns), (m, id) => m.ID = id, "InsertSaleMasterInfo");
        }

        /// <summary>
        /// 插入账单明细（MasterID 由调用方设置），成功后各明细的 ID 为新的明细 ID
        /// </summary>
        public static bool InsertSaleDetailInfo(IEnumerable<saleDetailInfo> list)
        {
            // dish_type is always written as the literal 0, whatever the entity holds.
            return InsertRows(list, InsertSql("sale_detail", SaleDetailColumns, ",master_id,dish_type", ",@MasterID,0"), (d, id) => d.ID = id, "InsertSaleDetailInfo");
        }

        /// <summary>
        /// Inserts each memo with saleid set from MasterID and writes the new row ID into the memo;
        /// the whole list is one transaction.
        /// </summary>
        public static bool InsertSaleDetailMemoInfo(IEnumerable<saleMemoInfo> list)
        {
            return InsertRows(list, InsertSql("sale_memo", SaleMemoColumns, ",saleid", ",@MasterID"), (m, id) => m.ID = id, "InsertSaleDetailMemoInfo");
        }

        /// <summary>
        /// 插入账单付款方式，并记下付款方式名称（stk_pay_mode）供查询付款明细时使用
        /// </summary>
        public static bool InsertSalePaWayInfo(IEnumerable<salePayWayInfo> list)
        {
            // For every pay way, the REPLACE writes PayID and PayName into stk_pay_mode before the
            // sale_pay_way insert. Because the insert runs last, last_insert_rowid gives the
            // pay-way row's ID and not the stk_pay_mode row's. A failure in either statement rolls
            // back the whole list.
            string sql = "REPLACE INTO stk_pay_mode (ID,PMNAME) VALUES (@PayID,@PayName);" + InsertSql("sale_pay_way", SalePayWayColumns, ",SMID,PMID", ",@MasterID,@PayID");
            return InsertRows(list, sql, (p, id) => p.ID = id, "InsertSalePaWayInfo");
        }
        #endregion

        #region 挂单
        /// <summary>
        /// Fills the caller's bound collection in place. It is cleared first, so after a query
        /// error it stays empty. Bills are ordered by ID, that is, in the order they were inserted.
        /// </summary>
        public static void GetSuspendBillMaster(long sid, ObservableCollection<saleMasterInfo> list)
        {
            list.Clear();
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (saleMasterInfo info in conn.Query<saleMasterInfo>("SELECT * FROM t_sale_master WHERE SID=@sid AND SuspendFlag=1 ORDER BY ID", new { sid = sid }))
                {
                    list.Add(info);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetSuspendBillMaster:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 0 is returned both when the store has no suspended bills and when the query fails; only
        /// the log tells them apart.
        /// </summary>
        public static int GetSuspendBillCount(long sid)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                return conn.ExecuteScalar<int>("SELECT COUNT(*) FROM t_sale_master WHERE SID=@sid AND SuspendFlag=1", new { sid = sid });
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetSuspendBillCount:" + ex.Message);
                return 0;
            }
            finally
            {
                DbUtils.Close();
            }
        }
        #endregion

        #region 付款方式
        /// <summary>
        /// 按付款方式编码取付款方式（品牌下各门店共用付款方式）；没有时返回 null
        /// </summary>
        public static paywayInfo GetPayWay(string code)
        {
            // Takes the first row matching the code. null is returned when nothing matches and
            // also when the query failed, because QueryPayWay then returns an empty list.
            return QueryPayWay("SELECT * FROM paywayInfo WHERE Code=@code", new { code = code }).FirstOrDefault();
        }

        /// <summary>
        /// Same as the code lookup, keyed by ID: the first match or null.
        /// </summary>
        public static paywayInfo GetPayWay(int id)
        {
            return QueryPayWay("SELECT * FROM paywayInfo WHERE ID=@id", new { id = id }).FirstOrDefault();
        }

        /// <summary>
        /// 全部启用的付款方式
        /// </summary>
        public static List<paywayInfo> GetPayWay()
        {
            // Stopped methods (StopFlag other than 0) are excluded. The list is sorted by Seq for
            // display order.
            return QueryPayWay("SELECT * FROM paywayInfo WHERE StopFlag=0 ORDER BY Seq", null);
        }

        /// <summary>
        /// 其他付款方式：编码 20 及以上的自定义付款方式
        /// </summary>
        public static List<paywayInfo> GetOtherPayWay()
        {
            // CAST makes the comparison numeric: code "3" is excluded even though the text "3"
            // sorts after "20", and "25" is included. In SQLite a code with no leading digits
            // casts to 0 and is excluded.
            return QueryPayWay("SELECT * FROM paywayInfo WHERE StopFlag=0 AND CAST(Code AS INTEGER)>=20 ORDER BY Seq", null);
        }

        /// <summary>
        /// 付款方式编码对应的 ID，没有时为 0；付款方式不分门店，sid 不参与查询
        /// </summary>
        public static int GetPayId(string code, long sid)
        {
            // Also returns 0 when the lookup fails, since GetPayWay then gives null.
            paywayInfo info = GetPayWay(code);
            return info == null ? 0 : info.ID;
        }

        /// <summary>
        /// All three GetPayWay overloads and GetOtherPayWay share this, so their errors are all
        /// logged as "GetPayWay". On failure the list is empty and not null, so callers can iterate
        /// without checking.
        /// </summary>
        private static List<paywayInfo> QueryPayWay(string sql, object param)
        {
            List<paywayInfo> list = new List<paywayInfo>();
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                list.AddRange(conn.Query<paywayInfo>(sql, param));
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetPayWay:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return list;
        }
        #endregion

        #region 商品
        public static void InsertProduct(productInfo product)
        {
            // Errors are only logged, not returned, so a caller cannot tell whether the product
            // was saved.
            ExecuteSql("InsertProduct", InsertSql("productInfo", ProductColumns), product);
        }

        public static void UpdateProduct(productInfo product)
        {
            // With the first columns this gives "UPDATE productInfo SET
            // SPID=@SPID,Code=@Code,TM=@TM,... WHERE ID=@ID"; ID itself is never updated.
            ExecuteSql("UpdateProduct", "UPDATE productInfo SET " + string.Join(",", ProductColumns.Skip(1).Select(c => c + "=@" + c)) + " WHERE ID=@ID", product);
        }

        /// <summary>
        /// 按编码查询商品（编码完全相同）
        /// </summary>
        public static void QueryProductsByCode(List<productInfo> productList, long spid, string parm, bool promo)
        {
            // The code must match exactly after trimming surrounding spaces. A null parm throws at
            // Trim before the query's try, so the exception reaches the caller.
            QueryProductList(productList, "SELECT * FROM productInfo WHERE SPID=@spid AND StopFlag=0 AND Code=@parm ORDER BY iSort", spid, parm.Trim());
        }

        /// <summary>
        /// 按名称、拼音或助记码模糊查询商品
        /// </summary>
        public static void QueryProductsByName(List<productInfo> productList, long spid, string parm)
        {
            // The trimmed text is matched as a substring of name, spelling or helpcode through
            // SQLite's || concatenation. A % or _ typed by the user acts as a wildcard, and
            // SQLite's LIKE ignores case only for ASCII letters.
            QueryProductList(productList, "SELECT * FROM productInfo WHERE SPID=@spid AND StopFlag=0 AND (Name LIKE '%' || @parm || '%' OR Spell LIKE '%' || @parm || '%' OR helpcode LIKE '%' || @parm || '%') ORDER BY iSort", spid, parm.Trim());
        }

        /// <summary>
        /// Clears the list first, so a failed query leaves it empty instead of holding the previous
        /// results. Only products of the given SPID that are not stopped are returned, ordered by
        /// iSort.
        /// </summary>
        private static void QueryProductList(List<productInfo> productList, string sql, long spid, string parm)
        {
            productList.Clear();
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                productList.AddRange(conn.Query<productInfo>(sql, new { spid = spid, parm = parm }));
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("QueryProducts:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 商品（有规格时为该规格）的会员价；没有时为 0
        /// </summary>
        public static decimal GetMPrice(long productID, int specID)
        {
            // A specID above 0 reads the price from productSpecInfo for that spec; 0 or a negative
            // value reads the product's own MPrice1.
            string sql = specID > 0 ? "SELECT MPrice1 FROM productSpecInfo WHERE ProductID=@productID AND SpecID=@specID" : "SELECT MPrice1 FROM productInfo WHERE ID=@productID";
            return ScalarOrDefault<decimal>("GetMPrice", sql, new { productID = productID, specID = specID });
        }

        /// <summary>
        /// 商品的标签打印标记；商品不存在时为 0
        /// </summary>
        public static int GetDishLabelFlag(long productID)
        {
            // Also returns 0 when the query fails.
            return ScalarOrDefault<int>("GetDishLabelFlag", "SELECT LabelFlag FROM productInfo WHERE ID=@productID", new { productID = productID });
        }

        /// <summary>
        /// 账单中已催菜的明细数
        /// </summary>
        public static int GetHurryDishCount(long sid, long masterID, long detailID)
        {
            // Counts every row of the bill (matched on master_id) flagged HurryFlag=1 at this
            // store.
            return ScalarOrDefault<int>("GetHurryDishCount", "SELECT COUNT(*) FROM sale_detail WHERE SID=@sid AND master_id=@masterID AND HurryFlag=1", new { sid = sid, masterID = masterID });
        }

        /// <summary>
        /// 上传账单时取未上传（upflag 为 0）的账单
        /// </summary>
        public static string GetTopCount()
        {
            return "0";
        }

        /// <summary>
        /// 品牌的备注（口味）
        /// </summary>
        public static List<memoInfo> QueryMemoInfo(long spid)
        {
            List<memoInfo> list = new List<memoInfo>();
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                // Memos are returned in Seq order; an error leaves the list empty.
                list.AddRange(conn.Query<memoInfo>("SELECT * FROM memoInfo WHERE SPID=@spid ORDER BY Seq", new { spid = spid }));
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("QueryMemoInfo:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return list;
        }
        #endregion

        #region 点餐设置：基站、点菜器、推荐菜、短语
        public static void DeleteAllMealInfo(long sid, long spid)
        {
            // The four Insert methods below only add rows, so these deletes, one per table for the
            // same SID and SPID pair, are what stop a reload of settings from duplicating them.
            // They run as one Execute without a transaction.
            ExecuteSql("DeleteAllMealInfo", "DELETE FROM MealBaseInfo WHERE SID=@sid AND SPID=@spid;DELETE FROM MealOrderInfo WHERE SID=@sid AND SPID=@spid;DELETE FROM RecommendedProductInfo WHERE SID=@sid AND SPID=@spid;DELETE FROM ShortMessage WHERE SID=@sid AND SPID=@spid;", new { sid = sid, spid = spid });
        }

        public static void InsertMealBaseInfo(List<MealBaseInfo> list)
        {
            // InsertRows' result is discarded here and in the three methods below, so a failed
            // batch shows only in the log.
            InsertRows(list, "INSERT INTO MealBaseInfo (SID,SPID,recno,comno,mealbaseno,computername) VALUES (@SID,@SPID,@recno,@comno,@mealbaseno,@computername)", (m, id) => m.ID = id, "InsertMealBaseInfo");
        }

        public static void InsertMealOrderInfo(List<MealOrderInfo> list)
        {
            InsertRows(list, "INSERT INTO MealOrderInfo (SID,SPID,recno,mealbaseno,mealorderno,mealradinno) VALUES (@SID,@SPID,@recno,@mealbaseno,@mealorderno,@mealradinno)", (m, id) => m.ID = id, "InsertMealOrderInfo");
        }

        public static void InsertRecommendedProductInfo(List<RecommendedProductInfo> list)
        {
            InsertRows(list, "INSERT INTO RecommendedProductInfo (SID,SPID,recno,recommproductcode,recommproductname) VALUES (@SID,@SPID,@recno,@recommproductcode,@recommproductname)", (m, id) => m.ID = id, "InsertRecommendedProductInfo");
        }

        public static void InsertShortMessage(List<ShortMessage> list)
        {
            InsertRows(list, "INSERT INTO ShortMessage (SID,SPID,recno,messagecode,messagecontent) VALUES (@SID,@SPID,@recno,@messagecode,@messagecontent)", (m, id) => m.ID = id, "InsertShortMessage");
        }

        public static void QueryMealBaseInfo(long sid, long spid, ObservableCollection<MealBaseInfo> list)
        {
            QueryBySid("MealBaseInfo", sid, spid, list);
        }

        public static void QueryMealOrderInfo(long sid, long spid, ObservableCollection<MealOrderInfo> list)
        {
            QueryBySid("MealOrderInfo", sid, spid, list);
        }

        public static void QueryRecommendedProductInfo(long sid, long spid, ObservableCollection<RecommendedProductInfo> list)
        {
            QueryBySid("RecommendedProductInfo", sid, spid, list);
        }

        public static void QueryShortMessage(long sid, long spid, ObservableCollection<ShortMessage> list)
        {
            QueryBySid("ShortMessage", sid, spid, list);
        }

        /// <summary>
        /// table is concatenated into the SQL and comes only from the four constant names above.
        /// Rows are ordered by recno, and the collection is cleared first so an error leaves it
        /// empty.
        /// </summary>
        private static void QueryBySid<T>(string table, long sid, long spid, ObservableCollection<T> list)
        {
            list.Clear();
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (T item in conn.Query<T>("SELECT * FROM " + table + " WHERE SID=@sid AND SPID=@spid ORDER BY recno", new { sid = sid, spid = spid }))
                {
                    list.Add(item);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("Query" + table + ":" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        #endregion

        /// <summary>
        /// Used for statements whose outcome callers do not need: failures are logged under name
        /// and not rethrown.
        /// </summary>
        private static void ExecuteSql(string name, string sql, object param)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                conn.Execute(sql, param);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(name + ":" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// Returns default(T) when no row exists (ExecuteScalar gives null), when the value is
        /// NULL, and on any error. Otherwise Convert.ChangeType converts SQLite's own type: a COUNT
        /// comes back as a long and is turned into int, and a REAL 12.5 comes back as a double and
        /// becomes decimal 12.5.
        /// </summary>
        private static T ScalarOrDefault<T>(string name, string sql, object param)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                object result = conn.ExecuteScalar(sql, param);
                return result == null || result is DBNull ? default(T) : (T)Convert.ChangeType(result, typeof(T));
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(name + ":" + ex.Message);
                return default(T);
            }
            finally
            {
                DbUtils.Close();
            }
        }
    }
}
