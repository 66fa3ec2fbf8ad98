/*
 * Wraps the SQLite ADO.NET provider in one-shot static calls. Each call creates its own connection
 * from CLink.Source, builds the command through Command, runs it, and disposes both, so no
 * connection or state survives between calls.
 */
using System;
using System.Data;
using Mono.Data.Sqlite;

namespace Pols
{
    /// <summary>
    /// Runs SQL on the database System.Data.CLink points at. Parameters are {name, value} pairs.
    /// </summary>
    public static class Data
    {
        public static int ExecuteNonQuery(string sql)
        {
            return ExecuteNonQuery(sql, null);
        }

        /// <summary>
        /// Returns the provider's count of affected rows; the connection is opened only after the
        /// command has been bound to it.
        /// </summary>
        public static int ExecuteNonQuery(string sql, string[,] param)
        {
            using (SqliteConnection conn = new SqliteConnection(CLink.Source))
            using (SqliteCommand cmd = Command(conn, sql, param))
            {
                conn.Open();
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the first column of the first row, or null when the query returns no rows.
        /// </summary>
        public static object ExecuteScalar(string sql, string[,] param)
        {
            using (SqliteConnection conn = new SqliteConnection(CLink.Source))
            using (SqliteCommand cmd = Command(conn, sql, param))
            {
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }

        public static DataSet ExecuteDataSet(string sql)
        {
            return ExecuteDataSet(sql, null);
        }

        /// <summary>
        /// The connection is never opened here, because the adapter's Fill opens and closes it
        /// itself; each result set becomes one table in ds.
        /// </summary>
        public static DataSet ExecuteDataSet(string sql, string[,] param)
        {
            DataSet ds = new DataSet();
            using (SqliteConnection conn = new SqliteConnection(CLink.Source))
            using (SqliteCommand cmd = Command(conn, sql, param))
            using (SqliteDataAdapter da = new SqliteDataAdapter(cmd))
            {
                da.Fill(ds);
            }
            return ds;
        }

        private static SqliteCommand Command(SqliteConnection conn, string sql, string[,] param)
        {
            SqliteCommand cmd = new SqliteCommand(sql, conn);
            if (param != null)
            {
                // Each row of param is one pair: column 0 is the parameter name as written in sql,
                // column 1 its text value, and a null value is bound as SQL NULL; for example
                // {{"@id","5"}} binds @id to the string 5.
                for (int i = 0; i < param.GetLength(0); i++)
                    cmd.Parameters.AddWithValue(param[i, 0], (object)param[i, 1] ?? DBNull.Value);
            }
            return cmd;
        }
    }
}
