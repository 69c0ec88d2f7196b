namespace ZalroDex.Service
{
    /// <summary>
    /// 打印单据类型（MakeTickInfo：1 消费单，2 厨打单，3 结账单，4 标签）
    /// </summary>
    public enum EnumDataSource
    {
        ConsumDoc = 1,
        KTDoc = 2,
        RecieptDoc = 3,
        LabelDoc = 4,
    }

    /// <summary>
    /// 打印模板区域（prn_report_area_type：1 表头，2 表体，3 表尾）
    /// </summary>
    public enum EnumRepPartType
    {
        Head = 1,
        Middle = 2,
        End = 3,
    }

    /// <summary>
    /// 打印模板类型（同 _prn_user_rep_library.rep_type）
    /// </summary>
    public enum PrnRepType
    {
        EnumBQD = 4,
        EnumJZD = 5,
        EnumKTD = 6,
        EnumCDD = 7,
    }

    /// <summary>
    /// 客显灯（ESC s n 的 n）
    /// </summary>
    public enum PoleDisplayType
    {
        Price = 1,
        Total = 2,
        Payment = 3,
        Change = 4,
    }
}
