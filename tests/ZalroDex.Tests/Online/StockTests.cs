using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Online
{
    /// <summary>Stock sheets live on the back-office server: a stock-out saved there is listed back.</summary>
    [Collection("Online")]
    public class StockTests : BackOfficeTest
    {
        [Fact]
        public void SavedStockOutIsListedBackWithItsLines()
        {
            stOutMasterInfo master = new stOutMasterInfo { BillNo = "CK2405150001", OperID = 7, AuditFlag = 1, IOTime = new DateTime(2024, 5, 15) };
            ObservableCollection<stOutDetailInfo> lines = new ObservableCollection<stOutDetailInfo> { new stOutDetailInfo { MaterialID = 11, Name = "猪肉", Qty = 3m, Price = 20m, Amt = 60m } };

            Assert.Equal(1, StockService.SaveStockOut(master, lines));

            ObservableCollection<stOutMasterInfo> list = new ObservableCollection<stOutMasterInfo>();
            StockService.QueryStockOut(new queryInfo { MinDate = "2024-05-15 00:00:00", MaxDate = "2024-05-15 23:59:59", Note = "", TypeFlag = -1 }, list);
            stOutMasterInfo listed = Assert.Single(list);
            Assert.Equal("CK2405150001", listed.BillNo);
            Assert.Equal(60m, listed.allamt);
            Assert.Equal("猪肉", listed.DetailList.Single().Name);
            StockService.QueryStockOut(new queryInfo { MinDate = "2024-05-16 00:00:00", MaxDate = "2024-05-16 23:59:59", Note = "", TypeFlag = -1 }, list);
            Assert.Empty(list);
        }
    }
}
