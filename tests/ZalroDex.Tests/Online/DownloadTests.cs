using System.Collections.Generic;
using System.Data.SQLite;
using Dapper;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Online
{
    [Collection("Online")]
    public class DownloadTests : BackOfficeTest
    {
        [Fact]
        public void TablesDownloadedFromTheServerAreStoredLocally()
        {
            Server.Table("table/search.do").Add(JObject.Parse("{\"f_id\":12,\"f_sid\":1,\"f_spid\":2,\"f_code\":\"A12\",\"f_name\":\"大厅12\",\"f_typeid\":3,\"f_person\":4}"));

            List<tableInfo> tables = ClientSynRequest.CheckTableInfo(false);
            CompareSynVersion.UpdateTableInfo(tables);

            tableInfo table = Assert.Single(tables);
            Assert.Equal(12, table.ID);
            Assert.Equal("大厅12", table.Name);
            SQLiteConnection conn = DbUtils.getConnection();
            try
            {
                Assert.Equal(1L, conn.ExecuteScalar<long>("select count(*) from tableInfo where ID = 12 and Name = '大厅12' and DaTaiFlag = 0"));
            }
            finally
            {
                DbUtils.Close();
            }
        }
    }
}
