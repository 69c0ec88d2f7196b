using System.Collections.ObjectModel;
using System.Linq;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Screens
{
    /// <summary>
    /// The take-out screen saves the order's delivery record against the bill it has just saved.
    /// </summary>
    public class ToGoTests : ScreensDb
    {
        [Fact]
        public void TakeOutOrderIsSavedAgainstItsBill()
        {
            togoflowInfo flow = new togoflowInfo();
            flow.MasterID = 9;
            flow.Name = "张三";
            flow.Mobile = "13800000000";
            flow.Address = "人民路1号";
            flow.ToGoUser = "李四";
            flow.Status = 1;

            DbService.InsertToGoFlow(flow);

            Assert.Equal(1L, Scalar<long>("SELECT COUNT(1) FROM togoflow WHERE MasterID = 9"));
        }

        [Fact]
        public void TakeOutManagementListsTheStoresOrdersWithTheirBills()
        {
            saleMasterInfo master = new saleMasterInfo { SID = 1, SPID = 2, BillNo = "T0001", ToGoFlag = 1, RRAmt = 36m };
            DbService.InsertSaleMasterInfo(master);
            saleMasterInfo other = new saleMasterInfo { SID = 5, SPID = 2, BillNo = "T0002", ToGoFlag = 1, RRAmt = 12m };
            DbService.InsertSaleMasterInfo(other);
            DbService.InsertToGoFlow(new togoflowInfo { MasterID = master.ID, Name = "张三", Address = "人民路1号", ToGoUser = "李四", Status = 1 });
            DbService.InsertToGoFlow(new togoflowInfo { MasterID = other.ID, Name = "王五", ToGoUser = "李四", Status = 1 });
            ObservableCollection<togoflowInfo> list = new ObservableCollection<togoflowInfo>();

            // Unsettled orders of 李四 in store 1, as the settle tab loads them.
            DbService.GetToGoMaster(1, "李四", 1, list);

            togoflowInfo row = list.Single();
            Assert.Equal(master.ID, row.MasterID);
            Assert.Equal("T0001", row.BillNo);
            Assert.Equal(36m, row.RRAmt);
            // Settled orders (status 2) are listed apart.
            DbService.GetToGoMaster(1, "", 2, list);
            Assert.Empty(list);
        }
    }
}
