/*
 * Migrates system data into the AlrolioContext, either from a SQL Server Compact database opened
 * in MigrateData or from a folder of fixed-name data files. The folder loaders share state through
 * fields. LoadCommon keeps the RFID mode and the offset-timer initial file. The timer-set and
 * offset-timer loaders fill dictionaries from source records to new entities. LoadLocks reads
 * those to configure each lock and records the lock in _locksDict, and LoadUsers reads the timer
 * sets and that dictionary to bind each user. The data flow therefore needs common settings first,
 * then timers and offset timers, then locks, and users last.
 */
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal;
using ALROLIO.Dal.Entities;
using ALROLIO.Migration.Data;
using ALROLIO.Migration.Exceptions;
using ALROLIO.Versioning;
using Timer = ALROLIO.Dal.Entities.Timer;
using OffsetTimer = ALROLIO.Migration.Data.OffsetTimer;
using DoorMode = ALROLIO.Migration.Data.DoorMode;

namespace ALROLIO.Migration.Logic
{
	internal class SystemMigrationStrategy : MigrationStrategy
	{
		/// <summary>
		/// Passed to the timer-set and period loaders and indexed directly in LoadUsers, so every
		/// user timer set found there must have an entry.
		/// </summary>
		private readonly Dictionary<TimerSet, Timer> _timersDict;
		private IList<TimerSet> _userTimerSets;
		private IList<TimerSet> _permTimerSets;
		private readonly Dictionary<OffsetTimer, ALROLIO.Dal.Entities.OffsetTimer> _offsetTimersDict;
		private IList<OffsetTimer> _offsetTimers;
		private readonly Dictionary<LockData, ALROLIO.Dal.Entities.Lock> _locksDict;
		private OffsetTimerInitialFile _offsInitFile;
		private RfidMode _rfidMode;

		/// <summary>
		/// These are capacity limits. The user and lock counts are checked before any entity is
		/// added, and exceeding them throws MigrationException; the others bound the timer and
		/// period loaders.
		/// </summary>
		private const int UserPeriodsCount = 10;
		private const int PermanentPeriodsCount = 5;
		private const int UserTimersCount = 7;
		private const int PermanentTimersCount = 5;
		private const int OffsetTimersCount = 4;
		private const int UsersCount = 250;
		private const int LocksCount = 200;


		public SystemMigrationStrategy(AlrolioContext context, IEntityFactory entityFactory, IVersionStrategy versionStrategy)
			: base(context, entityFactory, versionStrategy)
		{
			_timersDict = new Dictionary<TimerSet, Timer>();
			_offsetTimersDict = new Dictionary<OffsetTimer, ALROLIO.Dal.Entities.OffsetTimer>();
			_locksDict = new Dictionary<LockData, ALROLIO.Dal.Entities.Lock>();
			// These start as empty lists rather than null, so LoadUsers and LoadLocks still run
			// when no timer sets were loaded; lookups then simply find nothing.
			_userTimerSets = new List<TimerSet>();
			_permTimerSets = new List<TimerSet>();
			_offsetTimers = new List<OffsetTimer>();
		}

		public override void MigrateData(bool ignored, string connectionString, string password)
		{
			// The *** placeholder in the connection string is replaced by the password. The using
			// block disposes the connection after every loader has run.
			using (var connection = new SqlCeConnection(connectionString.Replace("***", password)))
			{
				LoadUserIntervals(connection);
				LoadAlrolioControlIntervals(connection);
				LoadPermanentIntervals(connection);
				LoadUserTimers(connection);
				LoadAlrolioControlTimers(connection);
				LoadPermanentTimers(connection);
				LoadOneTimerVacations(connection);
				LoadPermanentVacations(connection);
				LoadUsers(connection);
			}
		}

		/// <summary>
		/// Whenever IsFileNullOrEmpty reports an optional file, its setting stays null and is
		/// passed on as null. The RFID mode and the offset file are also kept for LoadTimers and
		/// LoadOffsetTimers.
		/// </summary>
		private void LoadCommon(string folder)
		{
			var initialFile1Path = Path.Combine(folder, "EST7CSB29A.I_1");
			var initialFile1 = IsFileNullOrEmpty(initialFile1Path) ? null : InitialFile1.Load(initialFile1Path);

			var initialFile2Path = Path.Combine(folder, "CHEUSB25C.I_2");
			var initialFile2 = IsFileNullOrEmpty(initialFile2Path) ? null : InitialFile2.Load(initialFile2Path);

			var rfidModePath = Path.Combine(folder, "ASWTIMTSELCK.FSN");
			_rfidMode = IsFileNullOrEmpty(rfidModePath) ? null : RfidMode.Load(rfidModePath);

			var offsFilePath = Path.Combine(folder, "OFSTSETUPDT.FST");
			_offsInitFile = IsFileNullOrEmpty(offsFilePath) ? null : OffsetTimerInitialFile.Load(offsFilePath);

			InitCommonSettings(initialFile1, initialFile2, _offsInitFile, _rfidMode);
		}

		private void LoadUsers(string folder)
		{
			var userDataPath = Path.Combine(folder, "BX10X52WUJ9.UBW");
			if (IsFileNullOrEmpty(userDataPath))
			{
				return;
			}

			var userData = UserData.Load(userDataPath, LocksCount);
			// With 251 users the whole migration aborts instead of truncating, while exactly 250
			// passes.
			if (userData.Count > UsersCount)
			{
				throw new MigrationException($"The number of users does not match the current version. Users number is {userData.Count}, it must be at most {UsersCount}.");
			}

			var fingerprintDataPath = Path.Combine(folder, "TEMPTCD0UPK.FSD");
			// Without a fingerprint file, users are still migrated, just without a template.
			var fingerprintData = IsFileNullOrEmpty(fingerprintDataPath) ? new List<FingerprintData>() : FingerprintData.Load(fingerprintDataPath);

			foreach (var ud in userData)
			{
				var us = AddUser(ud);

				// A user whose TimerSetId matches no loaded user timer set keeps no Timer; if
				// several sets match, the first one wins.
				var existingTimerSet = _userTimerSets.FirstOrDefault(ts => ts.TimerSetId == ud.TimerSetId);
				if (existingTimerSet != null)
				{
					us.Timer = _timersDict[existingTimerSet];
				}

				// Only the first record with the user's FsId is used.
				var fpData = fingerprintData.FirstOrDefault(fp => fp.FsId == ud.FsId);
				if (fpData != null)
				{
					us.Biocode1 = fpData.FsTemplate;
				}

				// Only LoadLocks fills _locksDict, so locks loaded after this point are not
				// visible here.
				BindLocksToUser(us, ud, _locksDict);
			}
		}

		private void LoadLocks(string folder)
		{
			var lockDataPath = Path.Combine(folder, "C64UX12H3D.EBW");
			if (IsFileNullOrEmpty(lockDataPath))
			{
				return;
			}

			var locksData = LockData.Load(lockDataPath);
			// Same limit check as for users: 201 locks throw, 200 pass.
			if (locksData.Count > LocksCount)
			{
				throw new MigrationException($"The number of locks does not match the current version. Locks number is {locksData.Count}, it must be at most {LocksCount}.");
			}

			var lockEmiPath = Path.Combine(folder, "LSOEMIPART.LMT");
			var lockEmi = IsFileNullOrEmpty(lockEmiPath) ? null : LockEmi.Load(lockEmiPath);

			var lockPriorityPath = Path.Combine(folder, "CPRT88X3FDA.PRT");
			var lockPriority = IsFileNullOrEmpty(lockPriorityPath) ? null : LockPriority.Load(lockPriorityPath);

			var doorModePath = Path.Combine(folder, "DOOR1MODEDT.DTA");
			var doorMode = IsFileNullOrEmpty(doorModePath) ? null : DoorMode.Load(doorModePath);

			var unitModePath = Path.Combine(folder, "T6WRSSISN.TSD");
			var unitMode = IsFileNullOrEmpty(unitModePath) ? null : UnitConfiguration.Load(unitModePath);

			var permanentsPath = Path.Combine(folder, "SBSCLKZU.SB1");
			var permanents = IsFileNullOrEmpty(permanentsPath)
				? null
				: LockPermanentTimer.Load(permanentsPath);

			var radioPath = Path.Combine(folder, "RFCHANDIF12.RFX");
			var radio = IsFileNullOrEmpty(radioPath)
								? null
								: RadioChannel.Load(radioPath);

			foreach (var ld in locksData)
			{
				var @lock = AddLock(ld);
				// Relies on the permanent timer sets and offset timers from earlier loaders, so
				// those must run before the locks.
				AssignDataToLock(@lock, ld, lockEmi, lockPriority, unitMode, radio, doorMode, permanents, _permTimerSets, _timersDict, _offsetTimers, _offsetTimersDict);
				// Keyed by the source record; an equal LockData record later overwrites the entry.
				_locksDict[ld] = @lock;
			}
		}

		private void LoadOffsetTimers(string folder)
		{
			var offsTimerPath = Path.Combine(folder, "T4OFFSETGST.FST");
			// Uses _offsInitFile from LoadCommon and replaces the list that LoadLocks reads.
			_offsetTimers = LoadOffsetTimers(offsTimerPath, _offsInitFile, OffsetTimersCount, _offsetTimersDict);
		}

		private void LoadTimers(string folder)
		{
			// Sets come first because LoadPeriods receives the user and permanent sets stored by
			// this call.
			LoadTimerSets(folder);

			var periodsFilePath = Path.Combine(folder, "TX33Y98BSG9.TBW");
			LoadPeriods(periodsFilePath, PermanentPeriodsCount, UserPeriodsCount, _userTimerSets, _permTimerSets, _rfidMode, _timersDict);
		}

		private void LoadTimerSets(string folder)
		{
			var userTimerGroupsFilePath = Path.Combine(folder, "TIMGRP33T7.PBG");
			// User sets allow 7 timers with 10 periods, permanent sets 5 with 5, and both share
			// _timersDict.
			_userTimerSets = LoadTimerSets(userTimerGroupsFilePath, IntervalTimerType.User, UserTimersCount, UserPeriodsCount, _timersDict);

			var permTimerGroupsFilePath = Path.Combine(folder, "TIMGRP44T8_S.SBS");
			_permTimerSets = LoadTimerSets(permTimerGroupsFilePath, IntervalTimerType.Permanent, PermanentTimersCount, PermanentPeriodsCount, _timersDict);
		}

		private void LoadVacations(string folder)
		{
			var kalenderPath = Path.Combine(folder, "KL10X49WTTI.CBW");
			LoadCalendars(kalenderPath);
		}
	}
}
