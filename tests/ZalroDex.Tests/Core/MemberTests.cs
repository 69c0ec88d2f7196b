/*
 * Checks that an edited member is written back field by field and found only under its own SPID,
 * and that a downloaded member type is stored. Rows are seeded and read through the inherited
 * Execute and Scalar helpers.
 */
using System;
using System.Collections.Generic;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Core
{
    public class MemberTests : TestDb
    {
        [Fact]
        public void UpdatedMemberIsReadBackById()
        {
            // The member is seeded with ID 7 and SPID 2, the pair that GetMemberInfo is given
            // below.
            Execute("INSERT INTO memberInfo (ID,SPID,CardNo,CardName,Mobile,NowMoney) VALUES (7,2,'C001','张三','13800000000',100)");
            memberInfo member = DbService.GetMemberInfo(2, 7L);
            member.Mobile = "13900000000";
            member.CardNo = "C002";
            member.CardName = "李四";
            member.validdate = new DateTime(2025, 12, 31);
            member.NowMoney = 150m;
            member.NowZF = 30m;
            member.CardStatus = 2;
            member.Password = "2222";

            Assert.Equal(1, DbService.UpdateMemberInfo(member));

            // Reading the member again checks that every changed field was stored, not just set on
            // the object.
            memberInfo saved = DbService.GetMemberInfo(2, 7L);
            Assert.Equal("13900000000", saved.Mobile);
            Assert.Equal("C002", saved.CardNo);
            Assert.Equal("李四", saved.CardName);
            Assert.Equal(new DateTime(2025, 12, 31), saved.validdate);
            Assert.Equal(150m, saved.NowMoney);
            Assert.Equal(30m, saved.NowZF);
            Assert.Equal(2, saved.CardStatus);
            Assert.Equal("2222", saved.Password);
            // Members of another brand are not found.
            Assert.Null(DbService.GetMemberInfo(3, 7L));
        }

        [Fact]
        public void DownloadedMemberTypeIsStored()
        {
            CompareSynVersion.UpdateMemberTypeInfo(new List<memberTypeInfo> { new memberTypeInfo { ID = 3, SPID = 2, Name = "金卡", Discount = 90 } });

            // The query also matches SPID and Discount, so it finds the row only if all three
            // values were stored.
            Assert.Equal("金卡", Scalar<string>("SELECT Name FROM memberTypeInfo WHERE ID = 3 AND SPID = 2 AND Discount = 90"));
        }
    }
}
