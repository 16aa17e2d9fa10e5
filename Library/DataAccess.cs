/*
 * Every query goes through CreateCommand, which opens a new connection from the ConnectionString
 * setting and binds the values as p0, p1, and so on. The three callers each run one call and then
 * dispose both the command and its connection. No connection or command is shared between calls,
 * so every query runs and finishes on its own connection.
 */
using System;
using System.Configuration;
using System.Data;
using Npgsql;

namespace CeaseFireLibrary
{
    /// <summary>
    /// Runs SQL against the database named by the ConnectionString entry of web.config. Values
    /// always go in as parameters @p0, @p1, ... in the order given.
    /// </summary>
    internal static class DataAccess
    {
        private static NpgsqlCommand CreateCommand(string sql, object[] values)
        {
            NpgsqlConnection connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
            NpgsqlCommand command = new NpgsqlCommand(sql, connection);
            for (int i = 0; i < values.Length; i++)
            {
                // A null value is bound as DBNull.Value, so it reaches the SQL as NULL. The name
                // "p" + i is what @p0, @p1 in the SQL refer to.
                command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
            }
            // The connection is opened only after the parameters are bound. The caller owns the
            // open connection and must dispose it.
            connection.Open();
            return command;
        }

        internal static DataSet GetDataSet(string sql, params object[] values)
        {
            // The second using closes the connection that CreateCommand opened. Disposing the
            // command alone would leave it open.
            using (NpgsqlCommand command = CreateCommand(sql, values))
            using (command.Connection)
            {
                DataSet ds = new DataSet();
                new NpgsqlDataAdapter(command).Fill(ds);
                return ds;
            }
        }

        internal static object ExecuteScalar(string sql, params object[] values)
        {
            using (NpgsqlCommand command = CreateCommand(sql, values))
            using (command.Connection)
            {
                // ExecuteScalar returns null when the query yields no row, and DBNull when the
                // first cell is NULL.
                return command.ExecuteScalar();
            }
        }

        internal static int ExecuteNonQuery(string sql, params object[] values)
        {
            using (NpgsqlCommand command = CreateCommand(sql, values))
            using (command.Connection)
            {
                return command.ExecuteNonQuery();
            }
        }
    }
}
