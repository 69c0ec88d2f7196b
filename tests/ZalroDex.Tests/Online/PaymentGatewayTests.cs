/*
 * Points the code-pay URL at a local PaymentGateway on a free port and sets the store and terminal
 * values. It then checks that querying an unpaid order reports success with its waiting status.
 */
using BackOffice;
using Xunit;
using ZalroDex.Service;

namespace ZalroDex.Tests.Online
{
    [Collection("Online")]
    public class PaymentGatewayTests : BackOfficeTest
    {
        [Fact]
        public void CodePayQueryGivesTheGatewaysOrderStatus()
        {
            string gatewayUrl = Constants.ShouQianBa_URI;
            // The URI is static and shared by other tests, so the finally puts it back even when
            // an assertion fails.
            try
            {
                using (PaymentGateway gateway = new PaymentGateway(FreePort()))
                {
                    Constants.ShouQianBa_URI = gateway.Url;
                    BaseService.LoginStoreId = "1";
                    BaseService.WoSaiTerminalSn = "T-1";
                    BaseService.WoSaiTerminalKey = "K-1";

                    PaymentService.PaymentResult unpaid = PaymentService.ShowQianBav2_query("", "C-1", false);
                    Assert.True(unpaid.Success);
                    Assert.Equal("WAIT_BUYER_PAY", unpaid.OrderStatus);
                }
            }
            finally
            {
                Constants.ShouQianBa_URI = gatewayUrl;
            }
        }
    }
}
