// Stand-in for ErikEJ.SqlCeScripting's script generator: writes a local database's tables, rows,
// primary keys, indexes and foreign keys as a T-SQL script for SQL Server, one statement per batch,
// each batch ended by a GO line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace ErikEJ.SqlCeScripting
{
    public sealed class Generator
    {
        private static readonly string BatchEnd = Environment.NewLine + "GO" + Environment.NewLine;

        private readonly DBRepository _repository;
        private readonly StringBuilder _script = new StringBuilder();
        private readonly IList<string> _tables;
        private readonly Dictionary<string, IList<ColumnInfo>> _columns = new Dictionary<string, IList<ColumnInfo>>();

        public Generator(DBRepository repository)
        {
            _repository = repository;
            _tables = repository.GetTableNames();
            foreach (string table in _tables)
                _columns[table] = repository.GetColumns(table);
        }

        public string GeneratedScript => _script.ToString();

        /// <summary>
        /// CREATE TABLE for every table.
        /// </summary>
        public void GenerateTable(bool includeData)
        {
            foreach (string table in _tables)
            {
                IList<ColumnInfo> columns = _columns[table];
                var lines = columns.Select(c => DBRepository.Quote(c.Name) + " " + ServerType(c, columns)
                    + (IsIdentity(c, columns) ? " IDENTITY (1,1)" : string.Empty)
                    + (c.NotNull || c.KeyOrdinal > 0 ? " NOT NULL" : " NULL"));
                AddBatch(string.Format("CREATE TABLE {0} ({1}{2}{1})", DBRepository.Quote(table), Environment.NewLine,
                    string.Join("," + Environment.NewLine, lines.Select(l => "  " + l))));
            }
        }

        /// <summary>
        /// INSERT statements for the rows of every table, binary values written inline; the values
        /// of identity columns are kept (IDENTITY_INSERT is on for those tables).
        /// </summary>
        public void GenerateTableContent(bool saveImageFiles)
        {
            // saveImageFiles is ignored here and binary values always go inline as 0x hex
            // literals, whereas the library, given true, writes them to separate files instead.
            foreach (string table in _tables)
            {
                IList<ColumnInfo> columns = _columns[table];
                IList<object[]> rows = _repository.GetRows(table, columns);
                if (rows.Count == 0)
                    continue;

                bool identityInsert = columns.Any(c => IsIdentity(c, columns));
                var batch = new StringBuilder();
                if (identityInsert)
                    batch.AppendFormat("SET IDENTITY_INSERT {0} ON;{1}", DBRepository.Quote(table), Environment.NewLine);
                string names = string.Join(", ", columns.Select(c => DBRepository.Quote(c.Name)));
                foreach (object[] row in rows)
                    batch.AppendFormat("INSERT INTO {0} ({1}) VALUES ({2});{3}", DBRepository.Quote(table), names,
                        string.Join(", ", row.Select(Literal)), Environment.NewLine);
                if (identityInsert)
                    batch.AppendFormat("SET IDENTITY_INSERT {0} OFF;", DBRepository.Quote(table));
                AddBatch(batch.ToString().TrimEnd());
            }
        }

        public void GeneratePrimaryKeys()
        {
            foreach (string table in _tables)
            {
                var keys = _columns[table].Where(c => c.KeyOrdinal > 0).OrderBy(c => c.KeyOrdinal).ToList();
                if (keys.Count == 0)
                    continue;
                AddBatch(string.Format("ALTER TABLE {0} ADD CONSTRAINT {1} PRIMARY KEY ({2})", DBRepository.Quote(table),
                    DBRepository.Quote("PK_" + table), string.Join(", ", keys.Select(c => DBRepository.Quote(c.Name)))));
            }
        }

        public void GenerateIndex()
        {
            foreach (string table in _tables)
            {
                foreach (IndexInfo index in _repository.GetIndexes(table))
                    AddBatch(string.Format("CREATE {0}INDEX {1} ON {2} ({3})", index.Unique ? "UNIQUE " : string.Empty,
                        DBRepository.Quote(index.Name), DBRepository.Quote(table),
                        string.Join(", ", index.Columns.Select(c => DBRepository.Quote(c) + " ASC"))));
            }
        }

        public void GenerateForeignKeys()
        {
            foreach (string table in _tables)
            {
                foreach (ForeignKeyInfo key in _repository.GetForeignKeys(table))
                {
                    string name = "FK_" + table + "_" + key.ReferencedTable + "_" + string.Join("_", key.Columns);
                    AddBatch(string.Format("ALTER TABLE {0} ADD CONSTRAINT {1} FOREIGN KEY ({2}) REFERENCES {3} ({4}) ON DELETE {5} ON UPDATE NO ACTION",
                        DBRepository.Quote(table), DBRepository.Quote(name),
                        string.Join(", ", key.Columns.Select(DBRepository.Quote)), DBRepository.Quote(key.ReferencedTable),
                        string.Join(", ", key.ReferencedColumns.Select(DBRepository.Quote)),
                        key.CascadeDelete ? "CASCADE" : "NO ACTION"));
                }
            }
        }

        private void AddBatch(string statement)
        {
            _script.Append(statement).Append(BatchEnd);
        }

        /// <summary>
        /// The table's single INTEGER primary key: SQLite numbers it itself, as an identity column.
        /// </summary>
        private static bool IsIdentity(ColumnInfo column, IList<ColumnInfo> columns)
        {
            return column.KeyOrdinal == 1 && columns.Count(c => c.KeyOrdinal > 0) == 1
                   && string.Equals(column.DeclaredType, "INTEGER", StringComparison.OrdinalIgnoreCase);
        }

        private static string ServerType(ColumnInfo column, IList<ColumnInfo> columns)
        {
            if (IsIdentity(column, columns))
                return "int";

            string type = column.DeclaredType.Trim().ToLowerInvariant();
            int paren = type.IndexOf('(');
            string name = paren < 0 ? type : type.Substring(0, paren).Trim();
            string size = paren < 0 ? null : type.Substring(paren);
            switch (name)
            {
                case "":
                case "text":
                case "nvarchar":
                    return "nvarchar" + (size ?? "(max)");
                case "varchar":
                    return "varchar" + (size ?? "(max)");
                case "blob":
                case "varbinary":
                    return "varbinary" + (size ?? "(max)");
                case "integer":
                    return "bigint";
                default:
                    return type;
            }
        }

        private static string Literal(object value)
        {
            if (value == null || value is DBNull)
                return "NULL";
            if (value is string s)
                return "N'" + s.Replace("'", "''") + "'";
            if (value is bool b)
                return b ? "1" : "0";
            if (value is DateTime d)
                return "'" + d.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
            if (value is byte[] bytes)
                return "0x" + BitConverter.ToString(bytes).Replace("-", string.Empty);
            if (value is Guid g)
                return "'" + g.ToString() + "'";
            if (value is double dbl)
                return dbl.ToString("R", CultureInfo.InvariantCulture);
            if (value is float f)
                return f.ToString("R", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
