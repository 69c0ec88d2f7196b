/*
 * Checks ReportDateService's period helpers against fixed calendar dates. It uses no database or
 * shared state, so each test stands alone. Each helper takes a day and returns the first or last
 * day of its week, month, quarter or year, or of the period before. The expected values are
 * midnight dates, so the helpers must drop the time of day.
 */
using System;
using Xunit;
using ZalroDex.Service;

namespace ZalroDex.Tests.Services
{
    /// <summary>
    /// The report periods: weeks run Monday to Sunday, quarters and years cross into the year before.
    /// </summary>
    public class ReportDateServiceTests
    {
        [Fact]
        public void WeekRunsMondayToSundayAndSundayBelongsToItsWeek()
        {
            // 15 May 2024 is a Wednesday, so its week runs from Monday 13 May to Sunday 19 May,
            // and the input's 14:30 must not carry into either result.
            DateTime wednesday = new DateTime(2024, 5, 15, 14, 30, 0);
            Assert.Equal(new DateTime(2024, 5, 13), ReportDateService.GetWeekFirstDayMon(wednesday));
            Assert.Equal(new DateTime(2024, 5, 19), ReportDateService.GetWeekLastDaySun(wednesday));

            // A Sunday closes its own week rather than opening the next one, so 19 May still maps
            // back to Monday 13 May.
            DateTime sunday = new DateTime(2024, 5, 19, 9, 0, 0);
            Assert.Equal(new DateTime(2024, 5, 13), ReportDateService.GetWeekFirstDayMon(sunday));
            Assert.Equal(new DateTime(2024, 5, 19), ReportDateService.GetWeekLastDaySun(sunday));

            // The week before is the same span moved back seven days, 6 to 12 May.
            Assert.Equal(new DateTime(2024, 5, 6), ReportDateService.GetLastWeekFirstDayMon(sunday));
            Assert.Equal(new DateTime(2024, 5, 12), ReportDateService.GetLastWeekLastDaySun(sunday));
        }

        [Fact]
        public void MonthsAndLastMonthAcrossTheYear()
        {
            // 2024 is a leap year, so February ends on the 29th.
            DateTime day = new DateTime(2024, 2, 10);
            Assert.Equal(new DateTime(2024, 2, 1), ReportDateService.GetMonthFirstDay(day));
            Assert.Equal(new DateTime(2024, 2, 29), ReportDateService.GetMonthLastDay(day));

            // On the last day of January the month before is December of the previous year.
            DateTime january = new DateTime(2024, 1, 31);
            Assert.Equal(new DateTime(2023, 12, 1), ReportDateService.GetLastMonthFirstDay(january));
            Assert.Equal(new DateTime(2023, 12, 31), ReportDateService.GetLastMonthLastDay(january));
        }

        [Fact]
        public void QuartersAndLastQuarterAcrossTheYear()
        {
            DateTime november = new DateTime(2024, 11, 30);
            Assert.Equal(new DateTime(2024, 10, 1), ReportDateService.GetQuarterFirstDay(november));
            Assert.Equal(new DateTime(2024, 12, 31), ReportDateService.GetQuarterLastDay(november));

            DateTime february = new DateTime(2024, 2, 29);
            Assert.Equal(new DateTime(2023, 10, 1), ReportDateService.GetLastQuarterFirstDay(february));
            Assert.Equal(new DateTime(2023, 12, 31), ReportDateService.GetLastQuarterLastDay(february));
        }

        [Fact]
        public void Year()
        {
            DateTime day = new DateTime(2024, 7, 1);
            Assert.Equal(new DateTime(2024, 1, 1), ReportDateService.GetYearFirstDay(day));
            Assert.Equal(new DateTime(2024, 12, 31), ReportDateService.GetYearLastDay(day));
        }
    }
}
