/*
 * Provides static SQLite read and write helpers for product types, memo types, specs, product
 * specs, users, member types and members. Each method takes a connection from
 * DbUtils.getConnection, fetches its SQL text from StringUtils.getString, runs it through Dapper,
 * logs any exception with LogUtils.NotesToFile and calls DbUtils.Close in a finally block. Methods
 * that return int report 1 on success and -1 when an exception was caught. Read methods either
 * clear and refill a collection the caller passes in, or return a new object or list. Some queries
 * are built as text from Global.SID, Global.SLOGOID, numeric arguments and caller strings passed
 * through EscapeSql, instead of Dapper parameters.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Collections.ObjectModel;
using Dapper;
using ZalroDex.Entity;

namespace ZalroDex.Service
{
    public partial class DbService : BaseService
    {
        /// <summary>
        /// Executes one statement with Dapper, which binds the properties of info to the
        /// statement's named parameters, and returns 1, or -1 if anything threw; the number of
        /// affected rows is not checked, so a statement matching nothing still returns 1.
        /// </summary>
        public static int InsertProductTypeInfo(typeInfo info)
        {
            // Starts at success; only the catch block changes it, to -1.
            int ret = 1;
            try {
                SQLiteConnection connection = DbUtils.getConnection();

                string sql = StringUtils.getString(-1265606316, 396598028);
                connection.Execute(sql, info);
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(StringUtils.getString(1473114349, 898017920) + ex.Message);
                ret = -1;
            }
            finally {
                // Runs on both the success and the exception path, so the connection from
                // getConnection is always followed by a Close call.
                DbUtils.Close();
            }

            return ret;
        }

        /// <summary>
        /// Same pattern as the insert above: binds info's properties to the fetched SQL and returns
        /// 1 or -1.
        /// </summary>
        public static int UpdateProductTypeInfo(typeInfo info)
        {
            int ret = 1;
            try
            {
                SQLiteConnection connection = DbUtils.getConnection();

                string sql = StringUtils.getString(-873632230, -1504409411);
                connection.Execute(sql, info);
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(StringUtils.getString(587684275, 1505888050) + ex.Message);
                ret = -1;
            }
            finally {
                DbUtils.Close();
            }

            return ret;
        }

        /// <summary>
        /// Writes one memo type row from info's properties; returns -1 only when an exception is
        /// caught.
        /// </summary>
        public static int InsertMemoTypeInfo(memoTypeInfo info)
        {
            int ret = 1;
            try
            {
                SQLiteConnection connection = DbUtils.getConnection();

                string sql = StringUtils.getString(-1539595881, 414878650);
                connection.Execute(sql, info);
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(StringUtils.getString(-547957948, 983418109) + ex.Message);
                ret = -1;
            }
            finally {
                DbUtils.Close();
            }

            return ret;
        }

        /// <summary>
        /// Updates from info's properties; 1 means no exception, not that a row changed.
        /// </summary>
        public static int UpdateMemoTypeInfo(memoTypeInfo info)
        {
            int ret = 1;
            try
            {
                SQLiteConnection connection = DbUtils.getConnection();

                string sql = StringUtils.getString(1508371503, -1508076585);
                connection.Execute(sql, info);
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(StringUtils.getString(1085689817, -470458021) + ex.Message);
                ret = -1;
            }
            finally {
                DbUtils.Close();
            }            

            return ret;
        }

        /// <summary>
        /// Deletes using values bound from info, so the fields the statement's WHERE clause names
        /// must be set on info.
        /// </summary>
        public static int DeleteMemoTypeInfo(memoTypeInfo info)
        {
            int ret = 1;
            try {
                SQLiteConnection connection = DbUtils.getConnection();

                string sql = StringUtils.getString(-1134268039, -1134278768);
                connection.Execute(sql, info);
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(StringUtils.getString(-1165509865, 1447938532) + ex.Message);
                ret = -1;
            }
            finally {
                DbUtils.Close();
            }

            return ret;
        }

        /// <summary>
        /// Fills specList with the rows matching spid, bound as the parameter ID.
        /// </summary>
        public static void GetSpecInfoList(Int64 spid, List<specInfo> specList)
        {
            // The caller's list is emptied first, so on failure it comes back empty rather than
            // holding old rows.
            specList.Clear();

            try {
                SQLiteConnection connection = DbUtils.getConnection();

                string sql = StringUtils.getString(1151089806, -485793263);
                // The fourth argument turns on Dapper buffering: all rows are read into memory
                // before the loop starts, so a read error throws before any item is added.
                var query = connection.Query<specInfo>(sql, new { ID = spid }, null, true);
                foreach (var item in query) {
                    specList.Add(item);
                }
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(StringUtils.getString(2013593667, 607261753) + ex.Message);
            }
            finally {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// Same fill pattern as GetProductSpecList but with its own SQL text; productID is bound as
        /// the parameter no.
        /// </summary>
        public static void GetProductSpecListWithName(long productID, List<productSpecInfo> list)
        {
            list.Clear();

            try {
                SQLiteConnection connection = DbUtils.getConnection();

                string sql = StringUtils.getString(-2122262863, 866009614 ^ -1256746239);
                var query = connection.Query<productSpecInfo>(sql, new { no = productID }, null, true);
                foreach (var item in query) {
                    list.Add(item);
                }
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(StringUtils.getString(186323677, 1554533509) + ex.Message);
            }
            finally {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// Clears list, then adds every productSpecInfo row returned for productID, in the order
        /// the query yields them.
        /// </summary>
        public static void GetProductSpecList(long productID, List<productSpecInfo> list)
        {
            list.Clear();

            try
            {
                SQLiteConnection connection = DbUtils.getConnection();

                string sql = StringUtils.getString(1451688759, 468036376 ^ -1942125525);
                var query = connection.Query<productSpecInfo>(sql, new { no = productID}, null, true);
                foreach (var item in query)
                {
                    list.Add(item);
                }
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(StringUtils.getString(926205376, -1104335974) + ex.Message);
            }
            finally {
                DbUtils.Close();
            }

        }


        /// <summary>
        /// Overload for an ObservableCollection; each Add raises a collection-changed event, one
        /// per row, after the initial Clear raises a reset.
        /// </summary>
        public static void GetProductSpecList(long productID, ObservableCollection<productSpecInfo> list)
        {
            list.Clear();
            try {
                SQLiteConnection connection = DbUtils.getConnection();

                string sql = StringUtils.getString(-1465513158, -1556609602 ^ 1231481807);
                var query = connection.Query<productSpecInfo>(sql, new { no = productID }, null, true);
                foreach (var item in query)
                {
                    list.Add(item);
                }
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(StringUtils.getString(-2077328198, 113474650) + ex.Message);
            }
            finally {
                DbUtils.Close();
            }

        }

        /// <summary>
        /// Runs the insert statement once per item; no value is returned, so a failure is visible
        /// only in the log.
        /// </summary>
        public static void InsertProductSpecInfo(List<productSpecInfo> list)
        {
            // An empty list returns before a connection is opened, so Close is not called either.
            if (list.Count <= 0)
            {
                return;
            }

            try
            {
                SQLiteConnection connection = DbUtils.getConnection();

                string sql = StringUtils.getString(-2027091183, 76735498 ^ -1723940490);

                // An exception on one item ends the loop there; later items are not executed.
                foreach (var item in list)
                {
                    connection.Execute(sql, item);
                }
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(StringUtils.getString(619150867, -822356745 ^ -1722206556) + ex.Message);
            }
            finally {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// Runs the update statement once per item after adjusting its AppUpdateFlag; failures are
        /// only logged.
        /// </summary>
        public static void UpdateProductSpecInfo(List<productSpecInfo> list)
        {
            if (list.Count <= 0)
            {
                return;
            }
            try
            {
                SQLiteConnection connection = DbUtils.getConnection();

                string sql = StringUtils.getString(-2039339134, -1096785333 ^ -1029600743);

                foreach (var item in list)
                {
                    // Items flagged 1 keep that value and every other value becomes 3, so flags 0,
                    // 1, 2 end up as 3, 1, 3. The change is made on the caller's objects before
                    // Execute, so it sticks even if that item's statement then fails.
                    if (item.AppUpdateFlag != 1) {
                        item.AppUpdateFlag = 3;
                    }
                    connection.Execute(sql, item);
                }
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(StringUtils.getString(1293088912, -724172207 ^ -1753696135) + ex.Message);
            }
            finally {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// Runs the statement with ExecuteScalar and, when a value comes back, writes it into
        /// info.ID so the caller sees the new identifier.
        /// </summary>
        public static int InsertSpecInfo(specInfo info)
        {
            int ret = 1;
            try {
                SQLiteConnection connection = DbUtils.getConnection();

                string sql = StringUtils.getString(-2039339134, -1622177825 ^ -1340796947);
                // ExecuteScalar returns the first column of the first row the statement yields, or
                // null when there is none.
                object newId = connection.ExecuteScalar(sql, info);
                // The value is converted through its text, so a long 42 becomes "42" and then 42;
                // text that is not an int makes int.Parse throw, which returns -1 even though the
                // statement ran.
                if (newId != null)
                    info.ID = int.Parse(newId.ToString());
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(StringUtils.getString(-1339691412, -425210220 ^ 765923422) + ex.Message);
                ret = -1;
            }
            finally {
                DbUtils.Close();
            }

            return ret;
        }

        /// <summary>
        /// Updates from info's properties; returns 1 unless an exception was caught.
        /// </summary>
        public static int UpdateSpecInfo(specInfo info)
        {
            int ret = 1;
            try
            {
                SQLiteConnection connection = DbUtils.getConnection();

                string sql = StringUtils.getString(333281674, 833393976 ^ 767804964);
                connection.Execute(sql, info);
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(StringUtils.getString(1247740535, -1705573069 ^ 88005721) + ex.Message);
                ret = -1;
            }
            finally {

                DbUtils.Close();
            }

            return ret;
        }

        /// <summary>
        /// Deletes using values bound from info; a statement that matches no row still returns 1.
        /// </summary>
        public static int DeleteSpecInfo(specInfo info)
        {
            int ret = 1;
            try
            {
                SQLiteConnection connection = DbUtils.getConnection();

                string sql = StringUtils.getString(989173487, -1642413904 ^ 1346982019);
                connection.Execute(sql, info);
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(StringUtils.getString(-507738720 ^ 1397689970, 1695124987 ^ 1931794633) + ex.Message);
                ret = -1;
            }
            finally {
                DbUtils.Close();
            }

            return ret;
        }

        /// <summary>
        /// Builds a scalar query from Global.SID and the escaped code, used twice, and reports true
        /// only when the result's text is exactly "1".
        /// </summary>
        public static bool IsSidUser(string code)
        {
            bool exist = false;
            try
            {
                // Single quotes in code are doubled before the value is concatenated into the SQL
                // text.
                string safeCode = EscapeSql(code);
                string sql = StringUtils.getString(-1421048435, -95055591) + Global.SID.ToString() + StringUtils.getString(103371163, -310118334) + safeCode + StringUtils.getString(1019451778, -103563185) + safeCode + StringUtils.getString(-815830680, -764853684 ^ 1850900061);
                SQLiteConnection connection = DbUtils.getConnection();
                // If the query yields no value, ExecuteScalar returns null and ToString throws;
                // the catch logs it and the method returns false.
                string itemvalue = connection.ExecuteScalar(sql).ToString();
                //存在
                if (itemvalue == "1")
                {
                    exist = true;
                }

            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(StringUtils.getString(1527506552, 1027506217) + ex.Message);
            }
            finally {
                DbUtils.Close();
            }

            return exist;
        }

        /// <summary>
        /// Builds the user query from Global.SLOGOID and parm, used twice, adds a sid condition in
        /// one case, then refills userList with the result.
        /// </summary>
        public static void GetUserList(long sid, string parm, ObservableCollection<userInfo> userList)
        {
            userList.Clear();
            try {
                string safeParm = EscapeSql(parm);
                string sql = StringUtils.getString(-1555711372, 333629203) + Global.SLOGOID.ToString() + StringUtils.getString(-188055975, 335910103 ^ -730432744) + safeParm + StringUtils.getString(326581099, 1524938273) + safeParm + StringUtils.getString(-1641556324, -519729121 ^ 1137473017);
                // The sid fragment is appended only when the login's super-admin flag is anything
                // other than "N"; with "N" the query has no sid part.
                if (GetLoginSuperAdminFlag() != "N")
                {
                    sql += StringUtils.getString(82648109, 24096332 ^ -1639066963) + sid.ToString();
                }
                SQLiteConnection connection = DbUtils.getConnection();

                // The values are already part of the SQL text, so no parameter object is passed.
                var query = connection.Query<userInfo>(sql, (object)null, null, true);
                foreach (var item in query)
                {
                    userList.Add(item);
                }
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(StringUtils.getString(310369734, 966553998) + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// Returns a new list of the users for sid, with sid appended as a number to the fetched
        /// SQL text.
        /// </summary>
        public static List<userInfo> GetCashUserList(Int64 sid)
        {
            // Created before the try, so the method returns an empty list, never null, when the
            // query fails.
            List<userInfo> list = new List<userInfo>();
            try
            {
                String sql = StringUtils.getString(-1657119831, 326800889 ^ -1350408554) + sid.ToString();
                SQLiteConnection connection = DbUtils.getConnection();

                var query = connection.Query<userInfo>(sql, (object)null, null, true);
                foreach (var item in query)
                {
                    list.Add(item);
                }
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(StringUtils.getString(1694789417 ^ 1968722543, 1322080175) + ex.Message);
            }
            finally {

                DbUtils.Close();
            }

            return list;
        }

        /// <summary>
        /// Looks up one user by sid and id, both appended as numbers to the SQL text; returns null
        /// when no row matches or an exception is caught.
        /// </summary>
        public static userInfo GetUserInfo(long sid, int id)
        {
            userInfo info = null;
            try
            {
                String sql = StringUtils.getString(1661784550, -579313740 ^ -2006447619) + sid.ToString() + StringUtils.getString(-1748687852, -152030485 ^ 535858267) + id.ToString();
                SQLiteConnection connection = DbUtils.getConnection();

                var query = connection.Query<userInfo>(sql, (object)null, null, true);
                foreach (var item in query)
                {
                    info = item;
                    // Only the first row is kept; any further rows are ignored.
                    break;
                }
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(StringUtils.getString(2055220180, 1757422430) + ex.Message);
            }
            finally {
                DbUtils.Close();
            }

            return info;
        }

        /// <summary>
        /// Updates from info's properties and returns 1, or -1 after logging an exception.
        /// </summary>
        public static int UpdateUserInfo(userInfo info)
        {
            int ret = 1;

            try {
                SQLiteConnection connection = DbUtils.getConnection();

                string sql = StringUtils.getString(1111257108, -1450022269 ^ -432530441);
                connection.Execute(sql, info);
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(StringUtils.getString(77678407, 663933804) + ex.Message);
                ret = -1;
            }
            finally {
                DbUtils.Close();
            }

            return ret;

        }

        /// <summary>
        /// Refills memberTypeList from a query built from Global.SLOGOID and the escaped parm.
        /// </summary>
        public static void GetMemberTypeList(string parm, ObservableCollection<memberTypeInfo> memberTypeList)
        {
            memberTypeList.Clear();

            long spid = Global.SLOGOID;
            try {
                string sql = StringUtils.getString(-1153924101, 840007451) + spid.ToString() + StringUtils.getString(-347597549, -1402601422 ^ -1055313553) + EscapeSql(parm) + StringUtils.getString(-446223525, 524689939);

                SQLiteConnection connection = DbUtils.getConnection();
                var query = connection.Query<memberTypeInfo>(sql, (object)null, null, true);
                foreach (var item in query)
                {
                    memberTypeList.Add(item);
                }
            }
            catch (Exception ex) {
                LogUtils.NotesToFile(StringUtils.getString(1761291286 ^ -554114663, 1165692398) + ex.Message);
            }
            finally {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// Binds spid as ID and id as VIPTYPEID, and returns null when nothing matches.
        /// </summary>
        public static memberTypeInfo GetMemberTypeInfo(long spid, long id)
        {
            memberTypeInfo info = null;
            try {
                SQLiteConnection connection = DbUtils.getConnection();

                string sql = StringUtils.getString(-1393258239, -416671663);
                var query = connection.Query<memberTypeInfo>(sql, new { ID = spid, VIPTYPEID = id }, null, true);
                // Each row overwrites info, so when several rows match, the last one returned is
                // kept.
                foreach (var item in query)
                {
                    info = item;
                }
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(StringUtils.getString(278704874 ^ 875490145, 313344661 ^ -686072651) + ex.Message);
            }
            finally {
                DbUtils.Close();
            }

            return info;
        }

        /// <summary>
        /// Inserts one member type from info's properties; returns 1 or -1.
        /// </summary>
        public static int InsertMemberTypeInfo(memberTypeInfo info)
        {
            int ret = 1;
            try
            {
                SQLiteConnection connection = DbUtils.getConnection();

                string sql = StringUtils.getString(-2111720313, -2008308258 ^ 1891899788);
                connection.Execute(sql, info);
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(StringUtils.getString(-2002464862, 806570171 ^ -1298786683) + ex.Message);
                ret = -1;
            }
            finally {
                DbUtils.Close();
            }

            return ret;
        }

        /// <summary>
        /// Runs the update once per list item on a single connection; an empty list runs nothing
        /// and still returns 1.
        /// </summary>
        public static int UpdateMemberTypeInfo(List<memberTypeInfo> list)
        {
            int ret = 1;
            try {

                SQLiteConnection connection = DbUtils.getConnection();

                string sql = StringUtils.getString(-1152711079, 235686108 ^ 25578273);
                // An exception on one item stops the loop there; later items are not executed and
                // the method returns -1.
                foreach (var item in list) {
                    connection.Execute(sql, item);
                }
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(StringUtils.getString(714776562 ^ -1142526277, 303116711 ^ -1856666653) + ex.Message);
                ret = -1;
            }
            finally
            {
                DbUtils.Close();
            }

            // Runs after the finally block, so this log entry is written on every call, on success
            // and on failure alike.
            LogUtils.NotesToFile(StringUtils.getString(2104132310, 1977943973));
            return ret;
        }

        /// <summary>
        /// Refills memberList from a query built from Global.SLOGOID and the escaped parm, used
        /// three times, with optional type and card-status filters, and numbers the rows.
        /// </summary>
        public static void GetMemberList(string parm, long typeid, long cardstatus, ObservableCollection<memberInfo> memberList)
        {
            memberList.Clear();
            long spid = Global.SLOGOID;
            try
            {
                string safeParm = EscapeSql(parm);
                string sql = StringUtils.getString(-107214993, -1989214510 ^ 1360256941) + spid.ToString() + StringUtils.getString(-1301279343, 413890267 ^ 1626363121) + safeParm + StringUtils.getString(-228503804, -1163165473 ^ -1374400098) + safeParm + StringUtils.getString(469347582, 1391298775) + safeParm + StringUtils.getString(-342966087, 21567170 ^ -324970011);
                // A typeid of 0 or below adds no type condition.
                if (typeid > 0) sql = sql + StringUtils.getString(-23526916, 1752604265 ^ 1727602665) + typeid.ToString();
                // The value 99 means no card-status condition; any other value, 0 and negatives
                // included, is appended.
                if (cardstatus != 99) sql = sql + StringUtils.getString(1146141235, -1704885551 ^ 1897377873) + cardstatus.ToString();

                SQLiteConnection connection = DbUtils.getConnection();
                // Seq numbers rows from 1 in the order the query returns them, so three rows get
                // 1, 2 and 3.
                int seq = 1;
                var query = connection.Query<memberInfo>(sql, (object)null, null, true);
                foreach (var item in query)
                {
                    item.Seq = seq;
                    memberList.Add(item);
                    seq++;
                }
            }
            catch (Exception ex)
            {
                LogUtils.NotesToFile(StringUtils.getString(-1739420284, 536619272) + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// Doubles each single quote, the SQL way of writing a quote inside a quoted literal, so
        /// O'Neil becomes O''Neil; null is returned as null and then concatenates as empty text.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
