using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace ZalroDex.Tests.Online
{
    [Collection("Online")]
    public class RequestSignTests : BackOfficeTest
    {
        [Fact]
        public void RequestCarriesTheSessionAndAnHmacSignOverTheSortedFields()
        {
            string json = "{\"name\":\"宫保鸡丁 & 米饭\",\"price\":\"1+1=2%\"}";
            Dictionary<string, string> fields = new Dictionary<string, string> { { "tablename", "memo" }, { "data", json }, { "sid", "99" } };

            ClientSynRequest.CyHttpRequest(Constants.SERVER_URL + "ashx/UpdateTablesNew.ashx", fields);

            Dictionary<string, string> form = Server.Requests.Single().Value;
            // The JSON value arrives as it was sent, and the session replaces what the caller gave.
            Assert.Equal(json, form["data"]);
            Assert.Equal("1", form["sid"]);
            Assert.Equal("2", form["storeid"]);
            Assert.Equal("7", form["clerkid"]);
            Assert.Equal("HW-1", form["hwid"]);
            Assert.Equal(Constants.POSPAYMachineSid, form["mid"]);
            string signed = string.Concat(form.Where(p => p.Key != "sign").OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value));
            using (HMACMD5 hmac = new HMACMD5(Encoding.UTF8.GetBytes("SIGN_KEY_PLACEHOLDER")))
            {
                string expected = string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes(signed)).Select(b => b.ToString("X2")));
                Assert.Equal(expected, form["sign"]);
            }
        }
    }
}
