/*
 * Runs raw SQL on an open SQLiteConnection, creating and disposing one command per call.
 */
using System.Data.SQLite;

namespace ALROLIO.Db.Common.Sqlite
{
    public static class SqliteConnectionExtensions
    {
        public static void ExecuteNonQuery(this SQLiteConnection connection, string sql)
        {
            using (var cmd = new SQLiteCommand(sql, connection))
            {
                cmd.ExecuteNonQuery();
            }
        }

        public static object ExecuteScalar(this SQLiteConnection connection, string sql)
        {
            using (var cmd = new SQLiteCommand(sql, connection))
            {
                // Returns the first column of the first row as an untyped object and leaves
                // conversion to the caller.
                return cmd.ExecuteScalar();
            }
        }
    }
}
