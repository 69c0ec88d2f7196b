using System.Linq;
using ZalroDex.Entity;
using System.Data.SQLite;
using Dapper;
using System.Windows;
using ZalroDex.Controls;
using Newtonsoft.Json;

namespace ZalroDex.Service
{
    class AccountDbService
    {
        #region CheckUserInfo(操作员查询)
        /// <summary>
        /// 操作员查询
        /// </summary>
        /// <param name="code">操作员号码：员工号/手机号</param>
        /// <returns></returns>
        public static userInfo CheckUserInfo(string code)
        {
            userInfo user = null;
            try
            {
                string sid = BaseService.GetLoginStoreId();
                SQLiteConnection conn = DbUtils.getConnection();
                // Only active users (status > 0) of the login store match, and the one code is
                // tried as both mobile and employee code.
                string sql = "select * from t_user_info where status > 0 and sid = @SID and (mobile = @Mobile or code = @Code)";

                foreach (userInfo u in conn.Query<userInfo>(sql, new { SID = sid, Mobile = code, Code = code }))
                {
                    user = u;
                    break;
                }

                conn.Close();
                conn.Dispose();
            }
            catch { }
            // First matching row, or null when nothing matches or any step throws.
            return user;
        }
        #endregion
    }
}
