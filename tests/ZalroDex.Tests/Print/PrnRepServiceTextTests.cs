using System.Globalization;
using System.Reflection;
using System.Threading;
using Xunit;
using ZalroDex.Service;

namespace ZalroDex.Tests.Print
{
    /// <summary>
    /// The template ticket builders wrap and cut item text to its column (SplitStrByLen,
    /// StrSubLineProcess) and format quantities by the item's digits setting (GetFormatQty).
    /// Widths are counted in bytes of the system code page; the texts here are ASCII.
    /// </summary>
    public class PrnRepServiceTextTests
    {
        private static object Call(string name, params object[] args)
        {
            MethodInfo method = typeof(PrnRepService).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static);
            object result = method.Invoke(null, args);
            return args.Length == 5 ? args : result;
        }

        [Fact]
        public void LongTextIsSplitIntoColumnWideLinesPaddedWithSpaces()
        {
            Assert.Equal(new[] { "ABCD", "EFGH", "IJ  " }, PrnRepService.SplitStrByLen("ABCDEFGHIJ", 4, 0));
            Assert.Equal(new[] { "  IJ" }, PrnRepService.SplitStrByLen("IJ", 4, 1));
            Assert.Equal(new[] { "ABCDEFGH" }, PrnRepService.SplitStrByLen("ABCDEFGH", 8, 0));
        }

        [Fact]
        public void OverlongItemIsCutOrCountedByPrintWay()
        {
            // Way 0 keeps the right part, way 1 the left part, way 2 keeps the text and counts the lines.
            object[] right = (object[])Call("StrSubLineProcess", "ABCDEFGHIJ", 4, 0, "", 0);
            Assert.Equal("GHIJ", right[3]);
            Assert.Equal(1, right[4]);
            object[] left = (object[])Call("StrSubLineProcess", "ABCDEFGHIJ", 4, 1, "", 0);
            Assert.Equal("ABCD", left[3]);
            object[] lines = (object[])Call("StrSubLineProcess", "ABCDEFGHIJ", 4, 2, "", 0);
            Assert.Equal("ABCDEFGHIJ", lines[3]);
            Assert.Equal(3, lines[4]);
            object[] fits = (object[])Call("StrSubLineProcess", "ABC", 4, 1, "", 0);
            Assert.Equal("ABC", fits[3]);
            Assert.Equal(1, fits[4]);
        }

        [Fact]
        public void QuantityIsFormattedByDigitsSetting()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.Equal("2", Call("GetFormatQty", 0, "2.4"));
            Assert.Equal("2.40", Call("GetFormatQty", 1, "2.4"));
            Assert.Equal("2.4", Call("GetFormatQty", 2, "2.4"));
            Assert.Equal("2", Call("GetFormatQty", 3, "2.4"));
            // A blank quantity counts as one.
            Assert.Equal("1.00", Call("GetFormatQty", 1, ""));
        }
    }
}
