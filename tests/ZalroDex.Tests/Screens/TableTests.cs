using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Tests.Online;

namespace ZalroDex.Tests.Screens
{
    /// <summary>
    /// A table added in the table screen takes the next free code of the store; tables, types and
    /// delivery seats saved on screen are stored for the store and come back with the back office's
    /// download; a table of the map stays when its bill is paid and cleared.
    /// </summary>
    [Collection("Online")]
    public class TableTests : BackOfficeTest
    {
        [Fact]
        public void NewTableTakesTheNextCodeOfTheStore()
        {
            // The first table of a store is 1; tables of other stores do not count.
            Execute("INSERT INTO tableInfo (ID,SID,Code,TypeID) VALUES (3,5,'40',2)");
            Assert.Equal("1", TableService.GenTableCode());

            Execute("INSERT INTO tableInfo (ID,SID,Code,TypeID) VALUES (1,1,'3',2),(2,1,'12',2),(4,1,'99',0)");
            // Tables without a type do not count either.
            Assert.Equal("13", TableService.GenTableCode());
        }

        [Fact]
        public void ATableAndATypeSavedOnScreenAreInTheMap()
        {
            // What ClientSynRequest.UpdateTable/UpdateTableTypeInfo store once the back office took them.
            TableService.UpdateTableTypeInfo(new tableTypeInfo { ID = 4, SID = 1, SPID = 2, Name = "包厢" });
            TableService.UpdateTableInfo(new tableInfo { ID = 9, SID = 1, SPID = 2, Code = "B1", Name = "包厢1", TypeID = 4 });

            Assert.Equal("包厢", Assert.Single(DbService.QueryTableType(1)).Name);
            Assert.Equal(4, Assert.Single(DbService.QueryTableInfo(1)).TypeID);
        }

        [Fact]
        public void ATableRenamedOnScreenIsStillRenamedAfterTheNextDownload()
        {
            Server.Table("tabletype/search.do").Add(JObject.Parse("{\"ID\":4,\"SID\":1,\"SPID\":2,\"Name\":\"包厢\"}"));
            Server.Table("table/search.do").Add(JObject.Parse("{\"f_id\":12,\"f_sid\":1,\"f_spid\":2,\"f_code\":\"B02\",\"f_name\":\"B02\",\"f_typeid\":4}"));
            // What ClientSynRequest.UpdateTableTypeInfo/UpdateTable send (both stop before it at BaseService.GetNow's hidden format).
            ClientSynRequest.TableUpdate("tb_table_type", JsonConvert.SerializeObject(new[] { new tableTypeInfo { ID = 4, SID = 1, SPID = 2, Name = "雅间" } }));
            ClientSynRequest.TableUpdate("tb_table", JsonConvert.SerializeObject(new[] { new tableInfo { ID = 12, SID = 1, SPID = 2, Code = "B02", Name = "包厢二", TypeID = 4 } }));

            // The download of the next start (LogLoading).
            CompareSynVersion.UpdateTableTypeInfo(ClientSynRequest.CheckTableTypeInfo(false));
            CompareSynVersion.UpdateTableInfo(ClientSynRequest.CheckTableInfo(false));

            Assert.Equal("雅间", Assert.Single(DbService.QueryTableType(1)).Name);
            Assert.Equal("包厢二", Assert.Single(DbService.QueryTableInfo(1)).Name);
        }

        [Fact]
        public void ATableOfTheMapStaysWhenItsBillIsPaidAndCleared()
        {
            TableService.UpdateTableInfo(new tableInfo { ID = 9, SID = 1, SPID = 2, Code = "B01", Name = "B01", TypeID = 4 });
            Execute("INSERT INTO tableInfo (ID,SID,Code,DaTaiFlag) VALUES (2000009,1,'B01-2',1)");

            // What checkout and clearing do with the bill's table id (TableService.ClearTables, Payment, TableMain); a 带台 goes.
            DbService.DeleteDaTaiTableInfo(9);
            DbService.DeleteDaTaiTableInfo(2000009);

            Assert.Equal("B01", Assert.Single(DbService.QueryTableInfo(1)).Name);
            Assert.Equal(0, Scalar<int>("SELECT count(*) FROM tableInfo WHERE ID = 2000009"));
        }

        [Fact]
        public void APaidScanOrderIsNotMadeIntoASaleTwice()
        {
            // Saved as TableService.GenFastFoodByBarCodeDish saves the sale of scan order 5001.
            saleMasterInfo master = new saleMasterInfo { SID = 1, SPID = 2, BillNo = "B0007", BarCodeDishID = 5001 };
            Assert.True(DbService.InsertSaleMasterInfo(master));

            // Its next fetch finds that sale; an order whose id is only a sale's own ID finds none.
            Assert.Equal(1, DbService.GetSaleMasterCountByOrderID(5001));
            Assert.Equal(0, DbService.GetSaleMasterCountByOrderID(master.ID));
        }

        [Fact]
        public void AScanOrderWithItsPaymentLinesUnderBillIsSelLoads()
        {
            // A scan order as ClientSynRequest's bardish download reads it: no BillPayMode lines, the payment under BillIsSel.
            barCodeDishMxInfo order = new barCodeDishMxInfo(JObject.Parse("{\"BillId\":5001,\"BillPayMode\":[],\"BillIsSel\":[{\"paycode\":\"01\",\"TotalAmount\":28}]}"));

            Assert.Equal(28m, Assert.Single(order.DishPayList).TotalAmount);
        }

        [Fact]
        public void AScanOrderDishMarkedHurryLoadsAsHurriedNotCalled()
        {
            barCodeDishMxInfo order = new barCodeDishMxInfo(JObject.Parse("{\"BillId\":5001,\"BillDish\":[{\"ProductID\":21,\"Price\":28,\"hurryflag\":1}]}"));

            saleDetailInfo dish = Assert.Single(order.DishDetailList);
            Assert.Equal(1, dish.HurryFlag);
            Assert.Equal(0, dish.CallDishFlag);
        }

        [Fact]
        public void AScanOrderPaymentLineWithBlankIdsLoads()
        {
            barCodeTablePayMxInfo pay = new barCodeTablePayMxInfo(JObject.Parse("{\"SID\":null,\"SPID\":\"\",\"apppayid\":null,\"TotalAmount\":28}"));

            Assert.Equal(28m, pay.TotalAmount);
            Assert.Equal(0, pay.apppayid);
        }

        [Fact]
        public void DeliverySeatsAreStoredAndReadBackForTheStore()
        {
            DeliverSeatService service = new DeliverSeatService();
            Assert.True(service.UpdateLocalDeliverSeat(new[] { new DeliverSeatInfo { id = 1, sid = 1, spid = 2, code = "01", name = "自取", status = 0 }, new DeliverSeatInfo { id = 2, sid = 3, spid = 2, code = "02" } }));

            DeliverSeatInfo seat = Assert.Single(service.GetDeliverSeatInfo(1, 2));
            Assert.Equal("自取", seat.name);
            Assert.Equal(0, seat.status);
        }
    }
}
