using System.Data.SQLite;
using Dapper;
using Xunit;
using ZalroDex.Service;

namespace ZalroDex.Tests.Core
{
    public class SchemaTests : CoreDb
    {
        [Fact]
        public void NewFileGetsTheSchemaAndAnExistingFileIsKept()
        {
            // A new file gets the tables the program reads and writes.
            Assert.True(DbService.TableExist("Sysparms"));
            Assert.True(DbService.TableExist("t_sale_master"));
            Assert.True(DbService.TableExist("sale_pay_way"));
            Assert.True(DbService.FieldExist("memberInfo", "smobile"));

            SQLiteConnection conn = DbUtils.getConnection();
            conn.Execute("INSERT INTO Sysparms (Storeid,Keyid,Keyvalue,Type,isServer) VALUES (1,'A','1','',1)");
            DbUtils.Close();

            // Opened again, the file keeps its rows: the schema is not run a second time.
            conn = DbUtils.getConnection();
            Assert.Equal(1L, conn.ExecuteScalar<long>("SELECT COUNT(*) FROM Sysparms"));
            DbUtils.Close();
        }

        [Fact]
        public void AnExistingFileWithoutTheTablesIsLeftAsItIs()
        {
            using (SQLiteConnection other = new SQLiteConnection("Data Source=" + dbPath))
            {
                other.Open();
                other.Execute("CREATE TABLE other (x)");
            }

            Assert.True(DbService.TableExist("other"));
            Assert.False(DbService.TableExist("t_sale_master"));
        }
    }
}
