using System.Linq;
using Xunit;
using ZalroDex.Service;

namespace ZalroDex.Tests.Online
{
    [Collection("Online")]
    public class OnlineCheckTests : BackOfficeTest
    {
        [Fact]
        public void AnsweredPingMeansOnlineAndTakesTheServerTime()
        {
            BaseService.ServerDateTime = null;

            Assert.True(ClientSynRequest.JustCheckIsOnLine());

            Assert.EndsWith("/ping.aspx", Server.Requests.Single().Key);
            Assert.Equal(17, BaseService.ServerDateTime.Length);
        }

        [Fact]
        public void NoServerMeansOffline()
        {
            Server.Dispose();

            Assert.False(ClientSynRequest.JustCheckIsOnLine());
        }
    }
}
