/*
 * Runs statements against the host SQL Server database. getConnection builds a fresh, closed
 * connection from the host address, user and password settings, and every query method opens its
 * own connection and disposes it before returning, so nothing is shared between calls. ExecuteSql
 * also decides between plain SQL and a stored procedure and passes parameters; the other methods
 * take only SQL text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using ZalroDex.Service;

namespace ZalroDex
{
    /// <summary>
    /// 主机数据库（SQL Server）连接，地址取系统参数 STORE_IP
    /// </summary>
    public static class SqlDbUtils
    {
        /// <summary>
        /// 新建主机数据库连接（未打开）
        /// </summary>
        public static SqlConnection getConnection()
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            // ?? keeps a null setting from reaching the builder, whose setters reject null; no
            // database is named, so the login's default database is used.
            builder.DataSource = BaseService.GetLocalDBIP(GlobalData.SID) ?? "";
            builder.UserID = BaseService.GetLocalDBUser() ?? "";
            builder.Password = BaseService.GetLocalDBPass() ?? "";
            return new SqlConnection(builder.ConnectionString);
        }

        /// <summary>
        /// 主机数据库能否连上
        /// </summary>
        public static bool Connect()
        {
            try
            {
                using (SqlConnection conn = getConnection())
                {
                    conn.Open();
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.NotesToFile(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 执行语句（不含空格的为存储过程名），返回影响行数
        /// </summary>
        public static int ExecuteSql(string sql, params SqlParameter[] parms)
        {
            using (SqlConnection conn = getConnection())
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                // A name like up_Clear runs as a procedure, while any text with a space inside
                // runs as SQL.
                if (sql.Trim().IndexOf(' ') < 0)
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                }
                if (parms != null)
                {
                    // 空值按 NULL 传（SqlClient 把 null 当作未提供参数）
                    foreach (SqlParameter parm in parms.Where(p => p.Value == null))
                    {
                        parm.Value = DBNull.Value;
                    }
                    cmd.Parameters.AddRange(parms);
                }
                conn.Open();
                try
                {
                    // ExecuteNonQuery returns -1 when the statement runs with SET NOCOUNT ON.
                    return cmd.ExecuteNonQuery();
                }
                finally
                {
                    // Detaches the parameters so the caller can add the same objects to another
                    // command; a SqlParameter belongs to one collection at a time.
                    cmd.Parameters.Clear();
                }
            }
        }

        /// <summary>
        /// 返回第一行第一列
        /// </summary>
        public static object ExecuteObject(string sql)
        {
            using (SqlConnection conn = getConnection())
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// 返回第一行第一列的整数，无值时为0
        /// </summary>
        public static int execSqlInt(string sql)
        {
            object obj = ExecuteObject(sql);
            // ExecuteScalar gives null when there is no row and DBNull when the first column is
            // NULL.
            if (obj == null || obj == DBNull.Value)
            {
                return 0;
            }
            return Convert.ToInt32(obj);
        }

        /// <summary>
        /// 查询列表
        /// </summary>
        public static List<T> ExecuteList<T>(string sql)
        {
            using (SqlConnection conn = getConnection())
            {
                return conn.Query<T>(sql).ToList();
            }
        }
    }
}
