/*
 * Handles the member (stored-value card) side of the point-of-sale client. It has one local
 * pricing rule for a bill line and a mapper from JSON to memberInfo. The rest are synchronous HTTP
 * calls to the member server, covering recharge, card payment and refund, issue, add, edit,
 * recycle, delete, loss, points, card-number change, queries and coupon return, plus two
 * whole-table downloads. Each network call builds a string dictionary of form fields, appends an
 * endpoint to Constants.SERVER_URL, posts it with ClientSynRequest.CyHttpRequest, casts the reply
 * to a JObject and checks it with ClientSynRequest.isSuccess. On success many calls rebuild a
 * memberInfo from the reply's data and save it with DbService.UpdateMemberInfo, so the local
 * database follows the server. The network and download methods catch every exception and write it
 * to the Log4Net file, so callers only ever see the -1, false, empty-string, zero or empty-list
 * default.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZalroDex.Entity;

namespace ZalroDex.Service
{
    /// <summary>
    /// 会员服务
    /// </summary>
    public class MemberService
    {
        public static long billnoCounter = 0;

        #region 本地会员接口
        /// <summary>
        /// 获得会员价格
        /// </summary>
        /// <param name="member"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public static decimal GetMemberPrice(memberInfo member, billItemInfo item)
        {
            // The normal goods price is the fallback result. It comes back unchanged for
            // non-members, for an unknown member type, for a discount outside 1..100, and for the
            // discount rule, which works on item.Discount instead of the price.
            decimal price = item.GoodsPrice;
            int discount = 100;
            int prefeType = 1;
            // 非会员
            if (member.TypeID == 0)
            {
                // A TypeID of 0 marks a non-member. The item is not touched at all on this path.
                return price;
            }
            // The type is read from the local database for the current shop, Program.SPID. It is
            // only found if DownMemeberType has already stored the member-type table locally.
            memberTypeInfo typeinfo = DbService.GetMemberTypeInfo(Program.SPID, member.TypeID);
            // 没有相应的会员类型
            if (typeinfo == null)
            {
                return price;
            }
            // These overwrite the defaults above. The defaults only matter on the early-return
            // paths, where they are never read.
            discount = typeinfo.Discount;
            prefeType = typeinfo.PrefeType;
            // The type's discount must be a percentage from 1 to 100 for any member rule to apply.
            // A value of 0 or above 100 skips both branches, including the member-price branch,
            // which never reads the discount value itself.
            if (discount > 0 && discount <= 100)
            {
                switch (prefeType)
                {
                    // Member-price rule: the member price is used only if the line total at member
                    // price is below the line's current amount. Example: GoodsMPrice 8.50,
                    // GoodsNum 3, AddAmt 1 gives round(25.50, 2) + 1 = 26.50. Against a
                    // GoodsAmount of 30 the member price wins. Against 26 it does not, and the
                    // normal price is kept.
                    case (int)PefeType.Price:
                        if (item.GoodsMPrice > 0)
                        {
                            decimal actAmt = Math.Round(item.GoodsMPrice * item.GoodsNum, 2) + item.AddAmt;
                            if (actAmt < item.GoodsAmount)
                            {
                                // Only the return value carries the member price, and
                                // item.GoodsPrice is left as it was. item.Discount, by contrast,
                                // is changed in place on the item.
                                price = item.GoodsMPrice;
                                item.Discount = 0;// 不需要再作沽清
                            }
                        }
                        break;
                    // Discount rule: the price stays the same, and only item.Discount may be
                    // lowered to the type's value. It changes when the type's value is smaller
                    // than the item's current one, or when the item has none (0), and only if
                    // DscFlag is 1. Example: type 90, item 95 becomes 90. Type 90, item 85 stays
                    // 85.
                    case (int)PefeType.Discount:
                        // 判断折扣价格
                        if (discount < item.Discount || item.Discount == 0)
                        {
                            if (item.DscFlag == 1)
                            {
                                item.Discount = discount;
                            }
                        }
                        break;
                }
            }
            return price;
        }
        /// <summary>
        /// 从Jobject获得会员信息
        /// </summary>
        /// <param name="item"></param>
        /// <param name="member"></param>
        public static void GetMember(JObject item, memberInfo member)
        {
            // Copies only the keys that are present, so missing keys keep whatever the member
            // object already held, and the method can merge into a filled object. A JSON null is
            // still a non-null JValue whose ToString is empty. The guarded numeric and date fields
            // skip it, while the plain text fields take an empty string.
            if (item["id"] != null)
            {
                member.ID = item["id"].ToObject<int>();
            }
            if (item["sid"] != null)
            {
                member.SID = item["sid"].ToObject<long>();
            }
            if (item["spid"] != null)
            {
                member.SPID = item["spid"].ToObject<long>();
            }
            if (item["cardno"] != null)
            {
                member.CardNo = item["cardno"].ToString();
            }
            if (item["cardname"] != null)
            {
                member.CardName = item["cardname"].ToString();
            }
            if (item["address"] != null)
            {
                member.Address = item["address"].ToString();
            }
            // Numeric fields check for an empty string before ToObject, because converting "" to
            // int or decimal throws. Only some keys (typeid, cardstatus, nowzf, nowmoney, operid,
            // birthday, appamt, rechargeamt) have this guard.
            if (item["typeid"] != null && !string.IsNullOrEmpty(item["typeid"].ToString()))
            {
                member.TypeID = item["typeid"].ToObject<int>();
            }
            if (item["sex"] != null)
            {
                member.Sex = item["sex"].ToString();
            }
            if (item["mobile"] != null)
            {
                member.Mobile = item["mobile"].ToString();
            }
            if (item["cardstatus"] != null && !string.IsNullOrEmpty(item["cardstatus"].ToString()))
            {
                member.CardStatus = item["cardstatus"].ToObject<int>();
            }
            if (item["password"] != null)
            {
                member.Password = item["password"].ToString();
            }
            if (item["nowzf"] != null && !string.IsNullOrEmpty(item["nowzf"].ToString()))
            {
                member.NowZF = item["nowzf"].ToObject<decimal>();
            }
            if (item["nowmoney"] != null && !string.IsNullOrEmpty(item["nowmoney"].ToString()))
            {
                member.NowMoney = item["nowmoney"].ToObject<decimal>();
            }
            if (item["operid"] != null && !string.IsNullOrEmpty(item["operid"].ToString()))
            {
                member.Operid = item["operid"].ToObject<int>();
            }
            if (item["rfid"] != null)
            {
                member.rfid = item["rfid"].ToString();
            }
            if (item["birthday"] != null && !string.IsNullOrEmpty(item["birthday"].ToString()))
            {
                // Birthday is converted by Json.NET from the token, while updatetime below goes
                // through a string first.
                member.Birthday = item["birthday"].ToObject<DateTime>();
            }
            if (item["appamt"] != null && !string.IsNullOrEmpty(item["appamt"].ToString()))
            {
                member.AppAmt = item["appamt"].ToObject<decimal>();
            }
            if (item["rechargeamt"] != null && !string.IsNullOrEmpty(item["rechargeamt"].ToString()))
            {
                member.RechargeAmt = item["rechargeamt"].ToObject<decimal>();
            }

            // UpdateTime is parsed from its string form with Convert.ToDateTime, which uses the
            // current culture's date format. This one also skips whitespace-only text, not just
            // empty text.
            if (item["updatetime"] != null && !string.IsNullOrWhiteSpace(item["updatetime"].ToString()))
            {
                member.UpdateTime = Convert.ToDateTime(item["updatetime"].ToString());
            }
        }
        #endregion

        #region 网络请求
        /// <summary>
        /// 会员充值接口
        /// </summary>
        /// <param name="member"></param>
        /// <param name="addamt"></param>
        /// <param name="sendamt"></param>
        /// <returns></returns>
        public static int MemberReCharge(memberInfo member, decimal addamt, decimal sendamt)
        {
            // Returns 1 only when the server accepts the recharge. An empty reply, a failure reply
            // or any exception leaves it at -1.
            int result = -1;
            try
            {
                Dictionary<string, string> paramList = new Dictionary<string, string>();
                paramList.Add("id", member.ID.ToString());
                paramList.Add("cardno", member.CardNo);
                paramList.Add("payid", member.PayID.ToString());
                // "amt" is the amount actually paid, and "addamt" is paid plus bonus. Example: pay
                // 100 with a bonus of 20, and the request sends amt=100, addamt=120.
                paramList.Add("amt", addamt.ToString());
                paramList.Add("addamt", (addamt+sendamt).ToString());
                // BillNo and PayID come from the member object, so the caller must fill them in
                // before calling.
                paramList.Add("billno", member.BillNo);
                string url = Constants.SERVER_URL + "/member/recharge.do";
                string json = ClientSynRequest.CyHttpRequest(url, paramList);
                // A blank reply ends here with -1, without calling RequestError, so nothing is
                // reported to the user.
                if (!string.IsNullOrWhiteSpace(json))
                {
                    // The reply must be a JSON object. Any other shape makes the cast throw, which
                    // lands in the catch below.
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(json);
                    if (ClientSynRequest.isSuccess(jobj))
                    {
                        result = 1;
                        JObject data = (JObject)jobj["data"];
                        memberInfo memberinfo = new memberInfo(data);
                        // Only the balance is copied back into the caller's object. The full
                        // server record, not the caller's object, is what gets saved locally, so
                        // other in-memory fields of member can lag behind the database.
                        member.NowMoney = memberinfo.NowMoney;
                        DbService.UpdateMemberInfo(memberinfo);
                    }
                    else
                    {
                        // On a failure reply the server's retmsg text goes to RequestError, with
                        // true passed as its third argument.
                        ClientSynRequest.RequestError(url, jobj["retmsg"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("MemberReCharge异常:" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 会员卡消费
        /// </summary>
        /// <param name="memberid"></param>
        /// <param name="cardno"></param>
        /// <param name="billno"></param>
        /// <param name="amt"></param>
        /// <param name="payid"></param>
        /// <returns></returns>
        public static int MemberPay(int memberid, string cardno, string billno, decimal amt, int payid)
        {
            // Unlike the other calls it takes plain identifiers rather than a memberInfo, so no
            // caller object is updated. Only the local database gets the server's new member
            // record.
            int result = -1;
            try
            {

                Dictionary<string, string> paramList = new Dictionary<string, string>();
                paramList.Add("id", memberid.ToString());
                paramList.Add("cardno", cardno);
                paramList.Add("amt", amt.ToString());
                paramList.Add("billno", billno);
                paramList.Add("payid", payid.ToString());
                string url = Constants.SERVER_URL + "/member/pay.do";
                // The URL and the raw reply are logged before parsing, so the reply is in the log
                // even when the parse or cast below fails.
                Log4NetService.NotesToFile("会员卡消费请求:" + url);
                string json = ClientSynRequest.CyHttpRequest(url, paramList);
                Log4NetService.NotesToFile("返回:" + json);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(json);
                    if (ClientSynRequest.isSuccess(jobj))
                    {
                        result = 1;
                        JObject data = (JObject)jobj["data"];
                        memberInfo memberinfo = new memberInfo(data);
                        DbService.UpdateMemberInfo(memberinfo);
                    }
                    else
                    {
                        ClientSynRequest.RequestError(url, jobj["retmsg"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("MemberPay异常:" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 会员退卡接口
        /// </summary>
        /// <param name="member"></param>
        /// <param name="returnamt"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        public static int MemberReturn(memberInfo member, decimal returnamt, string billno)
        {
            // A card refund sends the refund amount and bill number. On success the server's
            // returned member record replaces the local one.
            int result = -1;
            try
            {
                Dictionary<string, string> paramList = new Dictionary<string, string>();
                paramList.Add("id", member.ID.ToString());
                paramList.Add("cardno", member.CardNo);
                paramList.Add("refundamt", returnamt.ToString());
                paramList.Add("billno", billno);
                string url = Constants.SERVER_URL + "/member/refundcard.do";
                string json = ClientSynRequest.CyHttpRequest(url, paramList);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(json);
                    if (ClientSynRequest.isSuccess(jobj))
                    {
                        result = 1;
                        JObject data = (JObject)jobj["data"];
                        memberInfo memberinfo = new memberInfo(data);
                        DbService.UpdateMemberInfo(memberinfo);
                    }
                    else
                    {
                        ClientSynRequest.RequestError(url, jobj["retmsg"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("MemberReturn异常:" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="member"></param>
        /// <param name="updatepwdinfo"></param>
        /// <returns></returns>
        public static int MemberChangePwd(memberInfo member, updatePwdInfo updatepwdinfo)
        {
            // Sends the old password together with the new one, which is taken from
            // updatepwdinfo.password.
            int result = -1;
            try
            {
                Dictionary<string, string> paramList = new Dictionary<string, string>();
                paramList.Add("id", member.ID.ToString());
                paramList.Add("cardno", member.CardNo);
                paramList.Add("oldpass", updatepwdinfo.oldpass);
                paramList.Add("newpass", updatepwdinfo.password);
                string url = Constants.SERVER_URL + "/member/changepwd.do";
                string json = ClientSynRequest.CyHttpRequest(url, paramList);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(json);
                    if (ClientSynRequest.isSuccess(jobj))
                    {
                        result = 1;
                        JObject data = (JObject)jobj["data"];
                        memberInfo memberinfo = new memberInfo(data);
                        DbService.UpdateMemberInfo(memberinfo);
                    }
                    else
                    {
                        ClientSynRequest.RequestError(url, jobj["retmsg"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("MemberChangePwd异常:" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 查询会员充值统计
        /// </summary>
        public static void GetMemberRecharge(queryInfo info, List<salePayWayInfo> list)
        {
            // The list is cleared first, so on any failure the caller gets an empty list rather
            // than stale rows.
            list.Clear();
            try
            {
                // The query code is login user code, "-", device code, "-", with a trailing dash.
                // Example: user "01" on device "A3" gives "01-A3-".
                string operid = BaseService.GetLoginUserCode() + "-" + BaseService.GetDeviceCode(Program.SID) + "-";
                Dictionary<string, string> paramList = new Dictionary<string, string>();
                paramList.Add("starttime", info.MinDate);
                paramList.Add("endtime", info.MaxDate);
                paramList.Add("querycode", operid);
                string url = Constants.SERVER_URL + "/member/queryAdd.do";
                string json = ClientSynRequest.CyHttpRequest(url, paramList);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(json);
                    if (ClientSynRequest.isSuccess(jobj))
                    {
                        // A missing or blank data node leaves the list empty even though the call
                        // succeeded. An empty array prints as "[]", passes this test, and simply
                        // adds no rows.
                        if (jobj["data"] != null && !string.IsNullOrWhiteSpace(jobj["data"].ToString()))
                        {
                            JArray jarr = (JArray)jobj["data"];
                            foreach (JToken item in jarr)
                            {
                                JObject jitem = (JObject)item;
                                salePayWayInfo payinfo = new salePayWayInfo();
                                // Each row's fields are optional. Missing or blank values keep the
                                // salePayWayInfo defaults. The server's mamt field is stored as
                                // RRAmt.
                                if (jitem["payid"] != null && !string.IsNullOrWhiteSpace(jitem["payid"].ToString()))
                                {
                                    payinfo.PayID = jitem["payid"].ToObject<int>();
                                }
                                if (jitem["name"] != null)
                                {
                                    payinfo.PayName = jitem["name"].ToString();
                                }
                                if (jitem["payamt"] != null && !string.IsNullOrWhiteSpace(jitem["payamt"].ToString()))
                                {
                                    payinfo.PayAmt = jitem["payamt"].ToObject<decimal>();
                                }
                                if (jitem["mamt"] != null && !string.IsNullOrWhiteSpace(jitem["mamt"].ToString()))
                                {
                                    payinfo.RRAmt = jitem["mamt"].ToObject<decimal>();
                                }
                                list.Add(payinfo);
                            }
                        }
                    }
                    else
                    {
                        ClientSynRequest.RequestError(url, jobj["retmsg"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetMemberRecharge异常:" + ex.Message);
            }
        }

        /// <summary>
        /// 查询会员业务
        /// </summary>
        /// <param name="info"></param>
        public static string QueryMemberYW(queryInfo info)
        {
            // Returns the whole raw JSON reply on success so the caller can parse it itself. Every
            // other outcome gives an empty string, and a failure reply is not passed to
            // RequestError here.
            string result = "";
            try
            {
                Dictionary<string, string> paramList = new Dictionary<string, string>();
                paramList.Add("starttime", info.MinDate);
                paramList.Add("endtime", info.MaxDate);
                paramList.Add("condition", info.Note);
                paramList.Add("ywtype", info.Note2);
                // The summary flag is sent as "hz". Note and Note2 carry the search condition and
                // the business type.
                paramList.Add("hz", info.SummaryFlag.ToString());
                // The operator filter is sent only for a positive OperID. For 0 or less the
                // createid field is left out of the request.
                if(info.OperID>0)
                {
                    paramList.Add("createid",info.OperID.ToString());
                }
                string url = Constants.SERVER_URL + "/member/queryYw.do";
                string json = ClientSynRequest.CyHttpRequest(url, paramList);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(json);
                    if (ClientSynRequest.isSuccess(jobj))
                    {
                        result = json;
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("QueryMemberYW异常:" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 请求服务器添加会员
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static int AddMember(memberInfo info)
        {
            // The whole member object is serialized to JSON and sent as the single "data" field.
            int result = -1;
            try
            {
                Dictionary<string, string> paramList = new Dictionary<string, string>();
                string memberjson = JsonConvert.SerializeObject(info);
                paramList.Add("data", memberjson);
                string url = Constants.SERVER_URL + "/member/add.do";
                string json = ClientSynRequest.CyHttpRequest(url, paramList);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(json);
                    if (ClientSynRequest.isSuccess(jobj))
                    {
                        JObject data = (JObject)jobj["data"];
                        // Success needs both an accepted reply and a data object. An accepted
                        // reply without data still returns -1.
                        if (data != null)
                        {
                            result = 1;
                            if (data["id"] != null)
                            {
                                // The server-assigned ID and opening balance are written back into
                                // the caller's object. Nothing is saved to the local database
                                // here.
                                info.ID = data["id"].ToObject<int>();
                            }
                            if (data["nowmoney"] != null && !string.IsNullOrEmpty(data["nowmoney"].ToString()))
                            {
                                info.NowMoney = data["nowmoney"].ToObject<decimal>();
                            }
                        }
                    }
                    else
                    {
                        ClientSynRequest.RequestError(url, jobj["retmsg"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("请求接口AddMember异常:" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 批量添加会员
        /// </summary>
        public static int BatchAddMember(memberBatchAddInfo info, List<memberInfo> memberList)
        {
            int result = -1;
            // A null list returns -1 without any request. Otherwise the list is cleared, so a
            // failed call hands back an empty list.
            if (memberList == null)
            {
                return result;
            }
            memberList.Clear();
            try
            {
                Dictionary<string, string> paramList = new Dictionary<string, string>();
                paramList.Add("typeid", info.TypeID.ToString());
                paramList.Add("cardstatus", info.CardStatus.ToString());
                paramList.Add("prefix", info.Prefix);
                paramList.Add("start", info.Start.ToString());
                paramList.Add("end", info.End.ToString());
                // The server is sent the length of the numeric part, which is the total
                // card-number length minus the prefix length. Example: Length 10 with prefix "VIP"
                // sends 7. A null Prefix makes this line throw, and the method returns -1 through
                // the catch.
                paramList.Add("length", (info.Length - info.Prefix.Length).ToString());
                paramList.Add("filterstring", info.FilterString);
                string url = Constants.SERVER_URL + "/member/batchAdd.do";
                string json = ClientSynRequest.CyHttpRequest(url, paramList);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(json);
                    if (ClientSynRequest.isSuccess(jobj))
                    {
                        result = 1;
                        JArray data = (JArray)jobj["data"];
                        foreach (JToken item in data)
                        {
                            JObject jitem = (JObject)item;
                            memberInfo memberinfo = new memberInfo(jitem);
                            // Each created member has UpdateTime reset to DateTime.MinValue before
                            // it is added to the caller's list. The list is not written to the
                            // local database by this method.
                            memberinfo.UpdateTime = DateTime.MinValue;
                            memberList.Add(memberinfo);
                        }
                    }
                    else
                    {
                        ClientSynRequest.RequestError(url, jobj["retmsg"].ToString(), true);
                    }
                }

            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("请求接口BatchAddMember异常:" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 编辑会员
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static int EditMember(memberInfo info)
        {
            // Same request shape as AddMember, but only the ID is written back on success, and the
            // local database is not updated.
            int result = -1;
            try
            {
                Dictionary<string, string> paramList = new Dictionary<string, string>();
                string memberjson = JsonConvert.SerializeObject(info);
                paramList.Add("data", memberjson);
                string url = Constants.SERVER_URL + "/member/modify.do";
                string json = ClientSynRequest.CyHttpRequest(url, paramList);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(json);
                    if (ClientSynRequest.isSuccess(jobj))
                    {
                        JObject data = (JObject)jobj["data"];
                        if (data != null)
                        {
                            result = 1;
                            if (data["id"] != null)
                            {
                                info.ID = data["id"].ToObject<int>();
                            }
                        }
                    }
                    else
                    {
                        ClientSynRequest.RequestError(url, jobj["retmsg"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("请求接口EditMember异常:" + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 回收会员卡
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static int RecycleMember(memberInfo info)
        {
            int result = -1;
            try
            {
                Dictionary<string, string> paramList = new Dictionary<string, string>();
                paramList.Add("id", info.ID.ToString());
                paramList.Add("cardno", info.CardNo);
                string url = Constants.SERVER_URL + "/member/recycle.do";
                string json = ClientSynRequest.CyHttpRequest(url, paramList);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(json);
                    if (ClientSynRequest.isSuccess(jobj))
                    {
                        result = 1;
                        JObject data = (JObject)jobj["data"];
                        memberInfo memberinfo = new memberInfo(data);
                        // Only Status and CardStatus are taken from the server's reply. The
                        // caller's own object is then saved, so any other unsaved edits in info
                        // are stored locally as well.
                        info.Status = memberinfo.Status;
                        info.CardStatus = memberinfo.CardStatus;
                        DbService.UpdateMemberInfo(info);
                    }
                    else
                    {
                        ClientSynRequest.RequestError(url, jobj["retmsg"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("请求接口RecycleMember异常:" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 删除会员卡
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static int DeleteMember(memberInfo info)
        {
            int result = -1;
            try
            {
                Dictionary<string, string> paramList = new Dictionary<string, string>();
                paramList.Add("id", info.ID.ToString());
                paramList.Add("cardno", info.CardNo);
                string url = Constants.SERVER_URL + "/member/del.do";
                string json = ClientSynRequest.CyHttpRequest(url, paramList);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(json);
                    if (ClientSynRequest.isSuccess(jobj))
                    {
                        result = 1;
                        JObject data = (JObject)jobj["data"];
                        memberInfo memberinfo = new memberInfo(data);
                        // Only Status is taken from the reply before the caller's object is saved
                        // locally. CardStatus and the rest stay as the caller had them.
                        info.Status = memberinfo.Status;
                        DbService.UpdateMemberInfo(info);
                    }
                    else
                    {
                        ClientSynRequest.RequestError(url, jobj["retmsg"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("请求接口DeleteMember异常:" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 查询会员
        /// </summary>
        /// <param name="membercode"></param>
        /// <param name="rfid"></param>
        /// <param name="memberList"></param>
        /// <returns></returns>
        public static bool GetMemberInfo(string membercode, string rfid, List<memberInfo> memberList)
        {
            // Results are appended without clearing memberList first, so earlier contents remain.
            // It returns true on an accepted reply even when no member matched.
            bool success = false;
            try
            {
                Dictionary<string, string> paramList = new Dictionary<string, string>();
                paramList.Add("condition", membercode);
                // Both the typed code and the rfid are sent as separate fields. The single-member
                // overload below folds them into one condition instead.
                paramList.Add("rfid", rfid);
                string url = Constants.SERVER_URL + "/member/query.do";
                string json = ClientSynRequest.CyHttpRequest(url, paramList);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(json);
                    if (ClientSynRequest.isSuccess(jobj))
                    {
                        success = true;
                        JArray data = (JArray)jobj["data"];
                        foreach (JToken item in data)
                        {
                            JObject jitem = (JObject)item;
                            memberInfo memberinfo = new memberInfo(jitem);
                            memberList.Add(memberinfo);
                        }
                    }
                    else
                    {
                        ClientSynRequest.RequestError(url, jobj["retmsg"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetMemberInfo异常:" + ex.Message);
            }
            return success;
        }

        /// <summary>
        /// 获取会员, 更新会员信息到本地数据库
        /// </summary>
        /// <param name="membercode"></param>
        /// <param name="rfid"></param>
        /// <param name="info"></param>
        public static bool GetMemberInfo(string membercode, string rfid, memberInfo info)
        {
            bool success = false;
            try
            {
                Dictionary<string, string> paramList = new Dictionary<string, string>();
                // A non-blank rfid replaces the typed code as the search condition, so a card read
                // takes priority over keyboard input.
                if (!string.IsNullOrWhiteSpace(rfid))
                {
                    membercode = rfid;
                }
                paramList.Add("condition", membercode);
                string url = Constants.SERVER_URL + "/member/query.do";
                string json = ClientSynRequest.CyHttpRequest(url, paramList);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(json);
                    if (ClientSynRequest.isSuccess(jobj))
                    {
                        success = true;
                        JArray data = (JArray)jobj["data"];
                        // Every match that has a cardstatus key is merged into the same info
                        // object and saved at once. With several matches, each is written in turn
                        // and the last one is left in info. Matches without cardstatus are
                        // skipped, and true is still returned.
                        foreach (JToken item in data)
                        {
                            JObject jitem = (JObject)item;
                            if (jitem["cardstatus"] != null)
                            {
                                MemberService.GetMember(jitem, info);
                                DbService.UpdateMemberInfo(info);

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetMemberInfo异常:" + ex.Message);
            }
            return success;
        }

        /// <summary>
        /// 发卡
        /// </summary>
        /// <param name="member"></param>
        /// <returns></returns>
        public static int IssueMember(memberInfo member)
        {
            // The key fields are sent one by one and also as a full JSON copy under "data".
            int result = -1;
            try
            {
                Dictionary<string, string> paramList = new Dictionary<string, string>();
                string memberjson = JsonConvert.SerializeObject(member);
                paramList.Add("id", member.ID.ToString());
                paramList.Add("cardno", member.CardNo);
                paramList.Add("rfid", member.rfid);
                paramList.Add("payid", member.PayID.ToString());
                paramList.Add("billno", member.BillNo);
                paramList.Add("appamt", member.AppAmt.ToString());
                paramList.Add("rechargeamt", member.RechargeAmt.ToString());
                paramList.Add("data", memberjson);
                string url = Constants.SERVER_URL + "/member/issue.do";
                string json = ClientSynRequest.CyHttpRequest(url, paramList);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(json);
                    if (ClientSynRequest.isSuccess(jobj))
                    {
                        result = 1;
                        JObject data = (JObject)jobj["data"];
                        memberInfo memberinfo = new memberInfo(data);
                        // On success only CardStatus and NowMoney are copied back into the
                        // caller's object. The local database is not updated by this method.
                        member.CardStatus = memberinfo.CardStatus;
                        member.NowMoney = memberinfo.NowMoney;
                    }
                    else
                    {
                        ClientSynRequest.RequestError(url, jobj["retmsg"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("IssueMember异常:" + ex.Message);
            }
            return result;
        }
        #endregion

        #region 会员下载
        /// <summary>
        /// 下载会员
        /// </summary>
        public static void DownMemeber()
        {
            // Pulls the whole t_member_info table through ClientSynRequest.TableDown. The reply
            // goes straight to its data array without an isSuccess check. If data is missing, the
            // loop throws and the error is logged.
            try
            {
                string tbname = "t_member_info";
                string json = ClientSynRequest.TableDown(tbname);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(json);
                    JArray jarr = (JArray)jobj["data"];
                    List<memberInfo> memberlist = new List<memberInfo>();
                    foreach (JToken item in jarr)
                    {
                        JObject jitem = (JObject)item;
                        memberInfo memberinfo = new memberInfo(jitem);
                        memberlist.Add(memberinfo);
                    }
                    // The local table is written only when at least one row arrived, so an empty
                    // download leaves the existing local members as they are.
                    if (memberlist.Count > 0)
                    {
                        DbService.UpdateMemberInfo(memberlist);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("DownMemeber异常:" + ex.Message);
            }
        }

        /// <summary>
        /// 下载会员类型
        /// </summary>
        public static void DownMemeberType()
        {
            // Refreshes the local member-type table that GetMemberPrice reads for discount and
            // preferential type. The flow matches DownMemeber, including the rule that an empty
            // download leaves local rows unchanged.
            try
            {
                string tbname = "t_member_type";
                string json = ClientSynRequest.TableDown(tbname);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(json);
                    JArray jarr = (JArray)jobj["data"];
                    List<memberTypeInfo> memberlist = new List<memberTypeInfo>();
                    foreach (JToken item in jarr)
                    {
                        JObject jitem = (JObject)item;
                        memberTypeInfo memberinfo = new memberTypeInfo(jitem);
                        memberlist.Add(memberinfo);
                    }
                    if (memberlist.Count > 0)
                    {
                        DbService.UpdateMemberTypeInfo(memberlist);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("DownMemeber异常:" + ex.Message);
            }
        }
        #endregion

        #region V1.5 会员后端功能
        /// <summary>
        /// 查询充值优惠
        /// </summary>
        /// <param name="id"></param>
        /// <param name="amt"></param>
        /// <returns></returns>
        public static decimal QueryRecharge(long id, decimal amt)
        {
            // Asks the server what bonus a recharge of amt would earn, with id sent alongside the
            // amount. It returns 0 when there is no recharge value and also on every failure, so
            // the caller cannot tell "no bonus" from an error.
            decimal result = 0;
            try
            {
                Dictionary<string, string> paramList = new Dictionary<string, string>();
                paramList.Add("id", id.ToString());
                paramList.Add("amt", amt.ToString());
                string url = Constants.SERVER_URL + "/member/queryRecharge.do";
                string json = ClientSynRequest.CyHttpRequest(url, paramList);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(json);
                    if (ClientSynRequest.isSuccess(jobj))
                    {
                        JObject data = (JObject)jobj["data"];
                        // A missing data node makes this lookup throw, which ends in the catch
                        // with a result of 0.
                        if (data["recharge"] != null && !string.IsNullOrWhiteSpace(data["recharge"].ToString()))
                        {
                            result = data["recharge"].ToObject<decimal>();
                        }
                    }
                    else
                    {
                        ClientSynRequest.RequestError(url, jobj["retmsg"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("QueryRecharge异常:" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 会员挂失
        /// </summary>
        /// <param name="member"></param>
        /// <param name="lost"></param>
        /// <returns></returns>
        public static int MemberLost(memberInfo member, int lost)
        {
            // Reports the card as lost using only its id and card number. The server's updated
            // record then replaces the local one.
            int result = -1;
            try
            {
                Dictionary<string, string> paramList = new Dictionary<string, string>();
                paramList.Add("id", member.ID.ToString());
                paramList.Add("cardno", member.CardNo);
                string url = Constants.SERVER_URL + "/member/lost.do";
                string json = ClientSynRequest.CyHttpRequest(url, paramList);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(json);
                    if (ClientSynRequest.isSuccess(jobj))
                    {
                        result = 1;
                        JObject data = (JObject)jobj["data"];
                        memberInfo memberinfo = new memberInfo(data);
                        DbService.UpdateMemberInfo(memberinfo);
                    }
                    else
                    {
                        ClientSynRequest.RequestError(url, jobj["retmsg"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("MemberLost异常:" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 会员积分
        /// </summary>
        /// <param name="member"></param>
        /// <param name="point"></param>
        /// <param name="remark"></param>
        /// <returns></returns>
        public static int MemberPoint(memberInfo member, int point, string remark)
        {
            int result = -1;
            try
            {
                Dictionary<string, string> paramList = new Dictionary<string, string>();
                paramList.Add("id", member.ID.ToString());
                paramList.Add("cardno", member.CardNo);
                paramList.Add("point", point.ToString());
                // The remark text is sent in the "billno" field. The point value goes as a signed
                // whole number.
                paramList.Add("billno", remark);
                string url = Constants.SERVER_URL + "/member/point.do";
                string json = ClientSynRequest.CyHttpRequest(url, paramList);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(json);
                    if (ClientSynRequest.isSuccess(jobj))
                    {
                        result = 1;
                        JObject data = (JObject)jobj["data"];
                        memberInfo memberinfo = new memberInfo(data);
                        DbService.UpdateMemberInfo(memberinfo);
                    }
                    else
                    {
                        ClientSynRequest.RequestError(url, jobj["retmsg"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("MemberPoint异常:" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 更换卡号
        /// </summary>
        /// <param name="member"></param>
        /// <param name="newCardNo"></param>
        /// <param name="newRFID"></param>
        /// <returns></returns>
        public static int MemberChangeCardNo(memberInfo member, string newCardNo, string newRFID)
        {
            // Sends the new card number and RFID together with the member's existing name. The
            // caller's object keeps its old card number, and only the local database gets the
            // server's updated record.
            int result = -1;
            try
            {
                Dictionary<string, string> paramList = new Dictionary<string, string>();
                paramList.Add("id", member.ID.ToString());
                paramList.Add("cardname", member.CardName);
                paramList.Add("cardno", newCardNo);
                paramList.Add("rfid", newRFID);
                string url = Constants.SERVER_URL + "/member/changecardno.do";
                string json = ClientSynRequest.CyHttpRequest(url, paramList);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(json);
                    if (ClientSynRequest.isSuccess(jobj))
                    {
                        result = 1;
                        JObject data = (JObject)jobj["data"];
                        memberInfo memberinfo = new memberInfo(data);
                        DbService.UpdateMemberInfo(memberinfo);
                    }
                    else
                    {
                        ClientSynRequest.RequestError(url, jobj["retmsg"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("MemberChangeCardNo异常:" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// 会员退款
        /// </summary>
        /// <param name="memberid"></param>
        /// <param name="cardno"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        public static int MemberRefund(string memberid, string cardno, string billno)
        {
            // Reverses a card payment for the given bill number. The id arrives already as a
            // string and is sent unchanged.
            int result = -1;
            try
            {
                Dictionary<string, string> paramList = new Dictionary<string, string>();
                paramList.Add("id", memberid);
                paramList.Add("cardno", cardno);
                paramList.Add("billno", billno);
                string url = Constants.SERVER_URL + "/member/refundpay.do";
                string json = ClientSynRequest.CyHttpRequest(url, paramList);
                if (!string.IsNullOrWhiteSpace(json))
                {
                    JObject jobj = (JObject)JsonConvert.DeserializeObject(json);
                    if (ClientSynRequest.isSuccess(jobj))
                    {
                        result = 1;
                        JObject data = (JObject)jobj["data"];
                        memberInfo memberinfo = new memberInfo(data);
                        DbService.UpdateMemberInfo(memberinfo);
                    }
                    else
                    {
                        ClientSynRequest.RequestError(url, jobj["retmsg"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("MemberRefund异常:" + ex.Message);
            }
            return result;
        }
        #endregion

        #region 优惠券退回
        /// <summary>
        /// 退款时把单据核销的优惠券退回，成功返回1，否则返回-1
        /// </summary>
        public static int CouponRolling(string billno, string fno)
        {
            // Only the server is asked to return the coupons used on bill billno, identified by
            // fno. No local database row is touched here.
            int result = -1;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("fno", fno);
                param.Add("billno", billno);
                var url = Constants.SERVER_URL + "/favourable/rolling.do";
                String retData = ClientSynRequest.CyHttpRequest(url, param);
                if (!String.IsNullOrWhiteSpace(retData))
                {
                    JObject rc = (JObject)JsonConvert.DeserializeObject(retData);
                    if (ClientSynRequest.isSuccess(rc))
                    {
                        result = 1;
                    }
                    else
                    {
                        ClientSynRequest.RequestError(url, rc["retmsg"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("CouponRolling异常:" + ex.Message);
            }
            return result;
        }
        #endregion
    }
}
