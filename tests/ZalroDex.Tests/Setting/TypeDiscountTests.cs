using System.Collections.Generic;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Tests.Online;

namespace ZalroDex.Tests.Setting
{
    /// <summary>
    /// The settings screen's 分类折扣 dialog: the store's product types with their discounts, and OK
    /// uploading the changed discounts and writing back those the back office took.
    /// </summary>
    [Collection("Online")]
    public class TypeDiscountTests : BackOfficeTest
    {
        [Fact]
        public void ChangedTypeDiscountIsUploadedAndReadBackByTheBill()
        {
            Execute("INSERT INTO cysbopostype (id, devid, discount, isid, stype, name) VALUES (5, 0, 100, 1, 0, '凉菜'), (6, 0, 100, 9, 0, '热菜')");

            List<typeDscInfo> list = DbService.GetTypeDiscountALL();
            typeDscInfo type = Assert.Single(list);
            Assert.Equal("凉菜", type.TypeName);
            Assert.Equal(100, type.Dsc);
            type.Dsc = 85;

            Assert.Equal("", ClientSynRequest.UpdateTypeDiscount(list));
            Assert.Single(Server.Table(ConstantMember.typeDsc));
            Assert.Equal(85, DbService.GetTypeDiscount(5));
        }
    }
}
