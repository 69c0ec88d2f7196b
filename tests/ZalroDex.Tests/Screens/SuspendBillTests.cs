using System;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Screens
{
    /// <summary>
    /// A suspended bill is numbered from today's date and the store's suspended bills of the day.
    /// </summary>
    public class SuspendBillTests : TestDb
    {
        [Fact]
        public void SuspendedBillTakesTheNextNumberOfTheDay()
        {
            string today = DateTime.Now.ToString("yyyyMMdd");
            Assert.Equal(today + "0001", DbService.GetSuspendBillBillNo());
            DbService.InsertSaleMasterInfo(new saleMasterInfo { SID = 1, SPID = 2, BillNo = today + "0007", SuspendFlag = 1 });
            // A paid bill and another store's suspended bill do not count.
            DbService.InsertSaleMasterInfo(new saleMasterInfo { SID = 1, SPID = 2, BillNo = today + "0042", SuspendFlag = 0 });
            DbService.InsertSaleMasterInfo(new saleMasterInfo { SID = 5, SPID = 2, BillNo = today + "0050", SuspendFlag = 1 });

            Assert.Equal(today + "0008", DbService.GetSuspendBillBillNo());
        }
    }
}
