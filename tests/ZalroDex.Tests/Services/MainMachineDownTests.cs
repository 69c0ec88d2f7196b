using System.Collections.ObjectModel;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Services
{
    /// <summary>
    /// Sold-out quantities (the GuQing screen in table mode 1) and deposits live on the main
    /// machine's SQL Server (STORE_IP). When it cannot be reached nothing is kept and nothing is
    /// read back, and no error escapes.
    /// </summary>
    [Collection("Online")]
    public class MainMachineDownTests : TestDb
    {
        private readonly string storeIp = BaseService.StoreIP;

        public MainMachineDownTests()
        {
            BaseService.LoginUserId = "7";
            // A port of this machine where nothing listens.
            BaseService.StoreIP = "127.0.0.1,1";
        }

        [Fact]
        public void SoldOutQuantitiesAreNotKept()
        {
            // BtnSave_Click saves them (no delete mark), DelGQData lifts them (delete mark "1").
            ObservableCollection<ProductWarnInfo> rows = new ObservableCollection<ProductWarnInfo>
            {
                new ProductWarnInfo { IsNew = true, sid = 1, spid = 2, productid = 11, specid = 0, warnqty = 5m, saleqty = 0m },
                new ProductWarnInfo { Update = true, sid = 1, spid = 2, productid = 12, specid = 3, warnqty = 2m, saleqty = 1m },
            };

            Assert.False(TableService.TReplaceGQData(rows, ""));
            Assert.False(TableService.TReplaceGQData(rows, "1"));
            Assert.Empty(TableService.TGetProductWarnData());

            // A sold dish is taken off the main machine's sold-out stock in table mode 1 only.
            TcpListener mainMachine = new TcpListener(IPAddress.Loopback, 0);
            mainMachine.Start();
            BaseService.StoreIP = "127.0.0.1," + ((IPEndPoint)mainMachine.LocalEndpoint).Port;
            Task<TcpClient> reached = mainMachine.AcceptTcpClientAsync();
            reached.ContinueWith(t => t.Result.Close());
            BaseService.ShowTableMode = ((int)ShowTableMode.query).ToString();
            TableService.TUpdateGQDT(rows[0]);
            Assert.False(reached.Wait(500));
            BaseService.ShowTableMode = ((int)ShowTableMode.Sqlite).ToString();
            TableService.TUpdateGQDT(rows[0]);
            Assert.True(reached.Wait(5000));
            mainMachine.Stop();
        }

        [Fact]
        public void DepositIsNotTaken()
        {
            depositDetailInfo deposit = new depositDetailInfo { masterid = 7, tableid = 3, tablename = "A3", payamt = 100m, rramt = 100m, status = 1 };

            Assert.Equal(0, DepositService.Save(deposit));
        }

        public override void Dispose()
        {
            BaseService.StoreIP = storeIp;
            BaseService.ShowTableMode = null;
            base.Dispose();
        }
    }
}
