// Stand-in for the chain back-office server (the head-office host behind Constants.SERVER_URL), which
// cannot be had here: a small HTTP listener on 127.0.0.1 that takes the form POSTs of ClientSynRequest,
// keeps what is uploaded and serves it back. Endpoints: online check (ping.aspx, with the number of scan orders waiting), table download
// (DownTables*.ashx; members and tables saved on screen come back as kept), table upload (UpdateTablesNew/DelInsUpdateTables/GQUpdateTables.ashx, e.g. the deposits (answered under uploadlist too), the
// hand-over, product edits and the sold-out quantities, which GetWarnProducts serves back with the dish's uploaded sales since), sales upload
// (ServePaymentUpdate.bx) with the server sale query, bill look-ups, refunds and top sellers, the store
// account check of the first login (BindTsm) and its activation (the store's first operator, under the store account); members kept and changed as asked (member/add, query (a look-up that finds nobody is refused), issue,
// recharge, pay, refundcard, changepwd, modify, point, lost, recycle, del, changecardno, batchAdd,
// queryRecharge .do; ReturnMemberBalance, DeleteMemberBalance, the card range of stocklist,
// Batch_Operate_Mem, CoinHistory): a payment or deduction short of the balance, or a payment by a lost card, is refused; stock sheets and
// materials (?action=LC_*), reservations (posnport/reserve/*), vouchers (favourable/*, api/*), goods kept
// for guests (app/storage/deliver/*) and the CySyn scan orders, print templates and uploads kept, listed and changed (the batch product
// setting, CySyn/flag, set on the kept products). It
// never sends ClearAllData. Any other path is refused (among them the hand-over statistics/*, whose
// operator-and-device codes it cannot match, and the pinyin look-ups).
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
        private static readonly string[] RowKeys = { "data", "rows", "Data", "info", "result", "datas", "results", "retinfo", "msg", "uploadlist" };
        private static readonly string[] MsgKeys = { "Msg", "msg", "Message", "message", "ErrorInfo", "errorinfo", "retmsg", "reason", "Err", "error", "returnInfo" };

        private readonly HttpListener listener = new HttpListener();
        private int lastId = 1000;

        /// <summary>Rows by table name: uploaded ones and those a test puts there, served by the downloads.</summary>
        public Dictionary<string, List<JObject>> Tables = new Dictionary<string, List<JObject>>();
        /// <summary>Uploaded sales, one {master,detail,pay,memo,togo} each.</summary>
        public List<JObject> Sales = new List<JObject>();
        /// <summary>Members (keys as the server sends them: id, cardno, mobile, nowmoney, ...).</summary>
        public List<JObject> Members = new List<JObject>();
        /// <summary>Reservations (billid, status 1 not come, 2 come, 4 cancelled, tableid "3,5", ...).</summary>
        public List<JObject> Reserves = new List<JObject>();
        /// <summary>Vouchers (id, fno, faceamt, minamt, memberid; billno once used).</summary>
        public List<JObject> Favourables = new List<JObject>();
        /// <summary>Stock sheets (ID, SheetType 1 in, 2 out, AuditFlag, BillNo, Detail) and materials (ID, Name, UnitName, InPrice).</summary>
        public List<JObject> Sheets = new List<JObject>(), Materials = new List<JObject>();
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

        /// <summary>The rows of every kept product table.</summary>
        private IEnumerable<JObject> Products => Tables.Where(t => t.Key.IndexOf("product", StringComparison.OrdinalIgnoreCase) >= 0).SelectMany(t => t.Value);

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
            Dictionary<string, string> form = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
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
            string name = request.QueryString["action"] ?? path.Substring(path.LastIndexOf('/') + 1);
            string table = form.ContainsKey("tablename") ? form["tablename"] : "";
            JObject member;
            switch (name)
            {
                case "ping.aspx":
                    // NewPrintCmd: the scan orders waiting, which the main till then fetches (CySyn/bardish).
                    return new JObject { ["F_Success"] = "00", ["F_ServerTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), ["IP"] = new JObject { ["NewPrintCmd"] = Table("CySyn/bardish").Count } };
                case "DownTables.ashx":
                case "DownTablesNew.ashx":
                case "DownTablesChk.ashx":
                    return Rows(new JArray((table == "member" ? Members : Download(table)).ToArray()));
                case "UpdateTablesNew.ashx":
                case "DelInsUpdateTables.ashx":
                case "GQUpdateTables.ashx":
                    string[] where = (form.ContainsKey("delwhere") ? form["delwhere"] : "").Split(new[] { " and ", " AND " }, StringSplitOptions.RemoveEmptyEntries).Where(w => w.Contains("=")).ToArray();
                    Table(table).RemoveAll(r => where.Length > 0 && where.All(w => (string)r.GetValue(w.Split('=')[0].Trim(), StringComparison.OrdinalIgnoreCase) == w.Split('=')[1].Trim().Trim('\'')));
                    return Rows(Keep(table, JToken.Parse(form["data"])));
                case "ServePaymentUpdate.bx":
                    JArray saved = new JArray();
                    foreach (JObject sale in JArray.Parse(form["TableData"]))
                    {
                        lock (Sales)
                        {
                            // A bill sent again (its reply lost) replaces the one kept from the same till.
                            Sales.RemoveAll(x => (string)x["master"][0]["ID"] == (string)sale["master"][0]["ID"] && (string)x["master"][0]["MachNo"] == (string)sale["master"][0]["MachNo"]);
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
                case "query.do" when path.Contains("/member/"):
                    string key = form.ContainsKey("condition") ? form["condition"] : "";
                    string rfid = form.ContainsKey("rfid") && form["rfid"] != "" ? form["rfid"] : key;
                    JArray found = new JArray(Members.Where(m => key == (string)m["cardno"] || key == (string)m["mobile"] || key == (string)m["id"] || rfid != "" && rfid == (string)m["rfid"]).ToArray());
                    return found.Count == 0 ? Failure("会员不存在") : Rows(found);
                case "recharge.do":
                    return Rows(Change(Member(form), "nowmoney", decimal.Parse(form["addamt"])));
                case "pay.do":
                    member = Member(form);
                    return (int?)member["cardstatus"] == 2 ? Failure("会员卡已挂失") : Rows(Change(member, "nowmoney", decimal.Parse(form["amt"])));
                case "refundcard.do":
                    // A returned card is refunded (refundamt is negative) and leaves the member without a card.
                    member = Change(Member(form), "nowmoney", decimal.Parse(form["refundamt"]));
                    member["cardstatus"] = 0;
                    return Rows(member);
                case "ReturnMemberBalance":
                    return Rows(Change(Member(form), "nowmoney", decimal.Parse(form["TuiMoney"])));
                case "DeleteMemberBalance":
                    return Rows(Change(Member(form), "nowmoney", -decimal.Parse(form["DeleteMoney"])));
                case "point.do":
                    member = Change(Member(form), "nowzf", decimal.Parse(form["point"]));
                    decimal point = decimal.Parse(form["point"]);
                    Table("CoinHistory").Add(new JObject { ["vipcode"] = member["cardno"], ["vipname"] = member["cardname"], ["typename"] = form["billno"], ["AccumulationScore"] = Math.Max(point, 0), ["WriteOffScore"] = Math.Max(-point, 0), ["Time"] = DateTime.Now, ["username"] = form["clerkid"] });
                    return Rows(member);
                case "CoinHistory":
                    return new JObject { ["F_Success"] = "00", ["history"] = new JArray(Table("CoinHistory").Where(h => (DateTime)h["Time"] >= DateTime.Parse(form["mindate"]) && (DateTime)h["Time"] <= DateTime.Parse(form["maxdate"])
                        && (form["vipcode"] == "" || (string)h["vipcode"] == form["vipcode"]) && (form["usercode"] == "" || (string)h["username"] == form["usercode"])).ToArray()) };
                case "Batch_Operate_Mem":
                    foreach (JObject row in JArray.Parse(form["entityrows"]))
                    {
                        Change(Member(new Dictionary<string, string> { ["id"] = (string)row["ID"] }), "nowmoney", (decimal)row["ReceiveAmt"]);
                    }
                    return Rows(new JArray());
                case "changepwd.do":
                    member = Member(form);
                    if (((string)member["password"] ?? "") != form["oldpass"])
                    {
                        return Failure("原密码错误");
                    }
                    member["password"] = form["newpass"];
                    return Rows(member);
                case "modify.do":
                case "issue.do":
                    JObject data = JObject.Parse(form["data"]);
                    member = Member(new Dictionary<string, string> { ["id"] = (string)data["ID"] });
                    foreach (JProperty p in data.Properties().Where(p => p.Name != "ID" && p.Name != "NowMoney" && p.Name != "NowZF"))
                    {
                        member[p.Name.ToLower()] = p.Value;
                    }
                    if (name == "issue.do")
                    {
                        member["cardstatus"] = 1;
                        Change(member, "nowmoney", decimal.Parse(form["rechargeamt"]));
                    }
                    return Rows(member);
                case "lost.do":
                    member = Member(form);
                    member["cardstatus"] = (int?)member["cardstatus"] == 2 ? 1 : 2;
                    return Rows(member);
                case "recycle.do":
                    member = Member(form);
                    member["cardstatus"] = 3;
                    return Rows(member);
                case "del.do":
                    member = Member(form);
                    member["status"] = 0;
                    return Rows(member);
                case "changecardno.do":
                    member = Member(form);
                    member["cardno"] = form["cardno"];
                    member["rfid"] = form["rfid"];
                    return Rows(member);
                case "batchAdd.do":
                    JArray cards = new JArray();
                    for (long n = long.Parse(form["start"]); n <= long.Parse(form["end"]); n++)
                    {
                        string cardno = form["prefix"] + n.ToString().PadLeft(int.Parse(form["length"]), '0');
                        if (n.ToString().IndexOfAny((form["filterstring"] ?? "").ToCharArray()) < 0 && !Members.Any(m => (string)m["cardno"] == cardno))
                        {
                            JObject card = new JObject { ["id"] = Interlocked.Increment(ref lastId), ["cardno"] = cardno, ["typeid"] = form["typeid"], ["cardstatus"] = form["cardstatus"], ["sid"] = long.Parse(form["sid"]), ["spid"] = long.Parse(form["storeid"]), ["nowmoney"] = 0, ["nowzf"] = 0, ["status"] = 1 };
                            Members.Add(card);
                            cards.Add(card);
                        }
                    }
                    return Rows(cards);
                case "queryRecharge.do":
                    member = Member(form);
                    JObject scope = Table("memberReChargeScopeInfo").FirstOrDefault(r => (string)r["TypeID"] == (string)member["typeid"] && (decimal)r["FromMoney"] <= decimal.Parse(form["amt"]) && decimal.Parse(form["amt"]) <= (decimal)r["ToMoney"]);
                    return Rows(new JObject { ["recharge"] = scope == null ? 0 : scope["ReCharge"] });
                case "stocklist":
                    return Rows(new JArray(Members.Where(m => ((string)m["cardno"] ?? "").Length == form["startno"].Length && string.CompareOrdinal((string)m["cardno"], form["startno"]) >= 0 && string.CompareOrdinal((string)m["cardno"], form["endno"]) <= 0).ToArray()));
                case "GetWarnProducts":
                    string sid = (string)JObject.Parse(form["gsonparm"])["SID"];
                    // Sold: the quantity set plus the lines of the dish in the store's uploaded (not refunded) sales paid since it was set.
                    Func<JObject, DateTime> setAt = r => DateTime.TryParseExact((string)r["updatetime"], new[] { "yyyy-MM-dd HH:mm:ss", "yyyyMMddHHmmss" }, null, System.Globalization.DateTimeStyles.None, out DateTime t) ? t : DateTime.MinValue;
                    return Rows(new JArray(Table("Product/ProductWarn").Concat(Table("productQty")).Where(r => (string)r["sid"] == sid && (int?)r["appupdateflag"] != 2)
                        .Select(r => new JObject(r.Properties()) { ["saleqty"] = (decimal)r["saleqty"] + Sales.Where(x => (string)x["master"][0]["SID"] == sid && (int?)x["master"][0]["Status"] != 4 && (DateTime?)x["master"][0]["PayTime"] >= setAt(r))
                            .SelectMany(x => x["detail"]).Where(d => (long)d["ProductID"] == (long)r["productid"] && ((long?)d["SpecID"] ?? 0) == ((long?)r["specid"] ?? 0)).Sum(d => (decimal)d["Qty"]) }).ToArray()));
                default:
                    return Stock(name, form) ?? Voucher(name, form, path) ?? (path.Contains("/reserve/") ? Reserve(name, form) : null) ?? Sale(name, form) ?? CySyn(name, form, path) ?? Deliver(name, form) ?? Failure("未提供的接口：" + path);
            }
        }

        /// <summary>The member of the form's id (refused when there is none).</summary>
        private JObject Member(Dictionary<string, string> form)
        {
            JObject member = Members.FirstOrDefault(m => (string)m["id"] == form["id"]);
            if (member == null)
            {
                throw new InvalidOperationException("会员不存在");
            }
            return member;
        }

        /// <summary>Adds the amount (a payment or deduction is negative) to the field; refused below zero.</summary>
        private static JObject Change(JObject member, string field, decimal amount)
        {
            decimal now = (decimal)(member[field] ?? 0) + amount;
            if (now < 0)
            {
                throw new InvalidOperationException(field == "nowzf" ? "积分不足" : "余额不足");
            }
            member[field] = now;
            return member;
        }

        /// <summary>Stock sheets and materials: saved, listed, voided (AuditFlag 2), reversed (AuditFlag 0); storage and flow reckoned from the audited sheets.</summary>
        private JObject Stock(string action, Dictionary<string, string> form)
        {
            if (!action.StartsWith("LC_"))
            {
                return null;
            }
            DateTime min = form.ContainsKey("MinDate") ? DateTime.Parse(form["MinDate"]) : DateTime.MinValue;
            DateTime max = form.ContainsKey("MaxDate") ? DateTime.Parse(form["MaxDate"]).Date.AddDays(1) : DateTime.MaxValue;
            string note = form.ContainsKey("note") ? form["note"] ?? "" : "";
            JObject sheet;
            var flow = from s in Sheets
                       where (int)s["AuditFlag"] == 1 && (int)s["SheetType"] < 3 && (DateTime)s["IOTime"] >= min && (DateTime)s["IOTime"] < max
                       from JObject d in s["Detail"]
                       select new JObject(d.Properties()) { ["SheetType"] = s["SheetType"], ["BillNo"] = s["BillNo"], ["IOTime"] = s["IOTime"], ["Flag"] = (int)s["SheetType"] == 1 ? 1 : -1 };
            switch (action)
            {
                case "LC_MaterialAdd":
                    JObject material = JObject.Parse(form["info"]);
                    material["ID"] = Interlocked.Increment(ref lastId);
                    Materials.Add(material);
                    return Rows(material);
                case "LC_sheetSet":
                    sheet = JObject.Parse(form["master"]);
                    JArray detail = JArray.Parse(form["detail"]);
                    if ((int)sheet["ID"] == 0)
                    {
                        sheet["ID"] = Interlocked.Increment(ref lastId);
                    }
                    Sheets.RemoveAll(s => (int)s["ID"] == (int)sheet["ID"]);
                    sheet["SheetType"] = int.Parse(form["type"]);
                    sheet["Detail"] = sheet["DetailList"] = detail;
                    sheet["allqty"] = detail.Sum(d => (decimal)d["Qty"]);
                    sheet["allamt"] = detail.Sum(d => (decimal)d["Amt"]);
                    Sheets.Add(sheet);
                    return Rows(new JArray(sheet));
                case "LC_sheetGET":
                    return Rows(new JArray(Sheets.Where(s => (string)s["SheetType"] == form["type"] && (form["jobno"] == "" || (string)s["AuditFlag"] == form["jobno"])
                        && ((string)s["BillNo"] ?? "").Contains(note) && (DateTime)s["IOTime"] >= min && (DateTime)s["IOTime"] < max
                        && (form["sMaterialID"] == "" || s["Detail"].Any(d => (string)d["MaterialID"] == form["sMaterialID"]))).ToArray()));
                case "LC_sheetDEL":
                case "LC_sheetRED":
                    sheet = Sheets.FirstOrDefault(s => (string)s["ID"] == (action == "LC_sheetDEL" ? form["iID"] : form["smID"]));
                    if (sheet == null)
                    {
                        return Failure("单据不存在");
                    }
                    sheet["AuditFlag"] = action == "LC_sheetDEL" ? 2 : 0;
                    return Rows(sheet);
                case "LC_IFlowGet":
                    return Rows(new JArray(flow.Where(d => ((string)d["Name"] ?? "").Contains(note)).ToArray()));
                case "LC_StorageGet":
                    return Rows(new JArray(Materials.Where(m => ((string)m["Name"] ?? "").Contains(note)).Select(m => new JObject { ["ID"] = m["ID"], ["MaterialID"] = m["ID"], ["Name"] = m["Name"], ["UnitName"] = m["UnitName"], ["Price"] = m["InPrice"],
                        ["Qty"] = flow.Where(d => (string)d["MaterialID"] == (string)m["ID"]).Sum(d => (decimal)d["Qty"] * (int)d["Flag"]) }).ToArray()));
            }
            return null;
        }

        /// <summary>Uploaded sales: looked up by bill, queried as the server sale list, refunded, top sellers; products by their code;
        /// scan payments served; log lines and text messages kept (the messages are not sent on).</summary>
        private JObject Sale(string action, Dictionary<string, string> form)
        {
            string billno = form.ContainsKey("billno") ? form["billno"] : null;
            JObject bill = Sales.Select(x => (JObject)x["master"][0]).FirstOrDefault(m => (string)m["BillNo"] == billno);
            switch (action)
            {
                case "QueryMasterByBillno.ashx":
                    return bill == null ? new JObject { ["F_Success"] = "00" } : Rows(bill);
                case "queryBillnoYNRefund.ashx":
                    return Rows(bill == null ? new JArray() : new JArray(new JObject { ["BillNo"] = billno, ["IsYNTC"] = (int?)bill["Status"] == 4 ? "Y" : "N" }));
                case "SalesRefunds":
                    if (bill == null || (int?)bill["Status"] == 4)
                    {
                        return Failure(bill == null ? "单据不存在" : "单据已退款");
                    }
                    bill["Status"] = 4;
                    bill["RefundTime"] = DateTime.Now;
                    bill["Remark"] = form["antisetreason"];
                    return Rows(bill);
                case "GetSaleBillInfo":
                    JObject q = JObject.Parse(form["gsonparm"]);
                    return Rows(new JArray(Sales.Where(x => (DateTime?)x["master"][0]["PayTime"] >= (DateTime)q["StartDate"] && (DateTime?)x["master"][0]["PayTime"] <= (DateTime)q["EndDate"]
                        && new[] { "BillNo", "TableNo", "RefundBillNo", "BillType", "OrderNumber" }.All(k => q.GetValue(k, StringComparison.OrdinalIgnoreCase) == null || (string)((JObject)x["master"][0]).GetValue(k, StringComparison.OrdinalIgnoreCase) == (string)q.GetValue(k, StringComparison.OrdinalIgnoreCase))
                        && (q["EquityCardNo"] == null || Members.Any(m => (string)m["id"] == (string)x["master"][0]["MemberID"] && (string)m["cardno"] == (string)q["EquityCardNo"])))
                        .Select(x => new JObject(((JObject)x["master"][0]).Properties()) { ["DetailList"] = new JArray(x["detail"].Select(d => new JObject(((JObject)d).Properties()) { ["iserDetailID"] = d["ID"] })), ["MemoList"] = x["memo"], ["PayList"] = x["pay"] }).ToArray()));
                case "GetMemberTodaySaleCount.ashx":
                    return Rows(Sales.Count(x => ((DateTime?)x["master"][0]["PayTime"] ?? DateTime.MinValue).Date == DateTime.Today && x["pay"].Any(p => (string)p["MemberID"] == form["memberid"])));
                case "GetMaxProductCode.ashx":
                    return Rows(Products.Select(r => (string)r.GetValue("Code", StringComparison.OrdinalIgnoreCase)).Where(c => c != null).OrderBy(c => c.Length).ThenBy(c => c).LastOrDefault() ?? "");
                case "QueryDupProduct.ashx":
                    JObject dup = Products.FirstOrDefault(r => (string)r.GetValue("Code", StringComparison.OrdinalIgnoreCase) == form["code"] && (string)r.GetValue("Name", StringComparison.OrdinalIgnoreCase) != form["name"]);
                    return dup == null ? new JObject { ["F_Success"] = "00" } : Rows(dup);
                case "product_sel_tophotsale.action":
                    return Rows(new JArray(Sales.Where(x => (int?)x["master"][0]["Status"] != 4 && (DateTime?)x["master"][0]["PayTime"] >= DateTime.Parse(form["mindate"]) && (DateTime?)x["master"][0]["PayTime"] <= DateTime.Parse(form["maxdate"]))
                        .SelectMany(x => x["detail"]).GroupBy(d => (long)d["ProductID"]).Select(g => new JObject { ["productid"] = g.Key, ["name"] = g.First()["ProductName"], ["price1"] = g.First()["Price"], ["saleqty"] = g.Sum(d => (decimal)d["Qty"]) })
                        .OrderByDescending(h => (decimal)h["saleqty"]).Take(int.Parse(form["count"])).ToArray()));
                case "BarCodeTablePayMx":
                    return Rows(new JArray(Table("BarCodeTablePayMx").ToArray()));
                case "WXClearTablePro.ashx":
                    Table("CySyn/bardish").RemoveAll(r => (string)r["BillDtlCrtTime"] == form["tableid"]);
                    return Rows(new JArray());
                case "InsertAppLog.ashx":
                case "GetSMSCode.ashx":
                    Table(action).Add(new JObject(form.Select(f => new JProperty(f.Key, f.Value))) { ["Time"] = DateTime.Now });
                    return Rows(new JArray());
                case "CYinterface.ashx":
                    return Rows(new JArray(Table("versions").ToArray()));
            }
            return null;
        }

        /// <summary>Vouchers: looked up by number (with their member), used by a bill once, given back by that bill.</summary>
        private JObject Voucher(string action, Dictionary<string, string> form, string path)
        {
            Func<string, JObject> find = fno => Favourables.FirstOrDefault(f => (string)f["fno"] == fno) ?? throw new InvalidOperationException("优惠券不存在");
            Func<string, string, bool> use = (fno, billno) =>
            {
                JObject f = find(fno);
                if (f["billno"] != null)
                {
                    throw new InvalidOperationException("优惠券已使用");
                }
                f["billno"] = billno;
                return true;
            };
            switch (path.Contains("/favourable/") || path.Contains("/api/") ? action : "")
            {
                case "query.do":
                case "findTicketByCodes":
                    JObject fav = find(form.ContainsKey("fno") ? form["fno"] : form["ticketNumber"]);
                    JObject member = Members.FirstOrDefault(m => fav["memberid"] != null && (string)m["id"] == (string)fav["memberid"]);
                    return fav["billno"] != null ? Failure("优惠券已使用") : new JObject { ["F_Success"] = "00", ["data"] = fav, ["otherdata"] = member, ["member"] = member };
                case "verify.do":
                    JArray.Parse(form["data"]).All(v => use((string)v["fno"], (string)v["billno"]));
                    return Rows(new JArray());
                case "collectionTicket":
                    JArray.Parse(form["list"]).All(v => use((string)v["ticketNumber"], (string)v["orderId"]));
                    return Rows(new JArray());
                case "rolling.do":
                    fav = find(form["fno"]);
                    if ((string)fav["billno"] != form["billno"])
                    {
                        return Failure("优惠券未被此单使用");
                    }
                    fav.Remove("billno");
                    return Rows(fav);
            }
            return null;
        }

        /// <summary>Scan orders served and marked handled, table-sale and report uploads kept, product flags kept and set on the products, a store activated.</summary>
        private JObject CySyn(string action, Dictionary<string, string> form, string path)
        {
            switch (path.Contains("/CySyn/") ? action : "")
            {
                case "bardish":
                    return Rows(new JArray(Table("CySyn/bardish").ToArray()));
                case "pos_reports":
                    return Rows(new JArray(Table("CySyn/pos_reports").ToArray()));
                case "barcodeinfo":
                    string[] orders = form["barcodeinfo"].Split(',');
                    Table("CySyn/bardish").RemoveAll(r => orders.Contains((string)r["BillId"]));
                    return Rows(new JArray());
                case "saleList":
                    if (form["sall"] == "1")
                    {
                        Table("CySyn/saleList").Clear();
                    }
                    Keep("CySyn/saleList/detail", JArray.Parse(form["detail"]));
                    return Rows(Keep("CySyn/saleList", JArray.Parse(form["master"])));
                case "reports":
                    Table("CySyn/reports").RemoveAll(r => (string)r["reportname"] == form["reportname"]);
                    Table("CySyn/reports").Add(new JObject { ["reportname"] = form["reportname"], ["reportdata"] = JToken.Parse(form["reportdata"]) });
                    return Rows(new JArray());
                case "datarcv":
                    return Rows(Keep(form["tablename"], JToken.Parse(form["tajsons"])));
                case "flag":
                    JObject flags = JObject.Parse(form["strjsons"]);
                    Table("CySyn/flag").Add(flags);
                    // Set on the kept products of the type (a discount of 0 is not set, as on the till).
                    foreach (JObject product in Products.Where(r => (string)r.GetValue("TypeID", StringComparison.OrdinalIgnoreCase) == (string)flags["typeid"]).ToList())
                    {
                        foreach (JProperty flag in flags.Properties().Where(f => f.Name != "typeid" && (f.Name != "discount" || (int)f.Value != 0)))
                        {
                            product[product.Property(flag.Name, StringComparison.OrdinalIgnoreCase)?.Name ?? flag.Name] = flag.Value;
                        }
                    }
                    return Rows(new JArray());
                case "active":
                    JObject store = Stores.FirstOrDefault(x => (string)x["ID"] == form["storesid"]);
                    if (store == null)
                    {
                        return Failure("门店不存在");
                    }
                    store["Active"] = 1;
                    store["Mobile"] = form["mobile"];
                    Table("user").Add(new JObject { ["ID"] = Interlocked.Increment(ref lastId), ["SID"] = store["ID"], ["SPID"] = store["SPID"], ["Code"] = store["Account"], ["Name"] = form["name"], ["Mobile"] = form["mobile"], ["Password"] = form["qrpassword"], ["StopFlag"] = 0, ["AdminFlag"] = 1 });
                    return Rows(store);
            }
            return null;
        }

        /// <summary>Goods left in the store's keeping: sheets saved (each line a flow row with its sheet's fields), listed, deleted.</summary>
        private JObject Deliver(string action, Dictionary<string, string> form)
        {
            Func<JObject, string, bool> within = (r, cond) => (DateTime)r["createtime"] >= DateTime.Parse(form["start"]) && (DateTime)r["createtime"] <= DateTime.Parse(form["end"])
                && new[] { "billno", "productname", "delivername", "mobile", "seatname" }.Any(k => ((string)r[k] ?? "").Contains(cond ?? ""));
            // Under "data" alone: the typed readers (DeliverResponseData) would add the rows once for each key of Rows.
            Func<JToken, JObject> Rows = rows => new JObject { ["F_Success"] = "00", ["retcode"] = 1, ["data"] = rows };
            switch (action)
            {
                case "saveDeliver":
                    JObject master = JObject.Parse(form["master"]);
                    master["createtime"] = DateTime.Now;
                    // A new bill's lines come beside it; a bill taken out comes with its lines as they now stand.
                    master["detail"] = master["detail"] is JArray ? master["detail"] : JArray.Parse(form["detail"]);
                    Table("deliver").RemoveAll(r => (string)r["billno"] == (string)master["billno"]);
                    Table("deliver").Add(master);
                    foreach (JObject line in JArray.Parse(form["detail"]))
                    {
                        Table("deliver/flow").Add(new JObject(master.Properties().Where(p => p.Name != "detail")) { ["productname"] = line["productname"], ["barcode"] = line["barcode"], ["unit"] = line["unit"], ["flownum"] = (int)(decimal)line[(int)master["AppUpdateFlag"] == 1 ? "allnum" : "flownum"],
                            ["productprice"] = line["productprice"], ["serviceamt"] = line["serviceamt"], ["servicerramt"] = line["servicerramt"], ["validtime"] = line["validtime"], ["status"] = line["status"], ["flowtype"] = line["status"] });
                    }
                    return Rows(master);
                case "queryDeliverList":
                    return Rows(new JArray(Table("deliver").Where(r => within(r, form["cond"]) && (string.IsNullOrEmpty(form["status"]) || (string)r["status"] == form["status"])).ToArray()));
                case "queryDeliverFlow":
                    return Rows(new JArray(Table("deliver/flow").Where(r => within(r, form["cond"]) && (string.IsNullOrEmpty(form["flowtype"]) || (string)r["flowtype"] == form["flowtype"])).ToArray()));
                case "delDeliver":
                    Table("deliver/flow").RemoveAll(r => (string)r["billno"] == form["billno"]);
                    return Table("deliver").RemoveAll(r => (string)r["billno"] == form["billno"]) > 0 ? Rows(new JArray()) : Failure("单据不存在");
            }
            return null;
        }

        /// <summary>Reservations: saved, listed (by time, status, code or table), cancelled, completed (come), reset, deleted.</summary>
        private JObject Reserve(string action, Dictionary<string, string> form)
        {
            JObject bill = Reserves.FirstOrDefault(r => form.ContainsKey("billid") && (string)r["billid"] == form["billid"]);
            var open = Reserves.Where(r => (int)r["status"] == 1 && r != bill);
            Func<JObject, IEnumerable<string>> tables = r => ((string)r["tableid"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            switch (action)
            {
                case "reserve_save.do":
                    JObject master = JObject.Parse(form["json"]);
                    if (string.IsNullOrEmpty((string)master["billid"]))
                    {
                        master["id"] = Interlocked.Increment(ref lastId);
                        master["billid"] = master["billno"] = "R" + master["id"];
                        master["createtime"] = DateTime.Now;
                    }
                    // The tables with their names, from which the reservation list (GetTableName) shows the area.
                    master["tableinfos"] = new JArray(tables(master).Zip(((string)master["tablename"] ?? "").Split(','), (t, n) => new JObject { ["ID"] = int.Parse(t), ["Name"] = n }));
                    Reserves.RemoveAll(r => (string)r["billid"] == (string)master["billid"]);
                    Reserves.Add(master);
                    return Rows(master);
                case "reserve_query.do":
                    string time = form["datetype"] == "1" ? "clocktime" : form["datetype"] == "2" ? "cometime" : "createtime";
                    return Rows(new JArray(Reserves.Where(r => (string)r["status"] == form["status"] && (DateTime)r[time] >= DateTime.Parse(form["start"]) && (DateTime)r[time] <= DateTime.Parse(form["end"])
                        && new[] { "billid", "billno", "custname", "mobile" }.Any(k => ((string)r[k] ?? "").Contains(form["code"] ?? ""))).ToArray()));
                case "reserve_query_table.do":
                    return Rows(new JArray(open.Where(r => tables(r).Contains(form["tableid"])).ToArray()));
                case "query.do":
                case "reserve_check_table.do":
                    List<JObject> kept = Download("table/search.do");
                    return Rows(new JArray(open.SelectMany(r => tables(r).Select(t => new JObject { ["ID"] = int.Parse(t), ["Code"] = kept.Where(k => (string)k["f_id"] == t).Select(k => k["f_code"]).FirstOrDefault(), ["ReverseBillID"] = r["billid"], ["reverseCustName"] = r["custname"], ["reverseMobile"] = r["mobile"], ["reverseCometime"] = r["cometime"] })).ToArray()));
            }
            if (bill == null)
            {
                return action.StartsWith("reserve_") ? Failure("预定单不存在") : null;
            }
            switch (action)
            {
                case "reserve_cancel.do":
                case "reserve_complete.do":
                    bill["status"] = action == "reserve_cancel.do" ? 4 : 2;
                    break;
                case "reserve_reset.do":
                    // Reset empties the reservation's dishes (ReserveMgmt's 重置菜品).
                    bill["detaillist"] = new JArray();
                    break;
                case "reserve_delete.do":
                    Reserves.Remove(bill);
                    break;
                case "reserve_update_detail.do":
                    bill["detaillist"] = JArray.Parse(form["json"]);
                    break;
                default:
                    return action.StartsWith("reserve_") ? Failure("未提供的接口：" + action) : null;
            }
            return Rows(bill);
        }

        /// <summary>The rows of a download. Tables and table types saved on screen (kept under tb_table, tb_table_type) come
        /// back under the start-up download's paths (table/search.do, tabletype/search.do) in place of the rows of their ID;
        /// tables with the download's field names (f_ and lower case).</summary>
        private List<JObject> Download(string table)
        {
            string saved = table == "table/search.do" ? "tb_table" : table == "tabletype/search.do" ? "tb_table_type" : null;
            if (saved == null)
            {
                return Table(table);
            }
            string id = saved == "tb_table" ? "f_id" : "ID";
            List<JObject> rows = Table(saved).Select(r => saved == "tb_table" ? new JObject(r.Properties().Select(p => new JProperty("f_" + p.Name.ToLower(), p.Value))) : r).ToList();
            return Table(table).Where(r => !rows.Any(s => (string)s[id] == (string)r[id])).Concat(rows).ToList();
        }

        /// <summary>Keeps the uploaded rows under the table name (a row of a kept ID replaces it, a new row gets an ID) and answers one success row for each, in order.</summary>
        private JArray Keep(string table, JToken data)
        {
            JArray result = new JArray();
            foreach (JObject row in data is JArray ? (JArray)data : new JArray(data))
            {
                JToken idToken = row.GetValue("ID", StringComparison.OrdinalIgnoreCase);
                long id = idToken == null || idToken.Type == JTokenType.Null ? 0 : (long)idToken;
                long newid = id > 0 ? id : Interlocked.Increment(ref lastId);
                row[idToken == null ? "ID" : ((JProperty)idToken.Parent).Name] = newid;
                Table(table).RemoveAll(r => id > 0 && (long?)r.GetValue("ID", StringComparison.OrdinalIgnoreCase) == id);
                Table(table).Add(row);
                result.Add(new JObject { ["F_Success"] = "00", ["success"] = "T", ["ID"] = newid, ["id"] = newid, ["localID"] = id, ["dataid"] = newid, ["newid"] = newid, ["SpecID"] = newid });
            }
            return result;
        }

        private static JObject Rows(JToken rows)
        {
            JObject reply = new JObject { ["F_Success"] = "00", ["retcode"] = 1 };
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
