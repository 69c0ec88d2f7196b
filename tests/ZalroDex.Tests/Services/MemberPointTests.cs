using System.Linq;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Tests.Online;

namespace ZalroDex.Tests.Services
{
    /// <summary>
    /// Member points go to the back office as member/point.do with the card and the bill.
    /// </summary>
    [Collection("Online")]
    public class MemberPointTests : BackOfficeTest
    {
        [Fact]
        public void PointsAreSentForTheCardAndBill()
        {
            memberInfo member = new memberInfo { ID = 3, CardNo = "8001" };

            Assert.Equal(1, MemberService.MemberPoint(member, 25, "CT2405150001"));

            var request = Server.Requests.Last(r => r.Key.EndsWith("point.do"));
            Assert.Equal("8001", request.Value["cardno"]);
            Assert.Equal("25", request.Value["point"]);
            Assert.Equal("CT2405150001", request.Value["billno"]);
        }
    }
}
