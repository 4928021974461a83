/*
 * Runs SQL against the PostgreSQL database named by the WA connection string and maps result rows
 * onto model objects. Command turns each public property of an anonymous or model object into a
 * parameter of the same name. Query fills a DataSet, and Execute returns the first column of the
 * first row. ToList and GetModel copy columns into the properties whose names match.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Reflection;
using Npgsql;

namespace QuasaLia.WADAL
{
    /// <summary>
    /// PostgreSQL access. Each call opens and closes its own connection (so a TransactionScope spans them);
    /// values go in as parameters named after the properties of the args object.
    /// </summary>
    internal static class DbHelper
    {
        private static NpgsqlCommand Command(NpgsqlConnection conn, string sql, object args)
        {
            NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
            if (args != null)
            {
                // Every property becomes a parameter. A null value is sent as DBNull, so the
                // column gets SQL NULL.
                foreach (PropertyInfo pi in args.GetType().GetProperties())
                    cmd.Parameters.AddWithValue(pi.Name, pi.GetValue(args, null) ?? DBNull.Value);
            }
            return cmd;
        }

        private static NpgsqlConnection Connection()
        {
            return new NpgsqlConnection(ConfigurationManager.ConnectionStrings["WA"].ConnectionString);
        }

        public static DataSet Query(string sql, object args = null)
        {
            using (NpgsqlConnection conn = Connection())
            {
                DataSet ds = new DataSet();
                // The adapter opens and closes the connection itself when it is closed, so no Open
                // call is needed here.
                new NpgsqlDataAdapter(Command(conn, sql, args)).Fill(ds);
                return ds;
            }
        }

        public static object Execute(string sql, object args)
        {
            using (NpgsqlConnection conn = Connection())
            {
                conn.Open();
                // ExecuteScalar yields null when the statement returns no rows, for example an
                // INSERT without RETURNING.
                return Command(conn, sql, args).ExecuteScalar();
            }
        }

        public static List<T> ToList<T>(DataTable dt) where T : new()
        {
            List<T> list = new List<T>();
            foreach (DataRow dr in dt.Rows)
            {
                T model = new T();
                foreach (PropertyInfo pi in typeof(T).GetProperties())
                {
                    // DataTable column lookup ignores case, so PostgreSQL's lower-cased column
                    // projectid fills ProjectID. Columns without a matching property and NULL
                    // values are skipped, and the property keeps its default. ChangeType converts
                    // to the underlying type of a Nullable, so a bigint value can fill an int?
                    // property.
                    if (dt.Columns.Contains(pi.Name) && dr[pi.Name] != DBNull.Value)
                        pi.SetValue(model, Convert.ChangeType(dr[pi.Name], Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType), null);
                }
                list.Add(model);
            }
            return list;
        }

        public static T GetModel<T>(string sql, object args) where T : class, new()
        {
            List<T> list = ToList<T>(Query(sql, args).Tables[0]);
            // Only the first row is used; the result is null when the query returns none.
            return list.Count > 0 ? list[0] : null;
        }
    }
}
