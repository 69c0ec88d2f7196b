/// <summary>
/// 收银界面用到的提示文字和参数。
/// </summary>
public static partial class Constants
{
    /// <summary>
    /// 小数点键，不能作为金额的第一位
    /// </summary>
    public static string COMFIRM_PRICE_NOT_USE = ".";
    /// <summary>
    /// MESSAGE_CT_1 and MESSAGE_CT_3 are prompt texts, and MESSAGE_CT_2 between them is the generic
    /// caption.
    /// </summary>
    public static string MESSAGE_CT_1 = "当前会员有储值余额，是否使用会员储值支付？";
    public static string MESSAGE_CT_2 = "信息提示";
    public static string MESSAGE_CT_3 = "当前会员储值余额不足";
    /// <summary>
    /// 会员退卡选择付款方式：由选择窗口自己保存所选方式
    /// </summary>
    public static string METHODFOR_MEMBER_SELLPAY = "CashierPages";
    /// <summary>
    /// 扫码收款来源（Alipay 窗口的 PayFrom）
    /// </summary>
    public const string PAY_BILLRECHARGE = "会员充值";
    /// <summary>
    /// Sources are told apart by their Chinese text, not by the constant name. PAY_MEMBERRECHARGE
    /// holds the deposit-payment text and PAY_BILLRECHARGE holds the member-recharge text, so pick
    /// a constant by its value.
    /// </summary>
    public const string PAY_MEMBERRECHARGE = "订金支付";
    public const string PAY_CONTRACTCHARGE = "合同充值";
    public const string PAY_SALECAST = "销售收款";
    /// <summary>
    /// 付款码识别出的付款方式（PaymentService.CheckPayWay 的返回值）
    /// </summary>
    public const string QJ_PAYWAY_ZFB = "AL";
    /// <summary>
    /// The two-letter codes are "AL" for Alipay and "WX" for WeChat.
    /// </summary>
    public const string QJ_PAYWAY_WX = "WX";
    public static string PayPleaseInput = "请输入付款码";
    public static string PaymentPayCodeErrorWarning = "付款码错误，请重新扫码";
}
