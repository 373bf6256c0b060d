/*
 * Declares the lock-management data service: observable users, locks and visitors groups, plus
 * groups, relation lookups and edits between users, groups and locks, CSV and cross-client import,
 * unit assignment and programming-item creation. Separate change flags track each area, while
 * SaveChanges and RefreshData act on the service as a whole.
 */
using ALROLIO.Dal.Common;
using ALROLIO.Dal.Entities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
namespace ALROLIO.Common.Modules.BlServices
{
    public interface ILocksDataService
    {
        bool VisitorsGroupsHaveChanges { get; }

        ObservableCollection<User> Users { get; }

        IEnumerable<Group> Groups { get; }

        ObservableCollection<Lock> Locks { get; }

        IList<int> GetLockIds();

        ObservableCollection<VisitorsGroup> VisitorsGroups { get; }

        void SaveChanges();

        void RefreshData();

        IEnumerable<UserToGroupRelationTypes> AvailableRelationTypes { get; }

        bool UserGroupRelationsHaveChanges { get; }

        UserToGroupRelationTypes GetUserToGroupRelations(User user, Group group);

        void SetUserToGroupRelations(User user, Group group, UserToGroupRelationTypes relationTypes);

        void ValidateUserToGroupRelations(User user, Group group, UserToGroupRelationTypes relationTypes);

        bool UserLockRelationsHaveChanges { get; }

        /// <summary>
        /// Lock relations reuse UserToGroupRelationTypes, so the same values describe a user's link
        /// to a group and to a single lock.
        /// </summary>
        UserToGroupRelationTypes GetAllUserToLockRelations(User user, Lock lk);

        void SetAllUserToLockRelations(User user, Lock lk, UserToGroupRelationTypes relationTypes);

        void ValidateAllUserToLockRelations(User user, Lock lk, UserToGroupRelationTypes relationTypes);

        bool GroupsHaveChanges { get; }

        bool IsGroupToLockAssigned(Group group, Lock lk);

        void AssignGroupToLock(Group group, Lock lk, bool assign);

        Group AddGroup();

        void DeleteGroup(Group group);

        void ApplyUnitParameters(Lock lk, UnitSearchResultItem parameters);

        Lock CreateLock();

        void AddImportedLock(Lock lk);

        void DeleteLock(Lock lk);

        void DeleteAllLocks();

        void InitializeHotelDoorLocks();

        void AssignUnitToLock(Lock lk, ALROLIOUnit unit, bool remove);

        /// <summary>
        /// The bool result comes with a text through the out message, which the implementation must
        /// assign on every return path.
        /// </summary>
        bool TestUnitParameters(Lock lk, ALROLIOUnitType unitType, byte[] unitSerialNumber, ALROLIOUnit unit, out string message);

        ALROLIOUnit CreateALROLIOUnitReference(ALROLIOUnitType type, byte[] serialNumber, byte[] macAddress, byte[] aesCode);

        void MarkUnitDeleted(ALROLIOUnit unit);

        /// <summary>
        /// TEntity has the same constraint as IEntityFactory.CreateEntity, so any entity that
        /// factory builds can be rolled back or checked here.
        /// </summary>
        void Rollback<TEntity>(TEntity entity) where TEntity : class, IEntityBase;

        bool HasChanges<TEntity>(TEntity entity) where TEntity : class, IEntityBase;

        bool LocksHaveChanges { get; }

        void ExportGroupsToCsv(string fileName, IEnumerable<Group> groups);

        /// <summary>
        /// Problems come back as CsvImportError entries carrying row number and field name, beside
        /// the returned groups.
        /// </summary>
        IList<Group> ImportGroupsFromCsv(string fileName, out IList<Modules.Common.CsvImportError> errorsLog);

        IList<Lock> ImportLocksFromAnotherClient(Application.IConnectionSettings clientConnection);

        IList<HistoryEntry> LoadHistory(string fileName, out string header);

        VisitorsGroup GenerateVisitorsGroup();

        void DeleteVisitorsGroup(VisitorsGroup group);

        VisitorsGroup GetPredefinedVisitorsGroup();

        void AddLocksToVisitorsGroup(IList<Lock> locks, VisitorsGroup group);

        void AssignLocksToVisitorsGroup(IList<Lock> locks, VisitorsGroup group);

        ALROLIO.Common.Modules.Common.ILockPrgItem CreateLockPrgItem(Lock baseLock);

        /// <summary>
        /// Takes the same ILockPrgItem type CreateLockPrgItem returns, so items built from locks
        /// can be passed back here.
        /// </summary>
        void UpdateLocksByProgItems(IEnumerable<ALROLIO.Common.Modules.Common.ILockPrgItem> lockProgItems);

        /// <summary>
        /// The returned ICommonProgrammingData is the type IUnitsInteractionService expects for
        /// ExportLocks, ProgramUnits and VerifyUnits.
        /// </summary>
        HW.Interfaces.ICommonProgrammingData CreateCommonProgrammingData();

        void ApplyEnergySavingMode();

        void ApplyProgKeypadLanguage();

        void AddVirtualUser(string unitSerialNumber);

        /// <summary>
        /// Virtual users are addressed by unit serial number as a string; an update takes the old
        /// number and the new one.
        /// </summary>
        void UpdateVirtualUser(string oldUnitSerialNumber, string newUnitSerialNumber);

        void DeleteVirtualUser(string unitSerialNumber);
        bool VerifyUsersByImportedLocks(IEnumerable<Lock> importedLocks, Func<string, bool> confirmationFunc);
    }
}
