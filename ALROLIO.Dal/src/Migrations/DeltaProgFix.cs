/*
 * Adds non-null integer SlotNr1 and SlotNr2 columns to dbo.DeltaLogEntries only when a probe query
 * finds SlotNr1 absent. Only SlotNr1 is probed, so its presence alone decides both columns.
 */
namespace ALROLIO.Dal.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class DeltaProgFix : DbMigration
    {
        public override void Up()
        {
            if (!AreSlotColumnsExist())
            {
                AddColumn("dbo.DeltaLogEntries", "SlotNr1", c => c.Int(nullable: false));
                AddColumn("dbo.DeltaLogEntries", "SlotNr2", c => c.Int(nullable: false));
            }
        }

        private bool AreSlotColumnsExist()
        {
            try
            {
                var migrationsContextFactory = new MigrationsContextFactory();
                using (var db = migrationsContextFactory.Create())
                {
                    // The condition "where 1 = 2" returns no rows, so the statement only tests
                    // that the column can be referenced. Any exception, for any reason, is taken
                    // to mean the column is absent.
                    db.Database.ExecuteSqlCommand(@"select [SlotNr1] FROM [DeltaLogEntries] where 1 = 2;");
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
