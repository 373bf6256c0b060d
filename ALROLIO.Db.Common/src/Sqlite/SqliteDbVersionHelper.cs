using System;
using System.Data.SQLite;

namespace ALROLIO.Db.Common.Sqlite
{
    /// <summary>
    /// Packs two values into SQLite's 32-bit user_version: type in bits 0-7, version in bits 8-23.
    /// Example: type 3, version 2 gives 3 | 2 &lt;&lt; 8 = 515.
    /// </summary>
    public class SqliteDbVersionHelper
    {
        // Version = Type | Vertion << 8.
        // DB Type = Version & 255
        // DB Version = (Version >> 8) & 65535
        // 255 = 11111111; 65535 = 1111111111111111
        private const string UserVersionSql = "PRAGMA user_version";

        private readonly Action<string> _executeNonQuery;
        private readonly Func<string, int> _executeScalar;

        public SqliteDbVersionHelper(ISqliteDb db)
        {
            _executeNonQuery = db.ExecuteNonQuery;
            // Adapts the generic scalar call to int, which user_version always returns.
            _executeScalar = (sql) => db.ExecuteScalar<int>(sql);
        }

        /// <summary>
        /// Works on an open connection directly; PRAGMA returns a long, hence the conversion.
        /// </summary>
        public SqliteDbVersionHelper(SQLiteConnection connection)
        {
            _executeNonQuery = connection.ExecuteNonQuery;
            _executeScalar = (sql) => Convert.ToInt32(connection.ExecuteScalar(sql));
        }

        public byte GetDbType()
        {
            return (byte)(GetUserVersion() & 255);
        }

        public void SetDbType(byte type)
        {
            int userVersion = GetUserVersion();
            // Clear database type (8 right bits) of current user version.
            userVersion &= 2147483392;
            userVersion |= type;
            SetUserVersion(userVersion);
        }

        public ushort GetDbVersion()
        {
            return (ushort)((GetUserVersion() >> 8) & 65535);
        }

        public void SetDbVersion(ushort version)
        {
            int userVersion = GetUserVersion();
            // Clear database version (16 left bits) of current user version.
            userVersion &= 2130706687;
            userVersion |= version << 8;
            SetUserVersion(userVersion);
        }

        private int GetUserVersion()
        {
            string sql = UserVersionSql + ";";
            return _executeScalar(sql);
        }

        private void SetUserVersion(int type)
        {
            string sql = string.Format("{0} = {1};", UserVersionSql, type);
            _executeNonQuery(sql);
        }
    }
}
