// Stand-in for ErikEJ.SqlCeScripting's repository: reads the schema and the rows of a local
// SQL Server Compact database (through the System.Data.SqlServerCe stand-in, so a missing,
// corrupted or wrongly protected file raises SqlCeException with the engine's native error).
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;

namespace ErikEJ.SqlCeScripting
{
    public sealed class DBRepository : IDisposable
    {
        private readonly SqlCeConnection _connection;

        public DBRepository(string connectionString)
        {
            _connection = new SqlCeConnection(connectionString);
            _connection.Open();
        }

        /// <summary>
        /// The user tables, in the order they were created.
        /// </summary>
        internal IList<string> GetTableNames()
        {
            // Table names come from SQLite's sqlite_master catalog, leaving out its internal
            // sqlite_ tables (ESCAPE makes the underscore literal, not a one-character wildcard),
            // whereas the library's repository reads SQL Server Compact's INFORMATION_SCHEMA
            // views.
            return Read("SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite!_%' ESCAPE '!' ORDER BY rowid",
                r => (string)r[0]);
        }

        internal IList<ColumnInfo> GetColumns(string table)
        {
            return Read("PRAGMA table_info(" + Quote(table) + ")", r => new ColumnInfo
            {
                Name = (string)r["name"],
                DeclaredType = r["type"] as string ?? string.Empty,
                NotNull = Convert.ToInt32(r["notnull"]) != 0,
                KeyOrdinal = Convert.ToInt32(r["pk"]),
            });
        }

        /// <summary>
        /// Indexes made with CREATE INDEX (not those SQLite makes for keys and UNIQUE columns).
        /// </summary>
        internal IList<IndexInfo> GetIndexes(string table)
        {
            var indexes = Read("PRAGMA index_list(" + Quote(table) + ")", r => new IndexInfo
            {
                Name = (string)r["name"],
                Unique = Convert.ToInt32(r["unique"]) != 0,
                Origin = (string)r["origin"],
            });
            var result = new List<IndexInfo>();
            foreach (IndexInfo index in indexes)
            {
                if (index.Origin != "c")
                    continue;
                index.Columns = Read("PRAGMA index_info(" + Quote(index.Name) + ")", r => (string)r["name"]);
                result.Add(index);
            }

            return result;
        }

        internal IList<ForeignKeyInfo> GetForeignKeys(string table)
        {
            var keys = new List<ForeignKeyInfo>();
            foreach (var row in Read("PRAGMA foreign_key_list(" + Quote(table) + ")",
                r => new { Id = Convert.ToInt32(r["id"]), Table = (string)r["table"], From = (string)r["from"], To = r["to"] as string, OnDelete = (string)r["on_delete"] }))
            {
                ForeignKeyInfo key = keys.Find(k => k.Id == row.Id);
                if (key == null)
                {
                    key = new ForeignKeyInfo { Id = row.Id, ReferencedTable = row.Table, CascadeDelete = row.OnDelete == "CASCADE" };
                    keys.Add(key);
                }

                key.Columns.Add(row.From);
                key.ReferencedColumns.Add(row.To);
            }

            return keys;
        }

        /// <summary>
        /// The rows of a table, each value typed as the column declares it.
        /// </summary>
        internal IList<object[]> GetRows(string table, IList<ColumnInfo> columns)
        {
            var names = new List<string>();
            foreach (ColumnInfo column in columns)
                names.Add(Quote(column.Name));
            return Read("SELECT " + string.Join(", ", names) + " FROM " + Quote(table), r =>
            {
                var values = new object[r.FieldCount];
                r.GetValues(values);
                return values;
            });
        }

        internal static string Quote(string name)
        {
            return "[" + name.Replace("]", "]]") + "]";
        }

        private IList<T> Read<T>(string sql, Func<System.Data.IDataRecord, T> read)
        {
            var result = new List<T>();
            using (var command = new SqlCeCommand(sql, _connection))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                    result.Add(read(reader));
            }

            return result;
        }

        public void Dispose()
        {
            _connection.Dispose();
        }
    }

    internal sealed class ColumnInfo
    {
        public string Name;
        public string DeclaredType;
        public bool NotNull;
        public int KeyOrdinal;
    }

    internal sealed class IndexInfo
    {
        public string Name;
        public bool Unique;
        public string Origin;
        public IList<string> Columns;
    }

    internal sealed class ForeignKeyInfo
    {
        public int Id;
        public string ReferencedTable;
        public bool CascadeDelete;
        public readonly List<string> Columns = new List<string>();
        public readonly List<string> ReferencedColumns = new List<string>();
    }
}
