/*
 * Gives the business layer the client database's single Setting row as typed properties and two
 * counters. The row is fetched through the injected context the first time any member needs it and
 * stays cached, so every getter and setter works on the same tracked entity. Setters and counter
 * calls only change that entity in memory, and nothing reaches the database until SaveChanges
 * runs. ClientsManager.StoreVersion follows this order: it reads DatabaseVersion, sets it, then
 * calls SaveChanges.
 */
using System;
using System.Linq;
using Unity;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal;
using ALROLIO.Dal.Entities;
using ALROLIO.Versioning;

namespace ALROLIO.BL.Clients
{
    /// <summary>
    /// The program settings: the single Setting row of the client database, read and written
    /// through the context that the container's services share.
    /// </summary>
    internal class SettingsService : ISettingsService
    {
        private readonly AlrolioContext _context;
        /// <summary>
        /// Null until the first access, then kept for the life of this service.
        /// </summary>
        private Setting _setting;

        public SettingsService([Dependency] AlrolioContext context)
        {
            _context = context;
        }

        /// <summary>
        /// The row is loaded on first use and kept; it is the tracked entity of the context.
        /// </summary>
        private Setting Setting
        {
            // Single throws when the Settings table is empty or holds more than one row, so every
            // property and counter needs exactly one row in the database.
            get { return _setting ?? (_setting = _context.Settings.Single()); }
        }

        public bool SettingsHaveChanges
        {
            get { return _context.HasChanges<Setting>(); }
        }

        public void SaveChanges()
        {
            // Saves through the whole context, so pending changes that other services made through
            // the same context are written too, not only the settings.
            _context.SaveChanges();
        }

        public void ChangeLocalDatabasePassword(string oldPassword, string newPassword)
        {
            _context.ChangeDatabasePassword(oldPassword, newPassword);
        }

        /// <summary>
        /// The counters are stored, so the values keep growing across sessions once saved.
        /// </summary>
        public long GetNextTimePoint()
        {
            // Pre-increment returns the new value. A counter at 41 returns 42 and the row now
            // holds 42; if the change is never saved, the next session starts again from the
            // stored value.
            return ++Setting.TimePointCounter;
        }

        public long GetNextOrder()
        {
            // EntityFactory calls this for each ordered entity it creates. A value is used up even
            // when that entity is never added to a set, so stored Order values can have gaps.
            return ++Setting.OrderCounter;
        }

        #region ISettings

        /// <summary>
        /// Each property reads or writes the cached row directly; reading one first loads the row
        /// from the database.
        /// </summary>
        public int HotelKeyCounter { get { return Setting.HotelKeyCounter; } set { Setting.HotelKeyCounter = value; } }
        public TimeSpan StartGuestTime { get { return Setting.StartGuestTime; } set { Setting.StartGuestTime = value; } }
        public TimeSpan EndGuestTime { get { return Setting.EndGuestTime; } set { Setting.EndGuestTime = value; } }
        public OperationMode OperationMode { get { return Setting.OperationMode; } set { Setting.OperationMode = value; } }
        public string CurrentCulture { get { return Setting.CurrentCulture; } set { Setting.CurrentCulture = value; } }
        public string KeypadCulture { get { return Setting.KeypadCulture; } set { Setting.KeypadCulture = value; } }
        public bool ProgKeypadLanguage { get { return Setting.ProgKeypadLanguage; } set { Setting.ProgKeypadLanguage = value; } }
        public bool IsEnergySavingModeOn { get { return Setting.IsEnergySavingModeOn; } set { Setting.IsEnergySavingModeOn = value; } }
        public bool IsBlockEKeyChannel { get { return Setting.IsBlockEKeyChannel; } set { Setting.IsBlockEKeyChannel = value; } }
        public string AdminCode { get { return Setting.AdminCode; } set { Setting.AdminCode = value; } }
        public string DatabaseIdentifier { get { return Setting.DatabaseIdentifier; } set { Setting.DatabaseIdentifier = value; } }
        public bool ShowAdminCodeInPlainText { get { return Setting.ShowAdminCodeInPlainText; } set { Setting.ShowAdminCodeInPlainText = value; } }
        public string ReadHistoryPassword { get { return Setting.ReadHistoryPassword; } set { Setting.ReadHistoryPassword = value; } }
        public bool UseReadHistoryPassword { get { return Setting.UseReadHistoryPassword; } set { Setting.UseReadHistoryPassword = value; } }
        public string DisplayHistoryPassword { get { return Setting.DisplayHistoryPassword; } set { Setting.DisplayHistoryPassword = value; } }
        public bool UseDisplayHistoryPassword { get { return Setting.UseDisplayHistoryPassword; } set { Setting.UseDisplayHistoryPassword = value; } }
        public string CurrentTheme { get { return Setting.CurrentTheme; } set { Setting.CurrentTheme = value; } }
        public string HistoryFolder { get { return Setting.HistoryFolder; } set { Setting.HistoryFolder = value; } }
        public byte AdapterComPortNumber { get { return Setting.AdapterComPortNumber; } set { Setting.AdapterComPortNumber = value; } }
        public bool AutomaticAdapterSelection { get { return Setting.AutomaticAdapterSelection; } set { Setting.AutomaticAdapterSelection = value; } }
        /// <summary>
        /// StoreVersion compares this with the running edition and raises it only when it is
        /// smaller.
        /// </summary>
        public AppVersion DatabaseVersion { get { return Setting.DatabaseVersion; } set { Setting.DatabaseVersion = value; } }
        /// <summary>
        /// Setting a counter directly changes the next value handed out: with OrderCounter set to
        /// 10, the next GetNextOrder returns 11.
        /// </summary>
        public long OrderCounter { get { return Setting.OrderCounter; } set { Setting.OrderCounter = value; } }
        public long TimePointCounter { get { return Setting.TimePointCounter; } set { Setting.TimePointCounter = value; } }
        public int PageSize { get { return Setting.PageSize; } set { Setting.PageSize = value; } }

        #endregion
    }
}
