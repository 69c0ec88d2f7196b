/// <summary>
/// 业务服务用到的常量
/// </summary>
public static partial class Constants
{
    /// <summary>
    /// H5 收银单的桌台名前缀
    /// </summary>
    public static string H5OrderTableName = "H5";

    /// <summary>
    /// 服务器未返回新ID时的值（同 isSuccess 的成功码）
    /// </summary>
    public static string RESULT_SUCCESS = "00";

    /// <summary>
    /// 热销商品查询参数
    /// </summary>
    public static string QUERY_MINDATE = "mindate";
    public static string QUERY_MAXDATE = "maxdate";
    public static string QUERY_COUNT = "count";

    /// <summary>
    /// 外卖座位表
    /// </summary>
    public static string deliver_seat = "deliver_seat";
    public static string UpdateDataFail = "更新数据失败";

    /// <summary>
    /// 扫码支付结果中的成功标志和流水号标记
    /// </summary>
    public static string Success = "SUCCESS";
    /// <summary>
    /// The marker includes the equals sign, so the serial number is the text right after it in a
    /// key=value reply. SUCCESS is uppercase and compares as written.
    /// </summary>
    public static string PaySerialNumber = "serialnumber=";

    /// <summary>
    /// 付款码前两位：微信、支付宝
    /// </summary>
    public const string PAY_WECHAT_DYNAMIC_ID = "10";
    /// <summary>
    /// WeChat prefixes are the eight consecutive strings "10" to "17", matched against the first
    /// two characters of a pay code; for example, a code starting "13" matches
    /// PAY_WECHAT4_DYNAMIC_ID.
    /// </summary>
    public const string PAY_WECHAT2_DYNAMIC_ID = "11";
    public const string PAY_WECHAT3_DYNAMIC_ID = "12";
    public const string PAY_WECHAT4_DYNAMIC_ID = "13";
    public const string PAY_WECHAT5_DYNAMIC_ID = "14";
    public const string PAY_WECHAT6_DYNAMIC_ID = "15";
    public const string PAY_WECHAT7_DYNAMIC_ID = "16";
    public const string PAY_WECHAT8_DYNAMIC_ID = "17";
    /// <summary>
    /// Alipay prefixes are "25" to "32", so codes starting "18" to "24", or "33" and up, match
    /// neither list; for example, "28…" is Alipay and "20…" is neither.
    /// </summary>
    public const string PAY_ALIPAY_DYNAMIC_ID = "25";
    public const string PAY_ALIPAY2_DYNAMIC_ID = "26";
    public const string PAY_ALIPAY3_DYNAMIC_ID = "27";
    public const string PAY_ALIPAY4_DYNAMIC_ID = "28";
    public const string PAY_ALIPAY5_DYNAMIC_ID = "29";
    public const string PAY_ALIPAY6_DYNAMIC_ID = "30";
    public const string PAY_ALIPAY7_DYNAMIC_ID = "31";
    public const string PAY_ALIPAY8_DYNAMIC_ID = "32";
}
