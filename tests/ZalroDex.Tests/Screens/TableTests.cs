using System;
using System.Net;
using System.Net.Sockets;
using BackOffice;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Screens
{
    /// <summary>
    /// The table-type and table screens upload what they add to the back-office server (a stand-in
    /// on 127.0.0.1); a new table takes the next free code of the store.
    /// </summary>
    public class TableTests : ScreensDb
    {
        private readonly string serverUrl = Constants.SERVER_URL;
        private readonly BackOfficeServer server;

        public TableTests()
        {
            BaseService.LoginUserId = "7";
            BaseService.HWUniqueID = "HW-1";
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Constants.SERVER_URL = "http://127.0.0.1:" + port + "/";
            server = new BackOfficeServer();
        }

        [Fact]
        public void AddedTableTypeAndTableReachTheServer()
        {
            tableTypeInfo type = new tableTypeInfo();
            type.SID = 1;
            type.Name = "大厅";
            type.AppUpdateFlag = (int)AppUpdateFlag.Insert;
            Assert.Equal("", ClientSynRequest.UpdateTableTypeInfo(type));

            tableInfo table = new tableInfo();
            table.SID = 1;
            table.Name = "A1";
            table.Code = TableService.GenTableCode();
            table.AppUpdateFlag = (int)AppUpdateFlag.Insert;
            Assert.Equal("", ClientSynRequest.UpdateTable(table));

            Assert.Equal("大厅", (string)server.Table("tb_table_type")[0]["Name"]);
            Assert.Equal("A1", (string)server.Table("tb_table")[0]["Name"]);
            Assert.Equal("1", (string)server.Table("tb_table")[0]["Code"]);
        }

        [Fact]
        public void NewTableTakesTheNextCodeOfTheStore()
        {
            Execute("INSERT INTO tableInfo (ID,SID,Code,TypeID) VALUES (1,1,'3',2),(2,1,'12',2),(3,5,'40',2),(4,1,'99',0)");

            // Tables without a type and tables of other stores do not count.
            Assert.Equal("13", TableService.GenTableCode());
        }

        public override void Dispose()
        {
            server.Dispose();
            Constants.SERVER_URL = serverUrl;
            base.Dispose();
        }
    }
}
