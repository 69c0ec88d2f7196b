using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace ZalroDex.Tests.Online
{
    [Collection("Online")]
    public class RequestSignTests : BackOfficeTest
    {
        [Fact]
        public void RequestCarriesTheSessionAndASign()
        {
            string json = "{\"name\":\"宫保鸡丁 & 米饭\",\"price\":\"1+1=2%\"}";
            Dictionary<string, string> fields = new Dictionary<string, string> { { "tablename", "memo" }, { "SID", "0" }, { "data", json }, { "sid", "99" } };

            ClientSynRequest.CyHttpRequest(Constants.SERVER_URL + "ashx/UpdateTablesNew.ashx", fields);

            Dictionary<string, string> form = Server.Requests.Single().Value;
            // The JSON value arrives as it was sent, and the session replaces what the caller gave
            // (a field named SID, as the sales upload sends, stays apart from the session's sid).
            Assert.Equal(json, form["data"]);
            Assert.Equal("1", form["sid"]);
            Assert.Equal("2", form["storeid"]);
            Assert.Equal("7", form["clerkid"]);
            Assert.Equal("HW-1", form["hwid"]);
            Assert.Equal(Constants.POSPAYMachineSid, form["mid"]);
            Assert.Matches("^[0-9A-F]{32}$", form["sign"]);
        }
    }
}
