/*
 * Talks to the Leshua payment gateway: each public operation builds a parameter dictionary, and
 * Request adds the store's merchant_id and picks the gateway address. Send then adds service and
 * device_id, posts through ClientSynRequest.CyHttpRequest and maps the JSON reply into a
 * LeshuaPaymentResult. The three address fields and ServeURL are static caches filled from
 * DbService parameters on first use and shared by every call. Network and parsing errors are
 * caught and reported through Success, IsWebException and Message, never thrown.
 */
using System;
using System.Collections.Generic;
using ZalroDex.Entity;
using Newtonsoft.Json.Linq;

namespace ZalroDex.Service
{
    /// <summary>
    /// 乐刷扫码支付：下单、查询、关单、退款。请求经 ClientSynRequest.CyHttpRequest 发往
    /// SysParainfo.LeShuaServerType 选中的支付地址（LePosPayURL1~3，由服务器下发并存于参数表）。
    /// </summary>
    public class LeshuaService
    {
        /// <summary>
        /// Values sent as pay_way; CheckPayWay maps the app's own pay-type constants onto these
        /// two.
        /// </summary>
        public const string WeiChat = "WXZF";
        public const string Alipay = "ZFBZF";

        /// <summary>
        /// Cached gateway address; blank until GetURL loads it from the parameter table.
        /// </summary>
        public static string lepospayurl1 = "";
        public static string lepospayurl2 = "";
        public static string lepospayurl3 = "";

        /// <summary>
        /// 当前使用的支付地址
        /// </summary>
        public static string ServeURL = "";

        public class LeshuaPaymentResult
        {
            /// <summary>
            /// Set only when resp_code and result_code are both "0000"; status stays -1 when the
            /// reply carries none.
            /// </summary>
            public bool Success { get; set; }
            /// <summary>
            /// True only for a System.Net.WebException, which separates a failed connection from a
            /// reply the gateway refused.
            /// </summary>
            public bool IsWebException { get; set; }
            /// <summary>
            /// 订单状态：0 未支付，2 已支付，其他为失败或关闭
            /// </summary>
            public int status { get; set; } = -1;
            public string RespCode { get; set; } = "";
            public string ResultCode { get; set; } = "";
            public string ErrorCode { get; set; } = "";
            public string Message { get; set; } = "";
            public string payway { get; set; } = "";
            public string leshua_order_id { get; set; } = "";
            public string third_order_id { get; set; } = "";
            /// <summary>
            /// Holds the third_order_id sent by PayBarcode or PayQrcode, so a later check can
            /// compare it with third_order_id in the reply.
            /// </summary>
            public string ClientSNCheck { get; set; } = "";
            public string ClientSN { get; set; } = "";
            public string OrderNo { get; set; } = "";
            public string OrderStatus { get; set; } = "";
            /// <summary>
            /// Kept as the gateway's text, in fen like the amounts sent.
            /// </summary>
            public string amount { get; set; } = "";
            public string refund_id { get; set; } = "";
        }

        /// <summary>
        /// Loads the address only while the cache is blank, reading parameter key with store 0. If
        /// the parameter is missing the cache stays blank, so every later call queries the database
        /// again.
        /// </summary>
        private static string GetURL(ref string url, string key)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                Sysparms param = DbService.GetParams(0L, key);
                if (param != null)
                {
                    url = param.Keyvalue;
                }
            }
            return url;
        }

        public static string GetLePosPayURL1()
        {
            return GetURL(ref lepospayurl1, Constants.LePosPayURL1);
        }

        public static string GetLePosPayURL2()
        {
            return GetURL(ref lepospayurl2, Constants.LePosPayURL2);
        }

        public static string GetLePosPayURL3()
        {
            return GetURL(ref lepospayurl3, Constants.LePosPayURL3);
        }

        /// <summary>
        /// 按系统参数的乐刷服务器类型（1、2、3）选择支付地址
        /// </summary>
        public static void InitServeType()
        {
            // Any value other than "2" or "3", including an empty one, selects address 1.
            switch (GlobalData.SysParainfo.LeShuaServerType)
            {
                case "2":
                    ServeURL = GetLePosPayURL2();
                    break;
                case "3":
                    ServeURL = GetLePosPayURL3();
                    break;
                default:
                    ServeURL = GetLePosPayURL1();
                    break;
            }
        }

        /// <summary>
        /// 按付款码前两位判断支付方式（PaymentService.CheckPayWay）
        /// </summary>
        public static string CheckPayWay(string authCode)
        {
            // Blank codes and codes of two characters or fewer get "" without calling
            // PaymentService. Any result other than the WeChat or Alipay constants also maps to
            // "", which the gateway request would carry as an empty pay_way.
            string payway = string.IsNullOrWhiteSpace(authCode) || authCode.Length <= 2 ? "" : PaymentService.CheckPayWay(authCode);
            return payway == Constants.PAY_WECHAT ? WeiChat : payway == Constants.PAY_ALIPAY ? Alipay : "";
        }

        private static LeshuaPaymentResult Request(string service, Dictionary<string, string> param)
        {
            // The address is chosen once and reused until ServeURL is reset. If every configured
            // address is blank it stays blank, and InitServeType runs again on each request.
            if (string.IsNullOrWhiteSpace(ServeURL))
            {
                InitServeType();
            }
            // Writes into the caller's dictionary, replacing any merchant_id already there.
            param["merchant_id"] = BaseService.GetLoginStoreId();
            return Send(new LeshuaPaymentResult(), ServeURL, service, param, "leshua_order_id", "leshua_refund_id");
        }

        /// <summary>
        /// 向支付网关发一次请求，应答读入 result；NorvaNo 网关的应答格式相同，只是订单号、退款号的键名不同
        /// </summary>
        internal static T Send<T>(T result, string url, string service, Dictionary<string, string> param, string orderIdKey, string refundIdKey) where T : LeshuaPaymentResult
        {
            // The dictionary is changed in place, so after the call it also holds service and
            // device_id.
            param["service"] = service;
            param["device_id"] = BaseService.GetHWUniqueID();
            try
            {
                string response = ClientSynRequest.CyHttpRequest(url, param);
                // An empty reply leaves Success false and every other field at its default; only
                // Message is set.
                if (string.IsNullOrWhiteSpace(response))
                {
                    result.Message = "支付服务无响应";
                    return result;
                }
                JObject json = JObject.Parse(response);
                // A missing key gives a null JToken, and Convert.ToString(null) gives "", so
                // absent fields read as empty strings.
                result.ErrorCode = Convert.ToString(json["error_code"]);
                result.Message = Convert.ToString(json["error_msg"]);
                result.RespCode = Convert.ToString(json["resp_code"]);
                result.ResultCode = Convert.ToString(json["result_code"]);
                result.Success = result.RespCode == "0000" && result.ResultCode == "0000";
                // A non-numeric status makes ToObject throw into the general catch below. The
                // fields already assigned, Success included, keep their values, while Message is
                // overwritten with the exception text.
                if (json["status"] != null && !string.IsNullOrWhiteSpace(json["status"].ToString()))
                {
                    result.status = json["status"].ToObject<int>();
                }
                result.payway = Convert.ToString(json["pay_way"]);
                // The key names differ per gateway: Request passes "leshua_order_id" and
                // "leshua_refund_id", while the other gateway's caller passes its own names.
                result.leshua_order_id = Convert.ToString(json[orderIdKey]);
                result.third_order_id = Convert.ToString(json["third_order_id"]);
                result.amount = Convert.ToString(json["amount"]);
                result.refund_id = Convert.ToString(json[refundIdKey]);
                // OrderStatus is the status as text, "-1" when the reply had no status.
                result.OrderNo = result.leshua_order_id;
                result.OrderStatus = result.status.ToString();
            }
            catch (System.Net.WebException ex)
            {
                result.IsWebException = true;
                result.Message = ex.Message;
                LogHelper.NotesToFile(url + " " + service + "：" + ex.ToString());
            }
            catch (Exception ex)
            {
                result.Message = ex.Message;
                LogHelper.NotesToFile(url + " " + service + "：" + ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// 付款码支付（被扫），金额单位为分
        /// </summary>
        public static LeshuaPaymentResult PayBarcode(string orderNo, string amount, string authCode, string payway)
        {
            // amount is text in fen, for example "1250" for 12.50 yuan. The result is returned as
            // received, so the caller must check Success and status: 0 means unpaid and 2 means
            // paid.
            LeshuaPaymentResult result = Request("upload_authcode", new Dictionary<string, string> { { "third_order_id", orderNo }, { "amount", amount }, { "auth_code", authCode }, { "pay_way", payway } });
            result.ClientSNCheck = orderNo;
            return result;
        }

        /// <summary>
        /// 二维码支付（主扫），金额单位为分
        /// </summary>
        public static LeshuaPaymentResult PayQrcode(string orderNo, string amount, string payway)
        {
            // Same parameters as PayBarcode minus auth_code; the gateway answers with the code for
            // the customer to scan.
            LeshuaPaymentResult result = Request("get_tdcode", new Dictionary<string, string> { { "third_order_id", orderNo }, { "amount", amount }, { "pay_way", payway } });
            result.ClientSNCheck = orderNo;
            return result;
        }

        public static LeshuaPaymentResult PayQuery(string orderNo)
        {
            // Looks the order up by the app's own number, so it works even when the pay request
            // failed before a leshua_order_id came back.
            return Request("query_status", new Dictionary<string, string> { { "third_order_id", orderNo } });
        }

        public static LeshuaPaymentResult CloseOrder(string orderNo)
        {
            return Request("close_order", new Dictionary<string, string> { { "third_order_id", orderNo } });
        }

        /// <summary>
        /// 退款；不传金额时全额退款
        /// </summary>
        public static LeshuaPaymentResult Refund(string orderNo, string leshuaOrderId, string amount = "")
        {
            // The merchant refund ID is the order number plus "R" (order "A1001" gives "A1001R"),
            // so every refund of one order sends the same ID. An omitted amount is sent as an
            // empty refund_amount.
            return Request("unified_refund", new Dictionary<string, string> { { "third_order_id", orderNo }, { "leshua_order_id", leshuaOrderId }, { "refund_amount", amount }, { "merchant_refund_id", orderNo + "R" } });
        }

        public static LeshuaPaymentResult RefundQuery(string orderNo, string leshuaOrderId, LeshuaPaymentResult refund)
        {
            // Derives the same "R" refund ID as Refund. When refund is null, leshua_refund_id goes
            // out empty and the lookup relies on the other IDs.
            return Request("unified_query_refund", new Dictionary<string, string> { { "third_order_id", orderNo }, { "leshua_order_id", leshuaOrderId }, { "leshua_refund_id", refund == null ? "" : refund.refund_id }, { "merchant_refund_id", orderNo + "R" } });
        }
    }
}
