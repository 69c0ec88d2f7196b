using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Core
{
    /// <summary>
    /// A bill saved as the checkout and the suspend key save it (master, lines, line memos, pay
    /// ways) and read back the way the suspended-bill list and the receipt print read it.
    /// </summary>
    public class SaleSaveTests : TestDb
    {
        [Fact]
        public void SuspendedBillIsReadBackWithItsLinesMemosAndPayWays()
        {
            saleMasterInfo master = new saleMasterInfo { SID = 1, SPID = 2, BillNo = "202405150001", Amt = 46m, RRAmt = 46m, SuspendFlag = 1, CreateTime = new DateTime(2024, 5, 15, 12, 0, 0) };
            Assert.True(DbService.InsertSaleMasterInfo(master));

            List<saleDetailInfo> lines = new List<saleDetailInfo>
            {
                new saleDetailInfo { SID = 1, SPID = 2, ProductID = 101, ProductName = "水煮鱼", Qty = 1, Price = 38m, Amt = 38m, RRAmt = 38m },
                new saleDetailInfo { SID = 1, SPID = 2, ProductID = 102, ProductName = "米饭", Qty = 4, Price = 2m, Amt = 8m, RRAmt = 8m },
                new saleDetailInfo { SID = 1, SPID = 2, ProductID = 101, ProductName = "水煮鱼", Qty = 1, Price = 38m, Amt = 38m, RRAmt = 38m },
            };
            lines.ForEach(d => d.MasterID = master.ID);
            Assert.True(DbService.InsertSaleDetailInfo(lines));
            Assert.True(DbService.InsertSaleDetailMemoInfo(new List<saleMemoInfo>
            {
                new saleMemoInfo { MasterID = master.ID, DetailID = lines[0].ID, ProductID = 101, MemoID = 5, MemoName = "少辣", Qty = 1 },
                new saleMemoInfo { MasterID = master.ID, DetailID = lines[2].ID, ProductID = 101, MemoID = 6, MemoName = "不要香菜", Qty = 1 },
            }));
            Assert.True(DbService.InsertSalePaWayInfo(new List<salePayWayInfo>
            {
                new salePayWayInfo { MasterID = master.ID, PayID = 1, PayName = "现金", PayCode = Constants.PAY_CASH, PayAmt = 50m, RRAmt = 46m, ChangeAmt = 4m },
            }));
            // A paid bill and another store's suspended bill are not listed.
            DbService.InsertSaleMasterInfo(new saleMasterInfo { SID = 1, SPID = 2, BillNo = "202405150002", SuspendFlag = 0 });
            DbService.InsertSaleMasterInfo(new saleMasterInfo { SID = 5, SPID = 2, BillNo = "202405150003", SuspendFlag = 1 });

            Assert.Equal(1, DbService.GetSuspendBillCount(1));
            ObservableCollection<saleMasterInfo> suspended = new ObservableCollection<saleMasterInfo>();
            DbService.GetSuspendBillMaster(1, suspended);
            saleMasterInfo saved = suspended.Single();
            Assert.Equal(master.ID, saved.ID);
            Assert.Equal("202405150001", saved.BillNo);
            Assert.Equal(46m, saved.RRAmt);

            lines = DbService.GetSaleDetailInfoWithMemo(master.ID);
            Assert.Equal(new[] { "水煮鱼", "米饭", "水煮鱼" }, lines.Select(l => l.ProductName));
            Assert.Equal(4m, lines[1].Qty);
            // The receipt print gives each line its own notes, also for two lines of one dish.
            Assert.Equal("少辣", lines[0].SaleMemoList.Single().MemoName);
            Assert.Empty(lines[1].SaleMemoList);
            Assert.Equal("不要香菜", lines[2].SaleMemoList.Single().MemoName);
            // Recalling the held bill reads its lines with their notes, as the sale query does.
            ObservableCollection<saleDetailInfo> recalled = new ObservableCollection<saleDetailInfo>();
            DbService.GetSaleDetailInfo(1, master.ID, recalled);
            Assert.Equal("少辣", recalled[0].SaleMemoList.Single().MemoName);
            Assert.Empty(recalled[1].SaleMemoList);

            salePayWayInfo pay = DbService.GetSalePayWayInfo(master.ID).Single();
            Assert.Equal(50m, pay.PayAmt);
            Assert.Equal(4m, pay.ChangeAmt);
        }

        [Fact]
        public void NoteIsFoundByItsCodeAndByItsOrderingDeviceCode()
        {
            // The pack key toggles the note of code 2; an ordering device sends a note's device code.
            Execute("INSERT INTO memoInfo (ID,SPID,Code,Name,IType,Price,mealmemocode) VALUES (8,2,'2','打包',2,1,'005')");

            Assert.Equal("打包", DbService.GetMemoInfo(2, "2").Name);
            Assert.Equal(8, DbService.GetMemoInfoByMemoCode(2, "005").ID);
        }

        [Fact]
        public void TableServiceChargePaidWithTheBillIsInTheServiceChargeReport()
        {
            // The table's charge as the table screen keeps it while the table has a bill, worked
            // out at checkout: 90 minutes at a base of 20 for 60 minutes, with no overtime rate.
            Execute("INSERT INTO tableInfo (ID,SID,Code,Name) VALUES (5,1,'A1','大厅1')");
            TableService.SaleServiceAmtList.Add(new saleServiceAmtInfo { sid = 1, spid = 2, tableid = 5 });
            DateTime opened = DateTime.Now.AddMinutes(-90);
            Assert.Equal(20m, TableService.GetBaseAndExceedServiceAmt(new tableInfo { ID = 5, basemin = 60, baseamt = 20m }, opened, null));

            // The checkout finds the charge by the bill's table and saves it with the bill.
            saleMasterInfo bill = new saleMasterInfo { SID = 1, SPID = 2, BillNo = "T0001", TableID = 5, Status = 1, RRAmt = 120m, PayTime = DateTime.Now };
            DbService.InsertSaleMasterInfo(bill);
            saleServiceAmtInfo charge = TableService.SaleServiceAmtList.Single(n => n.tableid == bill.TableID);
            charge.masterid = bill.ID;
            DbService.InsertSaleServiceAmtInfo(charge);
            TableService.SaleServiceAmtList.Remove(charge);

            ObservableCollection<saleServiceAmtFlowInfo> rows = new ObservableCollection<saleServiceAmtFlowInfo>();
            ReportDBService.GenServiceAmtReportData(new queryInfo { MinDate = DateTime.Today.ToString("yyyy-MM-dd 00:00:00"), MaxDate = DateTime.Today.ToString("yyyy-MM-dd 23:59:59") }, rows);
            saleServiceAmtFlowInfo row = rows.Single();
            Assert.Equal(("T0001", "A1", "大厅1", 20m), (row.billno, row.tableno, row.tablename, row.serviceamt));
            Assert.Equal(opened.ToString("yyyy-MM-dd HH:mm:ss"), row.starttime.ToString("yyyy-MM-dd HH:mm:ss"));
            Assert.InRange(row.totalminutes, 90, 91);
            Assert.Equal(bill.PayTime.Date, row.paytime.Date);
            // The report's search box finds the charge by the code of its table.
            ReportDBService.GenServiceAmtReportData(new queryInfo { Note = "A1" }, rows);
            Assert.Equal("T0001", rows.Single().billno);
        }

        [Fact]
        public void DailyCleanupRemovesTheLinesAndPaymentsOfTheBillsItRemoves()
        {
            // Keep one day of sales; the database was compacted today, so no compaction runs.
            BaseService.CashFlowSaveTime = "1";
            DbService.InsertSysParams(new Sysparms(1, Constants.LastDBVACUUMDate, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            DateTime old = DateTime.Today.AddDays(-5);
            Execute("INSERT INTO t_sale_master (ID,SID,CreateTime,detailid) VALUES (1,1,@old,7), (2,1,@now,8)", new { old, now = DateTime.Now });
            foreach (string table in new[] { "t_sale_detail", "t_pay_detail", "t_pay_detail_num" })
            {
                Execute("INSERT INTO " + table + " (detailid,sid,createtime) VALUES (7,1,@old), (8,1,@now)", new { old, now = DateTime.Now });
            }

            try
            {
                DbService.DeleteSaleBySaveTime();
            }
            finally
            {
                BaseService.CashFlowSaveTime = null;
            }

            Assert.Equal("2", Scalar<string>("SELECT group_concat(ID) FROM t_sale_master"));
            foreach (string table in new[] { "t_sale_detail", "t_pay_detail", "t_pay_detail_num" })
            {
                Assert.Equal("8", Scalar<string>("SELECT group_concat(detailid) FROM " + table));
            }
        }
    }
}
