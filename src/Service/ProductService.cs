/*
 * Stores and applies the product sort mode and the custom per-product order in the local SQLite
 * database. The sort mode lives in Sysparms under PRODUCT_SORTBY; GetProductSortSql reads it and,
 * for the two custom modes, returns an order-by clause over productsortInfo. Each database method
 * takes the connection from DbUtils, logs and swallows exceptions, and closes through DbUtils in
 * finally. Filling in missing sort rows is handed to CompareSynVersion.UpdateProductSort2Info.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using Dapper;
using ZalroDex.Entity;

namespace ZalroDex.Service
{
    /// <summary>
    /// 商品排序：排序方式为系统参数 PRODUCT_SORTBY，自定义顺序在 productsortInfo 表
    /// </summary>
    public class ProductService
    {
        public static string GetProductSortBy(long sid)
        {
            Sysparms param = DbService.GetParams(sid, Constants.PRODUCT_SORTBY);
            // A store with no saved mode gets an empty string, which GetProductSortSql treats as
            // no custom order.
            return param == null ? "" : param.Keyvalue;
        }

        public static void SetProductSortBy(long sid, string sortBy)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                // replace into overwrites a row that clashes on the table's unique key instead of
                // failing.
                conn.Execute("replace into Sysparms(Storeid,Keyid,Keyvalue,Type) values(@Storeid,@Keyid,@Keyvalue,@Type)", new Sysparms(sid, Constants.PRODUCT_SORTBY, sortBy));
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("SetProductSortBy:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 商品查询的排序子句：自定义排序（999888、998999）按 productsortInfo 的顺序，其余不另排序
        /// </summary>
        public static string GetProductSortSql(string sort)
        {
            if (string.IsNullOrEmpty(sort))
            {
                sort = GetProductSortBy(GlobalData.SID);
            }
            if (sort == "999888" || sort == "998999")
            {
                // The leading space lets the caller append the clause directly; the query must
                // name productInfo, and a product with no sort row gets NULL, which SQLite orders
                // first.
                return " order by (select Sort from productsortInfo where productsortInfo.productId = productInfo.ID)";
            }
            return "";
        }

        public static List<productSortInfo> GetProductSort2Info(long spid)
        {
            List<productSortInfo> list = new List<productSortInfo>();
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                // Columns are aliased to the productSortInfo property names for Dapper; on an
                // error the list comes back empty.
                list.AddRange(conn.Query<productSortInfo>("select spID as SPID,productId as ProductID,Sort from productsortInfo where spID=@spid", new { spid }));
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetProductSort2Info:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return list;
        }

        /// <summary>
        /// 保存自定义顺序
        /// </summary>
        public static void InsertProductSortInfo(IEnumerable<productSortInfo> list)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (productSortInfo p in list)
                {
                    // Without a transaction, rows written before an exception stay saved.
                    conn.Execute("replace into productsortInfo (spID,productId,Sort) values(@SPID,@ProductID,@Sort)", p);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("InsertProductSortInfo:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 公司的商品还没有顺序的，排在已有顺序之后
        /// </summary>
        public static void InsertProductSortInfo(long spid)
        {
            CompareSynVersion.UpdateProductSort2Info(DbService.QueryProducts(spid, false));
        }

        /// <summary>
        /// 同步下来的商品补上顺序
        /// </summary>
        public static void UpdateProductSort(List<productInfo> list)
        {
            // Only products of the current GlobalData.SPID are passed on.
            CompareSynVersion.UpdateProductSort2Info(list.Where(p => p.SPID == GlobalData.SPID).ToList());
        }
    }
}
