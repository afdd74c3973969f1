/*
 * Each query opens its own SQLite connection, runs one command and closes the connection before
 * returning.
 */
using System.Configuration;
using System.Data;
using Mono.Data.Sqlite;
namespace EvreTix.Common
{
    /// <summary>
    /// 数据库访问(SQLite,连接字符串见web.config的Main),值一律作为参数@p0,@p1...传入
    /// </summary>
    public static class DBHelper
    {
        private static SqliteCommand Command(string sql, object[] args)
        {
            SqliteConnection conn = new SqliteConnection(ConfigurationManager.ConnectionStrings["Main"].ConnectionString);
            conn.Open();
            SqliteCommand cmd = new SqliteCommand(sql, conn);
            for (int i = 0; i < args.Length; i++)
            {
                // The i-th argument binds to @p plus i, so the SQL must name its parameters in
                // exactly that form.
                cmd.Parameters.AddWithValue("@p" + i, args[i]);
            }
            return cmd;
        }
        public static DataTable Table(string sql, params object[] args)
        {
            using (SqliteCommand cmd = Command(sql, args))
            using (cmd.Connection)
            {
                DataTable dt = new DataTable();
                // The adapter reads every row into memory before the connection closes.
                new SqliteDataAdapter(cmd).Fill(dt);
                return dt;
            }
        }
        public static object Scalar(string sql, params object[] args)
        {
            using (SqliteCommand cmd = Command(sql, args))
            using (cmd.Connection)
            {
                // Returns the first column of the first row, or null when the statement yields no
                // rows.
                return cmd.ExecuteScalar();
            }
        }
    }
}
