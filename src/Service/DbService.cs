/*
 * Reads and writes settings rows (Sysparms), product type rows and product rows in a SQLite
 * database through Dapper. Each static method gets its connection from DbUtils.getConnection, runs
 * SQL text taken from EncodedStrings.Get, and calls DbUtils.Close in a finally block. Values reach
 * the SQL either as Dapper parameter objects or appended straight into the text. No method
 * rethrows: failures are logged through LogHelper.NotesToFile, and the caller sees null, an empty
 * or partly filled collection, or writes applied up to the failing row. Settings are copied onto a
 * parainfo object by reflection, and the product searches fill a list the caller owns.
 */
using ZalroDex.Entity;
using Dapper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Reflection;

namespace ZalroDex.Service
{
    public partial class DbService : BaseService
    {
        /// <summary>
        /// Returns the first row the query yields for the given key and storeid, or null when there
        /// is no row or the query fails; the caller cannot tell these two cases apart.
        /// </summary>
        public static Sysparms GetParams(long storeid, string key)
        {
            Sysparms result = null;
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                // The buffered flag (true) makes Dapper read every row before the loop starts, so
                // breaking after the first row still reads the whole result.
                foreach (Sysparms setting in conn.Query<Sysparms>(EncodedStrings.Get(956755755 ^ 956805229), new { key = key, storeid = storeid }, null, true, null, null))
                {
                    result = setting;
                    break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(EncodedStrings.Get(-1759092418 << 4 ^ 1919372334) + ex.Message);
            }
            finally
            {
                // Runs on success and on failure, so every call must be able to get a fresh
                // connection from DbUtils.getConnection next time.
                DbUtils.Close();
            }
            return result;
        }

        /// <summary>
        /// Adds every settings row to the caller's dictionary, mapping Keyid to Keyvalue, without
        /// clearing it first.
        /// </summary>
        public static void GetKeys(Dictionary<string, string> list)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (Sysparms setting in conn.Query<Sysparms>(EncodedStrings.Get(-899077481 ^ -899123843), null, null, true, null, null))
                {
                    // Dictionary.Add throws on a key already present or on a null Keyid. The
                    // exception is logged and the loop stops, so rows added before it stay in the
                    // dictionary and later rows are dropped.
                    list.Add(setting.Keyid, setting.Keyvalue);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(EncodedStrings.Get(-856794977 ^ -856737545) + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// Copies settings of one type onto pinfo by matching each row's Keyid to a public property
        /// name. If the storeid query returns no rows, rows stored under storeid -1 are used as
        /// defaults.
        /// </summary>
        public static void GetParamsForParaSet(string storeid, string type, parainfo pinfo)
        {
            // Holds the last key and value set in the first loop, so a conversion failure is
            // logged with the entry that caused it. The fallback loop does not update it.
            string lastEntry = "";
            try
            {
                bool found = false;
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (Sysparms setting in conn.Query<Sysparms>(EncodedStrings.Get(~-638688398 ^ 638647309), new { type = type, storeid = storeid }, null, true, null, null))
                {
                    found = true;
                    // A row whose Keyid matches no property is skipped, but it still counts as
                    // found and so prevents the fallback query.
                    PropertyInfo prop = pinfo.GetType().GetProperty(setting.Keyid);
                    if (prop != null)
                    {
                        lastEntry = setting.Keyid + EncodedStrings.Get(245842632 ^ 245769164) + setting.Keyvalue;
                        // For a nullable property the value is converted to the underlying type.
                        // For example, Keyvalue "5" on an int? property gives
                        // Nullable.GetUnderlyingType = int and ChangeType("5", int) = 5, which is
                        // then boxed and assigned. Text that cannot convert throws FormatException
                        // and ends the whole method.
                        prop.SetValue(pinfo, Convert.ChangeType(setting.Keyvalue, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType), null);
                    }
                }
                // The fallback runs only when the first query returned zero rows, not when rows
                // existed but none matched a property.
                if (!found)
                {
                    foreach (Sysparms setting in conn.Query<Sysparms>(EncodedStrings.Get(1788918407 ^ -1239425108 ^ -591526485), new { type = type, storeid = -1 }, null, true, null, null))
                    {
                        found = true;
                        PropertyInfo prop = pinfo.GetType().GetProperty(setting.Keyid);
                        if (prop != null)
                        {
                            prop.SetValue(pinfo, Convert.ChangeType(setting.Keyvalue, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType), null);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The log line carries lastEntry, which is empty if the failure came before any
                // property was set.
                LogHelper.NotesToFile(EncodedStrings.Get(-1257003718 ^ -1095951098 ^ 197122358) + lastEntry + EncodedStrings.Get(unchecked(-(356217232)) ^ -356126902) + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// Executes the statement once per setting, and Dapper binds the setting's properties to
        /// the SQL parameters by name. No transaction is used, so a failure leaves earlier rows
        /// updated and skips the rest.
        /// </summary>
        public static void UpdateSysParams(List<Sysparms> parmss)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (Sysparms setting in parmss)
                {
                    conn.Execute(EncodedStrings.Get(74391441 << 2 ^ 297606918), setting, null, null, null);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(EncodedStrings.Get(919037772 ^ 919014672) + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// Replaces the settings for one storeid and type as a unit: a first statement runs with
        /// storeid and type, then every setting is inserted, and the work commits only if all of it
        /// succeeds.
        /// </summary>
        public static void InsertSysParams(ObservableCollection<Sysparms> parmss, string storeid, string type)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                // Opening the transaction before the first statement lets Rollback undo both the
                // first statement and any inserts made before a failure.
                IDbTransaction transaction = conn.BeginTransaction();
                try
                {
                    conn.Query(EncodedStrings.Get(260099690 ^ 260156504), new { storeid = storeid, type = type }, null, true, null, null);
                    foreach (Sysparms setting in parmss)
                    {
                        conn.Execute(EncodedStrings.Get(~-221757819 ^ 221683768), setting, null, null, null);
                    }
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // The full exception text, stack trace included, is logged here. The outer
                    // catch only handles failures in getConnection, BeginTransaction or Rollback
                    // itself.
                    transaction.Rollback();
                    LogHelper.NotesToFile(EncodedStrings.Get(~170015733 ^ -170088776) + ex.ToString());
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(EncodedStrings.Get(unchecked(-139142657 + 299401010) ^ 160185219) + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// Inserts a single setting with no transaction; a failure is logged and nothing is
        /// returned to signal it.
        /// </summary>
        public static void InsertSysParams(Sysparms param)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                conn.Execute(EncodedStrings.Get(1730708764 ^ -2123649635 ^ -431863357), param, null, null, null);
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(EncodedStrings.Get(unchecked(272304374 + -1430059478) ^ -1157665284) + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// Runs a different statement from UpdateSysParams with the same per-row, non-transactional
        /// pattern: rows before a failure stay written.
        /// </summary>
        public static void UpdateParams(List<Sysparms> parmss)
        {
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (Sysparms setting in parmss)
                {
                    // Each Sysparms object is the parameter source, so its property names must
                    // match the named parameters in the SQL text.
                    conn.Execute(EncodedStrings.Get(1245345175 << 5 ^ 1196413414), setting, null, null, null);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(EncodedStrings.Get(-1237288466 ^ -1237247396) + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// Returns all type rows the query yields for spid; an error gives an empty list, never
        /// null.
        /// </summary>
        public static IList<typeInfo> QueryProductType(long spid)
        {
            IList<typeInfo> result = new List<typeInfo>();
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (typeInfo type in conn.Query<typeInfo>(EncodedStrings.Get(~-1906676256 ^ 1906635211), new { spid = spid }, null, true, null, null))
                {
                    result.Add(type);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(EncodedStrings.Get(1223298926 ^ 1223388136) + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return result;
        }

        /// <summary>
        /// Same pattern with a level parameter added; the list is empty on error or when no rows
        /// match.
        /// </summary>
        public static List<typeInfo> QueryProductType(long spid, int level)
        {
            List<typeInfo> result = new List<typeInfo>();
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (typeInfo type in conn.Query<typeInfo>(EncodedStrings.Get(unchecked(553515579 + 1642175732) ^ -2099317857), new { spid = spid, level = level }, null, true, null, null))
                {
                    result.Add(type);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(EncodedStrings.Get(2136746716 << 3 ^ -85970072) + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return result;
        }

        /// <summary>
        /// Passes typeid alongside spid; the result is a list even if at most one row is expected.
        /// </summary>
        public static List<typeInfo> QuerySpecProductType(long spid, int typeid)
        {
            List<typeInfo> result = new List<typeInfo>();
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (typeInfo type in conn.Query<typeInfo>(EncodedStrings.Get(-1293099474 ^ -1293042790), new { spid = spid, typeid = typeid }, null, true, null, null))
                {
                    result.Add(type);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(EncodedStrings.Get(-1237288466 ^ -1237246044) + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return result;
        }

        /// <summary>
        /// Runs its own query with spid only; callers get an empty list on failure.
        /// </summary>
        public static List<typeInfo> QueryShowProductType(long spid)
        {
            List<typeInfo> result = new List<typeInfo>();
            try
            {
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (typeInfo type in conn.Query<typeInfo>(EncodedStrings.Get(74391441 << 2 ^ 297605176), new { spid = spid }, null, true, null, null))
                {
                    result.Add(type);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(EncodedStrings.Get(-346378035 ^ -346302249) + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return result;
        }

        /// <summary>
        /// Returns the first product row or null.
        /// </summary>
        public static productInfo QueryProducts(long id)
        {
            productInfo result = null;
            try
            {
                // id is appended as text. A long's ToString gives only digits and an optional
                // minus sign, for example 42 becomes "42".
                string sql = EncodedStrings.Get(-1759092418 << 4 ^ 1919384492) + id.ToString();
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (productInfo product in conn.Query<productInfo>(sql, null, null, true, null, null))
                {
                    result = product;
                    break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(EncodedStrings.Get(~-967139017 ^ 967063158) + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return result;
        }

        /// <summary>
        /// Builds the SQL as a fixed prefix, then spid as text, then the default sort clause.
        /// </summary>
        public static List<productInfo> QueryProducts(long spid, bool promo)
        {
            List<productInfo> result = new List<productInfo>();
            try
            {
                string sql = EncodedStrings.Get(-856794977 ^ -856739715) + spid.ToString();
                // An empty string asks ProductService.GetProductSortSql for its default ordering,
                // and the result is appended to the end of the statement.
                string sortSql = ProductService.GetProductSortSql("");
                sql = sql + sortSql;
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (productInfo product in conn.Query<productInfo>(sql, null, null, true, null, null))
                {
                    result.Add(product);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(EncodedStrings.Get(-1755853253 ^ -1755928955) + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return result;
        }

        /// <summary>
        /// Same flow as QueryProducts(spid, promo), but spid is placed through string.Format into
        /// the placeholder of the SQL text.
        /// </summary>
        public static List<productInfo> QueryProductsByShowType(long spid, bool promo)
        {
            List<productInfo> result = new List<productInfo>();
            try
            {
                string sql = string.Format(EncodedStrings.Get(1245345175 << 5 ^ 1196415900), spid);
                string sortSql = ProductService.GetProductSortSql("");
                sql = sql + sortSql;
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (productInfo product in conn.Query<productInfo>(sql, null, null, true, null, null))
                {
                    result.Add(product);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(EncodedStrings.Get(-1685348000 ^ -1685403170) + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return result;
        }

        /// <summary>
        /// Same build-and-sort flow with a different SQL prefix, again with spid appended.
        /// </summary>
        public static List<productInfo> QueryALLProducts(long spid)
        {
            List<productInfo> result = new List<productInfo>();
            try
            {
                string sql = EncodedStrings.Get(1245345175 << 5 ^ 1196415462) + spid.ToString();
                string sortSql = ProductService.GetProductSortSql("");
                sql = sql + sortSql;
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (productInfo product in conn.Query<productInfo>(sql, null, null, true, null, null))
                {
                    result.Add(product);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(EncodedStrings.Get(74391441 << 2 ^ 297604408) + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return result;
        }

        /// <summary>
        /// Unlike the overloads above, the caller's sort value is passed through to
        /// GetProductSortSql.
        /// </summary>
        public static List<productInfo> QueryProducts(long spid, bool promo, string sort)
        {
            List<productInfo> result = new List<productInfo>();
            try
            {
                string sql = EncodedStrings.Get(427746888 ^ 427789994) + spid.ToString();
                string sortSql = ProductService.GetProductSortSql(sort);
                sql = sql + sortSql;
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (productInfo product in conn.Query<productInfo>(sql, null, null, true, null, null))
                {
                    result.Add(product);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(EncodedStrings.Get(846165523 ^ 846077613) + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return result;
        }

        /// <summary>
        /// typeid is inserted into the text twice and spid at the end. The anonymous object also
        /// supplies typeid, pid and spid for any named parameters in that text.
        /// </summary>
        public static List<productInfo> QueryProducts(long spid, long typeid, long pid, bool promo)
        {
            List<productInfo> result = new List<productInfo>();
            try
            {
                string sql = EncodedStrings.Get(1893371979 ^ 1893465069) + typeid.ToString() + EncodedStrings.Get(-1357550151 ^ -1357643473) + typeid.ToString() + EncodedStrings.Get(-856794977 ^ -856738767) + spid.ToString();
                string sortSql = ProductService.GetProductSortSql("");
                sql = sql + sortSql;
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (productInfo product in conn.Query<productInfo>(sql, new
                {
                    typeid = typeid,
                    pid = pid,
                    spid = spid
                }, null, true, null, null))
                {
                    result.Add(product);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(EncodedStrings.Get(349566984 ^ 349476036) + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
            return result;
        }

        /// <summary>
        /// Fills productList with a search by parm. If the first search finds nothing, a second
        /// search with different clauses runs on the same open connection. Both searches share the
        /// show-type filter and the sort clause.
        /// </summary>
        public static void QueryProducts(List<productInfo> productList, long spid, string parm, bool promo)
        {
            try
            {
                // The list is cleared before anything that can fail, so an error always leaves it
                // empty or holding only rows from a finished query.
                productList.Clear();
                parm = parm.Trim();
                // Doubles single quotes so the search text sits inside a quoted SQL literal, for
                // example O'Neil becomes O''Neil. A null parm throws at Trim and is logged.
                parm = parm.Replace("'", "''");
                string showTypes = "";
                // The show-type filter is added only when the ShowProductAllType setting differs
                // from the fixed value; otherwise showTypes stays empty and no filter is added.
                if (GlobalInfo.SysParainfo.ShowProductAllType != EncodedStrings.Get(-2082827164 ^ 1635740240 ^ -492444372))
                {
                    showTypes = GetShowTypeList();
                }
                string sql = EncodedStrings.Get(955375710 ^ 955287740) + spid.ToString();
                // Blank search text skips the search clause, so every product for spid is
                // returned, subject to the show-type filter.
                if (!string.IsNullOrWhiteSpace(parm))
                {
                    // The same escaped parm is placed into four separate literal positions of the
                    // search clause.
                    sql = sql + EncodedStrings.Get(258866693 ^ -2012454401 ^ -2023689464) + parm + EncodedStrings.Get(2136746716 << 3 ^ -85967890) + parm + EncodedStrings.Get(-177202488 ^ -177113116) + parm + EncodedStrings.Get(1609293630 ^ 1609216628) + parm + EncodedStrings.Get(-1631943242 ^ -1631852324);
                }
                if (!string.IsNullOrWhiteSpace(showTypes))
                {
                    sql = sql + EncodedStrings.Get(unchecked(-(1899834594)) ^ -1899774356) + showTypes + EncodedStrings.Get(438055886 ^ 438099712);
                }
                string sortSql = ProductService.GetProductSortSql("");
                sql = sql + sortSql;
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (productInfo product in conn.Query<productInfo>(sql, null, null, true, null, null))
                {
                    productList.Add(product);
                }
                // The fallback also runs when parm is blank and the first query returned nothing.
                if (productList.Count <= 0)
                {
                    // The fallback statement is rebuilt from scratch, with spid and parm placed
                    // into three literal positions, so nothing from the first clause carries over.
                    sql = EncodedStrings.Get(-2082827164 ^ 1635740240 ^ -492529962) + spid.ToString() + EncodedStrings.Get(877966167 ^ 878042831) + parm + EncodedStrings.Get(1231295656 ^ 616302344 ^ 1842970208) + parm + EncodedStrings.Get(853602643 ^ 853646523) + parm + EncodedStrings.Get(-7400616 ^ -7439030);
                    if (!string.IsNullOrWhiteSpace(showTypes))
                    {
                        sql = sql + EncodedStrings.Get(349566984 ^ 349476218) + showTypes + EncodedStrings.Get(unchecked(-(-1447002794)) ^ 1446997604);
                    }
                    // The sort clause computed before the first query is reused, so both searches
                    // order results the same way.
                    sql = sql + sortSql;
                    foreach (productInfo product in conn.Query<productInfo>(sql, null, null, true, null, null))
                    {
                        productList.Add(product);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(EncodedStrings.Get(unchecked(2113564 - 1349080554) ^ -1346927570) + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        /// <summary>
        /// Clears productList and fills it from one query with the escaped parm in one literal
        /// position. It adds no show-type filter, no sort clause and no fallback query.
        /// </summary>
        public static void QueryProductsByTm(List<productInfo> productList, long spid, string parm, bool promo)
        {
            try
            {
                productList.Clear();
                parm = parm.Trim();
                parm = parm.Replace("'", "''");
                // spid and the trimmed, quote-doubled parm are concatenated into the text; blank
                // parm is not special-cased here.
                string sql = EncodedStrings.Get(877966167 ^ 878042037) + spid.ToString() + EncodedStrings.Get(1231295656 ^ 616302344 ^ 1842970082) + parm + EncodedStrings.Get(unchecked(-(1899834594)) ^ -1899851274);
                SQLiteConnection conn = DbUtils.getConnection();
                foreach (productInfo product in conn.Query<productInfo>(sql, null, null, true, null, null))
                {
                    productList.Add(product);
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(EncodedStrings.Get(2034057018 ^ 2033996134) + ex.Message);
            }
            finally
            {
                DbUtils.Close();
            }
        }
    }
}
