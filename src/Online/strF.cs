/*
 * Names the local member table, its key column and its current-balance column.
 */
namespace ZalroDex.Online
{
    /// <summary>
    /// 本地会员表的表名和字段名
    /// </summary>
    public static class strF
    {
        public const string str_table_name = "memberInfo";
        public const string str_table_id = "ID";
        public const string str_table_myMoney = "NowMoney";
    }
}
