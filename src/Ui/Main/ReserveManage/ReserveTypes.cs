/*
 * Holds fixed Chinese strings for reservation customer types and sex; the fields are public and
 * static, so they are shared by all callers.
 */
namespace ZalroDex.Ui.Main.ReserveManage
{
    /// <summary>
    /// 预订客户类型（t_reserve_master_Model.custtype 的取值）
    /// </summary>
    public static class Constant
    {
        public static string[] CustTypes = { "零售", "会员", "团体" };
    }

    /// <summary>
    /// 性别（t_reserve_master_Model.sex 的取值）
    /// </summary>
    public static class SexType
    {
        public static string Male = "男";
        public static string Female = "女";
    }
}
