/*
 * The deadline uses local wall-clock time, so changing the system clock shifts it; zero or
 * negative seconds time out at once.
 */
using System;

namespace ZalroDex.Service
{
    /// <summary>
    /// 超时判断：创建时开始计时，超过指定秒数后 isTimeOut 返回 true
    /// </summary>
    public class TimeOutService
    {
        private DateTime endTime;

        public TimeOutService(int seconds)
        {
            endTime = DateTime.Now.AddSeconds(seconds);
        }

        public bool isTimeOut()
        {
            return DateTime.Now >= endTime;
        }
    }
}
