using System;
using System.Data.SQLite;
using System.IO;
using Dapper;
using Xunit;
using ZalroDex.Service;

namespace ZalroDex.Tests.Services
{
    /// <summary>
    /// Full-cut promotion: the bill total less the promotion and special-price amounts picks the
    /// head store's threshold row of this store whose range holds it.
    /// </summary>
    [Collection("Online")]
    public class PromotionServiceTests : IDisposable
    {
        private readonly string dbPath = Path.Combine(Path.GetTempPath(), "zalrodex-prom-" + Guid.NewGuid().ToString("N") + ".db");

        public PromotionServiceTests()
        {
            DbUtils.DbPath = dbPath;
            GlobalData.SID = 5;
            GlobalData.SPID = 2;
            SQLiteConnection conn = DbUtils.getConnection();
            try
            {
                conn.Execute("insert into prodfullcut(ID,customerID,seq,CutAmt,lowerlimit,upperLimit,SID) values(1,2,1,10,80,149.99,5),(2,2,2,30,150,999,5),(3,2,3,50,80,999,6)");
            }
            finally
            {
                DbUtils.Close();
            }
        }

        [Fact]
        public void CutOfTheRangeHoldingTheNetAmount()
        {
            // 100 less 10 of promotion and 5 of special price: 85 is in 80..149.99.
            Assert.Equal(10m, PromotionService.CheckFullCut(100m, 5m, 10m));
            Assert.Equal(30m, PromotionService.CheckFullCut(200m, 0m, 0m));
        }

        [Fact]
        public void BelowEveryRangeGivesNoCut()
        {
            Assert.Equal(0m, PromotionService.CheckFullCut(90m, 5m, 10m));
        }

        public void Dispose()
        {
            try
            {
                File.Delete(dbPath);
            }
            catch (IOException)
            {
            }
        }
    }
}
