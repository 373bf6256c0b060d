/*
 * Builds the initial database schema as an Entity Framework 6 code-based migration. Up creates six
 * tables, each with an identity integer Id primary key and a non-null long Revision column. It
 * then seeds one row of defaults into Settings, StoreAndForwardProfileSettings and SSLSettings.
 * Down drops the same six tables in the reverse of their creation order. No foreign keys are
 * declared, so tables relate only through plain columns such as Schedules.ProfileId.
 */
#pragma warning disable 1591
#pragma warning disable 1591
namespace ALROLIO.Dal.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;

    public sealed partial class InitialMigration : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// The seed inserts come after every CreateTable call because each INSERT needs its target
        /// table to exist, and EF6 runs these operations in the order they are added.
        /// </summary>
        public override void Up()
        {
            // In these column builders the first argument is nullable and the second is identity,
            // so c.Int(false, true) gives a non-null, database-generated key, while
            // c.Boolean(false) is a non-null bit.
            CreateTable(
                "dbo.SSLSettings",
                c =>
                    new
                    {
                        Id = c.Int(false, true),
                        SSLVersion = c.String(maxLength: 50),
                        EnableSSL = c.Boolean(false),
                        Revision = c.Long(false)
                    }
                ).PrimaryKey(t => t.Id);

            // Columns built with no nullable argument, such as ListenPort = c.Int() and
            // ObjectPriority = c.Byte(), accept NULL, so the ports may stay unset while the flag
            // and algorithm columns always need a value.
            CreateTable(
                "dbo.Settings",
                 c =>
                    new
                    {
                        Id = c.Int(false, true),
                        StorMessageIDAsFileName = c.Boolean(false),
                        SenderAuthentication = c.Boolean(false),
                        SenderValidation = c.Boolean(false),
                        ExpandHL7 = c.Boolean(false),
                        RequireFileIdOnRetry = c.Boolean(false),
                        MsgReceiveTimeOut = c.Int(false),
                        MsgWaitReplyTimeout = c.Int(false),
                        MaxMessageSize = c.Long(false),
                        FileRequireDoubleConfirm = c.Boolean(false),
                        LogIncomingMessages = c.Boolean(false),
                        LogOutgoingMessages = c.Boolean(false),
                        ListenPort = c.Int(),
                        FileTransferPort = c.Int(),
                        AdminPort = c.Int(),
                        UseCompression = c.Boolean(false),
                        CompressionLevel = c.Int(false),
                        UseEncryption = c.Boolean(false),
                        EncryptionAlgorithm = c.Int(false),
                        EncryptionKeySize = c.Int(false),
                        HashAlgorithm = c.Int(false),
                        EncryptionKeyStore = c.Binary(maxLength: 4000),
                        OutputQueueIDStart = c.Int(false),
                        ObjectCodeStore = c.String(maxLength: 50),
                        ObjectCodeForward = c.String(maxLength: 50),
                        ObjectCodeDelete = c.String(maxLength: 50),
                        ObjectCodeSchedule = c.String(maxLength: 50),
                        ObjectPriority = c.Byte(),
                        Revision = c.Long(false)
                    }
                ).PrimaryKey(t => t.Id);

            // c.String(false, 50) makes Name required and limits it to 50 characters.
            CreateTable(
                "dbo.Partners",
                c =>
                    new
                    {
                        Id = c.Int(false, true),
                        Name = c.String(false, 50),
                        Enabled = c.Boolean(false),
                        Created = c.DateTime(false),
                        Revision = c.Long(false)
                    }
                ).PrimaryKey(t => t.Id);

            CreateTable(
                "dbo.Facilities",
                c =>
                    new
                    {
                        Id = c.Int(false, true),
                        Name = c.String(false, 50),
                        Priority = c.Int(false),
                        Enabled = c.Boolean(false),
                        Revision = c.Long(false)
                    }
                ).PrimaryKey(t => t.Id);

            // ProfileId is an ordinary non-null int with no foreign key, so the database does not
            // check that it points at an existing row. StartTime and EndTime are stored as full
            // DateTime values, not times of day.
            CreateTable(
                "dbo.Schedules",
                c =>
                    new
                    {
                        Id = c.Int(false, true),
                        ProfileId = c.Int(false),
                        DayOfWeek = c.Int(false),
                        StartTime = c.DateTime(false),
                        EndTime = c.DateTime(false),
                        Revision = c.Long(false)
                    }
                ).PrimaryKey(t => t.Id);

            // String and Binary also take nullable first here, so c.String(true, 200) is optional
            // text of up to 200 characters and c.Binary(true, 4000) is an optional blob of up to
            // 4000 bytes.
            CreateTable(
                "dbo.StoreAndForwardProfileSettings",
                 c =>
                    new
                    {
                        Id = c.Int(false, true),
                        MessageNotificationUserId = c.Long(false),
                        MessageQueueFilePath = c.String(true, 200),
                        SoftwareSystem = c.String(true, 50),
                        MessageNotifySuccess = c.Boolean(false),
                        MessageNotifyFailure = c.Boolean(false),
                        MessageAttachContent = c.Boolean(false),
                        MessageStartEarly = c.Boolean(false),
                        MessageUseTaskBar = c.Boolean(false),
                        MessageProcessingDelay = c.Int(false),
                        MaxActivePartners = c.Int(false),
                        MessageUseSNTPTime = c.Boolean(false),
                        TimeBetweenRetries = c.Long(false),
                        MessageCustomSubject = c.String(true, 200),
                        EncryptionLibraryKeyStore = c.Binary(true, 4000),
                        OutputQueueIDStart = c.Int(false),
                        OutputQueueIDKeepName = c.Boolean(false),
                        ObjectCodeStore = c.String(nullable: true, maxLength: 50),
                        ObjectCodeForward = c.String(true, 50),
                        ObjectCodeDelete = c.String(true, 50),
                        ObjectCodeSchedule = c.String(true, 50),
                        ObjectPriority = c.Byte(false),
                        Revision = c.Long(false)
                    }
                ).PrimaryKey(t => t.Id);

            // The insert names only some columns and leaves Id to the identity, so on the new,
            // empty table this row is the first one and gets Id 1. Revision starts at 0.
            Sql("INSERT [dbo].[Settings] ([StorMessageIDAsFileName], [SenderAuthentication], [SenderValidation], [ExpandHL7], [RequireFileIdOnRetry], [FileRequireDoubleConfirm], [MsgReceiveTimeOut], [MsgWaitReplyTimeout], [Revision]) VALUES (0, 0, 1, 1, 1, 1, 0, 0, 0)");
            
            // The verbatim string keeps backslashes in the values literal, and the N prefix marks
            // the text values as Unicode literals.
            Sql(@"INSERT INTO [dbo].[StoreAndForwardProfileSettings] ([MessageQueueFilePath], [MessageNotificationUserId], [MessageNotifySuccess], [MessageNotifyFailure], [MessageCustomSubject], [MessageCustomText], [MessageAttachContent], [MessageStartEarly], [MessageUseTaskBar], [MessageProcessingDelay], [MaxActivePartners], [MessageUseSNTPTime], [TimeBetweenRetries], [SoftwareSystem], [EncryptionLibraryKeyStore], [OutputQueueIDStart], [OutputQueueIDKeepName], [ObjectCategory], [ObjectCodeStore], [ObjectCodeForward], [ObjectCodeDelete], [ObjectCodeSchedule], [ObjectPriority], [MessageMaximumProcessingTime]) VALUES (N'DefaultQueue', NULL, 0, 1, N'From:%FromFacility%, FileName:%FileName%, Size:%MessageSize%, Time:%Time%', N'From:%FromFacility%, To:%ToFacility%, FileName:%FileName%, Size:%MessageSize%, Time:%Time%', 1, 0, 1, 1, 32, 0, 10, 3276100, N'Default checksum v28.16.18.1', N'D:\DefaultCryptoKeyStore.xml', 0, 1, 50000, 50000, 50000, 50000, 128, 60)");

            // Seeds a single SSL row with EnableSSL set to 0 and Revision 0.
            Sql(@"INSERT INTO [dbo].[SSLSettings] ([EnableSSL], [Revision], [SSLVersion]) VALUES (0, 0, 2)");
        }
        
        /// <summary>
        /// Dropping the tables discards all their rows, including the seeded defaults, so running
        /// Up again recreates and reseeds them.
        /// </summary>
        public override void Down()
        {
            // The drops run in the reverse of creation order. Since no foreign keys link these
            // tables, any order would succeed, but reversing keeps Down a mirror of Up.
            DropTable("dbo.StoreAndForwardProfileSettings");
            DropTable("dbo.Schedules");
            DropTable("dbo.Facilities");
            DropTable("dbo.Partners");
            DropTable("dbo.Settings");
            DropTable("dbo.SSLSettings");
        }
    }
}
#pragma warning restore 1591
#pragma warning restore 1591
