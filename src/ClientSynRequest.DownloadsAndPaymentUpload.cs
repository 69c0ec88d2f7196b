/*
 * Pulls server tables into entity lists and pushes local sales and products back to the server,
 * all as Newtonsoft JSON. Each Check* method asks TableDown for one table and turns every object
 * in the reply's "data" array into an entity through that entity's JObject constructor. It passes
 * the table's latest local update time for an incremental fetch, or an empty string for a full
 * one. The upload side reads sale headers and bundles each with its detail, pay, memo and pickup
 * rows from DbService. It drops bundles that fail the status checks, posts the rest to
 * ServePaymentUpdate.bx, and sorts the per-row replies into success and failure ID lists. Errors
 * raised inside the try blocks are logged and swallowed, so callers get empty or partial results
 * instead of exceptions.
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
        /// 获取组合产品
        /// </summary>
        /// <param name="increment"></param>
        public static List<suitProductInfo> CheckSuitProductInfo(bool increment)
        {
            // The list is created before the try so that a failure anywhere below still returns
            // it, holding whatever rows were added before the exception.
            List<suitProductInfo> suitProducts = new List<suitProductInfo>();
            try
            {
                string tableName = FtSynVersionColumn.suitproduct.ToString();
                string time = "";
                // With increment false, the empty time string asks TableDown for the whole table.
                // With true, only rows newer than the latest local update time are requested.
                if (increment)
                {
                    time = DbService.GetMaxUpdateTime(tableName);
                }

                string strData = TableDown(tableName, time);
                if (!string.IsNullOrWhiteSpace(strData))
                {
                    // The cast assumes the reply is a JSON object. A reply that is an array, or is
                    // not JSON at all, throws here and lands in the catch, giving an empty list.
                    JObject fullJson = (JObject)JsonConvert.DeserializeObject(strData);
                    // A missing "data" key and one whose text is blank both leave the list empty.
                    // A "data" value that is not an array fails the JArray cast below and is
                    // caught.
                    if (fullJson["data"] != null && !string.IsNullOrWhiteSpace(fullJson["data"].ToString()))
                    {
                        JArray rows = (JArray)fullJson["data"];
                        foreach (JObject jsonObj in rows)
                        {
                            // Each row object is handed whole to the entity constructor, which
                            // does its own field mapping. The foreach cast also requires every
                            // array element to be a JSON object.
                            suitProductInfo suitProduct = new suitProductInfo(jsonObj);
                            suitProducts.Add(suitProduct);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logging and swallowing the exception means a failed download looks the same to
                // the caller as an empty one.
                LogHelper.NotesToFile("Error SuitProductUpdate" + e.Message);
            }
            return suitProducts;
        }

        /// <summary>
        /// 获取用户
        /// </summary>
        /// <param name="increment"></param>
        public static List<userInfo> CheckUserInfo(bool increment)
        {
            // Same download path as CheckSuitProductInfo, differing only in the table name and the
            // entity built from each row.
            List<userInfo> users = new List<userInfo>();
            try
            {
                string tableName = FtSynVersionColumn.user.ToString();
                string time = "";
                if (increment)
                {
                    time = DbService.GetMaxUpdateTime(tableName);
                }

                string strData = TableDown(tableName, time);
                if (!string.IsNullOrWhiteSpace(strData))
                {
                    JObject fullJson = (JObject)JsonConvert.DeserializeObject(strData);
                    if (fullJson["data"] != null && !string.IsNullOrWhiteSpace(fullJson["data"].ToString()))
                    {
                        JArray rows = (JArray)fullJson["data"];
                        foreach (JObject jsonObj in rows)
                        {
                            userInfo user = new userInfo(jsonObj);
                            users.Add(user);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.NotesToFile("Error SuitProductUpdate" + e.Message);
            }
            return users;
        }

        /// <summary>
        /// 获取会员类型
        /// </summary>
        /// <param name="increment"></param>
        public static List<memberTypeInfo> CheckMemberTypeInfo(bool increment)
        {
            // Same download path again, here for the member-type table.
            List<memberTypeInfo> memberTypes = new List<memberTypeInfo>();
            try
            {
                string tableName = FtSynVersionColumn.membertype.ToString();
                string time = "";
                if (increment)
                {
                    time = DbService.GetMaxUpdateTime(tableName);
                }
                string strData = TableDown(tableName, time);
                if (!string.IsNullOrWhiteSpace(strData))
                {
                    JObject fullJson = (JObject)JsonConvert.DeserializeObject(strData);
                    if (fullJson["data"] != null && !string.IsNullOrWhiteSpace(fullJson["data"].ToString()))
                    {
                        JArray rows = (JArray)fullJson["data"];
                        foreach (JObject jsonObj in rows)
                        {
                            memberTypeInfo memberType = new memberTypeInfo(jsonObj);
                            memberTypes.Add(memberType);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.NotesToFile("Error SuitProductUpdate" + e.Message);
            }
            return memberTypes;
        }

        /// <summary>
        /// 获取会员
        /// </summary>
        public static List<memberInfo> CheckMemberInfo()
        {
            // Unlike its siblings this method has no full-download switch, so members are always
            // fetched incrementally.
            List<memberInfo> members = new List<memberInfo>();
            try
            {
                string tableName = FtSynVersionColumn.member.ToString();
                //获取会员表最大更新时间
                string time = DbService.GetMaxUpdateTime(tableName);
                // The time always comes from the local member table, so only rows newer than its
                // latest update are requested.
                string strData = TableDown(tableName, time);
                if (!string.IsNullOrWhiteSpace(strData))
                {
                    JObject fullJson = (JObject)JsonConvert.DeserializeObject(strData);
                    if (fullJson["data"] != null && !string.IsNullOrWhiteSpace(fullJson["data"].ToString()))
                    {
                        JArray rows = (JArray)fullJson["data"];
                        foreach (JObject jsonObj in rows)
                        {
                            memberInfo member = new memberInfo(jsonObj);
                            members.Add(member);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.NotesToFile("Error SuitProductUpdate" + e.Message);
            }

            return members;
        }

        /// <summary>
        /// 获取支付方式
        /// </summary>
        /// <param name="increment"></param>
        public static List<paywayInfo> CheckPayWayInfo(bool increment)
        {
            // Same download path, for the pay-way table.
            List<paywayInfo> payways = new List<paywayInfo>();
            try
            {
                string tableName = FtSynVersionColumn.payway.ToString();
                string time = "";
                if (increment)
                {
                    time = DbService.GetMaxUpdateTime(tableName);
                }
                string strData = TableDown(tableName, time);
                if (!string.IsNullOrWhiteSpace(strData))
                {
                    JObject fullJson = (JObject)JsonConvert.DeserializeObject(strData);
                    if (fullJson["data"] != null && !string.IsNullOrWhiteSpace(fullJson["data"].ToString()))
                    {
                        JArray rows = (JArray)fullJson["data"];
                        foreach (JObject jsonObj in rows)
                        {
                            paywayInfo payWay = new paywayInfo(jsonObj);
                            payways.Add(payWay);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.NotesToFile("Error SuitProductUpdate" + e.Message);
            }
            return payways;
        }

        /// <summary>
        /// 获取取货方式
        /// </summary>
        /// <param name="increment"></param>
        public static List<togoaddressInfo> CheckToGoAddressInfo(bool increment)
        {
            // Same download path, for the pickup-address table. UploadPaymentInfo calls it with
            // increment true after each sale upload.
            List<togoaddressInfo> addresses = new List<togoaddressInfo>();
            try
            {
                string tableName = FtSynVersionColumn.togoaddress.ToString();
                string time = "";
                if (increment)
                {
                    time = DbService.GetMaxUpdateTime(tableName);
                }
                string strData = TableDown(tableName, time);
                if (!string.IsNullOrWhiteSpace(strData))
                {
                    JObject fullJson = (JObject)JsonConvert.DeserializeObject(strData);
                    if (fullJson["data"] != null && !string.IsNullOrWhiteSpace(fullJson["data"].ToString()))
                    {
                        JArray rows = (JArray)fullJson["data"];
                        foreach (JObject jsonObj in rows)
                        {
                            togoaddressInfo address = new togoaddressInfo(jsonObj);
                            addresses.Add(address);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.NotesToFile("Error SuitProductUpdate" + e.Message);
            }
            return addresses;
        }

        /// <summary>
        /// Builds, filters and posts the same sale bundles as UploadPatmentALL but leaves the local
        /// tables untouched and hands the outcome back instead. The result has one entry with i set
        /// to 1 carrying server-confirmed ids, and one with i set to 2 carrying the localID values
        /// of rejected rows. Unlike UploadPatmentALL, it sends no SID field.
        /// </summary>
        private static List<FinalUploadPaymentInfo> UploadPatmentModel(List<saleMasterInfo> saleMasters)
        {
            List<FinalUploadPaymentInfo> fupis = new List<FinalUploadPaymentInfo>();
            // A null or empty input returns the empty list without any network call.
            if (saleMasters == null)
            { return fupis; }
            if (!(saleMasters.Count > 0))
            { return fupis; }
            try
            {
                //要上传的json对应模型
                List<upLoadSaleInfo> uplList = new List<upLoadSaleInfo>();
                upLoadSaleInfo info;
                foreach (saleMasterInfo item in saleMasters)
                {
                    info = new upLoadSaleInfo();
                    info.master = new List<saleMasterInfo>();
                    // A nonzero GlobalData.serveid overwrites serveid on the caller's own
                    // saleMasterInfo objects, so the change is still visible after this method
                    // returns. Zero leaves the value as loaded.
                    if (GlobalData.serveid != 0)
                    {
                        item.serveid = GlobalData.serveid;
                    }
                    info.master.Add(item);
                    //从数据表查找详单
                    info.detail = DbService.GetSaleDetailInfo(item.ID);
                    // The pay, memo and pickup rows are all looked up by the header's ID, so each
                    // bundle holds one header and the rows stored under that ID.
                    info.pay = DbService.GetSalePayWayInfo(item.ID);
                    info.memo = DbService.GetSaleMemoInfo(item.ID);
                    info.togo = DbService.GetSaleToGoFlowInfo(item.ID);
                    uplList.Add(info);
                }
                //去除不符合上传条件的单据
                //1，已支付但没有支付时间，这种情况不应该存在，不进行上传，等待之后的时间点重新上传。
                //2，有取货单或者内送单，但没有取货状态和取货时间的，不进行上传等待之后的时间点重新上传。
                //4、除取货单之外，无任何商品的单不进行上传
                for (int i = uplList.Count - 1; i >= 0; i--)
                {
                    // The loop runs from the last index down, so removing an entry only shifts
                    // entries already checked. With three bundles and the middle one removed at i
                    // = 1, the pass at i = 0 still sees the first bundle.
                    if (uplList[i].master.Count <= 0)
                    { uplList.Remove(uplList[i]); continue; }
                    // Status 1 with PayTime still at the default DateTime value drops the bundle.
                    // The continue keeps the later checks from reading an index that now points at
                    // a different entry.
                    if (uplList[i].master[0].Status == 1 && uplList[i].master[0].PayTime == new DateTime())
                    { uplList.Remove(uplList[i]); continue; }
                    // Bundles with ToGoFlag 1 are judged by their first pickup row instead of by
                    // detail and pay rows. No pickup rows, or a first pickup row with Status 1,
                    // drops the bundle; any other status keeps it.
                    if (uplList[i].master[0].ToGoFlag == 1)
                    {
                        if (uplList[i].togo.Count > 0)
                        {
                            if (uplList[i].togo[0].Status == 1)
                            { uplList.Remove(uplList[i]); }
                            LogHelper.NotesToFile("Error uplList[i].togo.Count == 0");
                        }
                        else
                        {
                            uplList.Remove(uplList[i]);
                        }
                    }
                    else
                    {
                        // Every other bundle needs at least one detail row and at least one pay
                        // row to be sent.
                        if (uplList[i].detail.Count == 0 || uplList[i].pay.Count == 0)
                        { uplList.Remove(uplList[i]); }
                    }
                }
                // If filtering removed every bundle, nothing is posted and the empty result is
                // returned.
                if (!(uplList.Count > 0))
                    return fupis;
                List<string> successIDs = new List<string>();
                List<string> failIDs = new List<string>();
                //将模型序列化为Json字符串
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(uplList);

                //参数的填充要按照接口文档中的参数要求。先实例化一个参数集合
                Dictionary<string, string> dict = new Dictionary<string, string>();
                // The whole filtered list goes out as one JSON array under the TableData key, so a
                // single request carries every bundle.
                dict.Add("TableData", json);
                //填充第接口URL
                string url = Constants.SERVER_URL + "ServePaymentUpdate.bx";
                LogHelper.NotesToFile("PostStringTosevrer: " + json);
                string result = CyHttpRequest(url, dict, 0);
                LogHelper.NotesToFile("Get the data: " + result);
                // A blank reply skips all result handling, so the method returns an empty list
                // just as if nothing had been sent.
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject syncResultJson = (JObject)JsonConvert.DeserializeObject(result);
                    // isSuccess is checked twice: once on the whole reply, then on each element of
                    // its data array. This lets one request confirm some sales and reject others.
                    if (isSuccess(syncResultJson))
                    {
                        JArray jsnResult = (JArray)syncResultJson["data"];
                        if (jsnResult != null)
                        {
                            foreach (JToken aitem in jsnResult)
                            {
                                JObject singleResultJson = (JObject)aitem;
                                if (isSuccess(singleResultJson))
                                {
                                    // Confirmed rows are recorded by their "id" value and rejected
                                    // rows by their "localID" value. For data [{ok, id "A"},
                                    // {failed, localID "B"}] the result holds an i 1 entry with
                                    // ["A"] and an i 2 entry with ["B"].
                                    successIDs.Add(singleResultJson["id"].ToString());
                                }
                                else
                                {
                                    failIDs.Add(singleResultJson["localID"].ToString());
                                }
                            }
                        }
                        // An entry is added only when its list is non-empty, so the result has
                        // zero, one or two entries.
                        if (successIDs.Count > 0)
                        {
                            FinalUploadPaymentInfo fupi = new FinalUploadPaymentInfo();
                            fupi.i = 1;
                            fupi.list = successIDs;
                            fupis.Add(fupi);
                        }
                        if (failIDs.Count > 0)
                        {
                            FinalUploadPaymentInfo fupi = new FinalUploadPaymentInfo();
                            fupi.i = 2;
                            fupi.list = failIDs;
                            fupis.Add(fupi);
                        }
                    }
                    else
                    {
                        // When the reply as a whole is not a success, its reason text goes to
                        // RequestError and the result stays empty.
                        RequestError(url, (syncResultJson["reason"]).ToString(), false);
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.NotesToFile("UploadPatmentModel fail," + e.Message);
            }
            return fupis;
        }


        /// <summary>
        /// Upload worker used by both public payment methods. It does the same bundling and
        /// filtering as UploadPatmentModel, but writes the outcome straight back to the sale-master
        /// table instead of returning it.
        /// </summary>
        private static void UploadPatmentALL(List<saleMasterInfo> saleMasters)
        {
            // A null or empty input returns before any database lookup or request.
            if (saleMasters == null)
            { return; }
            if (!(saleMasters.Count > 0))
            { return; }
            try
            {
                //要上传的json对应模型
                List<upLoadSaleInfo> uplList = new List<upLoadSaleInfo>();
                upLoadSaleInfo info;
                foreach (saleMasterInfo item in saleMasters)
                {
                    // Unlike UploadPatmentModel, this variant sends the serveid on each header
                    // exactly as it was loaded.
                    info = new upLoadSaleInfo();
                    info.master = new List<saleMasterInfo>();
                    info.master.Add(item);
                    //从数据表查找详单
                    info.detail = DbService.GetSaleDetailInfo(item.ID);
                    info.pay = DbService.GetSalePayWayInfo(item.ID);
                    info.memo = DbService.GetSaleMemoInfo(item.ID);
                    info.togo = DbService.GetSaleToGoFlowInfo(item.ID);
                    uplList.Add(info);
                }
                //去除不符合上传条件的单据
                //1，已支付但没有支付时间，这种情况不应该存在，不进行上传，等待之后的时间点重新上传。
                //2，有取货单或者内送单，但没有取货状态和取货时间的，不进行上传等待之后的时间点重新上传。
                //4、除取货单之外，无任何商品的单不进行上传
                for (int i = uplList.Count - 1; i >= 0; i--)
                {
                    // The reverse-order removal and the skip rules here match UploadPatmentModel,
                    // so both methods decide identically which bundles are sent.
                    if (uplList[i].master.Count <= 0)
                    { uplList.Remove(uplList[i]); continue; }
                    if (uplList[i].master[0].Status == 1 && uplList[i].master[0].PayTime == new DateTime())
                    { uplList.Remove(uplList[i]); continue; }
                    if (uplList[i].master[0].ToGoFlag == 1)
                    {
                        if (uplList[i].togo.Count > 0)
                        {
                            if (uplList[i].togo[0].Status == 1)
                            { uplList.Remove(uplList[i]); }
                            LogHelper.NotesToFile("Error uplList[i].togo.Count == 0");
                        }
                        else
                        {
                            uplList.Remove(uplList[i]);
                        }
                    }
                    else
                    {
                        if (uplList[i].detail.Count == 0 || uplList[i].pay.Count == 0)
                        { uplList.Remove(uplList[i]); }
                    }
                }
                if (!(uplList.Count > 0))
                    return;
                List<string> successIDs = new List<string>();
                List<string> failIDs = new List<string>();
                //将模型序列化为Json字符串
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(uplList);

                //参数的填充要按照接口文档中的参数要求。先实例化一个参数集合
                Dictionary<string, string> dict = new Dictionary<string, string>();
                // This variant sends an SID field, built from GlobalData.SID through
                // GetShowTableMode, alongside TableData.
                dict.Add("SID", GetShowTableMode(GlobalData.SID));
                dict.Add("TableData", json);
                //填充第接口URL
                string url = Constants.SERVER_URL + "ServePaymentUpdate.bx";
                LogHelper.NotesToFile("PostStringTosevrer: " + json);
                string result = CyHttpRequest(url, dict, 0);
                LogHelper.NotesToFile("Get the data: " + result);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject syncResultJson = (JObject)JsonConvert.DeserializeObject(result);
                    // As in UploadPatmentModel, the whole reply is checked first and then each
                    // element of its data array.
                    if (isSuccess(syncResultJson))
                    {
                        JArray jsnResult = (JArray)syncResultJson["data"];
                        if (jsnResult != null)
                        {
                            foreach (JToken aitem in jsnResult)
                            {
                                JObject singleResultJson = (JObject)aitem;
                                if (isSuccess(singleResultJson))
                                {
                                    successIDs.Add(singleResultJson["id"].ToString());
                                }
                                else
                                {
                                    failIDs.Add(singleResultJson["localID"].ToString());
                                }
                            }
                        }
                        // Confirmed ids go to UpdateSaleMasterUpFlag and rejected localID values
                        // to UpdateSaleMasterUpLoadNums. For data [{ok, id "A"}, {failed, localID
                        // "B"}], header A is flagged and header B's count is raised. Bundles
                        // filtered out above reach neither call.
                        if (successIDs.Count > 0)
                        {
                            //成功的更改上传标志
                            DbService.UpdateSaleMasterUpFlag(successIDs);
                        }
                        if (failIDs.Count > 0)
                        {
                            //不成功的上传次数加1
                            DbService.UpdateSaleMasterUpLoadNums(failIDs);
                        }
                    }
                    else
                    {
                        // When the reply as a whole is not a success, its reason text goes to
                        // RequestError and no header is updated.
                        RequestError(url, (syncResultJson["reason"]).ToString(), false);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception here is only logged, including one thrown between the two database
                // updates after the first has already run.
                LogHelper.NotesToFile("UploadPatmentModel fail," + e.Message);
            }
        }

        /// <summary>
        /// 上传没有上传的单据的订单头信息
        /// </summary>
        public static void UploadPaymentInfoALL()
        {
            //获取上传数量是开始默认为0，的单据，
            List<saleMasterInfo> saleMasters = DbService.GetPaymentInfo(DbService.GetTopCount(), 0, true);

            // Only sale headers are sent here; the product, pickup-address and deposit steps of
            // UploadPaymentInfo are not run.
            UploadPatmentALL(saleMasters);
        }

        /// <summary>
        /// 上传订单头信息
        /// </summary>
        public static void UploadPaymentInfo()
        {
            // Runs products first, then sale headers, then an incremental pickup-address download
            // that is stored, then deposits. Errors caught inside the upload and download helpers
            // are only logged, so such a failure still lets the later steps run.
            UploadProductInfo();
            List<saleMasterInfo> saleMasters = DbService.GetPaymentInfo("0", 5, true);
            UploadPatmentALL(saleMasters);
            // The downloaded addresses go straight to CompareSynVersion.UpdateToGoAddressInfo. A
            // failed download hands it an empty list.
            List<togoaddressInfo> paystyle = CheckToGoAddressInfo(true);
            CompareSynVersion.UpdateToGoAddressInfo(paystyle);
            DepositService.UploadDepositList();
        }

        /// <summary>
        /// 更新没有发送过的商品信息
        /// </summary>
        public static void UploadProductInfo()
        {
            // Only products returned by GetSynProductInfo for GlobalData.SPID are sent, and an
            // empty list returns before any request.
            List<productInfo> products = DbService.GetSynProductInfo(GlobalData.SPID);
            if (!(products.Count > 0))
                return;
            try
            {
                string tableName = FtSynVersionColumn.product.ToString();
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(products);
                // The whole product list goes to TableUpdate as one JSON array under the product
                // table name.
                string result = TableUpdate(tableName, json, 0);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    JObject fullJson = (JObject)JsonConvert.DeserializeObject(result);
                    JArray jsnResult = (JArray)fullJson["data"];
                    // Reply rows are matched to products by position, so the server must answer in
                    // the order the list was sent. i also advances for failed rows, which keeps
                    // later rows aligned.
                    int i = 0;
                    foreach (JToken item in jsnResult)
                    {
                        JObject jsonResult = (JObject)item;
                        if (isSuccess(jsonResult))
                        {
                            //服务器商品ID
                            long serverid = products[i].ID;
                            //本地生成的商品ID
                            long localid = long.Parse((jsonResult["newid"]).ToString());
                            // For a confirmed row, the old ID is products[i].ID and the new one is
                            // parsed from "newid". Only products with AppUpdateFlag 1 also pass
                            // SID, SPID and both IDs to UpdateProductID.
                            if (products[i].AppUpdateFlag == 1)
                            {
                                DbService.UpdateProductID(GlobalData.SID, GlobalData.SPID, serverid, localid);
                            }
                            // The product is then saved with the new ID and AppUpdateFlag 0. For
                            // ID 17 and newid "42", the stored product ends up with ID 42 and flag
                            // 0.
                            products[i].ID = localid;
                            products[i].AppUpdateFlag = 0;
                            DbService.UpdateProduct(products[i]);
                        }
                        i++;
                    }
                }
            }
            catch (Exception e)
            {
                // A failure such as a non-numeric newid stops processing at that row. Products
                // saved on earlier rows keep their new IDs.
                LogHelper.NotesToFile("UploadProductInfo fail," + e.Message);
            }
        }
    }
