/*
 * Client-side stock operations are sent to the single server address Constants.SERVER_URL, with an
 * action query value choosing the operation and form parameters going through
 * ClientSynRequest.CyHttpRequest. Every reply is parsed as a JSON object and judged by
 * ClientSynRequest.isSuccess; its "msg" field carries either the result rows or the error text.
 * Query methods first clear the caller's ObservableCollection, then fill it with entity objects
 * numbered from 1 in Seq; the inbound, outbound and count queries share commonQuery and differ
 * only by a type code. Save, delete and reversal wrappers call SaveSheet, DelSheet or RefundSheet
 * and reduce the reply to 1 or -1, while AddMaterial returns the created material.
 */
using ZalroDex.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZalroDex.Service
{
    /// <summary>
    /// Holds no state: every member is static, and each call returns only after the reply string
    /// has come back.
    /// </summary>
    public class StockService
    {
        /// <summary>
        /// 查询库存
        /// </summary>
        public static void QueryStorage(queryInfo info, ObservableCollection<stMaterialStorageInfo> list)
        {
            // Clearing first means the collection ends up empty on a blank reply, a failed status
            // or an exception, and a bound view loses its old rows before the request starts.
            list.Clear();
            try
            {
                Dictionary<string, string> parms = new Dictionary<string, string>();
                parms.Add("note", info.Note);
                // jobno is sent blank here, and TypeFlag and TypeID go out as iFlag and iID
                // unfiltered, so zero or negative values reach the server as text, unlike
                // commonQuery, which blanks them.
                parms.Add("jobno", "");
                parms.Add("iFlag", info.TypeFlag.ToString());
                parms.Add("iID", info.TypeID.ToString());

                string url = Constants.SERVER_URL + "?action=LC_StorageGet";
                string ret = ClientSynRequest.CyHttpRequest(url, parms, 0);

                if (!string.IsNullOrWhiteSpace(ret))
                {
                    var jsonObj = (JObject)JsonConvert.DeserializeObject(ret);
                    bool res = ClientSynRequest.isSuccess(jsonObj);
                    if (res)
                    {
                        // A missing or blank msg means no rows. Otherwise msg must be an array of
                        // objects; a cast failure jumps to the catch below and keeps any rows
                        // already added.
                        if (jsonObj["msg"] != null && !string.IsNullOrWhiteSpace(jsonObj["msg"].ToString()))
                        {
                            var arr = (JArray)jsonObj["msg"];
                            // Seq is the 1-based position in the reply, whatever ID the server
                            // sends; for example, three rows get 1, 2 and 3.
                            int i = 1;
                            foreach (JToken token in arr)
                            {
                                JObject obj = (JObject)token;
                                stMaterialStorageInfo li = new stMaterialStorageInfo(obj);
                                li.Seq = i;
                                list.Add(li);
                                i++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Notes.NotesToFile(CYCloudStrings.QUERY_LOG + ex.Message);
            }
        }

        /// <summary>
        /// Shared sheet query behind QueryStockIn (type 1), QueryStockOut (type 2) and QueryStockPd
        /// (type 3). It returns the raw reply text only when isSuccess accepts it, and an empty
        /// string on a blank reply, a failed status or an exception, so callers see every failure
        /// the same way.
        /// </summary>
        private static string commonQuery(queryInfo info, int type)
        {
            string ret = "";
            try
            {
                string jobno = "";
                // A TypeFlag of 0 or more is sent as jobno and a negative one means no filter: -1
                // sends "" and 0 sends "0". TypeID is sent only when positive, so 0 sends "".
                if (info.TypeFlag >= 0)
                {
                    jobno = info.TypeFlag.ToString();
                }

                string materialId = "";
                if (info.TypeID > 0)
                {
                    materialId = info.TypeID.ToString();
                }

                Dictionary<string, string> parms = new Dictionary<string, string>();
                parms.Add("MinDate", info.MinDate);
                parms.Add("MaxDate", info.MaxDate);
                parms.Add("note", info.Note);
                parms.Add("jobno", jobno);
                parms.Add("type", type.ToString());
                parms.Add("sMaterialID", materialId);

                string url = Constants.SERVER_URL + "?action=LC_sheetGET";
                string retJson = ClientSynRequest.CyHttpRequest(url, parms, 0);//通用

                if (!string.IsNullOrWhiteSpace(retJson))
                {
                    // The reply is parsed here only to check its status; the caller parses the
                    // same text again to read the rows.
                    bool res = ClientSynRequest.isSuccess((JObject)JsonConvert.DeserializeObject(retJson));
                    if (res)
                    {
                        ret = retJson;
                    }
                }
            }
            catch (Exception ex)
            {
                Notes.NotesToFile("查询库存时错误：" + ex.Message);
            }
            return ret;
        }

        #region 来往账单
        /// <summary>
        /// 来往账单
        /// </summary>
        public static void QueryStockIn(queryInfo info, ObservableCollection<stInMasterInfo> list)
        {
            list.Clear();
            // The parsing below runs outside any try block, so a non-array msg or a non-object
            // element throws to the caller instead of being logged, and the list may already hold
            // some rows.
            string retJson = commonQuery(info, 1);
            if (string.IsNullOrWhiteSpace(retJson)) return;

            var jsonObj = (JObject)JsonConvert.DeserializeObject(retJson);
            if (ClientSynRequest.isSuccess(jsonObj))
            {
                if (jsonObj["msg"] != null && !string.IsNullOrWhiteSpace(jsonObj["msg"].ToString()))
                {
                    var arr = (JArray)jsonObj["msg"];
                    int i = 1;
                    foreach (JToken token in arr)
                    {
                        JObject obj = (JObject)token;
                        stInMasterInfo li = new stInMasterInfo(obj);
                        li.Seq = i;
                        list.Add(li);
                        i++;
                    }
                }
            }
        }
        #endregion

        #region 来往账单
        /// <summary>
        /// 来往账单
        /// </summary>
        public static void QueryStockOut(queryInfo info, ObservableCollection<stOutMasterInfo> list)
        {
            list.Clear();
            // Same handling as QueryStockIn, with type code 2 and stOutMasterInfo rows.
            string retJson = commonQuery(info, 2);
            if (string.IsNullOrWhiteSpace(retJson)) return;

            var jsonObj = (JObject)JsonConvert.DeserializeObject(retJson);
            if (ClientSynRequest.isSuccess(jsonObj))
            {
                if (jsonObj["msg"] != null && !string.IsNullOrWhiteSpace(jsonObj["msg"].ToString()))
                {
                    var arr = (JArray)jsonObj["msg"];
                    int i = 1;
                    foreach (JToken token in arr)
                    {
                        JObject obj = (JObject)token;
                        stOutMasterInfo li = new stOutMasterInfo(obj);
                        li.Seq = i;
                        list.Add(li);
                        i++;
                    }
                }
            }
        }
        #endregion

        #region 库存盘点
        /// <summary>
        /// 库存盘点
        /// </summary>
        public static void QueryStockPd(queryInfo info, ObservableCollection<stPDMasterInfo> list)
        {
            list.Clear();
            // Same handling as QueryStockIn, with type code 3 and stPDMasterInfo rows.
            string retJson = commonQuery(info, 3);
            if (string.IsNullOrWhiteSpace(retJson)) return;

            var jsonObj = (JObject)JsonConvert.DeserializeObject(retJson);
            if (ClientSynRequest.isSuccess(jsonObj))
            {
                if (jsonObj["msg"] != null && !string.IsNullOrWhiteSpace(jsonObj["msg"].ToString()))
                {
                    var arr = (JArray)jsonObj["msg"];
                    int i = 1;
                    foreach (JToken token in arr)
                    {
                        JObject obj = (JObject)token;
                        stPDMasterInfo li = new stPDMasterInfo(obj);
                        li.Seq = i;
                        list.Add(li);
                        i++;
                    }
                }
            }
        }
        #endregion

        #region 流水账查询
        /// <summary>
        /// Uses its own action and its own try block rather than commonQuery. It sends TypeFlag as
        /// iFlag without filtering, and it sends no material ID.
        /// </summary>
        public static void QueryFlow(queryInfo info, ObservableCollection<stInOutFlowInfo> list)
        {
            list.Clear();
            try
            {
                Dictionary<string, string> parms = new Dictionary<string, string>();
                parms.Add("MinDate", info.MinDate);
                parms.Add("MaxDate", info.MaxDate);
                parms.Add("note", info.Note);
                parms.Add("jobno", "");
                parms.Add("iFlag", info.TypeFlag.ToString());

                string url = Constants.SERVER_URL + "?action=LC_IFlowGet";
                string ret = ClientSynRequest.CyHttpRequest(url, parms, 0);

                if (!string.IsNullOrWhiteSpace(ret))
                {
                    var jsonObj = (JObject)JsonConvert.DeserializeObject(ret);
                    if (ClientSynRequest.isSuccess(jsonObj))
                    {
                        if (jsonObj["msg"] != null && !string.IsNullOrWhiteSpace(jsonObj["msg"].ToString()))
                        {
                            var arr = (JArray)jsonObj["msg"];
                            int i = 1;
                            foreach (JToken token in arr)
                            {
                                JObject obj = (JObject)token;
                                stInOutFlowInfo li = new stInOutFlowInfo(obj);
                                li.Seq = i;
                                // Each row's quantity and amount are multiplied by its Flag. With
                                // Flag -1, a row of Qty 5 and Amt 20 shows -5 and -20; Flag 1
                                // leaves both unchanged, and Flag 0 sets both to zero.
                                li.Qty = li.Qty * li.Flag;
                                li.Amt = li.Amt * li.Flag;
                                list.Add(li);
                                i++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Notes.NotesToFile("查询流水账出错：" + ex.Message);
            }
        }
        #endregion

        #region 入库单
        /// <summary>
        /// Posts one sheet as master and detail JSON strings together with a sheet type. On success
        /// it returns the raw reply for the caller to parse. On failure a non-blank msg goes to
        /// ClientSynRequest.RequestError along with the URL, and the result is "", so callers read
        /// "" as any kind of failure.
        /// </summary>
        public static string SaveSheet(string type, string master, string detail)
        {
            string ret = "";
            try
            {
                Dictionary<string, string> parms = new Dictionary<string, string>();
                parms.Add("type", type);
                parms.Add("master", master);
                parms.Add("detail", detail);

                string url = Constants.SERVER_URL + "?action=LC_sheetSet";
                string retJson = ClientSynRequest.CyHttpRequest(url, parms, 0);

                if (!string.IsNullOrWhiteSpace(retJson))
                {
                    var jsonObj = (JObject)JsonConvert.DeserializeObject(retJson);
                    bool res = ClientSynRequest.isSuccess(jsonObj);
                    if (res)
                    {
                        ret = retJson;
                    }
                    else
                    {
                        string msg = jsonObj["msg"].ToString();
                        if (!string.IsNullOrWhiteSpace(msg))
                        {
                            ClientSynRequest.RequestError(url, msg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Notes.NotesToFile("保存单据失败：" + ex.Message);
            }
            return ret;
        }
        /// <summary>
        /// Saves an inbound sheet and returns -1 for a null master, an empty result or a failed
        /// status, otherwise 1. The detail collection is serialized as one array, so an empty
        /// collection is sent as [].
        /// </summary>
        public static int SaveStockIn(stInMasterInfo master, ObservableCollection<stInDetailInfo> list)
        {
            if (master == null) return -1;
            var mList = JsonConvert.SerializeObject(master);
            var dList = JsonConvert.SerializeObject(list);

            string json = SaveSheet(CYCloudStrings.SHEET_STOCK_IN, mList, dList);
            if (string.IsNullOrWhiteSpace(json))
            {
                return -1;
            }
            JObject jsonObj = (JObject)JsonConvert.DeserializeObject(json);
            // SaveSheet returns text only after isSuccess has already accepted it, so this check
            // repeats that test on the same reply.
            if (ClientSynRequest.isSuccess(jsonObj))
            {
                if (jsonObj["msg"] != null && !string.IsNullOrWhiteSpace(jsonObj["msg"].ToString()))
                {
                    var arr = (JArray)jsonObj["msg"];

                    // For each sheet echoed back, every detail line becomes a stMaterialInfo and
                    // is written to the local store through DbService.UpdateMaterialInfo. The
                    // method still returns 1 when msg is blank and nothing is updated.
                    foreach (JToken token in arr)
                    {
                        JObject obj = (JObject)token;
                        stInMasterInfo li = new stInMasterInfo(obj);

                        foreach(stInDetailInfo d in li.DetailList)
                        {
                            stMaterialInfo m = new stMaterialInfo(d);
                            //更新预存储
                            DbService.UpdateMaterialInfo(m);
                        }
                    }
                }

                return 1;
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// Same flow as SaveStockIn but with no local cache update; the saved sheet's ID is read
        /// back into the master, so a later save, void or reversal names that sheet. It returns 1
        /// on success and -1 on a null master, an empty reply or a server failure.
        /// </summary>
        public static int SaveStockOut(stOutMasterInfo master, ObservableCollection<stOutDetailInfo> list)
        {
            if (master == null) return -1;
            var mList = JsonConvert.SerializeObject(master);
            var dList = JsonConvert.SerializeObject(list);

            string json = SaveSheet(CYCloudStrings.SHEET_STOCK_OUT, mList, dList);
            if (string.IsNullOrWhiteSpace(json))
            {
                return -1;
            }
            JObject jsonObj = (JObject)JsonConvert.DeserializeObject(json);
            if (ClientSynRequest.isSuccess(jsonObj))
            {
                if (jsonObj["msg"] != null && !string.IsNullOrWhiteSpace(jsonObj["msg"].ToString()))
                {
                    // If msg lists several sheets, the last one's ID is kept; an empty array
                    // leaves master.ID unchanged.
                    foreach (JToken token in (JArray)jsonObj["msg"])
                    {
                        master.ID = new stOutMasterInfo((JObject)token).ID;
                    }
                }
                return 1;
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// Saves a count sheet. Only the status is read: nothing is written back to master or to
        /// the local store.
        /// </summary>
        public static int SaveStockPD(stPDMasterInfo master, ObservableCollection<stPDDetailInfo> list)
        {
            if (master == null) return -1;
            var mList = JsonConvert.SerializeObject(master);
            var dList = JsonConvert.SerializeObject(list);

            string json = SaveSheet(CYCloudStrings.SHEET_STOCK_PD, mList, dList);
            if (string.IsNullOrWhiteSpace(json))
            {
                return -1;
            }
            JObject jsonObj = (JObject)JsonConvert.DeserializeObject(json);
            if (ClientSynRequest.isSuccess(jsonObj))
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
        #endregion

        #region 删除单据

        /// <summary>
        /// Deletes one sheet, sending its ID as iID. Unlike SaveSheet, a failure message is shown
        /// to the user through CMessageBox instead of going to RequestError. It returns the raw
        /// reply on success and "" otherwise.
        /// </summary>
        public static string DelSheet(string type, int masterid)
        {
            string ret = "";
            try
            {
                Dictionary<string, string> parms = new Dictionary<string, string>();
                parms.Add("type", type);
                parms.Add("iID", masterid.ToString());

                string url = Constants.SERVER_URL + "?action=LC_sheetDEL";
                string retJson = ClientSynRequest.CyHttpRequest(url, parms, 0);

                if (!string.IsNullOrWhiteSpace(retJson))
                {
                    var jsonObj = (JObject)JsonConvert.DeserializeObject(retJson);
                    bool res = ClientSynRequest.isSuccess(jsonObj);
                    if (res)
                    {
                        ret = retJson;
                    }
                    else
                    {
                        string msg = jsonObj["msg"].ToString();
                        if (!string.IsNullOrWhiteSpace(msg))
                        {
                            Controls.CMessageBox.Show(msg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Notes.NotesToFile("保存单据失败：" + ex.Message);
            }
            return ret;
        }
        /// <summary>
        /// Returns 1 when DelSheet gave back a successful reply and -1 for any failure, including a
        /// server refusal the user has already seen in a message box.
        /// </summary>
        public static int DelStockIn(int masterid)
        {
            string json = DelSheet(CYCloudStrings.SHEET_STOCK_IN, masterid);
            if (string.IsNullOrWhiteSpace(json))
            {
                return -1;
            }
            JObject jsonObj = (JObject)JsonConvert.DeserializeObject(json);
            if (ClientSynRequest.isSuccess(jsonObj))
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// Same mapping as DelStockIn, using the outbound sheet type.
        /// </summary>
        public static int DelStockOut(int masterid)
        {
            string json = DelSheet(CYCloudStrings.SHEET_STOCK_OUT, masterid);
            if (string.IsNullOrWhiteSpace(json))
            {
                return -1;
            }
            JObject jsonObj = (JObject)JsonConvert.DeserializeObject(json);
            if (ClientSynRequest.isSuccess(jsonObj))
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }

        #endregion

        #region 冲单
        /// <summary>
        /// Reverses a sheet. The ID is sent under smID rather than the iID key used by DelSheet, so
        /// the two server actions expect different parameter names. Failure text is shown in
        /// CMessageBox, and the method returns the reply on success or "".
        /// </summary>
        public static string RefundSheet(string type, int masterid)
        {
            string ret = "";
            try
            {
                Dictionary<string, string> parms = new Dictionary<string, string>();
                parms.Add("type", type);
                parms.Add("smID", masterid.ToString());

                string url = Constants.SERVER_URL + "?action=LC_sheetRED";
                string retJson = ClientSynRequest.CyHttpRequest(url, parms, 0);

                if (!string.IsNullOrWhiteSpace(retJson))
                {
                    var jsonObj = (JObject)JsonConvert.DeserializeObject(retJson);
                    bool res = ClientSynRequest.isSuccess(jsonObj);
                    if (res)
                    {
                        ret = retJson;
                    }
                    else
                    {
                        string msg = jsonObj["msg"].ToString();
                        if (!string.IsNullOrWhiteSpace(msg))
                        {
                            Controls.CMessageBox.Show(msg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Notes.NotesToFile("保存单据失败：" + ex.Message);
            }
            return ret;
        }
        /// <summary>
        /// Reversal of an inbound sheet, reduced to 1 or -1 the same way DelStockIn does.
        /// </summary>
        public static int RefundStockIn(int masterid)
        {
            string json = RefundSheet(CYCloudStrings.SHEET_STOCK_IN, masterid);
            if (string.IsNullOrWhiteSpace(json))
            {
                return -1;
            }
            JObject jsonObj = (JObject)JsonConvert.DeserializeObject(json);
            if (ClientSynRequest.isSuccess(jsonObj))
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// Reversal of an outbound sheet, with the same 1 or -1 mapping as RefundStockIn.
        /// </summary>
        public static int RefundStockOut(int masterid)
        {
            string json = RefundSheet(CYCloudStrings.SHEET_STOCK_OUT, masterid);
            if (string.IsNullOrWhiteSpace(json))
            {
                return -1;
            }
            JObject jsonObj = (JObject)JsonConvert.DeserializeObject(json);
            if (ClientSynRequest.isSuccess(jsonObj))
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }
        #endregion

        #region 添加商品
        /// <summary>
        /// Adds a material on the server by posting the whole object as JSON under info. It returns
        /// null for a null input, an empty reply, a failed status, a blank msg or an exception;
        /// otherwise it returns the material built from msg.
        /// </summary>
        public static stMaterialInfo AddMaterial(stMaterialInfo info)
        {
            if (info == null) return null;
            stMaterialInfo ret = null;
            try
            {
                //需要传入的参数信息
                string infoJson = JsonConvert.SerializeObject(info);
                Dictionary<string, string> parms = new Dictionary<string, string>();
                parms.Add("info", infoJson);

                string url = Constants.SERVER_URL + "?action=LC_MaterialAdd";
                string json = ClientSynRequest.CyHttpRequest(url, parms, 0);

                if (!string.IsNullOrWhiteSpace(json))
                {
                    var jsonObj = (JObject)JsonConvert.DeserializeObject(json);
                    bool res = ClientSynRequest.isSuccess(jsonObj);
                    if (res)
                    {
                        if (jsonObj["msg"] != null && !string.IsNullOrWhiteSpace(jsonObj["msg"].ToString()))
                        {
                            // msg is turned into text and parsed again, so this works whether the
                            // server sends the material as a nested object or as a JSON string.
                            // Text that does not parse as an object throws and is logged.
                            var obj = (JObject)JsonConvert.DeserializeObject(jsonObj["msg"].ToString());
                            stMaterialInfo m = new stMaterialInfo(obj);

                            ret = new stMaterialInfo();
                            ret = m.DeepClone<stMaterialInfo>();

                            // The material built from the server's reply is what gets written to
                            // the local store, not the input, so the cached copy matches what the
                            // server returned.
                            DbService.UpdateMaterialInfo(m);
                        }
                    }
                    else
                    {
                        string msg = jsonObj["msg"].ToString();
                        if (!string.IsNullOrWhiteSpace(msg))
                        {
                            Controls.CMessageBox.Show(msg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Notes.NotesToFile("添加商品失败：" + ex.Message);
            }
            return ret;
        }
        #endregion
    }
}
