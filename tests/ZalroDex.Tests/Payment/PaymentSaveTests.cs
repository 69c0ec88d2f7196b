using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Payment
{
    /// <summary>
    /// What the checkout (Payment) hands to the services when a bill is settled: the pay ways by
    /// their codes and the amount due shown in a tender's own currency.
    /// </summary>
    public class PaymentSaveTests : TestDb
    {
        public PaymentSaveTests()
        {
            Execute("INSERT INTO paywayInfo (ID,SPID,Code,Name,Rate,StopFlag,Seq) VALUES (@ID,2,@Code,@Name,@Rate,0,@ID)", new[]
            {
                new { ID = 3, Code = Constants.PAY_WECHAT, Name = "微信", Rate = 1m },
                new { ID = 4, Code = Constants.PAY_ALIPAY, Name = "支付宝", Rate = 1m },
                new { ID = 21, Code = "21", Name = "港币", Rate = 0.9m },
            });
        }

        [Fact]
        public void AmountDueIsShownInTheCurrencyOfTheTender()
        {
            // ShortCutBankCard/PayCheck set the tender's rate on the bill before reading ShowDueinAmt.
            paywayInfo hkd = DbService.GetPayWay("21");
            saleMasterInfo master = new saleMasterInfo { Amt = 100m, DueinAmt = 100m };

            master.Rate = hkd.Rate;

            Assert.Equal(111.11m, master.ShowDueinAmt);
            // Rate 1 (cash) and a rate of 0 both show the amount as it is.
            master.Rate = 1;
            Assert.Equal(100m, master.ShowDueinAmt);
            master.Rate = 0;
            Assert.Equal(100m, master.ShowDueinAmt);
        }

        [Fact]
        public void ScannedPayCodesBookAsWeChatOrAlipay()
        {
            // Alipay.Pay books the pay way by what CheckPayWay makes of the customer's code.
            Assert.Equal("微信", DbService.GetPayWay(PaymentService.CheckPayWay("134567890123456789")).Name);
            Assert.Equal("支付宝", DbService.GetPayWay(PaymentService.CheckPayWay("284567890123456789")).Name);
        }
    }
}
