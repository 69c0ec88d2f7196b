using System;
using System.IO;

namespace ZalroDex.Tests.Core
{
    /// <summary>
    /// A new temporary database file for each test.
    /// </summary>
    public abstract class CoreDb : IDisposable
    {
        protected readonly string dbPath = Path.Combine(Path.GetTempPath(), "zalrodex-core-" + Guid.NewGuid().ToString("N") + ".db");

        protected CoreDb()
        {
            DbUtils.DbPath = dbPath;
        }

        public void Dispose()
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
