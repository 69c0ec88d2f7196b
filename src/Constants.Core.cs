/// <summary>
/// 本地数据库语句的公共片段、日志前缀和参数值。
/// </summary>
public static partial class Constants {
    public static string BASE_QUERY_SQL = "SELECT *";
    /// <summary>
    /// The leading space lets this be appended directly after a previous condition without adding a
    /// separator.
    /// </summary>
    public static string BASE_QUERY_WHERE = " and";
    /// <summary>
    /// UPDATE_SQL and DELETE_SQL end with a space so a table name can follow directly; for example,
    /// DELETE_SQL + "t" gives "DELETE FROM t".
    /// </summary>
    public static string UPDATE_SQL = "UPDATE ";
    public static string DELETE_SQL = "DELETE FROM ";
    /// <summary>
    /// This is a SQLite SET fragment that stores the current local time as text in UpdateTime, so
    /// it goes after SET in an update statement.
    /// </summary>
    public static string BASE_UPDATE_atom = "UpdateTime = datetime('now','localtime')";
    /// <summary>
    /// GenPayWayCode 取不到编号时返回的标记
    /// </summary>
    public static string OP_INSERT = "insert";
    public static string NOTESNAME = "DbService:";
    /// <summary>
    /// 交班打印全部商品/分类的默认值
    /// </summary>
    public static string Normal = "1";
    public static string HandOverPrintMasterID = "HandOverPrintMasterID";
    public static string NorvaNo_URI = "";
}
