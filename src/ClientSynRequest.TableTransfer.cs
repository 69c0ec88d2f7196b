/*
 * Uploads table data to and downloads it from .ashx handlers under Constants.SERVER_URL, and
 * checks for a newer client version. Each call builds a dictionary of string form fields, sends it
 * with CyHttpRequest, parses the reply as a JObject and returns the raw reply only when isSuccess
 * accepts it; otherwise it passes the reply's Msg to RequestError and returns an empty string.
 * Exceptions are caught and the methods fall back to an empty result or null. The UpdateMember*
 * methods serialize entity lists, upload them through TableUpdate and copy server-assigned IDs
 * back onto the list entries by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZalroDex.Entity;
using Newtonsoft.Json;
using Dapper;
using ZalroDex.Service;
using Newtonsoft.Json.Linq;
using ZalroDex;

/// <summary>
/// 连锁服务器接口：
/// </summary>
public partial class ClientSynRequest : BaseService
{
    /// <summary>
    /// Returns a versioninfo only when the server lists a version number greater than the given
    /// one, otherwise null. Both numbers go through Convert.ToInt32, so a non-numeric version
    /// throws, and the empty catch turns that into a null result.
    /// </summary>
    public static versioninfo CheckVersion(string version)
    {
        versioninfo ver = null;
        try
        {
            // IsTestVersion is sent as ispub "0"; a release build sends "1".
            string ispub = IsTestVersion ? "0" : "1";
            Dictionary<string,string> dic = new Dictionary<string,string>();

            dic.Add("fun", "checkversion");
            dic.Add("storecode", "velsavan");
            dic.Add("version", version);
            dic.Add("ispub", ispub);
            string url = Constants.SERVER_URL + "ashx/CYinterface.ashx";
            string result = CyHttpRequest(url, dic);
            if (!string.IsNullOrWhiteSpace(result))
            {
                JObject jb = (JObject)JsonConvert.DeserializeObject(result);
                if (isSuccess(jb))
                {
                    if (jb["result"] != null)
                    {
                        JArray jr = (JArray)jb["result"];
                        // Every entry is checked and each qualifying entry replaces ver, so the
                        // last qualifying entry in array order wins. For version "105" and entries
                        // 106 then 104, the result is 106; for entries 107 then 106, it is 106.
                        foreach (var j in jr)
                        {
                            JObject jo = (JObject)j;
                            var serverVersion = jo["version"];
                            if (serverVersion != null)
                            {
                                if (Convert.ToInt32(serverVersion) > Convert.ToInt32(version))
                                {
                                    ver = new versioninfo();
                                    ver.vcode = Convert.ToInt32(serverVersion);
                                    // vname and updateaddress are read without a null check, so an
                                    // entry that lacks either throws, and CheckVersion returns
                                    // null.
                                    ver.vname = jo["vname"].ToString();
                                    ver.updateaddress = jo["updateaddress"].ToString();
                                    // forceupdate is parsed only when present and non-blank;
                                    // otherwise the field keeps its default value.
                                    if (jo["forceupdate"] != null && !string.IsNullOrWhiteSpace(jo["forceupdate"].ToString()))
                                        ver.forceupdate = Convert.ToInt32(jo["forceupdate"].ToString());
                                    if (jo["remark"] != null)
                                        ver.remark = jo["remark"].ToString();
                                    if (jo["updateinfo"] != null)
                                        ver.updateinfo = jo["updateinfo"].ToString();
                                }
                            }
                        }
                    }
                }
            }
        }
        catch
        {

        }
        return ver;
    }

    #region //刷新软件数据

    /// <summary>
    /// 刷新软件数据
    /// </summary>
    /// <param name="tablename">表名</param>
    /// <param name="data">上传的数据</param>
    public static String TableUpdate(string tablename, string data, int IsRequestErrorShow = 0)
    {
        string retResult = "";
        try
        {

            Dictionary<string,string> dic = new Dictionary<string,string>();

            dic.Add("tablename", tablename);
            dic.Add("data", data);
            string url = Constants.SERVER_URL + "ashx/UpdateTablesNew.ashx";
            string result = CyHttpRequest(url, dic);
            if (!string.IsNullOrWhiteSpace(result))
            {
                JObject jb = (JObject)JsonConvert.DeserializeObject(result);
                if (isSuccess(jb))
                {
                    retResult = result;
                }
                else
                {
                    // Zero uses the two-argument RequestError; any other value passes false as the
                    // third argument.
                    if (IsRequestErrorShow == 0)
                        RequestError(url, jb["Msg"].ToString());
                    else
                        RequestError(url, jb["Msg"].ToString(), false);
                }
            }
        }
        catch (Exception ex)
        {
            // Errors are only logged, prefixed with the table name; retResult stays empty.
            LogHelper.NotesToFile(tablename + "--" + ex.Message);
        }
        return retResult;

    }

    /// <summary>
    /// 刷新软件数据
    /// </summary>
    /// <param name="tablename">表名</param>
    /// <param name="data">上传的数据</param>
    public static string GQTableUpdate(string tablename, string data,string delwhere)
    {
        string retResult = "";
        try
        {

            Dictionary<string,string> dic = new Dictionary<string,string>();

            dic.Add("tablename", tablename);
            dic.Add("data", data);
            dic.Add("delwhere", delwhere);

            string url = Constants.SERVER_URL + "ashx/GQUpdateTables.ashx";
            string result = CyHttpRequest(url, dic);
            if (!string.IsNullOrWhiteSpace(result))
            {
                JObject jb = (JObject)JsonConvert.DeserializeObject(result);
                if (isSuccess(jb))
                {
                    retResult = result;
                }
                else
                {
                    RequestError(url,jb["Msg"].ToString(), false);
                }
            }

        }
        catch (Exception ex)
        {
            LogHelper.NotesToFile(tablename + "--" + ex.Message);
        }
        return retResult;

    }



    /// <summary>
    /// 刷新软件数据
    /// </summary>
    /// <param name="tablename">表名</param>
    /// <param name="data">上传的数据</param>
    public static string TableUpdate(string tablename, string data,string delwhere,int showRequestError = 0)
    {
        string retResult = "";
        try
        {

            Dictionary<string,string> dic = new Dictionary<string,string>();

            dic.Add("tablename", tablename);
            dic.Add("data", data);
            dic.Add("delwhere", delwhere);

            string url = Constants.SERVER_URL + "ashx/DelInsUpdateTables.ashx";
            string result = CyHttpRequest(url, dic);
            if (!string.IsNullOrWhiteSpace(result))
            {
                JObject jb = (JObject)JsonConvert.DeserializeObject(result);
                if (isSuccess(jb))
                {
                    retResult = result;
                }
                else
                {
                    if(showRequestError == 0)
                        RequestError(url,jb["Msg"].ToString());
                    else
                        RequestError(url, jb["Msg"].ToString(), false);
                }
            }
           
        }
        catch (Exception ex)
        {
            LogHelper.NotesToFile(tablename + "--" + ex.Message);
        }
        return retResult;

    }

    /// <summary>
    /// 刷新软件数据
    /// </summary>
    /// <param name="tablename">表名</param>
    /// <param name="data">上传的数据</param>
    public static string TableUpdate(string tablename, string data, string delwhere, string userkey)
    {
        string retResult = "";
        try
        {

            Dictionary<string,string> dic = new Dictionary<string,string>();

            dic.Add("tablename", tablename);
            dic.Add("data", data);
            dic.Add("delwhere", delwhere);
            dic.Add("userkey", userkey);

            string url = Constants.SERVER_URL + "ashx/DelInsUpdateTables.ashx";
            string result = CyHttpRequest(url, dic);
            if (!string.IsNullOrWhiteSpace(result))
            {
                JObject jb = (JObject)JsonConvert.DeserializeObject(result);
                if (isSuccess(jb))
                {
                    retResult = result;
                }
                else
                {
                    RequestError(url,jb["Msg"].ToString());
                }
            }

        }
        catch (Exception ex)
        {
            LogHelper.NotesToFile(tablename + "--" + ex.Message);
        }
        return retResult;

    }
    #endregion

    #region //下载表数据
    /// <summary>
    /// 下载表数据
    /// </summary>
    /// <param name="tablename">表名</param>
    /// <returns></returns>
    public static String TableDown(string tablename)
    {
        String result = "";

        try
        {
            Dictionary<string,string> dic = new Dictionary<string,string>();

            dic.Add("tablename", tablename);

            string url = Constants.SERVER_URL + "ashx/DownTables.ashx";
            string response = CyHttpRequest(url, dic);
            if (!string.IsNullOrWhiteSpace(response))
            {
                JObject jb = (JObject)JsonConvert.DeserializeObject(response);
                if (isSuccess(jb))
                {
                    result = response;
                }
                else
                {
                    RequestError(url,jb["Msg"].ToString());
                }
            }
        }
        catch (Exception ex)
        {
            LogHelper.NotesToFile(tablename + "--" + ex.Message);

        }

        return result;
    }

    /// <summary>
    /// Sends tablename and parm to DownTablesNew.ashx, the same handler TableDownWithPage uses, and
    /// returns the reply on success or an empty string.
    /// </summary>
    public static String TableDown(string tablename, string parm,bool check)
    {
        String result = "";

        try
        {
            Dictionary<string,string> dic = new Dictionary<string,string>();

            dic.Add("tablename", tablename);
            dic.Add("parm", parm);

            string url = Constants.SERVER_URL + "ashx/DownTablesNew.ashx";
            string response = CyHttpRequest(url, dic);
            if (!string.IsNullOrWhiteSpace(response))
            {
                JObject jb = (JObject)JsonConvert.DeserializeObject(response);
                if (isSuccess(jb))
                {
                    result = response;
                }
                else
                {
                    RequestError(url,jb["Msg"].ToString());
                }
            }
        }
        catch (Exception ex)
        {
            LogHelper.NotesToFile(tablename + "--" + ex.Message);

        }

        return result;
    }

    /// <summary>
    /// Incremental download from DownTablesChk.ashx, sending updatetime with the table name. The
    /// request is bracketed by two log lines that record the server root, so the log shows when it
    /// started and finished.
    /// </summary>
    public static String TableDown(string tablename, string updatetime)
    {
        String result = "";

        try
        {
            Dictionary<string,string> dic = new Dictionary<string,string>();

            dic.Add("tablename", tablename);
            dic.Add("updatetime", updatetime);

            string url = Constants.SERVER_URL + "ashx/DownTablesChk.ashx";
            string urlPath = "";
            // Deriving urlPath is only for the log message, so any failure here is swallowed and
            // leaves it empty.
            try
            {
                // The search for '/' starts at index 8, past the slashes after the scheme, so this
                // keeps everything up to and including the first slash after the host. If no slash
                // is found, IndexOf gives -1, the length becomes 0 and urlPath is empty.
                urlPath = url.Substring(0, url.IndexOf('/', 8) + 1);
            }
            catch
            { }
            LogHelper.NotesToFile("服务器地址：" + urlPath + "  请求下载:" + tablename);
            string response = CyHttpRequest(url, dic);
            LogHelper.NotesToFile("服务器地址：" + urlPath + " " + tablename + "请求数据返回完成");
            if (!string.IsNullOrWhiteSpace(response))
            {
                JObject jb = (JObject)JsonConvert.DeserializeObject(response);
                if (isSuccess(jb))
                {
                    result = response;
                }
                else
                {
                    RequestError(url,jb["Msg"].ToString());
                }
            }
        }
        catch (Exception ex)
        {
            LogHelper.NotesToFile(tablename + "--" + ex.Message);

        }

        return result;
    }

    /// <summary>
    /// 分页获取数据
    /// </summary>
    /// <param name="tablename">表名</param>
    /// <param name="fields">查询的字段</param>
    /// <param name="scope">查询条件</param>
    /// <param name="page">页数</param>
    /// <returns></returns>
    public static string TableDownWithPage(string tablename, string fields, string scope, int page,int pagecount)
    {
        string result = "";
        try
        {

            Dictionary<string,string> dic = new Dictionary<string,string>();

            dic.Add("tablename", tablename);
            dic.Add("fields", fields);
            dic.Add("scope", scope);
            dic.Add("page", page.ToString());
            dic.Add("pagecount", pagecount.ToString());

            string url = Constants.SERVER_URL + "ashx/DownTablesNew.ashx";
            string response = CyHttpRequest(url, dic);
            if (!string.IsNullOrWhiteSpace(response))
            {
                JObject jb = (JObject)JsonConvert.DeserializeObject(response);
                if (isSuccess(jb))
                {
                    result = response;
                }
                else
                {
                    RequestError(url,jb["Msg"].ToString());
                }
            }
        }
        catch (Exception ex)
        {
            LogHelper.NotesToFile(tablename + "--" + ex.Message);
        }
        return result;
    }
    #endregion


    /// <summary>
    /// Uploads gift rows and returns an accumulated error text. An empty string means every row
    /// succeeded; an empty list returns Constants.NoDataNeedSave without contacting the server.
    /// </summary>
    public static String UpdateMemberGift(List<memberGiftInfo> giftList)
    {
        if (giftList.Count <= 0)
        {
            return Constants.NoDataNeedSave;
        }

        string msg = "";
        try
        {
            string tableName = "memberGiftInfo";
            string datajson = JsonConvert.SerializeObject(giftList);
            // The final 0 selects the two-argument RequestError in TableUpdate.
            string response = TableUpdate(tableName, datajson, 0);
            if (!string.IsNullOrWhiteSpace(response))
            {
                JObject jb = (JObject)JsonConvert.DeserializeObject(response);
                // The result array is matched to giftList by position: entry i describes
                // giftList[i]. If the server returns more entries than the list holds, indexing
                // throws and the catch replaces msg, though IDs already written stay set.
                JArray jr = (JArray)jb["result"];

                int i = 0;
                foreach (var j in jr)
                {
                    JObject jo = (JObject)j;
                    if (isSuccess(jo))
                    {
                        // A successful row takes the server ID, and AppUpdateFlag 0 marks it as
                        // uploaded; failed rows keep their flag and add their Msg to the returned
                        // text.
                        giftList[i].ID = int.Parse(jo["ID"].ToString());
                        giftList[i].AppUpdateFlag = 0;
                    }
                    else
                    {
                        msg += jo["Msg"].ToString() + "\r\n";
                    }
                    i++;
                }
            }
            else
                msg = "服务器出错，请联系技术人员!";
        }
        catch (Exception ex)
        {
            // An exception replaces any messages collected so far.
            msg = ex.Message;
            LogHelper.NotesToFile("UpdateMemberGift" + ex.Message);
        }
        return msg;
    }

    /// <summary>
    /// Uploads member types and returns "" on full success, NoDataNeedSave for an empty list, or
    /// the table name plus Constants.InterfaceNoData when TableUpdate returns nothing.
    /// </summary>
    public static String UpdateMemberType(List<memberTypeInfo> list)
    {
        if (list.Count <= 0)
        {
            return Constants.NoDataNeedSave;
        }

        string msg = "";
        try
        {
            string tableName = "memberTypeInfo";
            string datajson = JsonConvert.SerializeObject(list);
            string response = TableUpdate(tableName, datajson, 0);
            if (string.IsNullOrWhiteSpace(response))
            {
                return tableName + Constants.InterfaceNoData;

            }
            JObject jb = (JObject)JsonConvert.DeserializeObject(response);

            // Entries are matched to list items by position, as in UpdateMemberGift.
            JArray jr = (JArray)jb["result"];
            int i = 0;
            foreach (var j in jr)
            {
                JObject jo = (JObject)j;
                if (isSuccess(jo))
                {
                    list[i].ID = int.Parse(jo["ID"].ToString());
                    // The whole list is passed on each successful entry, so with three successes
                    // DbService.UpdateMemberTypeInfo runs three times, each time with whatever IDs
                    // have been assigned so far. Unlike the other two uploaders, this method does
                    // not reset AppUpdateFlag.
                    DbService.UpdateMemberTypeInfo(list);
                }
                else
                {
                    msg += jo["Msg"].ToString() + "\r\n";
                }
                i++;
            }

        }
        catch (Exception ex)
        {
            msg = ex.Message;
            LogHelper.NotesToFile("UpdateMemberType" + ex.Message);
        }
        return msg;
    }

    /// <summary>
    /// Uploads recharge-scope rows with the same contract as UpdateMemberGift: NoDataNeedSave for
    /// an empty list, "" on full success, otherwise the collected Msg lines or an exception
    /// message.
    /// </summary>
    public static String UpdateMemberReChargeScope(List<memberReChargeScopeInfo> list)
    {
        if (list.Count <= 0)
        {
            return Constants.NoDataNeedSave;
        }

        string msg = "";
        try
        {
            string tableName = "memberReChargeScopeInfo";
            string datajson = JsonConvert.SerializeObject(list);
            string response = TableUpdate(tableName, datajson, 0);
            if (!string.IsNullOrWhiteSpace(response))
            {
                JObject jb = (JObject)JsonConvert.DeserializeObject(response);

                JArray jr = (JArray)jb["result"];

                int i = 0;
                foreach (var j in jr)
                {
                    JObject jo = (JObject)j;
                    if (isSuccess(jo))
                    {
                        // Position i links this server result to list[i]; success stores the
                        // server ID and clears AppUpdateFlag so the row counts as uploaded.
                        list[i].ID = int.Parse(jo["ID"].ToString());
                        list[i].AppUpdateFlag = 0;
                    }
                    else
                    {
                        msg += jo["Msg"].ToString() + "\r\n";
                    }
                    i++;
                }
            }
            else
                msg = "服务器出错，请联系技术人员!";

        }
        catch (Exception ex)
        {
            msg = ex.Message;
            LogHelper.NotesToFile("UpdateMemberReChargeScope" + ex.Message);
        }
        return msg;
    }
}
