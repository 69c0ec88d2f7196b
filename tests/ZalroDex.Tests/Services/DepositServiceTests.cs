using System;
using System.IO;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Services
{
    /// <summary>
    /// Deposits live on the main machine's SQL Server (STORE_IP). When it cannot be reached the
    /// deposit is not taken: Save gives 0 and throws nothing.
    /// </summary>
    [Collection("Online")]
    public class DepositServiceTests : IDisposable
    {
        private readonly string dbPath = Path.Combine(Path.GetTempPath(), "zalrodex-deposit-" + Guid.NewGuid().ToString("N") + ".db");
        private readonly string storeIp = BaseService.StoreIP;

        public DepositServiceTests()
        {
            DbUtils.DbPath = dbPath;
            GlobalData.SID = 1;
            GlobalData.SPID = 2;
            // A port of this machine where nothing listens.
            BaseService.StoreIP = "127.0.0.1,1";
        }

        [Fact]
        public void DepositIsNotTakenWhenTheMainMachineIsDown()
        {
            depositDetailInfo deposit = new depositDetailInfo { masterid = 7, tableid = 3, tablename = "A3", payamt = 100m, rramt = 100m, status = 1 };

            Assert.False(SqlDbUtils.Connect());
            Assert.Equal(0, DepositService.Save(deposit));
        }

        public void Dispose()
        {
            BaseService.StoreIP = storeIp;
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
