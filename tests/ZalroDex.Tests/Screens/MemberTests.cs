using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex.Tests.Screens
{
    /// <summary>
    /// The member screen issues a member on the back-office server and finds members there by
    /// card number. The server is a stand-in on 127.0.0.1 that keeps the members it is sent.
    /// </summary>
    public class MemberTests : ScreensDb
    {
        private readonly string serverUrl = Constants.SERVER_URL;
        private readonly HttpListener listener = new HttpListener();
        private readonly List<JObject> members = new List<JObject>();

        public MemberTests()
        {
            BaseService.LoginUserId = "7";
            BaseService.HWUniqueID = "HW-1";
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Constants.SERVER_URL = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Constants.SERVER_URL);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                JObject reply;
                try
                {
                    reply = Handle(ctx.Request);
                }
                catch (Exception ex)
                {
                    reply = new JObject { ["F_Success"] = "01", ["retmsg"] = ex.Message };
                }
                try
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(reply.ToString());
                    ctx.Response.ContentType = "application/json; charset=utf-8";
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        private JObject Handle(HttpListenerRequest request)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            foreach (string pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int i = pair.IndexOf('=');
                form[WebUtility.UrlDecode(i < 0 ? pair : pair.Substring(0, i))] = i < 0 ? "" : WebUtility.UrlDecode(pair.Substring(i + 1));
            }
            JObject reply = new JObject { ["F_Success"] = "00" };
            if (request.Url.AbsolutePath.EndsWith("/member/add.do"))
            {
                JObject sent = JObject.Parse(form["data"]);
                JObject member = new JObject
                {
                    ["id"] = members.Count + 100,
                    ["cardno"] = sent.GetValue("CardNo", StringComparison.OrdinalIgnoreCase),
                    ["cardname"] = sent.GetValue("CardName", StringComparison.OrdinalIgnoreCase),
                    ["typeid"] = sent.GetValue("TypeID", StringComparison.OrdinalIgnoreCase),
                    ["cardstatus"] = sent.GetValue("CardStatus", StringComparison.OrdinalIgnoreCase),
                    ["nowmoney"] = 0,
                };
                members.Add(member);
                reply["data"] = new JObject { ["id"] = member["id"], ["nowmoney"] = 0 };
            }
            else if (request.Url.AbsolutePath.EndsWith("/member/query.do"))
            {
                reply["data"] = new JArray(members.Where(m => (string)m["cardno"] == form["condition"]).ToArray());
            }
            return reply;
        }

        [Fact]
        public void IssuedMemberIsFoundByCardNumber()
        {
            memberInfo member = new memberInfo();
            member.CardNo = "8001";
            member.CardName = "王五";
            member.TypeID = 3;
            member.CardStatus = 1;

            Assert.Equal(1, MemberService.AddMember(member));
            Assert.Equal(100, member.ID);

            memberInfo found = new memberInfo();
            Assert.True(MemberService.GetMemberInfo("8001", "", found));
            Assert.Equal(100, found.ID);
            Assert.Equal("王五", found.CardName);
            Assert.Equal(1, found.CardStatus);

            memberInfo unknown = new memberInfo();
            MemberService.GetMemberInfo("9999", "", unknown);
            Assert.Equal(0, unknown.ID);
        }

        public override void Dispose()
        {
            listener.Close();
            Constants.SERVER_URL = serverUrl;
            base.Dispose();
        }
    }
}
