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
    }
}
