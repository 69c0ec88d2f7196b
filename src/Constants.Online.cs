/// <summary>
/// 与连锁服务器通讯用到的参数名、接口路径和提示文字。
/// </summary>
public static partial class Constants {
    public static string POSPAYMachineSid = "0";
    public static string INSERTPARA = "insert";
    /// <summary>
    /// A single line feed only, with no carriage return.
    /// </summary>
    public static string wrapTag = "\n";
    public static string NetworkError = "Network error";
    public static string NetworkErrorCh = "网络连接失败";
    /// <summary>
    /// This format gives 14 digits with no separators and 24-hour hours (HH). Because the width is
    /// fixed and the most significant part comes first, such values sort in time order as plain
    /// strings.
    /// </summary>
    public static string datetimeFormatTrim = "yyyyMMddHHmmss";
    public static string Exception_Return_Empty = "服务器返回为空";

    // 服务器返回数据的键
    public static string APP_DATASET_RESULTKEY = "data";
    public static string APP_DATASET_VERSIONKEY = "forcedata";
    public static string APP_DATASET_VERTYPEKEY = "vertype";
    public static string APP_DATASET_NEMASTERID = "newid";
    public static string APP_DATASET_MSG = "msg";
    // 提交参数名
    public static string APP_DATASET_TABLEID = "tableid";
    public static string APP_DATASET_ADDJUDGE = "add";
    public static string APP_DATASET_LIST = "list";
    public static string APP_DATASET_SCONTENT = "scontent";
    public static string APP_DATASET_CODE = "code";
    public static string APP_DATASET_NAME = "name";
    public static string APP_DATASET_BILLNO = "billno";
    public static string APP_DATASET_AMOUNT = "rramt";
    /// <summary>
    /// Boolean flags are sent as the texts "1" and "0" rather than true and false.
    /// </summary>
    public static string APP_TURE_VALUE = "1";
    public static string APP_FALSE_VALUE = "0";
    /// <summary>
    /// Update kinds are "1" for optional and "2" for forced. "1" is also the text of
    /// APP_TURE_VALUE, so only the key it is read from tells which meaning applies.
    /// </summary>
    public static string APP_UPDATE_OPTIONAL = "1";
    public static string APP_UPDATE_FORCE = "2";

    public static string SERVER_PARAM_KEY = "key";
    public static string SERVER_PARAM_OPID = "opid";
    public static string SERVER_PARAM_VERSIONCODE = "vcode";

    // 接口路径（接在 SERVER_URL 之后）
    public static string SERVER_API_GET_REQUEST_INFO = "ashx/GetRegistByInfo.ashx";
    /// <summary>
    /// The paths have no leading slash, so joining one to SERVER_URL by plain concatenation gives a
    /// valid address only when SERVER_URL ends with "/"; for example, such a base plus this path
    /// ends in "/ashx/GetAllVersion.ashx".
    /// </summary>
    public static string SERVER_API_GET_ALL_VERSION = "ashx/GetAllVersion.ashx";
    public static string SERVER_API_GET_VERSION = "ashx/GetVersion.ashx";
    public static string SERVER_API_UPDATE_OPERATOR_VER = "ashx/UpdateOperatorVer.ashx";
    public static string SERVER_API_DELETESALETEMP = "ashx/DeleteSaleTemp.ashx";
    public static string SERVER_API_GETPYMLIST = "ashx/GetPYMList.ashx";
    public static string SERVER_API_GETPYM = "ashx/GetPYM.ashx";
    public static string SERVER_API_UPDATE_SALETEMP_PAYCOUNT = "ashx/UpdateSaleTempPayCount.ashx";
    public static string SERVER_API_QUERY_DUP_PRODUCT = "ashx/QueryDupProduct.ashx";
    public static string SERVER_API_QUERY_PRINT_MASTER_BILLNO = "ashx/QueryMasterByBillno.ashx";
}
