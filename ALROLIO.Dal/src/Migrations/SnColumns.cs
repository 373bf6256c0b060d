/*
 * Adds remote-key and smart-device binary columns to dbo.Users and replaces EKeyLockId with
 * RemoteKeyLockId, copying the values across before the old column is dropped.
 */
namespace ALROLIO.Dal.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class SnColumns : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Users", "RemoteKeySerialNumber", c => c.Binary(maxLength: 4000));
            AddColumn("dbo.Users", "RemoteKeyCode", c => c.Binary(maxLength: 4000));
            AddColumn("dbo.Users", "RemoteKeyLockId", c => c.Int(nullable: false));

            // This must run after RemoteKeyLockId is added and before EKeyLockId is dropped;
            // otherwise either target or source would not exist.
            Sql("update [Users] set RemoteKeyLockId = EKeyLockId");
            DropColumn("dbo.Users", "EKeyLockId");

            AddColumn("dbo.Users", "SmartDeviceSerialNumber", c => c.Binary(maxLength: 4000));
            AddColumn("dbo.Users", "SmartDeviceCode", c => c.Binary(maxLength: 4000));
        }
    }
}
