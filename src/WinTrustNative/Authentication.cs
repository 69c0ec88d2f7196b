/*
 * Wraps three Win32 calls: a file's signature check through wintrust, the image path of a process
 * by id through kernel32, and the enumeration of a desktop's top-level windows through user32. The
 * three classes share no state and can be called in any order.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using NativeMemory;
using WinTrustInterop;
using WinTrustNative;

namespace ZalroDex.Utils
{
    /// <summary>
    /// 校验文件的数字签名（WinVerifyTrust）；返回 0 表示签名有效
    /// </summary>
    internal static class Authentication
    {
        /// <summary>
        /// WinVerifyTrust takes this action GUID by pointer, so each call copies it into unmanaged
        /// memory rather than passing the Guid directly.
        /// </summary>
        private static readonly Guid WintrustActionGenericVerifyV2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");

        [DllImport("wintrust.dll", ExactSpelling = true, SetLastError = false, CharSet = CharSet.Unicode)]
        private static extern uint WinVerifyTrust(IntPtr hWnd, IntPtr pgActionID, IntPtr pWinTrustData);

        [SecurityCritical]
        public static uint CSWinVerifyTrust(string fileName)
        {
            WinTrustData data = new WinTrustData(new WinTrustFileInfo(fileName, Guid.Empty));
            // Both buffers are sized with Marshal.SizeOf to match the layout that StructureToPtr
            // writes. The using blocks close only after the finally below has run, so data is
            // disposed before the buffers' handles are.
            using (UnmanagedMemoryHandle guidPtr = new UnmanagedMemoryHandle(Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid))), AllocMethod.HGlobal))
            using (UnmanagedMemoryHandle dataPtr = new UnmanagedMemoryHandle(Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WinTrustData))), AllocMethod.HGlobal))
            {
                try
                {
                    Marshal.StructureToPtr(WintrustActionGenericVerifyV2, guidPtr, false);
                    // fDeleteOld is false because a freshly allocated buffer holds no earlier
                    // structure to free.
                    Marshal.StructureToPtr(data, dataPtr, false);
                    return WinVerifyTrust(IntPtr.Zero, guidPtr, dataPtr);
                }
                finally
                {
                    // Runs whether WinVerifyTrust returns or the marshalling throws.
                    data.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// 按进程号取主模块路径（进程的 MainModule 读不到时用）
    /// </summary>
    internal class EnumProcess
    {
        public int Id;

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr OpenProcess(uint access, bool inherit, int processId);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool QueryFullProcessImageName(IntPtr process, int flags, StringBuilder name, ref int size);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        public string GetMainModuleFilepath()
        {
            // A zero handle, from a process id that is gone or that cannot be opened, gives ""
            // rather than an exception.
            IntPtr process = OpenProcess(0x1000, false, Id);
            if (process == IntPtr.Zero)
            {
                return "";
            }
            try
            {
                StringBuilder name = new StringBuilder(1024);
                // size goes in as the buffer's capacity in characters and comes back as the length
                // written. A path longer than 1024 characters makes the call fail, which also
                // gives "".
                int size = name.Capacity;
                return QueryFullProcessImageName(process, 0, name, ref size) ? name.ToString() : "";
            }
            finally
            {
                CloseHandle(process);
            }
        }
    }

    /// <summary>
    /// user32 的窗口枚举
    /// </summary>
    internal static class Win32APIHelper
    {
        /// <summary>
        /// Returning false from the callback stops the enumeration early.
        /// </summary>
        public delegate bool EnumDelegate(IntPtr hWnd, int lParam);

        [DllImport("user32.dll")]
        public static extern bool EnumDesktopWindows(IntPtr hDesktop, EnumDelegate lpEnumCallbackFunction, IntPtr lParam);
    }
}
