/*
 * Moves data between this client and its server as JSON. GetMemberGift and GetMemberReChargeScope
 * download rows into observable collections, LoginSystem posts credentials, and the Update methods
 * upload products, product types, specs, memos and product memos. The upload methods mostly follow
 * one path: stamp UpdateTime, serialize the items as a JSON array, post it through TableUpdate,
 * then read the response's rows array by position. Each accepted item is written back to the local
 * database through DbService with the server's ID and AppUpdateFlag cleared to 0. The product,
 * single product-type and spec methods write straight to the local database instead when
 * AppState.main.IsOnLine is false.
 */
using ZalroDex;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

    public partial class ClientSynRequest : BaseService
    {

        public static void GetMemberGift(string parm, ObservableCollection<memberGiftInfo> list)
        {
            // Clearing comes before the request, so a failure leaves the list empty, or holding
            // only the rows added before the exception. ObservableCollection raises a change
            // notification for the Clear and for each Add.
            list.Clear();
            try
            {
                string url = Constants.SERVER_URL + "getMemberGift";
                string response = TableDown(url, parm, true);
                if (!string.IsNullOrWhiteSpace(response))
                {
                    JObject jsonRoot = (JObject)JsonConvert.DeserializeObject(response);
                    // A missing rows key gives C# null, and a JSON null gives a token whose
                    // ToString is empty; both fall back to an empty array. So a response like
                    // {"rows":null} produces an empty list rather than an exception.
                    JArray rows = (jsonRoot["rows"] != null && !string.IsNullOrWhiteSpace(jsonRoot["rows"].ToString())) ? (JArray)jsonRoot["rows"] : new JArray();
                    foreach (JToken rowToken in rows)
                    {
                        JObject row = (JObject)rowToken;
                        // Each row is handed whole to the memberGiftInfo constructor, which
                        // decides how its fields are read.
                        memberGiftInfo item = new memberGiftInfo(row);
                        list.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so a caller sees the same empty list for a failed
                // request as for a response with no rows.
                LogInfo2.NotesToFile("GetMemberGift" + ex.Message);
            }
        }

        public static void GetMemberReChargeScope(string parm, ObservableCollection<memberReChargeScopeInfo> list)
        {
            list.Clear();
            try
            {
                string url = Constants.SERVER_URL + "getReChargeScope";
                string response = TableDown(url, parm, true);
                if (!string.IsNullOrWhiteSpace(response))
                {
                    JObject jsonRoot = (JObject)JsonConvert.DeserializeObject(response);
                    // Here rows is not defaulted: a response without it makes the foreach throw,
                    // the catch logs it, and the list stays empty.
                    JArray rows = (JArray)jsonRoot["rows"];
                    foreach (JToken rowToken in rows)
                    {
                        JObject row = (JObject)rowToken;
                        // ToObject maps the row's properties onto memberReChargeScopeInfo by name
                        // using Json.NET binding; the new instance only supplies the Type, as
                        // typeof would.
                        memberReChargeScopeInfo item = (memberReChargeScopeInfo)row.ToObject(new memberReChargeScopeInfo().GetType());
                        list.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                LogInfo2.NotesToFile("CloudSynRequest.GetMemberReChargeScope" + ex.Message);
            }
        }

        public static string LoginSystem(string user, string pwd)
        {
            string result = "";
            try
            {


                Dictionary<string, string> dir = new Dictionary<string, string>();
                // A user string of exactly 11 characters is sent under the getMemberInfo key and
                // any other length under LoginName; a 6-character name, for example, goes as
                // LoginName. A null user throws here and ends in the message box below.
                if (user.Length == 11)
                {
                    dir.Add("getMemberInfo", user);
                }
                else
                {
                    dir.Add("LoginName", user);
                }


                // These fields are added on both branches; the password is sent as given and
                // LoginType is fixed to client.
                dir.Add("Pwd", pwd);
                dir.Add("LoginType", "client");
                dir.Add("key", "YOUR_API_KEY");
                string url = Constants.SERVER_URL + "MemberLogin";
                // The raw response text is returned for the caller to interpret. If anything
                // throws, the user sees a message box and the method returns the empty string set
                // above.
                result = CyHttpRequest(url, dir, 10);
            }
            catch (Exception ex)
            {
                CMessageBox.Show("loginSystem出错！请重新登录" + ex.Message);
            }
            return result;
        }



        /// <summary>
        /// Returns 1 after an offline local write, or whenever the server sends any non-blank
        /// response. Returns -1 when the response is blank or something throws before that point.
        /// Rejected rows do not change the return value; they are shown to the user instead.
        /// </summary>
        public static int UpdateProduct(productInfo product, bool insert)
        {
            string err = "";
            int isOk = -1;
            // UpdateTime is stamped before the online check, so offline local writes carry the new
            // time as well.
            product.UpdateTime = BaseService.GetNow();
            if (!AppState.main.IsOnLine)
            {
                if (insert)
                {
                    DbService.InsertProduct(product);
                }
                else
                {
                    DbService.UpdateProduct(product);
                }
                return 1;
            }
            // The endpoint takes a JSON array even for one item, so the product is wrapped in a
            // list.
            List<productInfo> listsend = new List<productInfo>();
            listsend.Add(product);
            try
            {
                string url = Constants.SERVER_URL + "UpdateProduct";
                string send = JsonConvert.SerializeObject(listsend);
                string result = TableUpdate(url, send, 0);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    isOk = 1;
                    JObject jsonRoot = (JObject)JsonConvert.DeserializeObject(result);
                    JArray rows = (JArray)jsonRoot["rows"];
                    int i = 0;
                    // Response row i answers sent item i, so the server must reply in send order
                    // with no more rows than items sent. An extra row makes listsend[i] throw, and
                    // the catch reports it.
                    foreach (JToken rowToken in rows)
                    {
                        JObject row = (JObject)rowToken;
                        if (isSuccess(row))
                        {
                            // On success the server's ID is taken and AppUpdateFlag is cleared to
                            // 0, then the item is saved locally. The ID is also copied onto
                            // product so the caller sees it.
                            listsend[i].ID = int.Parse(row["ID"].ToString());
                            listsend[i].AppUpdateFlag = 0;
                            product.ID = listsend[i].ID;
                            DbService.UpdateProduct(listsend[i]);
                        }
                        else
                        {
                            // Each rejection's Err text is appended on its own line, so several
                            // failures appear together in one message.
                            err += row["Err"].ToString() + "\r\n";
                        }
                        i++;
                    }
                }

            }
            catch (Exception ex)
            {
                err = ex.Message;
                LogInfo2.NotesToFile("CloudSynRequest.UpdateProductInfo" + ex.Message);
            }
            // Both server rejections and exception messages reach the user here, after the return
            // value has already been decided.
            if (!string.IsNullOrWhiteSpace(err))
            {
                CMessageBox.Show(err);
            }
            return isOk;
        }

        /// <summary>
        /// 插入或修改商品类型信息
        /// </summary>
        /// <param name="insert">false 修改 true 保存</param>
        public static string UpdateProductType(typeInfo type, bool insert)
        {
            // Offline, the type is saved locally and an empty string is returned. Unlike
            // UpdateProduct, UpdateTime is stamped only on the online path below.
            string err = "";
            if (!AppState.main.IsOnLine)
            {
                if (insert)
                {
                    DbService.InsertProductTypeInfo(type);
                }
                else
                {
                    DbService.UpdateProductTypeInfo(type);
                }
                return err;
            }
            type.UpdateTime = BaseService.GetNow();
            List<typeInfo> listsend = new List<typeInfo>();
            listsend.Add(type);
            try
            {
                string url = Constants.SERVER_URL + "UpdateProductType";
                string send = JsonConvert.SerializeObject(listsend);
                string result = TableUpdate(url, send, 0);
                if (!string.IsNullOrWhiteSpace(result))
                {

                    JObject jsonRoot = (JObject)JsonConvert.DeserializeObject(result);
                    JArray rows = (JArray)jsonRoot["rows"];
                    int i = 0;
                    foreach (JToken rowToken in rows)
                    {
                        JObject row = (JObject)rowToken;
                        if (isSuccess(row))
                        {
                            listsend[i].ID = int.Parse(row["ID"].ToString());
                            listsend[i].AppUpdateFlag = 0;
                            DbService.UpdateProductTypeInfo(listsend[i]);
                        }
                        else
                        {
                            err += row["Err"].ToString() + "\r\n";
                        }
                        i++;
                    }
                }
                else
                {
                    // A blank response is reported as an error text rather than treated as
                    // success, so the caller gets a non-empty string.
                    err = "服务器执行正常但未返回数据！";
                }
            }
            catch (Exception ex)
            {
                err = ex.Message;
                LogInfo2.NotesToFile("CloudSynRequest.UpdateProductType" + ex.Message);
            }
            // An empty result means no returned row failed and nothing threw. Otherwise it holds
            // the newline-joined Err values, an exception message, or the blank-response message.
            return err;
        }

        /// <summary>
        /// 服务端添加数据
        /// </summary>
        public static string UpdateProductType(List<typeInfo> list, bool insert)
        {
            string err = "";
            // A null or empty list returns an empty string without contacting the server. This
            // overload has no offline branch and does not stamp UpdateTime, so items are posted
            // with whatever values the caller set.
            if (list == null || !(list.Count() > 0))
            {
                return err;
            }
            try
            {
                string url = Constants.SERVER_URL + "UpdateProductType";
                string send = JsonConvert.SerializeObject(list);
                string result = TableUpdate(url, send, 0);
                if (!string.IsNullOrWhiteSpace(result))
                {

                    JObject jsonRoot = (JObject)JsonConvert.DeserializeObject(result);
                    JArray rows = (JArray)jsonRoot["rows"];
                    int i = 0;
                    foreach (JToken rowToken in rows)
                    {
                        JObject row = (JObject)rowToken;
                        if (isSuccess(row))
                        {
                            // Accepted items are saved locally one at a time; rejected items keep
                            // their previous ID and flag.
                            list[i].ID = int.Parse(row["ID"].ToString());
                            list[i].AppUpdateFlag = 0;
                            DbService.UpdateProductTypeInfo(list[i]);
                        }
                        else
                        {
                            err += row["Err"].ToString() + "\r\n";
                        }
                        i++;
                    }
                }
                else
                {
                    err = "服务器执行正常但未返回数据！";
                }
            }
            catch (Exception ex)
            {
                err = ex.Message;
                LogInfo2.NotesToFile("CloudSynRequest.UpdateProductType" + ex.Message);
            }
            return err;
        }

        /// <summary>
        /// 更新规格信息
        /// </summary>
        public static string UpdateSpecInfo(specInfo spec, bool insert)
        {

            string err = "";
            // Stamped before the offline check, as in UpdateProduct, so local-only saves are
            // timestamped too.
            spec.UpdateTime = BaseService.GetNow();
            if (!AppState.main.IsOnLine)
            {
                if (insert)
                {
                    DbService.InsertSpecInfo(spec);
                }
                else
                {
                    DbService.UpdateSpecInfo(spec);
                }
                return err;
            }
            List<specInfo> listsend = new List<specInfo>();
            listsend.Add(spec);
            try
            {
                string url = Constants.SERVER_URL + "UpdateSpec";
                string send = JsonConvert.SerializeObject(listsend);
                string result = TableUpdate(url, send, 0);
                if (!string.IsNullOrWhiteSpace(result))
                {

                    JObject jsonRoot = (JObject)JsonConvert.DeserializeObject(result);
                    JArray rows = (JArray)jsonRoot["rows"];
                    int i = 0;
                    foreach (JToken rowToken in rows)
                    {
                        JObject row = (JObject)rowToken;
                        if (isSuccess(row))
                        {
                            listsend[i].ID = int.Parse(row["ID"].ToString());
                            listsend[i].AppUpdateFlag = 0;
                            DbService.UpdateSpecInfo(listsend[i]);
                        }
                        else
                        {
                            err += row["Err"].ToString() + "\r\n";
                        }
                        i++;
                    }
                }
                else
                {
                    err = "服务器执行正常但未返回数据！";
                }
            }
            catch (Exception ex)
            {
                err = ex.Message;
                LogInfo2.NotesToFile("CloudSynRequest.UpdateSpecInfo" + ex.Message);
            }
            return err;
        }

        /// <summary>
        /// 更新商品规格信息
        /// </summary>
        public static string UpdateProductSpec(List<productSpecInfo> list)
        {
            // An empty list returns Constants.NoDataNeedSave rather than an empty string, so
            // callers can tell there was nothing to send. A null list throws here, outside the
            // try.
            if (!(list.Count > 0))
            {
                return Constants.NoDataNeedSave;
            }
            foreach (productSpecInfo item in list)
            {
                // Every item is restamped with GetNow before sending, whatever UpdateTime it
                // carried.
                item.UpdateTime = BaseService.GetNow();
            }

            // Accepted items are gathered here and saved with one DbService call after the loop,
            // instead of one call per row.
            List<productSpecInfo> listsucee = new List<productSpecInfo>();//上传成功数据
            string err = "";
            try
            {
                // There is no IsOnLine check here. If the request throws, the exception message is
                // returned and no local row is changed.
                string url = Constants.SERVER_URL + "UpdateProductSpec";
                string send = JsonConvert.SerializeObject(list);
                string result = TableUpdate(url, send, 0);
                if (!string.IsNullOrWhiteSpace(result))
                {

                    JObject jsonRoot = (JObject)JsonConvert.DeserializeObject(result);
                    JArray rows = (JArray)jsonRoot["rows"];
                    int i = 0;
                    foreach (JToken rowToken in rows)
                    {
                        JObject row = (JObject)rowToken;
                        if (isSuccess(row))
                        {
                            list[i].ID = int.Parse(row["ID"].ToString());
                            list[i].AppUpdateFlag = 0;
                            listsucee.Add(list[i]);
                        }
                        else
                        {
                            err += row["Err"].ToString() + "\r\n";
                        }
                        i++;
                    }
                    // The batch save is skipped when the server accepted nothing.
                    if (listsucee.Count > 0)
                    {
                        DbService.UpdateProductSpecInfo(listsucee);
                    }
                }
                else
                {
                    err = "服务器执行正常但未返回数据！";
                }
            }
            catch (Exception ex)
            {
                err = ex.Message;
                LogInfo2.NotesToFile("CloudSynRequest.UpdateProductTypeSpec" + ex.Message);
            }
            return err;
        }

        public static string UpdateMemoInfo(memoInfo memo)
        {
            string err = "";
            // Memos have no offline branch: local data changes only for rows the server accepts.
            memo.UpdateTime = BaseService.GetNow();
            List<memoInfo> listsend = new List<memoInfo>();
            listsend.Add(memo);
            try
            {
                string url = Constants.SERVER_URL + "UpdateMemo";
                string send = JsonConvert.SerializeObject(listsend);
                string result = TableUpdate(url, send, 0);
                if (!string.IsNullOrWhiteSpace(result))
                {

                    JObject jsonRoot = (JObject)JsonConvert.DeserializeObject(result);
                    JArray rows = (JArray)jsonRoot["rows"];
                    int i = 0;
                    foreach (JToken rowToken in rows)
                    {
                        JObject row = (JObject)rowToken;
                        if (isSuccess(row))
                        {
                            listsend[i].ID = int.Parse(row["ID"].ToString());
                            listsend[i].AppUpdateFlag = 0;
                            DbService.UpdateMemoInfo(listsend[i]);
                        }
                        else
                        {
                            err += row["Err"].ToString() + "\r\n";
                        }
                        i++;
                    }
                }
                else
                {
                    err = "服务器执行正常但未返回数据！";
                }
            }
            catch (Exception ex)
            {
                err = ex.Message;
                LogInfo2.NotesToFile("CloudSynRequest.UpdateMemoInfo" + ex.Message);
            }
            return err;
        }

        /// <summary>
        /// 服务端添加数据
        /// </summary>
        public static string UpdateMemoTypeInfo(memoTypeInfo memoType)
        {
            string err = "";
            // As with memos, the server is always called and the local save follows only on an
            // accepted row.
            memoType.UpdateTime = BaseService.GetNow();
            List<memoTypeInfo> listsend = new List<memoTypeInfo>();
            listsend.Add(memoType);
            try
            {
                string url = Constants.SERVER_URL + "UpdateMemoType";
                string send = JsonConvert.SerializeObject(listsend);
                string result = TableUpdate(url, send, 0);
                if (!string.IsNullOrWhiteSpace(result))
                {

                    JObject jsonRoot = (JObject)JsonConvert.DeserializeObject(result);
                    JArray rows = (JArray)jsonRoot["rows"];
                    int i = 0;
                    foreach (JToken rowToken in rows)
                    {
                        JObject row = (JObject)rowToken;
                        if (isSuccess(row))
                        {
                            listsend[i].ID = int.Parse(row["ID"].ToString());
                            listsend[i].AppUpdateFlag = 0;
                            DbService.UpdateMemoTypeInfo(listsend[i]);
                        }
                        else
                        {
                            err += row["Err"].ToString() + "\r\n";
                        }
                        i++;
                    }
                }
                else
                {
                    err = "服务器执行正常但未返回数据！";
                }
            }
            catch (Exception ex)
            {
                err = ex.Message;
                LogInfo2.NotesToFile("CloudSynRequest.UpdateMemoTypeInfo" + ex.Message);
            }
            return err;
        }
        /// <summary>
        /// 更新商品备注
        /// </summary>
        /// <param name="spid">门店ID</param>
        /// <param name="productid">商品ID</param>
        public static string UpdateProductMemoInfo(long spid, long productid, List<productMemoInfo> list)
        {
            string err = "";
            // The stamping loop sits outside the try, so a null list throws to the caller instead
            // of being logged.
            foreach (productMemoInfo item in list)
            {
                item.UpdateTime = BaseService.GetNow();
            }

            List<productMemoInfo> listsucee = new List<productMemoInfo>();//上传成功数据
            try
            {
                string url = Constants.SERVER_URL + "UpdateProductMemo";
                string send = JsonConvert.SerializeObject(list);
                // productid travels as an extra fragment through the four-argument TableUpdate
                // overload, while spid is used only in the local save below.
                string isTemp = "&productID=" + productid.ToString();
                string result = TableUpdate(url, send, isTemp, 0);
                if (!string.IsNullOrWhiteSpace(result))
                {

                    JObject jsonRoot = (JObject)JsonConvert.DeserializeObject(result);
                    JArray rows = (JArray)jsonRoot["rows"];
                    int i = 0;
                    foreach (JToken rowToken in rows)
                    {
                        JObject row = (JObject)rowToken;
                        if (isSuccess(row))
                        {
                            list[i].ID = int.Parse(row["ID"].ToString());
                            list[i].AppUpdateFlag = 0;
                            listsucee.Add(list[i]);
                        }
                        else
                        {
                            err += row["Err"].ToString() + "\r\n";
                        }
                        i++;
                    }
                    // Unlike UpdateProductSpec, this local save runs even when no row was
                    // accepted, passing an empty list along with spid and productid.
                    DbService.UpdateProductMemoInfo(spid, productid, listsucee);

                }
                else
                {
                    err = "服务器执行正常但未返回数据！";
                }
            }
            catch (Exception ex)
            {
                err = ex.Message;
                LogInfo2.NotesToFile("CloudSynRequest.UpdateProductMemoInfo" + ex.Message);
            }
            return err;
        }

    }
