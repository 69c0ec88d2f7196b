using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Tests.Online;

namespace ZalroDex.Tests.Screens
{
    /// <summary>
    /// The member screen issues a member on the back-office server and finds members there by
    /// card number (the shared back-office stand-in, which keeps the members it is sent).
    /// </summary>
    public class MemberTests : BackOfficeTest
    {
        [Fact]
        public void IssuedMemberIsFoundByCardNumber()
        {
            memberInfo member = new memberInfo();
            member.CardNo = "8001";
            member.CardName = "王五";
            member.TypeID = 3;
            member.CardStatus = 1;

            Assert.Equal(1, MemberService.AddMember(member));
            Assert.Equal((int)Server.Members[0]["id"], member.ID);

            memberInfo found = new memberInfo();
            Assert.True(MemberService.GetMemberInfo("8001", "", found));
            Assert.Equal(member.ID, found.ID);
            Assert.Equal("王五", found.CardName);
            Assert.Equal(1, found.CardStatus);

            memberInfo unknown = new memberInfo();
            MemberService.GetMemberInfo("9999", "", unknown);
            Assert.Equal(0, unknown.ID);
        }
    }
}
