using Newtonsoft.Json.Linq;
using Xunit;
using ZalroDex.Service;

namespace ZalroDex.Tests.Online
{
    /// <summary>
    /// A reply whose F_Success is not "00": the ping counts as offline and leaves the server time, a
    /// download gives nothing.
    /// </summary>
    [Collection("Online")]
    public class FailedReplyTests : BackOfficeTest
    {
        [Fact]
        public void RefusedPingMeansOffline()
        {
            Server.Fail = "门店已停用";
            BaseService.ServerDateTime = "20240101000000000";

            Assert.False(ClientSynRequest.JustCheckIsOnLine());
            Assert.Equal("20240101000000000", BaseService.ServerDateTime);
        }

        [Fact]
        public void RefusedDownloadGivesNoRows()
        {
            Server.Table("table/search.do").Add(JObject.Parse("{\"f_id\":12,\"f_name\":\"大厅12\"}"));
            Server.Fail = "门店已停用";

            Assert.Equal("", ClientSynRequest.TableDown("table/search.do", ""));
            Assert.Empty(ClientSynRequest.CheckTableInfo(false));
        }
    }
}
