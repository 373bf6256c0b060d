/*
 * Entity Framework context over a SQLite file that stamps a format type into the database and runs
 * versioned migrations. Derived contexts supply Type and Migrations, and the constructor connects
 * a version helper and a migrator to this context through ISqliteDb. Create makes the database if
 * it is absent, writes the type, applies any pending migrations and then calls the OnCreate hook,
 * in that order.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Data.SQLite;
using System.Linq;

namespace ALROLIO.Db.Common.Sqlite
{
    public abstract class SqliteContext : DbContext, ISqliteDb
    {
        private readonly SqliteDbVersionHelper _versionHelper;
        private readonly SqliteMigrator _migrator;

        /// <summary>
        /// Gets the type that determines the database format.
        /// </summary>
        protected abstract byte Type { get; }

        /// <summary>
        /// Passing true hands ownership of the new connection to the context, which disposes it.
        /// </summary>
        protected SqliteContext(string connectionString)
            : base(new SQLiteConnection(connectionString), true)
        {
            Configuration.LazyLoadingEnabled = false;
            Configuration.ValidateOnSaveEnabled = false;

            _versionHelper = new SqliteDbVersionHelper(this);
            // The migrator copies Migrations here, while the base constructor is still running, so
            // an override must not depend on fields set in a derived constructor.
            _migrator = new SqliteMigrator(this);
        }

        void ISqliteDb.ExecuteNonQuery(string sql)
        {
            Database.ExecuteSqlCommand(sql);
        }

        TResult ISqliteDb.ExecuteScalar<TResult>(string sql)
        {
            // Single throws unless the query yields exactly one row.
            return Database.SqlQuery<TResult>(sql).Single();
        }

        IEnumerable<SqliteMigration> ISqliteDb.Migrations => Migrations;

        public bool IsDbTypeValid => Type == _versionHelper.GetDbType();

        /// <summary>
        /// <see cref="SqliteContext"/> doesn't support pluralizing table names.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
            base.OnModelCreating(modelBuilder);
        }

        /// <summary>
        /// Creates SQLite Database as well as applies migrations.
        /// </summary>
        public void Create()
        {
            Database.CreateIfNotExists();

            // The type is written before migrating because the migrator refuses to run when
            // IsDbTypeValid is false.
            _versionHelper.SetDbType(Type);

            ApplyMigrations();
            OnCreate();
        }

        /// <summary>
        /// Gets collection of migrations, monitoring database version.
        /// </summary>
        protected virtual IEnumerable<SqliteMigration> Migrations => Enumerable.Empty<SqliteMigration>();

        /// <summary>
        /// Applies migrations, monitoring database version.
        /// </summary>
        protected void ApplyMigrations()
        {
            if (!Migrations.Any())
            {
                // A context that has no migrations cannot be created through Create, since this
                // throws.
                throw new System.InvalidOperationException("Migrations are not specified.");
            }

            _migrator.Update();
        }

        protected virtual void OnCreate()
        {
        }
    }
}
