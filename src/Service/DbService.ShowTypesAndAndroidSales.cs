/*
 * Reads and writes the local database rows used by the pad/Android side: table lookups, the set of
 * categories shown on the pad, and bill master, detail and memo records. Each method gets a
 * connection from DbUtils.getConnection, runs SQL text fetched by key from the "AndroidSql"
 * resource section, logs any exception and calls DbUtils.Close in finally. Failure results differ
 * by method: null, an empty or partial result, false, or nothing at all. The insert methods write
 * IDs returned by the database back onto the objects passed in.
 */
using ZalroDex.Controls;
using ZalroDex.Entity;
using Dapper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Windows;

namespace ZalroDex.Service
{
    /// <summary>
    /// 数据库服务
    /// </summary>
    public partial class DbService : BaseService
    {
        private static object lockObj = new object();

        /// <summary>
        /// 根据桌台编号获取桌台信息 
        /// </summary>
        public static List<tableInfo> QueryTableInfos(string ids)
        {
            List<tableInfo> tables = new List<tableInfo>();
            try
            {
                // The ids text is placed into the {0} slot of the stored query, so the caller
                // supplies it already in the form the SQL expects.
                string sql = string.Format(ResourceUtil.GetItem("AndroidSql", "QueryTableInfos"), ids);
                var connection = DbUtils.getConnection();
                var tableInfos = connection.Query<tableInfo>(sql);
                foreach (var table in tableInfos)
                {
                    tables.Add(table);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("《根据桌台编号获取桌台信息》错误信息为：" + ex.Message);
                // A failed query returns null rather than an empty list, so callers can tell an
                // error (null) from no matching tables (empty).
                tables = null;
            }
            finally
            {
                DbUtils.Close();
            }
            return tables;
        }
        /// <summary>
        /// 查询所有分类显示信息
        /// </summary>
        public static List<T> GetShowAllTypeSetData<T>()
        {
            List<T> typelist = new List<T>();
            try
            {
                // BrandID is appended to the end of the stored SQL text, so that query must end
                // exactly where the brand value belongs.
                string sql = ResourceUtil.GetItem("AndroidSql", "GetAppType") + AppConfigSetting.BrandID;
                var connection = DbUtils.getConnection();
                var rows = connection.Query<T>(sql);
                foreach (var row in rows)
                {
                    typelist.Add(row);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("《查询所有分类显示信息》错误信息为：" + ex.Message);
                // Like QueryTableInfos, an error yields null, while no rows yields an empty list.
                typelist = null;
            }
            finally
            {
                DbUtils.Close();
            }
            return typelist;
        }
        /// <summary>
        /// 删除分类显示信息
        /// </summary>
        public static void DelAllShowType()
        {
            try
            {
                string sql = ResourceUtil.GetItem("AndroidSql", "DelAllShowType");
                var connection = DbUtils.getConnection();
                // Exceptions are only logged, so the caller gets no sign that the delete failed.
                connection.Execute(sql);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("《删除分类显示信息》错误信息为：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 保存为本地分类
        /// </summary>
        public static void SaveAllShowTypeSet(List<typeInfo> list)
        {
            // A null or empty list returns before any connection is opened, so Close is not called
            // on this path.
            if (list == null)
                return;
            if (list.Count <= 0)
                return;
            try
            {
                var connection = DbUtils.getConnection();
                // Each entity runs the same insert with its properties bound as Dapper parameters.
                // If one fails, the loop stops, and rows inserted before it are not undone here.
                foreach (typeInfo ent in list)
                {
                    string sql = ResourceUtil.GetItem("AndroidSql", "InsertAndroidType");
                    connection.Execute(sql, ent);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("《保存为本地分类》错误信息为：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 查询是否属于PAD端显示的分类
        /// </summary>
        public static bool CheckIsShowType(long typeid)
        {
            bool isshowtype = false;
            try
            {
                // BrandID fills {0} and typeid fills {1} in the stored query.
                string sql = string.Format(ResourceUtil.GetItem("AndroidSql", "CheckIsShowType"), AppConfigSetting.BrandID, typeid);
                object result = null;
                var connection = DbUtils.getConnection();
                result = connection.ExecuteScalar(sql);
                if (result != null)
                {
                    // The scalar is read as a count. Any value above zero means the category is
                    // shown, while null or zero falls through to false.
                    if (Convert.ToInt32(result) > 0)
                    {
                        // Returning from inside try still runs finally, so the connection is
                        // closed on this path too.
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // ex.ToString is logged here, so the log also records the stack trace, unlike the
                // other methods.
                LogHelper.NotesToFile("《查询是否属于PAD端显示的分类》错误信息为：" + ex.ToString());
            }
            finally
            {
                DbUtils.Close();
            }
            return isshowtype;
        }
        /// <summary>
        /// 查询PAD端分类ID列表
        /// </summary>
        public static string GetShowTypeList()
        {
            string idliststring = "";
            try
            {
                string sql = string.Format(ResourceUtil.GetItem("AndroidSql", "GetShowTypeIDs"), AppConfigSetting.BrandID);
                var connection = DbUtils.getConnection();
                var shownList = connection.Query<typeInfo>(sql);
                foreach (var show in shownList)
                {
                    // IDs are joined with a trailing comma. For example, rows 3 and 7 build
                    // "3,7,". An error mid-loop leaves whatever was built so far.
                    idliststring += show.ID.ToString() + ",";
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("《查询PAD端分类ID列表》错误信息为：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            if (idliststring.Length > 0)
            {
                // Drops the trailing comma, so "3,7," becomes "3,7". With no rows the result stays
                // an empty string.
                idliststring = idliststring.Substring(0, idliststring.Length - 1);
            }
            return idliststring;
        }
        /// <summary>
        /// 插入账单数据
        /// </summary>
        public static bool InsertAndroidSaleMasterInfo(saleMasterInfo info)
        {
            // Rejects a null bill or a blank BillNo without touching the database.
            if (info == null || string.IsNullOrWhiteSpace(info.BillNo))
            {
                return false;
            }
            try
            {
                var connection = DbUtils.getConnection();
                // ExecuteScalar returns the first column of the first row the insert SQL yields,
                // parsed as the new ID. If it returns null, info.ID is left unchanged and the
                // method still reports true.
                object ob = connection.ExecuteScalar(ResourceUtil.GetItem("AndroidSql", "InsertAndroidSaleMaster"), info);
                if (ob != null)
                    info.ID = int.Parse(ob.ToString());
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("《插入账单数据》错误信息为：" + ex.Message);
                // Besides logging, the user sees a localized error message box before false is
                // returned.
                CMessageBox.Show(LangModel.getResString(5701));
                return false;
            }
            finally
            {
                DbUtils.Close();
            }
            return true;
        }
        /// <summary>
        /// 插入账单流水表数据
        /// </summary>
        public static bool InsertAndroidSaleDetailInfo(List<saleDetailInfo> info)
        {
            // A null list throws here, because this check is outside the try. An empty list
            // returns false.
            if (info.Count <= 0)
            {
                return false;
            }
            try
            {
                var connection = DbUtils.getConnection();
                foreach (var item in info)
                {
                    // An unset CreateTime (DateTime's default value) is filled with GetNow before
                    // the row is written.
                    if (item.CreateTime == default(DateTime))
                    {
                        item.CreateTime = GetNow();
                    }
                    object ob = connection.ExecuteScalar(ResourceUtil.GetItem("AndroidSql", "InsertAndroidSaleMasterDetail"), item);
                    if (ob != null)
                    {
                        item.ID = int.Parse(ob.ToString());
                    }
                    else
                    {
                        // A null scalar only logs a message with no detail. The loop continues and
                        // the method can still return true.
                        LogHelper.NotesToFile("《插入账单数据》错误信息为：");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("《插入账单数据》错误信息为：" + ex.Message);
                // Items inserted before the exception stay in the database and keep their new IDs,
                // even though false is returned.
                CMessageBox.Show(LangModel.getResString(5702));
                return false;
            }
            finally
            {
                DbUtils.Close();
            }
            return true;
        }
        /// <summary>
        /// 通过子单ID账单ID获取本地账单数据（APP专用）
        /// </summary>
        public static saleMasterInfo GetAndroidSaleMasterInfo(long sid, string billno)
        {
            // Starts from a fresh empty object, so no match or an error returns an empty instance,
            // never null.
            saleMasterInfo info = new saleMasterInfo();
            try
            {
                var connection = DbUtils.getConnection();
                // sid and billno are bound by name to the query's parameters.
                var saleMasterInfos = connection.Query<saleMasterInfo>(ResourceUtil.GetItem("AndroidSql", "AndroidGetMasterInfo"), new { sid = sid, billno = billno });
                foreach (var item in saleMasterInfos)
                {
                    // If several rows match, the last one read is the one returned.
                    info = item;
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("《通过子单ID账单ID获取本地账单数据（APP专用）》错误信息为：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return info;
        }
        /// <summary>
        /// 通过账单ID查询所有账单数据
        /// </summary>
        public static List<saleDetailInfo> GetAndroidSaleDetailInfoWithMemo(long masterID)
        {
            // On an exception, whatever details were already added are returned, so the list may
            // be partial or lack memos.
            List<saleDetailInfo> list = new List<saleDetailInfo>();
            try
            {
                var connection = DbUtils.getConnection();
                var saleDetailInfos = connection.Query<saleDetailInfo>(ResourceUtil.GetItem("AndroidSql", "AndroidGetSaleDetail"), new { masterid = masterID });
                foreach (var item in saleDetailInfos)
                {
                    list.Add(item);
                }
                List<saleMemoInfo> memos = new List<saleMemoInfo>();
                // All memos of the bill are loaded in one query and then matched to details in
                // memory, instead of querying once per detail.
                var saleMemoInfos = connection.Query<saleMemoInfo>(ResourceUtil.GetItem("AndroidSql", "GetAllSaleDetailMemo"), new { masterid = masterID });
                foreach (var item in saleMemoInfos)
                {
                    memos.Add(item);
                }
                foreach (var detail in list)
                {
                    // A memo is attached only when both IDs match. For example, detail 12 of
                    // master 5 gets memos with DetailID 12 and MasterID 5.
                    List<saleMemoInfo> detailMemos = memos.FindAll(c => c.DetailID == detail.ID && c.MasterID == detail.MasterID);
                    foreach (saleMemoInfo memo in detailMemos)
                    {
                        detail.SaleMemoList.Add(memo);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("《通过账单ID查询所有账单数据》错误信息为：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return list;
        }
        /// <summary>
        /// 插入账单备注数据
        /// </summary>
        public static void InsertAndroidSaleDetailMemoInfo(List<saleDetailInfo> info)
        {
            // As in InsertAndroidSaleDetailInfo, a null list throws outside the try, and an empty
            // list returns at once.
            if (info.Count <= 0)
            {
                return;
            }
            try
            {
                var connection = DbUtils.getConnection();
                foreach (var item in info)
                {
                    foreach (var memo in item.SaleMemoList)
                    {
                        // Each memo is inserted as it stands. Its detail and master IDs are not
                        // copied from the item here, so they carry whatever the caller assigned.
                        // Any error stops the remaining inserts and is only logged.
                        connection.Execute(ResourceUtil.GetItem("AndroidSql", "InserAndroidSaleDetailtMemo"), memo);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("《插入账单备注数据》错误信息为：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
    }
}
