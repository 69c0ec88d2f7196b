/*
 * Static helpers that call the back-end server and turn its JSON replies into simple results. Most
 * of them put their arguments in a string dictionary, send it to Constants.SERVER_URL plus an
 * endpoint name through CyHttpRequest, parse the reply with Json.NET and test it with isSuccess.
 * On a blank reply, a failed status or an exception, they return a default value such as -1, 0, an
 * empty string or an empty list, and log the exception to a file. Callers therefore cannot tell a
 * failed call from a genuine empty or zero answer. GetRandomMathString makes no request, and
 * CheckDeliverSeatInfo fetches through TableDown instead.
 */
using ZalroDex;
using ZalroDex.Entity;
using ZalroDex.Service;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Text;

    public partial class ClientSynRequest : BaseService
    {
        /// <summary>
        /// Returns 1 only when the reply's info array holds an entry whose BillNo exactly equals
        /// billno and whose IsYNTC equals StaticRes.y, and -1 in every other case. A failed status
        /// is not passed to RequestError here, so it just yields -1. The amount is sent as
        /// decimal.ToString(), which formats it with the current culture.
        /// </summary>
        public static int queryBillnoYNRefund(string billno, decimal rramt)
        {
            int isOk = -1;
            Dictionary<string, string> paramData = new Dictionary<string, string>();
            paramData.Add(StaticRes.Billno, billno);
            paramData.Add(StaticRes.rramt, rramt.ToString());
            string url = Constants.SERVER_URL + StaticRes.queryBillnoYNRefund;
            try
            {
                string responseData = CyHttpRequest(url, paramData, 0);
                if (!String.IsNullOrWhiteSpace(responseData))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(responseData);
                    if (isSuccess(json))
                    {
                        // info must be present and non-blank before it is cast to a JArray. A
                        // non-array value makes the cast throw, which is caught and logged, so the
                        // method returns -1.
                        if (json[StaticRes.info] != null && !String.IsNullOrWhiteSpace(json["info"].ToString()))
                        {
                            JArray currentBillNoInfo = (JArray)json[StaticRes.info];
                            // The loop never breaks, so any matching entry sets the result to 1,
                            // and duplicate entries for the bill change nothing.
                            foreach (JToken item in currentBillNoInfo)
                            {
                                if (item["BillNo"] != null)
                                {
                                    if (item["BillNo"].ToString() == billno)
                                    {
                                        if (item["IsYNTC"] != null)
                                        {
                                            if (item["IsYNTC"].ToString() == StaticRes.y)
                                            {
                                                isOk = 1;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(StaticRes.queryBillnoYNRefundError + ex.Message);
            }
            return isOk;
        }
        /// <summary>
        /// 获取补录积分的验证码
        /// </summary>
        /// <returns>1:成功,-1失败</returns>
        public static int GetSMSCode(string phone, string code)
        {
            int isOk = -1;
            Dictionary<string, string> paramData = new Dictionary<string, string>();
            paramData.Add(StaticRes.Phone, phone);
            paramData.Add(StaticRes.Code, code);
            string url = Constants.SERVER_URL + StaticRes.GetSMSCode;
            try
            {
                string responseData = CyHttpRequest(url, paramData, 0);
                if (!String.IsNullOrWhiteSpace(responseData))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(responseData);
                    if (isSuccess(json))
                    {
                        isOk = 1;
                    }
                    else
                    {
                        // If the reply has no ErrorInfo key, ToString on the null token throws,
                        // and the catch below logs it, leaving -1.
                        RequestError(url, json["ErrorInfo"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(StaticRes.SynDataError + ex.Message);
            }
            return isOk;
        }
        /// <summary>
        /// 生成指定长度的随机字符串
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public static string GetRandomMathString(int length)
        {
            // Characters are drawn from the concatenation of both dictionary strings. Each
            // position is picked independently and with replacement, so characters may repeat. For
            // example, length 3 makes three random.Next(maxLength) calls. A length of 0 or less
            // skips the loop and returns an empty string.
            string allChar = StaticRes.RandomDicLower + StaticRes.RandomDicUper;
            StringBuilder builder = new StringBuilder();
            Random random = new Random();
            int maxLength = allChar.Length;
            for (int i = 0; i < length; i++)
            {
                builder.Append(allChar.Substring(random.Next(maxLength), 1));
            }
            return builder.ToString();
        }
        /// <summary>
        /// 插入服务端日志
        /// </summary>
        /// <param name="msg"></param>
        public static void InsertServerLog(string msg)
        {
            // Blank messages return early, so no request is sent.
            if (String.IsNullOrWhiteSpace(msg))
            {
                return;
            }
            // Appends the SID marker and this device's code so the server-side log entry can be
            // traced to its device.
            msg += StaticRes.SID + BaseService.GetDeviceCode(GlobalData.SID);
            Dictionary<string, string> paramData = new Dictionary<string, string>();
            paramData.Add(StaticRes.LogInfo, msg);
            string url = Constants.SERVER_URL + StaticRes.InsertAppLog;
            try
            {
                string responseData = CyHttpRequest(url, paramData, 0);
                if (!String.IsNullOrWhiteSpace(responseData))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(responseData);
                    // Success needs no further action; only a failure is reported, with false
                    // passed to RequestError.
                    if (isSuccess(json))
                    {
                    }
                    else
                    {
                        RequestError(url, json["ErrorInfo"].ToString(), false);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(StaticRes.InsertServerLogError + ex.Message);
            }
        }
        /// <summary>
        /// 获取会员当天消費次数
        /// </summary>
        /// <param name="memberid">会员ID</param>
        /// <returns>次数</returns>
        public static int GetMemberTodaySaleCount(string memberid)
        {
            // The result stays 0 on a blank reply, a failed status or an exception, the same value
            // as a real count of zero.
            int returnInt = 0;
            Dictionary<string, string> paramData = new Dictionary<string, string>();
            paramData.Add(StaticRes.MemberID, memberid);
            string url = Constants.SERVER_URL + StaticRes.GetMemberTodaySaleCount;
            try
            {
                string responseData = CyHttpRequest(url, paramData, 0);
                if (!String.IsNullOrWhiteSpace(responseData))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(responseData);
                    if (isSuccess(json))
                    {
                        if (json[StaticRes.info] != null && !String.IsNullOrWhiteSpace(json["info"].ToString()))
                        {
                            // Convert.ToInt32 on the info token throws if the value is not
                            // numeric, and the catch then leaves the result at 0.
                            returnInt = Convert.ToInt32(json[StaticRes.info]);
                        }
                    }
                    else
                    {
                        RequestError(url, json["ErrorInfo"].ToString(), false);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(StaticRes.SynDataError + ex.Message);
            }
            return returnInt;
        }
        /// <summary>
        /// 获取OEM数据
        /// </summary>
        public static void CheckOEM()
        {
            // No request is made unless an OEM id greater than zero is already set, so the current
            // OEM data stays unchanged.
            if (OEMService.OEMID > 0)
            {
                try
                {
                    Dictionary<string, string> paramData = new Dictionary<string, string>();
                    paramData.Add(StaticRes.OEMID, OEMService.OEMID.ToString());
                    string urlStr = Constants.SERVER_URL;
                    // The endpoint is built by cutting SERVER_URL at the first StaticRes.postURL.
                    // For example, "base" + postURL + "rest" becomes "base" + OEMInfoCtrl. When
                    // postURL is missing or sits at index 0, the full SERVER_URL is used
                    // unchanged.
                    int tempIndex = urlStr.IndexOf(StaticRes.postURL);
                    if (tempIndex > 0)
                    {
                        urlStr = urlStr.Substring(0, tempIndex) + StaticRes.OEMInfoCtrl;
                    }
                    string responseData = CyHttpRequest(urlStr, paramData, 0);
                    if (!String.IsNullOrWhiteSpace(responseData))
                    {
                        // This reply is parsed with JsonSeriSetting, and its Status field is
                        // compared directly with StaticRes.success instead of going through
                        // isSuccess.
                        JObject json = (JObject)JsonConvert.DeserializeObject(responseData,JsonSeriSetting);
                        if (json[StaticRes.Status] != null && StaticRes.success.Equals(json[StaticRes.Status].ToString()))
                        {
                            string oemStr = json[StaticRes.info] == null ? "" : json[StaticRes.info].ToString();
                            if (!string.IsNullOrWhiteSpace(oemStr))
                            {
                                t_oem_Model oemModel = JsonConvert.DeserializeObject<t_oem_Model>(oemStr);
                                // OEMService is updated only when info holds a non-blank value;
                                // otherwise the stored OEM data is left as it was.
                                OEMService.UpdateOEM(oemModel);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Logs ex.ToString() rather than ex.Message, so the stack trace is kept in the
                    // log file.
                    LogHelper.NotesToFile("CheckOEM" + ex.ToString());
                }
            }
        }
        /// <summary>
        /// 获取菜品最大编码
        /// </summary>
        /// <returns></returns>
        public static string GetMaxProductCode()
        {
            // An empty string is returned when the server gives no code, reports failure or the
            // call throws.
            string maxProductCode = "";
            // This endpoint takes no parameters, so an empty dictionary is sent.
            Dictionary<string, string> paramData = new Dictionary<string, string>();
            string url = Constants.SERVER_URL + StaticRes.GetMaxProductCode;
            try
            {
                string responseData = CyHttpRequest(url, paramData, 0);
                if (!String.IsNullOrWhiteSpace(responseData))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(responseData);
                    if (isSuccess(json))
                    {
                        if (json[StaticRes.info] != null && !String.IsNullOrWhiteSpace(json["info"].ToString()))
                        {
                            maxProductCode = json["info"].ToString();
                        }
                    }
                    else
                    {
                        RequestError(url, json["ErrorInfo"].ToString(), false);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("GetMaxProductCode" + ex.Message);
            }
            return maxProductCode;
        }
        /// <summary>
        /// 读取配送座位信息
        /// </summary>
        /// <param name="increment"></param>
        /// <returns></returns>
        public static List<DeliverSeatInfo> CheckDeliverSeatInfo(bool increment)
        {
            List<DeliverSeatInfo> dsiList = new List<DeliverSeatInfo>();
            try
            {
                string tableName = StaticRes.DeliverSeatInfo;
                string updatetime = "";
                // In incremental mode, the newest update time stored locally for the table is
                // sent, so that only newer rows are requested. Otherwise an empty updatetime is
                // passed to TableDown.
                if (increment)
                {
                    updatetime = DbService.GetMaxUpdateTime(tableName);
                }
                string responseData = TableDown(tableName, updatetime);
                if (!String.IsNullOrWhiteSpace(responseData))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(responseData);
                    // The status of this reply is not checked; a non-blank info field alone is
                    // enough to deserialize the seat list.
                    if (json[StaticRes.info] != null && !String.IsNullOrWhiteSpace(json["info"].ToString()))
                    {
                        dsiList = JsonConvert.DeserializeObject<List<DeliverSeatInfo>>(json[StaticRes.info].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(StaticRes.checktablesError + ex.Message);
            }
            return dsiList;
        }

        /// <summary>
        /// Asks the server to clear a table and wraps the outcome in a BusinessResult. The flag is
        /// true only on success. The message holds the server's ErrorInfo on failure or the
        /// exception text on error. A blank reply gives false with an empty message.
        /// </summary>
        public static BusinessResult WXClearTablePro(int tableid)
        {
            bool isOk = false;
            string msg = "";
            Dictionary<string, string> paramData = new Dictionary<string, string>();
            paramData.Add(StaticRes.tableid, tableid.ToString());
            string url = Constants.SERVER_URL + StaticRes.WXClearTablePro;
            try
            {
                string responseData = CyHttpRequest(url, paramData, 0);
                if (!String.IsNullOrWhiteSpace(responseData))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(responseData);
                    if (isSuccess(json))
                    {
                        isOk = true;
                    }
                    else
                    {
                        // A missing ErrorInfo key throws here, and the catch then sets the message
                        // to the exception text instead.
                        msg = json["ErrorInfo"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                LogHelper.NotesToFile(StaticRes.HttpRequestError + ex.Message);
            }
            return new BusinessResult(isOk, msg);
        }
    }
