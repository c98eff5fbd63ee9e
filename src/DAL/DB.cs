/*
 * Runs every database call on its own Npgsql connection, which Dapper opens for one command and
 * closes, and which the using block disposes before the method returns. Nothing is shared between
 * calls except the configured connection string: there is no open connection and no transaction
 * spanning two calls. Callers pass SQL and an object whose properties Dapper binds to the named
 * parameters.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Dapper;
using Npgsql;

namespace mCourier_DAL
{
    // Runs parameterized SQL against the database named by the "mCourier" connection string.
    public static class DB
    {
        static string ConnectionString
        {
            get { return ConfigurationManager.ConnectionStrings["mCourier"].ConnectionString; }
        }

        public static List<T> Query<T>(string sql, object param = null)
        {
            using (NpgsqlConnection con = new NpgsqlConnection(ConnectionString))
            {
                // Every row is read inside the using block, so the returned list stays usable
                // after the connection is gone.
                return con.Query<T>(sql, param).ToList();
            }
        }

        public static T Scalar<T>(string sql, object param = null)
        {
            using (NpgsqlConnection con = new NpgsqlConnection(ConnectionString))
            {
                return con.ExecuteScalar<T>(sql, param);
            }
        }

        public static int Execute(string sql, object param = null)
        {
            using (NpgsqlConnection con = new NpgsqlConnection(ConnectionString))
            {
                return con.Execute(sql, param);
            }
        }
    }
}
