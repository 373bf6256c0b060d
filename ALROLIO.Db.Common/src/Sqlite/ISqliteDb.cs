/*
 * Minimal database surface that the version helper, the migrator and the migrations work through;
 * SqliteContext implements it.
 */
using System.Collections.Generic;

namespace ALROLIO.Db.Common.Sqlite
{
    public interface ISqliteDb
    {
        void ExecuteNonQuery(string sql);

        TResult ExecuteScalar<TResult>(string sql);

        bool IsDbTypeValid { get; }

        IEnumerable<SqliteMigration> Migrations { get; }
    }
}
