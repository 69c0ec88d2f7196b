using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Print
{
    /// <summary>
    /// The template ticket builders wrap and cut item text to its column (SplitStrByLen,
    /// StrSubLineProcess) and format numbers by the item's digits setting (GetFormatQty). The
    /// cases go through the receipt builder as the receipt printing calls it
    /// (PrnRepService.MakeTickInfo, ticket type 3), one detail line and one template item.
    /// Widths are counted in bytes of the system code page; the texts here are ASCII.
    /// </summary>
    [Collection("Online")]
    public class PrnRepServiceTextTests : TestDb
    {
        private readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;

        public PrnRepServiceTextTests()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// The receipt lines of one dish printed by one template item of the given width.
        /// </summary>
        private static List<string> Receipt(string itemName, string productName, decimal qty, int width, int overWidth, int valueType = 0, int digits = 2, string value = "")
        {
            PrnItemSet item = Item(itemName, width, overWidth, valueType, digits, value);
            PrnUserDefReceiptInfo receipt = Bill(new saleDetailInfo { ID = 1, MasterID = 11, ProductName = productName, Qty = qty, Price = 10m, PriceOrg = 10m, Amt = 10m, RRAmt = 10m });
            return PrnRepService.MakeTickInfo(null, new List<PrnItemSet> { item }, null, receipt, null, 3, 0, false).Select(l => l.sPrnLineStr).ToList();
        }

        /// <summary>
        /// One template item of the given name and width.
        /// </summary>
        private static PrnItemSet Item(string itemName, int width, int overWidth, int valueType = 0, int digits = 2, string value = "")
        {
            return new PrnItemSet { sItemName = itemName, sItemValue = value, iItemWidth = width, iOverWidth = overWidth, iPrnAlign = 0, iAutoWordrap = 1, iItemNamePrnYN = 0, iItemValueType = valueType, iItemDigits = digits, iPrnFontNo = 9, iSolid = 0, iHeigtTimes = 1, iWidthTimes = 1 };
        }

        /// <summary>
        /// Bill B20240001 of 10.00 at table A1 with the given dishes and no payments.
        /// </summary>
        private static PrnUserDefReceiptInfo Bill(params saleDetailInfo[] details)
        {
            saleMasterInfo master = new saleMasterInfo { ID = 11, SID = 1, BillNo = "B20240001", TableNo = "A1", PersonNum = 1, Amt = 10m, RRAmt = 10m };
            return new PrnUserDefReceiptInfo(master, details.ToList(), new List<salePayWayInfo>(), null, null, false);
        }

        [Fact]
        public void TextIsAlignedInItsColumnAndAnExactFitKept()
        {
            Assert.Equal(new[] { "  IJ" }, PrnRepService.SplitStrByLen("IJ", 4, 1));
            Assert.Equal(new[] { "ABCDEFGH" }, PrnRepService.SplitStrByLen("ABCDEFGH", 8, 0));
        }

        [Fact]
        public void OverlongItemIsCutOrWrappedByPrintWay()
        {
            // Way 0 keeps the right part, way 1 the left part, way 2 wraps the whole text.
            Assert.Equal(new[] { "GHIJ" }, Receipt(myResourcesService.PrnTickProdName, "ABCDEFGHIJ", 1m, 4, 0));
            Assert.Equal(new[] { "ABCD" }, Receipt(myResourcesService.PrnTickProdName, "ABCDEFGHIJ", 1m, 4, 1));
            Assert.Equal(new[] { "ABCD", "EFGH", "IJ  " }, Receipt(myResourcesService.PrnTickProdName, "ABCDEFGHIJ", 1m, 4, 2));
            // A text that fits is kept and padded.
            Assert.Equal(new[] { "ABC " }, Receipt(myResourcesService.PrnTickProdName, "ABC", 1m, 4, 1));
        }

        [Fact]
        public void RepeatedTextIsCutWithoutLosingItsRepeats()
        {
            Assert.Equal(new[] { "AAAA" }, Receipt(myResourcesService.PrnTickProdName, "AAAAAA", 1m, 4, 0));
        }

        [Fact]
        public void RepeatedTextIsWrappedWithoutLosingItsRepeats()
        {
            Assert.Equal(new[] { "AAAA", "AAAA", "AA  " }, PrnRepService.SplitStrByLen("AAAAAAAAAA", 4, 0));
        }

        [Fact]
        public void LabelPayAmountPrintsTheBillAmount()
        {
            PrnUserDefReceiptInfo receipt = Bill(new saleDetailInfo { ID = 1, MasterID = 11, ProductName = "A", Qty = 1m, Price = 10m, PriceOrg = 10m, Amt = 10m, RRAmt = 10m });
            List<string> lines = PrnRepService.MakeTickInfo(new List<PrnItemSet> { Item("买单金额", 8, 1) }, null, null, receipt, null, 4, 0, false).Select(l => l.sPrnLineStr).ToList();
            Assert.Equal("10", Assert.Single(lines).Trim());
        }

        /// <summary>
        /// The receipt footer's bill-wide discount of two categorised dishes at the given discounts.
        /// </summary>
        private static string BillDiscount(int first, int second)
        {
            PrnUserDefReceiptInfo receipt = Bill(
                new saleDetailInfo { ID = 1, MasterID = 11, ProductName = "A", TypeID = 1, Discount = first, Qty = 1m, Price = 10m, PriceOrg = 10m, Amt = 10m, RRAmt = 10m },
                new saleDetailInfo { ID = 2, MasterID = 11, ProductName = "B", TypeID = 2, Discount = second, Qty = 1m, Price = 10m, PriceOrg = 10m, Amt = 10m, RRAmt = 10m });
            return string.Concat(PrnRepService.MakeTickInfo(null, null, new List<PrnItemSet> { Item(myResourcesService.PrnTickProdTypeTotalQty, 8, 1) }, receipt, null, 3, 0, false).Select(l => l.sPrnLineStr)).Trim();
        }

        [Fact]
        public void BillDiscountPrintsOnlyWhenAllDishesShareIt()
        {
            Assert.Equal("90折", BillDiscount(90, 90));
            Assert.Equal("", BillDiscount(90, 100));
        }

        [Fact]
        public void QuantityIsFormattedByDigitsSetting()
        {
            Assert.Equal(new[] { "2   " }, Receipt(myResourcesService.PrnTickQty, "A", 2.4m, 4, 1, 1, 0));
            Assert.Equal(new[] { "2.40" }, Receipt(myResourcesService.PrnTickQty, "A", 2.4m, 4, 1, 1, 1));
            Assert.Equal(new[] { "2.4 " }, Receipt(myResourcesService.PrnTickQty, "A", 2.4m, 4, 1, 1, 2));
            Assert.Equal(new[] { "2   " }, Receipt(myResourcesService.PrnTickQty, "A", 2.4m, 4, 1, 1, 3));
            // A numeric template item left blank prints as one.
            Assert.Equal(new[] { "1.00" }, Receipt("X", "A", 1m, 4, 1, 1, 1));
        }

        [Fact]
        public void MergedDishAtTwoPricesKeepsItsCents()
        {
            // The receipt's merge setting, as stored; the value is a hidden string.
            GlobalData.SysParainfo.ReceiptNoPrnRet = StringDecoder.Instance.Decode(-1759092418 << 4 ^ 1919289592);
            PrnUserDefReceiptInfo receipt = Bill(
                new saleDetailInfo { ID = 1, MasterID = 11, ProductID = 5, ProductName = "A", Qty = 1m, Price = 10m, PriceOrg = 10m, Amt = 10m, RRAmt = 10m },
                new saleDetailInfo { ID = 2, MasterID = 11, ProductID = 5, ProductName = "A", Qty = 1m, Price = 12.5m, PriceOrg = 12.5m, Amt = 12.5m, RRAmt = 12.5m });
            Assert.Equal(11.25m, Assert.Single(receipt.SaleDetailList).Price);
            Assert.Equal(22.5m, receipt.OriginalTotalAmt);
        }

        [Fact]
        public void CurrentTimeIsPrintedOnTheTwentyFourHourClock()
        {
            System.DateTime before = System.DateTime.Now.AddSeconds(-1);
            PrnUserDefReceiptInfo receipt = Bill(new saleDetailInfo { ID = 1, MasterID = 11, ProductName = "A", Qty = 1m, Price = 10m, PriceOrg = 10m, Amt = 10m, RRAmt = 10m });
            string line = Assert.Single(PrnRepService.MakeTickInfo(new List<PrnItemSet> { Item(myResourcesService.PrnTickCurDateTime, 19, 1) }, null, null, receipt, null, 3, 0, false)).sPrnLineStr;
            // Without AM/PM a 12-hour time falls outside the run from 13:00 to 00:59.
            System.DateTime printed = System.DateTime.ParseExact(line, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            Assert.InRange(printed, before, System.DateTime.Now);
        }

        public override void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = culture;
            base.Dispose();
        }
    }
}
