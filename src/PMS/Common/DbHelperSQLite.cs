/*
 * Runs parameterised SQLite statements, opening and disposing a new connection on every call; this
 * means separate calls never share a transaction or last_insert_rowid. Parameters are passed as
 * alternating name and value pairs. Query fills a DataSet, and GetList and GetModel turn each row
 * into an object through ToModel by matching column names.
 */
using Mono.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Reflection;

namespace PMS.Common
{
    /// <summary>
    /// SQLite 数据访问帮助类。参数以名称、值交替给出：Query(sql, "@id", id)
    /// </summary>
    public static class DbHelperSQLite
    {
        private static string _connectionString;
        public static string ConnectionString
        {
            // Falls back to the "PMS" connection string from the configuration file until a value
            // is set; setting it to null returns to that fallback.
            get { return _connectionString ?? ConfigurationManager.ConnectionStrings["PMS"].ConnectionString; }
            set { _connectionString = value; }
        }

        private static SqliteCommand CreateCommand(SqliteConnection conn, string sql, object[] args)
        {
            var cmd = new SqliteCommand(sql, conn);
            // Reads arguments two at a time, so a trailing name with no value is ignored, and a
            // name that is not a string throws when cast. A null value is bound as DBNull.
            for (int i = 0; i + 1 < args.Length; i += 2)
                cmd.Parameters.AddWithValue((string)args[i], args[i + 1] ?? DBNull.Value);
            return cmd;
        }

        public static DataSet Query(string sql, params object[] args)
        {
            using (var conn = new SqliteConnection(ConnectionString))
            {
                conn.Open();
                var ds = new DataSet();
                // The filled table is always named "ds".
                new SqliteDataAdapter(CreateCommand(conn, sql, args)).Fill(ds, "ds");
                return ds;
            }
        }

        public static int ExecuteSql(string sql, params object[] args)
        {
            using (var conn = new SqliteConnection(ConnectionString))
            {
                conn.Open();
                // Returns the number of rows affected.
                return CreateCommand(conn, sql, args).ExecuteNonQuery();
            }
        }

        public static object GetSingle(string sql, params object[] args)
        {
            using (var conn = new SqliteConnection(ConnectionString))
            {
                conn.Open();
                var obj = CreateCommand(conn, sql, args).ExecuteScalar();
                // Both "no row" and a NULL value come back to callers as null.
                return obj == DBNull.Value ? null : obj;
            }
        }

        public static List<T> GetList<T>(string sql, params object[] args) where T : new()
        {
            var list = new List<T>();
            foreach (DataRow row in Query(sql, args).Tables[0].Rows)
                list.Add(ToModel<T>(row));
            return list;
        }

        /// <summary>
        /// 第一行转为实体，无记录返回 default
        /// </summary>
        public static T GetModel<T>(string sql, params object[] args) where T : new()
        {
            var list = GetList<T>(sql, args);
            // Every row is loaded before the first one is taken; for class types, default(T) is
            // null.
            return list.Count > 0 ? list[0] : default(T);
        }

        /// <summary>
        /// 按列名填充实体的同名属性或字段
        /// </summary>
        public static T ToModel<T>(DataRow row) where T : new()
        {
            T model = new T();
            foreach (DataColumn col in row.Table.Columns)
            {
                object value = row[col];
                // A NULL column leaves the member at its default value.
                if (value == DBNull.Value) continue;
                const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
                // The lookup ignores case, so a column "cdid" fills a property named cdId; when no
                // property matches, a public field is tried.
                PropertyInfo p = typeof(T).GetProperty(col.ColumnName, flags);
                FieldInfo f = p == null ? typeof(T).GetField(col.ColumnName, flags) : null;
                Type type = p != null ? p.PropertyType : f != null ? f.FieldType : null;
                if (type == null) continue;
                type = Nullable.GetUnderlyingType(type) ?? type;
                // Unwraps Nullable types first; a string is parsed into a DateTime using the
                // current culture, and SQLite's Int64 values convert through ChangeType, so 1
                // becomes true for a bool member and an out-of-range value throws
                // OverflowException.
                object v = type == typeof(DateTime) && value is string ? DateTime.Parse((string)value) : Convert.ChangeType(value, type);
                if (p != null) p.SetValue(model, v, null); else f.SetValue(model, v);
            }
            return model;
        }
    }
}
