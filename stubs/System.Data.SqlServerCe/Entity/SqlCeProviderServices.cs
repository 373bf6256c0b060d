// Stand-in for System.Data.Entity.SqlServerCompact.SqlCeProviderServices, the Entity Framework 6
// provider for SQL Server Compact (invariant name System.Data.SqlServerCe.4.0). It hands the SQL
// writing to SQLite's EF6 provider (through its public methods) and wraps the commands it makes;
// it creates, finds and deletes the database file itself.
using System.Collections.Concurrent;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.Data.SqlServerCe;
using System.IO;

namespace System.Data.Entity.SqlServerCompact
{
    public sealed class SqlCeProviderServices : DbProviderServices
    {
        public const string ProviderInvariantName = "System.Data.SqlServerCe.4.0";

        public static readonly SqlCeProviderServices Instance = new SqlCeProviderServices();

        private readonly ConcurrentDictionary<string, DbProviderManifest> _sqliteManifests = new ConcurrentDictionary<string, DbProviderManifest>();

        private SqlCeProviderServices()
        {
        }

        /// <summary>
        /// SQLite's EF6 provider services (internal in System.Data.SQLite.EF6, reached through its
        /// factory).
        /// </summary>
        internal static DbProviderServices SqliteServices =>
            (DbProviderServices)((IServiceProvider)SQLiteProviderFactory.Instance).GetService(typeof(DbProviderServices));

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            // The SQL comes from SQLite's EF6 generator run against SQLite's manifest, not in SQL
            // Server Compact's dialect as in the real provider; the resulting SQLite command is
            // then wrapped in a SqlCeCommand.
            DbCommand prototype = SqliteServices.CreateCommandDefinition(SqliteManifest(providerManifest), commandTree).CreateCommand();
            return CreateCommandDefinition(new SqlCeCommand((SQLiteCommand)prototype));
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            // The manifest token comes from SQLite's provider, where the SQL Server Compact
            // provider answers 4.0.
            return SqliteServices.GetProviderManifestToken(((SqlCeConnection)connection).Inner);
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return new SqlCeProviderManifest(manifestToken);
        }

        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            return File.Exists(((SqlCeConnection)connection).DataSource);
        }

        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            var sqlCeConnection = (SqlCeConnection)connection;
            new SqlCeEngine(sqlCeConnection.ConnectionString).CreateDatabase();

            string script = SqlCeDdlBuilder.CreateScript(storeItemCollection);
            if (script.Length == 0)
                return;

            using (var creator = new SqlCeConnection(sqlCeConnection.ConnectionString))
            using (var command = new SqlCeCommand(script, creator))
            {
                creator.Open();
                command.ExecuteNonQuery();
            }
        }

        protected override string DbCreateDatabaseScript(string providerManifestToken, StoreItemCollection storeItemCollection)
        {
            return SqlCeDdlBuilder.CreateScript(storeItemCollection);
        }

        protected override void DbDeleteDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            File.Delete(((SqlCeConnection)connection).DataSource);
        }

        private DbProviderManifest SqliteManifest(DbProviderManifest providerManifest)
        {
            string token = ((SqlCeProviderManifest)providerManifest).SqliteManifestToken;
            return _sqliteManifests.GetOrAdd(token ?? string.Empty, t => SqliteServices.GetProviderManifest(token));
        }
    }
}
