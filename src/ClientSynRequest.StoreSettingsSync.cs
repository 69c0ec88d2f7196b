/*
 * Sends store-setting records to the server and pulls server lists back, using the BaseService
 * helpers TableUpdate, TableDown and CyHttpRequest. The upload methods serialize a list of
 * entities to JSON and post it. They then walk the "rows" array of the reply and, for each row
 * that isSuccess accepts, update the matching local record through DbService. The download methods
 * send an optional last-update time and build one entity per returned row. Every method except
 * SetServer wraps its server exchange in try/catch, so callers get an empty list or a message
 * string instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows;
using ZalroDex.Entity;
using ZalroDex.Service;
using System.Windows.Controls;
using Lierda.WPFHelper;
using System.Web;
using System.Net.NetworkInformation;
using System.Management;

public partial class ClientSynRequest:BaseService
{
    /// <summary>
    /// Pushes the to-go addresses returned by DbService.GetRemark for GlobalInfo.SID to the update
    /// endpoint, then clears AppUpdateFlag on each one the server accepts.
    /// </summary>
    public static void UpLoadToGoAddressInfo()
    {
        List<togoaddressInfo> addresses = DbService.GetRemark(GlobalInfo.SID, true);
        // With nothing to send, it returns before any network call.
        if (addresses.Count <= 0)
        {
            return;
        }
        try
        {
            string url = "togoaddress/update.do";
            string json = JsonConvert.SerializeObject(addresses);
            string data = TableUpdate(url, json, 0);
            if (!string.IsNullOrWhiteSpace(data))
            {
                JObject responseinfo = (JObject)JsonConvert.DeserializeObject(data);
                // When "rows" is missing or blank, no local record is touched and every flag keeps
                // its old value.
                if (responseinfo ["rows"] != null && !string.IsNullOrWhiteSpace (responseinfo ["rows"].ToString ())) {
                    JArray objarr = (JArray)responseinfo ["rows"];
                    // Reply rows are paired with addresses by index, so the third row's result
                    // applies to addresses[2]; this pairing relies on the reply keeping the order
                    // of the sent list.
                    int i = 0;
                    foreach (JObject row in objarr) {
                        if (isSuccess (row)) {
                            // The cleared flag is written back through UpdateRemark, so the local
                            // row records that the server accepted it.
                            addresses [i].AppUpdateFlag = 0;
                            DbService.UpdateRemark (addresses [i]);
                        }
                        i++;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Upload failures are only logged, and flags stay unchanged.
            OperateIniFile.NotesToFile("高速同步场地异常" + ex.Message);
        }
	}

	/// <summary>
	/// Saves one to-go address. It falls back to SaveToGoAddressLocally when offline, when the
	/// reply is blank, or when anything throws; otherwise it stores the server-assigned ID locally.
	/// </summary>
	public static void UpdateToGoAddressInfo(togoaddressInfo info)
	{
        // The timestamp is set before either path, so the local copy and the uploaded JSON carry
        // the same UpdateTime.
        info.UpdateTime = GetNow();
        if (!GlobalInfo.main.IsOnLine)
        {
            SaveToGoAddressLocally(info);
        }
        else
        {
            // The single address is wrapped in a list because the save endpoint is posted a JSON
            // array.
            List<togoaddressInfo> addresses = new List<togoaddressInfo>();
            addresses.Add(info);

            try
            {
                string url = "togoaddress/save.do";
                string json = JsonConvert.SerializeObject(addresses);
                string data = TableUpdate(url, json, 0);

                if (!string.IsNullOrWhiteSpace(data))
                {
                    JObject responseinfo = (JObject)JsonConvert.DeserializeObject(data);
                    if (responseinfo["rows"] != null && !string.IsNullOrWhiteSpace(responseinfo["rows"].ToString()))
                    {
                        JArray objarr = (JArray)responseinfo["rows"];
                        int i = 0;
                        foreach (JObject row in objarr)
                        {
                            if (isSuccess(row))
                            {
                                // The record gets the server ID, so a later SaveToGoAddressLocally
                                // updates it instead of inserting it; a non-numeric ID makes
                                // int.Parse throw and ends in the catch below.
                                addresses[i].ID = int.Parse(row["ID"].ToString());
                                addresses[i].AppUpdateFlag = 0;
                                DbService.UpdateRemark(addresses[i]);
                            }
                        }
                    }
                }
                else
                {
                    // A blank reply counts as failure, and the address is kept locally.
                    SaveToGoAddressLocally(info);
                }
            }
            catch (Exception ex)
            {
                // Parse errors also land here, so the address is still kept locally after logging.
                OperateIniFile.NotesToFile("上传外卖地址异常" + ex.Message);
                SaveToGoAddressLocally(info);
            }
        }
    }

    /// <summary>
    /// Keeps a to-go address in the local database when it is not saved on the server.
    /// </summary>
    private static void SaveToGoAddressLocally(togoaddressInfo info)
    {
        // An ID of 0 means the record has never been stored, so it is inserted; any other ID
        // updates the existing row.
        if (info.ID == 0)
        {
            DbService.InsertRemark(info);
        }else
        {
            DbService.UpdateRemark(info);
        }
    }

    /// <summary>
    /// Uploads the hand-over records that DbService.GetHandOverMasterInfo returns for the store. It
    /// then marks the ones the server accepted through UpdateHandOverMasterUpFlag, using the IDs
    /// echoed in the reply.
    /// </summary>
    public static void UploadHandOverInfo()
    {
        List<handoverMasterInfo> handOvers = DbService.GetHandOverMasterInfo(GlobalInfo.SID, 0);
        if (handOvers.Count <= 0)
        {
            return;
        }
        foreach (handoverMasterInfo handOver in handOvers){
            // The flag is set to 1 on each record before serialization, so the server receives 1;
            // the local rows are not written back here.
            handOver.AppUpdateFlag = 1;
        }

        try
        {
            List<string> uploadedIds = new List<string>();
            List<string> failedIds = new List<string>();

            string url = "handover/save.do";
            string json = JsonConvert.SerializeObject(handOvers);
            string data = TableUpdate(url, json, 0);

            if (!string.IsNullOrWhiteSpace(data))
            {
                JObject responseinfo = (JObject)JsonConvert.DeserializeObject(data);
                if (responseinfo["rows"] != null && !string.IsNullOrWhiteSpace(responseinfo["rows"].ToString()))
                {
                    JArray objarr = (JArray)responseinfo["rows"];
                    // Unlike the address upload, results are matched by the ID each row returns,
                    // not by position.
                    foreach (JObject row in objarr)
                    {
                        if (isSuccess(row))
                        {
                            uploadedIds.Add(row["ID"].ToString());
                        }else
                        {
                            failedIds.Add(row["ID"].ToString());
                        }
                    }

                    // The database call is skipped when no row succeeded.
                    if(uploadedIds.Count>0)
                    {
                        DbService.UpdateHandOverMasterUpFlag(uploadedIds);
                    }
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Downloads system parameters. With increment true, the request carries the store's last
    /// exchange time from GetSysparmsExchgTime; otherwise the time is left empty. It returns an
    /// empty list on a blank reply or any error.
    /// </summary>
    public static List<Sysparms> CheckSysParms(bool increment)
    {
        List<Sysparms> responseinfos = new List<Sysparms>();
        try
        {
            string url = "sysparms/search.do";
            string time = "";
            if (increment) { 
                time = GetSysparmsExchgTime(GlobalInfo.SID);
            }
            string data = TableDown(url, time);
            if (!string.IsNullOrWhiteSpace(data))
            {
                JObject responseinfo = (JObject)JsonConvert.DeserializeObject(data);
                if (responseinfo["rows"] != null && !string.IsNullOrWhiteSpace(responseinfo["rows"].ToString()))
                {
                    JArray objarr = (JArray)responseinfo["rows"];
                    foreach (JObject row in objarr)
                    {
                        Sysparms s = new Sysparms(row);
                        // Each downloaded parameter is tagged isServer = 1 before it is added to
                        // the result.
                        s.isServer = 1;
                        responseinfos.Add(s);
                    }
                }
            }
        }
        catch (Exception ex) {
            OperateIniFile.NotesToFile("下载系统参数表异常：" + ex.Message);
        }
        return responseinfos;
    }

    /// <summary>
    /// Sends the store's parameters to the parameter save endpoint, each with AppUpdateFlag 3 and a
    /// fresh UpdateTime. The reply is not read, so local records are not changed after the call.
    /// </summary>
    public static void UpdateParameterInfo()
    {
        List<parameterInfo> parameters = new List<parameterInfo>();
        // GetServerParameter fills the passed list in place rather than returning a new one.
        DbService.GetServerParameter(GlobalInfo.SID,parameters);
        if (parameters.Count <= 0)
        {
            return;
        }
        foreach (parameterInfo parameter in parameters) {
            parameter.AppUpdateFlag = 3;
            parameter.UpdateTime = GetNow();
        }

        try
        {
            string url = "parameter/save.do";
            string json = JsonConvert.SerializeObject(parameters);
            string insertpara = Constants.INSERTPARA;
            // This overload is called with an empty string and Constants.INSERTPARA instead of the
            // 0 used by the other uploads.
            string data = TableUpdate(url, json, "", insertpara);
        }
        catch (Exception ex)
        {
            OperateIniFile.NotesToFile("上传参数表异常" + ex.Message);
        }
    }

    /// <summary>
    /// Saves one payment method and returns a message. The message is empty on success, holds the
    /// server's "msg" values joined with "|" for rejected rows, holds a fixed text on a blank
    /// reply, or holds the exception message.
    /// </summary>
    public static string UpdatePayWay(paywayInfo pay)
    {
        string remsg = "";
        pay.UpdateTime = GetNow();
        List<paywayInfo> payWays = new List<paywayInfo>();
        payWays.Add(pay);

        try
        {
            string url = "cypayment/save.do";
            string json = JsonConvert.SerializeObject(payWays);
            string data = TableUpdate(url, json, 0);

            if (!string.IsNullOrWhiteSpace(data))
            {
                JObject responseinfo = (JObject)JsonConvert.DeserializeObject(data);
                if (responseinfo["rows"] != null && !string.IsNullOrWhiteSpace(responseinfo["rows"].ToString()))
                {
                    JArray objarr = (JArray)responseinfo["rows"];
                    int i = 0;
                    foreach (JObject row in objarr)
                    {
                        if (isSuccess(row))
                        {
                            // On success, the server ID and a cleared flag are stored through
                            // UpdatePayWayInfo; a non-numeric ID throws and its message is
                            // returned.
                            payWays [i].ID = int.Parse (row ["ID"].ToString ());
                            payWays [i].AppUpdateFlag = 0;
                            DbService.UpdatePayWayInfo (payWays [i]);
                        }else
                        {
                            // Each rejection appends its msg plus "|", so two rejections "a" and
                            // "b" give "a|b|", with a trailing separator.
                            remsg += row["msg"].ToString() + "|";
                        }
                        i++;
                    }
                }
            }else
            {
                remsg = "支付方式维护失败";
            }
        }
        catch (Exception ex)
        {
            remsg = ex.Message;
            OperateIniFile.NotesToFile("上传支付方式异常" + ex.Message);
        }
        return remsg;
    }

    /// <summary>
    /// Changes the logged-in user's password on the server through a form-style request. On success
    /// it copies the new password into the LAST_LOGIN_PW system parameter, PassWord and the local
    /// employee table. It returns an empty string on success, otherwise an error text.
    /// </summary>
    public static string UpdateUserPassword(updatePwdInfo info)
    {
        string reStr = "";
        try
        {
            Dictionary<string,string> param = new Dictionary<string,string>();
            // The employee is identified by GetLoginUserCode, so a user must be logged in before
            // this is called.
            param.Add("empnoint", GetLoginUserCode());
            param.Add("oldpass", info.oldpass);
            param.Add("password", info.password);
            string url = Constants.SERVER_URL + "employee/updatePass.do";
            string data = CyHttpRequest(url, param,0);

            if (!string.IsNullOrWhiteSpace(data))
            {
                JObject responseinfo = (JObject)JsonConvert.DeserializeObject(data);
                // Here isSuccess checks the whole reply rather than a row, because this endpoint
                // answers with a single object.
                if (isSuccess(responseinfo))
                {
                    List<Sysparms> ls = new List<Sysparms>();
                    // The three local copies are updated in this order; if one step throws, the
                    // later ones are skipped and the exception text is returned even though the
                    // server already accepted the new password.
                    Sysparms s = new Sysparms(0,Constants.LAST_LOGIN_PW,info.password.ToString());
                    ls.Add(s);
                    CompareSynVersion.UpdateSysParams(ls);
                    PassWord = info.password;
                    DbService.UpdateUserPassword(GetLoginUserCode(),info.password);
                }else
                {
                    reStr = responseinfo["msg"].ToString();
                }
            }else
            {
                reStr = "密码修改失败";
            }
        }
        catch (Exception ex)
        {
            reStr = ex.Message;
            OperateIniFile.NotesToFile("上传员工密码异常" + ex.Message);
        }
        return reStr;
    }

    /// <summary>
    /// Resets the machine's three clean-up counters and sends the record to the clear-up endpoint.
    /// It returns the SymbolCode of each rejected row joined with "|", a fixed text on a blank
    /// reply, or the exception message; an empty result means success.
    /// </summary>
    public static string UpdateMachClearUp(machInfo mach)
    {
        string remsg = "";

        // The counters are zeroed before serialization, so the server receives the cleared values
        // along with AppUpdateFlag 3 and a fresh UpdateTime.
        mach.CleanUp = 0;
        mach.CleanUp_ALL = 0;
        mach.CleanUp_YW = 0;
       
        mach.AppUpdateFlag = 3;
        mach.UpdateTime = GetNow();

        List<machInfo> lmach = new List<machInfo>();
        lmach.Add(mach);

        try
        {
            string url = "mach/clearUpMach.do";
            string json = JsonConvert.SerializeObject(lmach);
            string data = TableUpdate(url, json, 0);

            if (!string.IsNullOrWhiteSpace(data))
            {
                JObject responseinfo = (JObject)JsonConvert.DeserializeObject(data);
                if (responseinfo["rows"] != null && !string.IsNullOrWhiteSpace(responseinfo["rows"].ToString()))
                {
                    JArray objarr = (JArray)responseinfo["rows"];
                    // Only failures are reported; successful rows change nothing locally.
                    foreach (JObject row in objarr)
                    {
                        if (!isSuccess(row))
                        {
                            remsg += row["SymbolCode"].ToString() + "|";
                        }
                    }
                }
            }
            else
            {
                remsg = "机器清客失败";
            }
        }
        catch(Exception ex)
        {
            remsg = ex.Message;
            OperateIniFile.NotesToFile("上传机器清客机异常" + ex.Message);
        }
        return remsg;
    }

    /// <summary>
    /// Downloads table types. With increment true, the time comes from DbService.GetMaxUpdateTime
    /// for this same url, so each endpoint keeps its own watermark.
    /// </summary>
    public static List<tableTypeInfo> CheckTableTypeInfo(bool increment)
    {
        List<tableTypeInfo> responseinfos = new List<tableTypeInfo>();
        try
        {
            string url = "tabletype/search.do";
            string time = "";
            if (increment)
            {
                time = DbService.GetMaxUpdateTime(url);
            }
            string data = TableDown(url, time);
            // Logs GlobalInfo.CurrentState and the raw reply on every call, including when the
            // reply is blank.
            OperateIniFile.NotesToFile("下载台类数据，状态：" + GlobalInfo.CurrentState.ToString() + "，返回：" + data);
            if (!string.IsNullOrWhiteSpace(data))
            {
                JObject responseinfo = (JObject)JsonConvert.DeserializeObject(data);
                if (responseinfo["rows"] != null && !string.IsNullOrWhiteSpace(responseinfo["rows"].ToString()))
                {
                    JArray objarr = (JArray)responseinfo["rows"];
                    foreach (JObject row in objarr)
                    {
                        tableTypeInfo s = new tableTypeInfo(row);
                        responseinfos.Add(s);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            OperateIniFile.NotesToFile("下载台类数据异常" + ex.Message);
        }
        return responseinfos;
    }

    /// <summary>
    /// Follows the same flow as CheckTableTypeInfo for table records, but without logging the raw
    /// reply.
    /// </summary>
    public static List<tableInfo> CheckTableInfo(bool increment)
    {
        List<tableInfo> responseinfos = new List<tableInfo>();
        try
        {
            string url = "table/search.do";
            string time = "";
            if (increment)
            {
                time = DbService.GetMaxUpdateTime(url);
            }
            string data = TableDown(url, time);
            if (!string.IsNullOrWhiteSpace(data))
            {
                JObject responseinfo = (JObject)JsonConvert.DeserializeObject(data);
                if (responseinfo["rows"] != null && !string.IsNullOrWhiteSpace(responseinfo["rows"].ToString()))
                {
                    JArray objarr = (JArray)responseinfo["rows"];
                    foreach (JObject row in objarr)
                    {
                        tableInfo s = new tableInfo(row);
                        responseinfos.Add(s);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            OperateIniFile.NotesToFile("下载台汇总表数据异常" + ex.Message);
        }
        return responseinfos;
    }

    /// <summary>
    /// Downloads original product records, building one originalProductInfo per row; the request
    /// always carries an empty time.
    /// </summary>
    public static List<originalProductInfo> CheckOriginalProductInfo(bool increment)
    {
        List<originalProductInfo> responseinfos = new List<originalProductInfo>();
        try
        {
            string url = "original/search.do";
            string time = "";
            String data = TableDown(url, time);
            if (!string.IsNullOrWhiteSpace(data))
            {
                JObject responseinfo = (JObject)JsonConvert.DeserializeObject(data);
                if (responseinfo["rows"] != null && !string.IsNullOrWhiteSpace(responseinfo["rows"].ToString())) { 
                    JArray objarr = (JArray)responseinfo["rows"];
                    foreach (JObject row in objarr)
                    {
                        originalProductInfo info = new originalProductInfo(row);
                        responseinfos.Add(info);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            OperateIniFile.NotesToFile("下载原货商品资料异常" + ex.Message);
        }
        return responseinfos;
    }

    /// <summary>
    /// Sends the store's local database IP and port, from GetLocalDBIP and GetLocalDBPort, to the
    /// setSyn endpoint as licensePath and synPort. Exceptions from the request are not caught here.
    /// </summary>
    public static void SetServer()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("licensePath", GetLocalDBIP(GlobalInfo.SID));
        param.Add("synPort", GetLocalDBPort(GlobalInfo.SID));

        string url = Constants.SERVER_URL + "employee/setSyn.do";
        string data = CyHttpRequest(url, param, 0);
        if (!string.IsNullOrWhiteSpace(data))
        {
        }
    }
}
