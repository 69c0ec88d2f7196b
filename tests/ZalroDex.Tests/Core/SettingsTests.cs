using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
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
            // Two discount presets downloaded (server rows), one of them sent twice.
            CompareSynVersion.UpdateSysParams(new List<Sysparms>
            {
                new Sysparms(1, "1", "95", Constants.Discount_SET) { isServer = 1 },
                new Sysparms(1, "2", "85", Constants.Discount_SET) { isServer = 1 },
                new Sysparms(1, "1", "90", Constants.Discount_SET) { isServer = 1 },
            });

            // Read back by the discount list and the store's server parameters.
            ObservableCollection<Sysparms> discounts = new ObservableCollection<Sysparms>();
            DbService.GetDiscountList(1, discounts);
            Assert.Equal(new[] { "90", "85" }, discounts.Select(d => d.Keyvalue));
            List<parameterInfo> server = new List<parameterInfo>();
            DbService.GetServerParameter(1, server);
            Assert.Equal(2, server.Count);
        }
    }
}
