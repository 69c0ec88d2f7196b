/*
 * Declares two interop structs that mirror the Win32 COPYDATASTRUCT layout.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Management;
using ZalroDex.Controls;
using ZalroDex.Utils;
using System.Resources;
using log4net.Repository;
using log4net;
using System.Windows.Threading;
using System.Speech.Synthesis;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// PosMain.xaml 的交互逻辑
    /// </summary>
    public partial class PosMain : NewWindow
    {
        #region 外部调用

        /// <summary>
        /// Sequential layout keeps the fields in declaration order, so native code finds the
        /// pointer, count and string at the expected offsets.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct Win32Message
        {
            public IntPtr dwData;
            public int cbData;
            /// <summary>
            /// Marshals the string as a pointer to a null-terminated ANSI buffer.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        };

        /// <summary>
        /// C# structs default to sequential layout, so this matches Win32Message without the
        /// attribute.
        /// </summary>
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        };

        #endregion
    }
}
