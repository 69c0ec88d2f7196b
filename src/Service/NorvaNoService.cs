/*
 * Sends NorvaNo payment calls: barcode and QR payment, order query, close, refund and refund
 * query. Each public method packs its fields into a new dictionary and calls Request, which adds
 * the shop id and passes everything to LeshuaService.Send with a fresh NorvaNoResult to fill.
 * CheckPayWay reuses Leshua's auth-code check and converts its answer to NorvaNo's pay_way codes.
 */
using System;
using System.Collections.Generic;

namespace ZalroDex.Service
{
    /// <summary>
    /// NorvaNo 扫码支付：下单、查询、关单、退款。请求经 ClientSynRequest.CyHttpRequest 发往
    /// Constants.NorvaNo_URI，商户号为 Constants.NORVANO_SHOPID。
    /// </summary>
    public class NorvaNoService
    {
        /// <summary>
        /// Values sent as pay_way, and the only non-empty values CheckPayWay returns.
        /// </summary>
        public const string WeiChat = "WEIXIN";
        public const string Alipay = "ALIPAY";

        /// <summary>
        /// Adds no members, so it carries exactly the fields of the Leshua result, refund_id among
        /// them.
        /// </summary>
        public class NorvaNoResult : LeshuaService.LeshuaPaymentResult
        {
        }

        /// <summary>
        /// 按付款码前两位判断支付方式（PaymentService.CheckPayWay）
        /// </summary>
        public static string CheckPayWay(string authCode)
        {
            string payway = LeshuaService.CheckPayWay(authCode);
            // Anything Leshua does not report as WeChat or Alipay, including an unrecognised code,
            // becomes an empty string.
            return payway == LeshuaService.WeiChat ? WeiChat : payway == LeshuaService.Alipay ? Alipay : "";
        }

        private static NorvaNoResult Request(string service, Dictionary<string, string> param)
        {
            // Written into the caller's dictionary after the caller's own fields, so a shop_id
            // passed in is replaced.
            param["shop_id"] = Constants.NORVANO_SHOPID;
            return LeshuaService.Send(new NorvaNoResult(), Constants.NorvaNo_URI, service, param, "order_id", "refund_id");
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
            // The refund number is the order number plus R, e.g. A100 gives A100R, so an order has
            // a single refund number; empty amounts are still sent as empty strings.
            return Request("refund", new Dictionary<string, string> { { "third_order_id", orderNo }, { "order_id", orderId }, { "refund_amount", refundAmount }, { "total_amount", totalAmount }, { "refund_no", orderNo + "R" } });
        }

        public static NorvaNoResult RefundQuery(string orderNo, string orderId, NorvaNoResult refund)
        {
            // A null refund sends an empty refund_id; refund_no is built as in Refund, so the
            // query names that same refund.
            return Request("refund_query", new Dictionary<string, string> { { "third_order_id", orderNo }, { "order_id", orderId }, { "refund_id", refund == null ? "" : refund.refund_id }, { "refund_no", orderNo + "R" } });
        }
    }
}
