/*
 * Builds the whole initial database schema as a single Entity Framework 6 code-first migration,
 * whose Up method issues one CreateTable operation per table. Every entity table gets an int
 * identity primary key, and most also carry a required long column named after an offset. Tables
 * link in two ways. One is a nullable single foreign key without cascade delete. The other is a
 * join table with a composite key and cascade delete on both sides, which is how intervals meet
 * timers, locks meet visitors groups, and groups meet locks. Every foreign key column also gets
 * its own index.
 */
using System;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;

namespace ALROLIO.Dal.Migrations
{
    public sealed partial class InitialMigration : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Up only defines tables, keys, foreign keys and indexes and inserts no rows. In each
        /// column lambda, a builder call without nullable: false yields a nullable column. c.String
        /// with maxLength becomes nvarchar(n) on SQL Server and without it nvarchar(max). A
        /// required c.DateTime becomes datetime, which rejects an unset .NET DateTime of year 1
        /// because that type starts in 1753.
        /// </summary>
        public override void Up()
        {
            // Groups declares no foreign keys of its own. Locks attach to a group through
            // dbo.LockGroups and users through dbo.UserGroups. Only a group unreferenced by
            // UserGroups rows can be deleted.
            CreateTable(
                "dbo.Groups",
                c => new
                    {
                        GroupId = c.Int(nullable: false, identity: true),
                        Name = c.String(maxLength: 50),
                        IsUserGroup = c.Boolean(nullable: false),
                        OffsetGroup = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.GroupId);
            
            // PermanentTimerId and ALROLIOControlTimerId both reference dbo.Timers, so one lock
            // can point at two different timers, or at the same timer twice. Each of the three
            // nullable keys gets its own index. These keys are declared without cascade delete.
            // SQL Server therefore refuses to delete a timer or offset timer while any lock still
            // references it. The referencing column has to be nulled or changed first.
            CreateTable(
                "dbo.Locks",
                c => new
                    {
                        LockId = c.Int(nullable: false, identity: true),
                        IsActive = c.Boolean(nullable: false),
                        Mode = c.Boolean(nullable: false),
                        InsertMode = c.Boolean(nullable: false),
                        IsValidScenario = c.Boolean(nullable: false),
                        IsScenario = c.Boolean(nullable: false),
                        OriginalID = c.Int(nullable: false),
                        RemoteID = c.Int(nullable: false),
                        SyncTime = c.Long(nullable: false),
                        IsOnline = c.Boolean(nullable: false),
                        IsLowBattery = c.Boolean(nullable: false),
                        IsDoorOpen = c.Boolean(nullable: false),
                        PermanentTimerId = c.Int(),
                        OffsetTimerId = c.Int(),
                        ALROLIOControlTimerId = c.Int(),
                        IsALROLIOControl = c.Boolean(nullable: false),
                        VisitorsGroupIndex = c.Int(nullable: false),
                        Verified = c.Boolean(nullable: false),
                        WorkingApp = c.Int(nullable: false),
                        RoomID = c.Int(nullable: false),
                        NumOfDoors = c.Int(nullable: false),
                        AccessImage = c.Binary(maxLength: 4000),
                        SNLock = c.Int(nullable: false),
                        CenteralID = c.String(maxLength: 50),
                        IP = c.String(maxLength: 50),
                        Manufacturer = c.String(maxLength: 50),
                        Description = c.String(maxLength: 50),
                        State = c.Byte(),
                        OffsetLock = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.LockId)
                .ForeignKey("dbo.OffsetTimers", t => t.OffsetTimerId)
                .ForeignKey("dbo.Timers", t => t.PermanentTimerId)
                .ForeignKey("dbo.Timers", t => t.ALROLIOControlTimerId)
                .Index(t => t.PermanentTimerId)
                .Index(t => t.OffsetTimerId)
                .Index(t => t.ALROLIOControlTimerId);
            
            // StartTimer is a required string of at most 50 characters, not a date, while
            // MaxStartOffset is a required datetime. Locks.OffsetTimerId is the only column shown
            // that points here.
            CreateTable(
                "dbo.OffsetTimers",
                c => new
                    {
                        OffsetTimerId = c.Int(nullable: false, identity: true),
                        StartTimer = c.String(nullable: false, maxLength: 50),
                        UseOffset = c.Boolean(nullable: false),
                        MaxStartOffset = c.DateTime(nullable: false),
                        OffsetTimer = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.OffsetTimerId);
            
            // Timers is referenced by Locks twice, by Users and by IntervalTimers. Only the
            // IntervalTimers link cascades, so deleting a timer removes its interval links
            // automatically. That delete still fails while any user or lock row holds the timer's
            // id.
            CreateTable(
                "dbo.Timers",
                c => new
                    {
                        TimerId = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false, maxLength: 50),
                        Mode = c.Int(nullable: false),
                        Activation = c.Boolean(nullable: false),
                        IsTimerOff = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.TimerId);
            
            // Intervals has no foreign key, and its only tie to timers is dbo.IntervalTimers. One
            // interval can therefore be shared by several timers. Nothing in the schema forces End
            // after Start or limits Weekday to a range.
            CreateTable(
                "dbo.Intervals",
                c => new
                    {
                        IntervalId = c.Int(nullable: false, identity: true),
                        Type = c.Int(nullable: false),
                        Weekday = c.Int(nullable: false),
                        Start = c.DateTime(nullable: false),
                        End = c.DateTime(nullable: false),
                        OffsetInterval = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.IntervalId);
            
            // Id, LastLoginDate, MobileNumber, ExpiredDate, IP and ProfileImage are
            // varbinary(4000), so they hold bytes rather than text or dates, and any value over
            // 4000 bytes is rejected. Password is the only required string. Both foreign keys are
            // nullable and non-cascading, so a user may exist without a timer or detail row. A
            // UserDetails row still referenced here cannot be deleted. The two alert flags are
            // nullable bits and can be true, false or null.
            CreateTable(
                "dbo.Users",
                c => new
                    {
                        UserId = c.Int(nullable: false, identity: true),
                        LoginName = c.String(maxLength: 50),
                        Password = c.String(nullable: false, maxLength: 50),
                        Permission = c.Int(nullable: false),
                        Description = c.String(maxLength: 50),
                        Email = c.String(maxLength: 100),
                        Access = c.Int(nullable: false),
                        ProfileImage = c.Binary(maxLength: 4000),
                        Id = c.Binary(maxLength: 4000),
                        LastLoginDate = c.Binary(maxLength: 4000),
                        MobileNumber = c.Binary(maxLength: 4000),
                        EnableSmsAlert = c.Boolean(),
                        EnableEmailAlert = c.Boolean(),
                        ExpiredDate = c.Binary(maxLength: 4000),
                        IP = c.Binary(maxLength: 4000),
                        LineType = c.Int(nullable: false),
                        ValidityPeriod = c.Int(nullable: false),
                        LoginAttempts = c.Int(nullable: false),
                        Language = c.Int(nullable: false),
                        IsActive = c.Boolean(nullable: false),
                        IsLocked = c.Boolean(nullable: false),
                        TimerId = c.Int(),
                        UserDetailId = c.Int(),
                        OffsetTimer = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.UserId)
                .ForeignKey("dbo.Timers", t => t.TimerId)
                .ForeignKey("dbo.UserDetails", t => t.UserDetailId)
                .Index(t => t.TimerId)
                .Index(t => t.UserDetailId);
            
            // ProfileImage here uses the SQL Server image store type, which has no 4000-byte cap,
            // unlike Users.ProfileImage. FirstName is the only required text column. Date and
            // Activate are nullable, so unlike most datetime columns in this schema they may be
            // left empty.
            CreateTable(
                "dbo.UserDetails",
                c => new
                    {
                        UserDetailId = c.Int(nullable: false, identity: true),
                        FirstName = c.String(nullable: false, maxLength: 100),
                        LastName = c.String(maxLength: 100),
                        Email = c.String(maxLength: 200),
                        C_Email = c.String(maxLength: 200),
                        Mobile = c.String(maxLength: 50),
                        C_Mobile = c.String(maxLength: 50),
                        Date = c.DateTime(),
                        Activate = c.Boolean(),
                        ProfileImage = c.Binary(storeType: "image"),
                        Id = c.String(maxLength: 200),
                        FullName = c.String(maxLength: 200),
                        Address = c.String(maxLength: 200),
                        Files = c.String(maxLength: 200),
                        Company = c.String(maxLength: 200),
                        Department = c.String(maxLength: 200),
                        City = c.String(maxLength: 200),
                        OffsetUserDetail = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.UserDetailId);
            
            // UserGroups has its own identity key instead of a composite one. As a result, the
            // same user and group pair can be stored more than once, and either side may be null.
            // Neither foreign key cascades, so deleting a referenced user or group fails until
            // these rows are removed. OrginID is a required int with no foreign key.
            CreateTable(
                "dbo.UserGroups",
                c => new
                    {
                        UserGroupId = c.Int(nullable: false, identity: true),
                        GroupId = c.Int(),
                        UserId = c.Int(),
                        OrginID = c.Int(nullable: false),
                        OffsetUserGroup = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.UserGroupId)
                .ForeignKey("dbo.Groups", t => t.GroupId)
                .ForeignKey("dbo.Users", t => t.UserId)
                .Index(t => t.UserId)
                .Index(t => t.GroupId);
            
            // A unit optionally belongs to one lock through the nullable, non-cascading LockId. A
            // lock with units attached cannot be deleted until their LockId is cleared or changed.
            // SNTSE is a plain int, and no constraint ties it to VisitorsGroups.SNTSE. WorkingApp
            // is a nullable tinyint here, while Locks.WorkingApp is a required int.
            CreateTable(
                "dbo.ALROLIOUnits",
                c => new
                    {
                        ALROLIOUnitId = c.Int(nullable: false, identity: true),
                        SNTSE = c.Int(nullable: false),
                        IsMaster = c.Boolean(nullable: false),
                        LockId = c.Int(),
                        IP = c.String(maxLength: 50),
                        Description = c.String(maxLength: 50),
                        VisitorsGroupIndex = c.String(maxLength: 50),
                        ModemIP = c.String(maxLength: 50),
                        WorkingApp = c.Byte(),
                        OffsetALROLIOUnit = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.ALROLIOUnitId)
                .ForeignKey("dbo.Locks", t => t.LockId)
                .Index(t => t.LockId);
            
            // All four datetime columns are required, including GroupPermission. RoomID and SNTSE
            // have no foreign keys, so any match with Locks.RoomID or ALROLIOUnits.SNTSE depends
            // on application code alone. Visitors groups reach locks only through
            // dbo.VisitorsGroupLocks.
            CreateTable(
                "dbo.VisitorsGroups",
                c => new
                    {
                        VisitorsGroupId = c.Int(nullable: false, identity: true),
                        Name = c.String(maxLength: 300),
                        RoomID = c.Int(nullable: false),
                        SNTSE = c.Int(nullable: false),
                        GroupPermission = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        ValidityDate = c.DateTime(nullable: false),
                        LastUpdate = c.DateTime(nullable: false),
                        Status = c.Boolean(nullable: false),
                        OffsetVisitorsGroup = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.VisitorsGroupId);
            
            // Settings stands apart with no foreign keys. The filter columns declared without
            // maxLength become nvarchar(max). LocksStatus is a required tinyint, and OffsetSetting
            // is an int while OffsetWithoutSync and OffsetCollection are longs. Both datetime
            // columns must hold a date that SQL Server's datetime accepts before a row can be
            // saved.
            CreateTable(
                "dbo.Settings",
                c => new
                    {
                        SettingId = c.Int(nullable: false, identity: true),
                        CreationTimerUpdateFilter = c.DateTime(nullable: false),
                        LastRefreshTimerDate = c.DateTime(nullable: false),
                        AlrolioFilter = c.Int(nullable: false),
                        VisitorsGroupFilter = c.String(),
                        VisitorGroupDateFilter = c.String(),
                        GroupFilter = c.Boolean(nullable: false),
                        UserGroupFilter = c.Boolean(nullable: false),
                        TimerSTatusFilter = c.Boolean(nullable: false),
                        TimerHourFilter = c.Boolean(nullable: false),
                        UsersFilter = c.String(),
                        LocksFilter = c.String(),
                        AlrolioUnitsFilter = c.String(),
                        TimerInUseFilter = c.Boolean(nullable: false),
                        VacationsFilter = c.String(),
                        ShowAlrolioInTimers = c.Boolean(nullable: false),
                        IntervalsFilter = c.String(),
                        LocksStatus = c.Byte(nullable: false),
                        TimersGrouping = c.Boolean(nullable: false),
                        TimersGroupFilter = c.String(),
                        OffsetSetting = c.Int(nullable: false),
                        OffsetWithoutSync = c.Long(nullable: false),
                        OffsetCollection = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.SettingId);
            
            // Vacations has no foreign key. StartTimer and EndTimer are required datetimes, and no
            // constraint puts one before the other.
            CreateTable(
                "dbo.Vacations",
                c => new
                    {
                        VacationId = c.Int(nullable: false, identity: true),
                        StartTimer = c.DateTime(nullable: false),
                        EndTimer = c.DateTime(nullable: false),
                        IsWarning = c.Boolean(nullable: false),
                        Offset = c.Long(nullable: false),
                    })
                .PrimaryKey(t => t.VacationId);
            
            // The composite key lets each interval and timer pair appear only once. For example,
            // linking interval 3 to timer 7 a second time violates the key. Both keys cascade, so
            // deleting interval 3 or timer 7 removes the row. The separate Timer_TimerId index
            // covers lookups by timer, since the key leads with the interval column.
            CreateTable(
                "dbo.IntervalTimers",
                c => new
                    {
                        Interval_IntervalId = c.Int(nullable: false),
                        Timer_TimerId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Interval_IntervalId, t.Timer_TimerId })
                .ForeignKey("dbo.Intervals", t => t.Interval_IntervalId, cascadeDelete: true)
                .ForeignKey("dbo.Timers", t => t.Timer_TimerId, cascadeDelete: true)
                .Index(t => t.Interval_IntervalId)
                .Index(t => t.Timer_TimerId);
            
            // VisitorsGroupLocks follows the same pattern. Deleting a lock or a visitors group
            // removes its rows here automatically. Deleting a lock still fails while an
            // ALROLIOUnits row references it, because that link does not cascade.
            CreateTable(
                "dbo.VisitorsGroupLocks",
                c => new
                    {
                        Lock_LockId = c.Int(nullable: false),
                        VisitorsGroup_VisitorsGroupId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Lock_LockId, t.VisitorsGroup_VisitorsGroupId })
                .ForeignKey("dbo.Locks", t => t.Lock_LockId, cascadeDelete: true)
                .ForeignKey("dbo.VisitorsGroups", t => t.VisitorsGroup_VisitorsGroupId, cascadeDelete: true)
                .Index(t => t.Lock_LockId)
                .Index(t => t.VisitorsGroup_VisitorsGroupId);
            
            // Group_GroupId leads the composite key, so a group and lock pair is stored at most
            // once. Deleting a group cascades here, but it fails while UserGroups rows reference
            // that group. Deleting a lock cascades here as well as in VisitorsGroupLocks.
            CreateTable(
                "dbo.LockGroups",
                c => new
                    {
                        Group_GroupId = c.Int(nullable: false),
                        Lock_LockId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Group_GroupId, t.Lock_LockId })
                .ForeignKey("dbo.Groups", t => t.Group_GroupId, cascadeDelete: true)
                .ForeignKey("dbo.Locks", t => t.Lock_LockId, cascadeDelete: true)
                .Index(t => t.Group_GroupId)
                .Index(t => t.Lock_LockId);
            
        }
    }
}
