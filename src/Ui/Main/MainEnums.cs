namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// Zero is Normal, so an unset field reads as Normal.
    /// </summary>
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

    /// <summary>
    /// Members name what a permission check reads, a flag or a limit.
    /// </summary>
    public enum EnumUserAuth
    {
        Permission = 0,
        MinDiscount = 1,
        MaxDecAmt = 2,
    }
}
