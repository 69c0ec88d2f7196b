using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dapper;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Core
{
    /// <summary>
    /// Settings kept in the Sysparms table: each kind of setting and each key has its own rows.
    /// </summary>
    public class SettingsTests : TestDb
    {
        [Fact]
        public void EachKindOfSettingIsReadBackByItsOwnListOrItsDefaults()
        {
            // Nothing stored: the defaults.
            ObservableCollection<Sysparms> discounts = new ObservableCollection<Sysparms>();
            DbService.GetDiscountList(1, discounts);
            Assert.Equal(new[] { "90", "80", "70", "60", "50", "40" }, discounts.Select(d => d.Keyvalue));
            Assert.All(discounts, d => Assert.Equal(Constants.Discount_SET, d.Type));
            Dictionary<int, string> togoUsers = new Dictionary<int, string>();
            DbService.GetToGoUserList(1, togoUsers);
            Assert.Equal(9, togoUsers.Count);
            Assert.Equal("1号", togoUsers[1]);

            Execute("INSERT INTO Sysparms (Storeid,Keyid,Keyvalue,Type,isServer) VALUES (1,'1','90',@d,1),(1,'2','85',@d,1),(1,'1','张三',@t,1),(1,'ShowProductAllType','1',@p,0),(3,'1','70',@d,1)",
                new { d = Constants.Discount_SET, t = Constants.ToGoUser_SET, p = Constants.Para_Set });

            DbService.GetDiscountList(1, discounts);
            Assert.Equal(new[] { "90", "85" }, discounts.Select(d => d.Keyvalue));
            togoUsers.Clear();
            DbService.GetToGoUserList(1, togoUsers);
            Assert.Equal("张三", togoUsers.Single().Value);

            // The store's server parameters are the rows marked isServer, whatever their kind.
            List<parameterInfo> server = new List<parameterInfo>();
            DbService.GetServerParameter(1, server);
            Assert.Equal(3, server.Count);
            Assert.All(server, p => Assert.Equal(1, p.SID));
            Assert.Contains(server, p => p.TypeCode == Constants.ToGoUser_SET && p.Name == "张三");
        }

        [Fact]
        public void SyncedSettingsKeepOneRowPerKeyAndTheLastValueWins()
        {
            // Two keys, one of them sent twice.
            CompareSynVersion.UpdateSysParams(new List<Sysparms>
            {
                new Sysparms(1, Constants.LePosPayURL1, "http://127.0.0.1:1/a"),
                new Sysparms(1, Constants.LePosPayURL2, "http://127.0.0.1:1/b"),
                new Sysparms(1, Constants.LePosPayURL1, "http://127.0.0.1:1/c"),
            });

            try
            {
                List<Sysparms> rows = DbUtils.getConnection().Query<Sysparms>("SELECT * FROM Sysparms WHERE SID=1 ORDER BY ParmID").ToList();
                Assert.Equal(new[] { Constants.LePosPayURL1, Constants.LePosPayURL2 }, rows.Select(r => r.Keyid));
                Assert.Equal(new[] { "http://127.0.0.1:1/c", "http://127.0.0.1:1/b" }, rows.Select(r => r.Keyvalue));
            }
            finally
            {
                DbUtils.Close();
            }
        }
    }
}
