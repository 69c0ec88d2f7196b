/*
 * Downloads promotion, full-cut, machine-list and type-description rows from the server, uploads
 * full-cut and product-warning records, and queries warning products and sale bills. Most
 * downloads call TableDown with either an empty modify time or, when incremental, the newest
 * update time stored locally, then turn each element of the response's "Data" array into an
 * entity. Uploads stamp each record with the current time and login user id, send the serialized
 * list through TableUpdate, and read back a "results" array. Queries post a single "gsonparm" form
 * field holding JSON filters through CyHttpRequest and read "datas" only after isSuccess accepts
 * the response.
 */
using ZalroDex;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Service;
using Lierda.WPFHelper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Documents;

public partial class ClientSynRequest : BaseService
{
    /// <summary>
    /// With increment set, the server is asked only for promotion master rows newer than the latest
    /// update time held locally; otherwise the modify time stays empty. The result is an empty list
    /// when the response is blank, when "Data" is missing or blank, or when any step throws. After
    /// a failure partway through the loop, the list still holds the rows built before it.
    /// </summary>
    public static List<prodPromotionMasterInfo> CheckPromMasterInfo(bool increment)
    {
        List<prodPromotionMasterInfo> ls = new List<prodPromotionMasterInfo>();
        try
        {
            string tableName = @"Product/prodpromotionmaster";
            string tableModifyTime = "";
            if (increment)
            {
                tableModifyTime = DbService.GetMaxUpdateTime(tableName);
            }
            string json = TableDown(tableName, tableModifyTime);
            if (!String.IsNullOrWhiteSpace(json))
            {
                // The cast throws if the top-level JSON is not an object; the catch below logs the
                // exception and the method returns what it has collected so far.
                JObject jObject = (JObject)JsonConvert.DeserializeObject(json);
                if (jObject["Data"] != null && !String.IsNullOrWhiteSpace(jObject["Data"].ToString()))
                {
                    JArray promMasterList = (JArray)jObject["Data"];
                    foreach (JObject item in promMasterList)
                    {
                        prodPromotionMasterInfo info = new prodPromotionMasterInfo(item);
                        ls.Add(info);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            LogHelper.NotesToFile(@"CheckPromMasterInfo--Exception:" + ex.Message);
        }
        return ls;
    }

    /// <summary>
    /// Follows the same download pattern as CheckPromMasterInfo, but for promotion detail rows;
    /// only the table name and entity type differ.
    /// </summary>
    public static List<prodPromotionDetailInfo> CheckPromDetailInfo(bool increment)
    {
        List<prodPromotionDetailInfo> ls = new List<prodPromotionDetailInfo>();
        try
        {
            string tableName = @"Product/prodpromotiondetail";
            string tableModifyTime = "";
            if (increment)
            {
                tableModifyTime = DbService.GetMaxUpdateTime(tableName);
            }
            string json = TableDown(tableName, tableModifyTime);
            if (!String.IsNullOrWhiteSpace(json))
            {
                JObject jObject = (JObject)JsonConvert.DeserializeObject(json);
                if (jObject["Data"] != null && !String.IsNullOrWhiteSpace(jObject["Data"].ToString()))
                {
                    JArray promDetailList = (JArray)jObject["Data"];
                    foreach (JObject item in promDetailList)
                    {
                        prodPromotionDetailInfo info = new prodPromotionDetailInfo(item);
                        ls.Add(info);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            LogHelper.NotesToFile(@"CheckPromDetailInfo--Exception:" + ex.Message);
        }
        return ls;
    }
    
    
    /// <summary>
    /// Returns an empty string when every record is accepted. Otherwise it returns the server's
    /// error texts joined with wrapTag, NetworkError for a blank response, or an exception message.
    /// An empty list returns NoDataNeedSave before any request is made.
    /// </summary>
    public static string UpdateFullCutInfo(List<fullCutInfo> list)
    {
        if (list.Count <= 0)
        {
            return Constants.NoDataNeedSave;
        }
        // Stamping happens before serialization, so the uploaded JSON carries the new time and
        // user id. This loop sits outside the try, so a non-numeric login id makes int.Parse throw
        // to the caller.
        foreach (fullCutInfo fullCut in list)
        {
            fullCut.UpdateTime = GetNow();
            fullCut.UpdateID = int.Parse(GetLoginUserId());
        }
        string returnValue = "";
        List<fullCutInfo> tmpInfoList = new List<fullCutInfo>();

        try
        {   
            string tableName = @"BI_FullCut";
            string jsondata = JsonConvert.SerializeObject(list);
            string json = TableUpdate(tableName, jsondata, 0);
            if (!String.IsNullOrWhiteSpace(json))
            {
                JObject jObject = (JObject)JsonConvert.DeserializeObject(json);
                JArray results = (JArray)jObject["results"];
                // i pairs each result with the record at the same position in list, so the server
                // is expected to answer in request order. For example, if result 1 fails, list[0]
                // and list[2] get their server ids and are saved, list[1] is not, and its error
                // text lands in returnValue.
                int i = 0;
                foreach (JObject item in results)
                {

                    if (isSuccess(item))
                    {
                        // The server-assigned id is copied back, and AppUpdateFlag is cleared to 0
                        // before the local save, so only accepted records are marked as synced.
                        list[i].ID=Int32.Parse(item["id"].ToString());
                        list[i].AppUpdateFlag = 0;
                        tmpInfoList.Add(list[i]);
                    }
                    else
                    {
                        returnValue += item["error"].ToString() + Constants.wrapTag;
                    }
                    i++;
                }
                // Only the accepted records are written to the local store; this runs even when
                // none succeeded, in which case it receives an empty list.
                PromotionService.UpdateFullCutInfo(tmpInfoList);
            }
            else
            {
                // When the response is blank, nothing is saved locally and the records keep their
                // flags, apart from the new time and user id.
                returnValue = Constants.NetworkError;
            }

        }
        catch (Exception ex)
        {
            returnValue = ex.Message;
            LogHelper.NotesToFile(@"UpdateKeepEquityInfo--Exception:" + ex.Message);
        }
        return returnValue;
    }

    
    
    
    
    /// <summary>
    /// Reads the same BI_FullCut table that UpdateFullCutInfo writes. It follows the download
    /// pattern above: the incremental modify time comes from local data, and an empty list is
    /// returned on a blank response or any exception.
    /// </summary>
    public static List<fullCutInfo> CheckFullCutInfo(bool increment)
    {
        List<fullCutInfo> tmpInfoList = new List<fullCutInfo>();

        try
        {
            string tableName = @"BI_FullCut";
            string tableModifyTime = "";
            if (increment)
            {
                tableModifyTime = DbService.GetMaxUpdateTime(tableName);
            }
            string json = TableDown(tableName, tableModifyTime);
            if (!String.IsNullOrWhiteSpace(json))
            {
                JObject jObject = (JObject)JsonConvert.DeserializeObject(json);
                if (jObject["Data"] != null && !String.IsNullOrWhiteSpace(jObject["Data"].ToString()))
                {
                    JArray promDetailList = (JArray)jObject["Data"];
                    foreach (JObject item in promDetailList)
                    {
                        fullCutInfo info = new fullCutInfo(item);
                        tmpInfoList.Add(info);
                    }
                }
            }

        }
        catch (Exception ex)
        {

            LogHelper.NotesToFile(@"CheckFullCutInfo--Exception:" + ex.Message);
        }
        return tmpInfoList;
    }

    
    /// <summary>
    /// Does nothing while offline or when the local query returns null. A non-null empty list is
    /// still sent. Failures are only written to the log, because the method returns nothing.
    /// </summary>
    public static void UpdateProductWarnData()
    {
        if (MyCommonMethods.main.IsOnLine == false)
        {
            return;
        }
        List<ProductWarnInfo> infoList = TableService.TGetProductWarnData();
        if (infoList == null)
        {
            return;
        }

        foreach (var warning in infoList)
        {
            // updatetime is stored as text in datetimeFormatTrim form, unlike the DateTime used
            // for full cuts, and appupdateflag is set to 1 on every record sent.
            warning.updatetime = GetNow().ToString(Constants.datetimeFormatTrim);
            warning.updateid = int.Parse(GetLoginUserId());
            warning.appupdateflag = 1;
        }
        string returnValue = "";
        List<fullCutInfo> tmpInfoList = new List<fullCutInfo>();

        try
        {
            string tableName = @"Product/ProductWarn";
            string jsondata = JsonConvert.SerializeObject(infoList);
            // The where clause limits the update to rows of the current SID.
            string sidWhere = @"SID=" + MyCommonMethods.SID.ToString();
            bool has_error = false;
            string json = TableUpdate(tableName, jsondata, sidWhere,1);
            if (!String.IsNullOrWhiteSpace(json))
            {
                JObject jObject = (JObject)JsonConvert.DeserializeObject(json);
                JArray results = (JArray)jObject["results"];
                int i = 0;
                // Results are checked only for errors. No ids are copied back and the local rows
                // are not changed, so the same records can be picked up again by the next local
                // query.
                foreach (JObject item in results)
                {
                    if (!isSuccess(item))
                    {
                        returnValue += item["error"].ToString() + Constants.wrapTag;
                        has_error = true;
                    }
                    i++;
                }
                if (has_error)
                {
                    LogHelper.NotesToFile(@"UpdateProductWarnData--Response:" + returnValue);
                }
            }
            else
            {
                returnValue = Constants.NetworkErrorCh;
                LogHelper.NotesToFile(@"UpdateProductWarnData--Response:" + returnValue);
            }

        }
        catch (Exception ex)
        {
            returnValue = ex.Message;
            LogHelper.NotesToFile(@"UpdateProductWarnData--Exception:" + ex.Message);
        }
        return;
    }

   /// <summary>
   /// Returns an empty list while offline, when isSuccess rejects the response, when "datas" is
   /// missing or blank, or when an exception occurs. The request filters by the current SID and the
   /// configured WarnLevel.
   /// </summary>
   public static List<ProductWarnInfo> GetProductWarnData()
   {
       if (MyCommonMethods.main.IsOnLine == false)
       {
           return new List<ProductWarnInfo>();
       }
       string strerr = "";
        List<ZalroDex.Entity.ProductWarnInfo> tmpInfoList = new List<ProductWarnInfo>();
        try
        {
            Dictionary<string, string> parm = new Dictionary<string, string>();

            parm.Add("gsonparm", JsonConvert.SerializeObject(new
            {
                SID = MyCommonMethods.SID,
                WarnLevel = MyCommonMethods.WarnLevel,
            }));
            string url = Constants.SERVER_URL + "/products/GetWarnProducts";
            string json = CyHttpRequest(url, parm,0);
            if (!String.IsNullOrWhiteSpace(json))
            {
                JObject jObject = (JObject)JsonConvert.DeserializeObject(json);
                if (isSuccess(jObject))
                {
                    if (jObject["datas"] != null && !String.IsNullOrWhiteSpace(jObject["datas"].ToString()))
                    {
                        JArray infoList = (JArray)jObject["datas"];
                        foreach (JObject item in infoList)
                        {
                            ProductWarnInfo info = new ProductWarnInfo(item);
                            tmpInfoList.Add(info);
                        }
                    }
                }
                else
                {
                    strerr = jObject["message"].ToString();
                }
                
            }

        }
        catch (Exception ex)
        {
            LogHelper.NotesToFile(@"GetProductWarnData--Exception:" + ex.Message);
        }
        return tmpInfoList;
    }

    
    
    /// <summary>
    /// Always requests the full machine list with an empty modify time, whatever the argument is,
    /// and follows the same parse-and-collect steps as the other downloads.
    /// </summary>
    public static List<MachineInfo> CheckMachineListInfo(bool p)
    {
        List<MachineInfo> ls = new List<MachineInfo>();
        try
        {
            string tableName = @"HumanResource/MachineList";
            string tableModifyTime = "";
            string json = TableDown(tableName, tableModifyTime);
            if (!String.IsNullOrWhiteSpace(json))
            {
                JObject jObject = (JObject)JsonConvert.DeserializeObject(json);
                if (jObject["Data"] != null && !String.IsNullOrWhiteSpace(jObject["Data"].ToString()))
                {
                    JArray infoList = (JArray)jObject["Data"];
                    foreach (JObject item in infoList)
                    {
                        MachineInfo info = new MachineInfo(item);
                        ls.Add(info);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            LogHelper.NotesToFile(@"CheckMachineListInfo--Exception:" + ex.Message);
        }
        return ls;
    }

    /// <summary>
    /// Appends to the four collections passed in without clearing them first. Bills go to the
    /// master collection, and their detail, memo and payment lines go to the others, in response
    /// order. It returns 1 on success or on a blank response, and -1 when the server rejects the
    /// query or an exception occurs.
    /// </summary>
    public static int GetSaleMasterInfo(string sStart, string sEnd, string sBillNo, string sTableNo,
        string sRefundBillNo, ObservableCollection<saleMasterInfo> TmpsaleMasterInfoList,
        ObservableCollection<saleDetailInfo> TmpsaleDetailInfoList,
        ObservableCollection<saleMemoInfo> TmpsaleMemoInfoList,
        ObservableCollection<salePayWayInfo> TmpsalePayWayInfoList, int billtype = 0, string orderNumber = "", string cardno = "")
    {
        string err="";
        int seq = 1;

        try
        {
            Dictionary<string, string> parm = new Dictionary<string, string>();
            Dictionary<string, string> filters = new Dictionary<string, string>();
            // StartDate and EndDate are always sent; each other filter is added only when it is
            // non-blank, or for billtype only when it is non-zero. For example, a blank bill
            // number with billtype 2 gives {StartDate, EndDate, BillType:"2"}.
            filters.Add("StartDate", sStart);
            filters.Add("EndDate", sEnd);
            if (!String.IsNullOrWhiteSpace(sBillNo))
            {
                filters.Add("BillNo", sBillNo);
            }
            if (!String.IsNullOrWhiteSpace(sTableNo))
            {
                filters.Add("TableNo", sTableNo);
            }
            if (!String.IsNullOrWhiteSpace(sRefundBillNo))
            {
                filters.Add("RefundBillno", sRefundBillNo);
            }
            if (billtype != 0)
            {
                filters.Add("BillType", "" + billtype);
            }
            if (!String.IsNullOrWhiteSpace(orderNumber))
            {
                filters.Add("OrderNumber", orderNumber);
            }
            if (!String.IsNullOrWhiteSpace(cardno))
            {
                filters.Add("EquityCardNo", cardno);
            }
            // err first holds the request JSON, and is overwritten with the server message if the
            // query is rejected.
            err = JsonConvert.SerializeObject(filters);
            parm.Add("gsonparm", err);
            string url = Constants.SERVER_URL + "/salebill/GetSaleBillInfo";
            string json = CyHttpRequest( url, parm,0);
            if (!String.IsNullOrWhiteSpace(json))
            {
                JObject jObject = (JObject)JsonConvert.DeserializeObject(json);
                if (isSuccess(jObject))
                {
                    if (jObject["datas"] != null && !String.IsNullOrWhiteSpace(jObject["datas"].ToString()))
                    {
                        JArray bills = (JArray)jObject["datas"];
                        foreach (JObject item in bills)
                        {
                            saleMasterInfo master = new saleMasterInfo();

                            master = JsonConvert.DeserializeObject<saleMasterInfo>(item.ToString());
                            // Seq numbers the bills of this call from 1 in response order, so the
                            // third bill returned gets 3; it does not continue from items already
                            // in the collection.
                            master.Seq = seq;
                            TmpsaleMasterInfoList.Add(master);
                            seq++;

                            ///销售明细
                            if (item["DetailList"] != null && !String.IsNullOrWhiteSpace(item["DetailList"].ToString()))
                            {
                                JArray details = (JArray)item["DetailList"];
                                foreach (JObject detailitem in details)
                                {
                                    saleDetailInfo detail = new saleDetailInfo(detailitem);
                                    // The label flag comes from the local database, one lookup per
                                    // detail line, because the server row does not supply it.
                                    // MasterID is copied into iSerMasterID.
                                    int labelFlag = DbService.GetDishLabelFlag(detail.ProductID);
                                    detail.LabelFlag = labelFlag;
                                    detail.iSerMasterID = detail.MasterID;
                                    TmpsaleDetailInfoList.Add(detail);
                                }
                            }

                            ///销售系列属性
                            if (item["MemoList"] != null && !String.IsNullOrWhiteSpace(item["MemoList"].ToString()))
                            {
                                JArray memos = (JArray)item["MemoList"];
                                foreach (JObject memoitem in memos)
                                {
                                    // Memo and payment lines of all bills go into shared flat
                                    // collections. Each line is deserialized by Json.NET property
                                    // mapping rather than by the JObject constructor used for
                                    // details.
                                    saleMemoInfo info = new saleMemoInfo();
                                    info = JsonConvert.DeserializeObject<saleMemoInfo>(memoitem.ToString());
                                    TmpsaleMemoInfoList.Add(info);
                                }
                            }

                            ///销售支付方式
                            if (item["PayList"] != null && !String.IsNullOrWhiteSpace(item["PayList"].ToString()))
                            {
                                JArray payments = (JArray)item["PayList"];
                                foreach (JObject payitem in payments)
                                {
                                    salePayWayInfo info = new salePayWayInfo();
                                    info = JsonConvert.DeserializeObject<salePayWayInfo>(payitem.ToString());
                                    TmpsalePayWayInfoList.Add(info);
                                }
                            }
                        }
                    }
                }
                else
                {
                    err = jObject["message"].ToString();
                    return -1;
                }
            }
        }
        catch (Exception ex)
        {
            LogHelper.NotesToFile(@"GetSaleMasterInfo--Exception:" + ex.Message);
            // An exception partway through leaves in the caller's collections every row added
            // before it, even though -1 is returned.
            return -1;
        }
        return 1;
    }

    
    
    
    /// <summary>
    /// Unlike the other downloads, this deserializes the whole "Data" array in one Json.NET call.
    /// If that call throws, infoList is still the empty list created above, so no partial result is
    /// returned.
    /// </summary>
    public static List<typeDscInfo> GetTypeDescInfo(bool increment)
    {
        List<typeDscInfo> infoList = new List<typeDscInfo>();
        try
        {
            string tableName = @"Common/Typedsc";
            string tableModifyTime = "";
            if (increment)
            {
                tableModifyTime = DbService.GetMaxUpdateTime(tableName);
            }
            string json = TableDown(tableName, tableModifyTime);
            if (!String.IsNullOrWhiteSpace(json))
            {
                JObject jObject = (JObject)JsonConvert.DeserializeObject(json);
                if (jObject["Data"] != null && !String.IsNullOrWhiteSpace(jObject["Data"].ToString()))
                {
                    infoList = JsonConvert.DeserializeObject<List<typeDscInfo>>(jObject["Data"].ToString());
                }
            }

        }
        catch (Exception ex)
        {

            LogHelper.NotesToFile(@"GetTypeDescInfo--Exception:" + ex.Message);
        }
        return infoList;
    }
}
