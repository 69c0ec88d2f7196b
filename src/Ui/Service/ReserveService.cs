/*
 * Wraps the server's reservation endpoints for the UI. It covers querying, saving, cancelling,
 * deleting and completing reservation bills, updating or resetting their dishes, and looking up
 * reserved tables. Every method follows one pattern: build a string-keyed parameter dictionary,
 * append an endpoint path to Constants.SERVER_URL, send the request through ClientSynRequest, then
 * parse the reply as a JObject and test it with ClientSynRequest.isSuccess. Results come back as a
 * BusinessResult holding a success flag, a message string and, for lookups, a payload. Exceptions
 * are caught, logged through LogHelper under a per-operation prefix, and returned as a failed
 * result whose message is the exception text, so callers check the flag instead of catching. The
 * class has no fields, so calls do not depend on one another.
 */
using ZalroDex.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace ZalroDex.Ui.Service
{
    public class ReserveService
    {
        /// <summary>
        /// Queries reservation bills filtered by date type, date range, status and code, and
        /// returns a t_reserve_master_Model list as the payload. The list starts empty and is
        /// replaced only when the server sends non-blank data. Callers therefore get an empty list,
        /// never null, on failure and on a success with no rows.
        /// </summary>
        public BusinessResult Query(int datetype, DateTime start, DateTime end, int status, string code)
        {
            // result stays false unless the reply passes isSuccess. data stays empty on success
            // and on a blank reply, so a false flag with an empty message means the server
            // returned nothing.
            bool result = false;
            string data = "";
            List<t_reserve_master_Model> List = new List<t_reserve_master_Model>();
            try
            {
                // The keys are the form field names the endpoint reads. Dictionary.Add throws on a
                // repeated key, so each name may appear only once.
                Dictionary<string, string> pm = new Dictionary<string, string>();
                pm.Add("datetype", datetype.ToString());
                // The range is widened to whole days: start is sent with its time written as
                // 00:00:00 and end with 23:59:59. For example, start and end both set to the same
                // day at 08:30 cover that entire day, and the 08:30 is ignored.
                pm.Add("start", start.ToString("yyyy-MM-dd 00:00:00"));
                pm.Add("end", end.ToString("yyyy-MM-dd 23:59:59"));
                pm.Add("status", status.ToString());
                pm.Add("code", code);

                string url = Constants.SERVER_URL + "/posnport/reserve/reserve_query.do";

                // The third argument is the progress text for the loading variant;
                // GetReserveTables shows the plain CyHttpRequest call without one.
                string returnWays = ClientSynRequest.CyHttpRequestLoading(url, pm, "数据加载中...");

                // A null, empty or whitespace reply skips parsing altogether and leaves a failed
                // result with an empty message.
                if (!string.IsNullOrWhiteSpace(returnWays))
                {
                    // The cast requires the reply to be a JSON object; any other shape throws and
                    // ends in the catch below, which reports the exception message.
                    JObject jo = (JObject)JsonConvert.DeserializeObject(returnWays, ClientSynRequest.JsonSeriSetting);

                    if (ClientSynRequest.isSuccess(jo))
                    {
                        result = true;
                        // data is checked both for absence and for blank text before
                        // deserializing, so a success reply without rows still counts as success.
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            // The rows are read with JsonSeriSettingNULL, while the reply envelope
                            // above is parsed with JsonSeriSetting.
                            List = JsonConvert.DeserializeObject<List<t_reserve_master_Model>>(jo["data"].ToString(), ClientSynRequest.JsonSeriSettingNULL);
                        }
                    }
                    else
                    {
                        // On a non-success reply, the server's returnInfo text becomes the message
                        // handed back to the UI.
                        data = jo["returnInfo"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message goes back to the caller; the full exception, including its
                // stack trace, is written to the log under the operation's prefix.
                data = ex.Message;
                LogHelper.NotesToFile("营业-查询预定单" + ex.ToString());
            }
            return new BusinessResult(result, data, List);
        }

        /// <summary>
        /// 取消预定
        /// </summary>
        /// <param name="master"></param>
        /// <returns></returns>
        public BusinessResult Cancel(t_reserve_master_Model master)
        {
            bool result = false;
            string data = "";
            try
            {
                Dictionary<string, string> pm = new Dictionary<string, string>();
                // Only the bill id is sent. Reading it from a null master throws inside the try,
                // so the call returns a failed result carrying the exception message instead of
                // throwing.
                pm.Add("billid", master.billid);

                string url = Constants.SERVER_URL + "/posnport/reserve/reserve_cancel.do";

                string returnWays = ClientSynRequest.CyHttpRequestLoading(url, pm, "数据处理中...");

                if (!string.IsNullOrWhiteSpace(returnWays))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(returnWays, ClientSynRequest.JsonSeriSetting);

                    if (ClientSynRequest.isSuccess(jo))
                    {
                        result = true;
                    }
                    else
                    {
                        data = jo["returnInfo"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                data = ex.Message;
                LogHelper.NotesToFile("营业-取消预定" + ex.ToString());
            }
            // Cancel has no payload; success is signalled only by the flag.
            return new BusinessResult(result, data);
        }


        /// <summary>
        /// 修改菜品
        /// </summary>
        /// <param name="billid"></param>
        public BusinessResult UpdateDetail(string billid,List<t_reserve_detail_Model> detailList)
        {
            bool result = false;
            string data = "";
            try
            {
                Dictionary<string, string> pm = new Dictionary<string, string>();
                pm.Add("billid", billid);
                // The whole detail list is serialized with default Json.NET settings into one json
                // field, sent alongside billid. A null list goes out as the text null, and an
                // empty list as an empty JSON array.
                pm.Add("json", JsonConvert.SerializeObject(detailList));

                string url = Constants.SERVER_URL + "/posnport/reserve/reserve_update_detail.do";

                string returnWays = ClientSynRequest.CyHttpRequestLoading(url, pm, "菜品修改中...");

                if (!string.IsNullOrWhiteSpace(returnWays))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(returnWays, ClientSynRequest.JsonSeriSetting);

                    if (ClientSynRequest.isSuccess(jo))
                    {
                        result = true;
                    }
                    else
                    {
                        data = jo["returnInfo"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                data = ex.Message;
                LogHelper.NotesToFile("营业-修改菜品" + ex.ToString());
            }
            return new BusinessResult(result, data);
        }

        /// <summary>
        /// 重置
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusinessResult ResetDetail(string billid)
        {
            bool result = false;
            string data = "";
            try
            {
                Dictionary<string, string> pm = new Dictionary<string, string>();
                // Only the bill id is sent. This uses its own reset endpoint and carries no detail
                // list, unlike UpdateDetail.
                pm.Add("billid", billid);

                string url = Constants.SERVER_URL + "/posnport/reserve/reserve_reset.do";

                string returnWays = ClientSynRequest.CyHttpRequestLoading(url, pm, "菜品重置中...");

                if (!string.IsNullOrWhiteSpace(returnWays))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(returnWays, ClientSynRequest.JsonSeriSetting);

                    if (ClientSynRequest.isSuccess(jo))
                    {
                        result = true;
                    }
                    else
                    {
                        data = jo["returnInfo"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                data = ex.Message;
                LogHelper.NotesToFile("营业-预定单菜品重置" + ex.ToString());
            }
            return new BusinessResult(result, data);
        }


        /// <summary>
        /// 删除预定单
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusinessResult Delete(string billid)
        {
            bool result = false;
            string data = "";
            try
            {
                Dictionary<string, string> pm = new Dictionary<string, string>();
                // Delete calls an endpoint separate from Cancel's and, like it, returns only the
                // flag and message.
                pm.Add("billid", billid);

                string url = Constants.SERVER_URL + "/posnport/reserve/reserve_delete.do";

                string returnWays = ClientSynRequest.CyHttpRequestLoading(url, pm, "删除预定中...");

                if (!string.IsNullOrWhiteSpace(returnWays))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(returnWays, ClientSynRequest.JsonSeriSetting);

                    if (ClientSynRequest.isSuccess(jo))
                    {
                        result = true;
                    }
                    else
                    {
                        data = jo["returnInfo"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                data = ex.Message;
                LogHelper.NotesToFile("营业-删除预定单" + ex.ToString());
            }
            return new BusinessResult(result, data);
        }

        /// <summary>
        /// 保存预定单
        /// </summary>
        /// <param name="master"></param>
        public BusinessResult Save(t_reserve_master_Model master)
        {
            bool result = false;
            string data = "";
            // Stays null unless the server returns non-blank data, so a save that succeeds can
            // still yield a null payload.
            t_reserve_master_Model newMaster = null;
            try
            {
                Dictionary<string, string> pm = new Dictionary<string, string>();
                // The entire master model is sent as JSON in a single json field, using default
                // serializer settings.
                pm.Add("json", JsonConvert.SerializeObject(master));

                string url = Constants.SERVER_URL + "/posnport/reserve/reserve_save.do";

                string returnWays = ClientSynRequest.CyHttpRequestLoading(url, pm, "预定单保存中...");

                if (!string.IsNullOrWhiteSpace(returnWays))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(returnWays, ClientSynRequest.JsonSeriSetting);

                    if (ClientSynRequest.isSuccess(jo))
                    {
                        result = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            // Deserialized with default settings rather than JsonSeriSettingNULL,
                            // which the list lookups use. The result is a new object built from
                            // the server's reply, not the master that was passed in.
                            newMaster = JsonConvert.DeserializeObject<t_reserve_master_Model>(jo["data"].ToString());
                        }
                    }
                    else
                    {
                        data = jo["returnInfo"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                data = ex.Message;
                LogHelper.NotesToFile("营业-预定保存"+ex.ToString());
            }
            return new BusinessResult(result, data, newMaster);
        }

        /// <summary>
        /// 预定单完成
        /// </summary>
        /// <param name="master"></param>
        /// <returns></returns>
        public BusinessResult Complete(t_reserve_master_Model master)
        {
            bool result = false;
            string data = "";
            try
            {
                Dictionary<string, string> pm = new Dictionary<string, string>();
                // Sends only master.billid to the same endpoint as the string overload below, so
                // both overloads issue the same request for the same id. A null master fails
                // inside the try and returns a failed result.
                pm.Add("billid", master.billid);

                string url = Constants.SERVER_URL + "/posnport/reserve/reserve_complete.do";

                string returnWays = ClientSynRequest.CyHttpRequestLoading(url, pm, "操作进行中...");

                if (!string.IsNullOrWhiteSpace(returnWays))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(returnWays, ClientSynRequest.JsonSeriSetting);
                    if (ClientSynRequest.isSuccess(jo))
                    {
                        result = true;
                    }
                    else
                    {
                        data = jo["returnInfo"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                data = ex.Message;
                LogHelper.NotesToFile("营业-预定单完成" + ex.ToString());
            }
            return new BusinessResult(result, data);
        }

        /// <summary>
        /// 预定单完成
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusinessResult Complete(string billid)
        {
            bool result = false;
            string data = "";
            try
            {
                Dictionary<string, string> pm = new Dictionary<string, string>();
                // Same request, log prefix and result shape as the model overload, but takes the
                // id directly.
                pm.Add("billid", billid);

                string url = Constants.SERVER_URL + "/posnport/reserve/reserve_complete.do";

                string returnWays = ClientSynRequest.CyHttpRequestLoading(url, pm, "操作进行中...");

                if (!string.IsNullOrWhiteSpace(returnWays))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(returnWays, ClientSynRequest.JsonSeriSetting);
                    if (ClientSynRequest.isSuccess(jo))
                    {
                        result = true;
                    }
                    else
                    {
                        data = jo["returnInfo"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                data = ex.Message;
                LogHelper.NotesToFile("营业-预定单完成" + ex.ToString());
            }
            return new BusinessResult(result, data);
        }

        /// <summary>
        /// 加载有预定状态的桌台
        /// </summary>
        /// <param name="showLoading">是否显示加载动画</param>
        /// <returns></returns>
        public BusinessResult GetReserveTables(bool showLoading=true)
        {
            bool result = false;
            string data = "";
            List<tableInfo> list = new List<tableInfo>();
            try
            {
                // The dictionary stays empty: this lookup sends no filter parameters at all.
                Dictionary<string, string> pm = new Dictionary<string, string>();


                string url = Constants.SERVER_URL + "/posnport/table/reserve/query.do";
                string returnWays = "";
                // Passing false sends the same request through CyHttpRequest with no progress
                // text; the reply is handled the same way either way.
                if (showLoading)
                {
                    returnWays = ClientSynRequest.CyHttpRequestLoading(url, pm, "加载中...");
                }
                else
                {
                    returnWays = ClientSynRequest.CyHttpRequest(url, pm);
                }

                if (!string.IsNullOrWhiteSpace(returnWays))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(returnWays, ClientSynRequest.JsonSeriSetting);

                    if (ClientSynRequest.isSuccess(jo))
                    {
                        result = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            // The payload is a tableInfo list. It stays the initial empty list
                            // when data is blank or the call fails.
                            list = JsonConvert.DeserializeObject<List<tableInfo>>(jo["data"].ToString(), ClientSynRequest.JsonSeriSettingNULL);
                        }
                    }
                    else
                    {
                        data = jo["returnInfo"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                data = ex.Message;
                LogHelper.NotesToFile("营业-查询预定桌台" + ex.ToString());
            }
            return new BusinessResult(result, data, list);
        }

        /// <summary>
        /// 获取预定桌台
        /// </summary>
        public BusinessResult CheckReserveTables(t_reserve_master_Model master)
        {
            bool result = false;
            string data = "";
            List<tableInfo> list = new List<tableInfo>();
            try
            {
                Dictionary<string, string> pm = new Dictionary<string, string>();
                // Sends one bill's id and returns the tables reported for it as a tableInfo list,
                // which is empty on failure. A null master fails inside the try, as in Cancel.
                pm.Add("billid", master.billid);

                string url = Constants.SERVER_URL + "/posnport/reserve/reserve_check_table.do";
                string returnWays = ClientSynRequest.CyHttpRequestLoading(url, pm, "数据处理中...");

                if (!string.IsNullOrWhiteSpace(returnWays))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(returnWays, ClientSynRequest.JsonSeriSetting);

                    if (ClientSynRequest.isSuccess(jo))
                    {
                        result = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            list = JsonConvert.DeserializeObject<List<tableInfo>>(jo["data"].ToString(), ClientSynRequest.JsonSeriSettingNULL);
                        }
                    }
                    else
                    {
                        data = jo["returnInfo"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                data = ex.Message;
                LogHelper.NotesToFile("营业-获取预定桌台" + ex.ToString());
            }
            return new BusinessResult(result, data, list);
        }

        /// <summary>
        /// 根据桌号获取预定单
        /// </summary>
        /// <param name="tableid"></param>
        /// <returns></returns>
        public BusinessResult GetMasterByTable(int tableid)
        {
            bool result = false;
            string data = "";
            // Unlike Query, this payload starts as null. Callers get null, not an empty list, when
            // the call fails or the server sends no data.
            List<t_reserve_master_Model> create = null;

            try
            {
                Dictionary<string, string> pm = new Dictionary<string, string>();
                // The table id is sent as its decimal text.
                pm.Add("tableid", tableid.ToString());

                string url = Constants.SERVER_URL + "/posnport/reserve/reserve_query_table.do";

                string returnWays = ClientSynRequest.CyHttpRequestLoading(url, pm, "预定单加载中...");

                if (!string.IsNullOrWhiteSpace(returnWays))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(returnWays, ClientSynRequest.JsonSeriSetting);

                    if (ClientSynRequest.isSuccess(jo))
                    {
                        result = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            create = JsonConvert.DeserializeObject<List<t_reserve_master_Model>>(jo["data"].ToString(), ClientSynRequest.JsonSeriSettingNULL);
                        }
                    }
                    else
                    {
                        data = jo["returnInfo"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                data = ex.Message;
                // Uses the same log prefix as Query, so failures from the two lookups share a
                // label in the log.
                LogHelper.NotesToFile("营业-查询预定单" + ex.ToString());
            }
            return new BusinessResult(result, data, create);
        }
    }
}
