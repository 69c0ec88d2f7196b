using Xunit;
using ZalroDex.Service;

namespace ZalroDex.Tests.Screens
{
    /// <summary>
    /// Refunding a sale clears its cashier settlement detail; a sale still in a settlement is found
    /// by the bill query before the refund is allowed.
    /// </summary>
    public class RefundTests : ScreensDb
    {
        [Fact]
        public void RefundedSaleLeavesTheCashierSettlement()
        {
            Execute("INSERT INTO y_settlemaster (_id,sale_master_id,spid) VALUES (5,9,1),(6,10,1)");
            Execute("INSERT INTO y_settledetail (y_settleid,sale_master_id) VALUES (5,9),(5,9),(6,10)");
            Assert.True(DbService.CheckSettleRefund(9));
            Assert.False(DbService.CheckSettleRefund(11));

            DbService.UpdateSettleRefund(9);

            Assert.Equal(0L, Scalar<long>("SELECT COUNT(1) FROM y_settledetail WHERE y_settleid = 5"));
            // Other sales' settlements and the settlement master stay.
            Assert.Equal(1L, Scalar<long>("SELECT COUNT(1) FROM y_settledetail WHERE y_settleid = 6"));
            Assert.Equal(2L, Scalar<long>("SELECT COUNT(1) FROM y_settlemaster"));
        }
    }
}
