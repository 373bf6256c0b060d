/*
 * An Entity Framework code-first migration whose Up creates five tables (AssayTypes,
 * AssayTypeVariants, AssayTypesTests, Tests, UploadTransactions) and whose Down drops them again.
 * Every table gets an int identity primary key and a non-nullable bigint Version column. No
 * foreign keys or indexes are declared, so the id columns in AssayTypesTests are plain integers.
 * The class is partial and declares IMigrationMetadata alongside DbMigration.
 */
namespace ALROLIO.Dal.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed partial class InitialMigration : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Builds each table in turn. Columns that pass no nullable argument are left nullable by
        /// the column builder, so only those marked nullable: false must be supplied on insert.
        /// </summary>
        public override void Up()
        {
            // Requires Abbreviation and every version number, skip-digest flag and transfer-study
            // value, while the optional flags and the two kind columns may be null. The hash and
            // mime columns are binary columns capped at 4000 bytes, so a longer value is rejected.
            CreateTable(
                "dbo.AssayTypes",
                c => new
                    {
                        AssayTypeId = c.Int(nullable: false, identity: true),
                        Description = c.String(maxLength: 50),
                        Abbreviation = c.String(nullable: false, maxLength: 50),
                        TransferStudy = c.Int(nullable: false),
                        SemiQ = c.String(maxLength: 50),
                        DisplayName = c.String(maxLength: 100),
                        KitExpiresAfterOpeningInMonths = c.Int(nullable: false),
                        PackageFileHash = c.Binary(maxLength: 4000),
                        PackageFileMime = c.Binary(maxLength: 4000),
                        ProtocolFileHash = c.Binary(maxLength: 4000),
                        ProtocolFileMime = c.Binary(maxLength: 4000),
                        PackageOptional = c.Boolean(),
                        ProtocolOptional = c.Boolean(),
                        FileHash = c.Binary(maxLength: 4000),
                        FileMime = c.Binary(maxLength: 4000),
                        FileVersionNumber = c.Int(nullable: false),
                        PackageFileVersionNumber = c.Int(nullable: false),
                        ProtocolFileVersionNumber = c.Int(nullable: false),
                        VariantVersionNumber = c.Int(nullable: false),
                        PackageFileCanSkipDigest = c.Boolean(nullable: false),
                        ProtocolFileCanSkipDigest = c.Boolean(nullable: false),
                        PackageKind = c.Int(),
                        ProtocolKind = c.Int(),
                        Version = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.AssayTypeId);
            
            // Only Description is required, at up to 100 characters. File uses the store type
            // "image", which is not bound by a maxLength. The other package and protocol text
            // columns are capped at 200 characters.
            CreateTable(
                "dbo.AssayTypeVariants",
                c => new
                    {
                        AssayTypeVariantId = c.Int(nullable: false, identity: true),
                        Description = c.String(nullable: false, maxLength: 100),
                        Abbreviation = c.String(maxLength: 100),
                        FileName = c.String(maxLength: 200),
                        PackageFileName = c.String(maxLength: 200),
                        VariantVersion = c.String(maxLength: 50),
                        UploadedBy = c.String(maxLength: 50),
                        UploadedDate = c.DateTime(),
                        NoAmplification = c.Boolean(),
                        File = c.Binary(storeType: "image"),
                        PackageFileVersion = c.String(maxLength: 200),
                        PackageVariantVersion = c.String(maxLength: 200),
                        ProtocolFileVersion = c.String(maxLength: 200),
                        ProtocolVariantVersion = c.String(maxLength: 200),
                        PackageDescription = c.String(maxLength: 200),
                        ProtocolDescription = c.String(maxLength: 200),
                        ProtocolFileName = c.String(maxLength: 200),
                        Version = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.AssayTypeVariantId);
            
            // Pairs a test with an assay type and a variant. AssayTypeId and TestId may be null
            // but VariantId may not. With no foreign keys declared, the database does not check
            // that these ids match rows in the other tables.
            CreateTable(
                "dbo.AssayTypesTests",
                c => new
                    {
                        AssayTypeTestId = c.Int(nullable: false, identity: true),
                        AssayTypeId = c.Int(),
                        TestId = c.Int(),
                        VariantId = c.Int(nullable: false),
                        Version = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.AssayTypeTestId);
            
            // Cartridges is a byte column, so it holds 0 to 255 or null. Format and
            // CommercialReagent are required, while Repeatability may be null.
            CreateTable(
                "dbo.Tests",
                c => new
                    {
                        TestId = c.Int(nullable: false, identity: true),
                        Format = c.Int(nullable: false),
                        CommercialReagent = c.Boolean(nullable: false),
                        Repeatability = c.Int(),
                        Code = c.String(maxLength: 50),
                        Description = c.String(maxLength: 50),
                        CreatedBy = c.String(maxLength: 50),
                        ModifiedBy = c.String(maxLength: 50),
                        Cartridges = c.Byte(),
                        Version = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.TestId);
            
            // Every date column here is non-nullable, including CompletedDate, so a row needs a
            // completion date even when it is first inserted. HasErrors and both int status
            // columns are required too.
            CreateTable(
                "dbo.UploadTransactions",
                c => new
                    {
                        UploadTransactionId = c.Int(nullable: false, identity: true),
                        Description = c.String(maxLength: 300),
                        UploadType = c.Int(nullable: false),
                        TransactionStatus = c.Int(nullable: false),
                        UploadDate = c.DateTime(nullable: false),
                        CompletedDate = c.DateTime(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        HasErrors = c.Boolean(nullable: false),
                        Version = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.UploadTransactionId);
            
        }
        
        /// <summary>
        /// Reverses Up by dropping the same five tables in the opposite order to their creation.
        /// Since no foreign keys link them, no constraint forces this order.
        /// </summary>
        public override void Down()
        {
            DropTable("dbo.UploadTransactions");
            DropTable("dbo.Tests");
            DropTable("dbo.AssayTypesTests");
            DropTable("dbo.AssayTypeVariants");
            DropTable("dbo.AssayTypes");
        }
    }
}
