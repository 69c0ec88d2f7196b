/*
 * Keeps the hot-sale product list in the SQLite table produg_gradehot_jhs and synchronises it with
 * the server. The reads and the bulk delete filter by GlobalData.SID and GlobalData.CompanyID,
 * while the update, flag update and id-list delete match on id alone. Each method that touches the
 * database opens the connection through DbUtils, closes it in finally, and logs exceptions raised
 * in its try rather than throwing. Rows with a nonzero appupdateflag are pending:
 * UploadHotSaleProducts sends them and, per successful result entry, clears the flag and sets the
 * id or deletes the row. CheckProductHotList and GetServerTopSalesProduct only fetch server data
 * and return it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using System.Data.SQLite;
using ZalroDex.Entity;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using ZalroDex.Utils;

namespace ZalroDex.Service
{
    public class HotSaleProductService : BaseService
    {
        /// <summary>
        // 获取本地热销商品数据
        /// </summary>
        /// <returns></returns>
        public static List<t_product_hot_Model> GetProductHotSale()
        {
            List<t_product_hot_Model> hot = new List<t_product_hot_Model>();
            try
            {
                string sql = @"SELECT main.id as id ,main.sid as sid , main.comid as comid , main.productid as productid ," +
                       @"main.hotsaletype as hotsaletype , main.createtime as createtime , main.updatetime as updatetime" +
                       @",main.spid,main.code,main.name,main.price1,main.isort,main.status,main.saleqty,main.macno,main.operid,main.appupdateflag" +
                       @" FROM produg_gradehot_jhs main where main.sid = @sid and main.comid = @comid and ifnull(main.status, 0) <> -1";
                        // Ordering by id matches GetProductByHotSale, so both lists come back in
                        // the same sequence.
                        sql += @" order  by id asc ";
                SQLiteConnection conn = DbUtils.getConnection();
                // Only rows for the current SID and comid are returned, less those removed on the
                // screen (status -1, kept until their upload deletes them).
                foreach (var m in conn.Query<t_product_hot_Model>(sql, new { sid = GlobalData.SID, comid = GlobalData.CompanyID }))
                {
                    hot.Add(m);
                }
            }
            catch (Exception ex)
            {
                // On a failure the error is logged and an empty list is returned.
                FileHelper.NotesToFile("获取失败" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return hot;
        }

        /// <summary>
        // 插入本地热销商品数据
        /// </summary>
        /// <returns></returns>
        public static void InsertProductHotSale(List<t_product_hot_Model> list)
        {
            // An empty list returns without opening the connection, and a null list throws here,
            // outside the try.
            if (list.Count <= 0)
            {
                return ;
            }
            try
            {
                string sql = @"INSERT INTO produg_gradehot_jhs(sid,spid,productid,code,name,price1,isort,status,saleqty,macno,operid,createtime,updatetime,appupdateflag) VALUES (@sid,@spid,@productid,@code,@name,@price1,@isort,@status,@saleqty,@macno,@operid,@createtime,@updatetime,@appupdateflag)";
                SQLiteConnection conn = DbUtils.getConnection();
                // Rows are written one by one with no transaction, so a failure logs and stops the
                // loop while the rows before it stay inserted.
                foreach (t_product_hot_Model m in list)
                {
                    conn.Execute(sql, m);
                }
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("获取失败" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }


        /// <summary>
        // 更新本地热销商品数据
        /// </summary>
        /// <returns></returns>
        public static void UpdateProductHotSale(List<t_product_hot_Model> list)
        {
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                // Matches on id alone and rewrites every listed column from the model, including
                // sid, while comid is left unchanged.
                string sql = @"UPDATE produg_gradehot_jhs SET sid=@sid,spid=@spid,productid=@productid,code=@code,name=@name,price1=@price1,isort=@isort,status=@status,saleqty=@saleqty,macno=@macno,operid=@operid,createtime=@createtime,updatetime=@updatetime,appupdateflag=@appupdateflag WHERE id=@id";
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (t_product_hot_Model m in list)
                {
                    // As in the insert, rows before a failing one stay updated.
                    conn.Execute(sql, m);
                }
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("获取失败" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// Returns the full productInfo rows for the hot-sale entries, in hot-sale id order.
        /// </summary>
        public static List<productInfo> GetProductByHotSale()
        {
            List<productInfo> hot = new List<productInfo>();
            try
            {
                // The inner join drops any hot-sale row whose product is not in productInfo; rows
                // removed on the screen (status -1) are not shown.
                string sql = @"SELECT p.* FROM produg_gradehot_jhs main INNER JOIN productInfo p ON main.productid=p.ID where main.comid= @comid and main.sid= @sid and ifnull(main.status, 0) <> -1";
                sql += @" order by main.id asc ";
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (var m in conn.Query<productInfo>(sql, new { sid = GlobalData.SID, comid = GlobalData.CompanyID }))
                {
                    hot.Add(m);
                }
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("获取失败" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return hot;
        }

        /// <summary>
        /// Returns the rows awaiting upload in creation order, and UploadHotSaleProducts relies on
        /// this order to pair each row with the server's result entry at the same index. A NULL
        /// appupdateflag makes the comparison NULL in SQLite, so such rows are left out, while
        /// status -1 rows are included.
        /// </summary>
        public static List<t_product_hot_Model> QueryLocalAddHotSaleProduct()
        {
            List<t_product_hot_Model> list = new List<t_product_hot_Model>();
            try
            {
                string sql = @"select * from produg_gradehot_jhs where appupdateflag <> 0 and comid = @comid and sid = @sid order by createtime ASC";
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (t_product_hot_Model m in conn.Query<t_product_hot_Model>(sql, new { sid = GlobalData.SID, comid = GlobalData.CompanyID }))
                {
                    list.Add(m);
                }
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("获取失败" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return list;
        }
        /// <summary>
        /// 更新新增热销商品标记
        /// </summary>
        /// <param name="newid"></param>
        /// <param name="orgid"></param>
        public static void UpdateHotSaleProductUpFlag(String newid, String orgid)
        {
            try
            {
                // Setting the server id and clearing the flag together takes the row out of the
                // pending set that QueryLocalAddHotSaleProduct returns.
                string sql = @"UPDATE produg_gradehot_jhs SET id = @newid, appupdateflag = 0 WHERE id = @orgid";
                SQLiteConnection conn = DbUtils.getConnection();
                conn.Query(sql, new { newid, orgid });
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("获取失败" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 删除热销商品
        /// </summary>
        /// <param name="list"></param>
        public static void DeleteHotSaleProducts(String list)
        {
            try
            {
                // For example, "5,7," splits to ["5","7"], and Dapper expands the array so the
                // statement becomes id in with one parameter per element.
                string[] ids = list.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                string sql = @"DELETE FROM produg_gradehot_jhs WHERE id in @ids;";
                SQLiteConnection conn = DbUtils.getConnection();
                conn.Query(sql, new { ids });
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("获取失败" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 删除热销商品
        /// </summary>
        public static void DeleteHotSaleProducts()
        {
            try
            {
                // Removes every row for the current store and company, including ones still
                // pending upload.
                string sql = @"DELETE FROM produg_gradehot_jhs where comid = @comid and sid = @sid;";
                SQLiteConnection conn = DbUtils.getConnection();
                conn.Query(sql, new { sid = GlobalData.SID, comid = GlobalData.CompanyID });
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("获取失败" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
        /// <summary>
        /// 热销商品上传服务器
        /// </summary>
        public static void UploadHotSaleProducts()
        {
            // The helper closes the connection before this method continues, and each later flag
            // update or delete opens and closes it again.
            List<t_product_hot_Model> hotlist = QueryLocalAddHotSaleProduct();
            if (hotlist.Count <= 0)
            {
                return;
            }
            try
            {
                string t = SystemTableEnum.HOT_SALE_PROUDCT;
                string product_json = JsonConvert.SerializeObject(hotlist);
                String urlReturn = ClientSynRequest.TableUpdate(t, product_json, "", "");
                if (!string.IsNullOrWhiteSpace(urlReturn))
                {
                    // Unlike the download methods, this parse uses the default serializer
                    // settings.
                    JObject resObj = (JObject)JsonConvert.DeserializeObject(urlReturn);
                    if (resObj[Constants.APP_DATASET_RESULTKEY] != null && !string.IsNullOrWhiteSpace((resObj[Constants.APP_DATASET_RESULTKEY]).ToString()))
                    {
                        JArray resJsonArray = (JArray)resObj[Constants.APP_DATASET_RESULTKEY];
                        // i walks the result array in step with hotlist and also rises for failed
                        // entries, so result n always answers row n. A result array longer than
                        // hotlist throws, which is caught and logged after the earlier rows were
                        // already updated.
                        int i = 0;
                        string delids = "";
                        foreach (JObject obj in resJsonArray)
                        {
                            // Failed entries are left untouched with their flag still set, so the
                            // next upload sends them again.
                            if (ClientSynRequest.isSuccess(obj))
                            {
                                // For example, rows 11 (flag 1), 12 (flag 2) and 13 (flag 3) all
                                // succeed, with new id 501 for row 11. Row 11 becomes id 501 with
                                // flag 0, row 13 keeps id 13 with flag 0, and row 12 is collected
                                // for deletion.
                                if (hotlist[i].appupdateflag != 2)
                                {
                                    String orgId = hotlist[i].id.ToString();
                                    // Without a new-master-id value in the result entry,
                                    // Constants.RESULT_SUCCESS is written as the id.
                                    string newId = obj[Constants.APP_DATASET_NEMASTERID] == null || string.IsNullOrWhiteSpace(obj[Constants.APP_DATASET_NEMASTERID].ToString()) ? Constants.RESULT_SUCCESS : (obj[Constants.APP_DATASET_NEMASTERID]).ToString();
                                    if (hotlist[i].appupdateflag == 3)
                                    {
                                        newId = orgId;
                                    }
                                    UpdateHotSaleProductUpFlag(newId, orgId);
                                }
                                else
                                {
                                    delids += hotlist[i].id.ToString() + ",";
                                }

                            }
                            i++;
                        }
                        // Deletions are batched into one comma-separated call after the loop, for
                        // example "12," trimmed to "12".
                        if (delids.Length > 0)
                        {
                            delids = delids.TrimEnd(',');
                            DeleteHotSaleProducts(delids);
                        }
                    }
                    else
                    {
                        // A missing or blank result value only logs, and no local row changes.
                        FileHelper.NotesToFile("热销商品添加修改" + resObj[Constants.APP_DATASET_RESULTKEY]);
                    }
                }
            }
            catch (Exception ex)
            {
                FileHelper.NotesToFile("获取失败" + ex.Message);
            }
        }

        /// <summary>
        /// With increment set, it downloads only server rows newer than the latest local update
        /// time; otherwise the minimum time is empty. The parsed list is returned, not stored.
        /// </summary>
        public static List<t_product_hot_Model> CheckProductHotList(bool increment)
        {

            List<t_product_hot_Model> mp = new List<t_product_hot_Model>();
            try
            {
                string table = SystemTableEnum.HOT_SALE_PROUDCT;
                String minmodifytime = "";
                if (increment)
                {
                    minmodifytime = DbService.GetMaxUpdateTime(table);
                }
                String urlReturn = ClientSynRequest.TableDown(table, minmodifytime);
                if (!string.IsNullOrWhiteSpace(urlReturn))
                {
                    JObject resObj = (JObject)JsonConvert.DeserializeObject(urlReturn, ClientSynRequest.JsonSeriSetting);
                    if (resObj[Constants.APP_DATASET_RESULTKEY] != null && !string.IsNullOrWhiteSpace((resObj[Constants.APP_DATASET_RESULTKEY]).ToString()))
                    {
                        mp = JsonConvert.DeserializeObject<List<t_product_hot_Model>>((resObj[Constants.APP_DATASET_RESULTKEY]).ToString());

                    }

                }

            }
            catch (Exception ex)
            {
                // Callers can tell a failure (null) from an empty download (an empty list).
                mp = null;
                FileHelper.NotesToFile("获取热销商品失败" + ex.Message);
            }
            return mp;
        }
        /// <summary>
        /// 从服务器获取热销商品
        /// </summary>
        /// <returns></returns>
        public static BusinessResult GetServerTopSalesProduct(queryInfo info)
        {
            // bl becomes true only when the server reports success, and the list may still be
            // empty. On a server failure msg carries the result value. On an exception, including
            // a null info, msg carries the exception message and the list is empty.
            bool bl = false;
            string msg = "";
            List<t_product_hot_Model> mp = new List<t_product_hot_Model>();
            try
            {
                Dictionary<String, String> dics = new Dictionary<string, string>();
                dics.Add(Constants.QUERY_MINDATE, info.MinDate);
                dics.Add(Constants.QUERY_MAXDATE, info.MaxDate);
                dics.Add(Constants.QUERY_COUNT, info.Count.ToString());
                string posturl = Constants.SERVER_URL + "/product_sel_tophotsale.action";
                String urlReturn = ClientSynRequest.CyHttpRequest(posturl, dics, 0);
                if (!string.IsNullOrWhiteSpace(urlReturn))
                {
                    JObject resObj = (JObject)JsonConvert.DeserializeObject(urlReturn, ClientSynRequest.JsonSeriSetting);
                    if (ClientSynRequest.isSuccess(resObj))
                    {
                        bl = true;
                        if (resObj[Constants.APP_DATASET_RESULTKEY] != null && !string.IsNullOrWhiteSpace((resObj[Constants.APP_DATASET_RESULTKEY]).ToString()))
                        {
                            mp = JsonConvert.DeserializeObject<List<t_product_hot_Model>>((resObj[Constants.APP_DATASET_RESULTKEY]).ToString());
                        }
                    }
                    else
                    {
                        if (resObj[Constants.APP_DATASET_RESULTKEY] != null)
                        {
                            msg = (resObj[Constants.APP_DATASET_RESULTKEY]).ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                FileHelper.NotesToFile("获取服务器失败" + ex.Message);
            }

            return new BusinessResult(bl, msg, mp);
        }
    }
}
