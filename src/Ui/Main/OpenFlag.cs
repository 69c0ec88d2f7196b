/*
 * Holds "1", the string that marks a parameter switch as on.
 */
namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 参数开关的取值
    /// </summary>
    public static class OpenFlag
    {
        public static string OpenStr = "1";
    }
}
