/*
 * Two static helpers for the local SQLite member table through Dapper: one counts the members of a
 * given type, the other deletes every member row. Both log exceptions instead of throwing, and
 * both call DbUtils.Close in finally.
 */
using System;
using System.Data.SQLite;
using Dapper;

namespace ZalroDex.Service.Component
{
    /// <summary>
    /// 会员本地数据操作
    /// </summary>
    class MemberOper
    {
        /// <summary>
        /// 会员类型是否已有会员使用
        /// </summary>
        public static bool MemberTypeIsUsed(int typeID)
        {
            // Stays false if the query throws, so an error reads as an unused type.
            bool used = false;
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                // Counts rows whose typeid matches; any count above zero means the type is in use.
                used = conn.ExecuteScalar<long>("select count(1) from memberInfo where typeid = @typeid", new { typeid = typeID }) > 0;
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("MemberTypeIsUsed:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return used;
        }

        /// <summary>
        /// 清空本地会员
        /// </summary>
        public static void ClearMemberInfo()
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                // There is no where clause, so every member row is deleted.
                conn.Execute("delete from memberInfo");
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile("ClearMemberInfo:" + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
    }
}
