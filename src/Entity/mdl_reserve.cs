/*
 * Three nested enums number a reservation's kind (queue number or booking), how far it has been
 * arranged, and its status. Every member has an explicit value, so reordering the members changes
 * no number.
 */
namespace ZalroDex.Entity.Helper
{
    /// <summary>
    /// 预订/取号单的类型、安排和状态
    /// </summary>
    public static class mdl_reserve
    {
        public enum ReserveType_enm
        {
            取号 = 0,
            预约 = 1,
        }

        public enum PlanType_enm
        {
            未安排 = 0,
            全部安排 = 1,
            部分安排 = 2,
        }

        /// <summary>
        /// 1 未到（未开台），2 已到（已开台），3 作废
        /// </summary>
        public enum ReserveStatus_enm
        {
            未生成订单 = 0,
            未到 = 1,
            已到 = 2,
            订单作废 = 3,
            取消 = 4,
        }
    }
}
