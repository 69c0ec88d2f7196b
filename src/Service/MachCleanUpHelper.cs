/*
 * Clears local database data for a machine record according to its two cleanup flags, then reports
 * the cleanup to the server. CleanUpLocalData gets a connection from DbUtils, runs a fixed
 * sequence of SQL statements inside one transaction with a log note before each, commits, and only
 * then calls ClientSynRequest.UpdateMachClearUp. CleanUp_ALL set to 1 runs a longer block and then
 * the same block that CleanUp_YW triggers. With neither flag set no statement runs, but the empty
 * transaction is still committed. A failing step inside the transaction rolls back and stops, any
 * other failure shows a message box, and DbUtils.Close runs on every exit.
 */
using B6YFPfRtS1hAsCAfxAkk;
using ZalroDex;
using ZalroDex.Controls;
using ZalroDex.Entity;
using ZalroDex.Utils;
using Dapper;
using System;
using System.Data;
using System.Data.SQLite;

using System.Runtime.CompilerServices;
namespace ZalroDex.Service
{
    /// <summary>
    /// Holds one static method and no state of its own; each call takes its connection from
    /// DbUtils.getConnection and releases it through DbUtils.Close.
    /// </summary>
    class MachCleanUpHelper
    {
        /// <summary>
        /// mach supplies the two flags, each compared against 1L, so any other value, including 0,
        /// counts as off. A null mach throws at the first flag read inside the inner try, which
        /// leads to the rollback path and its failure message.
        /// </summary>
        public static void CleanUpLocalData(machInfo mach)
        {
            try
            {
                // The connection and transaction are obtained outside the inner try, so a failure
                // here skips the rollback path and lands in the outer catch, which only shows a
                // message.
                SQLiteConnection connection = DbUtils.getConnection();
                // The transaction is opened on the same connection that runs every statement
                // below, and it is ended once: by Rollback in the inner catch or by Commit after
                // the inner try.
                IDbTransaction transaction = connection.BeginTransaction();
                try
                {
                    // The full block runs only when CleanUp_ALL is exactly 1. A log note precedes
                    // each statement, so after a failure the last note in the log marks the last
                    // statement that was reached.
                    if (mach.CleanUp_ALL == 1L)
                    {
                        // Two notes come before the first statement of this block; from the next
                        // line on, notes and statements alternate.
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1755544455 ^ 1755792115));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1245345175 << 5 ^ 1196067698));
                        // Every Execute here passes no parameters and no transaction object and
                        // leaves the timeout and command type at Dapper's defaults, so each call
                        // runs its statement text as it stands.
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1171221285 << 6 ^ 1943990402), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-2082827164 ^ 1635740240 ^ -492714956));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-275751573 ^ -275486909), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-366018527 ^ -366265729));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-463017529 << 1 ^ -926291704), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(1789250806 + 1077110418) ^ -1428354764));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-245955654 ^ 246204065), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(2136746716 << 3 ^ -85627398));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1393908339 ^ -342608648 ^ 1199221283), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1423232281 ^ -1788620334 ^ -1045223573));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-1798343430 - 553916424) ^ 1942972214), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1393282815)) ^ 1393554697));
                        // Statements run strictly in this order, and an exception from any one of
                        // them stops the block before the rest are attempted.
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1245345175 << 5 ^ 1196068602), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(1005210203 - -1317596438) ^ -1971909827));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(272304374 + -1430059478) ^ -1158007980), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-715587513 << 6 ^ 1447308566));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(2137961983 ^ 172226751 ^ 1965650364), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-503318854 ^ -503592054));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-275751573 ^ -275488705), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-302047094 ^ -1966342204 ^ 1731257032));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(2021651704 - -250700012) ^ -2022348714), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(427746888 ^ 427482020));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1657744694 ^ -1657475876), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-473971603 ^ -474219997));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(47748840 ^ 48015504), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(1005210203 - -1317596438) ^ -1971910207));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~170015733 ^ -170263856), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1014093560 ^ 1014360554));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(956755755 ^ 956485661), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(493905581 ^ 494164421));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1755853253 ^ -1756106313), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-463017529 << 1 ^ -926290896));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-1901888068 - -1873848578) ^ -28305066), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(720064197 ^ 720309989));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-366018527 ^ -366264213), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1631943242 ^ -1631664844));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1755853253 ^ -1756131699), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-546624155 ^ -546345571));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1293099474 ^ -1293377742), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-546624155 ^ -546345941));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-1906676256 ^ 1906430829), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-2005952033 ^ -2006198149));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(558801887 ^ 558555669), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1755544455 ^ 1755789945));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1631943242 ^ -1631664238), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(1391775453 - 215707134) ^ 1176314503));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(853602643 ^ 853848877), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        // This closing note is written only after every statement of the full
                        // block has returned without throwing.
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-2099596578 ^ -2099318676));
                    }
                    // Also reached when CleanUp_ALL is 1, so a full cleanup runs these statements
                    // after the ones above, within the same transaction. CleanUp_YW alone runs
                    // only this block.
                    if (mach.CleanUp_ALL == 1L || mach.CleanUp_YW == 1L)
                    {
                        // As in the block above, two notes come before the first statement, and
                        // the notes after that alternate with statements.
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1237288466 ^ -1237042396));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1028686033 << 4 ^ 720620386));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-967877185 ^ 968137602), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1301378855 ^ -1301629463));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1548958500 ^ -1549207160), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-463017529 << 1 ^ -926314138));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1536781661)) ^ 1537027661), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-(-1536781661)) ^ 1537027611));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-956426680 ^ -956672730), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1257003718 ^ -1095951098 ^ 196803480));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-84318665 ^ 569175192 ^ -619591321), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-546624155 ^ -546345313));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(956755755 ^ 956476169), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1987583447 ^ 1987861845));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-221757819 ^ 221479372), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-275751573 ^ -275505357));
                        connection.Execute(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1497953819 ^ -1498199141), null, null, default(Nullable<Int32>), default(Nullable<CommandType>));
                        // Final note of this block, written only when all of its statements have
                        // succeeded.
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1631943242 ^ -1631665682));
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the inner try ends here, including one from a flag read
                    // or a log write. Rollback comes before the log write and the message box, so
                    // a failure in either of those still leaves the transaction rolled back.
                    transaction.Rollback();
                    // The exception message is appended to the logged prefix, so the log records
                    // why the cleanup stopped.
                    LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~900177986 ^ -899933235) + ex.Message);
                    CMessageBox.Show(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-503318854 ^ -503598536));
                    // Returning here still runs the finally block's DbUtils.Close. It skips the
                    // commit, the server update and the closing log note after the outer try.
                    return;
                }
                // Commit also runs when neither flag is 1, ending a transaction in which no
                // statement ran.
                transaction.Commit();
                // The server is told about the cleanup only after the local changes are committed,
                // and only when one of the two flags is 1.
                if (mach.CleanUp_ALL == 1L || mach.CleanUp_YW == 1L)
                {
                    // An empty, whitespace-only or null result counts as success and nothing more
                    // happens. Any other text is logged after a prefix and followed by a message
                    // box. The commit has already happened, so the local changes stay in place
                    // either way.
                    string value = ClientSynRequest.UpdateMachClearUp(mach);
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(1660839907 - -2132043019) ^ -501839826) + value);
                        CMessageBox.Show(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-1219561468 ^ -1219838752));
                    }
                }
            }
            catch
            {
                // Catches failures outside the inner try, such as getting the connection,
                // beginning or committing the transaction, and the server update. A server call
                // that throws reaches this point after Commit, so the local changes stay committed
                // while the user still sees this message. Execution then continues to the closing
                // log note.
                CMessageBox.Show(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(846165523 ^ 845886221));
            }
            finally
            {
                // Runs on every path, including the early return after the rollback.
                DbUtils.Close();
            }
            // Written after the commit path or after the outer catch, but not after the rollback
            // return, which leaves the method before this line.
            LogHelper.NotesToFile(XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(-1321073240 - 841696502) ^ 2131920374));
        }
    }
}
