/*
 * Sends raw bytes to a Windows printer through the spooler API in winspool.drv. SendBytesToPrinter
 * walks the required nesting: open printer, start document, start page, write, then end page, end
 * document and close, undoing only the steps that succeeded. SendStringToPrinter encodes text and
 * goes through the same path.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ZalroDex.Service
{
    /// <summary>
    /// 通过 Windows 打印队列把原始数据（ESC/POS 指令）直接发给打印机
    /// </summary>
    public class RawPrinterHelper
    {
        /// <summary>
        /// Field order and Unicode layout must match DOC_INFO_1W, which StartDocPrinter reads at
        /// level 1.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public class DOCINFOW
        {
            [MarshalAs(UnmanagedType.LPWStr)] public string pDocName;
            [MarshalAs(UnmanagedType.LPWStr)] public string pOutputFile;
            [MarshalAs(UnmanagedType.LPWStr)] public string pDataType;
        }

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why a call failed.
        /// </summary>
        [DllImport("winspool.drv", EntryPoint = "OpenPrinterW", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern bool OpenPrinter(string szPrinter, out IntPtr hPrinter, IntPtr pd);

        [DllImport("winspool.drv", EntryPoint = "ClosePrinter", SetLastError = true)]
        static extern bool ClosePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "StartDocPrinterW", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern bool StartDocPrinter(IntPtr hPrinter, int level, [In, MarshalAs(UnmanagedType.LPStruct)] DOCINFOW di);

        [DllImport("winspool.drv", EntryPoint = "EndDocPrinter", SetLastError = true)]
        static extern bool EndDocPrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "StartPagePrinter", SetLastError = true)]
        static extern bool StartPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "EndPagePrinter", SetLastError = true)]
        static extern bool EndPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", EntryPoint = "WritePrinter", SetLastError = true)]
        static extern bool WritePrinter(IntPtr hPrinter, byte[] pBytes, int dwCount, out int dwWritten);

        /// <summary>
        /// 发送字节到打印机（RAW 数据类型，一个打印任务一页）
        /// </summary>
        public static bool SendBytesToPrinter(string szPrinterName, byte[] bytes)
        {
            bool bSuccess = false;
            IntPtr hPrinter;
            DOCINFOW di = new DOCINFOW();
            di.pDocName = "ZalroDex RAW Document";
            // pOutputFile stays null so output goes to the printer, and the RAW data type passes
            // the bytes through without driver rendering.
            di.pDataType = "RAW";
            if (OpenPrinter(szPrinterName.Normalize(), out hPrinter, IntPtr.Zero))
            {
                if (StartDocPrinter(hPrinter, 1, di))
                {
                    if (StartPagePrinter(hPrinter))
                    {
                        int dwWritten;
                        // The result is true only when open, start document, start page and this
                        // write all return true.
                        bSuccess = WritePrinter(hPrinter, bytes, bytes.Length, out dwWritten);
                        EndPagePrinter(hPrinter);
                    }
                    EndDocPrinter(hPrinter);
                }
                ClosePrinter(hPrinter);
            }
            return bSuccess;
        }

        /// <summary>
        /// 发送字符串到打印机（按系统 ANSI 代码页编码）
        /// </summary>
        public static bool SendStringToPrinter(string szPrinterName, string szString)
        {
            // In the ANSI code pages characters below 0x80, such as the ESC and FS control codes,
            // map to the same single bytes.
            return SendBytesToPrinter(szPrinterName, Encoding.Default.GetBytes(szString));
        }
    }
}
