using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Ui.Service;

namespace ZalroDex.Tests.Online
{
    /// <summary>
    /// Reservations live on the back-office server; the table screen's sync (the one call without a
    /// loading window) marks the tables of the reservations not yet come.
    /// </summary>
    [Collection("Online")]
    public class ReserveTests : BackOfficeTest
    {
        [Fact]
        public void TablesOfAnOpenReservationAreListedForTheTableScreen()
        {
            // As ReserveService.Save sends it and the server keeps it (the window's save is read, not run).
            t_reserve_master_Model master = new t_reserve_master_Model { billid = "R1", custname = "王先生", mobile = "13800000000", tableid = "3,5", cometime = new DateTime(2024, 5, 1, 18, 0, 0) };
            Server.Reserves.Add(JObject.Parse(JsonConvert.SerializeObject(master)));
            Server.Reserves.Add(JObject.Parse(JsonConvert.SerializeObject(new t_reserve_master_Model { billid = "R2", status = 4, tableid = "7" })));
            Server.Table("table/search.do").Add(JObject.Parse("{\"f_id\":3,\"f_sid\":1,\"f_spid\":2,\"f_code\":\"A3\",\"f_name\":\"大厅3\"}"));

            BusinessResult result = new ReserveService().GetReserveTables(false);

            Assert.True(result.Success);
            List<tableInfo> tables = (List<tableInfo>)result.Data;
            Assert.Equal(new[] { 3, 5 }, tables.Select(t => t.ID));
            Assert.All(tables, t => Assert.Equal("R1", t.ReverseBillID));
            Assert.Equal("王先生", tables[0].reverseCustName);
            // With the time of coming, which the table map shows (TableLeftTopTips).
            Assert.Equal(new DateTime(2024, 5, 1, 18, 0, 0), tables[0].reverseCometime);
            // With its code, which TableService.ReverseTableCheck matches together with the ID.
            Assert.Equal("A3", tables[0].Code);
            // An action the back office does not serve is refused, though the bill exists.
            Assert.False(ClientSynRequest.isSuccess(JObject.Parse(ClientSynRequest.CyHttpRequest(Constants.SERVER_URL + "/posnport/reserve/reserve_print.do", new Dictionary<string, string> { { "billid", "R1" } }))));
        }
    }
}
