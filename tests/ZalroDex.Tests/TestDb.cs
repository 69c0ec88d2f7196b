using System;
using System.IO;
using Dapper;
using ZalroDex.Entity;

namespace ZalroDex.Tests
{
    /// <summary>
    /// A new temporary database file for each test, with the session of store 1 of chain 2 and
    /// default settings.
    /// </summary>
    public abstract class TestDb : IDisposable
    {
        protected readonly string dbPath = Path.Combine(Path.GetTempPath(), "zalrodex-" + Guid.NewGuid().ToString("N") + ".db");

        protected TestDb()
        {
            DbUtils.DbPath = dbPath;
            GlobalData.SID = 1;
            GlobalData.SPID = 2;
            GlobalData.SysParainfo = new parainfo();
        }

        /// <summary>Runs SQL on the test database and closes the shared connection.</summary>
        public static void Execute(string sql, object param = null)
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

        public static T Scalar<T>(string sql, object param = null)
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
