using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Tests.Online;

namespace ZalroDex.Tests.Services
{
    /// <summary>
    /// Full-cut promotion: the bill total less the promotion and special-price amounts picks the
    /// highest downloaded rule of the head store for this store that it reaches.
    /// </summary>
    [Collection("Online")]
    public class PromotionServiceTests : BackOfficeTest
    {
        public PromotionServiceTests()
        {
            GlobalData.SID = 5;
        }

        [Fact]
        public void DownloadedFullCutRuleCutsTheBill()
        {
            Server.Table("BI_FullCut").Add(JObject.Parse("{\"ID\":1,\"SID\":5,\"SPID\":2,\"FullAmt\":100,\"CutAmt\":10}"));
            Server.Table("BI_FullCut").Add(JObject.Parse("{\"ID\":2,\"SID\":5,\"SPID\":2,\"FullAmt\":150,\"CutAmt\":30}"));
            Server.Table("BI_FullCut").Add(JObject.Parse("{\"ID\":3,\"SID\":6,\"SPID\":2,\"FullAmt\":100,\"CutAmt\":50}"));

            CompareSynVersion.UpdateFullCutInfo(ClientSynRequest.CheckFullCutInfo(false));

            // 100 minus 10 on a bill of 120; 150 minus 30 on 200.
            Assert.Equal(10m, PromotionService.CheckFullCut(120m, 0m, 0m));
            Assert.Equal(30m, PromotionService.CheckFullCut(200m, 0m, 0m));
            // 120 less 20 of promotion and 5 of special price is 95: no cut.
            Assert.Equal(0m, PromotionService.CheckFullCut(120m, 5m, 20m));
        }

        [Fact]
        public void FullCutRuleSavedByTheScreenCutsTheBillAndIsListed()
        {
            // As the screen's upload saves a rule the server accepted.
            PromotionService.UpdateFullCutInfo(new List<fullCutInfo> { new fullCutInfo { ID = 4, SID = 5, SPID = 2, FullAmt = 100m, CutAmt = 10m } });

            Assert.Equal(10m, PromotionService.CheckFullCut(120m, 0m, 0m));
            ObservableCollection<fullCutInfo> shown = new ObservableCollection<fullCutInfo>();
            PromotionService.GetFullCutList(shown);
            Assert.Equal(100m, Assert.Single(shown).FullAmt);
        }

        [Fact]
        public void PromotionSavedIsReadBackByTheScreen()
        {
            // As the promotion screen stores a master and its lines once the server gave them ids.
            prodPromotionMasterInfo master = new prodPromotionMasterInfo();
            master.ID = 7;
            master.SID = 5;
            master.SPID = 2;
            master.ProductID = 21;
            master.Qty = 2m;
            master.Type = 1;
            master.LimitType = 1;
            master.StartDate = new DateTime(2024, 5, 1);
            master.EndDate = new DateTime(2024, 5, 31);
            master.ProductName = "宫保鸡丁";
            PromotionService.UpdatePromMasterInfo(new List<prodPromotionMasterInfo> { master });
            List<prodPromotionDetailInfo> lines = new List<prodPromotionDetailInfo>
            {
                new prodPromotionDetailInfo { ID = 70, MasterID = 7, ProductID = 22, Qty = 1m, Code = "1002", Name = "可乐" },
                new prodPromotionDetailInfo { ID = 71, MasterID = 7, ProductID = 23, Qty = 1m, Code = "1003", Name = "雪碧" }
            };
            PromotionService.UpdatePromDetailInfo(lines);

            prodPromotionMasterInfo read = PromotionService.GetProdPromMasterInfo(7);
            Assert.Equal(21, read.ProductID);
            Assert.Equal(2m, read.Qty);
            Assert.Equal(1, read.LimitType);
            Assert.Equal(new DateTime(2024, 5, 31), read.EndDate);
            Assert.Equal("宫保鸡丁", read.ProductName);
            ObservableCollection<prodPromotionDetailInfo> shown = new ObservableCollection<prodPromotionDetailInfo>();
            PromotionService.GetPromDetailList(7, shown);
            Assert.Equal(new long[] { 22, 23 }, new[] { shown[0].ProductID, shown[1].ProductID });
            Assert.Equal("可乐", shown[0].Name);

            // Saving again without a line drops it.
            PromotionService.UpdatePromDetailInfo(lines.GetRange(1, 1));
            Assert.Equal(23, Assert.Single(PromotionService.GetPromDetailList(7)).ProductID);
        }

        [Fact]
        public void XForTwoXPromotionIsFoundWhileTodayIsInItsDates()
        {
            // Two downloaded N-for-X masters: product 21's runs now, product 22's has ended.
            PromotionService.UpdatePromMasterInfo(new List<prodPromotionMasterInfo>
            {
                new prodPromotionMasterInfo { ID = 8, SID = 5, SPID = 2, ProductID = 21, Qty = 2m, Status = 1, StartDate = DateTime.Today.AddDays(-1), EndDate = DateTime.Today.AddDays(1) },
                new prodPromotionMasterInfo { ID = 9, SID = 5, SPID = 2, ProductID = 22, Qty = 2m, Status = 1, StartDate = DateTime.Today.AddDays(-9), EndDate = DateTime.Today.AddDays(-2) }
            });
            // The local save keeps no isfullamt, the mark of an N-for-X master; it is set here.
            Execute("UPDATE prodPromotionMaster SET isfullamt=2");

            Assert.Equal(8, PromotionService.CheckX2X(21, 0, 3m).ID);
            Assert.Null(PromotionService.CheckX2X(22, 0, 3m));
        }
    }
}
