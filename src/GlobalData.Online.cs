global using PosGlobal = ZalroDex.GlobalData;
global using GlobalVirableMdl = ZalroDex.GlobalData;
global using AppState = ZalroDex.GlobalData;
global using MyCommonMethods = ZalroDex.GlobalData;

using ZalroDex.Ui.Main;

namespace ZalroDex
{
    /// <summary>
    /// 与服务器同步时用到的会话值
    /// </summary>
    public partial class GlobalData
    {
        /// <summary>
        /// 桌台界面（条码桌台结账）
        /// </summary>
        public static TableMain MainPage => tableMain;

        /// <summary>
        /// 库存预警级别
        /// </summary>
        public static int WarnLevel;

        /// <summary>
        /// 当前服务员，非 0 时上传单据用它替换单据的服务员
        /// </summary>
        public static int serveid;

        /// <summary>
        /// 当前状态（写入同步日志）
        /// </summary>
        public static string CurrentState = "";

        /// <summary>
        /// 退出程序
        /// </summary>
        public static void Exit()
        {
            System.Windows.Application.Current.Shutdown();
        }
    }
}
