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
}
