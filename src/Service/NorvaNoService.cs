using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ZalroDex.Service
{
    /// <summary>
    /// NorvaNo 扫码支付：下单、查询、关单、退款。请求经 ClientSynRequest.CyHttpRequest 发往
    /// Constants.NorvaNo_URI，商户号为 Constants.NORVANO_SHOPID。
    /// </summary>
    public class NorvaNoService
    {
        public const string WeiChat = "WEIXIN";
        public const string Alipay = "ALIPAY";

        public class NorvaNoResult
        {
            public bool Success { get; set; }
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
            public string ClientSNCheck { get; set; } = "";
            public string ClientSN { get; set; } = "";
            public string OrderNo { get; set; } = "";
            public string OrderStatus { get; set; } = "";
            public string amount { get; set; } = "";
            public string refund_id { get; set; } = "";
        }

        /// <summary>
        /// 按付款码前两位判断支付方式：10~15 微信，25~30 支付宝
        /// </summary>
        public static string CheckPayWay(string authCode)
        {
            string payway = LeshuaService.CheckPayWay(authCode);
            return payway == LeshuaService.WeiChat ? WeiChat : payway == LeshuaService.Alipay ? Alipay : "";
        }

        private static NorvaNoResult Request(string service, Dictionary<string, string> param)
        {
            NorvaNoResult result = new NorvaNoResult();
            param["service"] = service;
            param["shop_id"] = Constants.NORVANO_SHOPID;
            param["device_id"] = BaseService.GetHWUniqueID();
            try
            {
                string response = ClientSynRequest.CyHttpRequest(Constants.NorvaNo_URI, param);
                if (string.IsNullOrWhiteSpace(response))
                {
                    result.Message = "支付服务无响应";
                    return result;
                }
                JObject json = JObject.Parse(response);
                result.ErrorCode = Convert.ToString(json["error_code"]);
                result.Message = Convert.ToString(json["error_msg"]);
                result.RespCode = Convert.ToString(json["resp_code"]);
                result.ResultCode = Convert.ToString(json["result_code"]);
                result.Success = result.RespCode == "0000" && result.ResultCode == "0000";
                if (json["status"] != null && !string.IsNullOrWhiteSpace(json["status"].ToString()))
                {
                    result.status = json["status"].ToObject<int>();
                }
                result.payway = Convert.ToString(json["pay_way"]);
                result.leshua_order_id = Convert.ToString(json["order_id"]);
                result.third_order_id = Convert.ToString(json["third_order_id"]);
                result.amount = Convert.ToString(json["amount"]);
                result.refund_id = Convert.ToString(json["refund_id"]);
                result.OrderNo = result.leshua_order_id;
                result.OrderStatus = result.status.ToString();
            }
            catch (System.Net.WebException ex)
            {
                result.IsWebException = true;
                result.Message = ex.Message;
                LogHelper.NotesToFile("NorvaNoService " + service + "：" + ex.ToString());
            }
            catch (Exception ex)
            {
                result.Message = ex.Message;
                LogHelper.NotesToFile("NorvaNoService " + service + "：" + ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// 付款码支付（被扫），金额单位为分
        /// </summary>
        public static NorvaNoResult PayBarcode(string orderNo, string amount, string authCode, string payway)
        {
            NorvaNoResult result = Request("micropay", new Dictionary<string, string> { { "third_order_id", orderNo }, { "amount", amount }, { "auth_code", authCode }, { "pay_way", payway } });
            result.ClientSNCheck = orderNo;
            return result;
        }

        /// <summary>
        /// 二维码支付（主扫），金额单位为分
        /// </summary>
        public static NorvaNoResult PayQrcode(string orderNo, string amount, string payway)
        {
            NorvaNoResult result = Request("precreate", new Dictionary<string, string> { { "third_order_id", orderNo }, { "amount", amount }, { "pay_way", payway } });
            result.ClientSNCheck = orderNo;
            return result;
        }

        public static NorvaNoResult PayQuery(string orderNo)
        {
            return Request("query", new Dictionary<string, string> { { "third_order_id", orderNo } });
        }

        public static NorvaNoResult CloseOrder(string orderNo)
        {
            return Request("close", new Dictionary<string, string> { { "third_order_id", orderNo } });
        }

        /// <summary>
        /// 退款：refundAmount 退款金额，totalAmount 原订单金额，单位为分；不传金额时全额退款
        /// </summary>
        public static NorvaNoResult Refund(string orderNo, string orderId, string refundAmount = "", string totalAmount = "")
        {
            return Request("refund", new Dictionary<string, string> { { "third_order_id", orderNo }, { "order_id", orderId }, { "refund_amount", refundAmount }, { "total_amount", totalAmount }, { "refund_no", orderNo + "R" } });
        }

        public static NorvaNoResult RefundQuery(string orderNo, string orderId, NorvaNoResult refund)
        {
            return Request("refund_query", new Dictionary<string, string> { { "third_order_id", orderNo }, { "order_id", orderId }, { "refund_id", refund == null ? "" : refund.refund_id }, { "refund_no", orderNo + "R" } });
        }
    }
}
