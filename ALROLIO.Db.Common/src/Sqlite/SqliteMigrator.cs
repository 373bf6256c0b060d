/*
 * Brings a SQLite database up to the version equal to the number of migrations, running only the
 * migrations not yet applied.
 */
using System.Linq;

namespace ALROLIO.Db.Common.Sqlite
{
    public class SqliteMigrator
    {
        private ushort CurrentVersion => (ushort)_migrations.Length;

        private readonly SqliteMigration[] _migrations;
        private readonly ISqliteDb _db;
        private readonly SqliteDbVersionHelper _versionHelper;

        public SqliteMigrator(ISqliteDb db)
        {
            _db = db;
            _versionHelper = new SqliteDbVersionHelper(_db);
            _migrations = db.Migrations.ToArray();
        }

        public void Update()
        {
            if (!_db.IsDbTypeValid)
            {
                throw new System.InvalidOperationException("Invalid database format.");
            }

            ushort savedVersion = _versionHelper.GetDbVersion();
            if (savedVersion >= CurrentVersion)
            {
                return;
            }

            // The stored version is the index of the first pending migration: with three
            // migrations and a stored version of 1, indices 1 and 2 run and 3 is saved.
            for (ushort i = savedVersion; i < CurrentVersion; i++)
            {
                var migration = _migrations[i];
                migration.Database = _db;
                migration.Up();
            }

            // The version is written only after every Up returns, so if one throws the stored
            // version stays unchanged.
            _versionHelper.SetDbVersion(CurrentVersion);
        }
    }
}
