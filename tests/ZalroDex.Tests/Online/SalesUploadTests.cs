using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Online
{
    [Collection("Online")]
    public class SalesUploadTests : BackOfficeTest
    {
        [Fact]
        public void SaleSavedAtTheTillIsUploadedWithItsLinesAndPaymentsAndMarked()
        {
            // Saved as Payment saves it: header (paid, not uploaded), lines and pay ways of that header.
            saleMasterInfo master = new saleMasterInfo { SID = 1, SPID = 2, BillNo = "B0005", OperID = 7, Status = 1, UPFlag = 0, Amt = 38m, RRAmt = 38m, CreateTime = new DateTime(2024, 1, 1, 12, 0, 0), PayTime = new DateTime(2024, 1, 1, 12, 5, 0) };
            Assert.True(DbService.InsertSaleMasterInfo(master));
            Assert.True(DbService.InsertSaleDetailInfo(new List<saleDetailInfo> { new saleDetailInfo { SID = 1, SPID = 2, MasterID = master.ID, ProductID = 101, ProductName = "水煮鱼", Qty = 1, Price = 38m, Amt = 38m, RRAmt = 38m } }));
            Assert.True(DbService.InsertSalePaWayInfo(new List<salePayWayInfo> { new salePayWayInfo { MasterID = master.ID, PayID = 1, PayName = "现金", PayCode = Constants.PAY_CASH, PayAmt = 38m, RRAmt = 38m } }));

            ClientSynRequest.UploadPaymentInfo();

            JObject sale = Assert.Single(Server.Sales);
            Assert.Equal("B0005", (string)sale["master"][0]["BillNo"]);
            Assert.Equal(38m, (decimal)sale["master"][0]["RRAmt"]);
            Assert.Equal(7, (int)sale["master"][0]["OperID"]);
            Assert.Single((JArray)sale["detail"]);
            Assert.Single((JArray)sale["pay"]);
            // The uploaded sale is marked so that it is not sent again.
            ClientSynRequest.UploadPaymentInfo();
            Assert.Single(Server.Sales);
            // Sent again after its reply was lost (not marked), it is still kept once.
            Execute("UPDATE t_sale_master SET UPFlag=0");
            ClientSynRequest.UploadPaymentInfo();
            Assert.Single(Server.Sales);
            // So is an uploaded hand-over.
            DbService.InsertHandOverMasterInfo(new handoverMasterInfo { SID = 1, SPID = 2, OperID = 7, RRAmt = 38m });
            ClientSynRequest.UploadHandOverInfo();
            ClientSynRequest.UploadHandOverInfo();
            Assert.Equal(38m, (decimal)Assert.Single(Server.Table("handover/save.do"))["RRAmt"]);
            Assert.Empty(DbService.GetHandOverMasterInfo(1, 0));

            // The server sale query (SaleQuery) lists it with its lines; a refund there marks it refunded once.
            var masters = new ObservableCollection<saleMasterInfo>();
            var lines = new ObservableCollection<saleDetailInfo>();
            Assert.Equal(1, ClientSynRequest.GetSaleMasterInfo("2024-01-01 00:00:00", "2024-01-01 23:59:59", "B0005", "", "", masters, lines, new ObservableCollection<saleMemoInfo>(), new ObservableCollection<salePayWayInfo>()));
            Assert.Equal("B0005", Assert.Single(masters).BillNo);
            Assert.Equal("水煮鱼", Assert.Single(lines).ProductName);
            // Asked by a member's card (the query screen's member box), a bill of no member is not listed.
            Server.Members.Add(new JObject { ["id"] = 1001, ["cardno"] = "8001" });
            masters.Clear();
            ClientSynRequest.GetSaleMasterInfo("2024-01-01 00:00:00", "2024-01-01 23:59:59", "", "", "", masters, lines, new ObservableCollection<saleMemoInfo>(), new ObservableCollection<salePayWayInfo>(), 0, "", "8001");
            Assert.Empty(masters);
            Assert.Equal(1, ClientSynRequest.queryMasterByBillno("B0005", 38m));
            Assert.Equal(-1, ClientSynRequest.queryBillnoYNRefund("B0005", 38m));
            Assert.Equal(1, ClientSynRequest.SaleRefund("B0005", 38m, "菜品问题"));
            Assert.Equal(1, ClientSynRequest.queryBillnoYNRefund("B0005", 38m));
            Assert.Equal(-1, ClientSynRequest.SaleRefund("B0005", 38m, ""));
        }
    }
}
