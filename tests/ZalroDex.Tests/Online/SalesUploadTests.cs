using System.Data.SQLite;
using Dapper;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalroDex.Service;

namespace ZalroDex.Tests.Online
{
    [Collection("Online")]
    public class SalesUploadTests : BackOfficeTest
    {
        [Fact]
        public void FinishedSaleIsUploadedWithItsLinesAndPayments()
        {
            SQLiteConnection conn = DbUtils.getConnection();
            try
            {
                conn.Execute("insert into saleMaster (ID, SID, billno, status, UpFlag, UploadNums, lastupdatetime) values (5, 1, 'B0005', @status, 0, 0, '2024-01-01 12:00:00')", new { status = (int)SaleMasterStatus.OrderDone });
                conn.Execute("insert into t_saledetail (ID, masterID) values (1, 5)");
                conn.Execute("insert into stk_pay_mode (ID, PMNAME) values (1, '现金')");
                conn.Execute("insert into sale_pay_way (ID, SMID, PMID) values (1, 5, 1)");
            }
            finally
            {
                DbUtils.Close();
            }

            ClientSynRequest.UploadPaymentInfo();

            JObject sale = Assert.Single(Server.Sales);
            Assert.Equal("B0005", (string)sale["master"][0]["BillNo"]);
            Assert.Single((JArray)sale["detail"]);
            Assert.Single((JArray)sale["pay"]);
            // The uploaded sale is marked so that it is not sent again.
            try
            {
                Assert.Equal(1L, DbUtils.getConnection().ExecuteScalar<long>("select UpFlag from saleMaster where ID = 5"));
            }
            finally
            {
                DbUtils.Close();
            }
        }
    }
}
