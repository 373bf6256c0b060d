/*
 * Supplies contexts to migration tooling. When the initializer holds a connection string, IsLocal
 * selects SQL Server Compact if true and SqlClient otherwise. Without one, it falls back to a
 * Compact connection string built from fixed values.
 */
using System.Data.Common;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using ALROLIO.Db.Common.SqlCe;

namespace ALROLIO.Dal.Migrations
{
    public class MigrationsContextFactory : IDbContextFactory<AlrolioContext>
    {
        public AlrolioContext Create()
        {
            if (AlrolioDbInitializer.ConnectionString != null)
            {
                return CreateContext(AlrolioDbInitializer.ConnectionString, AlrolioDbInitializer.IsLocal);
            }

            var connStr = SqlCeConnectionHelper.CreateConnectionString("db", "pwd");
            return CreateContext(connStr, isLocal: true);
        }

        private AlrolioContext CreateContext(string connStr, bool isLocal  )
        {
            // The provider object is chosen from the flag alone, so the connection string must
            // match the chosen provider.
            var dbConn = isLocal ? SqlCeProviderFactory.Instance.CreateConnection() : new SqlConnection();
            dbConn.ConnectionString = connStr;
            return new AlrolioContext(dbConn);
        }
    }
}
