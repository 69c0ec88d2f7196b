/*
 * Keeps deliver-seat records in step between a remote service and the local SQLite table
 * deliver_seat. UpdateDeliverSeat posts the list as JSON, reads back a result array matched to the
 * list by position, copies each returned id into the matching item and rewrites the local rows
 * through UpdateLocalDeliverSeat. CheckIsExist and GetDeliverSeatInfo only read that table. Each
 * catch logs the error and returns a message, false, "" or null.
 */
using ZalroDex.Entity;
using ZalroDex.Utils;
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

namespace ZalroDex.Service
{
    public class DeliverSeatService
    {
        public string UpdateDeliverSeat(List<DeliverSeatInfo> list){
            // An empty list returns a fixed message without calling the service.
            if (!(list.Count > 0))
            {
                return Constants.NoDataNeedSave;
            }
            string backMessage = "";
            try
            {
                string path = Constants.deliver_seat;
                string postData = JsonConvert.SerializeObject(list);
                string result = ClientSynRequest.TableUpdate(path, postData, 0);
                if (string.IsNullOrWhiteSpace(result))
                {
                    return path + Constants.InterfaceNoData;
                }
                JObject jsonObject = (JObject)JsonConvert.DeserializeObject(result);
                JArray df_result = (JArray)jsonObject[Constants.APP_DATASET_RESULTKEY];  
                // i pairs each result entry with the list item at the same position, so the
                // service must return results in the order the items were sent.
                int i = 0;
                foreach (JToken item in df_result)
                {
                    JObject jsonObject2 = (JObject)(item);
                    if (ClientSynRequest.isSuccess(jsonObject2))
                    {
                        list[i].id = int.Parse(jsonObject2[Constants.APP_DATASET_NEMASTERID].ToString());
                        // Each success rewrites the whole list locally, not just item i; with two
                        // items the table is written twice, the first time before item 1 has its
                        // returned id.
                        bool b = UpdateLocalDeliverSeat(list);
                        if ( !b )
                        {
                            // A failed local write replaces any failure messages gathered so far
                            // instead of appending to them.
                            backMessage = Constants.UpdateDataFail;
                        }
                    }
                    else
                    {
                        // Failure messages are joined with ";", so two failures give "a;b;".
                        backMessage = backMessage + jsonObject2[Constants.APP_DATASET_MSG].ToString() + ";";
                    }
                    i++;
                } 
            }catch( Exception ex){
                backMessage = ex.Message;
                LogUtils.NotesToFile("UpdateDeliverSeat exception:"+ex.Message);
            }
            return backMessage;

        }
        public bool UpdateLocalDeliverSeat(IEnumerable<DeliverSeatInfo> list)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (var item in list)
                {
                    // replace into overwrites any existing row that conflicts on a unique key, so
                    // sending the same records again updates them; the properties name and status
                    // fill the columns name1 and state.
                    conn.Execute(@"replace into deliver_seat(id,code,sid,spid,name1,state)
                    values(@id,@code,@sid,@spid,@name,@status);", item);
                }
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile("UpdateLocalDeliverSeat异常：" + ex.Message);
                return false;
            }
            finally
            {
                DbUtils.Close();
            }
            LogUtils.NotesToFile("UpdateLocalDeliverSeat:成功");
            return true;
        }
        /// <summary>
        /// Returns one "op;&lt;code&gt;is exist!" fragment for each code already in the table, ""
        /// when none exists, and "" on error.
        /// </summary>
        public string CheckIsExist(IEnumerable<DeliverSeatInfo> list){
            try {
                string s = "";
                var conn = DbUtils.getConnection();
                foreach (var item in list){
                    string sql = "select count(1) num from deliver_seat where code=@code";
                    int number = conn.ExecuteScalar<int>(sql, new { code = item.code });
                    if (number > 0)
                    {
                        s += "op;"+item.code+"is exist!";
                    }
                }
                return s;
            }catch(Exception ex){
                LogUtils.NotesToFile("CheckIsExist异常：" + ex.Message);
                return "";
            }
        }
        /// <summary>
        /// The aliases map the columns name1 and state back to the properties name and status; no
        /// match gives an empty list, an error gives null.
        /// </summary>
        public List<DeliverSeatInfo> GetDeliverSeatInfo(long sid,long spid){
            try
            {
                // A sid or spid of 0 turns that filter off.
                string str = $"select id,code,type,sid,spid,name1 as name,name3,name4,state as status from deliver_seat where (sid={sid} or 0={sid}) and (spid={spid} or 0={spid}) ";
                var conn = DbUtils.getConnection();
                return conn.Query<DeliverSeatInfo>(str).ToList();
            }catch(Exception ex){
                LogUtils.NotesToFile("GetDeliverSeatInfo异常：" + ex.Message);
            }finally{
                DbUtils.Close();
            }
            return null;
        }
    }
}
