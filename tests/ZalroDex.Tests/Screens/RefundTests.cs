using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Ui.Main;

namespace ZalroDex.Tests.Screens
{
    /// <summary>
    /// The sale query finds a sale saved at the till with its lines and pay ways, which the refund
    /// starts from. Refunding a sale clears its cashier settlement detail; a sale still in a
    /// settlement is found by the bill query before the refund is allowed.
    /// </summary>
    public class RefundTests : TestDb
    {
        [Fact]
        public void SaleQueryCountsTheBillsAndFindsASaleByItsBillNoWithItsLinesAndPayWays()
        {
            saleMasterInfo master = new saleMasterInfo { SID = 1, SPID = 2, BillNo = "B0009", OperID = 7, MemberID = 5, Status = 1, TableName = "大厅1", Amt = 20m, RRAmt = 20m, PayTime = new DateTime(2024, 5, 1, 12, 0, 0) };
            Assert.True(DbService.InsertSaleMasterInfo(master));
            Assert.True(DbService.InsertSaleDetailInfo(new List<saleDetailInfo> { new saleDetailInfo { SID = 1, SPID = 2, MasterID = master.ID, ProductID = 101, TypeID = 5, Qty = 2, Price = 10m, Amt = 20m, RRAmt = 20m } }));
            Assert.True(DbService.InsertSalePaWayInfo(new List<salePayWayInfo> { new salePayWayInfo { MasterID = master.ID, PayID = 1, PayName = "现金", PayAmt = 50m, RRAmt = 20m, ChangeAmt = 30m } }));
            saleMasterInfo card = new saleMasterInfo { SID = 1, SPID = 2, BillNo = "B0002", OperID = 8, RRAmt = 15m, PayTime = master.PayTime };
            DbService.InsertSaleMasterInfo(card);
            DbService.InsertSaleDetailInfo(new List<saleDetailInfo> { new saleDetailInfo { SID = 1, SPID = 2, MasterID = card.ID, ProductID = 102, TypeID = 6, Qty = 1, Price = 15m, Amt = 15m, RRAmt = 15m } });
            DbService.InsertSalePaWayInfo(new List<salePayWayInfo> { new salePayWayInfo { MasterID = card.ID, PayID = 2, PayName = "银行卡", PayAmt = 15m, RRAmt = 15m, CardNo = "6222" } });
            queryInfo query = new queryInfo();
            query.MinDate = "2024-05-01 00:00:00";
            query.MaxDate = "2024-05-01 23:59:59";
            ObservableCollection<saleMasterInfo> sales = new ObservableCollection<saleMasterInfo>();

            // Page 0 is the first page with the totals.
            queryResultInfo all = DbService.GetSaleMasterInfoNorvaNoTime(query, sales, 0, 1);
            Assert.Equal(2, all.Count);
            Assert.Equal(35m, all.RRAmt);
            // The sales flow report over the day lists the bills with their pay way, amount paid,
            // change, time and cashier; its summary groups them by pay way.
            Execute("INSERT INTO userInfo (ID,SID,Code,Name) VALUES (7,1,'07','张三')");
            Execute("INSERT INTO paywayInfo (ID,Code,Name) VALUES (1,'01','现金'),(2,'02','银行卡')");
            ObservableCollection<reportSaleInfo> flow = new ObservableCollection<reportSaleInfo>();
            ReportDBService.GenFlowReportData(query, flow);
            Assert.Equal(new[] { "B0002", "B0009" }, flow.Select(r => r.BillNo).OrderBy(c => c));
            reportSaleInfo cash = flow.Single(r => r.BillNo == "B0009");
            Assert.Equal(("张三", "现金", 50m, 30m, master.PayTime), (cash.OperName, cash.Name, cash.PayAmt, cash.ChangeAmt, cash.CreateTime));
            // Each row shows its pay way's card number and the bill's table; the pay-way filter
            // (the combo sets TypeID) keeps that pay way's rows.
            Assert.Equal(("大厅1", "6222"), (cash.SeatName, flow.Single(r => r.BillNo == "B0002").CardNo));
            query.TypeID = 2;
            ReportDBService.GenFlowReportData(query, flow);
            Assert.Equal("B0002", flow.Single().BillNo);
            query.TypeID = 0;
            ReportDBService.GenFlowSummaryReportData(query, flow);
            Assert.Equal(new[] { ("银行卡", 15m), ("现金", 20m) }, flow.OrderBy(r => r.RRAmt).Select(r => (r.Name, r.RRAmt)));
            // The sales report and its summary give a row for each pay way of the day, with the
            // cents of a bill with cents (dishes 12.80 and 51.80 of a weighed 1.5, discount 5.80)
            // beside a whole one.
            saleMasterInfo cents = new saleMasterInfo { SID = 1, SPID = 2, BillNo = "B0030", Amt = 64.6m, DscAmt = 5.8m, RRAmt = 58.8m, PayTime = master.PayTime };
            DbService.InsertSaleMasterInfo(cents);
            DbService.InsertSaleDetailInfo(new List<saleDetailInfo> { new saleDetailInfo { MasterID = cents.ID, ProductID = 101, Qty = 1, Amt = 12.8m, RRAmt = 12.8m }, new saleDetailInfo { MasterID = cents.ID, ProductID = 102, Qty = 1.5m, Amt = 51.8m, DscAmt = 5.8m, RRAmt = 46m } });
            DbService.InsertSalePaWayInfo(new List<salePayWayInfo> { new salePayWayInfo { MasterID = cents.ID, PayID = 1, PayName = "现金", PayAmt = 60m, RRAmt = 58.8m, ChangeAmt = 1.2m } });
            ObservableCollection<reportSaleInfo> rows = new ObservableCollection<reportSaleInfo>();
            Assert.Equal(93.8m, ReportDBService.GenSaleReportData(query, rows).RRAmt);
            Assert.Equal(new[] { ("现金", 5.8m), ("银行卡", 0m) }, rows.Select(r => (r.PayName, r.DscAmt)).OrderBy(n => n.PayName));
            ReportDBService.GenSaleSummaryReportData(query, rows);
            Assert.Equal(new[] { (78.8m, 5.8m), (15m, 0m) }, rows.Select(r => (r.RRAmt, r.DscAmt)));
            // The dish-type filter keeps the bills with a dish of that type.
            query.TypeID = 5;
            ReportDBService.GenSaleReportData(query, rows);
            Assert.Equal("现金", rows.Single().PayName);
            query.TypeID = 0;
            // One cashier's bills.
            query.UserID = 8;
            Assert.Equal(1, DbService.GetSaleMasterInfoNorvaNoTime(query, sales, 0, 1).Count);
            Assert.Equal("B0002", sales.Single().BillNo);
            // A member's bills, found by the member's card number.
            Execute("INSERT INTO memberInfo (ID,SPID,CardNo,CardName) VALUES (5,2,'8001','李四')");
            query.UserID = 0;
            query.Cardno = "8001";
            Assert.Equal(1, DbService.GetSaleMasterInfoNorvaNoTime(query, sales, 0, 1).Count);
            Assert.Equal("B0009", sales.Single().BillNo);
            query.Cardno = "";

            // The refund starts from the sale found by its bill number.
            query.Note = "B0009";
            DbService.GetSaleMasterInfoNorvaNoTime(query, sales, 1, 10);
            Assert.Equal(master.ID, sales.Single().ID);
            ObservableCollection<saleDetailInfo> lines = new ObservableCollection<saleDetailInfo>();
            DbService.GetSaleDetailInfo(1, master.ID, lines);
            Assert.Equal(2m, lines.Single().Qty);
            ObservableCollection<salePayWayInfo> pays = new ObservableCollection<salePayWayInfo>();
            DbService.GetSalePayWayInfo(master.ID, pays);
            Assert.Equal(50m, pays.Single().PayAmt);

            // On the same day a bill with a rounding and a write-off line whose pay ways the
            // store's list lacks (stored as Payment adds them).
            query.Note = "";
            saleMasterInfo rounded = new saleMasterInfo { SID = 1, SPID = 2, BillNo = "B0031", Amt = 70m, OtherAmt = 8m, DecAmt = 2m, RRAmt = 60m, PayTime = master.PayTime };
            DbService.InsertSaleMasterInfo(rounded);
            DbService.InsertSalePaWayInfo(new List<salePayWayInfo> { new salePayWayInfo { MasterID = rounded.ID, PayID = 1, PayName = "现金", PayAmt = 60m, RRAmt = 60m },
                new salePayWayInfo { MasterID = rounded.ID, PayID = DbService.GetPayId(PayWayResources.Instance.OtherAmtPayCode, 1), PayName = PayWayResources.Instance.OtherAmtPayName, PayAmt = 8m, RRAmt = 8m },
                new salePayWayInfo { MasterID = rounded.ID, PayID = DbService.GetPayId(PayWayResources.Instance.DecAmtPayCode, 1), PayName = PayWayResources.Instance.DecAmtPayName, PayAmt = 2m, RRAmt = 2m } });
            // The flow report names the lines 优惠 and 抹零 and keeps the cents; so does its summary.
            ReportDBService.GenFlowReportData(query, flow);
            Assert.Equal(new[] { ("B0002", "银行卡", 15m), ("B0009", "现金", 20m), ("B0030", "现金", 58.8m), ("B0031", "优惠", 2m), ("B0031", "抹零", 8m), ("B0031", "现金", 60m) }, flow.Select(r => (r.BillNo, r.Name, r.RRAmt)).OrderBy(r => r));
            ReportDBService.GenFlowSummaryReportData(query, flow);
            Assert.Equal(new[] { ("优惠", 2m, 0m), ("抹零", 8m, 0m), ("银行卡", 15m, 0m), ("现金", 138.8m, 31.2m) }, flow.OrderBy(r => r.RRAmt).Select(r => (r.Name, r.RRAmt, r.ChangeAmt)));
        }

        [Fact]
        public void BulkEntryOfTheSaleReportKeepsTheBillsWithAWeighedDish()
        {
            DateTime paid = new DateTime(2024, 5, 2, 12, 0, 0);
            saleMasterInfo weighed = new saleMasterInfo { SID = 1, SPID = 2, BillNo = "B0040", Amt = 18m, RRAmt = 18m, PayTime = paid };
            DbService.InsertSaleMasterInfo(weighed);
            DbService.InsertSaleDetailInfo(new List<saleDetailInfo> { new saleDetailInfo { SID = 1, SPID = 2, MasterID = weighed.ID, ProductID = 103, EditNumFlag = 1, Qty = 1.2m, Amt = 18m, RRAmt = 18m } });
            DbService.InsertSalePaWayInfo(new List<salePayWayInfo> { new salePayWayInfo { MasterID = weighed.ID, PayID = 1, PayName = "现金", PayAmt = 18m, RRAmt = 18m } });
            saleMasterInfo plain = new saleMasterInfo { SID = 1, SPID = 2, BillNo = "B0041", Amt = 10m, RRAmt = 10m, PayTime = paid };
            DbService.InsertSaleMasterInfo(plain);
            DbService.InsertSaleDetailInfo(new List<saleDetailInfo> { new saleDetailInfo { SID = 1, SPID = 2, MasterID = plain.ID, ProductID = 101, Qty = 1, Amt = 10m, RRAmt = 10m } });
            DbService.InsertSalePaWayInfo(new List<salePayWayInfo> { new salePayWayInfo { MasterID = plain.ID, PayID = 1, PayName = "现金", PayAmt = 10m, RRAmt = 10m } });
            // The report screen's 散装 entry sets TypeID 999.
            queryInfo query = new queryInfo();
            query.MinDate = "2024-05-02 00:00:00";
            query.MaxDate = "2024-05-02 23:59:59";
            query.TypeID = 999;
            ObservableCollection<reportSaleInfo> rows = new ObservableCollection<reportSaleInfo>();

            Assert.Equal(18m, ReportDBService.GenSaleReportData(query, rows).RRAmt);
            Assert.Equal(18m, ReportDBService.GenSaleSummaryReportData(query, rows).RRAmt);
        }

        [Fact]
        public void PartRefundStoresTheReturnedQuantityOfTheLine()
        {
            saleMasterInfo master = new saleMasterInfo { SID = 1, SPID = 2, BillNo = "B0010", Status = 1, Amt = 30m, RRAmt = 30m };
            DbService.InsertSaleMasterInfo(master);
            saleDetailInfo line = new saleDetailInfo { SID = 1, SPID = 2, MasterID = master.ID, ProductID = 101, Qty = 3, Price = 10m, Amt = 30m, RRAmt = 30m };
            DbService.InsertSaleDetailInfo(new List<saleDetailInfo> { line });

            // The refund screen raises the line's returned quantity by the count returned.
            line.SubQty += 1;
            DbService.UpdateSaleDetailSubQty(line);

            ObservableCollection<saleDetailInfo> lines = new ObservableCollection<saleDetailInfo>();
            DbService.GetSaleDetailInfo(1, master.ID, lines);
            Assert.Equal(1m, lines.Single().SubQty);
            Assert.Equal(2m, lines.Single().Rcount);
        }

        [Fact]
        public void WholeBillRefundReturnsEveryLineAndMarksTheBillRefunded()
        {
            saleMasterInfo master = new saleMasterInfo { SID = 1, SPID = 2, BillNo = "B0020", Status = 1, Amt = 25m, RRAmt = 25m };
            DbService.InsertSaleMasterInfo(master);
            DbService.InsertSaleDetailInfo(new List<saleDetailInfo>
            {
                new saleDetailInfo { SID = 1, SPID = 2, MasterID = master.ID, ProductID = 101, Qty = 2, Price = 10m, RRAmt = 20m },
                new saleDetailInfo { SID = 1, SPID = 2, MasterID = master.ID, ProductID = 102, Qty = 1, Price = 5m, RRAmt = 5m }
            });
            // The bill itself is not a refund of itself.
            Assert.False(DbService.CheckRefundBill("B0020"));

            // The negative bill names the refunded one; then the lines and the bill are marked.
            saleMasterInfo refund = new saleMasterInfo { SID = 1, SPID = 2, BillNo = "B0021", SaleType = 2, Amt = -25m, RRAmt = -25m, RefundBillNo = "B0020" };
            DbService.InsertSaleMasterInfo(refund);
            DbService.InsertSaleDetailInfo(new List<saleDetailInfo> { new saleDetailInfo { SID = 1, SPID = 2, MasterID = refund.ID, ProductID = 101, ProductName = "水煮鱼", Qty = -2, RRAmt = -25m } });
            DbService.UpdateSaleDetailSubQty(master);
            DbService.UpdateMasterRefund(master.ID, false);

            Assert.True(DbService.CheckRefundBill("B0020"));
            ObservableCollection<saleDetailInfo> lines = new ObservableCollection<saleDetailInfo>();
            DbService.GetSaleDetailInfo(1, master.ID, lines);
            Assert.All(lines, l => Assert.Equal(l.Qty, l.SubQty));
            Assert.Equal(2L, Scalar<long>("SELECT refund_state FROM t_sale_master WHERE ID = @id", new { id = master.ID }));
            Assert.Equal(25m, Scalar<decimal>("SELECT onday_refund FROM t_sale_master WHERE ID = @id", new { id = master.ID }));
            // The refund report lists the refund with its bill and dish.
            ObservableCollection<reportSaleInfo> rows = new ObservableCollection<reportSaleInfo>();
            ReportDBService.GenRefundReportData(new queryInfo(), rows);
            Assert.Equal(("B0021", "水煮鱼", -2m), (rows.Single().BillNo, rows.Single().Name, rows.Single().Qty));
        }

        [Fact]
        public void RefundedSaleLeavesTheCashierSettlement()
        {
            Execute("INSERT INTO y_settlemaster (_id,sale_master_id,spid) VALUES (5,9,1),(6,10,1)");
            Execute("INSERT INTO y_settledetail (y_settleid,sale_master_id) VALUES (5,9),(5,9),(6,10)");
            Assert.True(DbService.CheckSettleRefund(9));
            Assert.False(DbService.CheckSettleRefund(11));

            DbService.UpdateSettleRefund(9);

            Assert.Equal(0L, Scalar<long>("SELECT COUNT(1) FROM y_settledetail WHERE y_settleid = 5"));
            // Other sales' settlements and the settlement master stay.
            Assert.Equal(1L, Scalar<long>("SELECT COUNT(1) FROM y_settledetail WHERE y_settleid = 6"));
            Assert.Equal(2L, Scalar<long>("SELECT COUNT(1) FROM y_settlemaster"));
        }
    }
}
