/*
 * Turns the current moment into report date ranges. Flag values 1 to 9 select today, yesterday,
 * this or last Monday-to-Sunday week, this or last month, this or last quarter, or this year.
 * GetReportDate moves the reference day back when the store's start time has not been reached yet,
 * and it uses store-specific times from clsLogin and BaseService for the bounds.
 * GetDayilyReportDate uses plain calendar days instead. Both call the static boundary helpers,
 * which all return dates at midnight, and both write date-plus-time strings into their ref
 * parameters.
 */
using System;

using ZalroDex.Common;



namespace ZalroDex.Service
{
    public class ReportDateService
    {
        /// <summary>
        /// Converts DayOfWeek (Sunday = 0) into the number of days since Monday: Sunday becomes 6
        /// and the other days subtract 1. A Wednesday (3) steps back 2 days, and a Sunday steps
        /// back 6.
        /// </summary>
        public static DateTime GetWeekFirstDayMon(DateTime datetime)
        {
            //星期一为第一天 00:00:00开始 
            int weeknow = Convert.ToInt32(datetime.DayOfWeek);

            //因为是以星期一为第一天 ，所以要判断weeknow等于0时，要向前推6天。
            weeknow = (weeknow == 0 ? (7 - 1) : (weeknow - 1));
            int daydiff = (-1) * weeknow;

            //本周第一天
            string FirstDay = datetime.AddDays(daydiff).ToString("yyyy-MM-dd");
            // Formatting to "yyyy-MM-dd" and parsing back with Convert.ToDateTime drops the time
            // of day, so the result is at midnight.
            return Convert.ToDateTime(FirstDay);
        }
        /// <summary>
        /// Sunday counts as 7 so that the offset 7 - weeknow reaches the coming Sunday. A Wednesday
        /// (3) moves forward 4 days, and a Sunday input returns that same Sunday, again with the
        /// time stripped.
        /// </summary>
        public static DateTime GetWeekLastDaySun(DateTime datetime)
        {
            //本周最后一天 23:59:59完结 
            int weeknow = Convert.ToInt32(datetime.DayOfWeek);
            weeknow = (weeknow == 0 ? 7 : weeknow);
            int daydiff = (7 - weeknow);
            //本周最后一天
            string LastDay = datetime.AddDays(daydiff).ToString("yyyy-MM-dd");
            return Convert.ToDateTime(LastDay);
        }
        public static DateTime GetLastWeekFirstDayMon(DateTime datetime)
        {
            //星期一为第一天 00:00:00开始 
            int weeknow = Convert.ToInt32(datetime.DayOfWeek);

            //因为是以星期一为第一天 ，所以要判断weeknow等于0时，要向前推6天。
            weeknow = (weeknow == 0 ? (7 - 1) : (weeknow - 1));
            // Subtracting 7 more than the current-week offset lands on the Monday one week
            // earlier; a Wednesday gives -2 - 7 = -9 days.
            int daydiff = (-1) * weeknow - 7;

            //上周第一天
            string FirstDay = datetime.AddDays(daydiff).ToString("yyyy-MM-dd");
            return Convert.ToDateTime(FirstDay);

        }
        public static DateTime GetLastWeekLastDaySun(DateTime datetime)
        {
            //上周最后一天 23:59:59完结 
            int weeknow = Convert.ToInt32(datetime.DayOfWeek);
            weeknow = (weeknow == 0 ? 7 : weeknow);
            // This reduces to -weeknow, the Sunday just before the current week: a Wednesday moves
            // back 3 days and a Sunday moves back 7.
            int daydiff = (7 - weeknow) - 7;
            //上周最后一天
            string LastDay = datetime.AddDays(daydiff).ToString("yyyy-MM-dd");
            return Convert.ToDateTime(LastDay);
        }
        public static DateTime GetMonthFirstDay(DateTime datetime)
        {
            DateTime dt = new DateTime(datetime.Year, datetime.Month, 1);
            return dt;

        }
        public static DateTime GetMonthLastDay(DateTime datetime)
        {
            DateTime dt = GetMonthFirstDay(datetime);
            // Takes the first of the next month and subtracts one day, so month length and leap
            // years come from the calendar; the result is at midnight, not at the end of the day.
            return dt.AddMonths(1).AddDays(-1);
        }
        //时间上个月第一天
        public static DateTime GetLastMonthFirstDay(DateTime datetime)
        {
            // AddMonths may clamp the day, for example a 31st becomes the last day of a shorter
            // month. Only the year and month are kept, so day 1 is always valid, and January rolls
            // back to December of the prior year.
            DateTime dt = datetime.AddMonths(-1);
            return new DateTime(dt.Year, dt.Month, 1);
        }
        //时间上个月的最后一天
        public static DateTime GetLastMonthLastDay(DateTime datetime)
        {
            DateTime dt = GetLastMonthFirstDay(datetime);
            return dt.AddMonths(1).AddDays(-1);
        }
        //时间所在季度 第一天
        public static DateTime GetQuarterFirstDay(DateTime datetime)
        {
            int month = datetime.Month;
            // (month - 1) % 3 is the month's position inside its quarter, from 0 to 2. May gives
            // 1, so the date goes back one month to April, and April 1 is returned.
            DateTime monthFirstDay = datetime.AddMonths(0 - (month - 1) % 3);
            return new DateTime(monthFirstDay.Year, monthFirstDay.Month, 1);
        }
        //时间所在季度 最后一天
        public static DateTime GetQuarterLastDay(DateTime datetime)
        {
            int month = datetime.Month;
            // Jumps to the first month of the next quarter and steps back one day. May gives 3 - 1
            // = 2 months to July, and July 1 minus one day is June 30; December moves to the next
            // January and yields December 31.
            datetime = datetime.AddMonths(3 - (month - 1) % 3);
            DateTime monthLastDay = new DateTime(datetime.Year, datetime.Month, 1);
            return monthLastDay.AddDays(-1);
        }

        //上个季度第一天
        public static DateTime GetLastQuarterFirstDay(DateTime datetime)
        {
            int month = datetime.Month;
            // Goes back to the first month of the previous quarter: May gives -3 - 1 = -4 months,
            // reaching January, and January gives -3 months, reaching October of the prior year.
            DateTime dt = datetime.AddMonths(-3 - (month - 1) % 3);
            return new DateTime(dt.Year, dt.Month, 1);
        }
        //上个季度最后一天
        public static DateTime GetLastQuarterLastDay(DateTime datetime)
        {
            int month = datetime.Month;
            // Goes to the first day of the current quarter and steps back one day, so May yields
            // March 31 and January yields December 31 of the prior year.
            datetime = datetime.AddMonths(0 - (month - 1) % 3);
            DateTime monthLastDay = new DateTime(datetime.Year, datetime.Month, 1);
            return monthLastDay.AddDays(-1);
        }



        //时间年份的第一天
        public static DateTime GetYearFirstDay(DateTime datetime)
        {
            return new DateTime(datetime.Year, 1, 1);
        }

        //时间年份的最后一天
        public static DateTime GetYearLastDay(DateTime datetime)
        {
            return new DateTime(datetime.Year, 12, 31);
        }

        /// <summary>
        /// Builds the range on business days rather than calendar days. The ref parameters are only
        /// written, never read, and a flag outside 1 to 9 leaves both dates at DateTime's default
        /// of year 1.
        /// </summary>
        public static void GetReportDate(int flag, ref string mindate, ref string maxdate)
        {
            DateTime dt1 = new DateTime();
            DateTime dt2 = new DateTime();
            var curtime = DateTime.Now;
            // This store time string, with ":00" appended, becomes the start bound when
            // PosStartTime is set. It becomes the end bound when PosEndTime is set and
            // PosEndTimeType is "1"; otherwise the bounds stay at 00:00:00 and 23:59:59.
            string storeTime = BaseService.GetStoreYingYeShiJian(clsLogin.SID);
            string storesj = "00:00:00";
            if (!string.IsNullOrWhiteSpace(clsLogin.SysParainfo.PosStartTime))
            {
                storesj = storeTime + ":00";
            }
            string storejs = "23:59:59";
            if (!string.IsNullOrWhiteSpace(clsLogin.SysParainfo.PosEndTime) && clsLogin.SysParainfo.PosEndTimeType == "1")
            {
                storejs = storeTime + ":00";
            }
            // If the store time does not combine with today's date into a parseable value,
            // Convert.ToDateTime throws a FormatException on the comparison below.
            var dq = DateTime.Now.AddDays(0).ToString("yyyy-MM-dd") + " " + storesj;
            var dz = DateTime.Now.AddDays(0).ToString("yyyy-MM-dd") + " " + storejs;
            // Before today's start time, the current business day began yesterday, so the
            // reference day moves back one day. With a 06:00 start, a call at 03:00 treats
            // yesterday as "today" for every flag.
            if (DateTime.Now < Convert.ToDateTime(dq))
            {
                curtime = curtime.AddDays(-1);
            }
            switch (flag)
            {
                case 1:
                    //查显示
                    dt1 = curtime.AddDays(0);
                    dt2 = curtime.AddDays(0);
                    break;
                case 2:
                    //查显示
                    dt1 = curtime.AddDays(-1);
                    dt2 = curtime.AddDays(-1);
                    break;
                case 3:
                    //查显示
                    dt1 = GetWeekFirstDayMon(curtime);
                    dt2 = GetWeekLastDaySun(curtime);
                    break;
                case 4:
                    //查显示
                    dt1 = GetLastWeekFirstDayMon(curtime);
                    dt2 = GetLastWeekLastDaySun(curtime);
                    break;
                case 5:
                    //查显示
                    dt1 = GetMonthFirstDay(curtime);
                    dt2 = GetMonthLastDay(curtime);
                    break;
                case 6:
                    //查显示
                    dt1 = GetLastMonthFirstDay(curtime);
                    dt2 = GetLastMonthLastDay(curtime);
                    break;
                case 7:
                    //查显示
                    dt1 = GetQuarterFirstDay(curtime);
                    dt2 = GetQuarterLastDay(curtime);
                    break;
                case 8:
                    //查显示
                    dt1 = GetLastQuarterFirstDay(curtime);
                    dt2 = GetLastQuarterLastDay(curtime);
                    break;
                case 9:
                    //查显示
                    dt1 = GetYearFirstDay(curtime);
                    dt2 = GetYearLastDay(curtime);
                    break;

            }
            // With PosEndTimeType "1", the end bound moves to the next calendar day at the store
            // time, so the range closes when the last business day ends. With start and end both
            // at 06:00, flag 1 gives today 06:00:00 to tomorrow 06:00:00.
            if (clsLogin.SysParainfo.PosEndTimeType == "1")
            {
                //如果考虑日结， 最大时间加1天
                dt2 = dt2.AddDays(1);
            }
            mindate = dt1.ToString("yyyy-MM-dd") + " " + storesj;
            maxdate = dt2.ToString("yyyy-MM-dd") + " " + storejs;
        }

        /// <summary>
        /// 不看日结和营业时间的 自然日时间段
        /// </summary>
        /// <param name="flag"></param>
        /// <param name="mindate"></param>
        /// <param name="maxdate"></param>
        public static void GetDayilyReportDate(int flag, ref string mindate, ref string maxdate)
        {
            // Uses the same flag mapping as GetReportDate but reads DateTime.Now directly, with no
            // business-day shift and no extra end day. An unknown flag likewise leaves year-1
            // dates.
            DateTime dt1 = new DateTime();
            DateTime dt2 = new DateTime();
            switch (flag)
            {
                case 1:
                    //查显示
                    dt1 = DateTime.Now.AddDays(0);
                    dt2 = DateTime.Now.AddDays(0);
                    break;
                case 2:
                    //查显示
                    dt1 = DateTime.Now.AddDays(-1);
                    dt2 = DateTime.Now.AddDays(-1);
                    break;
                case 3:
                    //查显示
                    dt1 = GetWeekFirstDayMon(DateTime.Now);
                    dt2 = GetWeekLastDaySun(DateTime.Now);
                    break;
                case 4:
                    //查显示
                    dt1 = GetLastWeekFirstDayMon(DateTime.Now);
                    dt2 = GetLastWeekLastDaySun(DateTime.Now);
                    break;
                case 5:
                    //查显示
                    dt1 = GetMonthFirstDay(DateTime.Now);
                    dt2 = GetMonthLastDay(DateTime.Now);
                    break;
                case 6:
                    //查显示
                    dt1 = GetLastMonthFirstDay(DateTime.Now);
                    dt2 = GetLastMonthLastDay(DateTime.Now);
                    break;
                case 7:
                    //查显示
                    dt1 = GetQuarterFirstDay(DateTime.Now);
                    dt2 = GetQuarterLastDay(DateTime.Now);
                    break;
                case 8:
                    //查显示
                    dt1 = GetLastQuarterFirstDay(DateTime.Now);
                    dt2 = GetLastQuarterLastDay(DateTime.Now);
                    break;
                case 9:
                    //查显示
                    dt1 = GetYearFirstDay(DateTime.Now);
                    dt2 = GetYearLastDay(DateTime.Now);
                    break;
            }
            // Fixed bounds make each range cover whole calendar days, from midnight on the first
            // day to the last second of the end day.
            string storesj = "00:00:00";
            string storejs = "23:59:59";
            mindate = dt1.ToString("yyyy-MM-dd") + " " + storesj;
            maxdate = dt2.ToString("yyyy-MM-dd") + " " + storejs;
        }


    }
}
