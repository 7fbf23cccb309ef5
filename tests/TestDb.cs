/*
 * Gives each test its own SQLite database file built from the pms.sql script, and runs raw SQL
 * against whichever database was created most recently.
 */
using PMS.Common;
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ThirdServiceLib.Tests
{
    /// <summary>
    /// A fresh database made from src/pms.sql for each test.
    /// </summary>
    static class TestDb
    {
        public static void Create()
        {
            // Each call uses a new GUID-named file, so no rows carry over from an earlier test.
            // Because the connection string is static, parallel test runs are turned off.
            string file = Path.Combine(Path.GetTempPath(), "pms_test_" + Guid.NewGuid().ToString("N") + ".db");
            DbHelperSQLite.ConnectionString = "Data Source=" + file + ";Version=3;";
            DbHelperSQLite.ExecuteSql(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pms.sql")));
        }

        public static void Exec(string sql)
        {
            DbHelperSQLite.ExecuteSql(sql);
        }

        public static object Scalar(string sql)
        {
            return DbHelperSQLite.GetSingle(sql);
        }
    }
}
