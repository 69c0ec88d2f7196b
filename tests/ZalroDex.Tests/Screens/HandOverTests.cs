using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Screens
{
    /// <summary>
    /// The hand-over screen totals the sales and pay ways of the clerk's shift, which starts where the
    /// clerk's last hand-over ended.
    /// </summary>
    public class HandOverTests : TestDb
    {
        [Fact]
        public void ShiftTotalsTakeOnlyTheClerksSalesAndPaymentsInTheShift()
        {
            Execute("INSERT INTO t_sale_master (ID,OperID,PayTime,Amt) VALUES (1,7,'2024-05-01 10:00:00',50),(2,8,'2024-05-01 11:00:00',99),(3,7,'2024-04-30 22:00:00',5)");
            Execute("INSERT INTO sale_pay_way (smid,PayID,RRAmt) VALUES (1,1,30),(1,2,20),(2,1,99),(3,1,5)");
            queryInfo query = new queryInfo();
            query.UserID = 7;
            query.MinDate = "2024-05-01 00:00:00";
            query.MaxDate = "2024-05-01 23:59:59";
            ObservableCollection<salePayWayInfo> pays = new ObservableCollection<salePayWayInfo>();

            DbService.GetSalePayWayInfo(query, pays);

            Assert.Equal(2, pays.Count);
            Assert.Equal(50m, pays.Sum(p => p.RRAmt ?? 0));
            Assert.Equal(30m, pays.Where(p => p.PayID == 1).Sum(p => p.RRAmt ?? 0));
            // The shift's sales themselves, which the hand-over counts and averages.
            ObservableCollection<saleMasterInfo> sales = new ObservableCollection<saleMasterInfo>();
            DbService.GetSaleMasterInfo(query, sales);
            Assert.Equal(1L, sales.Single().ID);
        }

        [Fact]
        public void HandOverIsSavedWithTheShiftTotalsAndTheNextShiftStartsWhereItEnded()
        {
            // Two sales (cash with change, bank card) and a refund of one line by clerk 7.
            DateTime paid = new DateTime(2024, 5, 1, 10, 0, 0);
            foreach (decimal amt in new[] { 50m, 30m, -10m })
            {
                saleMasterInfo sale = new saleMasterInfo { SID = 1, SPID = 2, BillNo = "B" + amt, OperID = 7, Status = 1, Amt = amt, RRAmt = amt, PayTime = paid };
                DbService.InsertSaleMasterInfo(sale);
                DbService.InsertSalePaWayInfo(new[] { new salePayWayInfo { MasterID = sale.ID, PayID = amt == 30m ? 2 : 1, PayAmt = amt == 50m ? 60m : amt, RRAmt = amt, ChangeAmt = amt == 50m ? 10m : 0m } });
                DbService.InsertSaleDetailInfo(new[] { new saleDetailInfo { MasterID = sale.ID, ProductID = amt == 30m ? 102 : 101, ProductName = amt == 30m ? "米饭" : "水煮鱼", TypeID = amt == 30m ? 4 : 3, Qty = amt < 0 ? -1 : 1, Amt = amt, AddAmt = amt == 50m ? 2m : 0m, RRAmt = amt } });
            }
            // Then a bill with cents (dishes 12.80 and 51.80, discount 5.80) and a refund of its 12.80 dish.
            Execute("INSERT INTO t_sale_master (ID,SID,OperID,Status,PayTime,Amt,DscAmt,RRAmt) VALUES (10,1,7,1,'2024-05-01 12:00:00',64.6,5.8,58.8),(11,1,7,1,'2024-05-01 13:00:00',-12.8,0,-12.8)");
            Execute("INSERT INTO sale_pay_way (smid,PayID,RRAmt) VALUES (10,1,58.8),(11,1,-12.8)");
            Execute("INSERT INTO sale_detail (MasterID,ProductID,ProductName,TypeID,Type,Qty,Amt,AddAmt,RRAmt) VALUES (10,103,'凉拌木耳',5,0,1,12.8,0,12.8),(10,104,'牛腩',5,0,1.5,51.8,1.5,46),(11,103,'凉拌木耳',5,0,-1,-12.8,0,-12.8)");
            queryInfo query = new queryInfo { UserID = 7, MinDate = "2024-05-01 00:00:00", MaxDate = "2024-05-01 22:00:00" };
            ObservableCollection<salePayWayInfo> pays = new ObservableCollection<salePayWayInfo>();
            DbService.GetSalePayWayInfo(query, pays);
            // The window sums the bills' amounts and the pay lines into the hand-over's totals.
            ObservableCollection<saleMasterInfo> sales = new ObservableCollection<saleMasterInfo>();
            DbService.GetSaleMasterInfo(query, sales);
            Assert.Equal((5, 121.8m, 5.8m), (sales.Count, sales.Sum(x => x.Amt.Value), sales.Sum(x => x.DscAmt ?? 0)));

            // The hand-over key stores the shift with its totals.
            decimal total = pays.Sum(p => p.RRAmt ?? 0);
            DbService.InsertHandOverMasterInfo(new handoverMasterInfo { SID = 1, SPID = 2, OperID = 7, StartTime = DateTime.Parse(query.MinDate), EndTime = DateTime.Parse(query.MaxDate), Amt = total, RRAmt = total, MachNo = "01" });

            ObservableCollection<handoverMasterInfo> history = new ObservableCollection<handoverMasterInfo>();
            DbService.GetHandOverMasterInfo(1, 7, history);
            Assert.Equal(116m, history.Single().RRAmt);
            Assert.Single(DbService.GetHandOverMasterInfo(1, 0));
            // The hand-over report lists it with its times, amount and clerk; the hand-over's dish
            // lists show the shift's dishes and the returned one.
            Execute("INSERT INTO userInfo (ID,SID,Code,Name) VALUES (7,1,'07','张三')");
            ObservableCollection<reportSaleInfo> report = new ObservableCollection<reportSaleInfo>();
            ReportDBService.GenHandOverReportData(new queryInfo(), report);
            Assert.Equal(("张三", DateTime.Parse(query.MinDate), DateTime.Parse(query.MaxDate), 116m), (report.Single().OperName, report.Single().StartTime, report.Single().EndTime, report.Single().RRAmt));
            ObservableCollection<saleDetailInfo> dishes = new ObservableCollection<saleDetailInfo>();
            DbService.GetSaleDetailGroupList(query, dishes);
            Assert.Equal(new[] { ("水煮鱼", 0m, 40m), ("米饭", 1m, 30m), ("凉拌木耳", 0m, 0m), ("牛腩", 1.5m, 51.8m) }, dishes.OrderBy(d => d.ProductID).Select(d => (d.ProductName, d.Qty, d.Amt)));
            // The list sorted by dish type and its print by dish type read each dish's type, and
            // the printed amount adds the dish's surcharge.
            Assert.Equal(new[] { (3, 2m), (4, 0m), (5, 0m), (5, 1.5m) }, dishes.OrderBy(d => d.ProductID).Select(d => (d.TypeID, d.AddAmt)));
            DbService.GetSaleDetailListOrderByType(query, dishes);
            Assert.Equal(new[] { 3, 4, 5, 5 }, dishes.Select(d => d.TypeID).OrderBy(t => t));
            DbService.GetRetireDetailGroupList(query, dishes);
            Assert.Equal(new[] { -10m, -12.8m }, dishes.OrderBy(d => d.ProductID).Select(d => d.Amt));
            DbService.GetSaleDetailGroupListByType(query, dishes);
            Assert.Equal(116m, dishes.Sum(d => d.RRAmt));
            // The next shift starts at the end of the hand-over and has no bills yet.
            Assert.Equal(new DateTime(2024, 5, 1, 22, 0, 0), DbService.GetHandOverTime(1, 7));
            query.MinDate = DbService.GetHandOverTime(1, 7).ToString("yyyy-MM-dd HH:mm:ss");
            query.MaxDate = "2024-05-02 06:00:00";
            DbService.GetSaleMasterInfo(query, sales);
            Assert.Empty(sales);
            // A clerk who never handed over starts at midnight today.
            Assert.Equal(DateTime.Today, DbService.GetHandOverTime(1, 9));
        }
    }
}
