// Stand-in for System.Data.Entity.SqlServerCompact.SqlCeMigrationSqlGenerator, the migration SQL
// generator that the Dal's migrations configuration registers for the local store. It writes no
// SQL: Generate throws.
using System.Collections.Generic;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;

namespace System.Data.Entity.SqlServerCompact
{
    public class SqlCeMigrationSqlGenerator : MigrationSqlGenerator
    {
        public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> migrationOperations, string providerManifestToken)
        {
            throw new NotSupportedException("Migration SQL is not generated for the local store.");
        }
    }
}
