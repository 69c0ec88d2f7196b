using Xunit;
using ZalroDex.Service;

namespace ZalroDex.Tests.Screens
{
    /// <summary>
    /// A table added in the table screen takes the next free code of the store.
    /// </summary>
    public class TableTests : TestDb
    {
        [Fact]
        public void NewTableTakesTheNextCodeOfTheStore()
        {
            // The first table of a store is 1; tables of other stores do not count.
            Execute("INSERT INTO tableInfo (ID,SID,Code,TypeID) VALUES (3,5,'40',2)");
            Assert.Equal("1", TableService.GenTableCode());

            Execute("INSERT INTO tableInfo (ID,SID,Code,TypeID) VALUES (1,1,'3',2),(2,1,'12',2),(4,1,'99',0)");
            // Tables without a type do not count either.
            Assert.Equal("13", TableService.GenTableCode());
        }
    }
}
