/*
 * An Entity Framework code-first migration that builds the database schema with three tables with
 * no foreign keys between them: scale measurements, scale events and application settings. Up
 * creates the tables and Down removes them again, so the two methods must stay mirror images. Each
 * table ends with the same four columns (EditVersion, Status, IsDeleted, Attachments), so any
 * change to that shared pattern has to be repeated in all three CreateTable calls and reflected in
 * Down.
 */
namespace ALROLIO.Dal.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed partial class InitialMigration : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Runs when the database is migrated forward; the three tables are created one after
        /// another, so adding one here means adding a matching DropTable in Down.
        /// </summary>
        public override void Up()
        {
            // Each measurement row gets a database-generated integer key, because identity: true
            // makes the server assign MeasurementID on insert. String columns declared without
            // maxLength become unbounded, nullable text columns. Binary becomes an unbounded,
            // nullable byte column. Non-nullable columns such as the Int, Boolean, Long and
            // DateTime ones must be supplied on every insert. The two Decimal columns use
            // precision 18 and scale 2, so they hold at most 16 digits before the point and 2
            // after it, for example 1234.56.
            this.CreateTable(
                    "dbo.Measurements",
                    c => new
                        {
                            MeasurementID = c.Int(nullable: false, identity: true),
                            TimestampBEP = c.DateTime(nullable: false),
                            TimestampDEP = c.DateTime(nullable: false),
                            WeightIndex = c.Int(nullable: false),
                            ScalenName = c.String(),
                            ScalenCaption = c.String(),
                            ScalenUnit = c.String(),
                            ProductNo = c.String(),
                            Lot = c.String(),
                            Initials = c.String(),
                            IsTara = c.Boolean(nullable: false),
                            IsPieceMode = c.Boolean(nullable: false),
                            IsAutoNull = c.Boolean(nullable: false),
                            Max = c.String(),
                            Min = c.String(),
                            MaxCounter = c.String(),
                            MinCounter = c.String(),
                            Ppd = c.Boolean(nullable: false),
                            Counter = c.String(),
                            Unit1 = c.Boolean(nullable: false),
                            Unit2 = c.Boolean(nullable: false),
                            Unit3 = c.Boolean(nullable: false),
                            Unit4 = c.Boolean(nullable: false),
                            Unit5 = c.Boolean(nullable: false),
                            Unit6 = c.Boolean(nullable: false),
                            Unit7 = c.Boolean(nullable: false),
                            Unit8 = c.Boolean(nullable: false),
                            WeightValue = c.String(),
                            WeightUnit = c.String(),
                            WeightFlag = c.Int(nullable: false),
                            WeightStatus1 = c.Int(nullable: false),
                            WeightStatus2 = c.Int(nullable: false),
                            DivisionValue = c.Decimal(nullable: false, precision: 18, scale: 2),
                            IsDivisionChanging = c.Boolean(nullable: false),
                            DivisionChangeInfo = c.Int(nullable: false),
                            DivisionPosition = c.Int(nullable: false),
                            ZeroPointOfWeighing = c.Decimal(nullable: false, precision: 18, scale: 2),
                            OnbClicks = c.Long(nullable: false),
                            CalibClicks = c.Long(nullable: false),
                            UserDefinedValues = c.String(),
                            EditVersion = c.Int(nullable: false),
                            Status = c.Int(nullable: false),
                            IsDeleted = c.Boolean(nullable: false),
                            Attachments = c.Binary(),
                        })
                .PrimaryKey(t => t.MeasurementID)
                .Index(t => t.TimestampBEP);
            
            // Scale events carry their own identity key and a single non-nullable integer Value
            // beside the free-text Tare and EventName columns. No index is declared here, unlike
            // on Measurements, so queries on Timestamp are not backed by one.
            this.CreateTable(
                    "dbo.ScaleEvents",
                    c => new
                        {
                            ScaleEventID = c.Int(nullable: false, identity: true),
                            Tare = c.String(),
                            Timestamp = c.DateTime(nullable: false),
                            EventName = c.String(),
                            Value = c.Int(nullable: false),
                            EditVersion = c.Int(nullable: false),
                            Status = c.Int(nullable: false),
                            IsDeleted = c.Boolean(nullable: false),
                            Attachments = c.Binary(),
                        })
                .PrimaryKey(t => t.ScaleEventID);
            
            // Settings stores device, scanner, printer, export and display configuration as one
            // row of typed columns. The ...A and ...B pairs describe two serial ports side by
            // side, so changing the column set of one port usually means changing its twin too.
            // Positions and Digits are the only integer columns here created as nullable, so code
            // reading them must allow for a missing value. All other Int and Boolean columns
            // require a value.
            this.CreateTable(
                    "dbo.Settings",
                    c => new
                        {
                            SettingsID = c.Int(nullable: false, identity: true),
                            ERPType = c.Int(nullable: false),
                            ConnectionType = c.Int(nullable: false),
                            SerialPortADevice = c.Int(nullable: false),
                            SerialPortBDevice = c.Int(nullable: false),
                            SerialPortA = c.Int(nullable: false),
                            SerialPortB = c.Int(nullable: false),
                            SerialPortBaudRateA = c.Int(nullable: false),
                            SerialPortBaudRateB = c.Int(nullable: false),
                            COMDigimaticA = c.String(),
                            ReceiveTimeOutA = c.Int(nullable: false),
                            COMDigimaticB = c.String(),
                            ReceiveTimeOutB = c.Int(nullable: false),
                            USBProductId = c.String(),
                            USBVendorId = c.String(),
                            USBSerial = c.String(),
                            ScanPrintDeviceName = c.String(),
                            ScanFuncMode = c.Int(nullable: false),
                            ScanPrefix = c.String(),
                            ScanSuffix = c.String(),
                            ScanSuccessBeep = c.String(),
                            ScanPrintPort = c.Int(nullable: false),
                            ScanPrintPortBaudRate = c.Int(nullable: false),
                            ScanPrintReceiveTimeOut = c.Int(nullable: false),
                            ScanPrintConnectionType = c.Int(nullable: false),
                            ScanPrintIpAddress = c.String(),
                            ScanPrintNetworkPort = c.Int(nullable: false),
                            OPScanPrefix = c.String(),
                            OPScanSuffix = c.String(),
                            PartScanPrefix = c.String(),
                            PartScanSuffix = c.String(),
                            DbPathNew = c.String(),
                            PictureFormat = c.Int(nullable: false),
                            PictureFolderPath = c.String(),
                            ExportPath = c.String(),
                            Multi = c.Boolean(nullable: false),
                            Draw = c.Boolean(nullable: false),
                            Compress = c.Boolean(nullable: false),
                            ImageWidth = c.Int(nullable: false),
                            ImageHeight = c.Int(nullable: false),
                            Ratio = c.Int(nullable: false),
                            DisplayLbOz = c.Boolean(nullable: false),
                            UseDec = c.Boolean(nullable: false),
                            SyntaxLbOz = c.Boolean(nullable: false),
                            Positions = c.Int(),
                            Digits = c.Int(),
                            ShowWeightFromScale = c.Boolean(nullable: false),
                            DateTimeBeforeEachMeasurement = c.Boolean(nullable: false),
                            IsFirstImport = c.Boolean(nullable: false),
                            EditVersion = c.Int(nullable: false),
                            Status = c.Int(nullable: false),
                            IsDeleted = c.Boolean(nullable: false),
                            Attachments = c.Binary(),
                        })
                .PrimaryKey(t => t.SettingsID);
            
        }
        
        /// <summary>
        /// Reverses Up for a migration back to an empty schema; it has to drop exactly what Up
        /// created, or a later re-run of Up would fail on tables that already exist.
        /// </summary>
        public override void Down()
        {
            // The index name is derived from the column list, so this call addresses the
            // TimestampBEP index that Up declared on Measurements; renaming that column in Up
            // requires the same change here.
            this.DropIndex("dbo.Measurements", new[] { "TimestampBEP" });
            // Tables are dropped in the reverse of the order Up created them, keeping the two
            // methods symmetric.
            this.DropTable("dbo.Settings");
            this.DropTable("dbo.ScaleEvents");
            // Measurements is dropped last, after its TimestampBEP index has already been removed
            // above.
            this.DropTable("dbo.Measurements");
        }
    }
}
