using ZalroDex.Entity;

namespace ZalroDex
{
    /// <summary>
    /// 当前会话：登录门店、系统参数和打开的窗口
    /// </summary>
    public partial class GlobalData
    {
        /// <summary>
        /// 登录门店
        /// </summary>
        public static long SID;

        /// <summary>
        /// 上级门店
        /// </summary>
        public static long SPID;

        /// <summary>
        /// 系统参数，由 ParaSetService.GetParaSet 按登录门店填入
        /// </summary>
        public static parainfo SysParainfo = new parainfo();
    }
}

namespace AppContext
{
    /// <summary>
    /// The session under the name some files use.
    /// </summary>
    public class CurrentSession : ZalroDex.GlobalData
    {
    }
}

