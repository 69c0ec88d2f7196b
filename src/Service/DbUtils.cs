using System;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace ZalroDex
{
    /// <summary>
    /// 本地数据库连接
    /// </summary>
    public static class DbUtils
    {
        /// <summary>
        /// The program's database file, next to the exe.
        /// </summary>
        public static string DbPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZalroDex.db");

        // Each thread has its own connection, held open while calls that got it are running: a
        // method that gets the connection and calls another that gets and closes it keeps it open.
        [ThreadStatic]
        private static SQLiteConnection connection;

        [ThreadStatic]
        private static int users;

        static DbUtils()
        {
            // The program's SQL names its parameters in any case (@id for a property ID).
            SQLiteConnection.Changed += (sender, e) =>
            {
                if (e.EventType == SQLiteConnectionEventType.NewCommand && e.Command is SQLiteCommand)
                {
                    ((SQLiteCommand)e.Command).Parameters.NoCase = true;
                }
            };
        }

        /// <summary>
        /// The open connection of this thread, opened again when it was closed or disposed. A new
        /// file gets the program's schema.
        /// </summary>
        public static SQLiteConnection getConnection()
        {
            if (!IsOpen())
            {
                bool isNew = !File.Exists(DbPath);
                connection = new SQLiteConnection("Data Source=" + DbPath);
                connection.Open();
                users = 0;
                if (isNew)
                {
                    CreateSchema(connection);
                }
            }
            users++;
            return connection;
        }

        private static bool IsOpen()
        {
            try
            {
                return connection != null && connection.State == ConnectionState.Open && connection.FileName == Path.GetFullPath(DbPath);
            }
            catch (ObjectDisposedException)
            {
                // A caller closed and disposed the connection itself.
                return false;
            }
        }

        /// <summary>
        /// Closes the connection of this thread once every call that got it has closed it.
        /// </summary>
        public static void Close()
        {
            if (users > 0 && --users == 0 && connection != null)
            {
                try
                {
                    connection.Close();
                }
                catch (ObjectDisposedException)
                {
                    // A caller closed and disposed the connection itself.
                }
                connection = null;
            }
        }

        private static void CreateSchema(SQLiteConnection conn)
        {
            using (Stream stream = typeof(DbUtils).Assembly.GetManifestResourceStream("ZalroDex.Schema.sql"))
            using (StreamReader reader = new StreamReader(stream))
            using (SQLiteCommand command = new SQLiteCommand(reader.ReadToEnd(), conn))
            {
                command.ExecuteNonQuery();
            }
        }
    }
}
