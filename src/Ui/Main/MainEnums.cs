/*
 * Declares enums used as mode and choice selectors for screens, reports, member and takeout flows,
 * and settlement inputs. Most count up from zero implicitly, so a default field holds the first
 * member; the explicit ones line up with numeric codes used elsewhere, such as stock sheet and
 * payment status codes.
 */
namespace ZalroDex.Ui.Main
{
    public enum EnumChooseMaterialType
    {
        Normal = 0,
        Storage = 1,
        Product = 2,
    }

    /// <summary>
    /// 商品促销类型
    /// </summary>
    public enum EnumPromotionMgmtType
    {
        SpecPrice = 0,
        X2X = 1,
        FullCut = 2,
    }

    public enum EnumStockMgmtType
    {
        /// <summary>
        /// In, Out and Pd are 1, 2 and 3, the same digits as the CYCloudStrings stock sheet codes,
        /// so (int)Out as a string is "2".
        /// </summary>
        Search = 0,
        In = 1,
        Out = 2,
        Pd = 3,
        Flow = 4,
    }

    public enum EnumTableDaTaiType
    {
        Founding = 0,
        UpdatePerson = 1,
    }

    public enum EnumUserAuth
    {
        Permission = 0,
        MinDiscount = 1,
        MaxDecAmt = 2,
    }

    public enum EnumDiscount
    {
        PosMain,
        Payment,
        EatInPayment,
    }

    public enum EnumHandOverType
    {
        Current,
        History,
        SaleCount,
    }

    public enum EnumMemberOperType
    {
        Add,
        Edit,
        Issue,
        Search,
    }

    public enum EnumMemberMgmtType
    {
        General,
        Type,
        Gift,
        CardStatus,
        Setting,
    }

    public enum EnumWinMemberRead
    {
        PosMainInputMember,
        PayByMember,
        FastPayByMember,
        TempPayByMember,
        InputNewMember,
    }

    /// <summary>
    /// 会员卡状态（CardStatus：0未发卡，1正常，2挂失，3注销）
    /// </summary>
    public enum EnumMemberState
    {
        /// <summary>
        /// Only the normal state is named; casting 0, 2 or 3 gives an unnamed value, and the
        /// default of 0 is not GOON.
        /// </summary>
        GOON = 1,
    }

    public enum EnumProductFunc
    {
        General,
        Spec,
        Suit,
        Memo,
    }

    public enum EnumReportType
    {
        Sale,
        Refund,
        Flow,
        HandOver,
        Member,
        MemberIssue,
        Cargo,
        ServiceAmt,
    }

    public enum EnumSettle
    {
        DecAmount,
        Discount,
        Number,
        MemberReturnAmt,
        TableNo,
        PriceChange,
        EditNumFlag,
        CurProductPrice,
        SuitProductNums,
        TableRefundProduct,
        InputAccount,
        Favourable,
        MemoQty,
        TableProductChangeQty,
    }

    public enum EnumTableFoundingType
    {
        /// <summary>
        /// Implicit values 0 and 1 equal EnumTableDaTaiType's Founding and UpdatePerson, so casts
        /// between them map name to name.
        /// </summary>
        Founding,
        UpdatePerson,
    }

    public enum EnumTalbeUnionType
    {
        Add,
        Reserve,
        Union,
    }

    public enum EnumToGoNumber
    {
        Address,
        Mobile,
    }

    public enum EnumToGoMgmtType
    {
        Query,
        Settle,
    }

    public enum EnumRemarkType
    {
        DefAddress,
        ToGoReturn,
    }

    /// <summary>
    /// 支付平台的交易状态（与 EnumNorvaNoStatus 同值）
    /// </summary>
    public enum EnumPaymentStatus
    {
        /// <summary>
        /// EnumNorvaNoStatus refund states 10, 11 and 12 have no counterpart here; casting them
        /// yields unnamed values.
        /// </summary>
        init = 0,
        success = 2,
        fail = 8,
    }
}
