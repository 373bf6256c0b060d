/*
 * Base for one schema step: SqliteMigrator assigns Database just before it calls Up, and Sql runs
 * statements through that Database.
 */
namespace ALROLIO.Db.Common.Sqlite
{
    public abstract class SqliteMigration
    {
        public abstract void Up();

        internal ISqliteDb Database { get; set; }

        protected void Sql(string sql)
        {
            Database.ExecuteNonQuery(sql);
        }
    }
}
