using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Dapper;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Print
{
    /// <summary>
    /// The kitchen queue (PrintService.InitThreadByPrinter, then PrintStart every 500 ms) takes the
    /// pending print-log rows of each printer and sends them as one ticket: for a network printer a
    /// status query answered 22, then the ticket ending in feed and cut.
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
            NetPrinter.AddTemplateItem("KTD01", 1, 1, "桌台编号", 32);
            NetPrinter.AddTemplateItem("KTD01", 2, 1, "品名", 20);
            NetPrinter.AddTemplateItem("KTD01", 2, 2, "数量", 8);
        }

        private static void AddPrinter(int port)
        {
            DbUtils.getConnection().Execute(
                "INSERT INTO printInfo (ID, SID, Name, PrintTitle, IP, Port, PrintType, PrintWay, StopFlag, Status, PageCharNum, PrintTimes, sPrnRepName, PrinterPortType, ZDID) " +
                "VALUES (1, 1, '热菜', '厨打单', '127.0.0.1', @Port, 3, 1, 0, 1, 32, 1, 'KTD01', 1, 1)", new { Port = port.ToString() });
            DbUtils.Close();
        }

        private static void AddPendingDish()
        {
            DbUtils.getConnection().Execute(
                "INSERT INTO printlog (SID, PrinterID, Status, BillNo, MasterID, DetailID, ProductName, Qty, TableNo, CreateTime) " +
                "VALUES (1, 1, 0, 'B20240002', 12, 5, '水煮鱼', 1, 'A2', @Now)", new { Now = DateTime.Now });
            DbUtils.Close();
        }

        [Fact]
        public void QueuedDishReachesTheKitchenPrinter()
        {
            using (NetPrinter printer = new NetPrinter(0))
            {
                AddPrinter(printer.Port);
                AddPendingDish();
                PrintService service = new PrintService();
                service.InitThreadByPrinter();
                service.PrintStart();

                List<byte[]> sent = printer.WaitFor(2);
                Assert.Equal(2, sent.Count);
                Assert.Equal(NetPrinter.StatusQuery, sent[0]);
                byte[] ticket = sent[1];
                // The kitchen ticket starts with the size of its first line (GS ! 0); unlike the receipt it sends no ESC @.
                Assert.Equal(new byte[] { 0x1D, 0x21, 0x00 }, ticket.Take(3).ToArray());
                Assert.True(NetPrinter.IndexOf(ticket, Encoding.Default.GetBytes("水煮鱼")) > 0);
                Assert.Equal(new byte[] { 0x0A, 0x0A, 0x0A, 0x1D, 0x56, 0x42, 0x00 }, ticket.Skip(ticket.Length - 7).ToArray());

                // When the job is done the printer is free and marked normal; the printed row is not sent again.
                printInfo kitchen = service.PrinterList.Single();
                for (int i = 0; i < 100 && kitchen.isWorking; i++)
                {
                    Thread.Sleep(50);
                }
                Assert.False(kitchen.isWorking);
                Assert.Equal(1, kitchen.PrintStatus);
                service.PrintStart();
                Thread.Sleep(500);
                Assert.Equal(2, printer.Connections.Count);
            }
        }

        [Fact]
        public void PrinterThatDoesNotAnswerReadyIsMarkedFaulty()
        {
            using (NetPrinter printer = new NetPrinter(0, 0x12))
            {
                AddPrinter(printer.Port);
                AddPendingDish();
                PrintService service = new PrintService();
                service.InitThreadByPrinter();
                service.PrintStart();

                printInfo kitchen = service.PrinterList.Single();
                for (int i = 0; i < 100 && kitchen.isWorking; i++)
                {
                    Thread.Sleep(50);
                }
                Assert.False(kitchen.isWorking);
                Assert.Equal(0, kitchen.PrintStatus);
                Assert.NotEqual(DateTime.MinValue, kitchen.ExceptionTime);
                Assert.Single(printer.WaitFor(1));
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
