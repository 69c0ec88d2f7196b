using System;
using System.IO;
using Dapper;

namespace ZalroDex.Tests.Screens
{
    /// <summary>
    /// A new temporary database file for each test, with the session of store 1 of chain 2.
    /// </summary>
    public abstract class ScreensDb : IDisposable
    {
        private readonly string dbPath = Path.Combine(Path.GetTempPath(), "zalrodex-screens-" + Guid.NewGuid().ToString("N") + ".db");

        protected ScreensDb()
        {
            DbUtils.DbPath = dbPath;
            GlobalData.SID = 1;
            GlobalData.SPID = 2;
        }

        /// <summary>Runs SQL on the test database and closes the shared connection.</summary>
        protected static void Execute(string sql, object param = null)
        {
            try
            {
                DbUtils.getConnection().Execute(sql, param);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        protected static T Scalar<T>(string sql, object param = null)
        {
            try
            {
                return DbUtils.getConnection().ExecuteScalar<T>(sql, param);
            }
            finally
            {
                DbUtils.Close();
            }
        }

        public virtual void Dispose()
        {
            try
            {
                File.Delete(dbPath);
            }
            catch (IOException)
            {
            }
        }
    }
}
