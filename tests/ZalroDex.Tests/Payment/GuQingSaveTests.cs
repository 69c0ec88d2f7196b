using System;
using System.Collections.ObjectModel;
using System.IO;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Payment
{
    /// <summary>
    /// The sold-out screen (GuQing) keeps its quantities on the main machine's SQL Server in table
    /// mode 1: BtnSave_Click saves them (TReplaceGQData with no delete mark), DelGQData lifts them
    /// (delete mark "1") and the list is read back with TGetProductWarnData. When the main machine
    /// cannot be reached nothing is kept and nothing is read back, and no error escapes.
    /// </summary>
    [Collection("Online")]
    public class GuQingSaveTests : IDisposable
    {
        private readonly string dbPath = Path.Combine(Path.GetTempPath(), "zalrodex-guqing-" + Guid.NewGuid().ToString("N") + ".db");
        private readonly string storeIp = BaseService.StoreIP;

        public GuQingSaveTests()
        {
            DbUtils.DbPath = dbPath;
            GlobalData.SID = 1;
            GlobalData.SPID = 2;
            BaseService.LoginUserId = "7";
            // A port of this machine where nothing listens.
            BaseService.StoreIP = "127.0.0.1,1";
        }

        [Fact]
        public void SoldOutQuantitiesAreNotKeptWhenTheMainMachineIsDown()
        {
            ObservableCollection<ProductWarnInfo> rows = new ObservableCollection<ProductWarnInfo>
            {
                new ProductWarnInfo { IsNew = true, sid = 1, spid = 2, productid = 11, specid = 0, warnqty = 5m, saleqty = 0m },
                new ProductWarnInfo { Update = true, sid = 1, spid = 2, productid = 12, specid = 3, warnqty = 2m, saleqty = 1m },
            };

            Assert.False(TableService.TReplaceGQData(rows, ""));
            Assert.False(TableService.TReplaceGQData(rows, "1"));
            Assert.Empty(TableService.TGetProductWarnData());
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
