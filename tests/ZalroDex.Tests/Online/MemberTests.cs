using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Online
{
    /// <summary>
    /// Members live on the back-office server: issued, found, recharged, paid with, refunded, edited and given points there.
    /// </summary>
    [Collection("Online")]
    public class MemberTests : BackOfficeTest
    {
        [Fact]
        public void MemberFoundByMobileIsRechargedOnTheServerAndLocally()
        {
            Server.Members.Add(JObject.Parse("{\"id\":3,\"spid\":2,\"cardno\":\"8001\",\"rfid\":\"RF8001\",\"mobile\":\"13800000000\",\"cardstatus\":0,\"nowmoney\":50}"));
            List<memberInfo> found = new List<memberInfo>();

            Assert.True(MemberService.GetMemberInfo("13800000000", "", found));
            memberInfo member = Assert.Single(found);
            Assert.Equal("8001", member.CardNo);

            // Paid 100 with 20 given: the card gets 120.
            Assert.Equal(1, MemberService.MemberReCharge(member, 100m, 20m));
            Assert.Equal(170m, member.NowMoney);
            Assert.Equal(170m, (decimal)Server.Members[0]["nowmoney"]);
            Assert.Equal(170m, DbService.GetMemberInfo(2, 3L).NowMoney);
            // Read by its card (search by card, the issue screen's "card already issued" check).
            memberInfo byCard = new memberInfo();
            Assert.True(MemberService.GetMemberInfo("", "RF8001", byCard));
            Assert.Equal(3, byCard.ID);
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
            // MemberMgmt's 刷新 empties the local members (MemberOper.ClearMemberInfo) and downloads them again.
            Execute("delete from memberInfo");
            CompareSynVersion.UpdateMemberInfo(ClientSynRequest.CheckMemberInfo());
            Assert.Equal(member.ID, DbService.GetMemberInfo(2, "8001").ID);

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

            // A card nobody holds is not found: the issue screen's "card already issued" check passes it.
            memberInfo unknown = new memberInfo();
            Assert.False(MemberService.GetMemberInfo("", "RF9999", unknown));
            Assert.Equal(0, unknown.ID);
        }

        [Fact]
        public void BatchAddedCardsLeaveOutFilteredDigitsAndAreFound()
        {
            List<memberInfo> cards = new List<memberInfo>();
            // Cards VIP0001 to VIP0006 of 7 characters, none with a 4 (MemberBatchAdd).
            Assert.Equal(1, MemberService.BatchAddMember(new memberBatchAddInfo { TypeID = 3, Prefix = "VIP", Start = 1, End = 6, Length = 7, FilterString = "4" }, cards));

            Assert.Equal(new[] { "VIP0001", "VIP0002", "VIP0003", "VIP0005", "VIP0006" }, cards.Select(c => c.CardNo));
            // Stored as MemberBatchAdd stores them, they are found on the till under the chain.
            cards.ForEach(c => DbService.UpdateMemberInfo(c));
            Assert.Equal(cards[3].ID, DbService.GetMemberInfo(2, "VIP0005").ID);
            memberInfo found = new memberInfo();
            Assert.True(MemberService.GetMemberInfo("VIP0005", "", found));
            Assert.Equal(cards[3].ID, found.ID);
            Assert.Equal(0, found.CardStatus);
        }

        [Fact]
        public void SalePaidHalfByCardTakesHalfOffTheBalanceAndAReturnPutsItBack()
        {
            Server.Members.Add(JObject.Parse("{\"id\":3,\"spid\":2,\"cardno\":\"8001\",\"cardstatus\":1,\"nowmoney\":50}"));
            saleMasterInfo master = new saleMasterInfo { SID = 1, SPID = 2, BillNo = "202405150001", Amt = 60m, RRAmt = 60m };
            salePayWayInfo card = new salePayWayInfo { PayID = 6, PayName = "会员卡", PayCode = Constants.PAY_MEMBER_CARD, PayAmt = 30m, RRAmt = 30m, MemberID = 3, CardNo = "8001" };

            // ProcessMemberCardPay settles the card line (its amount negated), then the bill is saved.
            Assert.Equal(1, MemberService.MemberPay(card.MemberID, card.CardNo, master.BillNo, -card.RRAmt.Value, card.PayID));
            Assert.True(DbService.InsertSaleMasterInfo(master));
            card.MasterID = master.ID;
            Assert.True(DbService.InsertSalePaWayInfo(new List<salePayWayInfo> { card, new salePayWayInfo { MasterID = master.ID, PayID = 1, PayCode = Constants.PAY_CASH, PayAmt = 30m, RRAmt = 30m } }));
            Assert.Equal(new[] { 30m, 30m }, DbService.GetSalePayWayInfo(master.ID).Select(p => p.RRAmt.Value));
            memberInfo found = new memberInfo();
            Assert.True(MemberService.GetMemberInfo("8001", "", found));
            Assert.Equal(20m, found.NowMoney);
            // More than the balance is refused and leaves it.
            Assert.Equal(-1, MemberService.MemberPay(3, "8001", "202405150002", -21m, 6));

            // A return bill at the checkout (tradetype.retreat) credits the card line back.
            Assert.Equal(1, MemberService.MemberPay(3, "8001", "202405150003", card.RRAmt.Value, card.PayID));
            Assert.True(MemberService.GetMemberInfo("8001", "", found));
            Assert.Equal(50m, found.NowMoney);
            // A lost card (MemberLost) pays nothing.
            Assert.Equal(1, MemberService.MemberLost(found, 2));
            Assert.Equal(-1, MemberService.MemberPay(3, "8001", "202405150004", -10m, 6));
        }

        [Fact]
        public void EditAndPointsAreReadBackChangedAndAWrongPasswordIsRefused()
        {
            Server.Members.Add(JObject.Parse("{\"id\":3,\"spid\":2,\"cardno\":\"8001\",\"cardname\":\"张三\",\"password\":\"123\",\"cardstatus\":1,\"nowmoney\":50,\"nowzf\":10}"));
            memberInfo member = new memberInfo();
            Assert.True(MemberService.GetMemberInfo("8001", "", member));

            member.CardName = "李四";
            Assert.Equal(1, MemberService.EditMember(member));
            // Points exchanged (MemberPointAmt) are sent negative; more than the card holds is refused.
            Assert.Equal(1, MemberService.MemberPoint(member, -4, "兑换金额：4元"));
            Assert.Equal(-1, MemberService.MemberPoint(member, -7, ""));
            Assert.Equal(6m, DbService.GetMemberInfo(2, 3L).NowZF);
            Assert.Equal(-1, MemberService.MemberChangePwd(member, new updatePwdInfo { oldpass = "999", password = "456" }));

            memberInfo found = new memberInfo();
            Assert.True(MemberService.GetMemberInfo("8001", "", found));
            Assert.Equal("李四", found.CardName);
            Assert.Equal(6m, found.NowZF);
            Assert.Equal("123", found.Password);
        }
    }
}
