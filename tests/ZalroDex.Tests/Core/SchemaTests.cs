using System.Data.SQLite;
using Dapper;
using Xunit;
using ZalroDex.Service;

namespace ZalroDex.Tests.Core
{
    public class SchemaTests : TestDb
    {
        [Fact]
        public void NewFileGetsTheSchemaAndAnExistingFileIsKept()
        {
            // A new file gets the tables the program reads and writes.
            Assert.True(DbService.TableExist("Sysparms"));
            Assert.True(DbService.TableExist("t_sale_master"));
            Execute("INSERT INTO Sysparms (Storeid,Keyid,Keyvalue,Type,isServer) VALUES (1,'A','1','',1)");

            // Opened again, the file keeps its rows: the schema is not run a second time.
            Assert.Equal(1L, Scalar<long>("SELECT COUNT(*) FROM Sysparms"));

            // A file made elsewhere is not given the schema.
            using (SQLiteConnection other = new SQLiteConnection("Data Source=" + dbPath + ".other"))
            {
                other.Open();
                other.Execute("CREATE TABLE other (x)");
            }
            DbUtils.DbPath = dbPath + ".other";
            Assert.False(DbService.TableExist("t_sale_master"));
            System.IO.File.Delete(dbPath + ".other");
        }
    }
}
