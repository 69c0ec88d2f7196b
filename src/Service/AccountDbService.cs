/*
 * Looks up a local operator in the SQLite userInfo table by staff code or mobile number, limited
 * to the store that is currently logged in. It also decides whether that operator may perform a
 * given action. CheckAuthUser first calls CheckUserInfo, then compares passwords, then tests the
 * requested kind of permission, and an admin passes every permission test.
 */
using System.Linq;
using ZalroDex.Entity;
using System.Data.SQLite;
using Dapper;
using System.Windows;
using ZalroDex.Controls;
using Newtonsoft.Json;
using ZalroDex.Ui.Main;

namespace ZalroDex.Service
{
    public class AccountDbService
    {
        #region CheckUserInfo(操作员查询)
        /// <summary>
        /// 操作员查询
        /// </summary>
        /// <param name="code">操作员号码：员工号/手机号</param>
        /// <returns></returns>
        public static userInfo CheckUserInfo(string code)
        {
            // Stays null when no row matches and also when any exception is raised, because the
            // catch swallows every error, so callers cannot tell the two cases apart.
            userInfo user = null;
            try
            {
                string sid = BaseService.GetLoginStoreId();
                SQLiteConnection conn = DbUtils.getConnection();
                // Only rows with a positive status in the logged-in store's sid are candidates.
                string sql = "select * from userInfo where status > 0 and sid = @SID and (mobile = @Mobile or code = @Code)";

                // The same input is bound to both Mobile and Code, so a value matching either
                // column finds the user, and only the first returned row is kept.
                foreach (userInfo u in conn.Query<userInfo>(sql, new { SID = sid, Mobile = code, Code = code }))
                {
                    user = u;
                    break;
                }

                conn.Close();
                conn.Dispose();
            }
            catch { }
            return user;
        }
        #endregion

        /// <summary>
        /// 员工号（或手机号）和密码与本地员工一致，且该员工有权限时返回该员工，否则返回 null。
        /// 权限：管理员都有；Permission 按权限串中的编号，MinDiscount 要求员工最低折扣不高于
        /// chknums，MaxDecAmt 要求员工可抹零金额不低于 chknums。
        /// </summary>
        public static userInfo CheckAuthUser(string code, string password, EnumUserAuth authType, decimal chknums, out string message)
        {
            message = "";
            // A blank or whitespace code skips the database. Null passwords compare as empty
            // strings, so a stored null Password matches an empty input.
            userInfo user = string.IsNullOrWhiteSpace(code) ? null : CheckUserInfo(code);
            if (user == null || (user.Password ?? "") != (password ?? ""))
            {
                message = "员工号或密码不正确";
                return null;
            }
            bool allowed;
            switch (authType)
            {
                case EnumUserAuth.MinDiscount:
                    // Example: MinDiscount 0.8 against chknums 0.85 is allowed, while chknums 0.7
                    // is refused.
                    allowed = user.MinDiscount <= chknums;
                    break;
                case EnumUserAuth.MaxDecAmt:
                    allowed = user.DerateAmt >= chknums;
                    break;
                default:
                    // Both sides are wrapped in commas so only whole entries match: with
                    // Permission "3,12", chknums 2 looks for ",2," in ",3,12,", finds nothing and
                    // fails, while 12 matches. The cast truncates, so 12.9 checks 12.
                    allowed = ("," + user.Permission + ",").Contains("," + ((int)chknums).ToString() + ",");
                    break;
            }
            // AdminFlag 1 overrides any failed permission test.
            if (user.AdminFlag != 1 && !allowed)
            {
                message = "该员工没有此权限";
                return null;
            }
            return user;
        }
    }
}
