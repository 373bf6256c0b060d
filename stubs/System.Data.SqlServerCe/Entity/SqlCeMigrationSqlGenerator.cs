// Stand-in for System.Data.Entity.SqlServerCompact.SqlCeMigrationSqlGenerator: turns Code First
// migration operations into SQL for the stand-in's store (a SQLite file). It covers the operations
// of the project's migrations: tables with keys, foreign keys and indexes, added and dropped
// columns, raw SQL, dropped tables and indexes, and the migration history rows.
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Globalization;
using System.Linq;
using System.Text;

namespace System.Data.Entity.SqlServerCompact
{
    public class SqlCeMigrationSqlGenerator : MigrationSqlGenerator
    {
        public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> migrationOperations, string providerManifestToken)
        {
            List<MigrationOperation> operations = migrationOperations.ToList();
            // SQLite declares foreign keys only inside CREATE TABLE, so those of new tables go there.
            List<AddForeignKeyOperation> inlineKeys = operations.OfType<AddForeignKeyOperation>()
                .Where(k => operations.OfType<CreateTableOperation>().Any(t => t.Name == k.DependentTable)).ToList();

            var statements = new List<MigrationStatement>();
            foreach (MigrationOperation operation in operations.Except(inlineKeys))
            {
                switch (operation)
                {
                    case CreateTableOperation createTable:
                        statements.Add(Statement(CreateTable(createTable, inlineKeys.Where(k => k.DependentTable == createTable.Name))));
                        break;
                    case AddColumnOperation addColumn:
                        statements.Add(Statement(string.Format("ALTER TABLE {0} ADD COLUMN {1}", Table(addColumn.Table), Column(addColumn.Column, true))));
                        break;
                    case DropColumnOperation dropColumn:
                        statements.Add(Statement(string.Format("ALTER TABLE {0} DROP COLUMN {1}", Table(dropColumn.Table), Quote(dropColumn.Name))));
                        break;
                    case CreateIndexOperation createIndex:
                        statements.Add(Statement(string.Format("CREATE {0}INDEX {1} ON {2} ({3})", createIndex.IsUnique ? "UNIQUE " : string.Empty,
                            Index(createIndex.Table, createIndex.Name), Table(createIndex.Table), string.Join(", ", createIndex.Columns.Select(Quote)))));
                        break;
                    case DropIndexOperation dropIndex:
                        statements.Add(Statement("DROP INDEX " + Index(dropIndex.Table, dropIndex.Name)));
                        break;
                    case DropTableOperation dropTable:
                        statements.Add(Statement("DROP TABLE " + Table(dropTable.Name)));
                        break;
                    case SqlOperation sql:
                        statements.Add(new MigrationStatement { Sql = sql.Sql, SuppressTransaction = sql.SuppressTransaction });
                        break;
                    case HistoryOperation history:
                        DbProviderManifest manifest = SqlCeProviderServices.Instance.GetProviderManifest(providerManifestToken);
                        statements.AddRange(history.CommandTrees.Select(tree => Statement(HistorySql(manifest, tree))));
                        break;
                    default:
                        throw new NotSupportedException(string.Format("The migration operation '{0}' is not supported by SQL Server Compact.", operation.GetType().Name));
                }
            }

            return statements;
        }

        private static string CreateTable(CreateTableOperation operation, IEnumerable<AddForeignKeyOperation> foreignKeys)
        {
            IList<string> keys = operation.PrimaryKey?.Columns ?? (IList<string>)new List<string>();
            var lines = new List<string>();
            foreach (ColumnModel column in operation.Columns)
            {
                lines.Add(column.IsIdentity && keys.Count == 1 && keys[0] == column.Name
                    ? Quote(column.Name) + " INTEGER PRIMARY KEY AUTOINCREMENT"
                    : Column(column, false));
            }

            if (keys.Count > 0 && !operation.Columns.Any(c => c.IsIdentity && keys.Count == 1 && keys[0] == c.Name))
                lines.Add("PRIMARY KEY (" + string.Join(", ", keys.Select(Quote)) + ")");

            foreach (AddForeignKeyOperation key in foreignKeys)
                lines.Add(string.Format("FOREIGN KEY ({0}) REFERENCES {1} ({2}){3}", string.Join(", ", key.DependentColumns.Select(Quote)),
                    Table(key.PrincipalTable), string.Join(", ", key.PrincipalColumns.Select(Quote)), key.CascadeDelete ? " ON DELETE CASCADE" : string.Empty));

            return string.Format("CREATE TABLE {0} (\n    {1}\n)", Table(operation.Name), string.Join(",\n    ", lines));
        }

        /// <summary>
        /// A column definition. An added NOT NULL column without a default gets the CLR default,
        /// so existing rows get a value.
        /// </summary>
        private static string Column(ColumnModel column, bool added)
        {
            var sql = new StringBuilder(Quote(column.Name)).Append(' ').Append(ColumnType(column));
            sql.Append(column.IsNullable == false ? " NOT NULL" : " NULL");
            if (column.DefaultValueSql != null)
                sql.Append(" DEFAULT (").Append(column.DefaultValueSql).Append(')');
            else if (column.DefaultValue != null)
                sql.Append(" DEFAULT ").Append(Literal(column.DefaultValue));
            else if (added && column.IsNullable == false)
                sql.Append(" DEFAULT ").Append(Literal(column.ClrDefaultValue));
            return sql.ToString();
        }

        private static string ColumnType(ColumnModel column)
        {
            if (column.StoreType != null)
                return column.StoreType;
            switch (column.Type)
            {
                case PrimitiveTypeKind.Binary: return column.MaxLength.HasValue ? "varbinary(" + column.MaxLength + ")" : "blob";
                case PrimitiveTypeKind.Boolean: return "bit";
                case PrimitiveTypeKind.Byte: return "tinyint";
                case PrimitiveTypeKind.Int16: return "smallint";
                case PrimitiveTypeKind.Int32: return "int";
                case PrimitiveTypeKind.Int64: return "bigint";
                case PrimitiveTypeKind.DateTime: return "datetime";
                case PrimitiveTypeKind.Decimal: return string.Format(CultureInfo.InvariantCulture, "decimal({0},{1})", column.Precision ?? 18, column.Scale ?? 2);
                case PrimitiveTypeKind.Double: return "float";
                case PrimitiveTypeKind.Single: return "real";
                case PrimitiveTypeKind.Guid: return "uniqueidentifier";
                case PrimitiveTypeKind.String: return column.MaxLength.HasValue ? "nvarchar(" + column.MaxLength + ")" : "ntext";
                default: throw new NotSupportedException(string.Format("The column type '{0}' is not supported.", column.Type));
            }
        }

        /// <summary>
        /// The SQL that the provider writes for a history row, its parameters written in as values.
        /// </summary>
        private static string HistorySql(DbProviderManifest manifest, Core.Common.CommandTrees.DbCommandTree tree)
        {
            using (DbCommand command = SqlCeProviderServices.Instance.CreateCommandDefinition(manifest, tree).CreateCommand())
            {
                string sql = command.CommandText;
                foreach (DbParameter parameter in command.Parameters.Cast<DbParameter>().OrderByDescending(p => p.ParameterName.Length))
                {
                    string name = parameter.ParameterName.StartsWith("@", StringComparison.Ordinal) ? parameter.ParameterName : "@" + parameter.ParameterName;
                    sql = sql.Replace(name, Literal(parameter.Value));
                }

                return sql;
            }
        }

        private static MigrationStatement Statement(string sql)
        {
            return new MigrationStatement { Sql = sql };
        }

        /// <summary>
        /// "dbo.Users" names the table Users: the store has no schemas.
        /// </summary>
        private static string Table(string name)
        {
            int dot = name.IndexOf('.');
            return Quote(dot < 0 ? name : name.Substring(dot + 1));
        }

        /// <summary>
        /// Index names are per table in SQL Server Compact but per database in SQLite, so the stored
        /// name carries the table's.
        /// </summary>
        private static string Index(string table, string name)
        {
            int dot = table.IndexOf('.');
            return Quote((dot < 0 ? table : table.Substring(dot + 1)) + "_" + name);
        }

        private static string Quote(string name)
        {
            return "[" + name + "]";
        }

        private static string Literal(object value)
        {
            switch (value)
            {
                case null:
                case DBNull _:
                    return "NULL";
                case string s:
                    return "'" + s.Replace("'", "''") + "'";
                case bool b:
                    return b ? "1" : "0";
                case byte[] bytes:
                    return "X'" + BitConverter.ToString(bytes).Replace("-", string.Empty) + "'";
                case DateTime d:
                    return "'" + d.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture) + "'";
                case Guid g:
                    return "X'" + BitConverter.ToString(g.ToByteArray()).Replace("-", string.Empty) + "'";
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
