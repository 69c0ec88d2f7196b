using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Online
{
    /// <summary>
    /// Members live on the back-office server: issued, found, recharged and given points there.
    /// </summary>
    [Collection("Online")]
    public class MemberTests : BackOfficeTest
    {
        [Fact]
        public void MemberFoundByMobileIsRechargedOnTheServerAndLocally()
        {
            Server.Members.Add(JObject.Parse("{\"id\":3,\"spid\":2,\"cardno\":\"8001\",\"mobile\":\"13800000000\",\"cardstatus\":0,\"nowmoney\":50}"));
            List<memberInfo> found = new List<memberInfo>();

            Assert.True(MemberService.GetMemberInfo("13800000000", "", found));
            memberInfo member = Assert.Single(found);
            Assert.Equal("8001", member.CardNo);

            // Paid 100 with 20 given: the card gets 120.
            Assert.Equal(1, MemberService.MemberReCharge(member, 100m, 20m));
            Assert.Equal(170m, member.NowMoney);
            Assert.Equal(170m, (decimal)Server.Members[0]["nowmoney"]);
            Assert.Equal(170m, DbService.GetMemberInfo(2, 3L).NowMoney);
        }

        [Fact]
        public void IssuedMemberIsFoundByCardNumberAndKeptLocally()
        {
            memberInfo member = new memberInfo();
            member.SPID = 2;
            member.CardNo = "8001";
            member.CardName = "王五";
            member.TypeID = 3;
            member.CardStatus = 1;
            member.Password = "1111";
            member.NowMoney = 80m;

            // The member screen saves on the server, then locally.
            Assert.Equal(1, MemberService.AddMember(member));
            Assert.Equal((int)Server.Members[0]["id"], member.ID);
            DbService.UpdateMemberInfo(member);
            // The screen's duplicate check reads the local rows: a second card 8001 is refused.
            List<memberInfo> local = new List<memberInfo>();
            DbService.GetMemberList(local);
            Assert.Contains(local, m => m.CardNo == "8001");

            memberInfo found = new memberInfo();
            Assert.True(MemberService.GetMemberInfo("8001", "", found));
            Assert.Equal(member.ID, found.ID);
            Assert.Equal("王五", found.CardName);
            Assert.Equal(1, found.CardStatus);

            Assert.Equal(1, MemberService.MemberChangePwd(member, new updatePwdInfo { oldpass = "1111", password = "2222" }));
            Assert.Equal("2222", DbService.GetMemberInfo(2, (long)member.ID).Password);
            // The card returned: the balance is paid back and the member has no card.
            Assert.Equal(1, MemberService.MemberReturn(member, -80m, "R2405150001"));
            memberInfo returned = DbService.GetMemberInfo(2, (long)member.ID);
            Assert.Equal(0m, returned.NowMoney);
            Assert.Equal(0, returned.CardStatus);
            Assert.Equal("2222", returned.Password);

            memberInfo unknown = new memberInfo();
            MemberService.GetMemberInfo("9999", "", unknown);
            Assert.Equal(0, unknown.ID);
        }

        [Fact]
        public void PointsAreSentForTheCardAndBillAndKeptLocally()
        {
            Server.Members.Add(JObject.Parse("{\"id\":3,\"spid\":2,\"cardno\":\"8001\",\"nowzf\":10}"));
            memberInfo member = new memberInfo { ID = 3, CardNo = "8001" };

            Assert.Equal(1, MemberService.MemberPoint(member, 25, "CT2405150001"));
            Assert.Equal(35m, DbService.GetMemberInfo(2, 3L).NowZF);

            var request = Server.Requests.Last(r => r.Key.EndsWith("point.do"));
            Assert.Equal("8001", request.Value["cardno"]);
            Assert.Equal("25", request.Value["point"]);
            Assert.Equal("CT2405150001", request.Value["billno"]);
        }
    }
}
