using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Dapper;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Print
{
    /// <summary>
    /// The kitchen queue: SavePrintLogOld writes one printlog row per dish and printer
    /// (DbService.InsertPrintLog), the queue worker reads the pending rows of a printer
    /// (SID, PrinterID, Status 0) and sends them as one ticket, for a network printer the bytes of
    /// LptControl.PrintKTDByNet. The steps between, SavePrintLogOld itself, the printLogInfo
    /// constructor, GetPrintLogListByID and the PrnUserDefInfo(printer, logs) constructor, go through
    /// BaseService.GetNow/GetNowWithMillisecond, whose date format is a hidden string, and cannot run.
    /// </summary>
    [Collection("Online")]
    public class KitchenTicketTests : IDisposable
    {
        private readonly string dbPath = Path.Combine(Path.GetTempPath(), "zalrodex-kitchen-" + Guid.NewGuid().ToString("N") + ".db");
        private readonly parainfo sysParainfo = GlobalData.SysParainfo;

        public KitchenTicketTests()
        {
            DbUtils.DbPath = dbPath;
            GlobalData.SID = 1;
            GlobalData.SPID = 1;
            GlobalData.SysParainfo = new parainfo();
        }

        /// <summary>
        /// The row SavePrintLogOld builds for a dish of bill B20240002 on kitchen printer 1.
        /// </summary>
        private static printLogInfo QueuedDish()
        {
            return new printLogInfo { SID = 1, SPID = 1, BillNo = "B20240002", MasterID = 12, DetailID = 5, Qty = 1m, ProductName = "水煮鱼", PrinterID = 1, TableNo = "A2", CreateTime = DateTime.Now };
        }

        [Fact]
        public void QueuedDishIsWrittenAsAPendingRowOfItsPrinter()
        {
            DbService.InsertPrintLog(new List<printLogInfo> { QueuedDish() });

            // The filter of the queue's reader, DbService.GetPrintLogListByID.
            List<printLogInfo> pending = DbUtils.getConnection().Query<printLogInfo>("select * from printlog where SID=1 and PrinterID = 1 and [Status] = 0").ToList();
            DbUtils.Close();
            printLogInfo row = Assert.Single(pending);
            Assert.Equal(5, row.DetailID);
            Assert.Equal(12, row.MasterID);
            Assert.Equal("B20240002", row.BillNo);
            Assert.Equal("水煮鱼", row.ProductName);
            Assert.Equal(1m, row.Qty);
        }

        [Fact]
        public void KitchenTicketOfAQueuedDishReachesTheNetworkPrinter()
        {
            NetPrinter.AddTemplateItem("KTD01", 1, 1, "桌台编号", 32);
            NetPrinter.AddTemplateItem("KTD01", 2, 1, "品名", 20);
            NetPrinter.AddTemplateItem("KTD01", 2, 2, "数量", 8);
            using (NetPrinter printer = new NetPrinter(0))
            {
                printInfo kitchen = new printInfo { ID = 1, SID = 1, Name = "热菜", IP = "127.0.0.1", Port = printer.Port.ToString(), PageCharNum = 32, sPrnRepName = "KTD01", PrinterPortType = 1, ZDID = 1 };
                // What PrnUserDefInfo(printer, logs) makes of the queued row, without its GetNow.
                PrnUserDefInfo ticket = new PrnUserDefInfo { PrnTitle = "厨打单", PrnBillNo = "B20240002", PrnTableNo = "A2", PageCharNum = 32 };
                ticket.PrnDetailList = new List<PrnDishDetail> { new PrnDishDetail { PrnDetailInfo = QueuedDish(), PrnUnit = "份" } };

                byte[] packet = LptControl.PrintKTDByNet(kitchen.sPrnRepName, ticket, kitchen);
                LptControl.UserSendSocketMsg(kitchen.IP, int.Parse(kitchen.Port), packet);

                byte[] sent = Assert.Single(printer.WaitFor(1));
                // The kitchen ticket starts with the size of its first line (GS ! 0); unlike the receipt it sends no ESC @.
                Assert.Equal(new byte[] { 0x1D, 0x21, 0x00 }, sent.Take(3).ToArray());
                int table = NetPrinter.IndexOf(sent, Encoding.Default.GetBytes("A2"));
                Assert.True(table > 0);
                Assert.True(NetPrinter.IndexOf(sent, Encoding.Default.GetBytes("水煮鱼")) > table);
                Assert.Equal(new byte[] { 0x0A, 0x0A, 0x0A, 0x1D, 0x56, 0x42, 0x00 }, sent.Skip(sent.Length - 7).ToArray());
            }
        }

        public void Dispose()
        {
            GlobalData.SysParainfo = sysParainfo;
            try
            {
                File.Delete(dbPath);
            }
            catch (IOException)
            {
            }
        }
    }
}
