/*
 * Checks the online probe three ways against the back-office server: an answered ping returns true
 * and sets the server time, a failure reply returns false and keeps the time, and a stopped server
 * returns false.
 */
using System.Linq;
using Xunit;
using ZalroDex.Service;

namespace ZalroDex.Tests.Online
{
    [Collection("Online")]
    public class OnlineCheckTests : BackOfficeTest
    {
        [Fact]
        public void AnsweredPingMeansOnlineAndTakesTheServerTimeARefusedOrMissingServerOffline()
        {
            // Cleared first so that the length check below shows the ping itself wrote the time.
            BaseService.ServerDateTime = null;

            Assert.True(ClientSynRequest.JustCheckIsOnLine());

            Assert.EndsWith("/ping.aspx", Server.Requests.Single().Key);
            Assert.Equal(17, BaseService.ServerDateTime.Length);
            // A reply whose F_Success is not "00" counts as offline and leaves the server time.
            Server.Fail = "门店已停用";
            BaseService.ServerDateTime = "20240101000000000";
            Assert.False(ClientSynRequest.JustCheckIsOnLine());
            Assert.Equal("20240101000000000", BaseService.ServerDateTime);

            // With the server disposed, no reply comes at all.
            Server.Dispose();
            Assert.False(ClientSynRequest.JustCheckIsOnLine());
        }
    }
}
