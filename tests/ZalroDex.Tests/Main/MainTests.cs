using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Dapper;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Main
{
    /// <summary>
    /// A new temporary database file for each test, with the session of store 1 of chain 2.
    /// </summary>
    public abstract class MainDb : IDisposable
    {
        private readonly string dbPath = Path.Combine(Path.GetTempPath(), "zalrodex-main-" + Guid.NewGuid().ToString("N") + ".db");

        protected MainDb()
        {
            DbUtils.DbPath = dbPath;
            GlobalData.SID = 1;
            GlobalData.SPID = 2;
            GlobalData.SysParainfo = new parainfo();
        }

        protected static void Execute(string sql, object param = null)
        {
            try
            {
                DbUtils.getConnection().Execute(sql, param);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        public void Dispose()
        {
            try
            {
                File.Delete(dbPath);
            }
            catch (IOException)
            {
            }
        }
    }

    /// <summary>
    /// The bill lines whose amounts the cashier screen adds up (CalculateTotalAmount sums GoodsAmount,
    /// DscAmt, PresentAmt and AddAmt of each line after Caluate).
    /// </summary>
    public class BillLineTests : MainDb
    {
        private static billItemInfo Line(decimal price, decimal qty, params saleMemoInfo[] memos)
        {
            billItemInfo item = new billItemInfo { GoodsPrice = price, GoodsPriceOrg = price, GoodsNum = qty };
            item.SaleMemoList.AddRange(memos);
            return item;
        }

        [Fact]
        public void MemosAddPerDishOrOncePerMemo()
        {
            // A per-dish memo (IType 1) is charged for every dish, any other memo once per memo qty.
            billItemInfo item = Line(12m, 3m,
                new saleMemoInfo { MemoName = "加蛋", IType = 1, Price = 2m, Qty = 1 },
                new saleMemoInfo { MemoName = "打包", IType = 2, Price = 1.5m, Qty = 2 });
            item.Caluate();
            Assert.Equal(9m, item.AddAmt);
            Assert.Equal(45m, item.GoodsAmount);
            Assert.Equal(0m, item.DscAmt);
        }

        [Fact]
        public void DiscountTakesTheMemosAlongUnlessTheSettingKeepsThemOut()
        {
            billItemInfo item = Line(10m, 2m, new saleMemoInfo { IType = 1, Price = 1.5m, Qty = 1 });
            item.DscFlag = 1;
            item.Discount = 80;
            item.Caluate();
            Assert.Equal(18.4m, item.GoodsAmount);
            Assert.Equal(4.6m, item.DscAmt);

            GlobalData.SysParainfo.MemoAddAmtNotDiscount = "2";
            item.Caluate();
            Assert.Equal(19m, item.GoodsAmount);
            Assert.Equal(4m, item.DscAmt);
        }

        [Fact]
        public void GiftMovesTheWholeAmountToPresentAmt()
        {
            billItemInfo item = Line(25m, 2m, new saleMemoInfo { IType = 1, Price = 1m, Qty = 1 });
            item.PresentFlag = 1;
            item.DscFlag = 1;
            item.Discount = 50;
            item.Caluate();
            Assert.Equal(52m, item.PresentAmt);
            Assert.Equal(0m, item.GoodsAmount);
            Assert.Equal(0m, item.DscAmt);
        }

        [Fact]
        public void ReturnedLineIsNegativeInEveryPart()
        {
            billItemInfo item = Line(10m, -2m, new saleMemoInfo { IType = 2, Price = 3m, Qty = 1 });
            item.Caluate();
            Assert.Equal(-3m, item.AddAmt);
            Assert.Equal(-23m, item.GoodsAmount);
        }
    }

    /// <summary>
    /// Table bills: the minimum-spend shortfall that the cashier screen adds to a table bill.
    /// </summary>
    public class TableMinimumSpendTests : MainDb
    {
        private tableInfo Table(int id, int minsalestype, decimal minsalesamt, int minsalesamtflag, int person)
        {
            Execute("INSERT INTO tableInfo (ID, SID, SPID, Code, Name, TypeID, DaTaiFlag, minsalestype, minsalesamt, minsalesamtflag) VALUES (@id, 1, 2, @code, @code, 1, 0, @minsalestype, @minsalesamt, @minsalesamtflag)",
                new { id, code = "A" + id, minsalestype, minsalesamt, minsalesamtflag });
            return new tableInfo { ID = id, Person = person };
        }

        private static ObservableCollection<billItemInfo> Lines()
        {
            return new ObservableCollection<billItemInfo>
            {
                new billItemInfo { GoodsAmount = 300m, AddAmt = 20m, minsaleflag = 1 },
                new billItemInfo { GoodsAmount = 100m, AddAmt = 0m, minsaleflag = 1 },
                new billItemInfo { GoodsAmount = 999m, AddAmt = 0m, minsaleflag = 0 },
            };
        }

        [Fact]
        public void FixedMinimumCountsOnlyMinimumSpendLines()
        {
            tableInfo table = Table(1, 0, 500m, 0, 4);
            Assert.Equal(80m, TableService.GetTableMinSalesDiffAmt(new saleMasterInfo { ServiceAmt = 30m }, table, Lines()));
        }

        [Fact]
        public void ServiceChargeCountsWhenTheTableSaysSo()
        {
            tableInfo table = Table(2, 0, 500m, 1, 4);
            Assert.Equal(50m, TableService.GetTableMinSalesDiffAmt(new saleMasterInfo { ServiceAmt = 30m }, table, Lines()));
            Assert.Equal(0m, TableService.GetTableMinSalesDiffAmt(new saleMasterInfo { ServiceAmt = 200m }, table, Lines()));
        }

        [Fact]
        public void PerPersonMinimumUsesTheGuestsOfTheTable()
        {
            tableInfo table = Table(3, 1, 150m, 0, 3);
            Assert.Equal(30m, TableService.GetTableMinSalesDiffAmt(new saleMasterInfo(), table, Lines()));
        }
    }

    /// <summary>
    /// The tables the table screen lists, filters by status and searches by number, name and quick
    /// code (AllTableList = DbService.QueryTableInfo(SID)).
    /// </summary>
    public class TableListTests : MainDb
    {
        [Fact]
        public void TheStoreTablesAreListedWithTheirSearchFields()
        {
            Execute("INSERT INTO tableInfo (ID, SID, SPID, storeid, Code, Name, TypeID, DaTaiFlag, TableStatus) VALUES (1, 1, 2, 1, '01', '大厅1', 1, 0, 0)");
            Execute("INSERT INTO tableInfo (ID, SID, SPID, storeid, Code, Name, TypeID, DaTaiFlag, TableStatus) VALUES (2, 1, 2, 1, '02', '包间2', 2, 0, 1)");
            Execute("INSERT INTO tableInfo (ID, SID, SPID, storeid, Code, Name, TypeID, DaTaiFlag, TableStatus) VALUES (3, 3, 2, 3, '01', '别店', 1, 0, 0)");

            List<tableInfo> tables = DbService.QueryTableInfo(1);
            Assert.Equal(new[] { "01", "02" }, tables.Select(t => t.Code).OrderBy(c => c));
            Assert.Contains(tables, t => t.Name == "包间2" && t.TypeID == 2);
            // The free-table filter keeps status 0 only.
            Assert.Equal(new[] { "大厅1" }, tables.Where(TableService.isFreeTable).Select(t => t.Name));
        }
    }

    /// <summary>
    /// GetBillNo takes the next number while the candidate is already a bill of this store.
    /// </summary>
    public class BillNumberTests : MainDb
    {
        [Fact]
        public void ABillNumberIsTakenOnlyInItsOwnStore()
        {
            Execute("INSERT INTO cysboSaleMaster (billno, isid) VALUES ('1001_A1_2024051512_0007', 1)");
            Execute("INSERT INTO cysboSaleMaster (billno, isid) VALUES ('1001_A1_2024051512_0008', 3)");

            Assert.True(DbService.CheckSaleMasterBillNo("1001_A1_2024051512_0007"));
            Assert.False(DbService.CheckSaleMasterBillNo("1001_A1_2024051512_0008"));
            Assert.False(DbService.CheckSaleMasterBillNo("1001_A1_2024051512_0009"));
        }
    }
}
