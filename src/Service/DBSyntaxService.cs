/*
 * Brings the local SQLite schema up to date against a stored version text. CheckSyntax reads the
 * version kept under Constants.DB_VERSION through DbService, or a default from StringResource when
 * no row exists, and passes it to SyntaxExec. SyntaxExec walks a fixed sequence of date-style
 * thresholds. For each threshold later than the stored version, isUpdate returns true and that
 * block's statements run through ExecSyntax, many only after DbService.TableExist or FieldExist
 * reports the table or column missing. ExecSyntax sets the static syntaxFailed flag on a busy or
 * locked database, which CheckSyntax clears before the run and reads afterward to decide whether
 * UpdateDBVersion writes SyntaxExec's result.
 */
using ZalroDex.Entity;
using ZalroDex.Resources;
using ZalroDex.Utils;
using Dapper;
using System;
using System.Data.SQLite;

namespace ZalroDex.Service {
    /// <summary>
    /// Every member is static, so the class has no per-instance state. The syntaxFailed field is
    /// the one value carried between calls, and every caller in the process shares it.
    /// </summary>
    public class DBSyntaxService : BaseService {
        // Set when an ExecSyntax statement finds the database busy or locked during the current
        // CheckSyntax run.
        private static bool syntaxFailed;
        /// <summary>
        /// 取数据库当前的版本
        /// </summary>
        /// <returns></returns>
        public static string GetDBVersion() {
            // This is the fallback used when no parameter row exists. CheckSyntax hands this text
            // to isUpdate, which converts it with Convert.ToDateTime. It therefore has to parse as
            // a date, or the first isUpdate call in SyntaxExec throws before any statement is
            // issued.
            string version = StringResource.Get(unchecked(-91352728 + 1410979662) ^ 1319445730);
            // Looks up the row with id 0 under the Constants.DB_VERSION key. UpdateDBVersion
            // builds its row with the same id and key, so the two methods work on one entry.
            Sysparms param = DbService.GetParams(0, Constants.DB_VERSION);
            if (param != null) {
                // The stored text replaces the fallback even when it is null or empty. A null
                // Keyvalue becomes DateTime.MinValue in isUpdate, so every threshold counts as
                // newer and every versioned block runs. An empty string makes Convert.ToDateTime
                // throw FormatException.
                version = param.Keyvalue;
            }
            return version;
        }

        /// <summary>
        /// 更新数据库的版本
        /// </summary>
        /// <param name="version"></param>
        public static void UpdateDBVersion(string version) {
            // Built with id 0 and Constants.DB_VERSION to match the lookup in GetDBVersion, so the
            // next CheckSyntax call starts from this text.
            Sysparms param = new Sysparms(0, Constants.DB_VERSION, version);
            // No existence check is made here; what happens when a row with this id and key is
            // already present is decided by DbService.InsertSysParams.
            DbService.InsertSysParams(param);
        }

        /// <summary>
        /// Runs one full upgrade pass. The order of steps matters. The version must be read before
        /// SyntaxExec runs. The flag must be cleared before SyntaxExec and read after it, because
        /// ExecSyntax only ever sets it to true.
        /// </summary>
        public static void CheckSyntax() {
            string version = GetDBVersion();
            // The flag is static, so a busy or locked result from an earlier run would otherwise
            // survive. It would then hold back this run's version write even if every statement
            // now succeeds.
            syntaxFailed = false;
            // SyntaxExec compares every threshold with this one starting version, not with
            // thresholds it has already passed. A database several versions behind therefore gets
            // all its missing blocks in a single call, in file order.
            string newVersion = SyntaxExec(version);
            // Plain string comparison. The version is written only when the returned text differs
            // from the stored text and no statement met a busy or locked database, so those steps
            // run again next time.
            if (version != newVersion && !syntaxFailed) {
                UpdateDBVersion(newVersion);
            }
        }

        /// <summary>
        /// 判断是否需要更新
        /// </summary>
        /// <param name="version"></param>
        /// <param name="newversion"></param>
        /// <returns></returns>
        public static bool isUpdate(string version, string newversion) {
            // Parses both strings with Convert.ToDateTime under the current culture and returns
            // true only when the first is strictly earlier. Example: stored 2021-03-01 against
            // threshold 2021-05-10 gives true, so that block runs; against 2021-03-01 itself or
            // 2020-12-31 it gives false. A null argument becomes DateTime.MinValue. Text that does
            // not parse throws FormatException, which nothing in this class catches, so it ends
            // the whole SyntaxExec and CheckSyntax call.
            if (Convert.ToDateTime(version) < Convert.ToDateTime(newversion)) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// 执行Sql语句
        /// </summary>
        /// <param name="sql"></param>
        public static void ExecSyntax(string sql) {
            // Null or blank text returns before any connection is fetched, so such a step touches
            // neither the log nor the flag.
            if (string.IsNullOrWhiteSpace(sql)) {
                return;
            }
            try {
                // Each statement gets its own DbUtils.getConnection call, matched by DbUtils.Close
                // in the finally block. Every ExecSyntax call from SyntaxExec is therefore a
                // separate open, execute and close cycle.
                SQLiteConnection conn = DbUtils.getConnection();
                // Dapper's Execute runs the text as a command and returns an affected-row count,
                // which is discarded. Success is silent, and only an exception reaches the catch
                // block.
                conn.Execute(sql);
            } catch (Exception ex) {
                // Only the SQLite Busy and Locked result codes mark the run as failed, which keeps
                // the stored version unchanged so the same blocks are tried again next run. Any
                // other exception, SQLite or not, is only logged. The version can still advance
                // past the statement that raised it.
                SQLiteException sqlEx = ex as SQLiteException;
                if (sqlEx != null && (sqlEx.ResultCode == SQLiteErrorCode.Busy || sqlEx.ResultCode == SQLiteErrorCode.Locked)) {
                    // Later statements in the same run still execute after this point. On the next
                    // run, guarded statements whose table or column now exists are skipped, while
                    // unguarded statements at or after the stored version are issued again.
                    syntaxFailed = true;
                }
                // The log entry is a fixed prefix from StringResource followed by the exception
                // message. The failing statement text is not included.
                LogHelper.NotesToFile(StringResource.Get(-1752539932 ^ -1752657784) + ex.Message);
            } finally {
                // Runs after both success and a caught failure, so DbUtils.Close is reached on
                // every path out of the try block.
                DbUtils.Close();
            }
        }

        /// <summary>
        /// 执行更新的SQL语句
        /// </summary>
        /// <param name="sql"></param>
        public static void ExecUpdateSql(string sql) {
            // This path goes through SqlDbUtils rather than the DbUtils connection that ExecSyntax
            // uses. When Connect returns false, a fixed message is logged and the statement is
            // dropped with no retry.
            if (!SqlDbUtils.Connect()) {
                LogHelper.NotesToFile(StringResource.Get(1893371979 ^ 1893227713));
                return;
            }
            try {
                // Any exception is logged with its message and swallowed. Unlike ExecSyntax there
                // is no busy or locked test, and syntaxFailed is left unchanged whatever happens.
                SqlDbUtils.ExecuteSql(sql);
            } catch (Exception ex) {
                LogHelper.NotesToFile(StringResource.Get(1223298926 ^ 1223214046) + ex.Message);
            }
        }

        /// <summary>
        /// 自动更新本地数据库
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public static string SyntaxExec(string version) {
            // Both locals are overwritten before they are read. The method returns whatever the
            // last assignment to newVersion in the method leaves there.
            string newVersion = "";
            string sql = "";

            // Every key passed to StringResource.Get here is a constant integer expression. The
            // arithmetic only produces the int that selects an entry, so changing any operand
            // selects a different threshold, name or statement. Each block loads a threshold,
            // compares it with the starting version, and runs its statements only when the stored
            // version is strictly earlier.
            newVersion = StringResource.Get(720064197 ^ 719946257);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(-499796386 ^ -499680590);
                // Each ExecSyntax call catches its own errors, so a failure in this first
                // statement does not stop the second from running.
                ExecSyntax(sql);
                sql = StringResource.Get(-1755853253 ^ -1756036915);
                ExecSyntax(sql);
            }

            // Example: a stored version equal to this threshold, but earlier than the one above,
            // skips this block, because isUpdate needs strictly earlier. The run then moves on to
            // the next comparison. Nothing records which blocks ran; only the version text written
            // by CheckSyntax carries that forward.
            newVersion = StringResource.Get(-1619068812 ^ -1619253122);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(821117701 ^ 821269287);
                ExecSyntax(sql);
            }

            // Blocks up to here issue their statements with no existence check. They run in full
            // whenever their threshold is newer, including on any rerun after a busy or locked
            // failure.
            newVersion = StringResource.Get(unchecked(2113564 - 1349080554) ^ -1347145212);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(438055886 ^ 438233984);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(-503318854 ^ -503500824);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(unchecked(1547282068 + -739177282) ^ 807955000);
                ExecSyntax(sql);
            }

            // Thresholds are never compared with each other. Their position in the file, not their
            // dates, decides the order in which statements reach the database.
            newVersion = StringResource.Get(245842632 ^ 245733516);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(-1505313199 ^ -792637446 ^ 1988439031);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(unchecked(-(-1447002794)) ^ 1446861210);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(~-638688398 ^ 638797765);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(-302047094 ^ -1966342204 ^ 1731592874);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(~-1906676256 ^ 1906790371);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(-334522638 ^ -334673772);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(1201275610 ^ 1201200292);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(~-967877185 ^ 967998786);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(1788918407 ^ -1239425108 ^ -591545807);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(unchecked(-1470947981 + -148398779) ^ -1619502286);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(-546624155 ^ -546714425);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(-665091925 ^ -665230713);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(-2123160014 ^ -778929430 ^ 1357102748);
                ExecSyntax(sql);
            }

            // Each threshold text is also handed to Convert.ToDateTime. One that does not parse
            // throws in isUpdate and ends the run at this block, before its statements and every
            // later block.
            newVersion = StringResource.Get(778854616 ^ 778994274);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(unchecked(272304374 + -1430059478) ^ -1157829134);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(-899077481 ^ -898905647);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(unchecked(152882073 - 827726992) ^ -675001257);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(-1465673322 ^ -1465811800);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(1423232281 ^ -1788620334 ^ -1045038691);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(-1497953819 ^ -1498026945);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(-1237288466 ^ -1237148644);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(unchecked(152882073 - 827726992) ^ -675001857);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(245842632 ^ 245736902);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(~1362267712 ^ -1362127267);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(unchecked(-(-1393282815)) ^ 1393109253);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(1526653169 ^ 1526468225);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(-856794977 ^ -856902121);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(-715587513 << 6 ^ 1447231290);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(1026195506 ^ 1026060064);
                ExecSyntax(sql);
            }

            // Three unguarded statements run in the order written. Each has its own error
            // handling, so an earlier failure does not stop the later ones.
            newVersion = StringResource.Get(-1752539932 ^ -1752650526);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(1014093560 ^ 1014179558);
                ExecSyntax(sql);
                sql = StringResource.Get(-2082827164 ^ 1635740240 ^ -492369114);
                ExecSyntax(sql);
                sql = StringResource.Get(-1237288466 ^ -1237152008);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(568956209 ^ 569076881);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(-1393908339 ^ -342608648 ^ 1199335629);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(-84318665 ^ 569175192 ^ -619220839);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(-7400616 ^ -7476970);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(unchecked(-163186110 - 818411546) ^ -981665514);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(-1219561468 ^ -1219755182);
                ExecSyntax(sql);
            }

            // From here on most blocks guard their statements with TableExist or FieldExist.
            // Re-running such a block against a database that already has the table or column
            // issues nothing for that check.
            newVersion = StringResource.Get(-1995282544 ^ -1995400098);
            if (isUpdate(version, newVersion)) {
                //新增拣货分拣表
                if (!DbService.TableExist(StringResource.Get(1052746822 ^ 1052598176))) {
                    sql = StringResource.Get(-1639355269 ^ -1639214991);
                    ExecSyntax(sql);
                }
                // FieldExist takes a table name and a column name, both from StringResource, and
                // the statement runs only when that column is absent. The checks run in order, so
                // anything the TableExist step above created is already in place when this test
                // runs.
                if (!DbService.FieldExist(StringResource.Get(-275751573 ^ -275747483), StringResource.Get(~-967877185 ^ 968074596))) {
                    sql = StringResource.Get(47748840 ^ 47944150);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(558801887 ^ 558651409);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(-595522639 ^ -595457013);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(~900177986 ^ -899984087);
            if (isUpdate(version, newVersion)) {
                // Two independent column checks, each deciding only its own statement. One may run
                // while the other is skipped.
                if (!DbService.FieldExist(StringResource.Get(-1476663072 ^ 929248564 ^ -1869025830), StringResource.Get(~900177986 ^ -899984111))) {
                    sql = StringResource.Get(-148279062 ^ 514179842 ^ -376456922);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(-1995282544 ^ -1995286626), StringResource.Get(-715587513 << 6 ^ 1447238296))) {
                    sql = StringResource.Get(-1619068812 ^ -1619135744);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(-463017529 << 1 ^ -925968262);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(unchecked(-231619338 - -573989263) ^ 342567561);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(unchecked(-(-1670387989)) ^ 1670583789);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(-334522638 ^ -334717982);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(1755544455 ^ 1755346445);
            if (isUpdate(version, newVersion)) {
                if (!DbService.TableExist(StringResource.Get(unchecked(-(-1670387989)) ^ 1670393959))) {
                    sql = StringResource.Get(-346378035 ^ -346440337);
                    ExecSyntax(sql);
                }
                // The column test runs whether or not the table check above issued its statement.
                // The two checks do not depend on each other.
                if (!DbService.FieldExist(StringResource.Get(931777023 ^ 931846739), StringResource.Get(260099690 ^ 260300192))) {
                    sql = StringResource.Get(730917450 ^ 731117998);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(~-2059977829 ^ 2060177438);
            if (isUpdate(version, newVersion)) {
                if (!DbService.FieldExist(StringResource.Get(955375710 ^ 955446258), StringResource.Get(unchecked(1789250806 + 1077110418) ^ -1428543718))) {
                    sql = StringResource.Get(-1476663072 ^ 929248564 ^ -1868838534);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(1526653169 ^ 1526592349), StringResource.Get(258866693 ^ -2012454401 ^ -2023585102))) {
                    sql = StringResource.Get(~900177986 ^ -899986705);
                    ExecSyntax(sql);
                }
                // Uses the same table key as the check just above. These two checks therefore look
                // at two columns of one table, and each column is added on its own.
                if (!DbService.FieldExist(StringResource.Get(1526653169 ^ 1526592349), StringResource.Get(-1028686033 << 4 ^ 720693034))) {
                    sql = StringResource.Get(783437531 ^ 783375159);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(-302047094 ^ -1966342204 ^ 1731709234);
            if (isUpdate(version, newVersion)) {
                // Two table checks in one block. If both tables already exist, the block issues
                // nothing even though its threshold is newer.
                if (!DbService.TableExist(StringResource.Get(-956426680 ^ -956497700))) {
                    sql = StringResource.Get(~-2059977829 ^ 2060178128);
                    ExecSyntax(sql);
                }
                if (!DbService.TableExist(StringResource.Get(897941220 ^ 898001172))) {
                    sql = StringResource.Get(-205728044 ^ -205533498);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(unchecked(152882073 - 827726992) ^ -674908615);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(~-967877185 ^ 968080136);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(-1301378855 ^ -1301442179);
            if (isUpdate(version, newVersion)) {
                // Two unguarded statements issued back to back whenever this threshold is newer
                // than the stored version.
                sql = StringResource.Get(-515757550 >> 5 ^ -16185108);
                ExecSyntax(sql);
                sql = StringResource.Get(2136746716 << 3 ^ -85832540);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(-1685348000 ^ -1685537866);
            if (isUpdate(version, newVersion)) {
                // A single column check. When the column is already present the block does
                // nothing, and the version can still move past this threshold.
                if (!DbService.FieldExist(StringResource.Get(-148279062 ^ 514179842 ^ -376461050), StringResource.Get(-904818320 ^ -904754564))) {
                    sql = StringResource.Get(-7400616 ^ -7600006);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(-665091925 ^ -665281781);
            if (isUpdate(version, newVersion)) {
                // Five independent column checks. Any subset of the five statements may run,
                // depending on which columns already exist.
                if (!DbService.FieldExist(StringResource.Get(-2005952033 ^ -2005944255), StringResource.Get(730917450 ^ 730931914))) {
                    sql = StringResource.Get(unchecked(-139142657 + 299401010) ^ 160318089);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(~-967877185 ^ 967869406), StringResource.Get(194991111 ^ 194944145))) {
                    sql = StringResource.Get(unchecked(553515579 + 1642175732) ^ -2099475603);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(unchecked(1660839907 - -2132043019) ^ -502075598), StringResource.Get(-515757550 >> 5 ^ -16183888))) {
                    sql = StringResource.Get(~-221757819 ^ 221568396);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(unchecked(-91352728 + 1410979662) ^ 1319435034), StringResource.Get(-856794977 ^ -856865307))) {
                    sql = StringResource.Get(unchecked(1789250806 + 1077110418) ^ -1428541948);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(-2099596578 ^ -2099663658), StringResource.Get(-1759092418 << 4 ^ 1919225282))) {
                    sql = StringResource.Get(~-638688398 ^ 638747319);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(778854616 ^ 779058790);
            if (isUpdate(version, newVersion)) {
                if (!DbService.FieldExist(StringResource.Get(-499796386 ^ -499734442), StringResource.Get(32247355 ^ 32258361))) {
                    sql = StringResource.Get(-2080827907 ^ -2080765141);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(245842632 ^ 245652884);
            if (isUpdate(version, newVersion)) {
                if (!DbService.FieldExist(StringResource.Get(~900177986 ^ -899986415), StringResource.Get(1446293685 ^ 1446490049))) {
                    sql = StringResource.Get(-366018527 ^ -366207057);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(-970110377 ^ -970036657);
            if (isUpdate(version, newVersion)) {
                // This check is inverted: the statement runs only when the table already exists,
                // so a database without that table skips it.
                if (DbService.TableExist(StringResource.Get(~-245955654 ^ 246024099))) {
                    sql = StringResource.Get(-2005952033 ^ -2006140433);
                    ExecSyntax(sql);
                }
                // This is the only check in the block that acts on a missing table.
                if (!DbService.TableExist(StringResource.Get(-1548958500 ^ -1548861638))) {
                    sql = StringResource.Get(-473971603 ^ -474159929);
                    ExecSyntax(sql);
                }
                // Like the first check in this block, the statement runs only when its table is
                // present.
                if (DbService.TableExist(StringResource.Get(-2099596578 ^ -2099754696))) {
                    sql = StringResource.Get(260099690 ^ 260302252);
                    ExecSyntax(sql);
                }
                // The third present-table check in the block. If none of the three tables exist,
                // only the second check's statement can run.
                if (DbService.TableExist(StringResource.Get(-2099596578 ^ -2099674336))) {
                    sql = StringResource.Get(unchecked(-(-1393282815)) ^ 1393097941);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(unchecked(-1798343430 - 553916424) ^ 1942515356);
            if (isUpdate(version, newVersion)) {
                // This block mixes a column check, two table checks, unguarded statements and
                // further column checks. Each guarded statement depends only on its own test,
                // never on whether an earlier step in the block ran.
                if (!DbService.FieldExist(StringResource.Get(1609293630 ^ 1609092242), StringResource.Get(-546624155 ^ -546824221))) {
                    sql = StringResource.Get(-366018527 ^ -366202235);
                    ExecSyntax(sql);
                }
                if (!DbService.TableExist(StringResource.Get(~1362267712 ^ -1362214259))) {
                    sql = StringResource.Get(~170015733 ^ -169937060);
                    ExecSyntax(sql);
                }
                if (!DbService.TableExist(StringResource.Get(-1791192739 ^ 967898168 ^ -1399893171))) {
                    sql = StringResource.Get(1171221285 << 6 ^ 1943666438);
                    ExecSyntax(sql);
                }
                // Unguarded and placed between the table checks and the column checks. It runs
                // every time the block does, after any missing tables above have been handled.
                sql = StringResource.Get(32247355 ^ 32454211);
                ExecSyntax(sql);
                if (!DbService.FieldExist(StringResource.Get(~-967139017 ^ 967197734), StringResource.Get(-84318665 ^ 569175192 ^ -619269227))) {
                    sql = StringResource.Get(unchecked(272304374 + -1430059478) ^ -1157810574);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(~-979574087 ^ 979371944), StringResource.Get(1927668741 ^ 1927732695))) {
                    sql = StringResource.Get(-1791192739 ^ 967898168 ^ -1399890757);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(1755544455 ^ 1755341161), StringResource.Get(-503318854 ^ -503526168))) {
                    sql = StringResource.Get(2136746716 << 3 ^ -85824322);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(558801887 ^ 558741809), StringResource.Get(unchecked(-(-1670387989)) ^ 1670587335))) {
                    sql = StringResource.Get(unchecked(-139142657 + 299401010) ^ 160326623);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(572543690 ^ -117857758 ^ -623187450), StringResource.Get(unchecked(152882073 - 827726992) ^ -674917253))) {
                    sql = StringResource.Get(-2082827164 ^ 1635740240 ^ -492386886);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(1052746822 ^ 1052556968), StringResource.Get(unchecked(-163186110 - 818411546) ^ -981647814))) {
                    sql = StringResource.Get(~-1437464442 ^ 1437518677);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(-1497953819 ^ -1498148085), StringResource.Get(2034057018 ^ 2034107284))) {
                    sql = StringResource.Get(1893371979 ^ 1893313667);
                    ExecSyntax(sql);
                }
                // A table check placed after the column checks. Anything it creates is not yet
                // present while those column checks run.
                if (!DbService.TableExist(StringResource.Get(~152060431 ^ -152068602))) {
                    sql = StringResource.Get(438055886 ^ 438242948);
                    ExecSyntax(sql);
                }
                // Five unguarded statements end the block. They run whenever the threshold is
                // newer, whatever the checks above found.
                sql = StringResource.Get(1927668741 ^ 1927732193);
                ExecSyntax(sql);
                sql = StringResource.Get(-503318854 ^ -503531984);
                ExecSyntax(sql);
                sql = StringResource.Get(-7400616 ^ -7581116);
                ExecSyntax(sql);
                sql = StringResource.Get(919037772 ^ 918824270);
                ExecSyntax(sql);
                sql = StringResource.Get(~-1437464442 ^ 1437513105);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(unchecked(-91352728 + 1410979662) ^ 1319414644);
            if (isUpdate(version, newVersion)) {
                if (!DbService.FieldExist(StringResource.Get(-1752539932 ^ -1752608952), StringResource.Get(-970110377 ^ -970061427))) {
                    sql = StringResource.Get(unchecked(-(-1447002794)) ^ 1446822238);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(258866693 ^ -2012454401 ^ -2023564394);
            if (isUpdate(version, newVersion)) {
                // Three checks, each on the table and column pair its own keys select. They run
                // independently and in order.
                if (!DbService.FieldExist(StringResource.Get(1932186767 ^ 1932118663), StringResource.Get(-322483279 ^ -322695371))) {
                    sql = StringResource.Get(unchecked(-(1863142102)) ^ -1863192132);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(-177202488 ^ -177011520), StringResource.Get(1526653169 ^ 1526571819))) {
                    sql = StringResource.Get(931777023 ^ 931826939);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(-715587513 << 6 ^ 1447235528), StringResource.Get(unchecked(-(1899834594)) ^ -1899915676))) {
                    sql = StringResource.Get(unchecked(-(-1393282815)) ^ 1393068911);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(unchecked(-1321073240 - 841696502) ^ 2132117168);
            if (isUpdate(version, newVersion)) {
                if (!DbService.FieldExist(StringResource.Get(~152060431 ^ -152069010), StringResource.Get(955375710 ^ 955426372))) {
                    sql = StringResource.Get(1223298926 ^ 1223248192);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(unchecked(-163186110 - 818411546) ^ -981646178);
            if (isUpdate(version, newVersion)) {
                if (!DbService.FieldExist(StringResource.Get(unchecked(272304374 + -1430059478) ^ -1157747010), StringResource.Get(955375710 ^ 955426448))) {
                    sql = StringResource.Get(~-967877185 ^ 968090786);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(unchecked(-163186110 - 818411546) ^ -981646012);
            if (isUpdate(version, newVersion)) {
                if (!DbService.FieldExist(StringResource.Get(unchecked(-231619338 - -573989263) ^ 342572139), StringResource.Get(1609293630 ^ 1609078970))) {
                    sql = StringResource.Get(-1685348000 ^ -1685526848);
                    ExecSyntax(sql);
                }
                // Runs after the column check whether or not that check issued anything.
                sql = StringResource.Get(-1505313199 ^ -792637446 ^ 1988409755);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(1609293630 ^ 1609078782);
            if (isUpdate(version, newVersion)) {
                if (!DbService.FieldExist(StringResource.Get(32247355 ^ 32445653), StringResource.Get(-1393908339 ^ -342608648 ^ 1199430061))) {
                    sql = StringResource.Get(~-967877185 ^ 968092340);
                    ExecSyntax(sql);
                }
                // As in the block above, an unguarded statement follows a single column check and
                // runs regardless of its result.
                sql = StringResource.Get(-899077481 ^ -898997485);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(-2005952033 ^ -2006133813);
            if (isUpdate(version, newVersion)) {
                // Five column checks run in sequence. The last one reuses the table key from the
                // first column check of the large block above, testing a different column.
                if (!DbService.FieldExist(StringResource.Get(-1476663072 ^ 929248564 ^ -1868837256), StringResource.Get(-7400616 ^ -7579276))) {
                    sql = StringResource.Get(451824431 ^ 451740007);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(-1301378855 ^ -1301441993), StringResource.Get(~1827200324 ^ -1827379091))) {
                    sql = StringResource.Get(unchecked(-1321073240 - 841696502) ^ 2132118084);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(~900177986 ^ -899988141), StringResource.Get(-856794977 ^ -856878313))) {
                    sql = StringResource.Get(unchecked(1789250806 + 1077110418) ^ -1428522962);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(-856794977 ^ -856866191), StringResource.Get(931777023 ^ 931825097))) {
                    sql = StringResource.Get(-2099596578 ^ -2099642740);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(~-967139017 ^ 967197734), StringResource.Get(919037772 ^ 918825900))) {
                    sql = StringResource.Get(-177202488 ^ -176990660);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(-515757550 >> 5 ^ -16163796);
            if (isUpdate(version, newVersion)) {
                if (!DbService.FieldExist(StringResource.Get(1893371979 ^ 1893303271), StringResource.Get(-84318665 ^ 569175192 ^ -619341973))) {
                    sql = StringResource.Get(1932186767 ^ 1932106011);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(1987583447 ^ 1987793857);
            if (isUpdate(version, newVersion)) {
                if (!DbService.FieldExist(StringResource.Get(-366018527 ^ -366208305), StringResource.Get(unchecked(-231619338 - -573989263) ^ 342583467))) {
                    sql = StringResource.Get(-1639355269 ^ -1639308743);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(258866693 ^ -2012454401 ^ -2023567054);
            if (isUpdate(version, newVersion)) {
                if (!DbService.FieldExist(StringResource.Get(558801887 ^ 558795259), StringResource.Get(~-2059977829 ^ 2060159620))) {
                    sql = StringResource.Get(897941220 ^ 897986590);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(677100924 ^ -908260886 ^ -511271246), StringResource.Get(821117701 ^ 821169271))) {
                    sql = StringResource.Get(1788918407 ^ -1239425108 ^ -591648095);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(unchecked(-(-1536781661)) ^ 1536834889);
            if (isUpdate(version, newVersion)) {
                if (!DbService.FieldExist(StringResource.Get(~170015733 ^ -169945178), StringResource.Get(-2005952033 ^ -2005946659))) {
                    sql = StringResource.Get(-1548958500 ^ -1548774160);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(-546624155 ^ -546800163);
            if (isUpdate(version, newVersion)) {
                // Creates its table only when absent. The block has no other step, so an existing
                // table leaves it with nothing to do.
                if (!DbService.TableExist(StringResource.Get(-970110377 ^ -970097205))) {
                    sql = StringResource.Get(2137961983 ^ 172226751 ^ 1965956496);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(-1465673322 ^ -1465857172);
            if (isUpdate(version, newVersion)) {
                if (!DbService.FieldExist(StringResource.Get(~1362267712 ^ -1362206189), StringResource.Get(unchecked(-1798343430 - 553916424) ^ 1942491104))) {
                    sql = StringResource.Get(-1995282544 ^ -1995361098);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(~-967877185 ^ 968094170);
            if (isUpdate(version, newVersion)) {
                // Two unguarded statements. Both run, in order, whenever this threshold is newer.
                sql = StringResource.Get(245842632 ^ 245633402);
                ExecSyntax(sql);
                sql = StringResource.Get(-7400616 ^ -7583998);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(1526653169 ^ 1526576155);
            if (isUpdate(version, newVersion)) {
                // A single unguarded statement. It is issued again on every run whose stored
                // version is still earlier than this threshold, including a rerun after a busy or
                // locked failure elsewhere.
                sql = StringResource.Get(-1619068812 ^ -1619153546);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(unchecked(-1901888068 - -1873848578) ^ -27823312);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(-275751573 ^ -275576627);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(-177202488 ^ -176993056);
            if (isUpdate(version, newVersion)) {
                // Two column checks on pairs selected by their own keys. A present column skips
                // only its own statement.
                if (!DbService.FieldExist(StringResource.Get(-2123160014 ^ -778929430 ^ 1356954950), StringResource.Get(-1505313199 ^ -792637446 ^ 1988405227))) {
                    sql = StringResource.Get(unchecked(2021651704 - -250700012) ^ -2022571086);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(720064197 ^ 719868971), StringResource.Get(unchecked(-1321073240 - 841696502) ^ 2132121330))) {
                    sql = StringResource.Get(-7400616 ^ -7584334);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(unchecked(-(1863142102)) ^ -1863196074);
            if (isUpdate(version, newVersion)) {
                // A single unguarded statement with no existence check.
                sql = StringResource.Get(-1505313199 ^ -792637446 ^ 1988404799);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(~900177986 ^ -900003917);
            if (isUpdate(version, newVersion)) {
                if (!DbService.FieldExist(StringResource.Get(877966167 ^ 878161247), StringResource.Get(427746888 ^ 427671150))) {
                    sql = StringResource.Get(unchecked(2021651704 - -250700012) ^ -2022568532);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(-1465673322 ^ -1465874530), StringResource.Get(821117701 ^ 821173203))) {
                    sql = StringResource.Get(349566984 ^ 349610224);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(unchecked(553515579 + 1642175732) ^ -2099458393);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(-346378035 ^ -346429075);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(-2080827907 ^ -2080747575);
            if (isUpdate(version, newVersion)) {
                // Both statements run together only when the table is missing. A database that
                // already has the table gets neither.
                if (!DbService.TableExist(StringResource.Get(-970110377 ^ -970059749))) {
                    sql = StringResource.Get(1572586717 ^ 1572380335);
                    ExecSyntax(sql);
                    sql = StringResource.Get(-148279062 ^ 514179842 ^ -376444916);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(1423232281 ^ -1788620334 ^ -1045151593);
            if (isUpdate(version, newVersion)) {
                // Table and column checks interleave in this block. Each statement depends only on
                // the test just before it, so a missing column can be added even when a table
                // check earlier in the block found nothing to do.
                if (!DbService.TableExist(StringResource.Get(-1357550151 ^ -1357499955))) {
                    sql = StringResource.Get(~-245955654 ^ 246128851);
                    ExecSyntax(sql);
                }
                if (!DbService.TableExist(StringResource.Get(-2099596578 ^ -2099647310))) {
                    sql = StringResource.Get(-515757550 >> 5 ^ -16166976);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(-503318854 ^ -503326940), StringResource.Get(-334522638 ^ -334694782))) {
                    sql = StringResource.Get(unchecked(1547282068 + -739177282) ^ 808047574);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(-1465673322 ^ -1465665528), StringResource.Get(720064197 ^ 719859257))) {
                    sql = StringResource.Get(1927668741 ^ 1927709971);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(-899077481 ^ -899086027), StringResource.Get(955375710 ^ 955417036))) {
                    sql = StringResource.Get(260099690 ^ 260288460);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(-856794977 ^ -856786141), StringResource.Get(unchecked(272304374 + -1430059478) ^ -1157796554))) {
                    sql = StringResource.Get(245842632 ^ 245637368);
                    ExecSyntax(sql);
                }
                if (!DbService.TableExist(StringResource.Get(-1548958500 ^ -1548769680))) {
                    sql = StringResource.Get(-79274683 ^ -2018818130 ^ 2096003121);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(-1548958500 ^ -1548949718), StringResource.Get(2136746716 << 3 ^ -85912414))) {
                    sql = StringResource.Get(unchecked(1547282068 + -739177282) ^ 808048588);
                    ExecSyntax(sql);
                }
                if (!DbService.TableExist(StringResource.Get(-1685348000 ^ -1685535626))) {
                    sql = StringResource.Get(-503318854 ^ -503540862);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(-1791192739 ^ 967898168 ^ -1399913541);
            if (isUpdate(version, newVersion)) {
                // An unguarded statement, issued whenever this threshold is newer.
                sql = StringResource.Get(47748840 ^ 47968286);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(-2082827164 ^ 1635740240 ^ -492398154);
            if (isUpdate(version, newVersion)) {
                // Two column checks, each adding its own column when FieldExist reports it
                // missing.
                if (!DbService.FieldExist(StringResource.Get(558801887 ^ 558794153), StringResource.Get(-1293099474 ^ -1292924818))) {
                    sql = StringResource.Get(unchecked(-(-1447002794)) ^ 1446831408);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(~-245955654 ^ 246125653), StringResource.Get(720064197 ^ 719853701))) {
                    sql = StringResource.Get(558801887 ^ 558746609);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(-970110377 ^ -970054925);
            if (isUpdate(version, newVersion)) {
                if (!DbService.FieldExist(StringResource.Get(1788918407 ^ -1239425108 ^ -591442161), StringResource.Get(-2123160014 ^ -778929430 ^ 1357001828))) {
                    sql = StringResource.Get(-334522638 ^ -334692826);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(2034057018 ^ 2034128496);
            if (isUpdate(version, newVersion)) {
                // Three independent column checks. Order only matters for what the database sees,
                // not for which checks run.
                if (!DbService.FieldExist(StringResource.Get(438055886 ^ 438047078), StringResource.Get(-2080827907 ^ -2080736097))) {
                    sql = StringResource.Get(47748840 ^ 47972246);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(unchecked(-139142657 + 299401010) ^ 160267161), StringResource.Get(677100924 ^ -908260886 ^ -511320432))) {
                    sql = StringResource.Get(-334522638 ^ -334693168);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(unchecked(1547282068 + -739177282) ^ 808096250), StringResource.Get(955375710 ^ 955419380))) {
                    sql = StringResource.Get(unchecked(1005210203 - -1317596438) ^ -1972347465);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(-970110377 ^ -970055399);
            if (isUpdate(version, newVersion)) {
                // Four column checks on key-selected table and column pairs, each with a single
                // statement.
                if (!DbService.FieldExist(StringResource.Get(~-2059977829 ^ 2059988544), StringResource.Get(-899077481 ^ -899005967))) {
                    sql = StringResource.Get(-1028686033 << 4 ^ 720673138);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(-148279062 ^ 514179842 ^ -376661556), StringResource.Get(1788918407 ^ -1239425108 ^ -591655209))) {
                    sql = StringResource.Get(-177202488 ^ -176982306);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(~-967877185 ^ 967870564), StringResource.Get(unchecked(1391775453 - 215707134) ^ 1176112251))) {
                    sql = StringResource.Get(-2123160014 ^ -778929430 ^ 1357000734);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(-546624155 ^ -546816311), StringResource.Get(-1219561468 ^ -1219652286))) {
                    sql = StringResource.Get(1231295656 ^ 616302344 ^ 1843101384);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(-1631943242 ^ -1631982666);
            if (isUpdate(version, newVersion)) {
                if (!DbService.FieldExist(StringResource.Get(677100924 ^ -908260886 ^ -511334598), StringResource.Get(-1755853253 ^ -1756061661))) {
                    sql = StringResource.Get(~-979574087 ^ 979399536);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(-499796386 ^ -499722004);
            if (isUpdate(version, newVersion)) {
                // This table key appears again in a later block's column check, where the same
                // table is tested for a different column.
                if (!DbService.FieldExist(StringResource.Get(258866693 ^ -2012454401 ^ -2023584682), StringResource.Get(194991111 ^ 194788045))) {
                    sql = StringResource.Get(-84318665 ^ 569175192 ^ -619256757);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(unchecked(-(-1726033777)) ^ 1726103553);
            if (isUpdate(version, newVersion)) {
                if (!DbService.FieldExist(StringResource.Get(572543690 ^ -117857758 ^ -623256884), StringResource.Get(-715587513 << 6 ^ 1447263816))) {
                    sql = StringResource.Get(-1465673322 ^ -1465846222);
                    ExecSyntax(sql);
                }
            }

            // No isUpdate test guards this check. It runs on every CheckSyntax call whatever the
            // stored version, and its statement is issued whenever the table is missing.
            if (!DbService.TableExist(StringResource.Get(-515757550 >> 5 ^ -16110412))) {
                sql = StringResource.Get(~1827200324 ^ -1827383095);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(~-1437464442 ^ 1437501837);
            if (isUpdate(version, newVersion)) {
                if (!DbService.FieldExist(StringResource.Get(258866693 ^ -2012454401 ^ -2023584682), StringResource.Get(unchecked(1005210203 - -1317596438) ^ -1972352899))) {
                    // Two statements share one column check and run together only when the column
                    // is missing. If the first fails with a non-busy error, the second is still
                    // issued.
                    sql = StringResource.Get(-1791192739 ^ 967898168 ^ -1399907767);
                    ExecSyntax(sql);
                    sql = StringResource.Get(-1791192739 ^ 967898168 ^ -1399907675);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(1893371979 ^ 1893273687);
            if (isUpdate(version, newVersion)) {
                if (!DbService.FieldExist(StringResource.Get(-2080827907 ^ -2080764939), StringResource.Get(-856794977 ^ -856827733))) {
                    // As in the block above, a pair of statements depends on one FieldExist
                    // result.
                    sql = StringResource.Get(-334522638 ^ -334752066);
                    ExecSyntax(sql);
                    sql = StringResource.Get(-856794977 ^ -856827781);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(unchecked(-(-1536781661)) ^ 1536879671);
            if (isUpdate(version, newVersion)) {
                // A single table check. An existing table makes this block a no-op.
                if (!DbService.TableExist(StringResource.Get(720064197 ^ 719900487))) {
                    sql = StringResource.Get(1927668741 ^ 1927701933);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(~-967877185 ^ 968042608);
            // Neither this table check nor the next one is wrapped in an isUpdate test. Both
            // tables are checked and created if missing on every call, whatever the stored
            // version.
            if (!DbService.TableExist(StringResource.Get(~1362267712 ^ -1362166793))) {
                sql = StringResource.Get(260099690 ^ 260260876);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(778854616 ^ 779087310);
            if (!DbService.TableExist(StringResource.Get(1223298926 ^ 1223262784))) {
                sql = StringResource.Get(-1028686033 << 4 ^ 720666536);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(-473971603 ^ -474196889);
            if (isUpdate(version, newVersion)) {
                // A versioned block resumes the threshold pattern after the two unconditional
                // table checks.
                if (!DbService.FieldExist(StringResource.Get(1026195506 ^ 1026100508), StringResource.Get(-1393908339 ^ -342608648 ^ 1199374679))) {
                    sql = StringResource.Get(~-638688398 ^ 638717115);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(-503318854 ^ -503552398);
            if (isUpdate(version, newVersion)) {
                // Unguarded single statements in this block and the next run whenever their
                // thresholds are newer.
                sql = StringResource.Get(730917450 ^ 731085482);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(-856794977 ^ -856831547);
            if (isUpdate(version, newVersion)) {
                sql = StringResource.Get(unchecked(1005210203 - -1317596438) ^ -1972328957);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(~170015733 ^ -169978386);
            if (isUpdate(version, newVersion)) {
                // Table checks in this block and the next create their tables only when absent.
                if (!DbService.TableExist(StringResource.Get(unchecked(152882073 - 827726992) ^ -674939147))) {
                    sql = StringResource.Get(-2082827164 ^ 1635740240 ^ -492409794);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(1245345175 << 5 ^ 1196238714);
            if (isUpdate(version, newVersion)) {
                if (!DbService.TableExist(StringResource.Get(1893371979 ^ 1893271033))) {
                    sql = StringResource.Get(~-638688398 ^ 638716251);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(unchecked(152882073 - 827726992) ^ -674941067);
            if (isUpdate(version, newVersion)) {
                if (!DbService.TableExist(StringResource.Get(~-979574087 ^ 979404242))) {
                    sql = StringResource.Get(-1393908339 ^ -342608648 ^ 1199376823);
                    ExecSyntax(sql);
                }
                if (!DbService.TableExist(StringResource.Get(260099690 ^ 260275620))) {
                    sql = StringResource.Get(~-967139017 ^ 967241012);
                    ExecSyntax(sql);
                }
                // An unguarded statement after two table checks. It runs whenever the threshold is
                // newer, after any missing tables above have been handled.
                sql = StringResource.Get(unchecked(-1901888068 - -1873848578) ^ -27790426);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(194991111 ^ 194806177);
            if (isUpdate(version, newVersion)) {
                if (!DbService.TableExist(StringResource.Get(-1465673322 ^ -1465889752))) {
                    sql = StringResource.Get(-1465673322 ^ -1465889666);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(~-74286402 ^ 74341617);
            if (isUpdate(version, newVersion)) {
                if (!DbService.FieldExist(StringResource.Get(unchecked(-(1863142102)) ^ -1863150412), StringResource.Get(~900177986 ^ -900113051))) {
                    sql = StringResource.Get(1171221285 << 6 ^ 1943605384);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(1987583447 ^ 1987823503);
            if (isUpdate(version, newVersion)) {
                // Two column checks, each adding its own column only when it is missing.
                if (!DbService.FieldExist(StringResource.Get(~-979574087 ^ 979581814), StringResource.Get(451824431 ^ 451776863))) {
                    sql = StringResource.Get(-1619068812 ^ -1619189000);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(572543690 ^ -117857758 ^ -623257896), StringResource.Get(797571752 ^ 797581748))) {
                    sql = StringResource.Get(1755544455 ^ 1755357361);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(-595522639 ^ -595406733);
            if (isUpdate(version, newVersion)) {
                // A single unguarded statement, issued on every run that finds the stored version
                // earlier than this threshold.
                sql = StringResource.Get(unchecked(-1470947981 + -148398779) ^ -1619435166);
                ExecSyntax(sql);
            }

            newVersion = StringResource.Get(unchecked(-(-1447002794)) ^ 1446797000);
            if (isUpdate(version, newVersion)) {
                if (!DbService.TableExist(StringResource.Get(unchecked(1789250806 + 1077110418) ^ -1428492302))) {
                    sql = StringResource.Get(-1631943242 ^ -1632020178);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(~170015733 ^ -169993280);
            if (isUpdate(version, newVersion)) {
                // Two column checks on separate key-selected pairs.
                if (!DbService.FieldExist(StringResource.Get(-366018527 ^ -366004983), StringResource.Get(-1548958500 ^ -1548805314))) {
                    sql = StringResource.Get(-715587513 << 6 ^ 1447284284);
                    ExecSyntax(sql);
                }
                if (!DbService.FieldExist(StringResource.Get(-2082827164 ^ 1635740240 ^ -492451044), StringResource.Get(-366018527 ^ -366157651))) {
                    sql = StringResource.Get(unchecked(-(-1447002794)) ^ 1446797836);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(unchecked(1660839907 - -2132043019) ^ -502190632);
            if (isUpdate(version, newVersion)) {
                if (!DbService.FieldExist(StringResource.Get(74391441 << 2 ^ 297755818), StringResource.Get(unchecked(1660839907 - -2132043019) ^ -502190688))) {
                    sql = StringResource.Get(245842632 ^ 245670802);
                    ExecSyntax(sql);
                }
            }

            newVersion = StringResource.Get(1927668741 ^ 1927677407);
            if (isUpdate(version, newVersion)) {
                if (!DbService.FieldExist(StringResource.Get(778854616 ^ 778850546), StringResource.Get(unchecked(-(1863142102)) ^ -1863232296))) {
                    sql = StringResource.Get(~1362267712 ^ -1362193493);
                    ExecSyntax(sql);
                }
            }

            // The last threshold in the sequence. Its text is what the method returns whether or
            // not this block runs.
            newVersion = StringResource.Get(-1791192739 ^ 967898168 ^ -1399879733);
            if (isUpdate(version, newVersion)) {
                if (!DbService.FieldExist(StringResource.Get(unchecked(553515579 + 1642175732) ^ -2099477373), StringResource.Get(1223298926 ^ 1223290280))) {
                    sql = StringResource.Get(unchecked(272304374 + -1430059478) ^ -1157763590);
                    ExecSyntax(sql);
                }
            }
            // Returns the final threshold text, not the highest threshold whose block actually
            // ran. A stored version earlier than every threshold and one lying between two
            // thresholds both yield this same text. CheckSyntax writes it unless it equals the
            // stored text or the flag is set.
            return newVersion;
        }


    }
}
