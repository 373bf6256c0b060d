/*
 * Creates a password-protected SQL Server Compact file shaped like the older program's database
 * and fills it with a fixed set of rows, so migration tests start from known input. Create builds
 * the connection string, creates the empty file, runs one create-table statement per schema entry
 * that is not left out, then inserts rows through a local helper that skips left-out tables as
 * well. The connection string it returns carries "***" in place of the password, so callers must
 * pass the real password separately.
 */
using System;
using System.Data.SqlServerCe;
using System.Linq;

namespace ALROLIO.Migration.Tests
{
    /// <summary>
    /// Builds a small database of the older program (a local SQL Server Compact file, through the
    /// stand-in) with the tables and columns the migration strategies read, a few rows each:
    /// intervals 10 (user), 11 (permanent), 12 (ALROLIO Control), each linked to timer 20, 21, 22
    /// of the same type; a one-time and a permanent vacation; user 40 (details "Anna Berg", timer 20,
    /// BioCode1 1:2:3), virtual user 41 ("VU_"), user 42 (no details, timer 21); group 50 "Office"
    /// with users 40 and 41 in it.
    /// </summary>
    public static class LegacyDatabaseBuilder
    {
        /// <summary>
        /// Each entry is "name (columns)"; the text before the first space is the table name
        /// matched against leaveOut. Order and Right are bracketed so they are read as column names
        /// rather than SQL keywords.
        /// </summary>
        private static readonly string[] Tables =
        {
            "intervals (IntervalId int, IntervalDaysRangeId int, StartDateTime datetime, EndDateTime datetime, IntervalType_DB int, [Order] bigint)",
            "Timers (TimerId int, Name nvarchar(100) not null, TimerType_DB int, IsGuestTimer bit, [Order] bigint)",
            "IntervalTimers (Interval_IntervalId int, Timer_TimerId int)",
            "Vacations (DateStart datetime, DateEnd datetime, IsPermanent bit, [Order] bigint)",
            "UserDetails (UserDetailId int, FirstName nvarchar(100), LastName nvarchar(100))",
            "Users (UserId int, NickName nvarchar(100), OpeningCode nvarchar(20), [Right] int, SlotNr1 int, SlotNr2 int, " +
            "FingerType1 int, FingerType2 int, IsFsPremium1 bit, IsFsPremium2 bit, RightHand1 bit, RightHand2 bit, " +
            "BioCode1 image, BioCode2 image, TransponderType int not null, TimerId int, [Order] bigint not null, UserDetailId int)",
            "groups (GroupId int, Hidden bit, Name nvarchar(100) not null, [Order] bigint)",
            "UserGroups (UserId int, GroupId int, RelationType_DB int, [Order] bigint)",
        };

        /// <summary>
        /// Creates the file and returns its connection string as the installer's page builds it
        /// (Password "***", replaced by the password when the migration connects).
        /// </summary>
        /// <param name="leaveOut">names of tables not to create</param>
        public static string Create(string path, string password, params string[] leaveOut)
        {
            var connectionString = new SqlCeConnectionStringBuilder { DataSource = path, Password = password }.ConnectionString;
            // Setting Password on the builder makes the new file password-protected, so every
            // later connection needs the same password.
            new SqlCeEngine(connectionString).CreateDatabase();
            using (var cn = new SqlCeConnection(connectionString))
            {
                cn.Open();
                // For "Vacations (DateStart ...)" the substring up to the first space is
                // "Vacations"; Contains on the array compares case-sensitively, so leaveOut must
                // match the casing used here, e.g. "groups", not "Groups".
                foreach (var table in Tables.Where(t => !leaveOut.Contains(t.Substring(0, t.IndexOf(' ')))))
                    new SqlCeCommand("create table " + table, cn).ExecuteNonQuery();

                // Builds a parameterised insert from a comma-separated column list: "UserId,
                // GroupId" becomes "insert into UserGroups ([UserId], [GroupId]) values (@p0,
                // @p1)". Values are bound by position, so each column needs a value in the same
                // place.
                void Insert(string table, string columns, params object[] values)
                {
                    // Rows for a table that was not created are skipped, so Create still succeeds
                    // without that table.
                    if (leaveOut.Contains(table))
                        return;
                    var names = columns.Split(',').Select(c => c.Trim()).ToArray();
                    var command = new SqlCeCommand(string.Format("insert into {0} ([{1}]) values ({2})", table,
                        string.Join("], [", names), string.Join(", ", names.Select((n, i) => "@p" + i))), cn);
                    for (var i = 0; i < values.Length; i++)
                        command.Parameters.AddWithValue("@p" + i, values[i]);
                    command.ExecuteNonQuery();
                }

                // One base day for all intervals: 8:00–12:00, 13:00–17:00 and 18:00–20:00, with
                // types 0, 1, 2 and Order 1, 2, 3.
                var day = new DateTime(2010, 1, 4);
                Insert("intervals", "IntervalId, IntervalDaysRangeId, StartDateTime, EndDateTime, IntervalType_DB, Order",
                    10, 1, day.AddHours(8), day.AddHours(12), 0, 1L);
                Insert("intervals", "IntervalId, IntervalDaysRangeId, StartDateTime, EndDateTime, IntervalType_DB, Order",
                    11, 2, day.AddHours(13), day.AddHours(17), 1, 2L);
                Insert("intervals", "IntervalId, IntervalDaysRangeId, StartDateTime, EndDateTime, IntervalType_DB, Order",
                    12, 3, day.AddHours(18), day.AddHours(20), 2, 3L);
                // For i = 0..2, timer 20+i is named "Timer"+i with type i and linked to interval
                // 10+i, so each timer's type matches its interval's (i = 1: timer 21 "Timer1",
                // type 1, linked to interval 11, type 1).
                for (var i = 0; i < 3; i++)
                {
                    Insert("Timers", "TimerId, Name, TimerType_DB, IsGuestTimer, Order", 20 + i, "Timer" + i, i, false, (long)i);
                    Insert("IntervalTimers", "Interval_IntervalId, Timer_TimerId", 10 + i, 20 + i);
                }
                // The one-time vacation is inserted first (Order 1) and the permanent one second
                // (Order 2).
                Insert("Vacations", "DateStart, DateEnd, IsPermanent, Order", new DateTime(2011, 8, 1), new DateTime(2011, 8, 14), false, 1L);
                Insert("Vacations", "DateStart, DateEnd, IsPermanent, Order", new DateTime(2000, 12, 25), new DateTime(2000, 12, 26), true, 2L);
                Insert("UserDetails", "UserDetailId, FirstName, LastName", 30, "Anna", "Berg");
                Insert("UserDetails", "UserDetailId, FirstName, LastName", 31, "VU_", "Lock 1");
                // Only user 40 gets an opening code, slot, premium flag, bio code and right;
                // columns not listed stay NULL for the other users.
                Insert("Users", "UserId, NickName, OpeningCode, Right, SlotNr1, IsFsPremium1, BioCode1, TransponderType, TimerId, Order, UserDetailId",
                    40, "anna", "1234", 1, 3, true, new byte[] { 1, 2, 3 }, 2, 20, 1L, 30);
                Insert("Users", "UserId, NickName, TransponderType, Order, UserDetailId", 41, "virtual", 0, 2L, 31);
                // No UserDetailId, so this user's details link stays NULL.
                Insert("Users", "UserId, NickName, TransponderType, TimerId, Order", 42, "nodetail", 0, 21, 3L);
                Insert("groups", "GroupId, Hidden, Name, Order", 50, false, "Office", 1L);
                Insert("UserGroups", "UserId, GroupId, RelationType_DB, Order", 40, 50, 1, 1L);
                Insert("UserGroups", "UserId, GroupId, RelationType_DB, Order", 41, 50, 1, 2L);
            }
            // Rebuilt with "***" so the real password does not appear in the returned string.
            return new SqlCeConnectionStringBuilder { DataSource = path, Password = "***" }.ConnectionString;
        }
    }
}
