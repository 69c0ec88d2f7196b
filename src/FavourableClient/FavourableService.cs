/*
 * Looks up a coupon ticket by its code on the server, and records one ticket's use against a sales
 * order. Both methods post form parameters through ClientSynRequest to a URL built from
 * Constants.SERVER_URL, parse the reply as a JObject and test it with ClientSynRequest.isSuccess.
 * On failure they pass the server's "message" to ClientSynRequest.RequestError. Exceptions are
 * caught and logged through LogHelper.NotesToFile instead of being rethrown, so callers only see
 * null from Query or -1 from SubmitFavourableUse.
 */
using ZalroDex;
using ZalroDex.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace FavourableClient
{
    class FavourableService
    {
        /// <summary>
        /// 查询优惠券信息
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static favourableInfo Query(String number)
        {
            favourableInfo favourable = null;
            // When offline, Query returns without contacting the server, giving the same null a
            // caller gets for a failed or unsuccessful request.
            if (!AppContext.CurrentSession.MainWindow.IsOnLine)
            {
                return null;
            }
            try
            {
                Dictionary<String, String> param = new Dictionary<string, string>();
                param.Add("ticketNumber", number);

                String url = Constants.SERVER_URL + "/api/findTicketByCodes";

                String result = ClientSynRequest.CyHttpRequest(url, param, 0);

                if (!string.IsNullOrWhiteSpace(result))
                {
                    // The cast expects a top-level JSON object; an array or invalid text throws
                    // into the catch below, and null is returned.
                    JObject rb = (JObject)JsonConvert.DeserializeObject(result);

                    if (ClientSynRequest.isSuccess(rb))
                    {
                        //返回数据部分
                        JObject data = (JObject)rb["data"];
                        // favourable is assigned before the member step, so an exception thrown
                        // after this point is only logged and the ticket is still returned.
                        favourable = new favourableInfo(data);

                        // Member data is optional: a missing or whitespace-only "member" leaves
                        // MemberInfo unset.
                        if (rb["member"] != null && !string.IsNullOrWhiteSpace(rb["member"].ToString()))
                        {
                            favourable.MemberInfo = new memberInfo();
                            ZalroDex.Service.MemberService.GetMember((JObject)rb["member"], favourable.MemberInfo); 
                        }
                    }
                    else
                    {
                        // The unsuccessful path leaves favourable null.
                        ClientSynRequest.RequestError(url,rb["message"].ToString(),true);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("查询优惠券发生错误:" + ex.Message);
            }


            return favourable;
        }

        /// <summary>
        /// 核销优惠券
        /// </summary>
        /// <param name="number">优惠券编码</param>
        /// <param name="paySum">使用金额</param>
        /// <param name="orderID">销售单号</param>
        public static int SubmitFavourableUse(string number, decimal paySum, string orderID)
        {
            // The method returns -1 for an offline-independent failure of any kind, including an
            // empty reply, and returns 1 only when isSuccess accepts the response.
            int result = -1;
            try
            {
                Dictionary<String, String> param0 = new Dictionary<string, string>();
                param0.Add("ticketNumber", number);
                // decimal.ToString uses the current culture, so the decimal separator sent follows
                // the machine's settings.
                param0.Add("useSum", paySum.ToString());
                param0.Add("orderId", orderID);

                var list = new List<Dictionary<string, string>>();
                list.Add(param0);

                // The single ticket is wrapped in a list and sent as JSON text under "list", e.g.
                // [{"ticketNumber":"A1","useSum":"12.5","orderId":"S9"}].
                string Strjson = JsonConvert.SerializeObject(list);
                Dictionary<String, String> param = new Dictionary<string, string>();
                param.Add("list", Strjson);

                String url = Constants.SERVER_URL + "/api/collectionTicket";

                LogHelper.NotesToFile("优惠单[" + number + "]提交数据：核销金额＝" + paySum.ToString() + "&销售单号＝" + orderID + "。");

                String resultData = ClientSynRequest.CyHttpRequestLoading(url, param, "优惠券核销中,请稍后……", 0);
                // A blank response is neither logged nor reported; result stays -1.
                if (!string.IsNullOrWhiteSpace(resultData))
                {
                    JObject jb = (JObject)JsonConvert.DeserializeObject(resultData);
                    if (ClientSynRequest.isSuccess(jb))
                    {
                        result = 1;
                        LogHelper.NotesToFile("优惠单[" + number + "]提交成功");
                    }
                    else
                    {
                        String message = jb["message"].ToString();
                        ClientSynRequest.RequestError(url, message, true);
                        LogHelper.NotesToFile("优惠单[" + number + "]提交失败，原因：" + message);
                    }
                }
            }
            catch(Exception ex)
            {
                LogHelper.NotesToFile("优惠单[" + number + "]提交失败，原因：" + ex.Message);
            }
            return result;
        }
    }
}
