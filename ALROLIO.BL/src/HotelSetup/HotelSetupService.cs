/*
 * Manages the hotel's floors and rooms through the Entity Framework context and turns them into
 * export files and key users. Rooms and Levels reload from the database on every read and return
 * the tracked local collections. AddRoom, VerifyRooms and ClearData edit those collections in
 * memory until SaveChanges writes them. GetExportData pads every floor to the same room count and
 * feeds either SqliteSetupExporter or the hardware entry, chosen by file extension.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using ALROLIO.BL.Common;
using ALROLIO.Common;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal;
using ALROLIO.Dal.Entities;
using ALROLIO.HW;
using ALROLIO.HW.Interfaces;
using ALROLIO.Installation.Settings;
using ALROLIO.Localization.LocalizationFiles.UI;

namespace ALROLIO.BL.HotelSetup
{
    class HotelSetupService : IHotelSetupService
    {
        private const string RootTag = "KeyToLockAllocationInfo";
        private const string CreationTimeAttribute = "CreationTime";
        private const string KeyIdTag = "KeyID";
        private const string IdAttribute = "ID";
        private const string LockTag = "Lock";
        private const string SerialNumberAttribute = "SN";
        private const string NameTag = "Name";
        private const string MacTag = "MAC";
        private const string HotelUserFirstName = "KEY";

        private readonly AlrolioContext _context;
        private readonly IHardwareEntry _hardwareEntry;
        private readonly IEntityFactory _entityFactory;
        private readonly ISettingsService _settingService;
        private readonly BLCoreFunctionsService _coreFunctions;
        private readonly IInstallerSettings _installerSettings;

        public HotelSetupService(AlrolioContext context, IHardwareEntry hardwareEntry, IEntityFactory entityFactory, 
            ISettingsService settingsService, BLCoreFunctionsService coreFunctions, IInstallerSettings installerSettings)
        {
            _context = context;
            _hardwareEntry = hardwareEntry;
            _entityFactory = entityFactory;
            _settingService = settingsService;
            _coreFunctions = coreFunctions;
            _installerSettings = installerSettings;
        }

        #region IHotelSetupService methods

        public void ExportRelationshipsBetweenUsersAndLocks(IEnumerable<User> users, string pathToFile)
        {
            SaveXmlRelationshipsBetweenUsersAndLocks(pathToFile, users);
        }

        public void ExportRelationshipsBetweenUsersAndLocks(User user, string pathToFile)
        {
            var users = new Collection<User> { user };
            ExportRelationshipsBetweenUsersAndLocks(users, pathToFile);
        }

        private List<ILock> GetLocksByUser(User user)
        {
            // Flattens the locks of every group the user belongs to, so a lock reached through
            // several groups appears once per group.
            return user.UserGroups.SelectMany(g => g.Group.Locks).ToList<ILock>();
        }

        private void SaveXmlRelationshipsBetweenUsersAndLocks(string pathToFile, IEnumerable<User> users)
        {
            var rootElement = new XElement(RootTag, new XAttribute(CreationTimeAttribute, DateTimeHelper.GetCurrentTimeAsString()));

            foreach (var user in users)
            {
                // Users without a smart device key are left out, and so are users whose groups
                // hold no locks. The root may therefore end up with no KeyID children at all.
                if (!String.IsNullOrEmpty(user.SmartDeviceKey))
                {
                    var el = new XElement(KeyIdTag, new XAttribute(IdAttribute, user.SmartDeviceKey));
                    var locks = GetLocksByUser(user);

                    if (locks.Any())
                    {
                        foreach (var l in locks)
                        {
                            var serNumber = ByteArrayConverter.ByteArrayToHex2String(l.SerialNumber);

                            el.Add(new XElement(LockTag
                                     , new XAttribute(SerialNumberAttribute, serNumber)
                                     , new XElement(NameTag, l.Name)
                                     , new XElement(MacTag, ByteArrayConverter.ByteArrayToHex2String(l.MacAddress_n))));
                        }
                        rootElement.Add(el);
                    }
                }
            }

            var islandsXmlDoc = new XDocument(rootElement);
            islandsXmlDoc.Save(pathToFile);
        }

        public void ExportHotelSetup(string pathToFile)
        {
            string extension = Path.GetExtension(pathToFile);

            // The switch compares the extension exactly and case-sensitively, so a path ending in
            // ".SQLITE" falls to the default branch and throws.
            switch (extension)
            {
                case ".sqlite":
                    ExportHotelSetupToSqlite(pathToFile);
                    // This is set only after a successful SQLite export, because an exception from
                    // the exporter skips this line. Binary exports never update it.
                    _installerSettings.LastRoomsExportPath = pathToFile;
                    break;
                case ".bin":
                    ExportHotelSetupToBinary(pathToFile);
                    break;
                default:
                    throw new ArgumentException(string.Format("Extension '{0}' is not supported.", extension), nameof(pathToFile));
            }
        }

        private void ExportHotelSetupToSqlite(string pathToFile)
        {
            var exporter = new SqliteSetupExporter();
            exporter.Export(GetExportData(), pathToFile);
        }

        private void ExportHotelSetupToBinary(string pathToFile)
        {
            // The hardware layer reports failure through its return value, which is turned into a
            // BlException carrying the localized export-failed text.
            if (!_hardwareEntry.ExportHotelSetup(GetExportData(), pathToFile))
            {
                throw new BlException(HotelSetupViewStrings.ExportFailed);
            }
        }

        /// <summary>
        /// Lists rooms still missing a lock or a hotel key, grouped by level. Unlike GetExportData,
        /// it adds no padding rooms and leaves RealRoomsCount at zero.
        /// </summary>
        public IList<ILevel> GetNonConfiguredExportData()
        {
            return Rooms
                    .Where(r => r.LockId == null || r.HotelKey == null)
                    .GroupBy(r => r.Level)
                    .Select(g =>
                    {
                        var level = new ExportLevel { Number = g.Key.Number };
                        level.Rooms = g.Select(r => new ExportRoom(r, level)).ToList<IRoom>();
                        return level;
                    }).ToList<ILevel>();
        }

        /// <summary>
        /// Builds one ExportLevel per stored level and appends placeholder rooms until every level
        /// has as many rooms as the fullest one. Example: level 1 holds 101, 102 and 103, and level
        /// 2 holds 201 and 205, so the target is 3. Level 2 gets one extra room numbered 206 and
        /// keeps RealRoomsCount 2. Max throws InvalidOperationException when there are no rooms at
        /// all or when a level has none.
        /// </summary>
        private List<ILevel> GetExportData()
        {
            List<ILevel> exportData = new List<ILevel>();

            // rooms count will be the same for all levels
            int roomsCount = Rooms.GroupBy(r => r.Level).Max(r => r.Count());

            foreach (Level level in Levels)
            {
                ExportLevel expLevel = new ExportLevel { Number = level.Number };

                List<IRoom> exportRooms = Rooms.Where(r => r.Level == level).Select(r => new ExportRoom(r, expLevel)).ToList<IRoom>();

                expLevel.RealRoomsCount = exportRooms.Count;

                int maxNumber = exportRooms.Max(r => r.Number);
                // Despite its name, this is the number of padding rooms needed, not a room number;
                // it is zero for the fullest level.
                int lastNumber = roomsCount - exportRooms.Count;

                // add additional empty rooms
                IEnumerable<ExportRoom> additionalRooms = Enumerable.Range(maxNumber + 1, lastNumber).Select(n => new ExportRoom(n, expLevel));

                // Padding rooms use the number-only constructor, so they export placeholder lock
                // data and continue numbering after the highest real room.
                exportRooms.AddRange(additionalRooms);

                expLevel.Rooms = exportRooms;

                exportData.Add(expLevel);
            }
            return exportData;
        }

        /// <summary>
        /// Creates a user for each room that has both a lock and a hotel key but no matching user
        /// in existingUsers, and returns only the newly created users. A new user for room 7 gets
        /// the nickname "0007"; numbers with four or more digits are not padded. SingleOrDefault
        /// throws if more than one existing user matches the same room.
        /// </summary>
        public List<User> СreateHotelUsersAndAssociateThemToLocks(IEnumerable<User> existingUsers)
        {
            var users = new List<User>();

            foreach (var room in Rooms)
            {
                if (room.LockId != null && room.HotelKey != null)
                {
                    //unique identifier of the key will be the following
                    //1. First Name
                    //2. Last Name
                    //3. User type
                    //4. Access code

                    var user = existingUsers.SingleOrDefault
                                                (u => u.UserDetail.FirstName == HotelUserFirstName 
                                                    && u.UserDetail.LastName == room.LockName
                                                    && u.Right == (int)AccessRight.No
                                                    && u.NumOpeningCode == room.HotelKey);

                    if (user == null)
                    {
                        user = _coreFunctions.CreateUser();
                        user.UserDetail.FirstName = HotelUserFirstName;
                        user.UserDetail.LastName = room.LockName;
                        user.NickName = Convert.ToString(room.Number).PadLeft(4,'0');
                        user.Right = (int)AccessRight.No;
                        user.NumOpeningCode = room.HotelKey;

                        _coreFunctions.SetUserToLockRelation(user, room.Lock, UserToGroupRelationTypes.Code);

                        users.Add(user);
                    }
                }
            }
            return users;
        }

        #endregion

        #region IHotelSetupService  Members

        public bool HotelSetupHaveChanges
        {
            get { return _context.HasChanges<Room>() || _context.HasChanges<Level>(); }
        }

        /// <summary>
        /// Each read runs Load, which queries the database again, and returns Local, which also
        /// holds added entities that are not yet saved. Callers that read this inside loops run
        /// that query on every access.
        /// </summary>
        public ObservableCollection<Room> Rooms
        {
            get
            {
                _context.Rooms.Load();
                return _context.Rooms.Local;
            }
        }

        public ObservableCollection<Level> Levels
        {
            get
            {
                _context.Levels.Load();
                return _context.Levels.Local;
            }
        }

        /// <summary>
        /// Finds the level with that number or creates one, then adds the room. Both go into Local
        /// only and reach the database on SaveChanges. Duplicate room numbers are not checked, and
        /// SingleOrDefault throws if two levels share levelNumber.
        /// </summary>
        public void AddRoom(int roomNumber, int levelNumber)
        {
            Level level = Levels.SingleOrDefault(l => l.Number == levelNumber);

            if (level == null)
            {
                level = _entityFactory.CreateEntity<Level>(l =>
                {
                    l.Number = levelNumber;
                });

                _context.Levels.Local.Add(level);
            }

            Room room = _entityFactory.CreateEntity<Room>(r =>
            {
                r.Number = roomNumber;
                r.Level = level;
            });

            _context.Rooms.Local.Add(room);
        }

        /// <summary>
        /// Only locks in RoomDoor mode count as hotel locks, and a room whose lock is no longer
        /// among them is unlinked. The room's hotel key is reset when its lock was removed or when
        /// the lock's serial number differs from HotelKeyLockSn.
        /// </summary>
        public void VerifyRooms(IEnumerable<Lock> locks)
        {
            List<int> hotelLockIds = locks.Where(lk=>lk.DoorModeTyped == DoorMode.RoomDoor).Select(l => l.LockId).Distinct().ToList();

            var roomsWithLocks = Rooms.Where(r => r.LockId != null);

            foreach (Room room in roomsWithLocks)
            {
                bool lockRemoved = !hotelLockIds.Contains(room.LockId.Value);

                if (lockRemoved)
                {
                    room.LockId = null;
                }

                bool serialNumberChanged = room.Lock?.SerialNumber != room.HotelKeyLockSn;

                if (lockRemoved | serialNumberChanged)
                {
                    room.ResetHotelKey();
                }
            }
        }

        public void SaveChanges()
        {
            _context.SaveChanges();
        }

        /// <summary>
        /// Marks every stored room as deleted, then every level, and empties both local
        /// collections. Nothing is removed from the database until SaveChanges.
        /// </summary>
        public void ClearData()
        {
            foreach (var room in _context.Rooms)
            {
                _context.Rooms.Remove(room);
            }

            foreach (var level in _context.Levels)
            {
                _context.Levels.Remove(level);
            }

            _context.Levels.Local.Clear();
            _context.Rooms.Local.Clear();
        }

        #endregion

        #region IHotelSetupService Members


        /// <summary>
        /// The counter kept in settings is narrowed to ushort and passed by ref so the hardware
        /// layer can advance it. It is stored back only after the key is generated, so if
        /// generation throws, the saved counter stays as it was.
        /// </summary>
        public string GenerateHotelKey(ushort numberOfLevel, ushort numberOfRoom, byte[] lockSerialNumber)
        {
            ushort hotelKeyCounter = (ushort)_settingService.HotelKeyCounter;

            string hotelKey = _hardwareEntry.GenerateHotelKey(ref hotelKeyCounter, numberOfLevel, numberOfRoom, lockSerialNumber);

            _settingService.HotelKeyCounter = hotelKeyCounter;

            return hotelKey;
        }

        #endregion
    }
}
