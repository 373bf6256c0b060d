/*
 * Manages the editable hotel access data: groups, locks, lock units, user-to-group and
 * user-to-lock credential relations, and visitors groups. It works on an Entity Framework context
 * that the constructor fits with validators. Nearly every edit goes into the context's Local
 * collections, so RefreshData must load those before they show anything. Nothing is written until
 * SaveChanges, which first verifies rooms and refreshes the programming demand and delta changes.
 * Cross-entity steps such as relation updates, virtual users for face-recognition units, and
 * programming demand are handed to the shared BLCoreFunctionsService. Version limits from
 * IVersionStrategy gate several operations.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Text;
using Unity;
using ALROLIO.BL.Common;
using ALROLIO.BL.Locks.Programming;
using ALROLIO.Common;
using ALROLIO.Common.Application;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.ExceptionHandling;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal;
using ALROLIO.Dal.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.Dal.Helpers;
using ALROLIO.Dal.Validation;
using ALROLIO.HW;
using ALROLIO.HW.Interfaces;
using ALROLIO.Localization.LocalizationFiles.Validation;
using ALROLIO.Versioning;

namespace ALROLIO.BL.Locks
{
	/// <summary>
	/// Service behind ILocksDataService; one instance works on one context, and all its collections
	/// are views of that context.
	/// </summary>
	internal class LocksDataService : ILocksDataService
	{
		/// <summary>
		/// CSV reader and writer for groups, built from the same entity factory so imported groups
		/// are created like any other entity.
		/// </summary>
		private readonly GroupExpImp _groupExpImp;
		private readonly IEntityFactory _entityFactory;

		private readonly AlrolioContext _context;
		private readonly BLCoreFunctionsService _coreFunctions;
		private readonly IVersionStrategy _versionStrategy;
		private readonly ISettingsService _settings;
		private readonly IDeltaProgrammingService _deltaProgService;
		private readonly IHotelSetupService _hotelSetupService;

		/// <summary>
		/// Starts at 0 and is decremented before use, so new locks get LockId -1, -2, -3 and so on,
		/// never repeating within one service instance.
		/// </summary>
		private int _fakeIdCounter;

		/// <summary>
		/// Visitors group numbers run in a cycle: the very first group gets 0, later numbers run
		/// 1..254, and after 254 the next one wraps back to 1.
		/// </summary>
		private const int GroupsSequenceLength = 254;
		private const int FirstGroupsCycleBegin = 0;
		private const int GroupsCyclesDefaultBegin = 1;

		public LocksDataService([Dependency]AlrolioContext context,
								[Dependency]IEntityFactory entityFactory,
								[Dependency]BLCoreFunctionsService coreFunctions,
								[Dependency]IVersionStrategy versionStrategy,
								[Dependency]ISettingsService settings,
								[Dependency]IDeltaProgrammingService deltaProgService,
								[Dependency]IHotelSetupService hotelSetupService)
		{
			_context = context;
			_entityFactory = entityFactory;
			_groupExpImp = new GroupExpImp(_entityFactory);
			_coreFunctions = coreFunctions;
			_versionStrategy = versionStrategy;
			_settings = settings;
			_deltaProgService = deltaProgService;
			_hotelSetupService = hotelSetupService;

			// GroupValidator gets the Local group view so it checks against unsaved groups too;
			// LockValidator gets this service so it can use its data.
			_context.SetEntityValidator(new GroupValidator(_context.Groups.Local));
			_context.SetEntityValidator(new LockValidator(this));
			_context.SetEntityValidator(new ALROLIOUnitValidator ());
			_context.SetEntityValidator(new VisitorsGroupValidator());
		}

		/// <summary>
		/// Local view: holds only users loaded by RefreshData or added in memory, not a fresh
		/// database query.
		/// </summary>
		public ObservableCollection<User> Users => _context.Users.Local;


		public bool HasChanges<TEntity>(TEntity entity) where TEntity : class, IEntityBase
		{
			return _context.HasChanges(entity);
		}

		/// <summary>
		/// A null entity cancels pending changes for every tracked entity of type TEntity, not just
		/// one.
		/// </summary>
		public void Rollback<TEntity>(TEntity entity) where TEntity : class, IEntityBase
		{
			if (entity != null)
				_context.CancelChanges(entity);
			else
				_context.CancelChanges<TEntity>();
		}

		/// <summary>
		/// Each Load fills the matching Local collection in Order sequence; the Local-based
		/// properties in this class stay empty until this runs.
		/// </summary>
		public void RefreshData()
		{
			_context.Groups.OrderBy(e => e.Order).Load();
			_context.Locks.OrderBy(e => e.Order).Load();
			_context.Users.OrderBy(e => e.Order).Load();
			_context.Units.OrderBy(e => e.Order).Load();
			_context.VisitorGroups.OrderBy(e => e.Order).Load();
		}

		/// <summary>
		/// The context save comes last, after room verification, the programming demand update and,
		/// if delta programming is available, the delta update, so anything those steps change in
		/// tracked entities goes out with the same save.
		/// </summary>
		public void SaveChanges()
		{
			_hotelSetupService.VerifyRooms(Locks);

			_coreFunctions.UpdateLocksProgrammingDemand();
			if(_versionStrategy.IsDeltaProgrammingAvailable)
			{
				_deltaProgService.UpdateDeltaChangesAndSave();
			}

			_context.SaveChanges();
		}

		/// <summary>
		/// True when user-group data changed or any group-to-lock many-to-many link was added or
		/// removed.
		/// </summary>
		public bool UserLockRelationsHaveChanges
			=> UserGroupRelationsHaveChanges
			|| _context.HasMultipleRelationChanges<Group, Lock>();

		public UserToGroupRelationTypes GetAllUserToLockRelations(User user, Lock lk)
		{
			return GetUserToLockRelations(user, lk);
		}

		/// <summary>
		/// Merges the flags of every matching user group; viaGroup null takes all groups, true only
		/// visible ones, false only hidden ones. A user with Code in one group and Transponder in
		/// another for the same lock gets Code|Transponder.
		/// </summary>
		private UserToGroupRelationTypes GetUserToLockRelations(User user, Lock lk, bool? viaGroup = null)
		{
			return GetUserGroups(user, lk, viaGroup)
				.Select(ug => ug.RelationTypes)
				.Merge();
		}

		private IEnumerable<UserGroup> GetUserGroups(User user, Lock lk, bool? viaGroup = null)
		{
			// Lazy filter: it is evaluated only when the caller enumerates, and it checks each
			// group's Locks collection for this lock.
			var userGroups = user.UserGroups.Where(ug => ug.Group.Locks.Contains(lk));
			if (viaGroup == true)
			{
				userGroups = userGroups.Where(ug => ug.Group.Hidden == false);
			}
			else if (viaGroup == false)
			{
				userGroups = userGroups.Where(ug => ug.Group.Hidden);
			}
			return userGroups;
		}

		/// <summary>
		/// A requested flag already granted by a visible group is dropped unless the existing
		/// relation from BLCoreFunctionsService already has it. Example: request Code|Transponder,
		/// a visible group grants Code, the existing relation is empty, so only Transponder is set.
		/// </summary>
		public void SetAllUserToLockRelations(User user, Lock lk, UserToGroupRelationTypes relationTypes)
		{
			if (!_versionStrategy.UserToLockDirectAssignmentIsAvailable)
			{
				throw new InvalidOperationException("Direct assgiment between an user and a lock is not available due to version limitations");
			}

			// Throws before any relation is touched, so a failed request leaves the data
			// unchanged.
			ValidateAllUserToLockRelations(user, lk, relationTypes);

			var viaGroupRelation = GetUserToLockRelations(user, lk, true);
			var existRelation = _coreFunctions.GetUserToLockRelation(user, lk);
			var correctedRelationTypes =
				relationTypes
					.Split()
					.Where(r => !viaGroupRelation.HasFlag(r) || existRelation.HasFlag(r))
					.Merge();

			_coreFunctions.SetUserToLockRelation(user, lk, correctedRelationTypes);
		}

		/// <summary>
		/// Collects the empty-credential messages and adds one for every flag a visible group
		/// grants that the request leaves out, naming that flag and group. All messages are joined
		/// by newlines into a single ValidationException.
		/// </summary>
		public void ValidateAllUserToLockRelations(User user, Lock lk, UserToGroupRelationTypes relationTypes)
		{
			var messages = ValidateUserRelations(user, relationTypes);

			var groupsMovedUser = GetUserGroups(user, lk, true);
			foreach (var userGroup in groupsMovedUser)
			{
				foreach (var relation in userGroup.RelationTypes.Split())
				{
					if (!relationTypes.HasFlag(relation))
					{
						messages.Add(string.Format(ValidationStrings.UserRelationViaGroupRemove,
							relation.ToLongCaption(),
							userGroup.Group.Name));
					}
				}
			}

			if (messages.Count > 0)
				throw new ValidationException(string.Join(Environment.NewLine, messages));
		}

		/// <summary>
		/// An iterator, so the version check runs on each enumeration. Five types are always
		/// listed; Finger1 and Finger2 appear only when fingerscan management is enabled.
		/// </summary>
		public IEnumerable<UserToGroupRelationTypes> AvailableRelationTypes
		{
			get
			{
				yield return UserToGroupRelationTypes.Code;
				yield return UserToGroupRelationTypes.Transponder;
				yield return UserToGroupRelationTypes.EKey;
				yield return UserToGroupRelationTypes.SmartDevice;
				yield return UserToGroupRelationTypes.RemoteKey;
				if (_versionStrategy.FingerscanManagementIsEnabled)
				{
					yield return UserToGroupRelationTypes.Finger1;
					yield return UserToGroupRelationTypes.Finger2;
				}
			}
		}

		/// <summary>
		/// Covers user-side and group-side link changes as well as edits to the UserGroup entities
		/// themselves.
		/// </summary>
		public bool UserGroupRelationsHaveChanges 
			=> _context.HasMultipleRelationChanges<User, UserGroup>()
			|| _context.HasMultipleRelationChanges<Group, UserGroup>()
			|| _context.HasChanges<UserGroup>();

		public UserToGroupRelationTypes GetUserToGroupRelations(User user, Group group)
		{
			return _coreFunctions.GetUserToGroupRelation(user, group);
		}

		/// <summary>
		/// Validation throws first, so an invalid set never reaches the core functions.
		/// </summary>
		public void SetUserToGroupRelations(User user, Group group, UserToGroupRelationTypes relationTypes)
		{
			ValidateUserToGroupRelations(user, group, relationTypes);
			_coreFunctions.SetUserToGroupRelation(user, group, relationTypes);
		}

		public void ValidateUserToGroupRelations(User user, Group group, UserToGroupRelationTypes relationTypes)
		{
			var messages = ValidateUserRelations(user, relationTypes);
			if (messages.Count > 0)
				throw new ValidationException(string.Join(Environment.NewLine, messages));
		}

		/// <summary>
		/// Each requested flag needs the user's matching credential to be non-empty, and Finger2
		/// also needs Finger1. Example: Finger2 alone with Biocode2 filled yields only the
		/// F2-without-F1 message. An empty list means valid.
		/// </summary>
		private List<string> ValidateUserRelations(User user, UserToGroupRelationTypes relationTypes)
		{
			var invalidTypes = new List<UserToGroupRelationTypes>();

			VerifyEmptyValue(relationTypes, invalidTypes, UserToGroupRelationTypes.Code, () => user.OpeningCode);
			VerifyEmptyValue(relationTypes, invalidTypes, UserToGroupRelationTypes.Transponder, () => user.TransponderSerialNumber);
			VerifyEmptyValue(relationTypes, invalidTypes, UserToGroupRelationTypes.EKey, () => user.EKeySerialNumber);
			VerifyEmptyValue(relationTypes, invalidTypes, UserToGroupRelationTypes.RemoteKey, () => user.RemoteKeySerialNumber);
			VerifyEmptyValue(relationTypes, invalidTypes, UserToGroupRelationTypes.SmartDevice, () => user.SmartDeviceSerialNumber);
			VerifyEmptyValue(relationTypes, invalidTypes, UserToGroupRelationTypes.Finger1, () => user.Biocode1);
			VerifyEmptyValue(relationTypes, invalidTypes, UserToGroupRelationTypes.Finger2, () => user.Biocode2);

			var result = new List<string>();

			if (invalidTypes.Count > 0)
			{
				result.AddRange(
					invalidTypes.Select(t => string.Format(
						ValidationStrings.UserRelationDataEmpty,
						t.ToLongCaption())));
			}

			if (relationTypes.HasFlag(UserToGroupRelationTypes.Finger2) && (!relationTypes.HasFlag(UserToGroupRelationTypes.Finger1)))
				result.Add(string.Format(ValidationStrings.UserRelationF2WithoutF1,
					UserToGroupRelationTypes.Finger2.ToLongCaption(),
					UserToGroupRelationTypes.Finger1.ToLongCaption()));

			return result;
		}

		/// <summary>
		/// A null or zero-length byte array counts as empty.
		/// </summary>
		private void VerifyEmptyValue(UserToGroupRelationTypes relationTypes,
									  List<UserToGroupRelationTypes> invalidTypes,
									  UserToGroupRelationTypes type,
									  Func<byte[]> getData)
		{
			VerifyEmptyValue(relationTypes,
							 invalidTypes,
							 type,
							 () =>
							 {
								 var value = getData();
								 if (value == null)
									 return false;
								 return value.Length != 0;
							 });
		}

		/// <summary>
		/// Null or "" counts as empty; null?.Length gives a null int?, and a null compared with
		/// &gt; 0 is false. Whitespace-only text counts as present.
		/// </summary>
		private void VerifyEmptyValue(UserToGroupRelationTypes relationTypes,
									  List<UserToGroupRelationTypes> invalidTypes,
									  UserToGroupRelationTypes type,
									  Func<string> getData)
		{
			VerifyEmptyValue(relationTypes,
							 invalidTypes,
							 type,
							 () => getData()?.Length > 0);
		}

		/// <summary>
		/// A type is marked invalid only when it is requested and its data is missing; types not
		/// requested are never checked.
		/// </summary>
		private void VerifyEmptyValue(UserToGroupRelationTypes relationTypes,
									  List<UserToGroupRelationTypes> invalidTypes,
									  UserToGroupRelationTypes type,
									  Func<bool> isNotEmpty)
		{
			if (relationTypes.HasFlag(type) && !isNotEmpty())
			{
				invalidTypes.Add(type);
			}
		}

		/// <summary>
		/// Any failure goes to ExceptionHelper.HandleBlRethrow together with the localized export
		/// error text.
		/// </summary>
		public void ExportGroupsToCsv(string fileName, IEnumerable<Group> groups)
		{			
			try
			{
				_groupExpImp.Save(fileName, groups);
			}
			catch (Exception ex)
			{
				ExceptionHelper.HandleBlRethrow(ex, Localization.LocalizationFiles.UI.GroupsViewStrings.ErrExportGroupsData);
			}
		}

		/// <summary>
		/// errorsLog is assigned before loading, so the out value exists even if Load throws.
		/// Imported groups are made by CreateGroup and added to the Local view, so the next
		/// SaveChanges stores them. The throw rethrows if the helper returns.
		/// </summary>
		public IList<Group> ImportGroupsFromCsv(string filename, out IList<CsvImportError> errorsLog)
		{
			try
			{
				errorsLog = new List<CsvImportError>();

				var importedGroups = _groupExpImp.Load(filename, errorsLog, CreateGroup);
				foreach (var importedGroup in importedGroups)
				{
					_context.Groups.Local.Add(importedGroup);
				}
				return importedGroups;
			}
			catch (Exception ex)
			{
				ExceptionHelper.HandleBlRethrow(ex, Localization.LocalizationFiles.UI.GroupsViewStrings.ErrImportGroupsData);
				throw;
			}
		}

		/// <summary>
		/// Hidden groups are left out here but still sit in the context; DeleteHiddenGroups removes
		/// them when their lock goes.
		/// </summary>
		public IEnumerable<Group> Groups => _context.Groups.Local.Where(g => g.Hidden == false);

		/// <summary>
		/// True when any group changed or any group-to-lock link changed.
		/// </summary>
		public bool GroupsHaveChanges => _context.HasChanges<Group>() || _context.HasMultipleRelationChanges<Group, Lock>();

		public Group AddGroup()
		{
			// Existing names, hidden groups included, go to the generator, so the new default name
			// is checked against all of them.
			var newGroupName = EntityNameGenerator.GenerateNumericName(_context.Groups.Local.Select(g => g.Name),
																	   Localization.LocalizationFiles.UI.GroupsViewStrings.NewGroupDefaultName);
			var newGroup = CreateGroup(newGroupName);
			_context.Groups.Local.Add(newGroup);
			return newGroup;
		}

		private Group CreateGroup(string name = null)
		{
			var group = _coreFunctions.CreateGroup(false);
			group.Name = name;
			return group;
		}

		/// <summary>
		/// Users and locks are unlinked before the group leaves the Local view, so no relation is
		/// left pointing at it.
		/// </summary>
		public void DeleteGroup(Group group)
		{
			_coreFunctions.RemoveAllUsersFromGroup(group);
			_coreFunctions.RemoveAllLocksFromGroup(group);

			_context.Groups.Local.Remove(group);
		}

		/// <summary>
		/// Only the lock's hidden groups are deleted; visible groups shared with other locks stay.
		/// ToArray takes a snapshot because DeleteGroup unlinks the group from its locks while the
		/// loop runs.
		/// </summary>
		private void DeleteHiddenGroups(Lock lk)
		{
			if (lk.Groups == null)
				return;
				
			foreach(var group in lk.Groups.Where(g => g.Hidden).ToArray())
			{
				DeleteGroup(group);	
			}
		}		

        /// <summary>
        /// Hidden groups are rejected; only visible groups can be linked to locks through this
        /// call.
        /// </summary>
        public void AssignGroupToLock(Group group, Lock lk, bool assign)
        {
            if(group.Hidden)
            {
                throw new InvalidOperationException("The operation cannot be applied to a 'hidden' group.");
            }
            _coreFunctions.AssignGroupToLock(group, lk, assign);
		}

        public bool IsGroupToLockAssigned(Group group, Lock lk)
        {
            return _coreFunctions.IsGroupToLockAssigned(group, lk);
        }

        #region Locks
        public bool LocksHaveChanges => _context.HasChanges<Lock>() || _context.HasChanges<ALROLIOUnit>();

		public ObservableCollection<Lock> Locks => _context.Locks.Local;

		/// <summary>
		/// Queries the database, not the Local view, so unsaved locks with negative ids are missing
		/// and locks deleted but not yet saved are still listed.
		/// </summary>
		public IList<int> GetLockIds()
		{
			return _context.Locks.Select(lk => lk.LockId).ToArray();
		}

		private int GetFakeId()
		{
			return --_fakeIdCounter;
		}
		public Lock CreateLock()
		{
			// The limit counts Local locks, including unsaved ones, so creating lock N+1 when N
			// are allowed throws.
			if (_context.Locks.Local.Count >= _versionStrategy.AvailableLocksCount)
			{
				throw new VersionLimitationsViolationException();
			}

			var lk = _entityFactory.CreateEntity<Lock>(l =>
			{
				// The temporary negative id is set here; the defaults below mark every clock
				// adjustment as enabled and take energy saving from the current setting.
				l.LockId = GetFakeId();
				l.EnableEnergySavingMode = _settings.IsEnergySavingModeOn;
				l.TimerAdjustment = true;
				l.CalendarAdjustment = true;
				l.BlockCodeChangeEnabled = true;
				l.CurrentPcDate = true;
				l.DaylightSavingTimeAdjustment = true;
				l.Priority = 4;
			});
			_context.Locks.Local.Add(lk);
			return lk;
		}

		/// <summary>
		/// Hidden groups are removed while lk.Groups is still reachable, then the lock, then units
		/// left without a lock.
		/// </summary>
		public void DeleteLock(Lock lk)
		{
			DeleteHiddenGroups(lk);
			_context.Locks.Local.Remove(lk);
			DeleteOrphanUnits();
		}

		/// <summary>
		/// Hidden groups of every lock are deleted before the collection is cleared, because after
		/// Clear the locks can no longer be walked.
		/// </summary>
		public void DeleteAllLocks()
		{
			foreach (var lk in _context.Locks.Local)
			{
				DeleteHiddenGroups(lk);
			}
			_context.Locks.Local.Clear();
			DeleteOrphanUnits();
		}

		public void InitializeHotelDoorLocks()
		{
			// Throws before any counter is changed when door mode management isn't enabled.
			if (! _versionStrategy.DoorModeManagementIsEnabled)
				throw new VersionLimitationsViolationException();

			// The counter is whole seconds since 1 Jan 2000 local time, rounded; only locks in
			// room-door or additional-entrance mode get it.
			var time = Convert.ToInt64(Math.Round((DateTime.Now - new DateTime(2000, 1, 1)).TotalSeconds));
			// Example: a clock at exactly one day after the base time plus 0.6 s gives 86400.6 s,
			// which rounds to 86401.
			foreach(var hotelLock in Locks)
			{
				if (hotelLock.DoorModeTyped == DoorMode.RoomDoor || hotelLock.DoorModeTyped == DoorMode.AdditionalEntrance)
				{
					hotelLock.HotelLockCounter = time;
				}
			}
		}

		/// <summary>
		/// The lock goes into the Local view; each face-recognition unit on it gets a virtual user
		/// keyed by the unit's serial number.
		/// </summary>
		public void AddImportedLock(Lock lk)
		{
			Locks.Add(lk);
			foreach(var unit in lk.Units.Where(u => u.ProductTypeTyped == ALROLIOUnitType.FaceRecognition))
			{
				_coreFunctions.AddVirtualUser(unit.SerialNumber);
			}
		}

		/// <summary>
		/// Failures are passed to the helper with the localized message and then rethrown.
		/// </summary>
		public IList<Lock> ImportLocksFromAnotherClient(IConnectionSettings clientConnection)
		{
			try
			{
				var clientLockImporter = new ClientLockImporter();
				return clientLockImporter.ImportFromAnotherClient(clientConnection, _versionStrategy, _context);
			}
			catch (Exception ex)
			{
				ExceptionHelper.HandleBlRethrow(ex, Localization.LocalizationFiles.UI.LocksViewStrings.ErrImportLocksDataAnotherClient);
				throw;
			}
		}

		public void UpdateLocksByProgItems(IEnumerable<ILockPrgItem> lockProgItems)
		{
			var strictProgSuccessStatuses = new []
			{
				LockItemTransmissionStatus.Ok
			};
			var relaxedProgSuccessStatuses = new[]
			{
				LockItemTransmissionStatus.Ok
			};

			var lockIds = new List<int>();
			foreach (var lockProgItem in lockProgItems)
			{
				// Only Ok counts as programmed, in delta and in full mode. A lock is accepted only
				// when it and all its related units pass.
				var progSuccessStatuses = lockProgItem.IsDeltaProgrammingMode ? relaxedProgSuccessStatuses : strictProgSuccessStatuses;
				if (progSuccessStatuses.Contains(lockProgItem.DataTransmissionStatus) &&
					lockProgItem.RelatedUnits.All(u => progSuccessStatuses.Contains(u.DataTransmissionStatus)))
				{
					lockProgItem.IsProgrammingRequired = false;
					lockProgItem.ApplyNewProgrammingData();
					lockIds.Add(lockProgItem.Lock.LockId);
				}
			}
			// Saves first, so delta changes are cleared only for locks whose programmed state was
			// stored.
			_context.SaveChanges();
			_deltaProgService.ClearLocksChanges(lockIds);

			// Delta changes older than the earliest last-programming time of any lock are no
			// longer needed. Example: locks last programmed at T1 < T2 let everything before T1 be
			// cleared.
			var bottomBorder = _context.Locks.Min(lk => lk.LastProgrammingTimePoint);
			_deltaProgService.ClearChangesBelowTimePoint(bottomBorder);
		}

		/// <summary>
		/// Wraps the lock and each of its units in programming items; the caller reads their
		/// transmission status later in UpdateLocksByProgItems.
		/// </summary>
		public ILockPrgItem CreateLockPrgItem(Lock baseLock)
		{
			var result = new LockPrgItem(baseLock)
						 {
								RelatedUnits =
									baseLock.Units.Select(
										relatedUnit => new UnitPrgItem(relatedUnit)).ToList<IPrgItem>()
						 };

			return result;
		}

		public ICommonProgrammingData CreateCommonProgrammingData()
		{
			return CommonProgrammingData.CreateFromDb(_context);
		}

		/// <summary>
		/// Iterates a database query, so every stored lock gets the setting, then the programming
		/// demand is recomputed for the changed locks.
		/// </summary>
		public void ApplyEnergySavingMode()
		{
			foreach (var ls in _context.Locks)
			{
				ls.EnableEnergySavingMode = _settings.IsEnergySavingModeOn;
			}
			_coreFunctions.UpdateLocksProgrammingDemand();
		}
        #endregion

        /// <summary>
        /// Reads a windows-1252 text file whose first line is the header; each later line holds
        /// tab-separated user name, date, time and history text.
        /// </summary>
        public IList<HistoryEntry> LoadHistory(string fileName, out string header)
        {
            var result = new List<HistoryEntry>();
            var lines = File.ReadAllLines(fileName, Encoding.GetEncoding("windows-1252"));
            header = lines[0];
            try
            {
                foreach (var line in lines.Skip(1))
                {
                    var parts = line.Split('\t');
                    var entry = new HistoryEntry();
                    entry.UserName = parts[0];
                    var date = parts[1];
                    var time = parts[2];
                    if (!string.IsNullOrWhiteSpace(date) && !string.IsNullOrWhiteSpace(time))
                    {
                        // Parsed with the German culture, so dates are expected in day.month.year
                        // form; if date or time is blank, Date keeps its default.
                        entry.Date = DateTime.Parse(date + " " + time, new CultureInfo("de-de"));
                    }
                    entry.History = parts[3];

                    result.Add(entry);
                }
            }
            catch (Exception)
            {
                // A line with fewer than four fields or an unparseable date ends up here; the
                // header is reset to null before the exception is rethrown.
                header = null;
                throw;
            }
            return result;
        }

        #region Units
        /// <summary>
        /// Returns false with a message when another Local unit has the same serial number. When
        /// unit is given it is excluded, so a unit being edited does not clash with itself.
        /// </summary>
        public bool TestUnitParameters(Lock lk, ALROLIOUnitType unitType, byte[] unitSerialNumber, ALROLIOUnit unit, out string message)
        {
            message = string.Empty;
            ALROLIOUnit createdUnit = null;
            if (unit != null)
            {
				createdUnit = _context.Units.Local.FirstOrDefault(u => u.CompareSerialNumber(unitSerialNumber) && unit != u);
            }
            else
            {

				createdUnit = _context.Units.Local.FirstOrDefault(u => u.CompareSerialNumber(unitSerialNumber));
            }

            if (createdUnit != null)
            {
                // The message says which lock holds the serial number only when that lock is a
                // different one; otherwise it just reports a duplicate.
                if (createdUnit.Lock != null && createdUnit.Lock.LockId != lk.LockId)
                {
					message = string.Format(ValidationStrings.UnitParametersUnitAssignedToAnotherLockMessage, ALROLIO.Common.SerialNumberFormatter.ToString(unitSerialNumber, "."), createdUnit.Lock.Name);
                }
                else
                {
					message = string.Format(ValidationStrings.UnitParametersUnitAlreadyExistsMessage, ALROLIO.Common.SerialNumberFormatter.ToString(unitSerialNumber, "."));
                }
                return false;
            }

            return true;
        }


        /// <summary>
        /// Units match on both product type and serial number. Adding a match that is already
        /// present does nothing. Removing also calls DbSet.Remove, so the unit is deleted on save
        /// rather than left without a lock.
        /// </summary>
        public void AssignUnitToLock(Lock lk, ALROLIOUnit unit, bool remove)
        {
            if (lk == null || unit == null)
                throw new ArgumentNullException();
            if (!remove)
            {
                if (lk.Units.FirstOrDefault(u => u.ProductTypeTyped == unit.ProductTypeTyped && u.CompareSerialNumber(unit.SerialNumber_n)) == null)
                    lk.Units.Add(unit);
            }
            else
            {
                var existingUnit = lk.Units.FirstOrDefault(u => u.ProductTypeTyped == unit.ProductTypeTyped && u.CompareSerialNumber(unit.SerialNumber_n));
                if (existingUnit != null)
                {
                    lk.Units.Remove(existingUnit);
                    _context.Units.Remove(existingUnit);
                }
            }
        }

        /// <summary>
        /// Queries keypad units from the database, sets the current language on each, then
        /// recomputes the programming demand.
        /// </summary>
        public void ApplyProgKeypadLanguage()
        {
            foreach (var unit in _context.Units.Where(u => u.ProductType == (int)ALROLIOUnitType.KeyPad))
            {
				unit.ProgKeypadLanguage = _settings.ProgKeypadLanguage;
			}
            _coreFunctions.UpdateLocksProgrammingDemand();
        }

        /// <summary>
        /// In EF, removing from the Local view marks the unit Deleted for the next save.
        /// </summary>
        public void MarkUnitDeleted(ALROLIOUnit unit)
        {
            _context.Units.Local.Remove(unit);
        }

        /// <summary>
        /// Only STE, AWE and SafeUnit are accepted. Serial number and product type are always
        /// copied; the cycle-time fields change only when the search result defines a
        /// switching-time function.
        /// </summary>
        public void ApplyUnitParameters(Lock lk, UnitSearchResultItem parameters)
        {
            if (parameters == null || lk == null)
                throw new ArgumentNullException();
            if (parameters.UnitType != ALROLIOUnitType.STE &&
                parameters.UnitType != ALROLIOUnitType.AWE &&
                parameters.UnitType != ALROLIOUnitType.SafeUnit)
            {
                throw new InvalidOperationException("Invalid unit type parameter");
            }

            lk.SetSerialNumber(parameters.SerialNumber);
            lk.ProductType = parameters.UnitType;

            if (parameters.SwitchingTimeFunction.IsDefined)
            {
                lk.CycleTime_UseRandomFunction = parameters.SwitchingTimeFunction.UseRandomFunction;
                lk.CycleTime_ValueMin = parameters.SwitchingTimeFunction.CycleTime_Minutes;
                lk.CycleTime_ValueSec = parameters.SwitchingTimeFunction.CycleTime_Seconds;
                lk.CycleTime_ValueStd = parameters.SwitchingTimeFunction.CycleTime_Std;
            }
        }

        /// <summary>
        /// The duplicate check looks only at Local units, unsaved ones included; keypads also get
        /// the current programming language.
        /// </summary>
        public ALROLIOUnit CreateALROLIOUnitReference(ALROLIOUnitType type, byte[] serialNumber, byte[] macAddress, byte[] aesCode)
        {
            if (_context.Units.Local.FirstOrDefault(u => u.CompareSerialNumber(serialNumber)) != null)
                throw new BlException("Unable to create unit reference because an unit with specified serial number already exists.");

            var unit =
                _entityFactory.CreateEntity<ALROLIOUnit>(
                    u =>
                    {

						if(type == ALROLIOUnitType.KeyPad)
							u.ProgKeypadLanguage = _settings.ProgKeypadLanguage;
                        
						u.ProductTypeTyped = type;
                        u.SetSerialNumber(serialNumber);
                        u.SetMacAddress(macAddress);
                        u.AesCode_n = aesCode;
                    });
            _context.Units.Local.Add(unit);
            return unit;
        }

		/// <summary>
		/// ToArray takes a snapshot because units are removed from the same Local view during the
		/// loop; a face-recognition unit also loses its virtual user.
		/// </summary>
		private void DeleteOrphanUnits()
		{
			foreach (var orphanUnit in _context.Units.Local.Where(u => u.Lock == null).ToArray())
			{
				if (orphanUnit.ProductTypeTyped == ALROLIOUnitType.FaceRecognition)
				{
					_coreFunctions.DeleteVirtualUser(orphanUnit.SerialNumber);
				}
				_context.Units.Local.Remove(orphanUnit);
			}
		}
		#endregion

		#region Users in lock-units
		public void AddVirtualUser(string unitSerialNumber)
		{
			_coreFunctions.AddVirtualUser(unitSerialNumber);
		}

		public void UpdateVirtualUser(string oldUnitSerialNumber, string newUnitSerialNumber)
		{
			_coreFunctions.UpdateVirtualUser(oldUnitSerialNumber, newUnitSerialNumber);
		}

		public void DeleteVirtualUser(string unitSerialNumber)
		{
			_coreFunctions.DeleteVirtualUser(unitSerialNumber);
		}

		/// <summary>
		/// Non-virtual users whose nickname equals the name derived from an imported
		/// face-recognition unit's serial number need a new nickname. Declining the confirmation
		/// returns false with nothing changed; otherwise each is adjusted and true is returned.
		/// </summary>
		public bool VerifyUsersByImportedLocks(IEnumerable<Lock> importedLocks, Func<string, bool> confirmationFunc)
		{
			var units = importedLocks.SelectMany(lk => lk.Units.Where(u => u.ProductTypeTyped == ALROLIOUnitType.FaceRecognition));
			var nickNames = units.Select(u => VirtualUserHelper.SerialNumberToName(u.SerialNumber));
			// nickNames is lazy, so Contains re-runs the serial-to-name projection for each user
			// checked.
			var usersWhoMustBeAdjusted = _context.Users.Local.Where(u => !u.IsVirtual && nickNames.Contains(u.NickName)).ToList();
			if (usersWhoMustBeAdjusted.Count > 0)
			{
				if(!confirmationFunc(string.Format(Localization.LocalizationFiles.UI.LocksViewStrings.LocksImport_UsersAdjustmentConfirmation, "_")))
				{
					return false;
				}
			}

			foreach (var user in usersWhoMustBeAdjusted)
			{
				VirtualUserHelper.AdjustNickName(user);
			}

			return true;
		}
		#endregion

		#region Visitors Groups

		public bool VisitorsGroupsHaveChanges => _context.HasChanges<VisitorsGroup>();

		public ObservableCollection<VisitorsGroup> VisitorsGroups => _context.VisitorGroups.Local;

		public VisitorsGroup GetPredefinedVisitorsGroup()
		{
            // In object (hostel) mode a leftover hotel-mode group is removed first. A new group is
            // generated only when none remain; otherwise null is returned and the caller keeps the
            // existing sequence.
            if (_settings.OperationMode == OperationMode.Object)
            {
				var existingHotelVisitorsGroup = VisitorsGroups.FirstOrDefault(g => g.GroupOperationMode == OperationMode.Hotel);
                if (existingHotelVisitorsGroup != null)
                {
                    DeleteVisitorsGroup(existingHotelVisitorsGroup);
                }

                if (VisitorsGroups.Count == 0)
                {
					return GenerateVisitorsGroup();
				}
				return null;
			}

			if (_settings.OperationMode == OperationMode.Hotel)
			{
				var existingHotelVisitorsGroup = VisitorsGroups.FirstOrDefault(g => g.GroupOperationMode == OperationMode.Hotel);
                if (existingHotelVisitorsGroup == null)
                {
					return GenerateVisitorsGroup();
				}
				return existingHotelVisitorsGroup;
			}
            throw new NotSupportedException();
		}

		/// <summary>
		/// In object mode every call makes a new group and makes it the only sequence head; in
		/// hotel mode the single hotel group is returned, and it is created only when missing.
		/// </summary>
		public VisitorsGroup GenerateVisitorsGroup()
		{
			if (_settings.OperationMode == OperationMode.Object)
			{
				var group = _entityFactory.CreateEntity<VisitorsGroup>(g =>
				{
					// The number is generated while the old head is still flagged; clearing the
					// head flags before this would make GenerateVisitorsGroupNumber throw.
					g.GroupNumber = GenerateVisitorsGroupNumber();
					g.AccessPeriod_Start = DateTime.Today;
					g.AccessPeriod_End =  DateTime.Today;
					g.AccessTime_Start = _settings.StartGuestTime;
                    g.AccessTime_End = _settings.EndGuestTime;
					g.GroupOperationMode = OperationMode.Object;
				});

				//clear the head flag of the visitors group sequence first
				foreach (var heed in VisitorsGroups.Where(vg => vg.IsGroupsSequenceHead).ToList())
                {
                    heed.IsGroupsSequenceHead = false;
                }
                group.IsGroupsSequenceHead = true;

				_context.VisitorGroups.Local.Add(group);
				return group;
			}

			if (_settings.OperationMode == OperationMode.Hotel)
			{
				// Hotel groups never take part in the head sequence; there is at most one, found
				// by operation mode.
				var existingHotelVisitorsGroup = VisitorsGroups.FirstOrDefault(g => g.GroupOperationMode == OperationMode.Hotel);

                if (existingHotelVisitorsGroup == null)
                {
                    existingHotelVisitorsGroup = _entityFactory.CreateEntity<VisitorsGroup>(g =>
                    {
                        g.GroupNumber = GenerateVisitorsGroupNumber();
                        g.AccessPeriod_End = DateTime.Today;
                        g.AccessPeriod_Start = DateTime.Today;
                        g.AccessTime_Start = _settings.StartGuestTime;
                        g.AccessTime_End = _settings.EndGuestTime;
                        g.GroupOperationMode = OperationMode.Hotel;

						g.GroupName = "<'Hotel' operation mode predefined group>";

                    });

                    _context.VisitorGroups.Local.Add(existingHotelVisitorsGroup);
                }

	            return existingHotelVisitorsGroup;
			}

            throw new NotSupportedException();
		}

		/// <summary>
		/// Links are removed from every lock first, so no lock keeps referring to the removed
		/// group.
		/// </summary>
		public void DeleteVisitorsGroup(VisitorsGroup group)
		{
			DetachVisitorsGroup(group);
			_context.VisitorGroups.Local.Remove(group);
		}

		private void DetachVisitorsGroup(VisitorsGroup group)
		{
			// Groups are matched by VisitorsGroupId rather than by reference, so every copy with
			// the same id is detached.
			var assignedLocks = Locks.Where(lk => lk.VisitorsGroups.FirstOrDefault(vg => vg.VisitorsGroupId == group.VisitorsGroupId) != null);
			foreach (var lk in assignedLocks)
			{
				// ToList takes a snapshot because the loop removes from the same collection.
				foreach(var vg in lk.VisitorsGroups.Where(vg => vg.VisitorsGroupId == group.VisitorsGroupId).ToList())
				{
					lk.VisitorsGroups.Remove(vg);
				}
			}
			group.Locks.Clear();
		}
		
		/// <summary>
		/// Both sides of the link are updated; locks already holding a group with this id are
		/// skipped, so repeat calls add no duplicates.
		/// </summary>
		public void AddLocksToVisitorsGroup(IList<Lock> locks, VisitorsGroup group)
		{
			if (group == null)
				throw new ArgumentNullException();

			foreach (var lk in locks)
			{
				if(lk.VisitorsGroups.FirstOrDefault(vg => vg.VisitorsGroupId == group.VisitorsGroupId) == null)
				{
					lk.VisitorsGroups.Add(group);
					group.Locks.Add(lk);
				}
			}
		}
		
		/// <summary>
		/// Replaces the group's whole lock set; unlike AddLocksToVisitorsGroup, only the group side
		/// of the link is set here.
		/// </summary>
		public void AssignLocksToVisitorsGroup(IList<Lock> locks, VisitorsGroup group)
		{
			if (group == null)
				throw new ArgumentNullException();

			group.Locks.Clear();
			foreach (var lk in locks)
			{
				group.Locks.Add(lk);
			}
		}
		
		/// <summary>
		/// Needs exactly one sequence head once any group exists. The next number follows the head,
		/// and any group already holding it is deleted to reuse the slot. Example: head 254 gives
		/// 1, deleting an existing group 1; head 0 gives 1.
		/// </summary>
		private int GenerateVisitorsGroupNumber()
		{
			if (VisitorsGroups.Count == 0)
				return FirstGroupsCycleBegin;

			var seqHeads = VisitorsGroups.Where(vg => vg.IsGroupsSequenceHead).ToList();
			// Either more than one head, or groups with no head at all, leaves the next number
			// undefined, so generation stops here.
			if(seqHeads.Count > 1 || (seqHeads.Count == 0 && VisitorsGroups.Count > 0))
				throw new BlException("Visitors group number generation error. Head of group sequence is ambiguous or is not defined.");

			var seqHeadNumber = seqHeads[0].GroupNumber;
			var seqTailNumber = seqHeadNumber == GroupsSequenceLength ? GroupsCyclesDefaultBegin : seqHeadNumber + 1;
			var seqTail = VisitorsGroups.FirstOrDefault(g => g.GroupNumber == seqTailNumber);
			if(seqTail != null)
			{
				DeleteVisitorsGroup(seqTail);
			}
			return seqTailNumber;
		}

		#endregion
	}
} 
