namespace ZalroDex.Service
{
    /// <summary>
    /// 支付状态
    /// </summary>
    public enum EnumNorvaNoStatus
    {
        /// <summary>
        /// Values are not consecutive, so stored or transmitted codes must keep these exact
        /// numbers; reordering members would change persisted states.
        /// </summary>
        Paying = 0,
        PayOK = 2,
        PayFail = 8,
        /// <summary>
        /// Refund states 10 to 12 follow the payment states, so a range test above PayFail means a
        /// refund is involved.
        /// </summary>
        Refunding = 10,
        RefundOK = 11,
        RefundFail = 12,
    }

    /// <summary>
    /// 单据类型
    /// </summary>
    public enum EnumMasterBillType
    {
        /// <summary>
        /// Bill types start at 1, so a default zero value matches no member.
        /// </summary>
        GeneralSheet = 1,
        BarCodeSheet = 2,
        TakeOutSheet = 3,
    }

    /// <summary>
    /// 打印单类型
    /// </summary>
    public enum EnumPrintSheetType
    {
        ProductChgSheet = 1,
        RefundSheet = 2,
        RePrintSheet = 3,
        TableHangSheet = 4,
        TableOrderSheet = 5,
        AddProductSheet = 6,
        HurryPrint = 7,
        TableChgSheet = 8,
    }

    /// <summary>
    /// 系统日志类型
    /// </summary>
    public enum EnumSystemLogType
    {
        /// <summary>
        /// Only one log type is defined, and its value 11 must match existing log records.
        /// </summary>
        MemberRecharge = 11,
    }

    /// <summary>
    /// 交班打印类型
    /// </summary>
    public enum EnumTypeHandOverPrn
    {
        Type = 0,
        ProductByPrint = 1,
    }

    /// <summary>
    /// 打印机状态
    /// </summary>
    public enum EnumPrinterStatus
    {
        Normal,
        Exception,
    }

    /// <summary>
    /// 是否
    /// </summary>
    public enum EnumYesNo
    {
        No = 0,
        Yes = 1,
    }

    /// <summary>
    /// 明细打印标志（MealOrderService.UpdateDetail 的 upFlag）：1挂起菜，2点菜
    /// </summary>
    public enum BillPrintFlagEnum
    {
        HangDish = 1,
        CallDish = 2,
    }

    /// <summary>
    /// 金额处理方式（系统参数 AmountHandle）
    /// </summary>
    public enum EnumAmountHandle
    {
        NoHandle = 0,
        MoLing = 1,
        Round = 2,
        Ceil = 3,
    }

    /// <summary>
    /// 金额处理位数（系统参数 AmountHandleDetail）
    /// </summary>
    public enum EnumAmountHandleDetail
    {
        Jiao = 0,
        Yuan = 1,
        ShiYuan = 2,
    }

    /// <summary>
    /// 餐台模式（系统参数 SHOW_TABLE_MODE）：1 主机餐台，餐台、沽清等语句经 SqlDbUtils 送主机（SQL Server）；
    /// 0 本机，语句经 DbUtils 写本地库；2 扫码点餐
    /// </summary>
    public enum ShowTableMode
    {
        query = 0,
        Sqlite = 1,
        Chuqian = 1,
        GQDishTime = 1,
        AppOrder = 2,
    }

    /// <summary>
    /// 扫码类型（系统参数 ScanCodeType）
    /// </summary>
    public enum ScanCodeType
    {
        check = 0,
    }

    /// <summary>
    /// 餐台服务费方式（tableInfo.ServiceFlag，见 BaseService.GetTableServiceFlagList）
    /// </summary>
    public enum TableServiceFlag
    {
        Amt = 1,
        Table = 2,
        Hour1 = 3,
        HourAddAmt = 4,
    }

    /// <summary>
    /// 会员优惠方式（memberTypeInfo.PrefeType）
    /// </summary>
    public enum PefeType
    {
        Price = 1,
        Discount = 2,
    }

    /// <summary>
    /// 上传标志
    /// </summary>
    public enum UPFlag
    {
        NoAction = 0,
    }

    /// <summary>
    /// 外卖标志；取餐状态
    /// </summary>
    public enum ToGoFlag
    {
        NoAction = 0,
        TakeOut = 1,
        Booking = 0,
        HadTake = 1,
    }

    /// <summary>
    /// 交班标志
    /// </summary>
    public enum HandOver
    {
        NoAction = 0,
    }

    /// <summary>
    /// 账单支付状态
    /// </summary>
    public enum PayStatus
    {
        HadPay = 1,
    }

    /// <summary>
    /// 销售类型：1销售，2退单
    /// </summary>
    public enum SaleType
    {
        FastFood = 1,
    }

    /// <summary>
    /// 账单类型
    /// </summary>
    public enum BillType
    {
        Mix = 0,
    }

    /// <summary>
    /// 外卖类型（saleMasterInfo.TakeOut）：4 为 H5 收银，按堂食打印
    /// </summary>
    public enum TakeOutType
    {
        H5Cashier = 4,
    }

    /// <summary>
    /// 同步的系统表
    /// </summary>
    public static class SystemTableEnum
    {
        public const string HOT_SALE_PROUDCT = "t_product_hot";
    }

    /// <summary>
    /// 交易类型：销售、退货
    /// </summary>
    public enum tradetype
    {
        sale,
        retreat,
    }

    /// <summary>
    /// 库存单据类型（1入库，2出库，3盘点）和日志前缀
    /// </summary>
    public static class CYCloudStrings
    {
        public const string SHEET_STOCK_IN = "1";
        public const string SHEET_STOCK_OUT = "2";
        public const string SHEET_STOCK_PD = "3";
        public const string QUERY_LOG = "查询出错：";
    }
}
