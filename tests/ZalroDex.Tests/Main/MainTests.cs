/*
 * Three groups of table-screen data are covered here: the service charge by the table's
 * ServiceFlag, the store's table list with its free-table filter, and the bill-number check scoped
 * to a store. Each test writes tableInfo or t_sale_master rows straight into the test database and
 * then calls the service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Main
{
    /// <summary>
    /// The table service charge that the cashier screen adds to a table bill (CalculateTotalAmount adds
    /// TableService.GetTableServiceAmt to the receivable), by the table's ServiceFlag.
    /// </summary>
    public class TableServiceChargeTests : TestDb
    {
        /// <summary>
        /// Each row goes into store 1, with "A" plus the id as both its code and its name. The
        /// returned tableInfo carries only the ID, so the flag and amount can reach the charge only
        /// through the inserted row.
        /// </summary>
        private static tableInfo Table(int id, TableServiceFlag flag, decimal serviceAmt, int overminute = 0)
        {
            Execute("INSERT INTO tableInfo (ID, SID, SPID, Code, Name, TypeID, DaTaiFlag, ServiceFlag, ServiceAmt, overminute) VALUES (@id, 1, 2, @code, @code, 1, 0, @flag, @serviceAmt, @overminute)",
                new { id, code = "A" + id, flag = (int)flag, serviceAmt, overminute });
            return new tableInfo { ID = id };
        }

        [Fact]
        public void PercentageChargeIsTakenOnTheAmountWithItsAdditions()
        {
            tableInfo table = Table(1, TableServiceFlag.Amt, 10m);
            // A 10% charge is taken on the amount plus its additions: (240 + 13.33) × 10% =
            // 25.333, which the assertion expects as 25.33.
            Assert.Equal(25.33m, TableService.GetTableServiceAmt(1, new saleMasterInfo { Amt = 240m, AddAmt = 13.33m }, table));
        }

        [Fact]
        public void RoomFeeIsFlatAndHourlyFeeRoundsUpPastTheGraceMinutes()
        {
            // The Table flag gives the flat 88 whatever the bill amount, here 500.
            Assert.Equal(88m, TableService.GetTableServiceAmt(2, new saleMasterInfo { Amt = 500m }, Table(2, TableServiceFlag.Table, 88m)));

            // The hourly rate is 30 with 30 grace minutes. At 160 minutes (2 h 40 min) the extra
            // 40 minutes are past the grace, so three hours are charged: 90. At 140 minutes (2 h
            // 20 min) the extra 20 fall within it, so two hours are charged: 60.
            tableInfo hourly = Table(3, TableServiceFlag.Hour1, 30m, 30);
            hourly.OpenTime = DateTime.Now.AddMinutes(-160);
            Assert.Equal(90m, TableService.GetTableServiceAmt(3, new saleMasterInfo(), hourly));
            hourly.OpenTime = DateTime.Now.AddMinutes(-140);
            Assert.Equal(60m, TableService.GetTableServiceAmt(3, new saleMasterInfo(), hourly));
        }
    }

    /// <summary>
    /// The tables the table screen lists, filters by status and searches by number, name and quick
    /// code (AllTableList = DbService.QueryTableInfo(SID)).
    /// </summary>
    public class TableListTests : TestDb
    {
        [Fact]
        public void TheStoreTablesAreListedWithTheirSearchFields()
        {
            Execute("INSERT INTO tableInfo (ID, SID, SPID, Code, Name, FastCode, TypeID, DaTaiFlag, TableStatus) VALUES (1, 1, 2, '01', '大厅1', 'DT1', 1, 0, 0)");
            Execute("INSERT INTO tableInfo (ID, SID, SPID, Code, Name, FastCode, TypeID, DaTaiFlag, TableStatus) VALUES (2, 1, 2, '02', '包间2', 'BJ2', 2, 0, 1)");
            Execute("INSERT INTO tableInfo (ID, SID, SPID, Code, Name, FastCode, TypeID, DaTaiFlag, TableStatus) VALUES (3, 3, 2, '01', '别店', 'BD', 1, 0, 0)");

            // Only SID 1's tables come back. Table 3 shares the code '01' but belongs to store 3,
            // so it is left out.
            List<tableInfo> tables = DbService.QueryTableInfo(1);
            Assert.Equal(new[] { "01", "02" }, tables.Select(t => t.Code).OrderBy(c => c));
            Assert.Contains(tables, t => t.Name == "包间2" && t.FastCode == "BJ2" && t.TypeID == 2);
            // The free-table filter keeps status 0 only.
            Assert.Equal(new[] { "大厅1" }, tables.Where(TableService.isFreeTable).Select(t => t.Name));
        }
    }

    /// <summary>
    /// GetBillNo takes the next number while the candidate is already a bill of this store.
    /// </summary>
    public class BillNumberTests : TestDb
    {
        [Fact]
        public void ABillNumberIsTakenOnlyInItsOwnStore()
        {
            Execute("INSERT INTO t_sale_master (BillNo, SID) VALUES ('1001_A1_2024051512_0007', 1)");
            Execute("INSERT INTO t_sale_master (BillNo, SID) VALUES ('1001_A1_2024051512_0008', 3)");

            // The check returns true only for the number held by store 1. The same pattern held by
            // store 3 gives false, and so does an unused number.
            Assert.True(DbService.CheckSaleMasterBillNo("1001_A1_2024051512_0007"));
            Assert.False(DbService.CheckSaleMasterBillNo("1001_A1_2024051512_0008"));
            Assert.False(DbService.CheckSaleMasterBillNo("1001_A1_2024051512_0009"));
        }
    }
}
