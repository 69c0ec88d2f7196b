/*
 * Sends point-of-sale data and queries to a remote server and parses the JSON replies with
 * Newtonsoft. Each method builds a string dictionary or a JSON body and passes it to the inherited
 * request helpers (CyHttpRequest, TableUpdate, TableDown, HttpPost). The reply is then checked
 * with isSuccess and the payload is read from the result key. Most methods catch exceptions, log
 * them through LogHelper and return a default value instead of throwing. The discount upload also
 * writes accepted rows back to the local database through DbService. The two HttpPostLoading
 * overloads run a request on a LoadingWait background worker and show the wait dialog only if the
 * reply has not arrived within the TimeOutService period.
 */
using ZalroDex;
using System;
using System.Collections.Generic;
using System.Linq;
using ZalroDex.Entity;
using ZalroDex.Service;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
using ZalroDex.Controls;

    public partial class ClientSynRequest:BaseService
    {
        /// <summary>
        /// Uploads the whole list as one JSON body through TableUpdate and returns the collected
        /// error text, so an empty string means every entry the server answered was accepted.
        /// </summary>
        public static string UpdateTypeDiscount(List<typeDscInfo> list)
        {
            // An empty list returns NoDataNeedSave at once and no request is sent.
            if (list.Count <= 0)
            {
                return Constants.NoDataNeedSave;
            }
            List<typeDscInfo> sucesslist = new List<typeDscInfo>();
            string errorMessages = "";

            try
            {
                string table = ConstantMember.typeDsc;
                string bodyjson = JsonConvert.SerializeObject(list);

                string returnjson = TableUpdate(table, bodyjson, 0);
                //更新成功时
                if (!string.IsNullOrWhiteSpace(returnjson))
                {
                    JObject joinfo = (JObject)JsonConvert.DeserializeObject(returnjson);
                    JArray jsonArray = (JArray)joinfo[Constants.APP_DATASET_RESULTKEY];
                    // The reply array is matched to the submitted list by position. For example,
                    // three items answered [ok, fail, ok] give items 0 and 2 their server IDs, and
                    // item 1 contributes its message.
                    int index = 0;
                    foreach (JToken item in jsonArray)
                    {
                        JObject jitem = (JObject)item;
                        if (isSuccess(jitem))
                        {
                            // Only accepted entries get the server-assigned ID and have
                            // AppUpdateFlag cleared to 0. Rejected entries keep their previous ID
                            // and flag.
                            list[index].ID = int.Parse(jitem[Constants.APP_DATASET_NEMASTERID].ToString());
                            list[index].AppUpdateFlag = 0;
                            sucesslist.Add(list[index]);
                        }
                        else
                        {
                            // Each rejected entry's message ends with a newline, so the caller
                            // gets one line per failure.
                            errorMessages += jitem[Constants.APP_DATASET_MSG].ToString() + "\n";
                        }
                        index++;
                    }
                    if (sucesslist.Count > 0)
                    {
                        // Only accepted entries are written back to the local database, in a
                        // single call after the loop.
                        DbService.UpdateTypeDiscount(sucesslist);
                    }
                }
                else
                {
                    // An empty reply counts as an error even though no entry was explicitly
                    // rejected.
                    errorMessages = Constants.Exception_Return_Empty;
                }
            }
            catch (Exception ex)
            {
                // An exception replaces any messages already collected with the exception text.
                errorMessages = ex.Message;
                LogHelper.NotesToFile("Exception UpdateTypeDiscount:" + ex.Message);
            }

            return errorMessages;
        }

        /// <summary>
        /// Requests with an empty parameter dictionary and passes the parsed reply object to
        /// SetRegistByInfo. Nothing is returned, and failures are only logged.
        /// </summary>
        public static void UpdateRegistByInfo()
        {
            // Unlike the other requests here, this URL is built from SERVER_DOMAIN_NAME rather
            // than SERVER_URL.
            string url = Constants.SERVER_DOMAIN_NAME + Constants.SERVER_API_GET_REQUEST_INFO;
            try
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();

                string responseJson = CyHttpRequest(url, dict, 15);
                if (!string.IsNullOrWhiteSpace(responseJson))
                {
                    JObject joresult = (JObject)JsonConvert.DeserializeObject(responseJson);
                    if (joresult != null)
                    {
                        BaseService.SetRegistByInfo(joresult);
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.NotesToFile("Exception getRegistByInfo:" + ex.Message);
            }
        }

        //会员储值服务器
        public static List<memberReChargeScopeInfo> GetMemberRechargeScopeInfo(bool increment)
        {
            // Stays an empty list whenever the request, the parse or the result key yields
            // nothing, so callers never receive null from this method.
            List<memberReChargeScopeInfo> newRechargeInfo = new List<memberReChargeScopeInfo>();

            try
            {
                string table = ConstantMember.ChargeScopeTable;
                string UpdateDate = "";
                // In incremental mode the latest local update time for the table is sent to
                // TableDown. Otherwise UpdateDate stays empty.
                if (increment)
                {
                    UpdateDate = DbService.GetMaxUpdateTime(table);
                }
                string returnjson = TableDown(table, UpdateDate);

                if (!string.IsNullOrWhiteSpace(returnjson))
                {
                    JObject jsonarr = (JObject)JsonConvert.DeserializeObject(returnjson);

                    if (jsonarr[Constants.APP_DATASET_RESULTKEY] != null)
                    {
                        if (!string.IsNullOrWhiteSpace(jsonarr[Constants.APP_DATASET_RESULTKEY].ToString()))
                        {
                            // The downloaded rows are only returned here. Saving them locally is
                            // left to the caller.
                            newRechargeInfo = JsonConvert.DeserializeObject<List<memberReChargeScopeInfo>>(jsonarr[Constants.APP_DATASET_RESULTKEY].ToString());
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.NotesToFile("Exception GetMemberRechargeScopeInfo:" + ex.Message);
            }
            return newRechargeInfo;
        }



        /// <summary>
        /// Returns four values that callers must cast by position: [0] bool success, [1] string
        /// reason, [2] the list read from the result key, [3] the list read from the version key.
        /// </summary>
        public static object[] getAllVersion(string version, string appid = "0")
        {
            bool success = false;
            string reason = "";
            List<versioninfo> enableList = new List<versioninfo>();
            List<versioninfo> forceList = new List<versioninfo>();
            try
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                // AppID defaults to "0", and Ver carries the caller's version string.
                dict.Add("AppID", appid);
                dict.Add(Constants.SERVER_PARAM_KEY, "YOUR_APP_CLIENT_ID");
                dict.Add("Ver", version);

                //获取版本信息
                string url = Constants.SERVER_URL + Constants.SERVER_API_GET_ALL_VERSION;
                string responseJson = CyHttpRequest(url, dict, 0);
                if (!string.IsNullOrWhiteSpace(responseJson))
                {
                    JObject joresult = (JObject)JsonConvert.DeserializeObject(responseJson);
                    if (isSuccess(joresult))
                    {
                        // success becomes true as soon as the server reports success, even if both
                        // lists turn out empty.
                        success = true;
                        // A missing key yields an empty string, which leaves the corresponding
                        // list empty.
                        string enabledJson = joresult[Constants.APP_DATASET_RESULTKEY] == null ? "" : joresult[Constants.APP_DATASET_RESULTKEY].ToString();
                        if (!string.IsNullOrWhiteSpace(enabledJson))
                        {
                            enableList = JsonConvert.DeserializeObject<List<versioninfo>>(enabledJson).ToList();
                        }

                        string forcedJson = joresult[Constants.APP_DATASET_VERSIONKEY] == null ? "" : joresult[Constants.APP_DATASET_VERSIONKEY].ToString();
                        if (!string.IsNullOrWhiteSpace(forcedJson))
                        {
                            forceList = JsonConvert.DeserializeObject<List<versioninfo>>(forcedJson).ToList();
                        }
                    }
                }
            }
            catch { }

            // Any exception leaves the defaults in place: success false and two empty lists.
            return new object[] { success,reason,enableList,forceList};
        }

        /// <summary>
        /// Returns [success, reason, optional-update info, forced-update info] by position. Either
        /// info entry can be null when the reply holds no item of that type.
        /// </summary>
        public static object[] getLastestVersion(string appid = "0")
        {
            bool success = false;
            string reason = "";
            versioninfo enableInfo = null;
            versioninfo updateInfo = null;
            try
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add("AppID", appid);
                dict.Add(Constants.SERVER_PARAM_KEY,"YOUR_APP_CLIENT_ID");

                //获取版本信息
                string url = Constants.SERVER_URL + Constants.SERVER_API_GET_VERSION;
                string responseJson = CyHttpRequest(url, dict,0);
                if (!string.IsNullOrWhiteSpace(responseJson))
                {
                    JObject joresult = (JObject) JsonConvert.DeserializeObject(responseJson);
                    if (isSuccess(joresult))
                    {
                        // Unlike getAllVersion, success here also requires a non-empty result
                        // value.
                        if (joresult[Constants.APP_DATASET_RESULTKEY] != null && !string.IsNullOrWhiteSpace(joresult[Constants.APP_DATASET_RESULTKEY].ToString()))
                        {
                            success = true;
                            JArray resultary = (JArray)joresult[Constants.APP_DATASET_RESULTKEY];

                            // Each item is sorted by its version type. If several items share a
                            // type, the last one wins, and items of any other type are ignored.
                            foreach (JToken item in resultary)
                            {
                                JObject itemobj = (JObject)item;
                                // A missing or blank type is normalised to an empty string before
                                // it is compared with the two update constants.
                                string vertype = itemobj[Constants.APP_DATASET_VERTYPEKEY] == null
                                    || string.IsNullOrWhiteSpace(itemobj[Constants.APP_DATASET_VERTYPEKEY].ToString()) ? "" : itemobj[Constants.APP_DATASET_VERTYPEKEY].ToString();
                                if (vertype == Constants.APP_UPDATE_OPTIONAL)
                                {
                                    enableInfo = JsonConvert.DeserializeObject<versioninfo>(itemobj.ToString());
                                }
                                else if (vertype == Constants.APP_UPDATE_FORCE)
                                {
                                    updateInfo = JsonConvert.DeserializeObject<versioninfo>(itemobj.ToString());
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            return new object[] { success, reason, enableInfo,updateInfo};
        }

        /// <summary>
        /// Reports the logged-in account and the given version code to the server. The reply is not
        /// examined, and only exceptions are logged.
        /// </summary>
        public static void UpdateAccountVer(int vcode,string appid="0")
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add(Constants.SERVER_PARAM_OPID, BaseService.GetLoginAccount());
            dict.Add(Constants.SERVER_PARAM_VERSIONCODE, vcode.ToString());
            dict.Add("AppID", appid);
            dict.Add(Constants.SERVER_PARAM_KEY, "YOUR_APP_CLIENT_ID");

            string url = Constants.SERVER_URL + Constants.SERVER_API_UPDATE_OPERATOR_VER;
            try
            {
                string responseJson = CyHttpRequest(url, dict,0);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("更新时间源失败:" + ex.Message);
            }
            
        }

        /// <summary>
        /// Asks the server to delete the temporary sale for the given table id. The reply is
        /// ignored, so a server-side failure goes unnoticed unless an exception is thrown.
        /// </summary>
        public static void DeleteSaleTemp(string tableid)
        {
            try
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add(Constants.APP_DATASET_TABLEID, tableid);

                string url = Constants.SERVER_URL + Constants.SERVER_API_DELETESALETEMP;
                string responseJson = CyHttpRequest(url, dict,0);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("Exception DeleteSaleTemp:" + ex.Message);
            }
        }



        //获取服务器上提交内容的拼音
        public static Dictionary<string, string>  GetServerPYMList(Dictionary<string, string> scontentlist)
        {
            string responseJson = "";
            // The whole input dictionary travels as one serialized JSON string under the list
            // parameter. The server's result is deserialized back into a string-to-string
            // dictionary.
            Dictionary<string, string> result = new Dictionary<string, string>();
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add(Constants.APP_DATASET_LIST, JsonConvert.SerializeObject(scontentlist));

            string url = Constants.SERVER_URL + Constants.SERVER_API_GETPYMLIST;
            try
            {
                responseJson = CyHttpRequest(url, dict,0);
                if (!string.IsNullOrWhiteSpace(responseJson))
                {
                    JObject joresult = (JObject)JsonConvert.DeserializeObject(responseJson);
                    if (isSuccess(joresult))
                    {
                        if (joresult[Constants.APP_DATASET_RESULTKEY] != null && !string.IsNullOrWhiteSpace(joresult[Constants.APP_DATASET_RESULTKEY].ToString()))
                        {
                            responseJson = joresult[Constants.APP_DATASET_RESULTKEY].ToString();
                            // If the request fails, the reply is unsuccessful or the result is
                            // blank, the empty dictionary created above is returned.
                            result = JsonConvert.DeserializeObject<Dictionary<string, string>>(responseJson);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                responseJson = "";
                LogHelper.NotesToFile("Exception GetServerPYM:" + ex.Message);
            }
            return result;
        }

        //获取服务器上提交内容的拼音
        public static string GetServerPYM(string scontent)
        {
            // Sends one content string and returns the server's result value as plain text.
            string responseJson = "";
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add(Constants.APP_DATASET_SCONTENT, scontent);

            string url = Constants.SERVER_URL + Constants.SERVER_API_GETPYM;
            try
            {
                responseJson = CyHttpRequest(url, dict,0);
                if (!string.IsNullOrWhiteSpace(responseJson))
                {
                    JObject joresult = (JObject)JsonConvert.DeserializeObject(responseJson);
                    if (isSuccess(joresult))
                    {
                        if (joresult[Constants.APP_DATASET_RESULTKEY] != null && !string.IsNullOrWhiteSpace(joresult[Constants.APP_DATASET_RESULTKEY].ToString()))
                        {
                            // On success the result value replaces the raw reply held in
                            // responseJson.
                            responseJson = joresult[Constants.APP_DATASET_RESULTKEY].ToString();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // An exception always returns an empty string.
                responseJson = "";
                LogHelper.NotesToFile("Exception GetServerPYM:" + ex.Message);
            }
            return responseJson;
        }


        /// <summary>
        /// add defaults to true and is sent as one of the two boolean constants.
        /// </summary>
        public static void UpdateSaleTempPayCount(string tableid,bool add=true)
        {
            try
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add(Constants.APP_DATASET_TABLEID, tableid);
                dict.Add(Constants.APP_DATASET_ADDJUDGE, add ? Constants.APP_TURE_VALUE : Constants.APP_FALSE_VALUE);

                string url = Constants.SERVER_URL + Constants.SERVER_API_UPDATE_SALETEMP_PAYCOUNT;
                string responseJson = CyHttpRequest(url, dict,0);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("Exception UpdateSaleTempPayCount:" + ex.Message);
            }
        }

        /// <summary>
        /// Returns true only when the server reports success with a non-empty result. Failed
        /// requests, unsuccessful replies and exceptions all return false, so they cannot be told
        /// apart from "no match".
        /// </summary>
        public static bool QueryServerDupProductByCode(string code,string name) 
        {
            //根据商品唯一标识符，返回是否有其他商品引用
            string responseJson = "";
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add(Constants.APP_DATASET_CODE, code);
            dict.Add(Constants.APP_DATASET_NAME, name);

            string url = Constants.SERVER_URL + Constants.SERVER_API_QUERY_DUP_PRODUCT;
            try
            {
                responseJson = CyHttpRequest(url, dict,0);
                if (!string.IsNullOrWhiteSpace(responseJson))
                {
                    JObject joresult = (JObject)JsonConvert.DeserializeObject(responseJson);
                    if (isSuccess(joresult))
                    {
                        if (joresult[Constants.APP_DATASET_RESULTKEY] != null && !string.IsNullOrWhiteSpace(joresult[Constants.APP_DATASET_RESULTKEY].ToString()))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                responseJson = "";
                LogHelper.NotesToFile("Exception QueryServerDupProductByCode:" + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Starts the request on the LoadingWait background worker, then polls until the reply
        /// arrives or the TimeOutService period ends. A quick reply returns without the dialog ever
        /// appearing.
        /// </summary>
        public static string HttpPostLoading(string url, IDictionary<string, string> parameters,string loadingtext="")
        {
            string result=null;
            if(string.IsNullOrWhiteSpace(loadingtext)){
                // A blank loadingtext falls back to the default wait message.
                loadingtext = "正在加载中，请稍候...";
            }

            LoadingWait ld = new LoadingWait(loadingtext, false, false, 0, false);
            ld.BWAsyn.DoWork+= delegate
            {
                // The worker thread writes the captured result variable. The parameters are copied
                // into a new Dictionary because CyHttpRequest takes that type rather than
                // IDictionary.
                result = CyHttpRequest(url, new Dictionary<string, string>(parameters), 0);
            };

            ld.RunBWAsyn();
            TimeOutService tos = new TimeOutService(1);
            // The loop checks result repeatedly without sleeping and exits early once the worker
            // has produced a non-null reply.
            while (!tos.isTimeOut())
            {
                if (result != null)
                {
                    break;
                }
            }


            if (result == null)
            {
                // The modal dialog shows only when the reply is still pending. A false dialog
                // result returns an empty string, and any other result returns whatever the worker
                // left in result.
                var ret = ld.ShowDialog();
                if (ret == false)
                {
                    return "";
                }
            }

            return result;
        }

        /// <summary>
        /// Same wait-and-dialog flow as the dictionary overload, but posts a raw JSON body with sn
        /// and sign through HttpPost.
        /// </summary>
        public static string HttpPostLoading(string url, string jsonBody,string sn,string sign, string loadingtext = "")
        {
            string result = null;
            if (string.IsNullOrWhiteSpace(loadingtext))
            {
                loadingtext = "正在加载中，请稍候...";
            }

            LoadingWait ld = new LoadingWait(loadingtext, false, false, 0, false);
            ld.BWAsyn.DoWork += delegate
            {
                // The worker's HttpPost reply is captured in result, which the polling loop below
                // checks.
                result = HttpPost(url, jsonBody, sn, sign, 0);
            };

            ld.RunBWAsyn();
            TimeOutService tos = new TimeOutService(1);
            while (!tos.isTimeOut())
            {
                if (result != null)
                {
                    break;
                }
            }


            if (result == null)
            {
                var ret = ld.ShowDialog();
                if (ret == false)
                {
                    return "";
                }
            }

            return result;
        }

        public static int queryMasterByBillno(string billno,decimal rramt)
        {
            //-1 不存在相应的单号  
            int result = -1;

            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add(Constants.APP_DATASET_BILLNO, billno);
            // decimal.ToString() uses the current culture, so 12.5m is sent as "12.5" or "12,5"
            // depending on the machine's number format.
            dict.Add(Constants.APP_DATASET_AMOUNT, rramt.ToString());

            string url = Constants.SERVER_URL + Constants.SERVER_API_QUERY_PRINT_MASTER_BILLNO;
            try
            {
                string responseJson = CyHttpRequest(url, dict,0);
                if (!string.IsNullOrWhiteSpace(responseJson))
                {
                    JObject joresult = (JObject)JsonConvert.DeserializeObject(responseJson);
                    if (isSuccess(joresult))
                    {
                        if (joresult[Constants.APP_DATASET_RESULTKEY] != null && !string.IsNullOrWhiteSpace(joresult[Constants.APP_DATASET_RESULTKEY].ToString()))
                        {
                            // Any non-empty result value counts as found. Its content is not
                            // inspected.
                            result = 1;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("Exception QueryMasterByBillno:" + ex.Message);
            }
            return result;
        }
    }
