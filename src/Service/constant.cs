namespace ZalroDex.Service
{
    /// <summary>
    /// 小票打印机端口设置（SysParainfo.PrinterPort）中的取值
    /// </summary>
    public static class constant
    {
        /// <summary>
        /// 不接打印机
        /// </summary>
        public const string PrinterNoneOption = "非打印机模式";

        /// <summary>
        /// 端口名含 lpt（小写比较）时走 Windows 打印队列
        /// </summary>
        public const string PrinterLPT = "lpt";

        public const string PrinterUSB = "usb";

        /// <summary>
        /// 网络打印机（9100 端口）
        /// </summary>
        public const string PrinterNetPrintAPI = "网络打印机";
    }
}
