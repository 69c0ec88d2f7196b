/*
 * Wraps a remote scan-to-pay gateway: terminal activation and check-in, barcode payment, QR
 * precreate, query, refund, cancel and revoke, plus parsing of a scan message and mapping a
 * payment-code prefix to a pay way. Every gateway call follows the same path: read the logged-in
 * store's terminal SN and key through BaseService, build a JSON body by hand, sign it with
 * SecurityService.Md5 over the body followed by the key, and post it through ClientSynRequest with
 * the SN and signature. Each response is unwrapped in two levels: the outer result_code must be
 * "200", and biz_response then carries its own result_code. Most calls return a PaymentResult
 * whose ResultCode ends up holding the innermost code reached, while activation and check-in
 * return a raw JObject or null. The interactive precreate shares state with the UI through
 * GlobalData.qrCodePay and GlobalData.payment, and it may call itself again or cancel the order.
 */
using ZalroDex.Entity;
using ZalroDex.Ui.Main;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace ZalroDex.Service
{
    /// <summary>
    /// 扫码支付服务
    /// </summary>
    public class PaymentService
    {
        /// <summary>
        /// 解释扫码传来的信息
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static PaymentResult ParsePayment(string msg)
        {
            // The new PaymentResult starts with Success false and every string null; only the
            // fields below are set, and nothing else in the message is validated.
            PaymentResult result = new PaymentResult();
            // Success only means that Constants.Success appears somewhere in the message, before
            // or after the order marker; it does not depend on whether the split below finds
            // anything.
            result.Success = msg.Contains(Constants.Success);
            // The split is on the literal "order=": the text before it is searched for the serial
            // marker, and the text after it becomes the order number verbatim.
            string[] arr = msg.Split(new string[] { "order=" }, StringSplitOptions.None);
            // Exactly one "order=" is required. With none (length 1) or with two or more (length 3
            // or more), both PaymentNo and OrderNo stay null.
            if (arr.Length == 2)
            {
                int index = arr[0].IndexOf(Constants.PaySerialNumber);

                if (index >= 0)
                {
                    // The substring starts at the marker itself, so PaymentNo keeps the
                    // Constants.PaySerialNumber prefix and runs to the end of the first part. For
                    // example, if arr[0] is "ok;" + marker + "789 ", PaymentNo is marker + "789 ",
                    // trailing space included.
                    result.PaymentNo = arr[0].Substring(index, arr[0].Length - index);
                }
                // Everything after "order=" is taken unchanged, including any trailing text or
                // whitespace.
                result.OrderNo = arr[1];
            }

            return result;
        }

        /// <summary>
        /// Turns a value into a quoted, escaped JSON string literal for the hand-built bodies. Null
        /// is treated as an empty string, so the body always stays well-formed JSON, e.g. a quote
        /// inside code is escaped rather than ending the string.
        /// </summary>
        private static string JsonValue(string value)
        {
            return JsonConvert.ToString(value ?? "");
        }

        /// <summary>
        /// 激活钱盆终端
        /// </summary>
        /// <param name="vendor_sn">终端SN</param>
        /// <param name="vendor_key">终端KEY</param>
        /// <param name="code">门店条码Code</param>
        /// <param name="channelcode">下游渠道ID</param>
        /// <returns>返回成功后为{"terminal_sn":"","terminal_key":""}，否则为null</returns>
        public static JObject ShowQianBaV2_activate(string vendor_sn, string vendor_key, string code,string channelcode)
        {
            //Code是门店条码Code
            string url = Constants.ShouQianBa_URI + "/v2/terminal/activate";//url
            // The body is assembled as text so that the exact string signed below is the exact
            // string posted. The signature covers these characters, so the body must not be
            // rebuilt or reformatted between signing and posting.
            StringBuilder str = new StringBuilder();
            str.Append("{");
            str.Append("\"channel_code\":" + JsonValue(channelcode) + ",");//下游渠道ID
            str.Append("\"code\":" + JsonValue(code) + ",");//门店条码Code
            // The device_id from BaseService.GetHWUniqueID is sent here and again at check-in, so
            // both requests identify the same machine.
            str.Append("\"device_id\":" + JsonValue(BaseService.GetHWUniqueID()));//设备号唯一标识
            str.Append("}");
            string requestData = str.ToString();
            // The signature input is the request body followed directly by vendor_key with no
            // separator: a body "{...}" and key "K" hash "{...}K". The key itself is never sent;
            // only vendor_sn travels with the signature.
            string sign = SecurityService.Md5(requestData + vendor_key);
            //钱盆NativeV2终端激活            
            try
            {
                // This is a plain synchronous post without the loading variant. An empty or
                // whitespace response falls through to the null return at the end.
                var responseStr = ClientSynRequest.HttpPost(url, requestData, vendor_sn, sign);
                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    //解密来自终端的数据(Code：状态码，Msg: 业务数据)
                    JObject json = (JObject)JsonConvert.DeserializeObject(responseStr);
                    // Only the outer result_code is checked here; the biz_response code is not
                    // inspected before the terminal credentials are read.
                    string code1 = json["result_code"].ToString();
                    if ("200".Equals(code1))
                    {
                        // biz_response is turned back into text and parsed again into its own
                        // JObject. A missing key makes the indexer return null, and the following
                        // ToString throws into the catch.
                        string msg = json["biz_response"].ToString();
                        JObject jmsg = (JObject)JsonConvert.DeserializeObject(msg);
                        //记录下来，以免断电后不稳：因为如果断电后两个参数会为null
                        string terminal_sn = jmsg["terminal_sn"].ToString();
                        string terminal_key = jmsg["terminal_key"].ToString();
                        if (terminal_sn == null || terminal_key == null)
                        {
                            return null;
                        }
                        // Activation chains straight into check-in with the freshly issued
                        // credentials, so a successful call makes two HTTP requests.
                        JObject resM = ShowQianBaV2_checkin(terminal_sn, terminal_key);//调用终端签到
                        // A failed check-in does not fail the activation: the caller still gets
                        // the activation biz_response, which holds terminal_sn and terminal_key
                        // for a later check-in.
                        if (resM == null)
                        {
                            return jmsg;
                        }
                        // After a successful check-in the caller receives the check-in
                        // biz_response instead, so the returned object has a different shape
                        // depending on which step succeeded.
                        return resM;
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure (network error, non-JSON text, a missing key or a failed cast) is
                // logged with the method name and becomes the null return.
                LogHelper.NotesToFile("ShowQianBaV2_activate：" + ex.ToString());
            }
            return null;
        }
        /// <summary>
        ///钱盆NativeV2终端签到
        /// </summary>
        /// <param name="terminal_sn">激活时返回的终端SN(对应V1的Vendor sn)</param>
        /// <param name="terminal_key">激活时返回的终端KEY(对应V1的Vendor key)</param>
        /// <returns></returns>
        public static JObject ShowQianBaV2_checkin(string terminal_sn, string terminal_key)
        {
            // Check-in signs with the terminal credentials issued by activation, not with the
            // vendor ones.
            string url = Constants.ShouQianBa_URI + "/v2/terminal/checkin";
            StringBuilder str = new StringBuilder();
            str.Append("{");
            str.Append("\"terminal_sn\":" + JsonValue(terminal_sn) + ",");
            str.Append("\"device_id\":" + JsonValue(BaseService.GetHWUniqueID()));
            str.Append("}");
            string body = str.ToString();
            // The signing scheme matches activation: MD5 of the body text followed directly by
            // terminal_key.
            string sign = SecurityService.Md5(body + terminal_key);
            try
            {
                // terminal_sn is passed as the sender identity together with the signature.
                var responseStr = ClientSynRequest.HttpPost(url, body, terminal_sn, sign);//post提交数据
                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    //解密来自终端的数据(Code：状态码，Msg: 业务数据)
                    JObject json = (JObject)JsonConvert.DeserializeObject(responseStr);
                    string validCode = json["result_code"].ToString();
                    // A non-200 outer code returns null without keeping error_code or
                    // result_message, so the caller cannot tell why check-in failed.
                    if (!"200".Equals(validCode))
                    {
                        return null;
                    }
                    string msg = json["biz_response"].ToString();

                    // The returned object is the inner biz_response itself, not the outer
                    // envelope.
                    JObject jmsg = (JObject)JsonConvert.DeserializeObject(msg);
                    if ((object)jmsg["access_token"].ToString() == null || (object)jmsg["access_token"].ToString() == null)
                    {
                        return null;
                    }

                    return jmsg;
                }
                // An empty or whitespace response also yields null.
                return null;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed; the caller sees only null.
                LogHelper.NotesToFile("ShowQianBaV2_checkin：" + ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// nativev2主扫
        /// </summary>
        /// <param name="client_sn">机具生成交易号</param>
        /// <param name="total_amount">总金额，单位为分</param>
        /// <param name="dynamic_id">顾客付款码</param>
        /// <param name="subject">交易标题，可以是订单的商品信息简单描述</param>
        /// <param name="payway">1表示支付宝 3银联 8微信</param>
        /// <returns></returns>
        public static PaymentResult ShowQianBaV2_pay(string client_sn, string total_amount, string dynamic_id, string subject, string payway)
        {
            // Barcode payment: the customer's payment code (dynamic_id) is pushed to the gateway,
            // and the outcome comes back from this one synchronous request.
            string url = Constants.ShouQianBa_URI + "/v2/codepay";
            // This parse runs outside the try, so a non-numeric login store id throws
            // FormatException to the caller instead of producing a PaymentResult.
            long currentstoreid = long.Parse(BaseService.GetLoginStoreId());
            // Terminal SN and key are stored per store and read for the store that is currently
            // logged in.
            var woSaiTerminalSN = BaseService.GetWoSaiTerminalSN(currentstoreid);
            var woSaiTerminalKey = BaseService.GetWoSaiTerminalKey(currentstoreid);

            // These defaults (Success false, empty Message) stand whenever the response is blank.
            var PRes = new PaymentResult();
            PRes.Success = false;
            PRes.Message = "";
            // Without stored terminal credentials no request is sent. The caller gets Success
            // false and Constants.PaymentSetWarning, and ClientSNCheck stays "".
            if (string.IsNullOrWhiteSpace(woSaiTerminalSN) || string.IsNullOrWhiteSpace(woSaiTerminalKey))
            {
                PRes.Message = Constants.PaymentSetWarning;
                return PRes;
            }

            // A null or empty subject falls back to the fixed default, so the body never carries
            // an empty subject.
            if (string.IsNullOrEmpty(subject))
            {
                subject = "ZalroDex";
            }

            // A payment code starting with "99" blanks payway, so the body carries "payway":"" and
            // the caller's pay way is dropped. dynamic_id must be non-null here, because
            // StartsWith on null throws before the try.
            if (dynamic_id.StartsWith("99"))
            {
                payway = "";
            }

            string code = BaseService.GetLoginCode();
            // The client_sn sent is the caller's number, then the login code, then the time of day
            // as hours, minutes, seconds and milliseconds. For example, "S1", code "007" at
            // 14:05:09.123 gives "S1007140509123". The time part repeats every day, and two calls
            // in the same millisecond with the same inputs produce the same value.
            string client_sn1 = client_sn + code + DateTime.Now.TimeOfDay.ToString("hhmmssfff"); //测试唯一性

            StringBuilder str = new StringBuilder();
            str.Append("{");
            str.Append("\"terminal_sn\":" + JsonValue(woSaiTerminalSN) + ",");
            str.Append("\"client_sn\":" + JsonValue(client_sn1) + ",");
            str.Append("\"total_amount\":" + JsonValue(total_amount) + ",");
            str.Append("\"dynamic_id\":" + JsonValue(dynamic_id) + ",");
            str.Append("\"subject\":" + JsonValue(subject) + ",");
            // operator is the login code, the same code that is embedded in client_sn.
            str.Append("\"operator\":" + JsonValue(code) + ",");
            str.Append("\"payway\":" + JsonValue(payway));
            str.Append("}");

            string body = str.ToString();

            // The full body is logged before signing; the terminal key is not part of it.
            LogHelper.NotesToFile(url + "：" + body);
            // The signature is MD5 of the body text followed directly by the terminal key, so the
            // body must stay unchanged from here until it is posted.
            string authKey = SecurityService.Md5(body + woSaiTerminalKey);//签名

            try
            {
                // The loading variant is used with an empty mode string, and the raw response is
                // logged before any parsing.
                var responseStr = ClientSynRequest.HttpPostLoading(url, body, woSaiTerminalSN, authKey, "");//post提交数据
                LogHelper.NotesToFile("钱拍返回：" + responseStr);
                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject JsonMsg = (JObject)JsonConvert.DeserializeObject(responseStr);
                    // ResultCode first holds the outer code and is overwritten by the inner one
                    // when the outer is "200", so afterwards it shows the deepest code reached.
                    PRes.ResultCode = JsonMsg["result_code"].ToString(); //200表示业务成功
                    if ("200".Equals(PRes.ResultCode))
                    {
                        string validate = JsonMsg["biz_response"].ToString();//内层
                        JObject json = (JObject)JsonConvert.DeserializeObject(validate);
                        PRes.ResultCode = json["result_code"].ToString();//检查业务状态码
                        // Payment success requires the inner result_code to be exactly "1000". Any
                        // other inner value fills ErrorCode and Message from biz_response.
                        if ("1000".Equals(PRes.ResultCode))
                        {
                            //响应成功
                            PRes.Success = true;
                            // data is a further nested object, turned into text and parsed a third
                            // time.
                            string data = json["data"].ToString();

                            JObject jsonMsg = (JObject)JsonConvert.DeserializeObject(data);

                            // On success Message is a fixed text, not the gateway's message.
                            PRes.Message = "此方法为HTTP通信方式,未实现弹框显示客户端流水号供用户刷卡！";
                            // Convert.ToString turns a missing field into an empty string rather
                            // than throwing. PaymentNo gets the echoed terminal_sn, OrderNo the
                            // gateway's trade_no, and ClientSN the echoed client_sn.
                            PRes.PaymentNo = System.Convert.ToString(jsonMsg["terminal_sn"]); //terminal_sn
                            PRes.OrderNo = System.Convert.ToString(jsonMsg["trade_no"]); //trade_no
                            PRes.ClientSN = System.Convert.ToString(jsonMsg["client_sn"]); //钱盆交易号
                        }
                        else
                        {
                            // A missing error_code or result_message makes ToString throw. The
                            // general catch then logs it, and the result keeps whatever was
                            // already set, including the inner ResultCode.
                            PRes.ErrorCode = ((object)json["error_code"]).ToString();//出错代码
                            PRes.Message = ((object)json["result_message"]).ToString();
                        }
                    }
                    else // other than 200
                    {
                        // When the outer code is not 200, the error fields come from the outer
                        // envelope instead of biz_response.
                        PRes.ErrorCode = ((object)JsonMsg["error_code"]).ToString();
                        PRes.Message = ((object)JsonMsg["result_message"]).ToString();
                    }
                }
            }
            catch (System.Net.WebException Webex)
            {
                // A WebException sets IsWebException, which lets a caller tell a transport failure
                // such as a timeout apart from a declined payment. Message carries the exception
                // text.
                PRes.IsWebException = true;
                PRes.Message = Webex.Message;
                LogHelper.NotesToFile("钱拍 WebException 超时处理：" + Webex.ToString());
            }
            catch (Exception ex)
            {
                // Any other exception is only logged: Success stays false and Message keeps
                // whatever was set, "" if nothing was.
                LogHelper.NotesToFile("NativeV2移动支付：" + ex.ToString());
            }

            // ClientSNCheck records the generated client_sn on every path after the credential
            // check, including failures and exceptions, so later calls can use the number that was
            // actually sent.
            PRes.ClientSNCheck = client_sn1;
            return PRes;
        }

        /// <summary>
        /// 退款接口
        /// </summary>
        /// <param name="sn">系统交易号</param>
        /// <param name="refund_request_no">退款请求号</param>
        /// <param name="refund_amount">退款金额 分为单位</param>
        /// <returns></returns>
        public static PaymentResult ShowQianBav2_refund(string sn, string refund_request_no, string refund_amount)
        {
            // Refunds an earlier transaction identified by the gateway's sn. refund_request_no and
            // refund_amount are passed through unchanged as JSON strings.
            string url = Constants.ShouQianBa_URI + "/v2/codepay/refund";
            // This parse runs outside the try, so a non-numeric store id throws to the caller, and
            // the sound below is never played.
            long currentstoreid = long.Parse(BaseService.GetLoginStoreId());
            var woSaiTerminalSN = BaseService.GetWoSaiTerminalSN(currentstoreid);
            var woSaiTerminalKey = BaseService.GetWoSaiTerminalKey(currentstoreid);
            // The logged-in code is sent as operator.
            string operato = BaseService.GetLoginCode();//user's number 
            StringBuilder str = new StringBuilder();
            str.Append("{");
            str.Append("\"terminal_sn\":" + JsonValue(woSaiTerminalSN) + ",");
            str.Append("\"sn\":" + JsonValue(sn) + ",");
            str.Append("\"refund_request_no\":" + JsonValue(refund_request_no) + ",");
            str.Append("\"refund_amount\":" + JsonValue(refund_amount) + ",");
            str.Append("\"operator\":" + JsonValue(operato));
            str.Append("}");
            string body = str.ToString();
            LogHelper.NotesToFile(url + "：" + body);
            string authKey = SecurityService.Md5(body + woSaiTerminalKey); //sign
            var pr = new PaymentResult();
            pr.Success = false;
            // This default message survives a blank response or an exception, so callers see it
            // whenever nothing was parsed.
            pr.Message = "退款程序出错！";
            try
            {
                // The request goes through the loading variant with mode "wait", and the raw
                // response is logged.
                string responseStr = ClientSynRequest.HttpPostLoading(url, body, woSaiTerminalSN, authKey, "wait");//post提交数据
                LogHelper.NotesToFile("返回数据：" + responseStr);
                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(responseStr);
                    pr.ResultCode = json["result_code"].ToString();//200
                    if ("200".Equals(pr.ResultCode))
                    {
                        string data = json["biz_response"].ToString();
                        JObject jsonBizResponse = (JObject)JsonConvert.DeserializeObject(data);
                        pr.ResultCode = jsonBizResponse["result_code"].ToString();//检查业务状态码  10000表示请求成功，其它请查文档
                        // An inner result_code of either "10000" or "20000" counts as a successful
                        // refund. Any other inner code copies error_code and result_message.
                        if ("10000".Equals(pr.ResultCode) || "20000".Equals(pr.ResultCode))
                        {
                            //响应成功
                            pr.Success = true;
                            // The data field is a nested object read out of biz_response and
                            // parsed again; a missing data key throws into the catch after Success
                            // was already set.
                            string dataJsonMsg = ((object)jsonBizResponse["data"]).ToString();

                            JObject jsonMsg = (JObject)JsonConvert.DeserializeObject(dataJsonMsg);

                            // The success message is fixed text; PayWay is taken from the refund
                            // response data.
                            pr.Message = "退款成功";

                            pr.PaymentNo = System.Convert.ToString(jsonMsg["terminal_sn"]);//终端sn
                            pr.OrderNo = System.Convert.ToString(jsonMsg["trade_no"]); //支付宝交易号
                            pr.PayWay = System.Convert.ToString(jsonMsg["payway"]);
                        }
                        else
                        {
                            pr.ErrorCode = ((object)jsonBizResponse["error_code"]).ToString();//出错代码
                            pr.Message = ((object)jsonBizResponse["result_message"]).ToString();
                        }
                    }
                    else // other than 200
                    {
                        pr.ErrorCode = ((object)json["error_code"]).ToString();
                        pr.Message = ((object)json["result_message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
              LogHelper.NotesToFile("ShowQianBav2_refund：" + ex.ToString());
            }

            // The outcome is announced by sound after all parsing, on every path including
            // exceptions: RefundFail unless Success was set, RefundOK otherwise.
            if (!pr.Success)
            {
                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.RefundFail);
            }
            else
            {
                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.RefundOK);
            }

            return pr;
        }
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="client_sn">机具交易号也叫客户端系统流水号(与sn不能同时为空，都有值则只对sn有效如果没为空则按两参数查)</param>
        /// <param name="sn">系统交易号</param>
        /// <param name="showloading">是否显示订单加载框</param>
        /// <returns></returns>
        public static PaymentResult ShowQianBav2_query(string sn, string client_sn, bool showloading = true)
        {
            // The query addresses the order by sn when present, otherwise by client_sn. If both
            // are blank, the body carries an empty client_sn.
            string url = Constants.ShouQianBa_URI + "/v2/codepay/query";
            long currentstoreid = long.Parse(BaseService.GetLoginStoreId());
            var woSaiTerminalSN = BaseService.GetWoSaiTerminalSN(currentstoreid);
            var woSaiTerminalKey = BaseService.GetWoSaiTerminalKey(currentstoreid);
            StringBuilder str = new StringBuilder();
            str.Append("{");
            str.Append("\"terminal_sn\":" + JsonValue(woSaiTerminalSN) + ",");
            // A whitespace-only sn counts as absent and the client_sn branch is taken; only one of
            // the two keys is ever sent.
            if (!string.IsNullOrWhiteSpace(sn))
            {
                str.Append("\"sn\":" + JsonValue(sn));//可与client_sn二选一
            }
            else
            {
                str.Append("\"client_sn\":" + JsonValue(client_sn));
            }
            str.Append("}");

            string body = str.ToString();

            LogHelper.NotesToFile(url + "：" + body);
            string authKey = SecurityService.Md5(body + woSaiTerminalKey); //sign
            var pr = new PaymentResult();
            pr.Success = false;
            pr.Message = "查询服务出错！";
            try
            {
                string responseStr = "";
                // showloading defaults to true and selects HttpPostLoading. false uses plain
                // HttpPost with the same body and signature.
                if (showloading)        //是否显示加载对话框
                {
                    responseStr = ClientSynRequest.HttpPostLoading(url, body, woSaiTerminalSN, authKey);//post提交数据ClientSynRequest.HttpPostLoading
                }
                else
                {
                    responseStr = ClientSynRequest.HttpPost(url, body, woSaiTerminalSN, authKey);//post提交数据
                }
                LogHelper.NotesToFile("返回数据：" + responseStr);
                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(responseStr);
                    pr.ResultCode = json["result_code"].ToString();//200
                    if ("200".Equals(pr.ResultCode))
                    {
                        string data = json["biz_response"].ToString();
                        JObject jsonBizResponse = (JObject)JsonConvert.DeserializeObject(data);
                        pr.ResultCode = jsonBizResponse["result_code"].ToString();//检查业务状态码  10000表示请求成功，其它请查文档

                        // Only an exact "10000" counts here, compared with Equals, while revoke
                        // and precreate accept any code containing "10000".
                        if ("10000".Equals(pr.ResultCode))
                        {
                            //响应成功
                            pr.Success = true;
                            string dataJsonMsg = ((object)jsonBizResponse["data"]).ToString();
                            JObject jsonMsg = (JObject)JsonConvert.DeserializeObject(dataJsonMsg);
                            pr.Message = "查询完成";
                            pr.OrderNo = System.Convert.ToString(jsonMsg["trade_no"]); //商户系统流水号 = null;//支付宝交易号
                            // Status and OrderStatus are read from different keys, status and
                            // payStatus, and are kept separately.
                            pr.Status = System.Convert.ToString(jsonMsg["status"]); // 交易状态：WAIT_BUYER_PAY（交易创建，等待买家付款）、TRADE_CLOSED（未付款交易超时关闭，
                            pr.OrderStatus = System.Convert.ToString(jsonMsg["payStatus"]); //交易状态 WAIT_BUYER_PAY交易创建，等待买家付款 TRADE_CLOSED未付款交易超时关闭 TRADE_SUCCESS交易支付成功 TRADE_FINISHED交易结束，不可退款 	
                            pr.ClientSN = System.Convert.ToString(jsonMsg["client_sn"]);//系统交易号
                            // payway is copied only when present, so PayWay stays null rather than
                            // "" when the data lacks it.
                            if (jsonMsg["payway"] != null)
                            {
                                pr.PayWay = System.Convert.ToString(jsonMsg["payway"]);//支付方式 1：ALIPAY 单笔限额最高5万  3：CUP银联  4：YSF云闪付 单笔限额最高1万   5：UP扫码  6：JD京东  8：WXPAY
                            }
                            // Even on success, a non-blank error_code or result_message in
                            // biz_response is copied over, so Message can be the gateway's text
                            // instead of the fixed completion message.
                            if ((object)jsonBizResponse["error_code"] != null && !string.IsNullOrWhiteSpace(((object)jsonBizResponse["error_code"]).ToString()))//出错代码ThirdParty exception occurred
                            {
                                pr.ErrorCode = ((object)jsonBizResponse["error_code"]).ToString();
                            }
                            if ((object)jsonBizResponse["result_message"] != null && !string.IsNullOrWhiteSpace(((object)jsonBizResponse["result_message"]).ToString()))
                            {
                                pr.Message = ((object)jsonBizResponse["result_message"]).ToString();
                            }
                        }
                        else // other than 10000
                        {
                            // A missing error field throws into the catch, and the inner
                            // ResultCode remains set.
                            pr.ErrorCode = ((object)jsonBizResponse["error_code"]).ToString();
                            pr.Message = ((object)jsonBizResponse["result_message"]).ToString();
                        }
                    }
                    else // other than 200
                    {
                        pr.ErrorCode = ((object)json["error_code"]).ToString();
                        pr.Message = ((object)json["result_message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // After an exception pr keeps its default message and Success false.
                LogHelper.NotesToFile("ShowQianBav2_query：" + ex.ToString());
            }

            return pr;
        }
        /// <summary>
        /// 调用撤销功能，可撤销异常交易或交易失败时调用取消掉之前的交易，撤销交易后其它参数保持一致，否则会改成撤销
        /// 若return会false则表示订单不存在，不能以此来判断是否支付成功
        /// </summary>
        /// <param name="sn">系统交易号(与client_sn不能同时为空，都有值则只对sn有效)</param>
        /// <param name="client_sn">机具交易号(与sn不能同时为空，都有值则只对sn有效如果没为空则按两参数查)</param>
        /// <returns></returns>
        public static PaymentResult ShowQianBav2_cancel(string sn, string client_sn)
        {
            // sn is preferred over client_sn exactly as in the query, and a blank sn falls back to
            // client_sn.
            string url = Constants.ShouQianBa_URI + "/v2/codepay/cancel";
            long currentstoreid = long.Parse(BaseService.GetLoginStoreId());
            var woSaiTerminalSN = BaseService.GetWoSaiTerminalSN(currentstoreid);
            var woSaiTerminalKey = BaseService.GetWoSaiTerminalKey(currentstoreid);
            StringBuilder str = new StringBuilder();
            str.Append("{");
            str.Append("\"terminal_sn\":" + JsonValue(woSaiTerminalSN) + ",");
            if (!string.IsNullOrWhiteSpace(sn))
            {
                str.Append("\"sn\":" + JsonValue(sn));//可与client_sn二选一
            }
            else
            {
                str.Append("\"client_sn\":" + JsonValue(client_sn));
            }
            str.Append("}");

            string body = str.ToString();
            LogHelper.NotesToFile(url + "：" + body);
            string authKey = SecurityService.Md5(body + woSaiTerminalKey); //sign
            var pr = new PaymentResult();
            pr.Success = false;
            // "Preparing" remains the message whenever the response is blank or parsing throws.
            pr.Message = "Preparing";
            try
            {
                // The request goes through the loading variant with mode "wait9"; there is no
                // switch for a plain post here.
                string responseStr = ClientSynRequest.HttpPostLoading(url, body, woSaiTerminalSN, authKey, "wait9");//post提交数据
                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(responseStr);
                    // The whole parsed response is logged before its codes are read.
                    LogHelper.NotesToFile("ShowQianBav2_cancel：" + json.ToString());
                    pr.ResultCode = json["result_code"].ToString();//200
                    if ("200".Equals(pr.ResultCode))
                    {
                        string data = json["biz_response"].ToString();
                        JObject jsonBizResponse = (JObject)JsonConvert.DeserializeObject(data);
                        pr.ResultCode = jsonBizResponse["result_code"].ToString();//检查业务状态码  ACQ.TRADE_SUCCESS交易成功     ACQ.TRADE_CLOSED 交易关闭
                        // Success means the inner result_code contains "ACQ" anywhere. A closed
                        // trade and a successful one both count, so OrderStatus has to be read to
                        // know which happened.
                        if (pr.ResultCode.Contains("ACQ"))
                        {
                            //响应成功
                            pr.Success = true;
                            string dataJsonMsg = ((object)jsonBizResponse["data"]).ToString();

                            JObject jsonMsg = (JObject)JsonConvert.DeserializeObject(dataJsonMsg);
                            pr.Message = "取消成功";
                            // OrderNo and OrderStatus come from data; a missing data key throws
                            // after Success was already set to true.
                            pr.OrderNo = System.Convert.ToString(jsonMsg["trade_no"]); //支付宝交易号
                            pr.OrderStatus = System.Convert.ToString(jsonMsg["payStatus"]); //交易状态 WAIT_BUYER_PAY交易创建，等待买家付款 TRADE_CLOSED未付款交易超时关闭 TRADE_SUCCESS交易支付成功 TRADE_FINISHED交易结束，不可退款 
                        }
                        else // other than ACQ
                        {
                            // For any code without "ACQ", the error fields come from biz_response.
                            pr.ErrorCode = ((object)jsonBizResponse["error_code"]).ToString();//出错代码Order does not exist
                            pr.Message = ((object)jsonBizResponse["result_message"]).ToString();
                        }
                    }
                    else // other than 200
                    {
                        pr.ErrorCode = ((object)json["error_code"]).ToString();
                        pr.Message = ((object)json["result_message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
               LogHelper.NotesToFile("ShowQianBav2_cancel：" + ex.ToString());
            }
            return pr;
        }

        /// <summary>
        ///阻塞取消订单
        /// </summary>
        /// <param name="sn">系统交易号(与client_sn不能同时为空，都有值则只对sn有效)</param>
        /// <param name="client_sn">机具交易号(与sn不能同时为空，都有值则只对sn有效如果没为空则按两参数查)</param>
        /// <returns></returns>
        public static PaymentResult ShowQianBav2_revoke(string sn, string client_sn)
        {
            // Revoke has the same shape as cancel but uses the revoke path and a plain HttpPost.
            // It succeeds when the inner code contains "10000", so "10000" itself or any longer
            // code including it passes.
            string url = Constants.ShouQianBa_URI + "/v2/codepay/revoke";
            long currentstoreid = long.Parse(BaseService.GetLoginStoreId());
            var woSaiTerminalSN = BaseService.GetWoSaiTerminalSN(currentstoreid);
            var woSaiTerminalKey = BaseService.GetWoSaiTerminalKey(currentstoreid);
            StringBuilder str = new StringBuilder();
            str.Append("{");
            str.Append("\"terminal_sn\":" + JsonValue(woSaiTerminalSN) + ",");
            if (!string.IsNullOrWhiteSpace(sn))
            {
                str.Append("\"sn\":" + JsonValue(sn));//可与client_sn二选一
            }
            else
            {
                str.Append("\"client_sn\":" + JsonValue(client_sn));
            }
            str.Append("}");

            string body = str.ToString();
            LogHelper.NotesToFile(url + "：" + body);
            string authKey = SecurityService.Md5(body + woSaiTerminalKey); //sign
            var pr = new PaymentResult();
            pr.Success = false;
            // This default message stays when the response is blank or parsing throws.
            pr.Message = "查询失败!";
            try
            {
                string responseStr = ClientSynRequest.HttpPost(url, body, woSaiTerminalSN, authKey);//post提交数据  
                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(responseStr);
                    LogHelper.NotesToFile(((object)json).ToString());
                    pr.ResultCode = json["result_code"].ToString();//200
                    if ("200".Equals(pr.ResultCode))
                    {
                        string data = json["biz_response"].ToString();
                        JObject jsonBizResponse = (JObject)JsonConvert.DeserializeObject(data);
                        pr.ResultCode = jsonBizResponse["result_code"].ToString();//检查业务状态码  10000表示请求成功，其它请查文档
                        if (pr.ResultCode.Contains("10000"))
                        {
                            //响应成功
                            pr.Success = true;
                            string dataJsonMsg = ((object)jsonBizResponse["data"]).ToString();

                            JObject jsonMsg = (JObject)JsonConvert.DeserializeObject(dataJsonMsg);
                            pr.Message = "撤销成功";

                            // OrderNo and OrderStatus come from the nested data object, parsed
                            // again from text.
                            pr.OrderNo = System.Convert.ToString(jsonMsg["trade_no"]); //支付宝交易号
                            pr.OrderStatus = System.Convert.ToString(jsonMsg["payStatus"]); //交易状态 WAIT_BUYER_PAY交易创建，等待买家付款 TRADE_CLOSED未付款交易超时关闭 TRADE_SUCCESS交易支付成功 TRADE_FINISHED交易结束，不可退款 
                        }
                        else // other than 10000
                        {
                            pr.ErrorCode = ((object)jsonBizResponse["error_code"]).ToString();//出错代码
                            pr.Message = ((object)jsonBizResponse["result_message"]).ToString();
                        }
                    }
                    else // other than 200
                    {
                        pr.ErrorCode = ((object)json["error_code"]).ToString();
                        pr.Message = ((object)json["result_message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
            
                LogHelper.NotesToFile("ShowQianBav2_revoke：" + ex.ToString());
            }
            return pr;
        }

        /// <summary>
        /// nativeV2当面付预下单
        /// </summary>
        /// <param name="client_sn">客户端单号</param>
        /// <param name="total_amount">支付总额</param>
        /// <param name="subject">支付标题</param>
        /// <param name="payway">支付渠道</param>
        /// <returns>扫码支付处理结果</returns>
        public static PaymentService.PaymentResult ShowQianBa_precreate(string client_sn, string total_amount, string subject, string payway)
        {
            // QR precreate without UI: the gateway returns a code_url, which is rendered to an
            // image file. Nothing here shows the image or waits for payment.
            string url = Constants.ShouQianBa_URI + "/v2/codepay/precreate";
            long currentstoreid = long.Parse(BaseService.GetLoginStoreId());
            var woSaiTerminalSN = BaseService.GetWoSaiTerminalSN(currentstoreid);
            var woSaiTerminalKey = BaseService.GetWoSaiTerminalKey(currentstoreid);


            var pr = new PaymentResult();
            pr.Success = false;
            pr.Message = "查询失败!";
            // Without terminal credentials it returns early with Constants.PaymentSetWarning and
            // sends nothing.
            if (string.IsNullOrWhiteSpace(woSaiTerminalSN) || string.IsNullOrWhiteSpace(woSaiTerminalKey))
            {
                pr.Message = Constants.PaymentSetWarning;
                return pr;
            }
            //金额(single amount)
            if (string.IsNullOrEmpty(subject))
            {
                subject = "ZalroDex";
            }

            string code = BaseService.GetLoginCode();
            // client_sn gets the same login-code and time-of-day suffix as in barcode payment.
            string client_sn1 = client_sn + code + DateTime.Now.TimeOfDay.ToString("hhmmssfff"); //测试唯一性

            StringBuilder str = new StringBuilder();
            str.Append("{");
            str.Append("\"terminal_sn\":" + JsonValue(woSaiTerminalSN) + ",");
            str.Append("\"client_sn\":" + JsonValue(client_sn1) + ",");
            str.Append("\"total_amount\":" + JsonValue(total_amount) + ",");
            str.Append("\"subject\":" + JsonValue(subject) + ",");
            str.Append("\"operator\":" + JsonValue(code) + ",");
            str.Append("\"payway\":" + JsonValue(payway));
            str.Append("}");

            string body = str.ToString();

            LogHelper.NotesToFile(url + "：" + body);
            string authKey = SecurityService.Md5(body + woSaiTerminalKey);//签名

            try
            {
                // The request is a plain HttpPost without a loading indicator.
                string responseStr = ClientSynRequest.HttpPost(url, body, woSaiTerminalSN, authKey);//post提交数据                
                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(responseStr);
                    LogHelper.NotesToFile("测试时Url返回拆分节点：" + ((object)json).ToString());
                    pr.ResultCode = json["result_code"].ToString();//200
                                                                   //当响应码为“200”时，表示接口处理成功。客户端需要继续解析业务参数。
                    if ("200".Equals(pr.ResultCode))
                    {
                        string validate = json["biz_response"].ToString();//内层
                        JObject jsonBizResponse = (JObject)JsonConvert.DeserializeObject(validate);
                        pr.ResultCode = jsonBizResponse["result_code"].ToString();//检查业务状态码  10000表示请求成功，其它请查文档
                        // Success requires an inner code containing "10000". Any other code leaves
                        // Success false, ErrorCode null and Message at its default, with
                        // ResultCode holding that code; no error fields are copied in this method.
                        if (pr.ResultCode.Contains("10000"))
                        {
                            // The image goes under the process's current working directory, at the
                            // same relative name InQRCode\AliPay.png for every payway, so each
                            // successful precreate overwrites the previous image.
                            var directory = Directory.GetCurrentDirectory(); //程序当前路径
                            string fileName = @"InQRCode\AliPay.png"; //二维码路径
                            //响应成功
                            pr.Success = true;
                            string data = jsonBizResponse["data"].ToString();

                            JObject jsonMsg = (JObject)JsonConvert.DeserializeObject(data);
                            pr.Message = "预下单成功";

                            pr.PaymentNo = System.Convert.ToString(jsonMsg["terminal_sn"]); //终端sn
                            pr.OrderNo = System.Convert.ToString(jsonMsg["trade_no"]);//支付宝交易号
                            pr.OrderStatus = System.Convert.ToString(jsonMsg["status"]); //WAIT_BUYER_PAY等待买家付款  TRADE_SUCCESS交易成功 CLOSED交易关闭
                            pr.QrCode = System.Convert.ToString(jsonMsg["code_url"]); //code_url
                            pr.PayWay = System.Convert.ToString(jsonMsg["payway"]); //payway
                            pr.ClientSN = System.Convert.ToString(jsonMsg["client_sn"]);//钱盆交易号

                            // The QR bitmap is built from code_url. If CreateQRCode or SaveImg
                            // throws, the catch runs after Success was already set, so the result
                            // reports success without a saved image.
                            System.Drawing.Bitmap bitmap = BaseService.CreateQRCode(pr.QrCode);//Code生成Qrcode二维码
                            BaseService.SaveImg(bitmap, directory, fileName);//保存二维码图片
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("ShowQianBa_precreate：" + ex.ToString());
            }
            return pr;
        }
        /// <summary>
        /// nativeV2当面付预下单
        /// </summary>
        /// <param name="client_sn">客户端单号</param>
        /// <param name="total_amount">支付总额</param>
        /// <param name="subject">支付标题</param>
        /// <param name="payway">支付渠道</param>
        /// <returns>扫码支付处理结果</returns>
        public static PaymentService.PaymentResult ShowQianBav2_precreate(string client_sn, string total_amount, string subject, string payway)
        {
            // Interactive QR precreate: once the gateway accepts the order, a modal QRCodePay
            // dialog owns the wait. This method then settles the sale, starts a new order, or
            // cancels, based on what the dialog writes back.
            string url = Constants.ShouQianBa_URI + "/v2/codepay/precreate";
            long currentstoreid = long.Parse(BaseService.GetLoginStoreId());
            var woSaiTerminalSN = BaseService.GetWoSaiTerminalSN(currentstoreid);
            var woSaiTerminalKey = BaseService.GetWoSaiTerminalKey(currentstoreid);

            var pr = new PaymentResult();
            pr.Success = false;
            pr.Message = "准备查询!";
            // Missing terminal credentials return early, before any dialog and without the failure
            // sound at the end.
            if (string.IsNullOrWhiteSpace(woSaiTerminalSN) || string.IsNullOrWhiteSpace(woSaiTerminalKey))
            {
                pr.Message = Constants.PaymentSetWarning;
                return pr;
            }
            //金额(single amount)
            if (string.IsNullOrEmpty(subject))
            {
                subject = "ZalroDex";
            }

            string code = BaseService.GetLoginCode();
            // A fresh client_sn suffix is generated on every call, including the retry below, so
            // each retry is a distinct order.
            string client_sn1 = client_sn + code + DateTime.Now.TimeOfDay.ToString("hhmmssfff"); //测试唯一性

            StringBuilder str = new StringBuilder();
            str.Append("{");
            str.Append("\"terminal_sn\":" + JsonValue(woSaiTerminalSN) + ",");
            str.Append("\"client_sn\":" + JsonValue(client_sn1) + ",");
            str.Append("\"total_amount\":" + JsonValue(total_amount) + ",");
            str.Append("\"subject\":" + JsonValue(subject) + ",");
            str.Append("\"operator\":" + JsonValue(code) + ",");
            str.Append("\"payway\":" + JsonValue(payway));
            str.Append("}");

            string body = str.ToString();

            LogHelper.NotesToFile(url + "：" + body);
            string authKey = SecurityService.Md5(body + woSaiTerminalKey);//签名

            try
            {
                string responseStr = ClientSynRequest.HttpPost(url, body, woSaiTerminalSN, authKey);//post提交数据                
                if (!string.IsNullOrWhiteSpace(responseStr))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(responseStr);
                    LogHelper.NotesToFile(((object)json).ToString());
                    // The same two-level check as in the other calls: outer "200", then an inner
                    // code containing "10000".
                    pr.ResultCode = json["result_code"].ToString();//200
                                                                   //当响应码为“200”时，表示接口处理成功。客户端需要继续解析业务参数。
                    if ("200".Equals(pr.ResultCode))
                    {
                        string validate = json["biz_response"].ToString();//内层
                        JObject jsonBizResponse = (JObject)JsonConvert.DeserializeObject(validate);
                        pr.ResultCode = jsonBizResponse["result_code"].ToString();//检查业务状态码  10000表示请求成功，其它请查文档
                        if (pr.ResultCode.Contains("10000"))
                        {
                            //响应成功
                            pr.Success = true;
                            string data = jsonBizResponse["data"].ToString();

                            JObject jsonMsg = (JObject)JsonConvert.DeserializeObject(data);
                            pr.Message = "预下单成功";

                            pr.PaymentNo = System.Convert.ToString(jsonMsg["terminal_sn"]); //终端sn
                            pr.OrderNo = System.Convert.ToString(jsonMsg["trade_no"]); //支付宝交易号
                            pr.OrderStatus = System.Convert.ToString(jsonMsg["status"]); //WAIT_BUYER_PAY等待买家付款  TRADE_SUCCESS交易成功 CLOSED交易关闭
                            pr.QrCode = System.Convert.ToString(jsonMsg["code_url"]); //code_url
                            pr.PayWay = System.Convert.ToString(jsonMsg["payway"]); //payway
                            pr.ClientSN = System.Convert.ToString(jsonMsg["client_sn"]); //钱盆交易号

                            //显示二维码对话框
                            GlobalData.qrCodePay = new QRCodePay();
                            // The dialog receives pr through QueryResult, and ShowDialog blocks
                            // this call until the dialog closes.
                            GlobalData.qrCodePay.QueryResult = pr;
                            GlobalData.qrCodePay.ShowDialog();
                            // From here on pr is whatever object the dialog left in QueryResult;
                            // its Success and OrderStatus decide the outcome.
                            pr = GlobalData.qrCodePay.QueryResult;
                            if (pr.Success)
                            {
                                if (pr.OrderStatus.Equals("TRADE_SUCCESS"))
                                {
                                    // total_amount is in fen, and dividing by 100 gives the sale
                                    // amount: "1250" becomes 12.50. Non-numeric text throws here
                                    // and is caught below, after the dialog has already closed.
                                    decimal amount = Convert.ToDecimal(total_amount) / 100;
                                    paywayInfo payInfo = null;
                                    // payInfo stays null for any payway other than the two
                                    // constants and is still passed to PayOK.
                                    if (payway == Constants.PAY_ALIPAY)
                                    {
                                        payInfo = DbService.GetPayWay(Constants.PAY_ALIPAY);
                                    }
                                    else if (payway == Constants.PAY_WECHAT)
                                    {
                                        payInfo = DbService.GetPayWay(Constants.PAY_WECHAT);
                                    }

                                    // Without GlobalData.payment nothing is recorded locally, yet
                                    // the method still returns Success true.
                                    if (GlobalData.payment != null)
                                    {
                                        if (payway == Constants.PAY_ALIPAY)
                                        {
                                            // Sound 4 is played for Constants.PAY_ALIPAY and sound
                                            // 3 for Constants.PAY_WECHAT, each with the converted
                                            // amount; other pay ways get the generic PayOK file.
                                            PlayVoice.PlaySoundWithMoney(4, amount);
                                        }
                                        else if (payway == Constants.PAY_WECHAT)
                                        {
                                            PlayVoice.PlaySoundWithMoney(3, amount);
                                        }
                                        else
                                        {
                                            PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayOK);
                                        }
                                        // PayAmt and RRAmt both get the full converted amount,
                                        // wx_trade the gateway trade_no and wx_client_sn the
                                        // echoed client_sn; PayOK then completes the sale with
                                        // payInfo.
                                        GlobalData.payment.SalePayWay.PayAmt = amount;
                                        GlobalData.payment.SalePayWay.RRAmt = amount;
                                        GlobalData.payment.SalePayWay.wx_trade = pr.OrderNo;
                                        GlobalData.payment.SalePayWay.wx_client_sn = pr.ClientSN; //钱盆交易号
                                        GlobalData.payment.PayOK(payInfo);
                                    }
                                }
                                else
                                {
                                    // WAIT_BUYER_PAY after the dialog closes starts a new
                                    // precreate with the same caller client_sn and amount and an
                                    // empty subject, which falls back to the default. The new
                                    // call's result is returned directly, so this level neither
                                    // cancels its own order nor plays the failure sound, and each
                                    // repeat adds a nested call.
                                    if (pr.OrderStatus.Equals("WAIT_BUYER_PAY"))  // 订单超时，重新发起二维码  
                                    {
                                        pr = ShowQianBav2_precreate(client_sn, total_amount, "", payway);
                                        return pr;
                                    }
                                    else
                                    {
                                        // Any other status, such as TRADE_CLOSED, is marked as a
                                        // failure so the order gets cancelled below.
                                        pr.Success = false;
                                    }
                                }
                            }
                            // On failure the order is cancelled by pr.OrderNo. Cancel sends sn
                            // whenever that is non-blank, so the caller's unsuffixed client_sn is
                            // used only when OrderNo is blank. The cancel result is ignored.
                            if (!pr.Success)
                            {
                                ShowQianBav2_cancel(pr.OrderNo, client_sn); //调用取消接口
                            }
                        }
                        else // other than 10000
                        {
                            pr.ErrorCode = ((object)jsonBizResponse["error_code"]).ToString();//出错代码
                            pr.Message = ((object)jsonBizResponse["result_message"]).ToString();
                        }
                    }
                    else // other than 200
                    {
                        pr.ErrorCode = ((object)json["error_code"]).ToString();//出错代码
                        pr.Message = ((object)json["result_message"]).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged, and pr keeps whatever state it had, which decides the
                // sound below.
                LogHelper.NotesToFile("ShowQianBa_precreat：" + ex.ToString());
            }
            // The failure sound plays for every unsuccessful outcome that reaches this point,
            // including gateway errors and exceptions.
            if (!pr.Success)
            {
                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayFail);
            }
            return pr;
        }

        /// <summary>
        /// 检查付款方式
        /// </summary>
        /// <param name="PayNum"></param>
        /// <returns></returns>
        public static string CheckPayWay(string PayNum)
        {
            // The first two characters of the payment code are matched against the prefix
            // constants and mapped to Constants.PAY_WECHAT or Constants.PAY_ALIPAY. An unmatched
            // prefix returns "". PayNum must be non-null and at least two characters long,
            // otherwise Substring throws. The case constants must be distinct const strings, since
            // duplicate case labels do not compile.
            string PayWay = "";
            switch (PayNum.Substring(0, 2))
            {
                case Constants.PAY_WECHAT_DYNAMIC_ID:
                case Constants.PAY_WECHAT2_DYNAMIC_ID:
                case Constants.PAY_WECHAT3_DYNAMIC_ID:
                case Constants.PAY_WECHAT4_DYNAMIC_ID:
                case Constants.PAY_WECHAT5_DYNAMIC_ID:
                case Constants.PAY_WECHAT6_DYNAMIC_ID:
                case Constants.PAY_WECHAT7_DYNAMIC_ID:
                case Constants.PAY_WECHAT8_DYNAMIC_ID:
                    PayWay = Constants.PAY_WECHAT;
                    break;
                case Constants.PAY_ALIPAY_DYNAMIC_ID:
                case Constants.PAY_ALIPAY2_DYNAMIC_ID:
                case Constants.PAY_ALIPAY3_DYNAMIC_ID:
                case Constants.PAY_ALIPAY4_DYNAMIC_ID:
                case Constants.PAY_ALIPAY5_DYNAMIC_ID:
                case Constants.PAY_ALIPAY6_DYNAMIC_ID:
                case Constants.PAY_ALIPAY7_DYNAMIC_ID:
                case Constants.PAY_ALIPAY8_DYNAMIC_ID:
                    PayWay = Constants.PAY_ALIPAY;
                    break;
            }
            return PayWay;
        }

        /// <summary>
        /// Plain result holder shared by the gateway methods, which each fill different fields:
        /// QrCode only by precreate, Status only by query, and IsWebException and ClientSNCheck
        /// only by barcode payment.
        /// </summary>
        public class PaymentResult
        {
            /// <summary>
            /// Success is set only by the gateway's success codes or by the QR dialog; it starts
            /// false.
            /// </summary>
            public bool Success;        //成功
            public string PaymentNo;    //交易号
            public string OrderNo;      //订单编号
            public string Message;      //消息
            public string Status;       //交易状态  状态：WAIT_BUYER_PAY（交易创建，等待买家付款）、TRADE_CLOSED（未付款交易超时关闭，或支付完成后全额退款）、TRADE_SUCCESS（交易支付成功）、TRADE_FINISHED（交易结束，不可退款）
            public string OrderStatus;  //订单状态  WAIT_BUYER_PAY交易创建，等待买家付款 TRADE_CLOSED未付款交易超时关闭 TRADE_SUCCESS交易支付成功 TRADE_FINISHED交易结束，不可退款 
            public string QrCode; //用于Code
            public string PayWay;       //支付方式
            public string ClientSN;     //客户端单号
            /// <summary>
            /// ResultCode holds the outer code, or the inner biz_response code once the outer one
            /// was "200".
            /// </summary>
            public string ResultCode;   //结果代码
            public string ErrorCode;    //错误代码
            /// <summary>
            /// Set to true only when barcode payment catches a WebException.
            /// </summary>
            public bool IsWebException = false; //主要是处理了那些web接口超时的情况
            /// <summary>
            /// Filled by barcode payment with the suffixed client_sn that was actually sent, on
            /// every path after the credential check.
            /// </summary>
            public string ClientSNCheck = ""; //每次点完支付的的时候，是钱拍方式才记录这个
        }
    }
}
