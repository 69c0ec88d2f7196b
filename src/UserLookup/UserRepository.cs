/*
 * Looks up one user of the login store by name through a Dapper query on the SQLite connection
 * from DbUtils. It returns the first matching row, or null when nothing matches or any error
 * occurs.
 */
using System.Data.SQLite;
using ZalroDex;
using Dapper;

namespace UserLookup {
    class UserRepository {
        public static ZalroDex.Entity.userInfo FindUserByName(string userName) {
            ZalroDex.Entity.userInfo user = null;
            try {
                var storeId = ZalroDex.Service.BaseService.GetLoginStoreId();
                SQLiteConnection connection = DbUtils.getConnection();
                // The same input is bound to both the userName and userId parameters.
                foreach (var item in connection.Query<
                    ZalroDex.Entity.userInfo>(
                    StringTable.StringLookup.hheRtKlwyHj(-79274683 ^ -2018818130 ^ 2095844115),
                    (object)new { saleId = storeId, userName = userName,
                        userId = userName }))
                {
                    // Only the first returned row is kept.
                    user = item;
                    break;
                }
            } catch {

            } finally {
                DbUtils.Close();
            }
            return user;
        }
    }
}
