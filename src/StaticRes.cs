/// <summary>
/// 连锁服务器接口路径（接在 SERVER_URL 之后）、参数名和日志文字
/// </summary>
public static class StaticRes
{
    // 接口
    public static string queryBillnoYNRefund = "ashx/queryBillnoYNRefund.ashx";
    /// <summary>
    /// These are writable static fields, not const, so code can reassign them at run time; paths
    /// here have no leading slash, unlike postURL and OEMInfoCtrl below.
    /// </summary>
    public static string GetSMSCode = "ashx/GetSMSCode.ashx";
    public static string InsertAppLog = "ashx/InsertAppLog.ashx";
    public static string GetMemberTodaySaleCount = "ashx/GetMemberTodaySaleCount.ashx";
    public static string GetMaxProductCode = "ashx/GetMaxProductCode.ashx";
    public static string WXClearTablePro = "ashx/WXClearTablePro.ashx";
    public static string postURL = "/ashx";
    public static string OEMInfoCtrl = "/OEM/GetOEMInfo.ashx";
    /// <summary>
    /// A bare name with no ashx path or extension.
    /// </summary>
    public static string DeliverSeatInfo = "DeliverSeatInfo";
    // 参数名和返回键
    public static string Billno = "billno";
    public static string rramt = "rramt";
    public static string Phone = "phone";
    public static string Code = "code";
    public static string LogInfo = "loginfo";
    public static string MemberID = "memberid";
    public static string OEMID = "oemid";
    public static string tableid = "tableid";
    public static string info = "info";
    /// <summary>
    /// Status is capitalised while the other keys are lowercase; keep the exact case.
    /// </summary>
    public static string Status = "Status";
    public static string success = "success";
    public static string y = "Y";
    /// <summary>
    /// Includes a leading space and a trailing colon, so it is joined into text as is.
    /// </summary>
    public static string SID = " SID:";
    /// <summary>
    /// 36 characters: the lowercase letters then the digits; RandomDicUper holds the 26 capitals.
    /// </summary>
    public static string RandomDicLower = "abcdefghijklmnopqrstuvwxyz0123456789";
    public static string RandomDicUper = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
    // 日志
    public static string queryBillnoYNRefundError = "查询单据是否退款出错：";
    /// <summary>
    /// Log prefixes end in a full-width colon.
    /// </summary>
    public static string SynDataError = "同步数据出错：";
    public static string InsertServerLogError = "插入服务端日志出错：";
    public static string checktablesError = "下载配送座位出错：";
    public static string HttpRequestError = "请求出错：";
}

/// <summary>
/// 服务器表名
/// </summary>
public static class ConstantMember
{
    public static string typeDsc = "typeDscInfo";
    public static string ChargeScopeTable = "memberReChargeScopeInfo";
}

/// <summary>
/// 按版本同步的服务器表名（枚举名即表名）
/// </summary>
public enum FtSynVersionColumn
{
    /// <summary>
    /// ToString on a value gives the member name, so renaming a member changes the table it names.
    /// </summary>
    suitproduct,
    user,
    membertype,
    member,
    payway,
    togoaddress,
    product
}

/// <summary>
/// 机器信息、库存预警上传的表名和返回键
/// </summary>
public static class Ajax
{
    public static class TableName
    {
        public static string machineInfo = "machineInfo";
        public static string productQty = "productQty";
    }

    /// <summary>
    /// RecordSet's value is data, not RecordSet.
    /// </summary>
    public static string RecordSet = "data";
    public static string success = "success";
    public static string id = "id";
}
