/*
 * Exchanges table, menu, material, sales and print-template data with the server for the static
 * members of ClientSynRequest. Most methods build a string-keyed form dictionary and post it to a
 * path under Constants.SERVER_URL through CyHttpRequest; the others go through the TableDown or
 * TableUpdate helpers. Replies are parsed as a JObject whose "data" array carries rows and whose
 * "msg" carries an error text. The table upload methods match per-row results to the posted list
 * by position, write back the server ID, clear AppUpdateFlag and persist the row locally through
 * TableService. Exceptions in the request and parsing steps are caught and logged with LogHelper,
 * so callers see failure only through return values such as -1, an empty or null list, or a
 * non-empty message string, or not at all for the void uploads.
 */
using ZalroDex;
using ZalroDex.Entity;
using ZalroDex.Service;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

    public partial class ClientSynRequest:BaseService
    {
        /// <summary>
        /// 多条码与菜品绑定
        /// </summary>
        /// <returns></returns>
        public static List<barCodeDishMxInfo> GetBarCodeDishMx()
        {
            // Created before the try so the caller always gets a list. It is empty when the reply
            // is blank or rejected, and holds any rows parsed before an exception part-way through
            // the loop.
            List<barCodeDishMxInfo> lsresult = new List<barCodeDishMxInfo>();

            try
            {
                Dictionary<string, string> dicrequest = new Dictionary<string, string>();
                // The form is empty: the endpoint path alone selects the data.
                string sUrl = Constants.SERVER_URL + "/CySyn/bardish";
                string sresult = CyHttpRequest(sUrl, dicrequest, 0);
                // The raw reply is logged before parsing, so a malformed body still leaves a trace
                // even when the deserialize below throws.
                LogHelper.NotesToFile("多条码菜品:" + sresult);
                if (!string.IsNullOrWhiteSpace(sresult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(sresult);
                    // isSuccess decides the branch. On false the server's "msg" goes to
                    // RequestError and the list stays empty.
                    if (isSuccess(jo))
                    {
                        // Covers both a missing key and a null or blank value, so a successful
                        // reply with no rows yields an empty list. An empty array "[]" passes this
                        // check and simply adds nothing in the loop.
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            JArray ja = (JArray)jo["data"];
                            foreach (JToken item in ja)
                            {
                                JObject jData = (JObject)item;
                                // Each array element must be a JSON object; otherwise the cast
                                // throws and the catch keeps the rows collected so far.
                                barCodeDishMxInfo info = new barCodeDishMxInfo(jData);
                                lsresult.Add(info);
                            }
                        }
                    }
                    else
                    {
                        // 请求失败
                        RequestError(sUrl, jo["msg"].ToString(), true);
                    }
                }
            }
            catch (Exception error)
            {
                LogHelper.NotesToFile("获取多条码菜品失败:" + error.Message);
            }

            return lsresult;
        }
        /// <summary>
        /// 更新菜品条码信息
        /// </summary>
        /// <param name="list"></param>
        public static void BarCodeDishUpdate(string list)
        {
            try
            {
                Dictionary<string, string> dicrequest = new Dictionary<string, string>();
                // The parameter is already serialized text and is sent unchanged under
                // "barcodeinfo"; nothing here checks its format.
                dicrequest.Add("barcodeinfo", list);

                string sUrl = Constants.SERVER_URL + "/CySyn/barcodeinfo";
                string sresult = CyHttpRequest(sUrl, dicrequest, 0);
                // The reply is only logged together with the sent payload, never parsed, so a
                // server-side rejection does not reach the caller.
                LogHelper.NotesToFile("更新菜品条码:" + list + ":" + sresult);
            }
            catch (Exception error)
            {
                LogHelper.NotesToFile("更新菜品条码失败:" + error.Message);
            }
        }
        /// <summary>
        /// 同步原材料
        /// </summary>
        /// <returns></returns>
        public static List<stMaterialInfo> CheckMaterialInfo(bool increment)
        {
            // Declared outside the try so the empty list survives an exception.
            List<stMaterialInfo> lsStMaterial = new List<stMaterialInfo>();
            try
            {

                string tableName = "tb_material";
                string updateTime = "";

                // The download goes through TableDown rather than CyHttpRequest. Its reply is read
                // for "data" without an isSuccess check, so any reply carrying a data array is
                // turned into stMaterialInfo rows.
                string sResult = TableDown(tableName, updateTime);

                if (!string.IsNullOrWhiteSpace(sResult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(sResult);
                    if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                    {
                        JArray ja = (JArray)jo["data"];
                        foreach (JToken item in ja)
                        {
                            JObject jData = (JObject)item;
                            stMaterialInfo info = new stMaterialInfo(jData);
                            lsStMaterial.Add(info);
                        }
                    }
                }


            }
            catch (Exception error)
            {
                LogHelper.NotesToFile("同步原材料失败:" + error.Message);
            }

            return lsStMaterial;
        }
        /// <summary>
        /// 批量修改菜品标签状态
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public static int ProductBatchModify(Dictionary<string, int> dic)
        {
            // -1 is the result for a blank reply, a server rejection or an exception; only a
            // successful reply sets 1.
            int iResult = -1;
            try
            {
                // The map is sent as one JSON object, e.g. {"A":1,"B":0}, under the single form
                // field "strjsons".
                string strjsons = JsonConvert.SerializeObject(dic);
                Dictionary<string, string> dicrequest = new Dictionary<string, string>();
                dicrequest.Add("strjsons", strjsons);

                string sUrl = Constants.SERVER_URL + "/CySyn/flag";
                string sresult = CyHttpRequest(sUrl, dicrequest, 0);

                if (!string.IsNullOrWhiteSpace(sresult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(sresult);
                    if (isSuccess(jo))
                    {
                        iResult = 1;
                        // DbService receives the same map only after the server accepts. A
                        // rejected or failed request therefore leaves the local flags as they
                        // were.
                        DbService.ProductBatchModify(dic);
                    }
                    else
                    {
                        // 请求失败
                        RequestError(sUrl, jo["msg"].ToString(), true);
                    }
                }
            }
            catch (Exception error)
            {
                LogHelper.NotesToFile("批量修改菜品状态失败:" + error.Message);
            }

            return iResult;
        }
        /// <summary>
        /// 门店激活
        /// </summary>
        /// <param name="storesid"></param>
        /// <param name="storespid"></param>
        /// <param name="name"></param>
        /// <param name="mobile"></param>
        /// <param name="pass"></param>
        /// <returns></returns>
        public static int Active(string storesid,string storespid,string name,string mobile,string pass)
        {
            // Same -1/1 convention as ProductBatchModify. The caller cannot tell a blank reply
            // from a rejection, though a rejection's message goes to RequestError.
            int iResult = -1;
            try
            {
                Dictionary<string, string> dicrequest = new Dictionary<string, string>();
                dicrequest.Add("storesid", storesid);
                dicrequest.Add("storespid", storespid);
                dicrequest.Add("mobile", mobile);
                dicrequest.Add("name", name);
                // The password argument travels under the key "qrpassword".
                dicrequest.Add("qrpassword", pass);

                string sUrl = Constants.SERVER_URL + "/CySyn/active";
                string sresult = CyHttpRequest(sUrl, dicrequest, 0);
                if (!string.IsNullOrWhiteSpace(sresult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(sresult);
                    if (isSuccess(jo))
                    {
                        iResult = 1;
                    }
                    else
                    {
                        // 请求失败
                        RequestError(sUrl, jo["msg"].ToString(), true);
                    }
                }
            }
            catch (Exception error)
            {
                LogHelper.NotesToFile("门店激活失败:" + error.Message);
            }

            return iResult;
        }
        /// <summary>
        /// 修改桌台信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static string UpdateTable(tableInfo info)
        {
            // An empty string means every returned row succeeded. Otherwise it holds per-row
            // messages each followed by ';', a fixed failure text for a blank reply, or an
            // exception message.
            string sResult = "";
            // Stamped before the try and before serialization, so the posted JSON carries the new
            // time. The stamp also stays on the caller's object when the upload fails.
            info.UpdateTime = BaseService.GetNow();
            List<tableInfo> list = new List<tableInfo>();
            // Wrapping the single row in a list matches the array form that TableUpdate posts and
            // that the per-row reply follows.
            list.Add(info);
            try
            {
                string tableName = "tb_table";
                string tableJson = JsonConvert.SerializeObject(list);
                string postResults = TableUpdate(tableName, tableJson, 0);
                if (!string.IsNullOrWhiteSpace(postResults))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(postResults);
                    if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                    {
                        JArray dataarry = (JArray)jo["data"];
                        // Reply entries are paired with posted rows by position: entry 0 belongs
                        // to list[0]. The server must therefore answer in the order the rows were
                        // sent.
                        int rowIndex = 0;
                        foreach (JToken item in dataarry)
                        {
                            JObject jData = (JObject)item;
                            if (isSuccess(jData))
                            {
                                // On success the server's "dataid" replaces the local ID and
                                // AppUpdateFlag drops to 0 before the row is saved, so the saved
                                // row carries the server key. int.Parse throws on a missing or
                                // non-numeric dataid, and the catch turns that into the returned
                                // message.
                                list[rowIndex].ID = int.Parse(jData["dataid"].ToString());
                                list[rowIndex].AppUpdateFlag = 0;
                                TableService.UpdateTableInfo(list[rowIndex]);
                            }
                            else
                            {
                                // Example: two failed entries with msg "x" then "y" give "x;y;".
                                sResult = sResult + jData["msg"].ToString() + ";";
                            }
                            rowIndex++;
                        }
                    }
                }
                else
                {
                    sResult = "上传失败";
                }
            }
            catch (Exception e)
            {
                sResult = e.Message;
                LogHelper.NotesToFile("同步桌台失败:" + e.Message);
            }
            return sResult;
        }
        /// <summary>
        /// 修改桌台分类信息
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string UpdateTableTypeInfo(tableTypeInfo type)
        {
            // Same result convention as UpdateTable: empty on full success, joined messages, a
            // fixed failure text, or an exception message.
            string sResult = "";
            type.UpdateTime = BaseService.GetNow();
            List<tableTypeInfo> list = new List<tableTypeInfo>();
            list.Add(type);
            try
            {
                string tableName = "tb_table_type";
                string tableJson = JsonConvert.SerializeObject(list);
                string postResults = TableUpdate(tableName, tableJson, 0);
                if (!string.IsNullOrWhiteSpace(postResults))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(postResults);
                    // Unlike UpdateTable, there is no check on "data" before the cast. A reply
                    // without it ends in the catch, whose message becomes the result.
                    JArray dataarry = (JArray)jo["data"];
                    int rowIndex = 0;
                    foreach (JToken item in dataarry)
                    {
                        JObject jData = (JObject)item;
                        if (isSuccess(jData))
                        {
                            list[rowIndex].ID = int.Parse(jData["dataid"].ToString());
                            list[rowIndex].AppUpdateFlag = 0;
                            // Each successful row is saved locally as soon as its reply entry is
                            // read, not batched after the loop.
                            TableService.UpdateTableTypeInfo(list[rowIndex]);
                        }
                        else
                        {
                            sResult = sResult + jData["msg"].ToString() + ";";
                        }
                        rowIndex++;
                    }
                }
                else
                {
                    sResult = "上传失败";
                }
            }
            catch (Exception e)
            {
                sResult = e.Message;
                LogHelper.NotesToFile("同步桌台分类同步失败:" + e.Message);
            }
            return sResult;
        }
        /// <summary>
        /// 修改下单菜品的原始订单
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static string UpdateTableOriginalInfo(List<originalProductInfo> list)
        {
            string sResult = "";
            // An empty list returns "" at once without any request. That is the same value a fully
            // successful upload gives.
            if (list.Count <= 0)
                return sResult;
            foreach (originalProductInfo item in list)
            {
                // Every row is stamped before serialization so the posted JSON carries the new
                // time; the caller's objects keep the stamp either way.
                item.UpdateTime = BaseService.GetNow();
            }
            // Collects the rows the server accepted, so they are saved locally in one call after
            // the loop.
            List<originalProductInfo> lsUpdateSucessInfo = new List<originalProductInfo>();
            try
            {
                string tableName = "tb_original_product";
                string tableJson = JsonConvert.SerializeObject(list);
                string postResults = TableUpdate(tableName, tableJson, 0);
                if (!string.IsNullOrWhiteSpace(postResults))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(postResults);
                    JArray dataarry = (JArray)jo["data"];
                    int rowIndex = 0;
                    foreach (JToken item in dataarry)
                    {
                        JObject jData = (JObject)item;
                        if (isSuccess(jData))
                        {
                            // Rows whose entry fails keep their old ID and AppUpdateFlag and are
                            // left out of the local save.
                            list[rowIndex].ID = int.Parse(jData["dataid"].ToString());
                            list[rowIndex].AppUpdateFlag = 0;
                            lsUpdateSucessInfo.Add(list[rowIndex]);
                        }
                        else
                        {
                            sResult = sResult + jData["msg"].ToString() + ";";
                        }
                        rowIndex++;
                    }
                    // Runs whenever a non-blank reply was parsed, even if no row succeeded, in
                    // which case it receives an empty list.
                    TableService.UpdateOriginalProdInfo(lsUpdateSucessInfo);
                }
                else
                {
                    sResult = "上传失败";
                }
            }
            catch (Exception e)
            {
                sResult = e.Message;
                LogHelper.NotesToFile("修改菜品状态失败:" + e.Message);
            }
            return sResult;
        }
        /// <summary>
        /// 上传某桌某段时间内的下账信息
        /// </summary>
        /// <param name="all"></param>
        /// <param name="masterlist"></param>
        /// <param name="detaillist"></param>
        public static void UploadTableDishInfo(bool all,List<saleMasterInfo> masterlist, List<saleDetailInfo> detaillist)
        {
            try
            {
                string sListMaster = JsonConvert.SerializeObject(masterlist);
                string sListDetail = JsonConvert.SerializeObject(detaillist);
                // Only a true argument puts the fixed marker under "sall"; false sends an empty
                // value.
                string sall = "";
                if (all == true)
                {
                    sall = "bykrder";
                }
                Dictionary<string, string> dicrequest = new Dictionary<string, string>();
                // Masters and details go as two separate JSON arrays. Any link between them lies
                // in the objects' own fields.
                dicrequest.Add("master", sListMaster);
                dicrequest.Add("detail", sListDetail);
                dicrequest.Add("sall", sall);

                string sUrl = Constants.SERVER_URL + "/CySyn/saleList";
                string sresult = CyHttpRequest(sUrl, dicrequest, 0);
                if (!string.IsNullOrWhiteSpace(sresult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(sresult);
                    // A success needs no follow-up here. Only failures are acted on, by passing
                    // the server's "msg" to RequestError.
                    if (isSuccess(jo))
                    {

                    }
                    else
                    {
                        // 请求失败
                        RequestError(sUrl, jo["msg"].ToString(), true);
                    }
                }
            }
            catch (Exception error)
            {
                LogHelper.NotesToFile("上传下账信息失败:" + error.Message);
            }
        }
        /// <summary>
        /// 上传打印项到服务端
        /// </summary>
        /// <param name="sRepName"></param>
        /// <param name="PrnRepList"></param>
        public static void UploadPrnRepInfo(string sRepName, List<PrnItemSet> PrnRepList)
        {
            try
            {
                // The whole list goes as one JSON array under "reportdata", with the template name
                // in "reportname".
                string sPrnRepList = JsonConvert.SerializeObject(PrnRepList);//序列化转json 
                Dictionary<string, string> dicrequest = new Dictionary<string, string>();
                dicrequest.Add("reportname", sRepName);
                dicrequest.Add("reportdata", sPrnRepList);
                // "frompos" is always the constant "1" for this upload.
                dicrequest.Add("frompos", "1");

                string sUrl = Constants.SERVER_URL + "/CySyn/reports";
                string sresult = CyHttpRequest(sUrl, dicrequest, 0);
                if (!string.IsNullOrWhiteSpace(sresult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(sresult);
                    // As in UploadTableDishInfo, the caller gets no result; a rejection only
                    // reaches RequestError.
                    if (isSuccess(jo))
                    {
                        
                    }
                    else
                    {
                        // 请求失败
                        RequestError(sUrl, jo["msg"].ToString(), true);
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.NotesToFile("上传打印项失败:" + e.Message);
            }
        }
        /// <summary>
        /// 从服务端下载打印项到本地
        /// </summary>
        /// <returns></returns>
        public static List<PrnItemSet> DownloadPrnRepInfo()
        {
            // Server templates that will be returned to the caller.
            List<PrnItemSet> lstTmp = new List<PrnItemSet>();//预添加的模板
            // Distinct report names of the kept templates, handed after the loop to
            // CompareSynVersion.DeleteSameServerRep.
            List<string> lstDel = new List<string>();//删除重复的
            List<t_delrep_list_model> dellist = new List<t_delrep_list_model>();
            try
            {
                // Read before the request. A null result makes every downloaded template count as
                // kept.
                dellist = DbService.GetDelRepList(GlobalData.SID);

                Dictionary<string, string> dicrequest = new Dictionary<string, string>();
                // The store ID from GlobalData is the only request field.
                dicrequest.Add("sid", GlobalData.SID.ToString());
                string sUrl = Constants.SERVER_URL + "/CySyn/pos_reports";

                LogHelper.NotesToFile("下载打印项请求:" + JsonConvert.SerializeObject(dicrequest));

                string sresult = CyHttpRequest(sUrl, dicrequest, 0);

                LogHelper.NotesToFile("1");

                // A blank reply returns null, as does any exception, while a reply with an empty
                // data array returns an empty list. Callers must therefore tell null from empty.
                if (!string.IsNullOrWhiteSpace(sresult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(sresult);
                    // No isSuccess check is made; the reply is read straight for its "data" array.
                    JArray ja = (JArray)jo["data"];

                    foreach (JToken item in ja)
                    {
                        JObject jData = (JObject)item;
                        PrnItemSet info = new PrnItemSet(jData);

                        if (dellist!=null)
                        {
                            // A server template is skipped when an entry of the local deletion
                            // list has its report name and type. Otherwise the template is kept and
                            // its name is queued for local removal.
                            if (dellist.Where(x => x.sRepName == info.sRepName && x.iRepType == info.iRepType).Count() > 0)
                            {
                            }
                            else
                            {
                                lstTmp.Add(info);
                                // Names are compared exactly, so several templates of one name but
                                // different types add the name once. Example: the server sends
                                // A/type 1, A/type 2 and B, and the deletion list holds A/type 1.
                                // The result is A/type 2 and B, and lstDel becomes [A, B].
                                if (!(lstDel.FindAll(P => P.Equals(info.sRepName)).Count > 0))
                                {
                                    lstDel.Add(info.sRepName);
                                }
                            }
                        }
                        else
                        {
                            lstTmp.Add(info);
                            if (!(lstDel.FindAll(P => P.Equals(info.sRepName)).Count > 0))
                            {
                                lstDel.Add(info.sRepName);
                            }
                        }
                    }

                    //删除本地
                    CompareSynVersion.DeleteSameServerRep(lstDel);

                    // By this point the local templates named in lstDel have been handed to
                    // DeleteSameServerRep. A name whose every server template was skipped is not
                    // in that list.
                    return lstTmp;
                }
                return null;
            }
            catch (Exception e)
            {
                LogHelper.NotesToFile("下载打印项失败:" + e.Message);
                // A failure anywhere, including in GetDelRepList or the deletion call, ends here
                // and returns null rather than a partial list.
                return null;
            }
        }

        /// <summary>
        /// 通用服务接口
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="data"></param>
        /// <param name="bybranch"></param>
        /// <returns></returns>
        public static string TableUpdateNotUseSevID(string tablename, string data, bool bybranch)
        {
            // "" is returned for a blank reply, a rejection or an exception. Only a successful
            // reply returns its raw text, leaving parsing to the caller.
            string sResult = "";
            try
            {
                string sTables = "datasRcv";
                // bybranch selects "adddatas" over the default "datasRcv" for the "tables" field.
                // tablename and the JSON data pass through unchanged.
                if (bybranch)
                {
                    sTables = "adddatas";
                }
                Dictionary<string, string> dicrequest = new Dictionary<string, string>();
                dicrequest.Add("tablename", tablename);
                dicrequest.Add("tables", sTables);
                dicrequest.Add("tajsons", data);

                string sUrl = Constants.SERVER_URL + "/CySyn/datarcv";
                string sresult = CyHttpRequest(sUrl, dicrequest, 0);
                if (!string.IsNullOrWhiteSpace(sresult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(sresult);
                    if (isSuccess(jo))
                    {
                        // The unparsed response text is returned so the caller can read the
                        // per-row results itself, as UpdateTable does with TableUpdate's reply.
                        return sresult;
                    }
                    else
                    {
                        // 请求失败
                        RequestError(sUrl, jo["msg"].ToString(), true);
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.NotesToFile(tablename + "同步失败:" + e.Message);
            }
            return sResult;
        }
    }
