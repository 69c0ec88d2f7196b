using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Services
{
    /// <summary>
    /// Sold-out quantities (the GuQing screen in table mode 1) and deposits live on the main
    /// machine's SQL Server (STORE_IP). When it cannot be reached nothing is kept and nothing is
    /// read back, and no error escapes. In table modes 0 and 2 the back office keeps them.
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
        public void SoldOutQuantityReloadedFromTheBackOfficeCountsTheSalesUploadedSince()
        {
            // Table modes 0 and 2 keep the sold-out quantities on the back office (ReplaceGQData's upload) and reload
            // them on each dish click (GetProductWarnData's request; the method itself needs the main window).
            string serverUrl = Constants.SERVER_URL;
            Constants.SERVER_URL = "http://127.0.0.1:" + Online.BackOfficeTest.FreePort() + "/";
            BaseService.HWUniqueID = "HW-1";
            using (new BackOffice.BackOfficeServer())
            {
                try
                {
                    ClientSynRequest.TableUpdate(Ajax.TableName.productQty, JsonConvert.SerializeObject(new[] { new ProductWarnInfo { sid = 1, spid = 2, productid = 11, warnqty = 5m, appupdateflag = 1, updatetime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") } }));
                    saleMasterInfo master = new saleMasterInfo { SID = 1, SPID = 2, BillNo = "B0006", OperID = 7, Status = 1, UPFlag = 0, Amt = 56m, RRAmt = 56m, CreateTime = DateTime.Now, PayTime = DateTime.Now };
                    Assert.True(DbService.InsertSaleMasterInfo(master));
                    Assert.True(DbService.InsertSaleDetailInfo(new List<saleDetailInfo> { new saleDetailInfo { SID = 1, SPID = 2, MasterID = master.ID, ProductID = 11, Qty = 2, Price = 28m, Amt = 56m, RRAmt = 56m } }));
                    Assert.True(DbService.InsertSalePaWayInfo(new List<salePayWayInfo> { new salePayWayInfo { MasterID = master.ID, PayID = 1, PayCode = Constants.PAY_CASH, PayAmt = 56m, RRAmt = 56m } }));
                    ClientSynRequest.UploadPaymentInfo();

                    JObject reply = JObject.Parse(ClientSynRequest.CyHttpRequest(Constants.SERVER_URL + "/products/GetWarnProducts", new Dictionary<string, string> { { "gsonparm", JsonConvert.SerializeObject(new { SID = 1, WarnLevel = 0 }) } }));
                    Assert.Equal(3m, Assert.Single(reply["datas"].ToObject<List<ProductWarnInfo>>()).leftOqty);
                }
                finally
                {
                    Constants.SERVER_URL = serverUrl;
                }
            }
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
