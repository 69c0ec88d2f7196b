// Stand-in for the payment gateways, billing hosts that cannot be had here: the WeChat/Alipay gateway
// behind Constants.ShouQianBa_URI (JSON body, /v2/codepay...) and LeShua behind LeshuaService.ServeURL
// (form POST with "service"). A plain HTTP listener on 127.0.0.1 that answers every order as unpaid,
// unless the test that started it sets Paid.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace BackOffice
{
    public class PaymentGateway : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        /// <summary>Set by a test to have orders answered as paid.</summary>
        public bool Paid;

        public string Url { get; private set; }

        public PaymentGateway(int port)
        {
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(Run) { IsBackground = true }.Start();
        }

        private void Run()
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
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                JObject reply = body.TrimStart().StartsWith("{") ? WoSai(ctx.Request.Url.AbsolutePath, JObject.Parse(body)) : LeShua(body);
                byte[] bytes = Encoding.UTF8.GetBytes(reply.ToString());
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        private JObject WoSai(string path, JObject request)
        {
            string code;
            if (path.EndsWith("/codepay"))
            {
                code = Paid ? "1000" : "PAY_IN_PROGRESS";
            }
            else if (path.EndsWith("/refund") || path.EndsWith("/revoke"))
            {
                code = Paid ? "10000" : "REFUND_FAIL";
            }
            else if (path.EndsWith("/cancel"))
            {
                code = "ACQ.TRADE_CLOSED";
            }
            else
            {
                code = "10000";
            }
            string status = Paid ? "TRADE_SUCCESS" : "WAIT_BUYER_PAY";
            JObject data = new JObject
            {
                ["terminal_sn"] = request["terminal_sn"], ["client_sn"] = request["client_sn"], ["trade_no"] = "T" + request["client_sn"],
                ["status"] = status, ["payStatus"] = status, ["payway"] = request["payway"], ["code_url"] = ""
            };
            JObject biz = new JObject { ["result_code"] = code, ["error_code"] = Paid ? "" : "UNPAID", ["result_message"] = Paid ? "" : "未支付", ["data"] = data };
            return new JObject { ["result_code"] = "200", ["biz_response"] = biz };
        }

        private JObject LeShua(string body)
        {
            JObject form = new JObject();
            foreach (string pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int i = pair.IndexOf('=');
                form[WebUtility.UrlDecode(i < 0 ? pair : pair.Substring(0, i))] = i < 0 ? "" : WebUtility.UrlDecode(pair.Substring(i + 1));
            }
            bool refused = !Paid && ((string)form["service"]) == "unified_refund";
            return new JObject
            {
                ["resp_code"] = "0000", ["result_code"] = refused ? "1" : "0000", ["error_code"] = Paid ? "" : "UNPAID", ["error_msg"] = Paid ? "" : "未支付",
                ["status"] = Paid ? 2 : 0, ["third_order_id"] = form["third_order_id"], ["leshua_order_id"] = "L" + form["third_order_id"],
                ["amount"] = form["amount"], ["pay_way"] = form["pay_way"]
            };
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
