using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dapper;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Payment
{
    /// <summary>
    /// What the checkout (Payment) hands to the services when a bill is settled over several pay
    /// ways: the pay ways by their codes, the amount due shown in a tender's own currency, and the
    /// bill saved with its tender rows (UpdatePaymentDB).
    /// </summary>
    public class PaymentSaveTests : IDisposable
    {
        private readonly string dbPath = Path.Combine(Path.GetTempPath(), "zalrodex-payment-" + Guid.NewGuid().ToString("N") + ".db");

        public PaymentSaveTests()
        {
            DbUtils.DbPath = dbPath;
            GlobalData.SID = 1;
            GlobalData.SPID = 2;
            var conn = DbUtils.getConnection();
            try
            {
                conn.Execute("INSERT INTO paywayInfo (ID,SPID,Code,Name,Rate,StopFlag,Seq) VALUES (@ID,2,@Code,@Name,@Rate,0,@ID)", new[]
                {
                    new { ID = 1, Code = Constants.PAY_CASH, Name = "现金", Rate = 1m },
                    new { ID = 2, Code = Constants.PAY_BANK, Name = "银行卡", Rate = 1m },
                    new { ID = 3, Code = Constants.PAY_WECHAT, Name = "微信", Rate = 1m },
                    new { ID = 4, Code = Constants.PAY_ALIPAY, Name = "支付宝", Rate = 1m },
                    new { ID = 21, Code = "21", Name = "港币", Rate = 0.9m },
                });
            }
            finally
            {
                DbUtils.Close();
            }
        }

        [Fact]
        public void BillPaidByCardAndCashIsSavedWithThePaidAndChangeAmounts()
        {
            // A bill of 87.50: 50 by bank card, then 50 in cash, which leaves 12.50 change on the
            // cash row (PayOK: RRAmt = PayAmt - change).
            paywayInfo bank = DbService.GetPayWay(Constants.PAY_BANK);
            paywayInfo cash = DbService.GetPayWay(Constants.PAY_CASH);
            saleMasterInfo master = new saleMasterInfo { SID = 1, SPID = 2, BillNo = "CT2405150001", Amt = 87.50m, RRAmt = 100m, ChangeAmt = 12.50m, DueinAmt = 0m };
            List<salePayWayInfo> tenders = new List<salePayWayInfo>
            {
                new salePayWayInfo { PayID = bank.ID, PayName = bank.Name, PayAmt = 50m, RRAmt = 50m, ChangeAmt = 0m, Rate = bank.Rate },
                new salePayWayInfo { PayID = cash.ID, PayName = cash.Name, PayAmt = 50m, RRAmt = 37.50m, ChangeAmt = 12.50m, Rate = cash.Rate },
            };

            // The order of UpdatePaymentDB: the header first, whose new ID the tender rows carry.
            Assert.True(DbService.InsertSaleMasterInfo(master));
            Assert.True(master.ID > 0);
            tenders.ForEach(t => t.MasterID = master.ID);
            Assert.True(DbService.InsertSalePaWayInfo(tenders));

            List<salePayWayInfo> saved = DbService.GetSalePayWayInfo(master.ID);
            Assert.Equal(new[] { bank.ID, cash.ID }, saved.Select(p => p.PayID));
            Assert.Equal(100m, saved.Sum(p => p.PayAmt.Value));
            Assert.Equal(87.50m, saved.Sum(p => p.RRAmt.Value));
            Assert.Equal(12.50m, saved.Single(p => p.PayID == cash.ID).ChangeAmt);
            Assert.Equal(0m, saved.Single(p => p.PayID == bank.ID).ChangeAmt);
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
            Assert.Equal(Constants.QJ_PAYWAY_WX, PaymentService.CheckPayWay("134567890123456789"));
            Assert.Equal(Constants.QJ_PAYWAY_ZFB, PaymentService.CheckPayWay("284567890123456789"));
            Assert.Equal("微信", DbService.GetPayWay(PaymentService.CheckPayWay("134567890123456789")).Name);
            Assert.Equal("支付宝", DbService.GetPayWay(PaymentService.CheckPayWay("284567890123456789")).Name);
        }

        public void Dispose()
        {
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
