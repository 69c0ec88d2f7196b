/*
 * Supplies the option values offered in the hardware settings drop-downs for the card reader,
 * serial parity, receipt printer, cash drawer, customer display and scale. Every option is a
 * string, numbers included, so a chosen value keeps its exact text wherever it is stored or
 * compared. Several lists repeat the same port names, but each list has its own constants, so one
 * list can change without touching another.
 */
namespace ZalroDex.Common
{
    /// <summary>
    /// 硬件设置下拉框的选项（DeviceService 使用）
    /// </summary>
    public static class commDefine
    {
        //读卡器端口
        public const string cardReaderPort_Default = "none";
        /// <summary>
        /// The option values run from "1" to "4" while the constant names count from 0, so each
        /// name's suffix is one less than its value; the default option is the text "none", not a
        /// number.
        /// </summary>
        public const string cardReaderPort0 = "1";
        public const string cardReaderPort1 = "2";
        public const string cardReaderPort2 = "3";
        public const string cardReaderPort3 = "4";

        //串口校验
        public const string serialPortParity_default = "None";
        /// <summary>
        /// These are spelled exactly as the member names of System.IO.Ports.Parity, so Enum.Parse
        /// of any of the five values yields that Parity member.
        /// </summary>
        public const string serialPortParity_odd = "Odd";
        public const string serialPortParity_even = "Even";
        public const string serialPortParity_mark = "Mark";
        public const string serialPortParity_space = "Space";

        //小票打印机端口
        public const string printerPort_Default = "非打印机模式";
        /// <summary>
        /// The default option is a descriptive text, not a port name, unlike COM1–COM8, LPT1 and
        /// LPT2.
        /// </summary>
        public const string printerPort_COM1 = "COM1";
        public const string printerPort_COM2 = "COM2";
        public const string printerPort_COM3 = "COM3";
        public const string printerPort_COM4 = "COM4";
        public const string printerPort_COM5 = "COM5";
        public const string printerPort_COM6 = "COM6";
        public const string printerPort_COM7 = "COM7";
        public const string printerPort_COM8 = "COM8";
        public const string printerPort_LPT1 = "LPT1";
        public const string printerPort_LPT2 = "LPT2";

        //钱箱端口
        public const string drawerPort_LPT1 = "LPT1";
        /// <summary>
        /// Drawer ports offer LPT1, LPT2, an option that goes through the printer, and a set of COM
        /// ports. The through-printer option is a descriptive text, not a device name.
        /// </summary>
        public const string drawerPort_LPT2 = "LPT2";
        public const string drawerPort_Printer = "LPT打印机";
        public const string drawerPort_COM1 = "COM1";
        public const string drawerPort_COM2 = "COM2";
        public const string drawerPort_COM3 = "COM3";
        public const string drawerPort_COM4 = "COM4";
        public const string drawerPort_COM6 = "COM6";
        public const string drawerPort_COM7 = "COM7";
        public const string drawerPort_COM8 = "COM8";

        //钱箱指令（十进制字节，逗号分隔）
        public const string drawerCmds_oneway = "27,112,0,60,240";
        /// <summary>
        /// Each command is a list of decimal byte values separated by commas, all within 0–255. The
        /// bidirectional text is the oneway command followed by the multidrawer command, ten values
        /// in all, so splitting on commas and parsing each part as a byte gives the bytes in order.
        /// </summary>
        public const string drawerCmds_bidirectional = "27,112,0,60,240,27,112,1,60,240";
        public const string drawerCmds_multidrawer = "27,112,1,60,240";
        public const string drawerCmds_gedaier = "16,20,1,0,5";
        public const string drawerCmds_otherBox = "27,112,48,55,121";
        public const string drawerCmds_default = "27,112,0,25,250";

        //客显型号
        public const string displayType_XYH0R6230 = "1";
        /// <summary>
        /// Display models are identified by the strings "1" to "7" in declaration order.
        /// </summary>
        public const string displayType_SLD2110L = "2";
        public const string displayType_CY6L2H = "3";
        public const string displayType_K10MM = "4";
        public const string displayType_DDXF = "5";
        public const string displayType_HD_VFD2005 = "6";
        public const string displayType_CY6L2G = "7";

        //客显金额显示方式
        public const string displayShowAmtType_OnlyShowAmount = "0";
        /// <summary>
        /// Amount display modes are the strings "0" to "2".
        /// </summary>
        public const string displayShowAmtType_ShowAmount = "1";
        public const string displayShowAmtType_AdvertisingWithNoTips = "2";

        //客显端口
        public const string displayPort_COM1up = "COM1";
        public const string displayPort_COM2up = "COM2";
        public const string displayPort_COM3up = "COM3";
        public const string displayPort_COM4up = "COM4";
        public const string displayPort_COM8up = "COM8";

        //客显波特率
        public const string displayBaudRate_9600 = "9600";
        /// <summary>
        /// Baud rates are kept as text and must be parsed to an int before they can serve as a
        /// serial port speed.
        /// </summary>
        public const string displayBaudRate_8400 = "8400";

        //电子秤
        public const string digitalScalePort_COM1 = "COM1";
        /// <summary>
        /// The scale ports are the same five COM names as the display ports: COM1 to COM4 and COM8.
        /// </summary>
        public const string digitalScalePort_COM2 = "COM2";
        public const string digitalScalePort_COM3 = "COM3";
        public const string digitalScalePort_COM4 = "COM4";
        public const string digitalScalePort_COM8 = "COM8";
        public const string digitalScaleUnit_G = "g";
        public const string digitalScaleUnit_KG = "kg";
        public const string digitalScaleUnit_LB = "t";
        /// <summary>
        /// Scale modes are descriptive Chinese texts that are matched as whole strings.
        /// </summary>
        public const string digitalScaleMode_ElectronicScale = "电子秤";
        public const string digitalScaleMode_OtherBoardCards = "其他板卡";
    }
}
