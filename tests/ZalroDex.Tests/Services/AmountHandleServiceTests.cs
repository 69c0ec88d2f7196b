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
        private static decimal Handle(EnumAmountHandle mode, EnumAmountHandleDetail detail, ref decimal amount)
        {
            GlobalData.SysParainfo.AmountHandle = ((int)mode).ToString();
            GlobalData.SysParainfo.AmountHandleDetail = ((int)detail).ToString();
            return AmountHandleService.AmountHandle(ref amount);
        }

        [Fact]
        public void TotalIsRoundedAsTheSettingSays()
        {
            // A blank setting leaves the amount.
            decimal amount = 25.67m;
            GlobalData.SysParainfo.AmountHandle = "";
            GlobalData.SysParainfo.AmountHandleDetail = "";
            Assert.Equal(0m, AmountHandleService.AmountHandle(ref amount));
            Assert.Equal(25.67m, amount);

            // Mo ling to the jiao drops the fen.
            Assert.Equal(0.07m, Handle(EnumAmountHandle.MoLing, EnumAmountHandleDetail.Jiao, ref amount));
            Assert.Equal(25.6m, amount);

            // A refund's total rounds as its sale's does.
            amount = -25.67m;
            Assert.Equal(0.03m, Handle(EnumAmountHandle.Round, EnumAmountHandleDetail.Jiao, ref amount));
            Assert.Equal(-25.7m, amount);

            // Rounding to the yuan goes up from half.
            amount = 2.54m;
            Assert.Equal(-0.46m, Handle(EnumAmountHandle.Round, EnumAmountHandleDetail.Yuan, ref amount));
            Assert.Equal(3m, amount);
            amount = 2.49m;
            Handle(EnumAmountHandle.Round, EnumAmountHandleDetail.Yuan, ref amount);
            Assert.Equal(2m, amount);

            // Up to ten yuan; a whole ten stays.
            amount = 21m;
            Assert.Equal(-9m, Handle(EnumAmountHandle.Ceil, EnumAmountHandleDetail.ShiYuan, ref amount));
            Assert.Equal(30m, amount);
            amount = 40m;
            Handle(EnumAmountHandle.Ceil, EnumAmountHandleDetail.ShiYuan, ref amount);
            Assert.Equal(40m, amount);
        }

        [Fact]
        public void ARefundIsRoundedToTenYuanLikeSmallerUnits()
        {
            // Up to ten yuan goes up, as Math.Ceiling does for the yuan.
            decimal amount = -21m;
            Assert.Equal(-1m, Handle(EnumAmountHandle.Ceil, EnumAmountHandleDetail.ShiYuan, ref amount));
            Assert.Equal(-20m, amount);

            // Rounding to ten yuan goes away from zero from half, as a sale's does.
            amount = -26m;
            Assert.Equal(4m, Handle(EnumAmountHandle.Round, EnumAmountHandleDetail.ShiYuan, ref amount));
            Assert.Equal(-30m, amount);
        }
    }
}
