/*
 * Adds a non-null integer PageSize column to dbo.Settings with default 100, so existing rows
 * receive 100; Down drops it again.
 */
namespace ALROLIO.Dal.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddPageSizeColumnToSettings : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Settings", "PageSize", c => c.Int(nullable: false, defaultValue: 100));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Settings", "PageSize");
        }
    }
}
