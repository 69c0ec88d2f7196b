using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Print
{
    /// <summary>
    /// The checkout receipt of a user template goes to the network receipt printer of the settings
    /// (JZDUserPrnIP, port 9100): a status query that must be answered 22, the receipt text, then
    /// feed and cut. The drawer is kicked only for pay ways that open it, never on this socket.
    /// </summary>
    [Collection("Online")]
    public class ReceiptPrintTests : TestDb
    {
        public ReceiptPrintTests()
        {
            GlobalData.SysParainfo = new parainfo
            {
                PrinterPort = constant.PrinterNetPrintAPI,
                JZDUserRepName = "JZD01",
                JZDUserPrnIP = "127.0.0.1",
                ReceiptCopys = "1",
                HeadLogo = "",
                EndLogo = "",
            };
            // The template library entry (checkout receipt, rep_type 5) that the editor's RepExist finds.
            Execute("insert into _prn_user_rep_library(rep_english_name,rep_type,rep_port_type,org_id) values('JZD01','5','1',1)");
            NetPrinter.AddTemplateItem("JZD01", 1, 1, myResourcesService.PrnTickBillNo, 32);
            NetPrinter.AddTemplateItem("JZD01", 2, 1, myResourcesService.PrnTickProdName, 16);
            NetPrinter.AddTemplateItem("JZD01", 2, 2, myResourcesService.PrnTickQty, 8);
        }

        private static saleMasterInfo Master()
        {
            return new saleMasterInfo { ID = 11, SID = 1, BillNo = "B20240001", TableNo = "A1", PersonNum = 2, Amt = 32m, RRAmt = 32m, DscAmt = 0m, PresentAmt = 0m, DecAmt = 0m };
        }

        private static List<saleDetailInfo> TwoLines()
        {
            return new List<saleDetailInfo>
            {
                new saleDetailInfo { ID = 1, MasterID = 11, ProductName = "宫保鸡丁", Qty = 1m, Price = 28m, PriceOrg = 28m, Amt = 28m, RRAmt = 28m },
                new saleDetailInfo { ID = 2, MasterID = 11, ProductName = "米饭", Qty = 2m, Price = 2m, PriceOrg = 2m, Amt = 4m, RRAmt = 4m },
            };
        }

        [Fact]
        public void TwoLineBillIsPrintedAndCut()
        {
            Assert.Equal(0, DbService.RepExist("JZD01", 3));
            List<salePayWayInfo> pays = new List<salePayWayInfo> { new salePayWayInfo { MasterID = 11, PayName = "现金", PayAmt = 32m, RRAmt = 32m, OpenFlag = 0 } };
            using (NetPrinter printer = new NetPrinter(9100))
            {
                LptControl.PrintPaymentInfoPushDrawerHandle(Master(), TwoLines(), pays, false, false, true, false);

                List<byte[]> sent = printer.WaitFor(3);
                Assert.Equal(3, sent.Count);
                Assert.Equal(NetPrinter.StatusQuery, sent[0]);

                byte[] receipt = sent[1];
                // ESC @, then each line at normal size (GS ! 0) and ended by CR LF.
                Assert.Equal(new byte[] { 0x1B, 0x40, 0x1D, 0x21, 0x00 }, receipt.Take(5).ToArray());
                Assert.True(NetPrinter.IndexOf(receipt, Encoding.Default.GetBytes("B20240001")) > 0);
                int first = NetPrinter.IndexOf(receipt, Encoding.Default.GetBytes("宫保鸡丁"));
                int second = NetPrinter.IndexOf(receipt, Encoding.Default.GetBytes("米饭"));
                Assert.True(first > 0 && second > first);
                Assert.Equal(new byte[] { 0x0D, 0x0A }, receipt.Skip(receipt.Length - 2).ToArray());

                // Three line feeds, GS V 66 0 (feed and partial cut), one more line feed.
                Assert.Equal(new byte[] { 0x0A, 0x0A, 0x0A, 0x1D, 0x56, 0x42, 0x00, 0x0A }, sent[2]);

                // No pay way opens the drawer, and the drawer pulse (ESC p) never goes to the printer socket.
                Assert.All(sent, b => Assert.Equal(-1, NetPrinter.IndexOf(b, new byte[] { 0x1B, 0x70 })));
            }
        }

        [Fact]
        public void PrePrintWithAMissingQrImageStillPrintsTheBill()
        {
            saleMasterInfo master = Master();
            master.QrCodePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "no-such-qr-code.png");
            using (NetPrinter printer = new NetPrinter(9100))
            {
                Assert.Equal(0, LptControl.PrintUserJZDHandle(master, TwoLines(), new List<salePayWayInfo>(), false, false, true));

                List<byte[]> sent = printer.WaitFor(3);
                Assert.Equal(3, sent.Count);
                Assert.True(NetPrinter.IndexOf(sent[1], Encoding.Default.GetBytes("B20240001")) > 0);
            }
        }

        [Fact]
        public void NothingIsSentWhenThePrinterStatusIsNotReady()
        {
            PrnUserDefReceiptInfo receipt = new PrnUserDefReceiptInfo(Master(), TwoLines(), new List<salePayWayInfo>(), null, null, false);
            // 0x12: paper or cover fault, the receipt is not sent.
            using (NetPrinter fault = new NetPrinter(9100, 0x12))
            {
                Assert.Equal(-1, LptControl.PrintJZDByNet("JZD01", receipt));
                List<byte[]> sent = fault.WaitFor(2, 1000);
                Assert.Single(sent);
                Assert.Equal(NetPrinter.StatusQuery, sent[0]);
            }
        }

        [Fact]
        public void DriverReceiptWithoutPrintDataReturnsInsteadOfThrowing()
        {
            // A null print data is handled by the method (no copy kept), so the call returns 0 and does not throw.
            Assert.Equal(0, LptControl.PrintJZDByDriver("JZD01", null));
        }
    }
}
