/*
 * Computes a member's points for a sale from the member type's Amt-per-Point rule, reading the
 * member and member type for the current store from DbService.
 */
using System;
using ZalroDex.Entity;

namespace ZalroDex.Service
{
    /// <summary>
    /// 会员消费积分（按会员类型：每消费 Amt 元积 Point 分）
    /// </summary>
    public class MemberPointHelper
    {
        public static readonly MemberPointHelper Instance = new MemberPointHelper();

        /// <summary>
        /// 本单积分：积分金额乘以积分支付比例，按会员类型折算，不足 Amt 元的部分不积分
        /// </summary>
        public decimal CalcSalePoint(long memberID, decimal pointAmt, decimal rate)
        {
            memberInfo member = DbService.GetMemberInfo(GlobalData.StoreID, memberID);
            if (member == null)
            {
                return 0;
            }
            memberTypeInfo memberType = DbService.GetMemberTypeInfo(GlobalData.StoreID, member.TypeID);
            if (memberType == null || memberType.Amt <= 0)
            {
                return 0;
            }
            // Example: pointAmt 95, rate 1, Amt 10, Point 2 gives 9.5, truncated to 9 and then 18
            // points. The remaining 5 yuan earn nothing.
            return decimal.Truncate(pointAmt * rate / memberType.Amt) * memberType.Point;
        }
    }
}
