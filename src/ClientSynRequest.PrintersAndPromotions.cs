/*
 * Moves printer, printer-product, member, spec-price and promotion data between the local database
 * and the server, and wraps single server calls for barcode table payments, account binding,
 * refunds and the end-of-sync notice. Downloads share one path: a table name and an optional
 * update time go to TableDown, the reply's "data" array is turned into entity objects, and any
 * exception is logged through File2.NotesToFile while the rows parsed so far are returned. Uploads
 * serialize a list to JSON for TableUpdate or TableUpdateNotUseSevID. The promotion and spec-price
 * uploads then walk the per-row reply in step with the input list, copy server IDs back, clear
 * AppUpdateFlag and pass the accepted rows to PromotionService for local saving.
 */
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
    //打印机字典信息上传
    public static int UploadPrinterInfo()
    {
        // Uploads every printer record for the current SID in one request, the deleted ones
        // (Status 0) too; -1 means an empty reply or a call that threw.
        ObservableCollection<printInfo> DbQuery = new ObservableCollection<printInfo>();
        // The local load runs before the try, so an exception thrown while loading reaches the
        // caller rather than being turned into -1.
        DbService.GetPrintInfoList(GlobalVirableMdl.SID, DbQuery, true);
        try
        {
            string tableName = "SalePrint?";
            string JsonStr = JsonConvert.SerializeObject(DbQuery);
            string JsonReturn = TableUpdateNotUseSevID(tableName, JsonStr, true);
            // Any non-blank reply counts as success and its content is not parsed, so a reply that
            // reports a rejection still returns 1.
            if (string.IsNullOrWhiteSpace(JsonReturn))
            {
                return -1;
            }
        }
        catch
        {
            return -1;
        }
        return 1;
    }

    public static int UploadPrintProductInfo()
    {
        ObservableCollection<printProductInfo> DbQuery = new ObservableCollection<printProductInfo>();
        // As in UploadPrinterInfo, the load and the flag loop run outside the try, so their
        // exceptions reach the caller.
        DbService.GetPrintProductList(GlobalVirableMdl.SID, DbQuery, 0);
        // Every row is marked as changed before the upload, so the server receives the full set
        // rather than only edited rows, and carries the store's SID.
        foreach (printProductInfo info in DbQuery)
        {
            info.AppUpdateFlag = 1;
            info.SID = GlobalVirableMdl.SID;
        }
        try
        {
            string tableName = "PrinterSetProduct";
            string JsonStr = JsonConvert.SerializeObject(DbQuery);
            // Scopes the upload to the current store, e.g. SID 12 gives "?SID=12".
            string JsonWhere = "?SID=" + GlobalVirableMdl.SID.ToString();
            string JsonReturn = TableUpdate(tableName, JsonStr, JsonWhere, 0);
            if (string.IsNullOrWhiteSpace(JsonReturn))
            {
                return -1;
            }
        }
        catch
        {
            return -1;
        }
        return 1;
    }

    /// <summary>
    /// With increment true, only the time returned by DbService.GetMaxUpdateTime for this table is
    /// sent to TableDown; with false an empty time is sent. A blank reply or a missing or blank
    /// "data" yields an empty list, and a failure part-way through returns the rows added before
    /// it.
    /// </summary>
    public static List<printInfo> CheckPrinterInfo(bool increment)
    {
        List<printInfo> DbQuery = new List<printInfo>();
        try
        {
            string TableName = "SalePrint?";
            string UpdateTime = "";
            if (increment)
            {
                UpdateTime = DbService.GetMaxUpdateTime(TableName);
            }
            string JsonReturn = TableDown(TableName, UpdateTime);
            if (string.IsNullOrWhiteSpace(JsonReturn))
            {
                return DbQuery;
            }
            // The cast expects a JSON object; any other top-level token makes it throw, and the
            // catch logs the error and returns the empty list.
            JObject obj = (JObject)JsonConvert.DeserializeObject(JsonReturn);
            if (obj["data"] == null || string.IsNullOrWhiteSpace(obj["data"].ToString()))
            {
                return DbQuery;
            }
            // If "data" is present but not an array, this cast throws and ends in the catch.
            JArray arr = (JArray)obj["data"];
            // The whole downloaded array is logged before any row is parsed.
            File2.NotesToFile("PrintInfo1" + arr.ToString());
            foreach (JToken item in arr)
            {
                JObject jobj = (JObject)item;
                printInfo info = new printInfo(jobj);
                DbQuery.Add(info);
            }
        }
        catch (Exception ex)
        {
            File2.NotesToFile("CheckPrinterInfo" + ex.Message);
        }
        return DbQuery;
    }

    /// <summary>
    /// Follows the same steps as CheckPrinterInfo for the PrinterSetProduct table, but does not log
    /// the downloaded array.
    /// </summary>
    public static List<printProductInfo> CheckPrintProductInfo(bool increment)
    {
        List<printProductInfo> DbQuery = new List<printProductInfo>();
        try
        {
            string TableName = "PrinterSetProduct";
            string UpdateTime = "";
            if (increment)
            {
                UpdateTime = DbService.GetMaxUpdateTime(TableName);
            }
            string JsonReturn = TableDown(TableName, UpdateTime);
            if (string.IsNullOrWhiteSpace(JsonReturn))
            {
                return DbQuery;
            }
            JObject obj = (JObject)JsonConvert.DeserializeObject(JsonReturn);
            if (obj["data"] == null || string.IsNullOrWhiteSpace(obj["data"].ToString()))
            {
                return DbQuery;
            }
            JArray arr = (JArray)obj["data"];
            foreach (JToken item in arr)
            {
                JObject jobj = (JObject)item;
                printProductInfo info = new printProductInfo(jobj);
                DbQuery.Add(info);
            }
        }
        catch (Exception ex)
        {
            File2.NotesToFile("CheckPrintProductInfo" + ex.Message);
        }
        return DbQuery;
    }

    /// <summary>
    /// No update time is sent, so each call asks for one page of the member table. An empty result
    /// can mean an empty page, a blank reply or a logged failure, and the caller cannot tell these
    /// apart.
    /// </summary>
    public static List<memberInfo> CheckMemberInfoWithPage(int page, int pageCount)
    {
        List<memberInfo> DbQuery = new List<memberInfo>();
        try
        {
            string TableName = "Member";
            string JsonReturn = TableDownWithPage(TableName, "", "", page, pageCount);
            if (string.IsNullOrWhiteSpace(JsonReturn))
            {
                return DbQuery;
            }
            JObject obj = (JObject)JsonConvert.DeserializeObject(JsonReturn);
            if (obj["data"] == null || string.IsNullOrWhiteSpace(obj["data"].ToString()))
            {
                return DbQuery;
            }
            JArray arr = (JArray)obj["data"];
            foreach (JToken item in arr)
            {
                JObject jobj = (JObject)item;
                memberInfo info = new memberInfo(jobj);
                DbQuery.Add(info);
            }
        }
        catch (Exception ex)
        {
            File2.NotesToFile("CheckMemberInfoWithPage" + ex.Message);
        }
        return DbQuery;
    }

    /// <summary>
    /// Same download steps for the BranchItemPriceSpec table; increment selects the stored maximum
    /// update time instead of an empty one.
    /// </summary>
    public static List<prodSpecPriceInfo> CheckSpecPriceInfo(bool increment)
    {
        List<prodSpecPriceInfo> DbQuery = new List<prodSpecPriceInfo>();
        try
        {
            string TableName = "BranchItemPriceSpec";
            string UpdateTime = "";
            if (increment)
            {
                UpdateTime = DbService.GetMaxUpdateTime(TableName);
            }
            string JsonReturn = TableDown(TableName, UpdateTime);
            if (string.IsNullOrWhiteSpace(JsonReturn))
            {
                return DbQuery;
            }
            JObject obj = (JObject)JsonConvert.DeserializeObject(JsonReturn);
            if (obj["data"] == null || string.IsNullOrWhiteSpace(obj["data"].ToString()))
            {
                return DbQuery;
            }
            JArray arr = (JArray)obj["data"];
            foreach (JToken item in arr)
            {
                JObject jobj = (JObject)item;
                prodSpecPriceInfo info = new prodSpecPriceInfo(jobj);
                DbQuery.Add(info);
            }
        }
        catch (Exception ex)
        {
            File2.NotesToFile("CheckSpecPriceInfo" + ex.Message);
        }
        return DbQuery;
    }

    /// <summary>
    /// 更新规格价格表
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public static string UpdateSpecPriceInfo(List<prodSpecPriceInfo> list)
    {
        // An empty list returns Constants.NoDataNeedSave without any server call; a null list
        // throws here, outside the try.
        if (list.Count <= 0)
        {
            return Constants.NoDataNeedSave;
        }
        foreach (prodSpecPriceInfo item in list)
        {
            // Each row is stamped with GetNow() before serializing, so the uploaded JSON carries
            // the new time; the rows keep it even when the upload fails.
            item.UpdateTime = GetNow();
        }
        string returnMsg = "";
        List<prodSpecPriceInfo> success = new List<prodSpecPriceInfo>();
        try
        {
            string tableName = "BranchItemPriceSpec";
            string JsonStr = JsonConvert.SerializeObject(list);
            string JsonReturn = TableUpdate(tableName, JsonStr, 0);
            // A blank reply skips the loop and returns CRSZero. An empty string means every reply
            // row succeeded, which includes a reply whose data array is empty.
            if (!string.IsNullOrWhiteSpace(JsonReturn))
            {
                JObject obj = (JObject)JsonConvert.DeserializeObject(JsonReturn);
                JArray arr = (JArray)obj["data"];
                int i = 0;
                // Reply rows are matched to list entries by position. Example: with three rows and
                // a reply of [ok, fail, ok], list[0] and list[2] get server IDs and flag 0, and
                // returnMsg holds one message followed by CRSEOL. A reply with more rows than the
                // list throws at list[i] and ends in the catch.
                foreach (JToken resultRow in arr)
                {
                    JObject jobj = (JObject)resultRow;
                    if (isSuccess(jobj))
                    {
                        // If SpecID is not numeric, int.Parse throws; the catch replaces returnMsg
                        // with the exception text and PromotionService is never called, so rows
                        // already updated in memory are not saved locally.
                        list[i].ID = int.Parse(jobj["SpecID"].ToString());
                        list[i].AppUpdateFlag = 0;
                        success.Add(list[i]);
                    }
                    else
                    {
                        returnMsg = returnMsg + jobj["msg"].ToString() + CRSEOL;
                    }
                    i++;
                }
                // Only accepted rows are saved locally; rejected rows keep their AppUpdateFlag
                // unchanged.
                PromotionService.UpdateSpecPriceInfo(success);
            }
            else
            {
                returnMsg = CRSZero;
            }
        }
        catch (Exception ex)
        {
            // An exception replaces any row messages gathered so far with the exception message.
            returnMsg = ex.Message;
            File2.NotesToFile("UpdateSpecPriceInfo" + ex.Message);
        }
        return returnMsg;
    }

    /// <summary>
    /// 获取付款码方式支付的单据的的结账明细
    /// </summary>
    /// <returns></returns>
    public static List<barCodeTablePayMxInfo> GetTablePayMx()
    {
        List<barCodeTablePayMxInfo> DbQuery = new List<barCodeTablePayMxInfo>();
        try
        {
            Dictionary<string, string> _params = new Dictionary<string, string>();
            string url = Constants.SERVER_URL + "BarCodeTablePayMx";
            // The request carries no parameters, and the raw reply is logged before it is parsed.
            string result = CyHttpRequest(url, _params, 0);
            File2.NotesToFile("getTablePayMx:" + result + "\r\n");
            if (!string.IsNullOrWhiteSpace(result))
            {
                JObject obj = (JObject)JsonConvert.DeserializeObject(result);
                // A failed status passes the server's "msg" to RequestError and returns an empty
                // list; a successful status with blank data also returns an empty list.
                if (isSuccess(obj))
                {
                    if (obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
                    {
                        JArray arr = (JArray)obj["data"];
                        foreach (JToken item in arr)
                        {
                            JObject jobj = (JObject)item;
                            barCodeTablePayMxInfo info = new barCodeTablePayMxInfo(jobj);
                            DbQuery.Add(info);
                        }
                    }
                }
                else
                {
                    RequestError(url, obj["msg"].ToString(), true);
                }
            }
        }
        catch (Exception ex)
        {
            File2.NotesToFile("GetTablePayMx" + ex.Message);
        }
        return DbQuery;
    }

    /// <summary>
    /// Sends the given string as the "list" parameter and logs the request with the reply. Nothing
    /// is returned, and errors are only logged, so the caller gets no signal of failure.
    /// </summary>
    public static void BarCodeTablePayUpdate(string list)
    {
        try
        {
            Dictionary<string, string> _params = new Dictionary<string, string>();
            _params.Add("list", list);
            string url = Constants.SERVER_URL + "UpdBarCodeTablePay";
            string result = CyHttpRequest(url, _params, 0);
            File2.NotesToFile("UpdBarCodeTablePay" + list + "," + result + "\r\n");
            if (!string.IsNullOrWhiteSpace(result))
            {
            }
        }
        catch (Exception ex)
        {
            File2.NotesToFile("BarCodeTablePayUpdate" + ex.Message);
        }
    }

    /// <summary>
    /// 同步数据完成
    /// </summary>
    public static void UpLoadDbFinish()
    {
        try
        {
            Dictionary<string, string> _params = new Dictionary<string, string>();
            // The request carries no parameters and the reply is not inspected; the caller learns
            // nothing of the outcome.
            string url = Constants.SERVER_URL + "xiaofeizhangUpSynDataNew";
            string result = CyHttpRequest(url, _params, 0);
            if (!string.IsNullOrWhiteSpace(result))
            {
            }
        }
        catch (Exception ex)
        {
            File2.NotesToFile("UpLoadDbFinish" + ex.Message);
        }
    }

    /// <summary>
    /// 账号第一次登陆验证门店账号
    /// </summary>
    /// <param name="account"></param>
    /// <returns></returns>
    public static storeInfo QueryAccount(string account)
    {
        // The result stays null unless the server reports success and returns non-blank data,
        // which is read as a single object rather than an array.
        storeInfo StoreInfo = null;
        try
        {
            Dictionary<string, string> _params = new Dictionary<string, string>();
            _params.Add("account", account);
            string url = Constants.SERVER_URL + "BindTsm";
            string result = CyHttpRequest(url, _params, 0);
            if (!string.IsNullOrWhiteSpace(result))
            {
                JObject obj = (JObject)JsonConvert.DeserializeObject(result);
                if (isSuccess(obj))
                {
                    if (obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
                    {
                        JObject jobj = (JObject)obj["data"];
                        StoreInfo = new storeInfo(jobj);
                    }
                }
                else
                {
                    RequestError(url, obj["msg"].ToString(), true);
                }
            }
        }
        catch (Exception ex)
        {
            File2.NotesToFile("QueryAccount" + ex.Message);
        }
        return StoreInfo;
    }


    /// <summary>
    /// 请求退货
    /// </summary>
    /// <param name="billno"></param>
    /// <param name="antisetreason"></param>
    /// <returns></returns>
    public static int SaleRefund(string billno, decimal rramt, string antisetreason)
    {
        // Stays -1 for a blank reply, a failed status or an exception; only a successful status
        // sets 1.
        int ret = -1;
        try
        {
            Dictionary<string, string> _params = new Dictionary<string, string>();
            _params.Add("billno", billno);
            // decimal.ToString() uses the current culture, so 12.50 is sent as "12.50" or as
            // "12,50" depending on the machine's decimal separator.
            _params.Add("rramt", rramt.ToString());
            _params.Add("antisetreason", antisetreason);
            string url = Constants.SERVER_URL + "SalesRefunds";
            string result = CyHttpRequest(url, _params, 0);
            if (!string.IsNullOrWhiteSpace(result))
            {
                JObject obj = (JObject)JsonConvert.DeserializeObject(result);
                if (isSuccess(obj))
                {
                    ret = 1;
                }
                else
                {
                    RequestError(url, obj["msg"].ToString(), true);
                }
            }
        }
        catch (Exception ex)
        {
            File2.NotesToFile("SaleRefund" + ex.Message);
        }
        return ret;
    }

    /// <summary>
    /// 更新促销活动
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public static string UpdatePromMasterInfo(List<prodPromotionMasterInfo> list)
    {
        // Same upload pattern as UpdateSpecPriceInfo, for the BranchPromMaster table. An empty
        // list returns NoDataNeedSave before any call.
        if (list.Count <= 0)
        {
            return Constants.NoDataNeedSave;
        }
        foreach (prodPromotionMasterInfo item in list)
        {
            item.UpdateTime = GetNow();
        }
        string returnMsg = "";
        List<prodPromotionMasterInfo> success = new List<prodPromotionMasterInfo>();
        try
        {
            string tableName = "BranchPromMaster";
            string JsonStr = JsonConvert.SerializeObject(list);
            // Reply rows are matched to list entries by position, so the server must answer in the
            // order and count of the uploaded list.
            string JsonReturn = TableUpdate(tableName, JsonStr, 0);
            if (!string.IsNullOrWhiteSpace(JsonReturn))
            {
                JObject obj = (JObject)JsonConvert.DeserializeObject(JsonReturn);
                JArray arr = (JArray)obj["data"];
                int i = 0;
                foreach (JToken resultRow in arr)
                {
                    JObject jobj = (JObject)resultRow;
                    if (isSuccess(jobj))
                    {
                        // The server's PromotionID becomes the local ID; a non-numeric value
                        // throws, and the catch skips the local save for the whole batch.
                        list[i].ID = int.Parse(jobj["PromotionID"].ToString());
                        list[i].AppUpdateFlag = 0;
                        success.Add(list[i]);
                    }
                    else
                    {
                        returnMsg = returnMsg + jobj["msg"].ToString() + CRSEOL;
                    }
                    i++;
                }
                // Only accepted masters are stored locally with their new IDs and cleared flags.
                PromotionService.UpdatePromMasterInfo(success);
            }
            else
            {
                returnMsg = CRSZero;
            }
        }
        catch (Exception ex)
        {
            returnMsg = ex.Message;
            File2.NotesToFile("UpdatePromMasterInfo" + ex.Message);
        }
        return returnMsg;
    }

    /// <summary>
    /// 更新促销活动明细
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public static string UpdatePromDetailInfo(List<prodPromotionDetailInfo> list)
    {
        // The guard also ensures that list[0] exists for the where clause below.
        if (list.Count <= 0)
        {
            return Constants.NoDataNeedSave;
        }
        foreach (prodPromotionDetailInfo item in list)
        {
            item.UpdateTime = GetNow();
        }
        string returnMsg = "";
        List<prodPromotionDetailInfo> success = new List<prodPromotionDetailInfo>();
        try
        {
            string tableName = "BranchPromDetail";
            string JsonStr = JsonConvert.SerializeObject(list);
            // The batch is scoped by the first line's MasterID only, e.g. MasterID 7 gives
            // "?PromotionID=7", so lines from another promotion in the same list are sent under
            // that ID.
            string JsonWhere = "?PromotionID=" + list[0].MasterID.ToString();
            string JsonReturn = TableUpdate(tableName, JsonStr, JsonWhere, 0);
            if (!string.IsNullOrWhiteSpace(JsonReturn))
            {
                JObject obj = (JObject)JsonConvert.DeserializeObject(JsonReturn);
                JArray arr = (JArray)obj["data"];
                int i = 0;
                foreach (JToken resultRow in arr)
                {
                    JObject jobj = (JObject)resultRow;
                    if (isSuccess(jobj))
                    {
                        // The server ID is copied for every accepted row, deleted rows included.
                        list[i].ID = int.Parse(jobj["DetailID"].ToString());
                        // A deleted line (flag 2) is confirmed but not stored again locally.
                        if (list[i].AppUpdateFlag != 2)
                        {
                            list[i].AppUpdateFlag = 0;
                            success.Add(list[i]);
                        }
                    }
                    else
                    {
                        returnMsg = returnMsg + jobj["msg"].ToString() + CRSEOL;
                    }
                    i++;
                }
                // Rows with flag 2 are left out, so PromotionService receives only the accepted
                // rows that were not deleted.
                PromotionService.UpdatePromDetailInfo(success);
            }
            else
            {
                // A blank reply yields CRSZero, and no row is saved locally.
                returnMsg = CRSZero;
            }
        }
        catch (Exception ex)
        {
            returnMsg = ex.Message;
            File2.NotesToFile("UpdatePromDetailInfo" + ex.Message);
        }
        return returnMsg;
    }
}
