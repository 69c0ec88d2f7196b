/*
 * Looks up and redeems coupons through the server. Query sends a coupon number and builds a
 * favourableInfo, plus member details when the reply carries them. Verify redeems one coupon
 * against a bill amount. Both send form fields through ClientSynRequest.CyHttpRequest, parse the
 * reply as a JObject and check it with isSuccess. A rejected reply goes to RequestError with its
 * retmsg, and exceptions are logged rather than rethrown, so callers see failure only through the
 * return value.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZalroDex.Entity;

namespace ZalroDex.Service
{
    class FavourableService
    {
        /// <summary>
        /// 查询优惠券信息
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static favourableInfo Query(string number)
        {
            // fi stays null unless a success reply is parsed, so an offline client, an empty reply
            // and a rejected query all give null; if an exception follows its creation, the partly
            // filled object is still returned.
            favourableInfo fi = null;
            // The offline check comes before any request, so no network call is made and nothing
            // is logged.
            if (!Program.main.IsOnLine) return null;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("fno", number);
                String url = Constants.SERVER_URL + "/favourable/query.do";
                String retData = ClientSynRequest.CyHttpRequest(url, param);
                if (!String.IsNullOrWhiteSpace(retData))
                {
                    JObject rc = (JObject)JsonConvert.DeserializeObject(retData);
                    if (ClientSynRequest.isSuccess(rc))
                    {
                        JObject jData = (JObject)rc["data"];
                        fi = new favourableInfo(jData);
                        // Member details are only attached when otherdata is present and not
                        // blank; otherwise MemberInfo keeps whatever favourableInfo gives it.
                        if (rc["otherdata"] != null && !String.IsNullOrWhiteSpace(rc["otherdata"].ToString()))
                        {
                            fi.MemberInfo = new memberInfo();
                            MemberService.GetMember((JObject)rc["otherdata"], fi.MemberInfo);
                        }
                    }
                    else
                    {
                        ClientSynRequest.RequestError(url, rc["retmsg"].ToString(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("Favoucrable Query异常:" + ex.Message);
            }
            return fi;
        }

        /// <summary>
        /// 核销优惠券
        /// </summary>
        /// <param name="fno"></param>
        /// <param name="amt"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        public static int Verify(string fno, decimal amt, string billno)
        {
            // Only a success reply changes this to 1, so an empty reply, a rejection and an
            // exception all leave -1.
            int result = -1;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("fno", fno);
                // The amount is sent as text from decimal.ToString, which follows the current
                // culture's number format.
                param.Add("amt", amt.ToString());
                param.Add("billno", billno);
                // The single coupon is wrapped in a one-item list and serialized to JSON, then
                // sent as the lone data field, e.g. [{"fno":"A1","amt":"12.50","billno":"B7"}].
                List<Dictionary<string, string>> param_list = new List<Dictionary<string, string>>();
                param_list.Add(param);
                String data = JsonConvert.SerializeObject(param_list);
                Dictionary<string, string> send_parm = new Dictionary<string, string>();
                send_parm.Add("data", data);
                var url = Constants.SERVER_URL + "/favourable/verify.do";
                Log4NetService.NotesToFile("核销优惠券【"+fno+",amt="+amt.ToString()+",billno="+billno+"】开始...");
                String retData = ClientSynRequest.CyHttpRequest(url, send_parm);
                if (!String.IsNullOrWhiteSpace(retData))
                {
                    JObject rc = (JObject)JsonConvert.DeserializeObject(retData);
                    if (ClientSynRequest.isSuccess(rc))
                    {
                        result = 1;
                        Log4NetService.NotesToFile("核销优惠券【"+fno+"】 成功！");
                    }
                    else
                    {
                        var retmsg = rc["retmsg"].ToString();
                        ClientSynRequest.RequestError(url, retmsg, true);
                        Log4NetService.NotesToFile("核销优惠券【" + fno + "】 失败,原因："+retmsg);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("核销优惠券【"+fno+"】 异常:" + ex.Message);
            }
            return result;
        }
    }
}
