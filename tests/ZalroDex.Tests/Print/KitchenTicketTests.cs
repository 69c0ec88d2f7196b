using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;
using ZalroDex.Utils;

namespace ZalroDex.Tests.Print
{
    /// <summary>
    /// The kitchen queue reads the store's printers (PrintService.InitThreadByPrinter) and sends the
    /// pending printlog rows of a printer as one ticket, for a network printer the bytes of
    /// LptControl.PrintKTDByNet. The steps before, SavePrintLogOld, the printLogInfo constructor,
    /// the queue's reader GetPrintLogListByID and the PrnUserDefInfo(printer, logs) constructor, go
    /// through BaseService.GetNow/GetNowWithMillisecond, whose date format is a hidden string, and
    /// cannot run.
    /// </summary>
    [Collection("Online")]
    public class KitchenTicketTests : TestDb
    {
        /// <summary>
        /// The one printer the kitchen queue reads, with a ticket of a queued dish printed to it.
        /// </summary>
        internal static printInfo QueuePrintsTo(NetPrinter printer)
        {
            NetPrinter.AddTemplateItem("KTD01", 1, 1, "桌台编号", 32);
            NetPrinter.AddTemplateItem("KTD01", 2, 1, "品名", 20);
            NetPrinter.AddTemplateItem("KTD01", 2, 2, "数量", 8);
            PrintService queue = new PrintService();
            queue.InitThreadByPrinter();
            printInfo kitchen = Assert.Single(queue.PrinterList);
            Assert.Equal(1, kitchen.PrinterPortType);
            Assert.Equal(1, kitchen.ZDID);
            // What PrnUserDefInfo(printer, logs) makes of the row SavePrintLogOld queues for a
            // dish of bill B20240002, without its GetNow.
            printLogInfo queued = new printLogInfo { SID = 1, SPID = 1, BillNo = "B20240002", MasterID = 12, DetailID = 5, Qty = 1m, ProductName = "水煮鱼", PrinterID = kitchen.ID, TableNo = "A2", CreateTime = DateTime.Now };
            PrnUserDefInfo ticket = new PrnUserDefInfo { PrnTitle = "厨打单", PrnBillNo = "B20240002", PrnTableNo = "A2", PageCharNum = 32 };
            ticket.PrnDetailList = new List<PrnDishDetail> { new PrnDishDetail { PrnDetailInfo = queued, PrnUnit = "份" } };

            byte[] packet = LptControl.PrintKTDByNet(kitchen.sPrnRepName, ticket, kitchen);
            LptControl.UserSendSocketMsg(kitchen.IP, int.Parse(kitchen.Port), packet);

            byte[] sent = Assert.Single(printer.WaitFor(1));
            // The kitchen ticket starts with the size of its first line (GS ! 0); unlike the receipt it sends no ESC @.
            Assert.Equal(new byte[] { 0x1D, 0x21, 0x00 }, sent.Take(3).ToArray());
            int table = NetPrinter.IndexOf(sent, Encoding.Default.GetBytes("A2"));
            Assert.True(table > 0);
            Assert.True(NetPrinter.IndexOf(sent, Encoding.Default.GetBytes("水煮鱼")) > table);
            Assert.Equal(new byte[] { 0x0A, 0x0A, 0x0A, 0x1D, 0x56, 0x42, 0x00 }, sent.Skip(sent.Length - 7).ToArray());
            return kitchen;
        }

        [Fact]
        public void KitchenPrinterSavedInSettingsIsReadByTheQueueAndPrintedTo()
        {
            using (NetPrinter printer = new NetPrinter(0))
            {
                // As the settings' printer dialog saves a kitchen network printer (Printer.Save).
                printInfo saved = new printInfo { SID = 1, Name = "热菜", IP = "127.0.0.1", Port = printer.Port.ToString(), PageCharNum = 32, sPrnRepName = "KTD01", PrintType = 4, PrintWay = 2, PrinterPortType = 1, ZDID = 1 };
                DbService.InsertPrintInfo(saved);

                printInfo kitchen = QueuePrintsTo(printer);
                // The settings' delete is an update to status 0: the printer is no longer read by
                // the queue, nor counted.
                kitchen.Status = 0;
                DbService.UpdatePrintInfo(kitchen);
                PrintService queue = new PrintService();
                queue.InitThreadByPrinter();
                Assert.Empty(queue.PrinterList);
                Assert.Equal(0, DbService.GetPrnInfoCount());
            }
        }

        /// <summary>
        /// A dish type bound to one kitchen printer (Setting.Printers ShortcutDetail) and a dish of that type
        /// bound to another (Setting.ProductPicker btnOk_Click) are listed on the settings pages and read, with
        /// what the kitchen queue matches a bill's dishes on, by the queue's reader.
        /// </summary>
        [Fact]
        public void TypeAndDishBindingsMadeInSettingsAreListedAndReadByTheQueue()
        {
            // Kitchen printers as the printer dialog saves them with 厨打 ticked; the pages offer printers whose PrintWay is not 2.
            DbService.InsertPrintInfo(new printInfo { ID = 31, SID = 1, Name = "热菜", ZDID = 1 });
            DbService.InsertPrintInfo(new printInfo { ID = 32, SID = 1, Name = "凉菜", ZDID = 1 });
            CompareSynVersion.UpdateTypeInfo(new List<typeInfo> { new typeInfo { ID = 7, SPID = 2, Code = "07", Name = "川菜" } });
            DbService.InsertPrintProductInfo(new printProductInfo { IType = 1, SID = 1, PrinterID = 31, ProductID = 7 });
            DbService.InsertPrintProductInfo(new printProductInfo { IType = 2, SID = 1, PrinterID = 32, ProductID = 7, productdetailid = 5 });

            ObservableCollection<printProductInfo> byType = new ObservableCollection<printProductInfo>();
            ObservableCollection<printProductInfo> byDish = new ObservableCollection<printProductInfo>();
            DbService.GetPrintProductList(1, byType, 1);
            DbService.GetPrintProductList(1, byDish, 2);
            Assert.Equal(31, Assert.Single(byType).PrinterID);
            Assert.Equal(32, Assert.Single(byDish).PrinterID);

            // SavePrintLogOld reads all of them; its match (a type binding covers the dishes of the
            // type, a dish binding its dish) comes after the hidden GetNowWithMillisecond.
            ObservableCollection<printProductInfo> queue = new ObservableCollection<printProductInfo>();
            DbService.GetPrintProductList(1, queue, 0);
            Assert.Equal(new[] { "31:1:7:0", "32:2:7:5" }, queue.Select(b => b.PrinterID + ":" + b.IType + ":" + b.ProductID + ":" + b.productdetailid).OrderBy(b => b));
        }

        /// <summary>
        /// Without printer info the kitchen and consumption tickets are still built from the template.
        /// </summary>
        [Fact]
        public void TicketIsBuiltWithoutPrinterInfo()
        {
            NetPrinter.AddTemplateItem("KTD01", 1, 1, "桌台编号", 32);
            NetPrinter.AddTemplateItem("CDD01", 1, 1, "TableNo", 32);
            PrnUserDefInfo ticket = new PrnUserDefInfo { PrnTitle = "厨打单", PrnBillNo = "B20240002", PrnTableNo = "A2", PageCharNum = 32, PrnDetailList = new List<PrnDishDetail>() };

            Assert.True(NetPrinter.IndexOf(LptControl.PrintKTDByNet("KTD01", ticket, null), Encoding.Default.GetBytes("A2")) > 0);
            Assert.True(NetPrinter.IndexOf(LptControl.PrintCDDByNet("CDD01", ticket, null), Encoding.Default.GetBytes("A2")) > 0);
        }

        /// <summary>
        /// A spec printed by line (CPrintMemoByLine, a hidden value) after the dish name on the same
        /// row leaves the name in its column.
        /// </summary>
        [Fact]
        public void SpecPrintedByLineKeepsTheColumnBeforeIt()
        {
            GlobalData.SysParainfo.CPrintMemoByLine = StringDecoder.Instance.Decode(6936);
            List<PrnItemSet> middle = new List<PrnItemSet>
            {
                new PrnItemSet { sItemName = "品名", iItemWidth = 8, iOverWidth = 1, iPrnAlign = 0, iAutoWordrap = 0, iPrnFontNo = 9, iSolid = 0, iHeigtTimes = 1 },
                new PrnItemSet { sItemName = "规格", sItemValue = "a,b", iItemWidth = 4, iSumWidth = 4, iOverWidth = 1, iPrnAlign = 0, iAutoWordrap = 1, iPrnFontNo = 9, iSolid = 0, iHeigtTimes = 1 },
            };
            PrnUserDefInfo ticket = new PrnUserDefInfo { PrnTitle = "厨打单", PrnBillNo = "B20240002", PrnTableNo = "A2", PageCharNum = 32 };
            ticket.PrnDetailList = new List<PrnDishDetail> { new PrnDishDetail { PrnDetailInfo = new printLogInfo { MasterID = 12, DetailID = 5, Qty = 1m, ProductName = "FISH" }, PrnUnit = "份" } };

            List<string> lines = PrnRepService.MakeTickInfo(null, middle, null, null, ticket, 2, 0, false).Select(l => l.sPrnLineStr).ToList();
            Assert.Equal(2, lines.Count);
            Assert.Equal("FISH       a", lines[0]);
            Assert.EndsWith("   b", lines[1]);
        }

        /// <summary>
        /// The template editor's edit of a line-ending item (SettingPrint.BtnRepSet: the item's group
        /// cleared, the edited item added) leaves the item once, with its new width.
        /// </summary>
        [Fact]
        public void EditedLineEndingTemplateItemIsKeptOnce()
        {
            NetPrinter.AddTemplateItem("KTD01", 1, 1, "桌台编号", 32);
            PrnItemSet edited = new UserPrnDynamic().GetRepDBItemSetList("KTD01", 0, 1).Single();
            edited.iItemWidth = 14;

            DbService.DeleteItemSetInfoNoSort("KTD01", "桌台编号");
            DbService.InsertPrintItemSetInfo(edited);

            Assert.Equal(14, Assert.Single(new UserPrnDynamic().GetRepDBItemSetList("KTD01", 0, 1)).iItemWidth);
        }

        /// <summary>
        /// A label report's settings are copied from the label template rows (type prefix and
        /// setting name) once, however often they are read (type 4, as the upload reads them).
        /// </summary>
        [Fact]
        public void LabelTemplateSettingsAreCopiedOnceToAReport()
        {
            Execute("insert into PrnItemSet(sMemo,sValue,SID) values('bQDWidth','10',1)");
            PrnRepService.GetRepDBItemSetListOld("BQ4", 4);

            PrnItemSet copied = Assert.Single(PrnRepService.GetRepDBItemSetListOld("BQ4", 4));
            Assert.Equal("BQ4Width", copied.sMemo);
            Assert.Equal("10", copied.sValue);
        }

        [Fact]
        public void JobSentByTheProgramIsAcceptedByTheLanPrintServer()
        {
            SocektHelpers server = new SocektHelpers();
            int port = Online.BackOfficeTest.FreePort();
            Assert.True(server.OpenServer(port));
            string received = null;
            ManualResetEvent accepted = new ManualResetEvent(false);
            server.MyEvent += (s, e) => { received = server.Json; accepted.Set(); };

            // A job ends with "Length:" and its length.
            string job = "{\"messageType\":\"print\",\"data\":[]}";
            LptControl.SendSocketMsgAll("127.0.0.1", port, Encoding.UTF8.GetBytes(job + "Length:" + job.Length));

            Assert.True(accepted.WaitOne(5000));
            Assert.Equal(job, received);
        }

        [Fact]
        public void TheLanPrintServerClosesTheConnectionOfAClientThatStopsSending()
        {
            SocektHelpers server = new SocektHelpers();
            int port = Online.BackOfficeTest.FreePort();
            Assert.True(server.OpenServer(port));

            using (System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient("127.0.0.1", port))
            {
                client.Client.Shutdown(System.Net.Sockets.SocketShutdown.Send);
                client.Client.ReceiveTimeout = 5000;

                // The server ends its side as well, so the client reads the end of the stream.
                Assert.Equal(0, client.Client.Receive(new byte[16]));
            }
        }
    }
}
