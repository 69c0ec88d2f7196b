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
    public class SettingsTests : CoreDb
    {
        private void Store(long storeid, string keyid, string keyvalue, string type, int isServer)
        {
            try
            {
                DbUtils.getConnection().Execute("INSERT INTO Sysparms (Storeid,Keyid,Keyvalue,Type,isServer) VALUES (@storeid,@keyid,@keyvalue,@type,@isServer)",
                    new { storeid, keyid, keyvalue, type, isServer });
            }
            finally
            {
                DbUtils.Close();
            }
        }

        [Fact]
        public void EachKindOfSettingIsReadBackByItsOwnList()
        {
            Store(1, "1", "90", Constants.Discount_SET, 1);
            Store(1, "2", "85", Constants.Discount_SET, 1);
            Store(1, "1", "张三", Constants.ToGoUser_SET, 1);
            Store(1, "ShowProductAllType", "1", Constants.Para_Set, 0);
            Store(3, "1", "70", Constants.Discount_SET, 1);

            ObservableCollection<Sysparms> discounts = new ObservableCollection<Sysparms>();
            DbService.GetDiscountList(1, discounts);
            Assert.Equal(new[] { "90", "85" }, discounts.Select(d => d.Keyvalue));

            Dictionary<int, string> togoUsers = new Dictionary<int, string>();
            DbService.GetToGoUserList(1, togoUsers);
            Assert.Equal("张三", togoUsers.Single().Value);

            // The store's server parameters are the rows marked isServer, whatever their kind.
            GlobalData.SID = 1;
            GlobalData.SPID = 2;
            List<parameterInfo> server = new List<parameterInfo>();
            DbService.GetServerParameter(1, server);
            Assert.Equal(3, server.Count);
            Assert.All(server, p => Assert.Equal(1, p.SID));
            Assert.Contains(server, p => p.TypeCode == Constants.ToGoUser_SET && p.Name == "张三");
        }

        [Fact]
        public void ListsWithNothingStoredGetTheirDefaults()
        {
            ObservableCollection<Sysparms> discounts = new ObservableCollection<Sysparms>();
            DbService.GetDiscountList(1, discounts);
            Assert.Equal(new[] { "90", "80", "70", "60", "50", "40" }, discounts.Select(d => d.Keyvalue));
            Assert.All(discounts, d => Assert.Equal(Constants.Discount_SET, d.Type));

            Dictionary<int, string> togoUsers = new Dictionary<int, string>();
            DbService.GetToGoUserList(1, togoUsers);
            Assert.Equal(9, togoUsers.Count);
            Assert.Equal("1号", togoUsers[1]);
        }

        [Fact]
        public void SyncedSettingsKeepOneRowPerKeyAndTheLastValueWins()
        {
            // Two keys that once had the same value, and one of them sent twice.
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
