/*
 * Migration configuration for the context. Migrations run only when applied explicitly. SQL Server
 * uses a generator that writes DateTime defaults as invariant-culture literals, and SQL Server
 * Compact uses its own migration generator.
 */
using System;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Sql;
using System.Data.Entity.SqlServerCompact;

namespace ALROLIO.Dal.Migrations
{
	// ReSharper disable once UnusedMember.Global
	internal sealed class Configuration : DbMigrationsConfiguration<AlrolioContext>
	{
		public Configuration()
		{
			AutomaticMigrationsEnabled = false;
		    SetSqlGenerator("System.Data.SqlClient", new FixedSqlGenerator());
		    SetSqlGenerator(SqlCeProviderServices.ProviderInvariantName, new SqlCeMigrationSqlGenerator());
        }
	}

    internal class FixedSqlGenerator : System.Data.Entity.SqlServer.SqlServerMigrationSqlGenerator
    {
        protected override string Generate(System.DateTime defaultValue)
        {
            // Produces a quoted literal with milliseconds; K adds "Z" for UTC, an offset for local
            // time and nothing for an unspecified kind.
            return String.Format("'{0}'", defaultValue.ToString("yyyy-MM-ddTHH:mm:ss.fffK", System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
