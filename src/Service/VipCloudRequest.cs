/*
 * Sends a member points-history query to the chain server's CoinHistory endpoint and returns the
 * raw response text.
 */
using System.Collections.Generic;
using ZalroDex.Entity;

namespace ZalroDex.Service
{
    /// <summary>
    /// 会员云端请求
    /// </summary>
    public class VipCloudRequest
    {
        /// <summary>
        /// 会员积分流水：按日期范围、会员卡号和操作员（usercode 为空时不限）查询，返回服务器的 JSON
        /// （history 数组）
        /// </summary>
        public static string CoinHistory(queryInfo info, string usercode)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            // Each null field is sent as an empty string, so all four keys always reach the
            // server.
            param.Add("mindate", info.MinDate ?? "");
            param.Add("maxdate", info.MaxDate ?? "");
            param.Add("vipcode", info.Cardno ?? "");
            param.Add("usercode", usercode ?? "");
            return ClientSynRequest.CyHttpRequest(Constants.SERVER_URL + "CoinHistory", param);
        }
    }
}
