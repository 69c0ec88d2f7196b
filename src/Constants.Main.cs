/// <summary>
/// 收银界面、桌台界面的提示文字和常量
/// </summary>
public static partial class Constants
{
    /// <summary>
    /// A text flag "1" for true; because it is compared as text, "1 " or "true" would not match.
    /// </summary>
    public static string CMD_TRUE = "1";
    public static string Price = "单价";
    public static string PayFail = "支付失败：";
    public static string PaymentWarning = "请先结算当前账单";
    public static string CannotEditOrder = "已下单的菜品不能修改";
    public static string LimitWarning = "有限量促销，不能修改数量";
    public static string DishUnIsOrder = "菜品还未下单";
    public static string PresentProdWarning = "赠送的菜品不能操作";
    public static string MemberClearWarning = "确定清除会员吗？";
    public static string BarCodeCannotScan = "条码不能识别";
    public static string ManualStockIn = "手工入库";
    public static string PRODUCTISGU = "商品已估清";
    public static string CHOOSECALCMENU = "请选择要组成临时套餐的菜品";
    public static string CHOOSEHAVESUITMENU = "账单中没有套餐商品";
    /// <summary>
    /// SUITPRODUCTSTRING, ADDTEMPSUITPRODUCT and ZHIPANPRODUCT end in a full-width colon, and
    /// ZhiPanNumber starts with a full-width comma, so each one reads as a prefix or joiner placed
    /// before a value.
    /// </summary>
    public static string SUITPRODUCTSTRING = "临时套餐明细数：";
    public static string ADDTEMPSUITPRODUCT = "加入临时套餐：";
    public static string ZHIPANPRODUCT = "智盘加菜：";
    public static string ZhiPanNumber = "，数量：";
    public static string TABLENAMEPRODUCTCODEMEMBERID = "桌台/商品编码/会员号：";
    public static string ShortCutChangeDataClick = "桌台界面强制更新资料";
    public static string TableSettleErrorSaleId = "桌台没有开台单，不能结账";
    public static string TableSettleErrorTableId = "桌台信息有误，不能结账";

    /// <summary>
    /// 桌台状态：退菜已确认、未打印的桌台
    /// </summary>
    public enum TableStatus
    {
        /// <summary>
        /// This is the only member, with the explicit value 6. Other status numbers have no name
        /// here, and the number is what an int status is compared against.
        /// </summary>
        refund_not_print = 6,
    }
}
