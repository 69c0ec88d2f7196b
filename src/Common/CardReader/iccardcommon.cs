using System.Runtime.InteropServices;

namespace ZalroDex
{
    /// <summary>
    /// IC 卡读卡器通用接口（读卡器驱动 DLL，随读卡器安装）
    /// </summary>
    public static class iccardcommon
    {
        /// <summary>
        /// 读卡器驱动 DLL（iccardcommon 与 mifareone 共用）
        /// </summary>
        public const string DllName = "mwrf32.dll";

        /// <summary>
        /// 打开读卡器，port 从 0 起，返回设备句柄（小于 0 为失败）
        /// </summary>
        [DllImport(DllName)]
        public static extern int rf_init(short port, int baud);

        [DllImport(DllName)]
        public static extern short rf_exit(int icdev);

        [DllImport(DllName)]
        public static extern short rf_beep(int icdev, ushort msec);

        [DllImport(DllName)]
        public static extern short rf_reset(int icdev, ushort msec);

        /// <summary>
        /// 寻卡并返回卡序列号，返回 0 为成功
        /// </summary>
        [DllImport(DllName)]
        public static extern short rf_card(int icdev, byte mode, out uint snr);
    }

    /// <summary>
    /// M1 卡操作（同一驱动 DLL）
    /// </summary>
    public static class mifareone
    {
        [DllImport(iccardcommon.DllName)]
        public static extern short rf_reset(int icdev, ushort msec);

        [DllImport(iccardcommon.DllName)]
        public static extern short rf_request(int icdev, byte mode, out ushort tagtype);

        [DllImport(iccardcommon.DllName)]
        public static extern short rf_anticoll(int icdev, byte bcnt, out uint snr);
    }
}
