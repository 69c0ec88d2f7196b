using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Online
{
    [Collection("Online")]
    public class MemberTests : BackOfficeTest
    {
        [Fact]
        public void MemberFoundByMobileIsRechargedOnTheServer()
        {
            Server.Members.Add(JObject.Parse("{\"id\":3,\"cardno\":\"8001\",\"mobile\":\"13800000000\",\"cardstatus\":0,\"nowmoney\":50}"));
            List<memberInfo> found = new List<memberInfo>();

            Assert.True(MemberService.GetMemberInfo("13800000000", "", found));
            memberInfo member = Assert.Single(found);
            Assert.Equal("8001", member.CardNo);

            // Paid 100 with 20 given: the card gets 120.
            Assert.Equal(1, MemberService.MemberReCharge(member, 100m, 20m));
            Assert.Equal(170m, member.NowMoney);
            Assert.Equal(170m, (decimal)Server.Members[0]["nowmoney"]);
        }
    }
}
