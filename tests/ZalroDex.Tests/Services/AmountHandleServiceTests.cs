using Xunit;
using ZalroDex.Service;

namespace ZalroDex.Tests.Services
{
    /// <summary>
    /// The rounding of a bill total by the AmountHandle / AmountHandleDetail settings: the amount is
    /// changed in place and the difference taken off is returned.
    /// </summary>
    [Collection("Online")]
    public class AmountHandleServiceTests
    {
        private static decimal Handle(string mode, string detail, ref decimal amount)
        {
            GlobalData.SysParainfo.AmountHandle = mode;
            GlobalData.SysParainfo.AmountHandleDetail = detail;
            return AmountHandleService.AmountHandle(ref amount);
        }

        [Fact]
        public void BlankSettingLeavesTheAmount()
        {
            decimal amount = 25.67m;
            Assert.Equal(0m, Handle("", "", ref amount));
            Assert.Equal(25.67m, amount);
        }

        [Fact]
        public void MoLingDropsTheFen()
        {
            decimal amount = 25.67m;
            Assert.Equal(0.07m, Handle(((int)EnumAmountHandle.MoLing).ToString(), ((int)EnumAmountHandleDetail.Jiao).ToString(), ref amount));
            Assert.Equal(25.6m, amount);
        }

        [Fact]
        public void RoundToYuanGoesUpFromHalf()
        {
            decimal amount = 2.54m;
            Assert.Equal(-0.46m, Handle(((int)EnumAmountHandle.Round).ToString(), ((int)EnumAmountHandleDetail.Yuan).ToString(), ref amount));
            Assert.Equal(3m, amount);

            amount = 2.49m;
            Handle(((int)EnumAmountHandle.Round).ToString(), ((int)EnumAmountHandleDetail.Yuan).ToString(), ref amount);
            Assert.Equal(2m, amount);
        }

        [Fact]
        public void CeilToTenYuan()
        {
            decimal amount = 21m;
            Assert.Equal(-9m, Handle(((int)EnumAmountHandle.Ceil).ToString(), ((int)EnumAmountHandleDetail.ShiYuan).ToString(), ref amount));
            Assert.Equal(30m, amount);

            amount = 40m;
            Handle(((int)EnumAmountHandle.Ceil).ToString(), ((int)EnumAmountHandleDetail.ShiYuan).ToString(), ref amount);
            Assert.Equal(40m, amount);
        }
    }
}
