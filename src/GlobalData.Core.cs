/*
 * Global using aliases let every file in the project use several other names for
 * ZalroDex.GlobalData, such as Global, LoginService or SystemInfo, all meaning the same static
 * class. This part adds the authorization window slot, which is stored as object and cast on read,
 * and four read-only names that all return SPID.
 */
global using Global = ZalroDex.GlobalData;
global using GlobalClass = ZalroDex.GlobalData;
global using GlobalVariable = ZalroDex.GlobalData;
global using LoginService = ZalroDex.GlobalData;
global using StaticMessageUtils = ZalroDex.GlobalData;
global using SystemInfo = ZalroDex.GlobalData;
global using AppConfigSetting = ZalroDex.GlobalData;

namespace ZalroDex
{
    /// <summary>
    /// 授权窗口和上级门店的其他名称
    /// </summary>
    public partial class GlobalData
    {
        /// <summary>
        /// 权限授权窗口
        /// </summary>
        private static object _UserAuthWindow;
        /// <summary>
        /// The typed setter stores a UserAuth, so the getter's cast receives that instance or null.
        /// </summary>
        public static ZalroDex.Ui.Main.UserAuth UserAuthWindow { get { return (ZalroDex.Ui.Main.UserAuth)_UserAuthWindow; } set { _UserAuthWindow = value; } }

        public static long SLOGOID => SPID;

        public static long Splitid => SPID;

        public static long CurrentSPID => SPID;

        /// <summary>
        /// 品牌（上级门店）
        /// </summary>
        public static long BrandID => SPID;

        /// <summary>
        /// 门店类型
        /// </summary>
        public static int StoreType;
    }
}
