using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Screens
{
    /// <summary>
    /// A table added in the table screen takes the next free code of the store; tables, types and
    /// delivery seats saved on screen are stored for the store.
    /// </summary>
    public class TableTests : TestDb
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
