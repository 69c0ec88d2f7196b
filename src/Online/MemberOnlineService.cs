/*
 * Client-side member (membership card) operations for a point-of-sale app. Most methods put form
 * fields in a string dictionary, post it to Constants.SERVER_URL plus an endpoint through
 * ClientSynRequest, and parse the JSON reply. On success they copy the returned member record into
 * the local store through DbService or direct SQLite updates. A reply that reports failure goes to
 * ClientSynRequest.RequestError, and exceptions inside the try blocks are written to
 * NotesController.NotesToFile, so callers mostly see a sentinel return instead.
 * GetMemberRetailPrice and FillMemberInfo do no network work: the first applies a member type's
 * pricing rule to a bill line, the second maps server JSON onto a memberInfo that QueryMemberInfo
 * then stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dapper;
using System.Data.SQLite;

using System.Windows;
using System.Windows.Controls;

using ZalroDex.Ui.Main;
using ZalroDex.Service;
using ZalroDex.Entity;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZalroDex.Online
{
    /// <summary>
    /// Holds only static methods that read store, device and system settings from GlobalData, so
    /// GlobalData.StoreID, GlobalData.SID, GlobalData.SysParainfo and GlobalData.main must be set
    /// before these methods are called.
    /// </summary>
    class MemberOnlineService
    {
        public static long SharedValue;

        /// <summary>
        /// 根据会员等级计算商品零售价
        /// </summary>
        /// <param name="member"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public static decimal GetMemberRetailPrice(memberInfo member, billItemInfo item)
        {
            // The result starts as the line's normal unit price. Only rule 1 can replace it with
            // the member price. Rule 2 changes just item.Discount, so the caller gets both a price
            // and a possibly changed item.
            decimal disgoodsretailprice = item.GoodsPrice;
            int zk = 100;
            int cxgz = 1;
            // A member with TypeID 0 has no type to look up, so the goods price comes back
            // unchanged and the item is not touched.
            if (member.TypeID == 0)
                return disgoodsretailprice;
                

            // Reads the member type from the local store for the current store ID. If the type is
            // not found locally, no rule applies and the plain price is returned.
            memberTypeInfo memberType = DbService.GetMemberTypeInfo(GlobalData.StoreID, member.TypeID);
            if (memberType == null)
                return disgoodsretailprice;

            zk = memberType.Discount;
            cxgz = memberType.PrefeType;
            // For any rule other than 1, a type discount outside 1..100 stops the method before
            // the item is touched. For example, with cxgz 2 and zk 0 the price stays GoodsPrice
            // and item.Discount keeps its value. Rule 1 skips this check because it uses the
            // goods' member price instead of zk.
            if ((cxgz != 1) && ((zk <= 0) || (zk > 100)))
            {
                return disgoodsretailprice;
            }
            // Only rule values 1 and 2 act. Any other value falls through and returns GoodsPrice
            // with the item unchanged.
            switch (cxgz)
            {
                case 1:
                    // A member price of 0 counts as "no member price", so rule 1 then leaves both
                    // the price and the discount alone.
                    if (item.GoodsMPrice != 0)
                    {
                        // When the system parameter equals "1", the member price is used without
                        // comparison, and item.Discount is reset to 100 along with it.
                        if (GlobalData.SysParainfo.GetMemberPriceDirect == "1")
                        {
                            disgoodsretailprice = item.GoodsMPrice;
                            item.Discount = 100;
                        }
                        else
                        {
                            // Otherwise the line total at member price (member price times
                            // quantity, rounded to 2 decimals, plus AddAmt) is compared with the
                            // current GoodsAmount. For example, member price 9.50 × 3 + 0 = 28.50
                            // against GoodsAmount 30.00 picks the member price. Math.Abs makes
                            // negative (return) lines compare by size: -28.50 against -30.00 also
                            // picks it.
                            decimal retnamt = Math.Round(item.GoodsMPrice * item.GoodsNum, 2) + item.AddAmt;
                            if (Math.Abs(retnamt) < Math.Abs(item.GoodsAmount))
                            {
                                disgoodsretailprice = item.GoodsMPrice;
                                item.Discount = 100;
                            }


                        }
                    }
                    break;
                case 2:
                    // Rule 2 does not apply to lines with SpecpriceFlag 1.
                    if (item.SpecpriceFlag != 1)
                    {
                        // The type discount replaces the line discount only when DscFlag is 1 and
                        // zk is lower than the current discount, or the current discount is 0. For
                        // example, Discount 95 with zk 88 becomes 88, while Discount 80 with zk 88
                        // stays 80. The returned price is still GoodsPrice.
                        if (((zk < item.Discount) || (item.Discount == 0)) && (item.DscFlag == 1))
                        {
                            item.Discount = zk;
                        }
                    }
                    break;
            }
            return disgoodsretailprice;
        }

        /// <summary>
        /// Copies a server member JSON object onto m in place, one key at a time, with no exception
        /// handling. Most string fields are reset to "" and most numbers and dates to 0 or default
        /// before reading, so a key missing from the JSON clears any earlier value. ID, SID, SPID,
        /// CardNo, TypeID, CardStatus, Operid and TypeName are only written when a value is found,
        /// so they keep what m already held. A value that ToObject cannot convert throws, and the
        /// exception reaches the caller.
        /// </summary>
        public static void FillMemberInfo(JObject infoJobj, memberInfo m)
        {
            // These three keys are checked only for presence, not for an empty value, unlike
            // TypeID and the numeric fields further down that also skip empty strings.
            if (infoJobj["ID"] != null)
            {
                m.ID = infoJobj["ID"].ToObject<int>();
            }
            if (infoJobj["SID"] != null)
            {
                m.SID = infoJobj["SID"].ToObject<long>();
            }
            if (infoJobj["SPID"] != null)
            {
                m.SPID = infoJobj["SPID"].ToObject<long>();
            }
            if (infoJobj["CardNo"] != null)
            {
                m.CardNo = infoJobj["CardNo"].ToString();
            }
            // Reset-then-read: if the JSON has no CardName key, m.CardName ends up as "", not its
            // previous value.
            m.CardName = "";
            if (infoJobj["CardName"] != null)
            {
                m.CardName = infoJobj["CardName"].ToString();
            }
            m.Address = "";
            if (infoJobj["Address"] != null)
            {
                m.Address = infoJobj["Address"].ToString();
            }
            // TypeID is left as it was when the key is missing or empty. This matters for the
            // TypeName lookup at the end of the method.
            if (infoJobj["TypeID"] != null && !string.IsNullOrEmpty(infoJobj["TypeID"].ToString()))
            {
                m.TypeID = infoJobj["TypeID"].ToObject<int>();
            }
            m.Sex = "";
            if (infoJobj["Sex"] != null)
            {
                m.Sex = infoJobj["Sex"].ToString();
            }
            m.Mobile = "";
            if (infoJobj["Mobile"] != null)
            {
                m.Mobile = infoJobj["Mobile"].ToString();
            }
            if (infoJobj["CardStatus"] != null && !string.IsNullOrEmpty(infoJobj["CardStatus"].ToString()))
            {
                m.CardStatus = infoJobj["CardStatus"].ToObject<int>();
            }
            m.Password = "";
            if (infoJobj["Password"] != null)
            {
                m.Password = infoJobj["Password"].ToString();
            }
            // Numeric fields are reset to 0 first, then read only when the key holds a non-empty
            // value, so "" and a missing key both give 0.
            m.NowZF = 0;
            if (infoJobj["NowZF"] != null && !string.IsNullOrEmpty(infoJobj["NowZF"].ToString()))
            {
                m.NowZF = infoJobj["NowZF"].ToObject<decimal>();
            }
            m.NowMoney = 0;
            if (infoJobj["NowMoney"] != null && !string.IsNullOrEmpty(infoJobj["NowMoney"].ToString()))
            {
                m.NowMoney = infoJobj["NowMoney"].ToObject<decimal>();
            }
            // Records the balance just loaded. The methods in this class that later change
            // NowMoney on a member do not change orgnowmoney.
            m.orgnowmoney = m.NowMoney;
            if (infoJobj["Operid"] != null && !string.IsNullOrEmpty(infoJobj["Operid"].ToString()))
            {
                m.Operid = infoJobj["Operid"].ToObject<int>();
            }
            m.rfid = "";
            if (infoJobj["rfid"] != null)
            {
                m.rfid = infoJobj["rfid"].ToString();
            }
            // With no Birthday in the JSON, the field becomes default(DateTime) instead of keeping
            // an older date.
            m.Birthday = default(DateTime);
            if (infoJobj["Birthday"] != null && !string.IsNullOrEmpty(infoJobj["Birthday"].ToString()))
            {
                m.Birthday = infoJobj["Birthday"].ToObject<DateTime>();
            }
            m.AppAmt = 0;
            if (infoJobj["AppAmt"] != null && !string.IsNullOrEmpty(infoJobj["AppAmt"].ToString()))
            {
                m.AppAmt = infoJobj["AppAmt"].ToObject<decimal>();
            }
            m.RechargeAmt = 0;
            if (infoJobj["RechargeAmt"] != null && !string.IsNullOrEmpty(infoJobj["RechargeAmt"].ToString()))
            {
                m.RechargeAmt = infoJobj["RechargeAmt"].ToObject<decimal>();
            }
            m.UpdateTime = default(DateTime);
            // UpdateTime is parsed from its string form with Convert.ToDateTime, which uses the
            // current culture's date format. The other dates here go through ToObject<DateTime>.
            // Whitespace-only text counts as absent.
            if (infoJobj["UpdateTime"] != null && !string.IsNullOrWhiteSpace(infoJobj["UpdateTime"].ToString()))
            {
                m.UpdateTime = Convert.ToDateTime(infoJobj["UpdateTime"].ToString());
            }
            m.AllMoney = 0;
            if (infoJobj["AllMoney"] != null && !string.IsNullOrEmpty(infoJobj["AllMoney"].ToString()))
            {
                m.AllMoney = infoJobj["AllMoney"].ToObject<decimal>();
            }
            m.AllAddMoney = 0;
            if (infoJobj["AllAddMoney"] != null && !string.IsNullOrEmpty(infoJobj["AllAddMoney"].ToString()))
            {
                m.AllAddMoney = infoJobj["AllAddMoney"].ToObject<decimal>();
            }
            m.nosecretamt = 0;
            if (infoJobj["Status"] != null && !string.IsNullOrEmpty(infoJobj["Status"].ToString()))
            {
                m.nosecretamt = infoJobj["Status"].ToObject<decimal>();
            }
            m.isnullpassword = 0;
            if (infoJobj["pauseflag"] != null && !string.IsNullOrEmpty(infoJobj["pauseflag"].ToString()))
            {
                m.isnullpassword = infoJobj["pauseflag"].ToObject<int>();
            }
            m.summamt = 0;
            if (infoJobj["Status"] != null && !string.IsNullOrEmpty(infoJobj["Status"].ToString()))
            {
                m.summamt = infoJobj["Status"].ToObject<decimal>();
            }
            m.sumaddamt = 0;
            if (infoJobj["sumaddamt"] != null && !string.IsNullOrEmpty(infoJobj["sumaddamt"].ToString()))
            {
                m.sumaddamt = infoJobj["sumaddamt"].ToObject<decimal>();
            }
            m.overdrawflag = 0;
            if (infoJobj["persons"] != null && !string.IsNullOrEmpty(infoJobj["persons"].ToString()))
            {
                m.overdrawflag = infoJobj["persons"].ToObject<int>();
            }
            m.overdrawamt = 0;
            if (infoJobj["overdrawamt"] != null && !string.IsNullOrEmpty(infoJobj["overdrawamt"].ToString()))
            {
                m.overdrawamt = infoJobj["overdrawamt"].ToObject<decimal>();
            }

            // The type name comes from the local member type table, not from the JSON. If TypeID
            // is 0 or the type is missing locally, TypeName keeps whatever m held before.
            if (m.TypeID > 0)
            {
                memberTypeInfo tinfo = DbService.GetMemberTypeInfo(GlobalData.StoreID, m.TypeID);
                if (tinfo != null)
                {
                    m.TypeName = tinfo.Name;
                }
            }

            // validdate and validflag move together: both are cleared first, then set to the
            // CreateTime value and 1 only when CreateTime is present and non-empty.
            m.validdate = null;
            m.validflag = 0;
            if (infoJobj["CreateTime"] != null && !string.IsNullOrEmpty(infoJobj["CreateTime"].ToString()))
            {
                m.validdate = infoJobj["CreateTime"].ToObject<DateTime>();
                m.validflag = 1;
            }
            m.favcount = 0;
            // favcount is reset to 0, then read only when the key has a non-empty value.
            if (infoJobj["favcount"] != null && !string.IsNullOrEmpty(infoJobj["favcount"].ToString()))
            {
                m.favcount = infoJobj["favcount"].ToObject<int>();
            }
        }
        /// <summary>
        /// 删除会员余额
        /// </summary>
        /// <param name="member"></param>
        /// <param name="deleteMoney"></param>
        /// <param name="payMoney"></param>
        /// <returns></returns>
        public static int DeleteMemberBalance(memberInfo member, decimal deleteMoney, decimal payMoney)
        {
            // Returns 1 only when the server reports success, and -1 for an empty reply, an error
            // reply or any exception. An empty reply raises no RequestError, so the failure is
            // silent to the user.
            int rretint = -1;
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("ID", member.ID.ToString());
                data.Add("CardNo", member.CardNo);
                data.Add("PayID", member.PayID.ToString());
                data.Add("DeleteMoney", deleteMoney.ToString());
                // PayMoney sent to the server is the sum of both arguments. For example,
                // deleteMoney 20 and payMoney 5 send "25", while the log text below shows the 5 on
                // its own.
                data.Add("PayMoney", (deleteMoney + payMoney).ToString());
                data.Add("BillNo", member.BillNo);

                string logstr = "删除会员余额，卡号：" + member.CardNo + " 删除余额：" + deleteMoney.ToString() + " 付款金额：" + payMoney.ToString();
                // The log entry is built before the request but stored only after the server
                // confirms success.
                systemLogInfo ssLogInfo = new systemLogInfo(EnumSystemLogType.MemberRecharge, logstr);

                string jsonsend = Constants.SERVER_URL + "/member/DeleteMemberBalance";
                string retstr = ClientSynRequest.CyHttpRequest(jsonsend, data, 0);
                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        rretint = 1;
                        JObject entityJObject = (JObject)resultJObject["retinfo"];
                        // The whole returned record is written to the local store, but only
                        // NowMoney is copied onto the caller's member object. The caller's other
                        // fields stay as they were.
                        memberInfo minfo = new memberInfo(entityJObject);
                        member.NowMoney = minfo.NowMoney;
                        DbService.UpdateMemberInfo(minfo);
                        DbService.InsertSystemLog(ssLogInfo);
                    }
                    else
                    {
                        // If the error reply has no errorinfo key, the ToString call throws. The
                        // catch below logs that exception and -1 is returned.
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("删除会员余额异常：" + ex.Message);
            }
            return rretint;
        }
        /// <summary>
        /// 退会员余额
        /// </summary>
        /// <param name="member"></param>
        /// <param name="tmoney"></param>
        /// <param name="pmoney"></param>
        /// <returns></returns>
        public static int ReturnMemberBalance(memberInfo member, decimal tmoney, decimal pmoney)
        {
            // Same request and reply handling as DeleteMemberBalance, but against the return
            // endpoint, with the amount sent as TuiMoney and PayMoney again set to the sum of both
            // amounts.
            int rretint = -1;
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("ID", member.ID.ToString());
                data.Add("CardNo", member.CardNo);
                data.Add("PayID", member.PayID.ToString());
                data.Add("TuiMoney", tmoney.ToString());
                // For example, tmoney 30 and pmoney 10 send PayMoney "40".
                data.Add("PayMoney", (tmoney + pmoney).ToString());
                data.Add("BillNo", member.BillNo);

                string logstr = "退会员余额，卡号：" + member.CardNo + " 退余额：" + tmoney.ToString() + " 付款金额：" + pmoney.ToString();
                systemLogInfo ssLogInfo = new systemLogInfo(EnumSystemLogType.MemberRecharge, logstr);

                string jsonsend = Constants.SERVER_URL + "/member/ReturnMemberBalance";

                string retstr = ClientSynRequest.CyHttpRequest(jsonsend, data, 0);

                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        rretint = 1;
                        JObject entityJObject = (JObject)resultJObject["retinfo"];
                        memberInfo minfo = new memberInfo(entityJObject);
                        member.NowMoney = minfo.NowMoney;
                        DbService.UpdateMemberInfo(minfo);
                        // When the server sends SysDate, the log entry takes the server's time
                        // instead of the time the entry was created on the client.
                        if (resultJObject["SysDate"] != null)
                        {
                            ssLogInfo.CreateTime = Convert.ToDateTime(resultJObject["SysDate"]);
                        }
                        DbService.InsertSystemLog(ssLogInfo);

                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("退会员余额异常：" + ex.Message);
            }
            return rretint;
        }

        /// <summary>
        /// Tries the detailed endpoint first. Only when that reply is empty or whitespace does it
        /// fall back to the older endpoint with the bill status alone. An error reply from the
        /// first endpoint does not trigger the fallback. Returns 1 on success and -1 otherwise.
        /// </summary>
        public static int UpdateMemberBillStatus(int billstatus, string cardno, string billno, decimal loadflag, int sid)
        {
            int rretint = -1;

            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("BillStatus", billstatus.ToString());
                data.Add("CardNo", cardno);
                data.Add("LoadFlag", loadflag.ToString());
                data.Add("BillNo", billno);
                data.Add("SID", sid.ToString());


                string jsonsend = Constants.SERVER_URL + "/member/OperMBillS2";
                // Request and response are both written to the notes file, so the bill status
                // change can be traced even when no dialog is shown.
                NotesController.NotesToFile("请求：" + jsonsend + "#billstatus" + billstatus.ToString() + "#cardno=" + cardno + "#loadflag" + loadflag.ToString() + "#billno" + billno);
                string retstr = ClientSynRequest.CyHttpRequestLoading(jsonsend, data, "正在处理，请稍候...", 15);
                NotesController.NotesToFile("返回：" + retstr);
                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        rretint = 1;
                        // The updated member record comes back under "tran" here instead of the
                        // "retinfo" key the other methods read.
                        JObject tranJObject = (JObject)resultJObject["tran"];
                        memberInfo minfo = new memberInfo(tranJObject);
                        DbService.UpdateMemberInfo(minfo);

                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);
                    }
                }
                else
                {
                    jsonsend = Constants.SERVER_URL + "/member/OperMBillS";
                    // The fallback request carries only BillStatus. The card and bill numbers are
                    // checked afterwards against what the server returns.
                    data.Clear();
                    data.Add("BillStatus", billstatus.ToString());
                    NotesController.NotesToFile("请求：" + jsonsend + "#billstatus" + billstatus.ToString());
                    string retstr2 = ClientSynRequest.CyHttpRequestLoading(jsonsend, data, "正在处理，请稍候...", 0);
                    NotesController.NotesToFile("返回：" + retstr2);
                    if (!string.IsNullOrWhiteSpace(retstr2))
                    {
                        JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr2);
                        if (ClientSynRequest.isSuccess(resultJObject))
                        {
                            JObject tranJObject = (JObject)resultJObject["retinfo"];
                            memberInfo minfo = new memberInfo(tranJObject);
                            // The fallback counts as success only when the returned record's card
                            // number and bill number both match the arguments. A mismatch raises
                            // an error dialog and leaves -1. This path does not update the local
                            // store.
                            if (minfo.CardNo == cardno && minfo.BillNo == billno)
                            {
                                rretint = 1;
                                NotesController.NotesToFile("OperMBillS修改到状态" + cardno + "，" + billno + "修改成功！");

                            }
                            else
                            {
                                ClientSynRequest.RequestError(jsonsend, "账单校验错误！", true);
                            }
                        }
                        else
                        {
                            ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("更新会员单据状态:异常：" + ex.Message);
            }
            return rretint;
        }

        /// <summary>
        /// Posts a manual deduction. On success the returned record updates the local store, but
        /// the caller's member object is not changed, so its NowMoney stays at the pre-deduction
        /// value.
        /// </summary>
        public static int MemberDeduction(memberInfo member, decimal deductionMoney, string remark)
        {
            int iret = -1;
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("ID", member.ID.ToString());
                data.Add("CardNo", member.CardNo);
                data.Add("DeductionMoney", deductionMoney.ToString());
                data.Add("Remark", remark);
                // PayID is sent only when it is positive. With 0 or less the server receives no
                // PayID field.
                if (member.PayID > 0)
                {
                    data.Add("PayID", member.PayID.ToString());
                }
                string jsonsend = Constants.SERVER_URL + "/member/MemberDeduction";
                string retstr = ClientSynRequest.CyHttpRequest(jsonsend, data, 0);
                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        iret = 1;
                        JObject entityJObject = (JObject)resultJObject["retinfo"];
                        memberInfo minfo = new memberInfo(entityJObject);
                        DbService.UpdateMemberInfo(minfo);
                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("会员手工扣款失败：" + ex.Message);
            }
            return iret;
        }

        /// <summary>
        /// Sends the old and new password from pwdInfo. On success the returned record replaces the
        /// local copy, and the caller's member object is left as passed in.
        /// </summary>
        public static int UpdateMemberPassword(memberInfo member, updatePwdInfo pwdInfo)
        {
            int iret = -1;
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("ID", member.ID.ToString());
                data.Add("CardNo", member.CardNo);
                data.Add("oldpass", pwdInfo.oldpass);
                data.Add("password", pwdInfo.password);

                string jsonsend = Constants.SERVER_URL + "/member/MemberUpdatePwd";

                string retstr = ClientSynRequest.CyHttpRequest(jsonsend, data, 0);
                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        iret = 1;
                        JObject entityJObject = (JObject)resultJObject["retinfo"];
                        memberInfo minfo = new memberInfo(entityJObject);
                        DbService.UpdateMemberInfo(minfo);
                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("修改会员密码失败：" + ex.Message);
            }
            return iret;
        }

        /// <summary>
        /// Both output lists are cleared before anything else, so a failed request leaves them
        /// empty. An exception part way through parsing can leave them partly filled.
        /// </summary>
        public static void QuerySalePayDetail(queryInfo query, List<salePayWayInfo> list1, List<salePayWayInfo> list2)
        {
            list1.Clear();
            list2.Clear();
            try
            {
                // The operator code has the form user_device_. For example, login user "A" on
                // device "B" gives "A_B_". A non-blank query.UserCode takes the place of the login
                // user, but the current device code is still appended.
                string opercode = BaseService.GetLoginUserCode() + "_" + BaseService.GetDeviceCode(GlobalData.SID) + "_";
                if (!string.IsNullOrWhiteSpace(query.UserCode))
                {
                    opercode = query.UserCode + "_" + BaseService.GetDeviceCode(GlobalData.SID) + "_";
                }

                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("startdate", query.MinDate);
                data.Add("enddate", query.MaxDate);
                data.Add("opercode", opercode);
                string jsonsend = Constants.SERVER_URL + "/statistics/SalePayDetail";
                string retstr = ClientSynRequest.CyHttpRequest(jsonsend, data, 0);
                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        // "data" fills list1 and "data2" fills list2. Each is skipped when absent
                        // or blank, so one list can be filled while the other stays empty.
                        if (resultJObject["data"] != null && !string.IsNullOrWhiteSpace(resultJObject["data"].ToString()))
                        {
                            JArray retInfoArray = (JArray)resultJObject["data"];
                            foreach (JToken itemJToken in retInfoArray)
                            {
                                JObject parItem = (JObject)itemJToken;
                                salePayWayInfo spInfo = new salePayWayInfo();
                                // Each item field is optional. A missing or blank value leaves
                                // that property at whatever a new salePayWayInfo starts with.
                                if (parItem["PayID"] != null && !string.IsNullOrWhiteSpace(parItem["PayID"].ToString()))
                                {
                                    spInfo.PayID = parItem["PayID"].ToObject<int>();
                                }
                                if (parItem["PayName"] != null)
                                {
                                    spInfo.PayName = parItem["PayName"].ToString();
                                }
                                if (parItem["PayAmt"] != null && !string.IsNullOrWhiteSpace(parItem["PayAmt"].ToString()))
                                {
                                    spInfo.PayAmt = parItem["PayAmt"].ToObject<decimal>();
                                }
                                if (parItem["RRAmt"] != null && !string.IsNullOrWhiteSpace(parItem["RRAmt"].ToString()))
                                {
                                    spInfo.RRAmt = parItem["RRAmt"].ToObject<decimal>();
                                }
                                list1.Add(spInfo);
                            }
                        }

                        // Same per-item mapping as above, but into the second list.
                        if (resultJObject["data2"] != null && !string.IsNullOrWhiteSpace(resultJObject["data2"].ToString()))
                        {
                            JArray retInfo2Array = (JArray)resultJObject["data2"];
                            foreach (JToken itemJToken in retInfo2Array)
                            {
                                JObject parItem = (JObject)itemJToken;
                                salePayWayInfo spInfo = new salePayWayInfo();
                                if (parItem["PayID"] != null && !string.IsNullOrWhiteSpace(parItem["PayID"].ToString()))
                                {
                                    spInfo.PayID = parItem["PayID"].ToObject<int>();
                                }
                                if (parItem["PayName"] != null)
                                {
                                    spInfo.PayName = parItem["PayName"].ToString();
                                }
                                if (parItem["PayAmt"] != null && !string.IsNullOrWhiteSpace(parItem["PayAmt"].ToString()))
                                {
                                    spInfo.PayAmt = parItem["PayAmt"].ToObject<decimal>();
                                }
                                if (parItem["RRAmt"] != null && !string.IsNullOrWhiteSpace(parItem["RRAmt"].ToString()))
                                {
                                    spInfo.RRAmt = parItem["RRAmt"].ToObject<decimal>();
                                }
                                list2.Add(spInfo);
                            }
                        }
                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("按日期查询销售付款信息异常：" + ex.Message);
            }
        }

        /// <summary>
        /// All three output lists are cleared first, as in QuerySalePayDetail. The summary reply
        /// nests its arrays one level deeper, inside "data".
        /// </summary>
        public static void QuerySalePaySummary(queryInfo query, List<salePayWayInfo> rechargePayList, List<salePayWayInfo> extraPayList, List<salePayWayInfo> depositPayList)
        {
            rechargePayList.Clear();
            extraPayList.Clear();
            depositPayList.Clear();
            try
            {
                // Builds the same user_device_ operator code as QuerySalePayDetail, with
                // query.UserCode taking the place of the login user when given.
                string opercode = BaseService.GetLoginUserCode() + "_" + BaseService.GetDeviceCode(GlobalData.SID) + "_";
                if (!string.IsNullOrWhiteSpace(query.UserCode))
                {
                    opercode = query.UserCode + "_" + BaseService.GetDeviceCode(GlobalData.SID) + "_";
                }

                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("startdate", query.MinDate);
                data.Add("enddate", query.MaxDate);
                data.Add("opercode", opercode);
                string jsonsend = Constants.SERVER_URL + "/statistics/SalePaySummary";
                string retstr = ClientSynRequest.CyHttpRequest(jsonsend, data, 0);
                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        if (resultJObject["data"] != null && !string.IsNullOrWhiteSpace(resultJObject["data"].ToString()))
                        {

                            // "data" is turned back into text and parsed again, which handles it
                            // whether the server sent it as a nested object or as a JSON string.
                            JObject data1JObject = (JObject)JsonConvert.DeserializeObject(resultJObject["data"].ToString());

                            // data1, data2 and data3 fill the recharge, extra and deposit lists in
                            // that order. Any of them may be missing and its list then stays
                            // empty.
                            if (data1JObject["data1"] != null && !string.IsNullOrWhiteSpace(data1JObject["data1"].ToString()))
                            {
                                JArray retInfoArray = (JArray)data1JObject["data1"];
                                foreach (JToken itemJToken in retInfoArray)
                                {
                                    JObject parItem = (JObject)itemJToken;
                                    salePayWayInfo spInfo = new salePayWayInfo();
                                    if (parItem["PayID"] != null && !string.IsNullOrWhiteSpace(parItem["PayID"].ToString()))
                                    {
                                        spInfo.PayID = parItem["PayID"].ToObject<int>();
                                    }
                                    if (parItem["PayName"] != null)
                                    {
                                        spInfo.PayName = parItem["PayName"].ToString();
                                    }
                                    if (parItem["PayAmt"] != null && !string.IsNullOrWhiteSpace(parItem["PayAmt"].ToString()))
                                    {
                                        spInfo.PayAmt = parItem["PayAmt"].ToObject<decimal>();
                                    }
                                    // In the summary reply the amount for RRAmt comes from the key
                                    // NumRRAmt, not RRAmt as in the detail query.
                                    if (parItem["NumRRAmt"] != null && !string.IsNullOrWhiteSpace(parItem["NumRRAmt"].ToString()))
                                    {
                                        spInfo.RRAmt = parItem["NumRRAmt"].ToObject<decimal>();
                                    }
                                    rechargePayList.Add(spInfo);
                                }
                            }

                            if (data1JObject["data2"] != null && !string.IsNullOrWhiteSpace(data1JObject["data2"].ToString()))
                            {
                                JArray retInfoArray = (JArray)data1JObject["data2"];
                                foreach (JToken itemJToken in retInfoArray)
                                {
                                    JObject parItem = (JObject)itemJToken;
                                    salePayWayInfo spInfo = new salePayWayInfo();
                                    if (parItem["PayID"] != null && !string.IsNullOrWhiteSpace(parItem["PayID"].ToString()))
                                    {
                                        spInfo.PayID = parItem["PayID"].ToObject<int>();
                                    }
                                    if (parItem["PayName"] != null)
                                    {
                                        spInfo.PayName = parItem["PayName"].ToString();
                                    }
                                    if (parItem["PayAmt"] != null && !string.IsNullOrWhiteSpace(parItem["PayAmt"].ToString()))
                                    {
                                        spInfo.PayAmt = parItem["PayAmt"].ToObject<decimal>();
                                    }
                                    if (parItem["NumRRAmt"] != null && !string.IsNullOrWhiteSpace(parItem["NumRRAmt"].ToString()))
                                    {
                                        spInfo.RRAmt = parItem["NumRRAmt"].ToObject<decimal>();
                                    }
                                    extraPayList.Add(spInfo);
                                }
                            }

                            if (data1JObject["data3"] != null && !string.IsNullOrWhiteSpace(data1JObject["data3"].ToString()))
                            {
                                JArray retInfoArray = (JArray)data1JObject["data3"];
                                foreach (JToken itemJToken in retInfoArray)
                                {
                                    JObject parItem = (JObject)itemJToken;
                                    salePayWayInfo spInfo = new salePayWayInfo();
                                    if (parItem["PayID"] != null && !string.IsNullOrWhiteSpace(parItem["PayID"].ToString()))
                                    {
                                        spInfo.PayID = parItem["PayID"].ToObject<int>();
                                    }
                                    if (parItem["PayName"] != null)
                                    {
                                        spInfo.PayName = parItem["PayName"].ToString();
                                    }
                                    if (parItem["PayAmt"] != null && !string.IsNullOrWhiteSpace(parItem["PayAmt"].ToString()))
                                    {
                                        spInfo.PayAmt = parItem["PayAmt"].ToObject<decimal>();
                                    }
                                    if (parItem["NumRRAmt"] != null && !string.IsNullOrWhiteSpace(parItem["NumRRAmt"].ToString()))
                                    {
                                        spInfo.RRAmt = parItem["NumRRAmt"].ToObject<decimal>();
                                    }
                                    depositPayList.Add(spInfo);
                                }
                            }
                        }
                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("销售付款明细查询异常：" + ex.Message);
            }
        }

        /// <summary>
        /// When the main window reports offline, this returns a failed result at once, without a
        /// request. The lists in the result are always non-null: empty unless the server sent data.
        /// </summary>
        public static BusinessResult QuerySaleRefund(string minDate, string maxDate, string operCode)
        {
            if (!GlobalData.main.IsOnLine)
            {
                return new BusinessResult(false, "");
            }
            string errString = "";
            bool success = false;
            List<queryRefundinfo> refundList = new List<queryRefundinfo>();
            List<queryRefundinfo> retireRefundList = new List<queryRefundinfo>();

            try
            {
                // The operator code here is "_" followed by the user code, with no device part,
                // unlike the two sale payment queries.
                string opercode = "_" + BaseService.GetLoginUserCode();
                if (!string.IsNullOrWhiteSpace(operCode))
                {
                    opercode = "_" + operCode;
                }
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("mindate", minDate);
                data.Add("maxdate", maxDate);
                data.Add("opercode", opercode);
                String jsonsend = Constants.SERVER_URL + "/statistics/SaleRefund";
                string retstr = ClientSynRequest.CyHttpRequest(jsonsend, data, 0);
                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        // success becomes true as soon as the server reports success, even if both
                        // lists come back empty.
                        success = true;
                        if (resultJObject["data"] != null && !string.IsNullOrWhiteSpace(resultJObject["data"].ToString()))
                        {
                            // Each array is deserialized straight into queryRefundinfo objects by
                            // property name, not mapped key by key as in the payment queries.
                            refundList = JsonConvert.DeserializeObject<List<queryRefundinfo>>(resultJObject["data"].ToString());
                        }
                        if (resultJObject["data2"] != null && !string.IsNullOrWhiteSpace(resultJObject["data2"].ToString()))
                        {
                            retireRefundList = JsonConvert.DeserializeObject<List<queryRefundinfo>>(resultJObject["data2"].ToString());
                        }
                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("会员退单查询失败：" + ex.Message);
            }
            return new BusinessResult(success, errString, refundList, retireRefundList);
        }
        /// <summary>
        /// Returns the raw reply text only when the server reports success, and "" otherwise, so
        /// the caller parses the JSON again itself. Failures here raise no RequestError dialog.
        /// </summary>
        public static string QuerySaleRefundBill(queryInfo query, string payStr = null)
        {
            string ret = "";

            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("mindate", query.MinDate);
                data.Add("maxdate", query.MaxDate);
                data.Add("Note", query.Note);
                data.Add("Note2", query.Note2);
                data.Add("SummaryFlag", query.SummaryFlag.ToString());
                // paystr and operid are optional and are left out of the request when blank or not
                // positive.
                if (!string.IsNullOrWhiteSpace(payStr))
                {
                    data.Add("paystr", payStr);
                }
                if (query.OperID > 0)
                {
                    data.Add("operid", query.OperID.ToString());
                }


                string jsonsend = Constants.SERVER_URL + "/statistics/SaleRefundBill";
                string retstr = ClientSynRequest.CyHttpRequest(jsonsend, data, 0);
                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        ret = retstr;
                    }
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("会员退单查询(单据)失败：" + ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// Sends the whole member object as JSON in one "entity" field. The recharge log entry is
        /// prepared only when the consumption or recharge amount is positive.
        /// </summary>
        public static int RechargeMember(memberInfo m)
        {
            int iret = -1;
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                string strJsonMember = JsonConvert.SerializeObject(m);
                data.Add("entity", strJsonMember);
                string str = "cardno:" + m.CardNo + ",消费金额:" + m.AppAmt.ToString() + ",充值金额:" + m.RechargeAmt.ToString();
                systemLogInfo ssLogInfo = null;
                if (m.AppAmt > 0 || m.RechargeAmt > 0)
                {
                    ssLogInfo = new systemLogInfo(EnumSystemLogType.MemberRecharge, str);
                }

                string jsonsend = Constants.SERVER_URL + "/member/RechargeMember";
                string retstr = ClientSynRequest.CyHttpRequest(jsonsend, data, 0);
                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        JObject entityJObject = (JObject)resultJObject["retinfo"];
                        // A success reply without retinfo still returns -1, but the log entry
                        // below is written in either case. With retinfo, the new ID and balance
                        // are copied onto m. The local store is not updated here.
                        if (entityJObject != null)
                        {
                            iret = 1;
                            if (entityJObject["ID"] != null)
                            {
                                m.ID = entityJObject["ID"].ToObject<int>();
                            }
                            if (entityJObject["NowMoney"] != null && !string.IsNullOrEmpty(entityJObject["NowMoney"].ToString()))
                            {
                                m.NowMoney = entityJObject["NowMoney"].ToObject<decimal>();
                            }
                        }

                        if (ssLogInfo != null)
                        {
                            DbService.InsertSystemLog(ssLogInfo);
                        }

                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);
                    }
                }
            }
            catch (Exception exx)
            {
                NotesController.NotesToFile("会员充值异常：" + exx.Message);
            }
            return iret;
        }


        /// <summary>
        /// A null list returns -1 without any request. Otherwise the list is cleared first, so on
        /// failure the caller sees an empty list.
        /// </summary>
        public static int BatchAddMember(memberBatchAddInfo batchInfo, List<memberInfo> list)
        {
            int iret = -1;
            if (list == null)
            {
                return iret;
            }
            list.Clear();
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();

                data.Add("typeid", batchInfo.TypeID.ToString());
                data.Add("cardstatus", batchInfo.CardStatus.ToString());
                data.Add("cardprll", batchInfo.Prefix);
                data.Add("minno", batchInfo.Start.ToString());
                data.Add("maxno", batchInfo.End.ToString());
                // The server gets the number of characters after the prefix, not the total card
                // length. For example, Length 10 with Prefix "VIP" sends "7". A null Prefix throws
                // here, and the catch below turns that into -1.
                data.Add("cardlength", (batchInfo.Length - batchInfo.Prefix.Length).ToString());
                data.Add("filterno", batchInfo.FilterString);




                string jsonsend = Constants.SERVER_URL + "/member/AddMemberBalance";
                string retstr = ClientSynRequest.CyHttpRequest(jsonsend, data, 0);

                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        iret = 1;
                        // Each returned member has UpdateTime reset to default(DateTime) before it
                        // is handed back. Nothing is saved to the local store by this method.
                        JArray entityJArray = (JArray)resultJObject["rows"];
                        foreach (JToken itemJToken in entityJArray)
                        {
                            JObject parItem = (JObject)itemJToken;
                            memberInfo minfo = new memberInfo(parItem);
                            minfo.UpdateTime = default(DateTime);
                            list.Add(minfo);
                        }
                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);
                    }

                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("批量新增会员异常：" + ex.Message);
            }
            return iret;
        }

        /// <summary>
        /// Sends the member as JSON. Success needs a non-null retinfo; only the ID from the server
        /// is copied back onto m, and nothing is saved locally.
        /// </summary>
        public static int NewMemberInfo(memberInfo m)
        {
            int iret = -1;
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();

                string strJsonMember = JsonConvert.SerializeObject(m);
                data.Add("entity", strJsonMember);
                string jsonsend = Constants.SERVER_URL + "/member/NewMemberInfo";

                string retstr = ClientSynRequest.CyHttpRequest(jsonsend, data, 0);
                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        JObject entityJObject = (JObject)resultJObject["retinfo"];
                        if (entityJObject != null)
                        {
                            iret = 1;
                            if (entityJObject["ID"] != null)
                            {
                                m.ID = entityJObject["ID"].ToObject<int>();
                            }
                        }
                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("新增会员异常：" + ex.Message);
            }
            return iret;
        }

        /// <summary>
        /// Only Status and CardStatus are taken from the server's record. The caller's own object,
        /// with its other fields as they were, is what gets saved to the local store.
        /// </summary>
        public static int LockMember(memberInfo member)
        {
            int iret = -1;
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("ID", member.ID.ToString());
                data.Add("CardNo", member.CardNo);

                string jsonsend = Constants.SERVER_URL + "/member/LockMember";
                string retstr = ClientSynRequest.CyHttpRequest(jsonsend, data, 0);
                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        iret = 1;
                        JObject entityJObject = (JObject)resultJObject["retinfo"];
                        memberInfo minfo = new memberInfo(entityJObject);
                        member.Status = minfo.Status;
                        member.CardStatus = minfo.CardStatus;
                        DbService.UpdateMemberInfo(member);
                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("会员批量临时离店异常：" + ex.Message);
            }
            return iret;
        }

        /// <summary>
        /// As LockMember, but only Status is copied from the server's record before the caller's
        /// object is saved locally.
        /// </summary>
        public static int RemoveMember(memberInfo member)
        {
            int iret = -1;
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("ID", member.ID.ToString());
                data.Add("CardNo", member.CardNo);

                string jsonsend = Constants.SERVER_URL + "/member/RemoveMember";
                string retstr = ClientSynRequest.CyHttpRequest(jsonsend, data, 0);
                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        iret = 1;
                        JObject entityJObject = (JObject)resultJObject["retinfo"];
                        memberInfo minfo = new memberInfo(entityJObject);
                        member.Status = minfo.Status;
                        DbService.UpdateMemberInfo(member);
                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);

                    }
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("会员批量离店异常：" + ex.Message);
            }
            return iret;
        }

        /// <summary>
        /// Appends to members without clearing it, so calling twice with the same list collects
        /// both results. Returns true on server success even when nothing is added.
        /// </summary>
        public static bool QueryStockList(String startNo, String endNo, List<memberInfo> members)
        {
            bool success = false;
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("startno", startNo);
                data.Add("endno", endNo);
                string jsonsend = Constants.SERVER_URL + "/member/stocklist";
                string retstr = ClientSynRequest.CyHttpRequest(jsonsend, data, 0);
                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        success = true;
                        JArray memberArray = (JArray)resultJObject["data"];
                        foreach (JToken itemJToken in memberArray)
                        {
                            JObject parItem = (JObject)itemJToken;
                            memberInfo minfo = new memberInfo(parItem);
                            members.Add(minfo);
                        }
                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("注册卡消库存查询异常：" + ex.Message);
            }
            return success;
        }

        /// <summary>
        /// Looks a card up on the server and fills minfo. When several cards match, each is saved
        /// locally and the user picks one in a dialog. Returns true when the server reports
        /// success, including when nothing matched or the user cancelled; minfo is then left
        /// unchanged.
        /// </summary>
        public static bool QueryMemberInfo(string cardno, string inputserial, memberInfo minfo)
        {
            bool success = false;
            List<memberInfo> matches = new List<memberInfo>();
            bool hasSeveralMatches = false;
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                // A non-blank serial other than "0" replaces the card number as the lookup key.
                if (!string.IsNullOrWhiteSpace(inputserial) && inputserial != "0")
                {
                    cardno = inputserial;
                }
                data.Add("cardno", cardno);

                string jsonsend = Constants.SERVER_URL + "/member/memberlist";
                string retstr = ClientSynRequest.CyHttpRequest(jsonsend, data, 10);
                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        success = true;
                        JArray memberArray = (JArray)resultJObject["data"];
                        NotesController.NotesToFile("会员查询cardno:" + cardno + "查询结果:" + memberArray.ToString());
                        // With more than one result, each entry that has an ID is mapped into its
                        // own new object, saved locally and given a Seq number starting at 1, for
                        // the selection dialog below. Entries without an ID are skipped and do not
                        // use up a number.
                        if (memberArray.Count > 1)
                        {
                            //多个卡号弹出同手机会员查询窗口
                            hasSeveralMatches = true;
                            int i = 1;
                            foreach (JToken itemJToken in memberArray)
                            {
                                JObject parItem = (JObject)itemJToken;

                                if (parItem["ID"] != null)
                                {
                                    memberInfo match = new memberInfo();
                                    FillMemberInfo(parItem, match);
                                    DbService.UpdateMemberInfo(match);
                                    match.Seq = i;
                                    matches.Add(match);
                                    i += 1;
                                }
                            }
                        }
                        else
                        {
                            // With zero or one result, the entry is mapped straight into minfo and
                            // saved. With zero results the loop does nothing and minfo keeps its
                            // old values.
                            foreach (JToken itemJToken in memberArray)
                            {
                                JObject parItem = (JObject)itemJToken;

                                if (parItem["ID"] != null)
                                {
                                    FillMemberInfo(parItem, minfo);
                                    DbService.UpdateMemberInfo(minfo);
                                }
                            }
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("查询会员信息异常：" + ex.Message);
            }

            // This part runs after the try block, so an exception from the dialog or the copy is
            // not caught here. When several entries came back but only one had an ID, that one is
            // copied without a dialog.
            if (hasSeveralMatches && matches.Count > 0)
            {
                if (matches.Count > 1)
                {
                    MemberSelect memberSel = new MemberSelect(matches);
                    bool? result = memberSel.ShowDialog();
                    // Only an explicit OK (true) with a selected member leads to a copy. Cancel or
                    // closing the dialog leaves minfo as it was.
                    if (result == true)
                    {
                        if (memberSel.selectMemberInfo != null)
                        {
                            minfo.CopyModel(minfo, memberSel.selectMemberInfo);
                        }
                    }
                }
                else
                {
                    minfo.CopyModel(minfo, matches[0]);
                }

            }

            return success;
        }

        /// <summary>
        /// Sends the key fields separately and also the whole member as JSON. On success only
        /// CardStatus and NowMoney are copied back onto m, and nothing is saved locally. The log
        /// entry is written only when the consumption or recharge amount is positive.
        /// </summary>
        public static int MemberRecharge(memberInfo m)
        {
            int iret = -1;
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                string strJsonMember = JsonConvert.SerializeObject(m);
                data.Add("ID", m.ID.ToString());
                data.Add("CardNo", m.CardNo);
                data.Add("rfid", m.rfid);
                data.Add("PayID", m.PayID.ToString());
                data.Add("BillNo", m.BillNo);
                data.Add("AppAmt", m.AppAmt.ToString());
                data.Add("RechargeAmt", m.RechargeAmt.ToString());
                data.Add("entity", strJsonMember);
                string str = "cardno:" + m.CardNo + ",消费金额:" + m.AppAmt.ToString() + ",充值金额:" + m.RechargeAmt.ToString();
                systemLogInfo ssLogInfo = null;
                if (m.AppAmt > 0 || m.RechargeAmt > 0)
                {
                    ssLogInfo = new systemLogInfo(EnumSystemLogType.MemberRecharge, str);
                }

                string jsonsend = Constants.SERVER_URL + "/member/MemberRecharge";
                // Uses the loading-dialog variant of the request with its default arguments,
                // unlike RechargeMember.
                string retstr = ClientSynRequest.CyHttpRequestLoading(jsonsend, data);
                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        iret = 1;
                        JObject entityJObject = (JObject)resultJObject["retinfo"];
                        memberInfo minfo = new memberInfo(entityJObject);
                        m.CardStatus = minfo.CardStatus;
                        m.NowMoney = minfo.NowMoney;

                        if (ssLogInfo != null)
                        {
                            DbService.InsertSystemLog(ssLogInfo);
                        }
                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);

                    }


                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("会员充值异常：" + ex.Message);
            }
            return iret;
        }

        /// <summary>
        /// Downloads the table named below and saves each row as a memberInfo. The reply is read
        /// directly without an isSuccess check, so a reply without a "data" array ends in the catch
        /// below. An empty array leads to no database call.
        /// </summary>
        public static void DownloadMemberInfo()
        {
            try
            {
                String strTableName = "ZZClient_SysMemberType";
                String retstr = ClientSynRequest.TableDown(strTableName);

                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    JArray parTypeArray = (JArray)resultJObject["data"];
                    List<memberInfo> milist = new List<memberInfo>();
                    foreach (JToken itemJToken in parTypeArray)
                    {
                        JObject parItem = (JObject)itemJToken;
                        memberInfo minfo = new memberInfo(parItem);
                        milist.Add(minfo);
                    }
                    if (milist.Count > 0)
                        DbService.UpdateMemberInfo(milist);
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("下载会员类型信息异常:" + ex.Message);
            }
        }


        /// <summary>
        /// Same download pattern, but the rows become memberTypeInfo records. These are the local
        /// member types that GetMemberRetailPrice and FillMemberInfo later look up through
        /// DbService.GetMemberTypeInfo.
        /// </summary>
        public static void DownloadMemberTypeInfo()
        {
            try
            {
                String strTableName = "ZZClient_SysMemberType1";
                String retstr = ClientSynRequest.TableDown(strTableName);

                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    JArray parTypeArray = (JArray)resultJObject["data"];
                    List<memberTypeInfo> milist = new List<memberTypeInfo>();
                    foreach (JToken itemJToken in parTypeArray)
                    {
                        JObject parItem = (JObject)itemJToken;
                        memberTypeInfo minfo = new memberTypeInfo(parItem);
                        milist.Add(minfo);
                    }
                    if (milist.Count > 0)
                        DbService.UpdateMemberTypeInfo(milist);
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("下载会员类型信息异常:" + ex.Message);
            }
        }

        /// <summary>
        /// Asks the server for the points value of an amount. The "result" key wins when present.
        /// Otherwise "allowance" above 0 gives 0 and 0 or below gives -1; with neither key the
        /// result stays 0. A return of 0 can therefore mean a result of 0, a positive allowance or
        /// a failed request.
        /// </summary>
        public static decimal ChangeToIntegral(long sid, decimal amount)
        {
            decimal ret;
            ret = 0;
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("sid", sid.ToString());
                data.Add("amount", amount.ToString());
                String jsonsend = Constants.SERVER_URL + "/member/ChangToIntegral";
                string retstr = ClientSynRequest.CyHttpRequest(jsonsend, data, 10);
                if (!String.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        JObject entityJObject = (JObject)resultJObject["retinfo"];
                        // If the reply has no retinfo object, indexing it throws, and the catch
                        // below logs the exception and leaves the result at 0.
                        if (entityJObject["result"] != null && !string.IsNullOrWhiteSpace(entityJObject["result"].ToString()))
                        {
                            ret = entityJObject["result"].ToObject<decimal>();
                        }
                        else if (entityJObject["allowance"] != null && !string.IsNullOrWhiteSpace(entityJObject["allowance"].ToString()))
                        {
                            int allowance = entityJObject["allowance"].ToObject<int>();
                            if (allowance > 0)
                            {
                                ret = 0;
                            }
                            else
                            {
                                ret = -1;
                            }
                        }
                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("换购积分产品异常：" + ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// Sends only the member ID and card number. The flag argument is not sent. On success the
        /// returned record is saved locally, and the caller's object is not changed.
        /// </summary>
        public static int ResetMemberPassword(memberInfo member, int flag)
        {
            int ret = -1;
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("ID", member.ID.ToString());
                data.Add("CardNo", member.CardNo);
                String jsonsend = Constants.SERVER_URL + "/member/resetmemberpwd";
                string retstr = ClientSynRequest.CyHttpRequestLoading(jsonsend, data);

                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        ret = 1;
                        JObject entityJObject = (JObject)resultJObject["retinfo"];
                        memberInfo minfo = new memberInfo(entityJObject);
                        DbService.UpdateMemberInfo(minfo);
                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("初始化改密码：" + ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// Sends the points amount and remark. On success NowMoney from the reply is copied onto
        /// member and the whole returned record is saved locally.
        /// </summary>
        public static int ReductionIntegral(memberInfo member, int integral, string remark)
        {
            int iret = -1;
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("ID", member.ID.ToString());
                data.Add("CardNo", member.CardNo);
                data.Add("integral", integral.ToString());
                data.Add("remark", remark);
                String jsonsend = Constants.SERVER_URL + "/member/ReductionIntegral";
                string retstr = ClientSynRequest.CyHttpRequest(jsonsend, data, 0);

                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        iret = 1;
                        JObject entityJObject = (JObject)resultJObject["retinfo"];

                        memberInfo minfo = new memberInfo(entityJObject);
                        member.NowMoney = minfo.NowMoney;
                        DbService.UpdateMemberInfo(minfo);
                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("会员换购积分异常：" + ex.Message);
            }
            return iret;
        }

        /// <summary>
        /// The card name comes from the member object, while the mobile number and address come
        /// from the arguments. The caller's object is not updated; only the local store gets the
        /// server's version.
        /// </summary>
        public static int UpdateMemberBase(memberInfo member, string mobile, string address)
        {
            int iret = -1;
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("ID", member.ID.ToString());
                data.Add("CardName", member.CardName);
                data.Add("Mobile", mobile);
                data.Add("Address", address);

                String jsonsend = Constants.SERVER_URL + "/member/MemberBase";
                string retstr = ClientSynRequest.CyHttpRequestLoading(jsonsend, data);

                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        iret = 1;
                        JObject entityJObject = (JObject)resultJObject["retinfo"];
                        memberInfo minfo = new memberInfo(entityJObject);
                        DbService.UpdateMemberInfo(minfo);
                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("修改会员资料：" + ex.Message);
            }
            return iret;
        }

        /// <summary>
        /// Opens cards by batch number and batch password. On success the returned record is saved
        /// locally. Returns 1 on success and -1 otherwise.
        /// </summary>
        public static int BatchOpenMember(String cardNo, String batchNo, String batchPwd)
        {
            int iret = -1;
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("cardno", cardNo);
                data.Add("batchno", batchNo);
                data.Add("batchpwd", batchPwd);
                string jsonsend = Constants.SERVER_URL + "/member/batchopen";

                string retstr = ClientSynRequest.CyHttpRequest(jsonsend, data, 0);
                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        iret = 1;
                        JObject entityJObject = (JObject)resultJObject["retinfo"];
                        memberInfo minfo = new memberInfo(entityJObject);
                        DbService.UpdateMemberInfo(minfo);
                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);

                    }
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("批量开通会员卡异常：" + ex.Message);
            }
            return iret;
        }

        /// <summary>
        /// Converts points to a money amount on the server. The result is read from a top-level
        /// "result" key instead of inside retinfo, and parsed with Convert.ToDecimal, which follows
        /// the current culture's number format. Returns 0 on any failure.
        /// </summary>
        public static decimal ChangeToMoney(long sid, decimal score, decimal useAmt)
        {
            decimal ret;
            ret = 0;
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();

                data.Add("sid", sid.ToString());
                data.Add("score", score.ToString());
                // The amount is rounded to 4 decimal places before it is sent. For example,
                // 12.345678 is sent as "12.3457".
                data.Add("useamt", Math.Round(useAmt, 4).ToString());//必须取到小数点4位
                String jsonsend = Constants.SERVER_URL + "/member/ChangToMoney";
                string retstr = ClientSynRequest.CyHttpRequest(jsonsend, data, 0);

                if (!String.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        if (resultJObject["result"] != null && !string.IsNullOrWhiteSpace(resultJObject["result"].ToString()))
                        {
                            ret = Convert.ToDecimal(resultJObject["result"].ToString());
                        }
                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);
                    }
                }

            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("会员积分兑换异常：" + ex.Message);
            }

            return ret;
        }

        /// <summary>
        /// Checks the local SQLite member table, not the server. The table and ID column names come
        /// from strF. Only the first row matters. A query exception is logged and gives false, and
        /// DbUtils.Close runs in finally either way.
        /// </summary>
        public static bool ExistsMember(int id)
        {
            memberInfo infos = null;
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (memberInfo pinfo in conn.Query<memberInfo>(@"select * from " + strF.str_table_name
                        + @" where " + strF.str_table_id + "=@id ", new { id = id }))
                {
                    infos = pinfo;
                    break;
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("读取会员信息异常:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            if (infos == null)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns an empty list, never null, when the request fails or the server reports an
        /// error. The error reply raises no RequestError here.
        /// </summary>
        public static List<memberGiftInfo> QueryGiftFlags(String minType)
        {
            List<memberGiftInfo> gifts = new List<memberGiftInfo>();
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("mintype", minType);

                string jsonsend = Constants.SERVER_URL + "/member/queryGiftFlags";
                string retstr = ClientSynRequest.CyHttpRequest(jsonsend, data, 0);
                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        JArray groupJArray = (JArray)resultJObject["data"];
                        foreach (JToken itemJToken in groupJArray)
                        {
                            JObject parItem = (JObject)itemJToken;
                            memberGiftInfo ghinfo = new memberGiftInfo(parItem);
                            gifts.Add(ghinfo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("查询会员储值赠送参数异常：" + ex.Message);
            }
            return gifts;
        }


        /// <summary>
        /// The whole gift list is sent as one JSON string in "gft". Success returns 1 without any
        /// local update.
        /// </summary>
        public static int UpdateMemberGiftFlags(memberInfo member, List<memberGiftInfo> gifts)
        {
            int iret = -1;
            try
            {
                string strGifts = JsonConvert.SerializeObject(gifts);
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("ID", member.ID.ToString());
                data.Add("CardNo", member.CardNo);
                data.Add("gft", strGifts);
                String jsonsend = Constants.SERVER_URL + "/member/MemberGiftFlags";
                string retstr = ClientSynRequest.CyHttpRequestLoading(jsonsend, data);

                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        iret = 1;
                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("修改会员储值赠送参数错误" + ex.Message);
            }

            return iret;
        }

        /// <summary>
        /// Uses the same ChangToIntegral endpoint as ChangeToIntegral, but with the member ID and
        /// pwd instead of sid and amount. Only "result" inside retinfo is read; allowance is not
        /// checked. Returns 0 when there is no result or on failure.
        /// </summary>
        public static decimal QueryMemberIntegral(memberInfo member, int pwd)
        {
            decimal retDec;
            retDec = 0;

            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("ID", member.ID.ToString());
                data.Add("pwd", pwd.ToString());


                String jsonsend = Constants.SERVER_URL + "/member/ChangToIntegral";
                string retstr = ClientSynRequest.CyHttpRequest(jsonsend, data, 0);

                if (!String.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        JObject entityJObject = (JObject)resultJObject["retinfo"];

                        if (entityJObject["result"] != null && !string.IsNullOrWhiteSpace(entityJObject["result"].ToString()))
                        {

                            retDec = entityJObject["result"].ToObject<decimal>();
                        }
                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {

                NotesController.NotesToFile("会员积分查询异常：" + ex.Message);
            }
            return retDec;
        }

        /// <summary>
        /// Starts from 0 rather than -1, so a failure here returns 0, unlike most methods in this
        /// class. The decimal pwd is sent in its ToString form.
        /// </summary>
        public static int SetMemberPassword(memberInfo member, int pwdIndex, decimal pwd)
        {
            int iret = 0;
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("ID", member.ID.ToString());
                data.Add("CardNo", member.CardNo);
                data.Add("PwdIndex", pwdIndex.ToString());
                data.Add("pwd", pwd.ToString());


                string jsonsend = Constants.SERVER_URL + "/member/MemberPwd";
                string retstr = ClientSynRequest.CyHttpRequestLoading(jsonsend, data);

                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {

                        iret = 1;
                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("设置会员密码异常：" + ex.Message);
            }
            return iret;
        }

        /// <summary>
        /// Parses the reply with ClientSynRequest.JsonSeriSetting rather than default settings.
        /// Returns an empty list on failure, and an error reply is not shown to the user.
        /// </summary>
        public static List<memberInfo> QueryMemberBirthList(String sp, String dispenserName)
        {
            List<memberInfo> members = new List<memberInfo>();
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("sp", sp);
                data.Add("dispensername", dispenserName);

                string jsonsend = Constants.SERVER_URL + "/member/MemberBirthList";
                string retstr = ClientSynRequest.CyHttpRequestLoading(jsonsend, data);

                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr, ClientSynRequest.JsonSeriSetting);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {

                        if (resultJObject["data"] != null && !string.IsNullOrWhiteSpace(resultJObject["data"].ToString()))
                        {
                            JArray groupJArray = (JArray)resultJObject["data"];
                            foreach (JToken itemJToken in groupJArray)
                            {
                                JObject parItem = (JObject)itemJToken;
                                memberInfo minfo = new memberInfo(parItem);
                                members.Add(minfo);
                            }

                        }
                    }


                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("会员生日查询异常：" + ex.Message);
            }

            return members;
        }

        /// <summary>
        /// Sends one row per member plus the totals. After server success it raises the members'
        /// local balances in one of two ways chosen by sp, then writes the log entry. The local
        /// update methods catch their own errors, so the log is written even if a local update
        /// fails.
        /// </summary>
        public static int BatchOperateMember(List<memberInfo> members, decimal receiveAmt, decimal otherAmt, paywayInfo payway, int sp)
        {
            int iret = -1;
            try
            {
                List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
                foreach (memberInfo minfo in members)
                {
                    Dictionary<string, string> idict = new Dictionary<string, string>();
                    idict.Add("ID", minfo.ID.ToString());
                    idict.Add("CardNo", minfo.CardNo);
                    idict.Add("RechargeAmt", minfo.RechargeAmt.ToString());
                    // Each row's ReceiveAmt is the member's recharge plus gift amount. For
                    // example, RechargeAmt 100 and giveamt 20 send "120".
                    idict.Add("ReceiveAmt", (minfo.RechargeAmt + minfo.giveamt).ToString());


                    rows.Add(idict);
                }

                // paymentamt is receiveAmt plus otherAmt. For example, 50 and 10 send "60".
                var data = new Dictionary<string, string>()
                {
                    {"entityrows" ,JsonConvert.SerializeObject(rows)},//审核会员卡数据JSON威
                    {"payid" ,payway.ID.ToString()},//付款方式
                    {"receiveamt" ,receiveAmt.ToString()},//实收金额
                    {"paymentamt" ,(receiveAmt+otherAmt).ToString()},//应收金额
                    {"shortkey" ,payway.ShortKey},//快捷键
                    {"sp" ,sp.ToString()}//批量会员处理业务类型(会员充值、金额补收)
                };

                string logstr = "批量会员处理:会员金额补收 实收金额为：" + receiveAmt.ToString() + "总从实收金额为" + otherAmt.ToString();
                systemLogInfo ssLogInfo = new systemLogInfo(EnumSystemLogType.MemberRecharge, logstr);
                String jsonsend = Constants.SERVER_URL + "/member/Batch_Operate_Mem";
                string retstr = ClientSynRequest.CyHttpRequestLoading(jsonsend, data);
                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        iret = 1;
                        // With sp 2, each member's local balance goes up by that member's own
                        // recharge plus gift amount. With any other sp, every member goes up by
                        // the same batch total. For example, two members with receiveAmt 50 and
                        // otherAmt 10 each get +60.
                        if (sp == 2)
                        {
                            foreach (memberInfo minfo in members)
                            {
                                AddLocalMoney(minfo, minfo.RechargeAmt + minfo.giveamt);
                            }
                        }
                        else
                        {
                            AddLocalMoneyBatch(members, (receiveAmt + otherAmt));
                        }

                        DbService.InsertSystemLog(ssLogInfo);
                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);

                    }
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("审核会员充值修改记录本地错误：" + ex.Message);
            }
            return iret;
        }

        /// <summary>
        /// Adds the same amount to each listed member's local balance column with one parameterized
        /// UPDATE per member over one connection. The updates are not in a transaction, so an
        /// exception stops the loop and earlier updates stay applied. The connection is closed in
        /// finally.
        /// </summary>
        public static void AddLocalMoneyBatch(List<memberInfo> members, decimal money)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (memberInfo amb in members)
                {
                    conn.Query(@"update " + strF.str_table_name + @" set " + strF.str_table_myMoney + @"=" + strF.str_table_myMoney + @" + @rcmoney" +
                    @" where " + strF.str_table_id + "=@mid", new { mid = amb.ID, rcmoney = money });
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("批量会员充值修改本地错误：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// Single-member form of the local balance increase, adding money to the stored value, not
        /// setting it. Each call opens and closes the connection, including when BatchOperateMember
        /// calls it in a loop.
        /// </summary>
        public static void AddLocalMoney(memberInfo member, decimal money)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                conn.Query(@"update " + strF.str_table_name + @" set " + strF.str_table_myMoney + @"=" + strF.str_table_myMoney + @" + @rcmoney" +
                    @" where " + strF.str_table_id + "=@mid", new { mid = member.ID, rcmoney = money });
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("会员充值修改本地错误：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// Sends each member's current balance negated as both received and payment amounts, with
        /// sp fixed at "3". After success the local balances are set to 0. The NowMoney values on
        /// the member objects are not changed.
        /// </summary>
        public static int BatchReturnBalance(List<memberInfo> members, paywayInfo payway)
        {
            int iret = -1;
            try
            {
                List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
                foreach (memberInfo amb in members)
                {
                    Dictionary<string, string> idict = new Dictionary<string, string>();
                    idict.Add("ID", amb.ID.ToString());
                    idict.Add("CardNo", amb.CardNo);
                    // For example, NowMoney 35.5 sends "-35.5" for both amounts.
                    idict.Add("receiveamt", (amb.NowMoney * -1).ToString());
                    idict.Add("paymentamt", (amb.NowMoney * -1).ToString());
                    rows.Add(idict);
                }

                var data = new Dictionary<string, string>()
                {
                    {"entityrows" ,JsonConvert.SerializeObject(rows)},//审核会员卡数据JSON威
                    {"payid" ,payway.ID.ToString()},//付款方式
                    {"sp" ,"3"}//批量会员处理业务类型(会员充值、金额补收)
                };

                string logstr = "批量会员处理:会员余额返款";
                systemLogInfo ssLogInfo = new systemLogInfo(EnumSystemLogType.MemberRecharge, logstr);
                String jsonsend = Constants.SERVER_URL + "/member/Batch_Operate_Mem";
                string retstr = ClientSynRequest.CyHttpRequestLoading(jsonsend, data);
                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        iret = 1;
                        ClearLocalMoney(members);
                        DbService.InsertSystemLog(ssLogInfo);
                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);

                    }
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("会员退余额修改本地错误：" + ex.Message);
            }
            return iret;
        }


        /// <summary>
        /// Sets the local balance column to 0 for each member, one UPDATE per member over one
        /// connection. As in AddLocalMoneyBatch, an exception stops the loop and earlier rows keep
        /// their new value.
        /// </summary>
        public static void ClearLocalMoney(List<memberInfo> members)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (memberInfo amb in members)
                {


                    conn.Query(@"update " + strF.str_table_name + @" set " + strF.str_table_myMoney + @"=0" +
                  @" where " + strF.str_table_id + "=@mid", new { mid = amb.ID });
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("会员退余额修改本地错误：" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// Wraps one ID and card number pair in a single-element entityrows array, the same row
        /// format the batch endpoints use. The member ID is sent exactly as the caller's string.
        /// Returns 1 on success and -1 otherwise, with no local update.
        /// </summary>
        public static int AuditMemberBalance(String cardNo, String memberId)
        {
            int iret = -1;
            try
            {
                Dictionary<string, string> data01 = new Dictionary<string, string>();
                data01.Add("ID", memberId);
                data01.Add("CardNo", cardNo);

                List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
                rows.Add(data01);

                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("entityrows", JsonConvert.SerializeObject(rows));


                string jsonsend = Constants.SERVER_URL + "/member/AuditMemBalance";

                string retstr = ClientSynRequest.CyHttpRequest(jsonsend, data, 0);

                if (!string.IsNullOrWhiteSpace(retstr))
                {
                    JObject resultJObject = (JObject)JsonConvert.DeserializeObject(retstr);
                    if (ClientSynRequest.isSuccess(resultJObject))
                    {
                        iret = 1;
                    }
                    else
                    {
                        ClientSynRequest.RequestError(jsonsend, resultJObject["errorinfo"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                NotesController.NotesToFile("会员充值审核错误：" + ex.Message);
            }
            return iret;
        }
    }
}
