/*
 * Each test saves bills and take-out rows straight through DbService, then reads them back with
 * the same queries the take-out screens use and checks the fields that come back. Delivery records
 * point at a bill by its MasterID, so a bill is inserted before its record.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Screens
{
    /// <summary>
    /// The take-out screen saves the order's delivery record against the bill it has just saved,
    /// and take-out management lists the records with their bills.
    /// </summary>
    public class ToGoTests : TestDb
    {
        [Fact]
        public void TakeOutManagementListsTheStoresOrdersWithTheirBills()
        {
            // Both bills share deliverer 李四 and status 1 below, so the store (SID 1 or 5) is the
            // only thing that keeps T0002 out of the list.
            saleMasterInfo master = new saleMasterInfo { SID = 1, SPID = 2, BillNo = "T0001", ToGoFlag = 1, RRAmt = 36m };
            DbService.InsertSaleMasterInfo(master);
            saleMasterInfo other = new saleMasterInfo { SID = 5, SPID = 2, BillNo = "T0002", ToGoFlag = 1, RRAmt = 12m };
            DbService.InsertSaleMasterInfo(other);
            // master.ID is only known once InsertSaleMasterInfo has stored the bill.
            DbService.InsertToGoFlow(new togoflowInfo { MasterID = master.ID, Name = "张三", Address = "人民路1号", ToGoUser = "李四", Status = 1 });
            DbService.InsertToGoFlow(new togoflowInfo { MasterID = other.ID, Name = "王五", ToGoUser = "李四", Status = 1 });
            ObservableCollection<togoflowInfo> list = new ObservableCollection<togoflowInfo>();

            // Unsettled orders of 李四 in store 1, as the settle tab loads them.
            DbService.GetToGoMaster(1, "李四", 1, list);

            // BillNo and RRAmt are not set on the delivery record, so these values come from the
            // joined bill.
            togoflowInfo row = list.Single();
            Assert.Equal(master.ID, row.MasterID);
            Assert.Equal("T0001", row.BillNo);
            Assert.Equal(36m, row.RRAmt);
            // Settled orders (status 2) are listed apart.
            DbService.GetToGoMaster(1, "", 2, list);
            Assert.Empty(list);
        }

        [Fact]
        public void VoidingAnOrderLoadsItsBillIntoTheGivenMaster()
        {
            saleMasterInfo master = new saleMasterInfo { SID = 1, SPID = 2, BillNo = "T0003", ToGoFlag = 1, RRAmt = 28m };
            DbService.InsertSaleMasterInfo(master);
            // The call fills this existing instance in place rather than returning a new one.
            saleMasterInfo loaded = new saleMasterInfo();

            // The void key reads the order's bill into the sale screen's master.
            DbService.GetSaleMasterInfo(1, master.ID, loaded);

            Assert.Equal(master.ID, loaded.ID);
            Assert.Equal("T0003", loaded.BillNo);
            Assert.Equal(28m, loaded.RRAmt);
        }

        [Fact]
        public void AnOrdersNewestDeliveryRecordIsTheOneRead()
        {
            // No bill with ID 9 exists, so the record is read without a bill. The second insert
            // has status 1, so reading 1 shows the later record wins.
            DbService.InsertToGoFlow(new togoflowInfo { MasterID = 9, Name = "张三", ToGoUser = "李四", Status = 0 });
            DbService.InsertToGoFlow(new togoflowInfo { MasterID = 9, Name = "张三", ToGoUser = "李四", Status = 1 });

            Assert.Equal(1, DbService.GetToGoFlowInfo(9).Status);
        }

        [Fact]
        public void AddressSearchListsTheMatchingAddressesUnderAddress()
        {
            // The search text 人民 appears in name but not in alias, and code comes back as FID.
            Execute("INSERT INTO togoaddress (code, name, alias, enable, addrtype) VALUES ('A01', '人民路1号', 'rml', 1, 5)");
            ObservableCollection<togoflowInfo> list = new ObservableCollection<togoflowInfo>();

            DbService.GetToGoAddress("人民", list);

            togoflowInfo row = list.Single();
            Assert.Equal("A01", row.FID);
            Assert.Equal("人民路1号", row.Address);
        }
    }
}
