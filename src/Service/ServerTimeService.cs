using System;
using System.Runtime.InteropServices;

namespace ZalroDex.Service
{
    public class ServerTimeService
    {
        /// <summary>
        /// Because SetLastError is true, the Win32 error code for a false return can be read
        /// afterwards with Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "SetLocalTime", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern bool SetLocalTime(ref SYSTEMTIME time);
        /// <summary>
        /// Sequential layout with Pack=2 lays out the eight consecutive 16-bit fields the way the
        /// native SYSTEMTIME expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=2)]
        internal struct SYSTEMTIME
        {
            public ushort wYear;            //年
            public ushort wMonth;           //月
            /// <summary>
            /// This method never sets this field, so it stays 0, and wMilliseconds stays 0 as well.
            /// </summary>
            public ushort wDayOfWeek;       //周几
            public ushort wDay;             //日
            public ushort wHour;            //时
            public ushort wMinute;          //分
            public ushort wSecond;          //秒
            public ushort wMilliseconds;    //毫秒

        }

        public static bool SetLocalTimeByStr(string timestr)
        {
            bool Result = false;
            SYSTEMTIME sTime = new SYSTEMTIME();
            // After trimming, the input must hold at least 14 digits in
            // year-month-day-hour-minute-second order. Null, shorter or non-numeric input throws
            // here or below, outside the try, so the exception reaches the caller.
            string s = timestr.Trim();
            sTime.wYear = Convert.ToUInt16(s.Substring(0, 4));
            sTime.wMonth = Convert.ToUInt16(s.Substring(4, 2));
            sTime.wDay = Convert.ToUInt16(s.Substring(6, 2));
            sTime.wHour = Convert.ToUInt16(s.Substring(8, 2));
            sTime.wMinute = Convert.ToUInt16(s.Substring(10, 2));
            sTime.wSecond = Convert.ToUInt16(s.Substring(12, 2));
            try
            {
                // This returns false when the OS rejects the values.
                Result = ServerTimeService.SetLocalTime(ref sTime);
            }
            catch (Exception e)
            {
                Console.WriteLine("失败" + e.Message);
            }
            // False means the call failed or threw.
            return Result;
        }
    }
}
