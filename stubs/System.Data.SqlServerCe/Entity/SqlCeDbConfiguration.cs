// Part of the SQL Server Compact stand-in: the Entity Framework registration that the provider's
// installation would make. It registers the stand-in under System.Data.SqlServerCe.4.0 and
// SQLite's provider (used directly by the SQLite contexts), and finds the factory of a connection
// that reports none (the SQLiteConnection of the netstandard package). Entity Framework allows one configuration per
// application: the assembly holding the contexts declares a class deriving from this one.
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.Data.SqlServerCe;

namespace System.Data.Entity.SqlServerCompact
{
    public class SqlCeDbConfiguration : DbConfiguration
    {
        public SqlCeDbConfiguration()
        {
            SetProviderFactory(SqlCeProviderServices.ProviderInvariantName, SqlCeProviderFactory.Instance);
            SetProviderServices(SqlCeProviderServices.ProviderInvariantName, SqlCeProviderServices.Instance);

            DbProviderServices sqliteServices = SqlCeProviderServices.SqliteServices;
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite", sqliteServices);
            SetProviderServices("System.Data.SQLite.EF6", sqliteServices);

            SetProviderFactoryResolver(new ProviderFactoryResolver());
        }

        private sealed class ProviderFactoryResolver : IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                if (connection is SQLiteConnection)
                    return SQLiteFactory.Instance;
                if (connection is SqlCeConnection)
                    return SqlCeProviderFactory.Instance;
                return DbProviderFactories.GetFactory(connection);
            }
        }
    }
}
