/*
 * Sends stock sheets to the back-office server through StockService and reads them back. A saved
 * stock-out is found only in its own date range. A stock-out built from a storage row is saved,
 * audited and saved again as the same sheet, which lowers the stock; it is then reversed and
 * voided. A guest-storage bill is saved through DeliverService and read back both in the bill list
 * and in the flow report.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json.Linq;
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
            // The window covers the sheet's IOTime day, so the one sheet is listed with its line
            // total of 3 × 20 = 60.
            StockService.QueryStockOut(new queryInfo { MinDate = "2024-05-15 00:00:00", MaxDate = "2024-05-15 23:59:59", Note = "", TypeFlag = -1 }, list);
            stOutMasterInfo listed = Assert.Single(list);
            Assert.Equal("CK2405150001", listed.BillNo);
            Assert.Equal(60m, listed.allamt);
            Assert.Equal("猪肉", listed.DetailList.Single().Name);
            // The next day is queried into the same collection, which comes back empty: the query
            // clears it before filling it and filters by date.
            StockService.QueryStockOut(new queryInfo { MinDate = "2024-05-16 00:00:00", MaxDate = "2024-05-16 23:59:59", Note = "", TypeFlag = -1 }, list);
            Assert.Empty(list);
        }

        [Fact]
        public void StockOutMadeTheScreensWayLowersTheStockAndIsVoided()
        {
            Server.Materials.Add(JObject.Parse("{\"ID\":11,\"Name\":\"土豆\",\"UnitName\":\"斤\",\"InPrice\":2}"));
            // An audited sheet of type 1 holding 50 of material 11 gives the storage query a
            // starting quantity for the stock-out to lower.
            Server.Sheets.Add(JObject.Parse("{\"ID\":1,\"SheetType\":1,\"AuditFlag\":1,\"IOTime\":\"2024-05-14T00:00:00\",\"Detail\":[{\"MaterialID\":11,\"Qty\":50}]}"));
            // The line as BtnSelectItem_Click makes it from the material picked in ChooseMaterial's storage list.
            ObservableCollection<stMaterialStorageInfo> storage = new ObservableCollection<stMaterialStorageInfo>();
            StockService.QueryStorage(new queryInfo { Note = "" }, storage);
            // The storage row is turned into a material so that the line carries its ID, name,
            // unit and in-price.
            stMaterialInfo picked = new stMaterialInfo(storage.Single());
            ObservableCollection<stOutDetailInfo> lines = new ObservableCollection<stOutDetailInfo> { new stOutDetailInfo { Seq = 1, MaterialID = picked.ID, Name = picked.Name, UnitName = picked.UnitName, Price = picked.InPrice, Qty = 5m, Amt = 10m } };
            stOutMasterInfo master = new stOutMasterInfo { BillNo = "CK2405150002", OperID = 7, IOTime = new DateTime(2024, 5, 15) };

            Assert.Equal(1, StockService.SaveStockOut(master, lines));
            // The first save gives the sheet an ID, which the second save, the reversal and the
            // void all reuse.
            Assert.True(master.ID > 0);
            // Audited (BtnConfirm_Click) and saved again: the same sheet, and the stock is lowered.
            master.AuditFlag = 1;
            Assert.Equal(1, StockService.SaveStockOut(master, lines));
            // The count stays at two, the seeded sheet and this one, so the audited save updated
            // the sheet instead of adding a third.
            Assert.Equal(2, Server.Sheets.Count);
            StockService.QueryStorage(new queryInfo { Note = "" }, storage);
            // The 50 on hand minus the 5 taken out gives 45.
            Assert.Equal(45m, storage.Single().Qty);
            // Reversed (BtnUnConfirm) and voided (BtnVoid) by that ID.
            Assert.Equal(1, StockService.RefundStockOut(master.ID));
            Assert.Equal(1, StockService.DelStockOut(master.ID));
            // Voiding keeps the sheet on the server and sets its AuditFlag to 2.
            Assert.Equal(2, (int)Server.Sheets.Single(s => (int)s["ID"] == master.ID)["AuditFlag"]);
        }
    
        [Fact]
        public void GuestStorageIsListedBackWithItsLinesAndCountedInTheFlow()
        {
            // A new bill stored the way CargoOperation's save sends it: the lines beside the bill, not in it.
            DeliverMasterInfo master = new DeliverMasterInfo { billno = "7HW-1202405150001", sid = 1, spid = 2, seatcode = "A1", delivername = "张三", AppUpdateFlag = 1, createtime = DateTime.Now };
            // The line refers to its bill by billno, not by an ID.
            DeliverdetailInfo line = new DeliverdetailInfo { billno = master.billno, productid = "11", productname = "红酒", allnum = 2m, AppUpdateFlag = 1 };
            DeliverService service = new DeliverService();

            Assert.Equal(1, service.UpdateDeliver(master, new[] { line }.ToList()));

            // The window runs from an hour before now to an hour after, so it covers the
            // createtime set above.
            string from = DateTime.Now.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss"), to = DateTime.Now.AddHours(1).ToString("yyyy-MM-dd HH:mm:ss");
            DeliverMasterInfo listed = service.GetDeliverMasterInfo(from, to, "", "").Single();
            // The line's allnum of 2 is listed back as savednum, and the report counts it as a
            // flownum of 2.
            Assert.Equal(2m, listed.detail.Single().savednum);
            Assert.Equal(2, service.GetDeliverRoport(from, to, null, "").Single().flownum);
        }
}
}
