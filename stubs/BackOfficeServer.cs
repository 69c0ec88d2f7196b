// Stand-in for the chain back-office server (the head-office host behind Constants.SERVER_URL), which
// cannot be had here: a small HTTP listener on 127.0.0.1 that takes the form POSTs of ClientSynRequest,
// keeps what is uploaded and serves it back. Endpoints: online check (ping.aspx), table download
// (DownTables*.ashx), table upload (UpdateTablesNew/DelInsUpdateTables/GQUpdateTables.ashx, e.g. the
// hand-over), sales upload (ServePaymentUpdate.bx), member issue, look-up, recharge, points, password change
// and card return (member/add.do, query.do, recharge.do, point.do, changepwd.do, refundcard.do), the store account check of the first login (BindTsm). It never sends ClearAllData. Any other path gets an empty success.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace BackOffice
{
    public class BackOfficeServer : IDisposable
    {
        private static readonly string[] RowKeys = { "data", "rows", "Data", "info", "result", "datas" };
        private static readonly string[] MsgKeys = { "Msg", "msg", "Message", "message", "ErrorInfo", "errorinfo", "retmsg", "reason", "Err", "error" };

        private readonly HttpListener listener = new HttpListener();
        private int lastId = 1000;

        /// <summary>Rows by table name: uploaded ones and those a test puts there, served by the downloads.</summary>
        public Dictionary<string, List<JObject>> Tables = new Dictionary<string, List<JObject>>();
        /// <summary>Uploaded sales, one {master,detail,pay,memo,togo} each.</summary>
        public List<JObject> Sales = new List<JObject>();
        /// <summary>Members (keys as the server sends them: id, cardno, mobile, nowmoney, ...).</summary>
        public List<JObject> Members = new List<JObject>();
        /// <summary>Stores (ID, SPID, Name, Account) that the first login's account check finds by Account.</summary>
        public List<JObject> Stores = new List<JObject>();
        /// <summary>Every request: its path and its form fields.</summary>
        public List<KeyValuePair<string, Dictionary<string, string>>> Requests = new List<KeyValuePair<string, Dictionary<string, string>>>();
        /// <summary>When set, every reply is a failure (F_Success "01") with this message.</summary>
        public string Fail;

        /// <summary>Listens on 127.0.0.1 at the port of the given URL (Constants.SERVER_URL when none).</summary>
        public BackOfficeServer(string url = null)
        {
            Uri uri = new Uri(url ?? Constants.SERVER_URL);
            listener.Prefixes.Add("http://127.0.0.1:" + uri.Port + "/");
            listener.Start();
            new Thread(Run) { IsBackground = true }.Start();
        }

        public List<JObject> Table(string name)
        {
            lock (Tables)
            {
                if (!Tables.ContainsKey(name))
                {
                    Tables[name] = new List<JObject>();
                }
                return Tables[name];
            }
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
                string reply;
                try
                {
                    reply = Handle(ctx.Request).ToString();
                }
                catch (Exception ex)
                {
                    reply = Failure(ex.Message).ToString();
                }
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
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
            string path = request.Url.AbsolutePath.TrimEnd('/');
            lock (Requests)
            {
                Requests.Add(new KeyValuePair<string, Dictionary<string, string>>(path, form));
            }
            if (Fail != null)
            {
                return Failure(Fail);
            }
            string name = path.Substring(path.LastIndexOf('/') + 1);
            string table = form.ContainsKey("tablename") ? form["tablename"] : "";
            switch (name)
            {
                case "ping.aspx":
                    return new JObject { ["F_Success"] = "00", ["F_ServerTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ["IP"] = new JObject() };
                case "DownTables.ashx":
                case "DownTablesNew.ashx":
                case "DownTablesChk.ashx":
                    return Rows(new JArray(Table(table).ToArray()));
                case "UpdateTablesNew.ashx":
                case "DelInsUpdateTables.ashx":
                case "GQUpdateTables.ashx":
                    return Rows(Keep(table, JToken.Parse(form["data"])));
                case "ServePaymentUpdate.bx":
                    JArray saved = new JArray();
                    foreach (JObject sale in JArray.Parse(form["TableData"]))
                    {
                        lock (Sales)
                        {
                            Sales.Add(sale);
                        }
                        saved.Add(new JObject { ["F_Success"] = "00", ["id"] = sale["master"][0]["ID"] });
                    }
                    return Rows(saved);
                case "BindTsm":
                    JObject store = Stores.FirstOrDefault(s => (string)s["Account"] == form["account"]);
                    return store == null ? Failure("账号不存在") : new JObject { ["F_Success"] = "00", ["data"] = store };
                case "add.do":
                    JObject added = new JObject();
                    foreach (JProperty p in JObject.Parse(form["data"]).Properties())
                    {
                        added[p.Name.ToLower()] = p.Value;
                    }
                    added["id"] = Interlocked.Increment(ref lastId);
                    lock (Members)
                    {
                        Members.Add(added);
                    }
                    return new JObject { ["F_Success"] = "00", ["data"] = new JObject { ["id"] = added["id"], ["nowmoney"] = added["nowmoney"] ?? 0 } };
                case "query.do":
                    string key = form.ContainsKey("condition") ? form["condition"] : "";
                    return Rows(new JArray(Members.Where(m => key == (string)m["cardno"] || key == (string)m["mobile"] || key == (string)m["id"]).ToArray()));
                case "recharge.do":
                case "point.do":
                case "changepwd.do":
                case "refundcard.do":
                    JObject member = Members.FirstOrDefault(m => (string)m["id"] == form["id"]);
                    if (member == null)
                    {
                        return Failure("会员不存在");
                    }
                    if (name == "point.do")
                    {
                        member["nowzf"] = (decimal)(member["nowzf"] ?? 0) + decimal.Parse(form["point"]);
                    }
                    else if (name == "changepwd.do")
                    {
                        if (((string)member["password"] ?? "") != form["oldpass"])
                        {
                            return Failure("原密码错误");
                        }
                        member["password"] = form["newpass"];
                    }
                    else if (name == "refundcard.do")
                    {
                        // A returned card is refunded (refundamt is negative) and leaves the member without a card.
                        member["nowmoney"] = (decimal)(member["nowmoney"] ?? 0) + decimal.Parse(form["refundamt"]);
                        member["cardstatus"] = 0;
                    }
                    else
                    {
                        member["nowmoney"] = (decimal)(member["nowmoney"] ?? 0) + decimal.Parse(form["addamt"]);
                    }
                    return new JObject { ["F_Success"] = "00", ["data"] = member };
                default:
                    return Rows(new JArray());
            }
        }

        /// <summary>Keeps the uploaded rows under the table name and answers one success row for each, in order.</summary>
        private JArray Keep(string table, JToken data)
        {
            JArray result = new JArray();
            foreach (JObject row in data is JArray ? (JArray)data : new JArray(data))
            {
                JToken idToken = row.GetValue("ID", StringComparison.OrdinalIgnoreCase);
                long id = idToken == null || idToken.Type == JTokenType.Null ? 0 : (long)idToken;
                long newid = id > 0 ? id : Interlocked.Increment(ref lastId);
                Table(table).Add(row);
                result.Add(new JObject { ["F_Success"] = "00", ["success"] = "T", ["ID"] = id, ["id"] = id, ["localID"] = id, ["dataid"] = id, ["newid"] = newid, ["SpecID"] = newid });
            }
            return result;
        }

        private static JObject Rows(JArray rows)
        {
            JObject reply = new JObject { ["F_Success"] = "00" };
            foreach (string key in RowKeys)
            {
                reply[key] = rows;
            }
            return reply;
        }

        private static JObject Failure(string message)
        {
            JObject reply = new JObject { ["F_Success"] = "01" };
            foreach (string key in MsgKeys)
            {
                reply[key] = message;
            }
            return reply;
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
