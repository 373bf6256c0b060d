/*
 * Manages user records and their access credentials: opening codes, transponders, e-keys, remote
 * keys, smart devices and two fingerprint slots, all held on entities tracked by one shared
 * context. Learn and search methods read credentials through the hardware entry and check for
 * duplicates among stored users. Delete and reassign methods first pass through VerifyDeletion,
 * which may ask for confirmation and strip group relations, and only then clear or move the
 * credential fields. Changes stay in the context until SaveChanges, which runs the
 * programming-demand and delta updates before writing.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Data.Entity;
using System.Security.Cryptography;
using Unity;

using ALROLIO.Common.Application;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Common.Modules.Common;
using ALROLIO.Common.ExceptionHandling;
using ALROLIO.Common.Exceptions;

using ALROLIO.Dal;
using ALROLIO.Dal.Entities;

using ALROLIO.HW;
using ALROLIO.BL.Common;
using ALROLIO.Versioning;
using ALROLIO.Localization.LocalizationFiles.UI;

namespace ALROLIO.BL.Users
{
    internal class UserDataService : IUserDataService
    {
        /// <summary>
        /// One generator shared by every instance; it supplies the bytes for opening codes.
        /// </summary>
        private static readonly RandomNumberGenerator _rand = RandomNumberGenerator.Create();

        private readonly AlrolioContext _context;
        private readonly IEntityFactory _entityFactory;
        private readonly BLCoreFunctionsService _coreFunctions;
        private readonly IHardwareEntry _hardwareEntry;
        private readonly IVersionStrategy _versionStrategy;
        private readonly UserExpImpCsv _userExpImp;
        private readonly ISettingsService _settings;
        private readonly IDeltaProgrammingService _deltaProgService;

        /// <summary>
        /// A second fingerprint slot is always the first slot plus this shift, so first slots
        /// 1..999 map to second slots 1001..1999.
        /// </summary>
        private const int SlotNumbersShift = 1000;
        private const int MinSlotNumber = 1;
        private const int MaxSlotNumber = 999;

        public UserDataService([Dependency] AlrolioContext context,
                               [Dependency] IEntityFactory entityFactory,
                               [Dependency] BLCoreFunctionsService coreFunctions,
                               [Dependency] IVersionStrategy versionStrategy,
                               [Dependency] IHardwareEntry hardwareEntry,
                               [Dependency] ISettingsService settings,
                               [Dependency] IDeltaProgrammingService deltaProgService)
        {
            _entityFactory = entityFactory;
            _context = context;
            _coreFunctions = coreFunctions;
            _hardwareEntry = hardwareEntry;
            _versionStrategy = versionStrategy;
            _settings = settings;
            _deltaProgService = deltaProgService;

            // The user validator receives the context's Local user collection, the same collection
            // the Users property returns.
            _context.SetEntityValidator(new UserValidator(_context.Users.Local));
            _context.SetEntityValidator(new UserDetailValidator());

            _userExpImp = new UserExpImpCsv(_coreFunctions, _entityFactory);
        }

        #region Properties 
        public bool UsersHaveChanges
        {
            get { return _context.HasChanges<User>() || _context.HasChanges<UserDetail>(); }
        }

        public ObservableCollection<User> Users
        {
            get
            {
                // Loading pulls the database rows into Local and returns that tracked collection,
                // so edits made through it are seen by SaveChanges.
                _context.Users.OrderBy(e => e.Order).Load();
                return _context.Users.Local;
            }
        }

        public IList<User> GetDetachedUsers()
        {
            // Unlike Users, this returns a fresh list instead of the Local collection, so adding
            // or removing items in it does not change what the context tracks.
            return _context.Users.OrderBy(e => e.Order).ToList();
        }
        #endregion // Properties

        #region UserManagment
        public User CreateUser()
        {
            return _coreFunctions.CreateUser();
        }

        public void AddUser(User user)
        {
            _context.Users.Local.Add(user);
        }

        public void RemoveUser(User user)
        {
            _coreFunctions.RemoveUser(user);
        }
        #endregion // UserManagment

        #region CommonUserFunctions
        public void SaveChanges()
        {
            // These updates run before the context save so that whatever they change on tracked
            // entities is written in the same save.
            _coreFunctions.UpdateLocksProgrammingDemand();
            if (_versionStrategy.IsDeltaProgrammingAvailable)
                _deltaProgService.UpdateDeltaChangesAndSave();
            _context.SaveChanges();
        }

        public void ExportUsersToCsv(string fileName, IEnumerable<User> users, UserExportImportMode mode)
        {
            try
            {
                _userExpImp.Save(fileName, users, mode);
            }
            catch (Exception ex)
            {
                ExceptionHelper.HandleBlRethrow(ex, UsersViewStrings.ErrExportUsersData);
            }
        }

        public IList<User> ImportUsersFromCsv(string fileName, UserExportImportMode mode, out IList<CsvImportError> errorsLog)
        {
            try
            {
                errorsLog = new List<CsvImportError>();
                return _userExpImp.Load(fileName, mode, errorsLog);
            }
            catch (Exception ex)
            {
                // HandleBlRethrow receives the error text, and the bare throw makes every path end
                // in a return or a throw, as the method must.
                ExceptionHelper.HandleBlRethrow(ex, UsersViewStrings.ErrImportUsersData);
                throw;
            }
        }

        public IList<User> ImportUsersFromAnotherClient(IConnectionSettings clientConnection)
        {
            try
            {
                // Virtual users from the other client are filtered out before the list is
                // returned.
                return new ClientUserImporter().ImportUsersFromAnotherClient(clientConnection, _versionStrategy, _context)
                    .Where(u => !u.IsVirtual)
                    .ToList();
            }
            catch (Exception ex)
            {
                ExceptionHelper.HandleBlRethrow(ex, UsersViewStrings.ErrImportUsersDataAnotherClient);
                throw;
            }
        }
        #endregion // CommonUserFunctions


        #region Opening code
        public bool GenerateCode(User user)
        {
            // Nothing is generated when the user already has an opening code or is virtual; the
            // caller learns this from the false result.
            if (!String.IsNullOrEmpty(user.OpeningCode) || user.IsVirtual)
                return false;

            // Users reloads and returns the Local collection, so the uniqueness check also covers
            // users added but not yet saved.
            user.NumOpeningCode = GenerateNextOpeningCode(Users);
            return true;
        }

        public bool DeleteCode(User user, Func<bool> deleteRelationsConfirmation)
        {
            if (!VerifyDeletion(user, UserToGroupRelationTypes.Code, deleteRelationsConfirmation))
                return false;

            user.OpeningCode = null;
            return true;
        }

        /// <summary>
        /// Builds a six-digit string by taking each random byte modulo 10, e.g. bytes 23, 200, 7,
        /// 15, 99, 64 give "307594", and draws again while any user already holds that
        /// NumOpeningCode.
        /// </summary>
        private string GenerateNextOpeningCode(IEnumerable<User> users)
        {
            string code;
            do
            {
                var bytes = new byte[6];
                _rand.GetBytes(bytes);
                code = String.Join(String.Empty, bytes.Select(b => Convert.ToString(b % 10)));
            } while (!users.All(u => u.NumOpeningCode != code));

            return code;
        }
        #endregion //Opening code

        #region Transponder
        public void LearnTransponder(User user)
        {
            byte[] snByte, codeTrans;
            int tp;
            // A failed read throws; a read whose serial number already belongs to any user, the
            // passed user included, also throws, so the user is changed only on a fresh
            // transponder.
            var rv = _hardwareEntry.LearnTransponder(_settings.IsBlockEKeyChannel, out snByte, out codeTrans, out tp);

            if (rv)
            {
                var sameUser = GetUserByTransponder(snByte);
                if (sameUser != null)
                    throw new BlException(UsersViewStrings.LearnTransponderExistError);
            }
            else
                throw new BlException(UsersViewStrings.LearnTransponderError);

            user.TransponderSerialNumber = snByte;
            user.TransponderCode = codeTrans;
            user.TransponderType = tp;

        }

        public bool DeleteTransponder(User user, Func<bool> deleteRelationsConfirmation)
        {
            if (!VerifyDeletion(user, UserToGroupRelationTypes.Transponder, deleteRelationsConfirmation))
                return false;

            CopyTransponder(null, user);
            return true;
        }

        /// <summary>
        /// Reference equality stops self-reassignment, which would copy the transponder onto itself
        /// and then clear it.
        /// </summary>
        public bool ReassignTransponder(User sourceUser, User targetUser, Func<bool> deleteRelationsConfirmation)
        {
            if (sourceUser == targetUser)
                return false;

            if (!VerifyDeletion(sourceUser, UserToGroupRelationTypes.Transponder, deleteRelationsConfirmation))
                return false;

            // The copy must come before clearing the source, or the target would receive the
            // nulls.
            CopyTransponder(sourceUser, targetUser);
            CopyTransponder(null, sourceUser);
            return true;
        }

        private void CopyTransponder(User sourceUser, User targetUser)
        {
            targetUser.TransponderSerialNumber = sourceUser?.TransponderSerialNumber;
            targetUser.TransponderCode = sourceUser?.TransponderCode;
            // With a null source all three fields are cleared and the type falls back to 0.
            targetUser.TransponderType = sourceUser?.TransponderType ?? 0;
        }

        public User SearchUserByTransponder()
        {
            byte[] snByte, codeTrans;
            int tp;
            // The learn call only reads the presented transponder here; the result is a lookup,
            // and null means no stored user has that serial number.
            var rv = _hardwareEntry.LearnTransponder(_settings.IsBlockEKeyChannel, out snByte, out codeTrans, out tp);

            if (!rv)
                throw new BlException(UsersViewStrings.SearchTransponderError);

            return GetUserByTransponder(snByte);
        }

        public User GetUserByTransponder(byte[] serialNumber)
        {
            if (serialNumber == null)
                return null;

            // The match runs in memory over the loaded list, comparing serial bytes with
            // SequenceEqual; users without a serial number are skipped.
            return _context.Users.ToList().FirstOrDefault(u => u.TransponderSerialNumber != null && u.TransponderSerialNumber.SequenceEqual(serialNumber));
        }

        #endregion // Transponder

        #region EKey
        public void LearnEKey(User user)
        {
            byte[] snByte, codeEk;
            // Same flow as LearnTransponder: a failed read or a serial number already on any user
            // throws before the user is touched.
            var rv = _hardwareEntry.LearnEKey(_settings.IsBlockEKeyChannel, out snByte, out codeEk);

            if (rv)
            {
                var sameUser = GetUserByEKey(snByte);
                if (sameUser != null)
                    throw new BlException(UsersViewStrings.LearnEKeyExistError);
            }
            else
                throw new BlException(UsersViewStrings.LearnEKeyError);

            user.EKeySerialNumber = snByte;
            user.EKeyCode = codeEk;
        }

        public bool DeleteEkey(User user, Func<bool> deleteRelationsConfirmation)
        {
            if (!VerifyDeletion(user, UserToGroupRelationTypes.EKey, deleteRelationsConfirmation))
                return false;
            CopyEKey(null, user);
            return true;
        }

        /// <summary>
        /// Same order as the transponder case: guard against self-reassignment, confirm relation
        /// removal, copy to the target, then clear the source.
        /// </summary>
        public bool ReassignEKey(User sourceUser, User targetUser, Func<bool> deleteRelationsConfirmation)
        {
            if (sourceUser == targetUser)
                return false;

            if (!VerifyDeletion(sourceUser, UserToGroupRelationTypes.EKey, deleteRelationsConfirmation))
                return false;

            CopyEKey(sourceUser, targetUser);
            CopyEKey(null, sourceUser);
            return true;
        }

        private void CopyEKey(User sourceUser, User targetUser)
        {
            targetUser.EKeySerialNumber = sourceUser?.EKeySerialNumber;
            targetUser.EKeyCode = sourceUser?.EKeyCode;
        }

        public void SynchronizeEKey(User user)
        {
            // The hardware is given the stored e-key serial number; a false result turns into a
            // BlException.
            var res = _hardwareEntry.SynchronizeEKey(user.EKeySerialNumber);
            if (!res)
                throw new BlException(UsersViewStrings.SynchronizeEKeyError);
        }

        public User SearchUserByEKey()
        {
            byte[] snByte, codeEk;
            var rv = _hardwareEntry.LearnEKey(_settings.IsBlockEKeyChannel, out snByte, out codeEk);

            if (!rv)
                throw new BlException(UsersViewStrings.SearchEKeyError);

            return GetUserByEKey(snByte);
        }

        public User GetUserByEKey(byte[] serialNumber)
        {
            if (serialNumber == null)
                return null;

            // As with transponders, the comparison is done in memory with SequenceEqual, and only
            // users holding an e-key serial number are considered.
            return _context.Users.ToList().FirstOrDefault(u => u.EKeySerialNumber != null && u.EKeySerialNumber.SequenceEqual(serialNumber));
        }
        #endregion // EKey

        #region RemoteKey
        public bool DeleteRemoteKey(User user, Func<bool> deleteRelationsConfirmation)
        {
            if (!VerifyDeletion(user, UserToGroupRelationTypes.RemoteKey, deleteRelationsConfirmation))
                return false;

            CopyRemoteKey(null, user);
            return true;
        }

        public bool ReassignRemoteKey(User sourceUser, User targetUser, Func<bool> deleteRelationsConfirmation)
        {
            if (sourceUser == targetUser)
                return false;

            if (!VerifyDeletion(sourceUser, UserToGroupRelationTypes.RemoteKey, deleteRelationsConfirmation))
                return false;

            CopyRemoteKey(sourceUser, targetUser);
            CopyRemoteKey(null, sourceUser);
            return true;
        }

        /// <summary>
        /// The lock assignment travels with the remote key, so the target also takes over the
        /// source's RemoteKeyLockId.
        /// </summary>
        private void CopyRemoteKey(User sourceUser, User targetUser)
        {
            targetUser.RemoteKeySerialNumber = sourceUser?.RemoteKeySerialNumber;
            targetUser.RemoteKeyCode = sourceUser?.RemoteKeyCode;
            targetUser.RemoteKeyLockId = sourceUser?.RemoteKeyLockId;
        }

        public void AllocateRemote(User selectedUser, Lock selectedLock)
        {
            // Without a selected lock the Lock type's null serial number and null MAC address are
            // sent, and RemoteKeyLockId is then set to null.
            var lockSerialNumber = selectedLock?.SerialNumber_n ?? Dal.Entities.Lock.NullSerialNumber;
            var lockMac = selectedLock?.MacAddress_n ?? Dal.Entities.Lock.NullMacAddress;
            if (!_hardwareEntry.AllocateRemote(lockSerialNumber, lockMac, selectedUser.RemoteKeySerialNumber, selectedUser.RemoteKeyCode))
                throw new BlException(UsersViewStrings.AllocateLockErrorMessage);
            selectedUser.RemoteKeyLockId = selectedLock?.LockId;

            // Unlike the other credential changes, an allocation is saved at once, which also runs
            // the programming-demand and delta updates inside SaveChanges.
            SaveChanges();
        }

        public User GetUserByRemoteKey(byte[] serialNumber)
        {
            if (serialNumber == null)
                return null;

            // Lookup by remote-key serial number follows the same in-memory SequenceEqual match as
            // the transponder and e-key searches.
            return _context.Users.ToList().
                FirstOrDefault(u => u.RemoteKeySerialNumber != null && u.RemoteKeySerialNumber.SequenceEqual(serialNumber));
        }
        #endregion // RemoteKey

        #region SmartDevice
        public bool DeleteSmartDevice(User user, Func<bool> deleteRelationsConfirmation)
        {
            if (!VerifyDeletion(user, UserToGroupRelationTypes.SmartDevice, deleteRelationsConfirmation))
                return false;

            CopySmartDevice(null, user);
            return true;
        }

        public bool ReassignSmartDevice(User sourceUser, User targetUser, Func<bool> deleteRelationsConfirmation)
        {
            if (sourceUser == targetUser)
                return false;

            if (!VerifyDeletion(sourceUser, UserToGroupRelationTypes.SmartDevice, deleteRelationsConfirmation))
                return false;

            CopySmartDevice(sourceUser, targetUser);
            CopySmartDevice(null, sourceUser);
            return true;
        }

        /// <summary>
        /// Serial number, code and key move together; a null source clears all three.
        /// </summary>
        private void CopySmartDevice(User sourceUser, User targetUser)
        {
            targetUser.SmartDeviceSerialNumber = sourceUser?.SmartDeviceSerialNumber;
            targetUser.SmartDeviceCode = sourceUser?.SmartDeviceCode;
            targetUser.SmartDeviceKey = sourceUser?.SmartDeviceKey;
        }
        #endregion // SmartDevice

        #region Comparing fingerprint

        public bool CompareToHardwareFingerprint(bool? isFsPremium, IList<byte> biocode)
        {
            // Forwards directly to the hardware; the premium flag may be null and is passed on
            // unchanged.
            return _hardwareEntry.CompareFingerprint(isFsPremium, biocode);
        }

        #endregion // Comparing fingerprint

        #region Fingerprint slots allocation
        public bool HasFreeFsSlotNumbers()
        {
            // GenerateNextFsSlotNumber returns -1 when 1..999 are all taken, so any positive
            // number means a slot is free.
            var freeSlotNumber = GenerateNextFsSlotNumber();

            return freeSlotNumber > 0;
        }

        public void LearnFs1(User user, byte[] biocode, int fingerType, bool isRightHand)
        {
            // A first fingerprint cannot be learned while a second one is stored, because the
            // second slot number is derived from the first.
            if (user.Biocode2 != null && user.Biocode2.Length > 0)
                throw new BlException(UsersViewStrings.LearnFs_Fs2ExistError);

            int slotNum;
            // An existing slot is kept when relearning; only a user with slot 0 gets a new number,
            // e.g. the lowest free one.
            if (user.SlotNr1 == 0)
            {
                slotNum = GenerateNextFsSlotNumber();
                if (slotNum < 0)
                    throw new BlException(UsersViewStrings.LearnFs_FreeSlotNotExistError);
                user.SlotNr1 = slotNum;
            }

            user.Biocode1 = biocode;
            user.FingerType1 = fingerType;
            user.RightHand1 = isRightHand;
            // The premium flag keeps any earlier value and defaults to false, and the comparison
            // result is reset since the stored biocode changed.
            user.IsFsPremium1 = user.IsFsPremium1 ?? false;
            user.IsFs1CompareSucceeded = null;
        }

        public void LearnFs2(User user, byte[] biocode, int fingerType, bool isRightHand)
        {
            // The second fingerprint needs a stored first biocode and a nonzero first slot to
            // derive its slot from.
            if (user.Biocode1 == null || user.Biocode1.Length == 0)
                throw new BlException(UsersViewStrings.LearnFs_Fs1NotExistError);

            if (user.SlotNr2 == 0)
            {
                if (user.SlotNr1 == 0)
                    throw new BlException(UsersViewStrings.LearnFs_Fs1SlotNotExistError);

                // Example: SlotNr1 7 gives SlotNr2 1007. An existing nonzero SlotNr2 is kept.
                user.SlotNr2 = user.SlotNr1 + SlotNumbersShift;
            }

            user.Biocode2 = biocode;
            user.FingerType2 = fingerType;
            user.RightHand2 = isRightHand;
            user.IsFsPremium2 = user.IsFsPremium2 ?? false;
            user.IsFs2CompareSucceeded = null;
        }
        #endregion // Fingerprint slots allocation

        #region PrivateMethods
        private int GenerateNextFsSlotNumber()
        {
            // Scans 1..999 and returns the lowest free number. Each pass reads Users, which
            // reloads the set into Local. Example: if a user's SlotNr1 was reset to 0 by DeleteFs1
            // but SlotNr2 1005 remains, slot 5 stays taken until DeleteFs2 clears it.
            for (var slotNr = MinSlotNumber; slotNr <= MaxSlotNumber; ++slotNr)
            {
                // A slot is taken when it is a SlotNr1 value or its derived second slot is still
                // held. Second slots start at 1001, above MaxSlotNumber, so they never collide with this range.
                if (Users.All(u => u.SlotNr1 != slotNr && u.SlotNr2 != slotNr + SlotNumbersShift))
                    return slotNr;
            }
            return -1;
        }

        public bool DeleteFs1(User user, Func<bool> deleteRelationsConfirmation)
        {
            if (!VerifyDeletion(user, UserToGroupRelationTypes.Finger1, deleteRelationsConfirmation))
                return false;

            // Clears every first-finger field and sets SlotNr1 to 0, which LearnFs1 reads as
            // having no slot. The second finger is left as it is.
            user.Biocode1 = null;
            user.IsFsPremium1 = null;
            user.SlotNr1 = 0;
            user.RightHand1 = false;
            user.FingerType1 = 0;
            user.IsFs1CompareSucceeded = null;
            return true;
        }

        public bool DeleteFs2(User user, Func<bool> deleteRelationsConfirmation)
        {
            if (!VerifyDeletion(user, UserToGroupRelationTypes.Finger2, deleteRelationsConfirmation))
                return false;

            // Clears every second-finger field; SlotNr2 0 lets LearnFs2 derive a new slot from
            // SlotNr1 next time.
            user.Biocode2 = null;
            user.IsFsPremium2 = null;
            user.SlotNr2 = 0;
            user.RightHand2 = false;
            user.FingerType2 = 0;
            user.IsFs2CompareSucceeded = null;
            return true;
        }

        /// <summary>
        /// Returns true when no group relation uses this credential type. If any do, it asks once
        /// through the callback and returns false on refusal without changing anything.
        /// </summary>
        private bool VerifyDeletion(User user, UserToGroupRelationTypes relationType, Func<bool> deleteRelationsConfirmation)
        {
            // RelationTypes is a flag set, so one user-group row can depend on several credential
            // types at once.
            var userRelations = user.UserGroups.Where(ug => ug.RelationTypes.HasFlag(relationType));
            if (!userRelations.Any())
                return true;

            if (!deleteRelationsConfirmation())
                return false;

            // ToArray takes a snapshot first, because removing rows from UserGroups while the lazy
            // Where query runs over it would change the collection being enumerated.
            foreach (var ur in userRelations.ToArray())
            {
                // A row that depends only on this type is removed from the user and from the
                // context. Example: a Code|Transponder row loses only the Transponder flag and
                // keeps Code.
                if (ur.RelationTypes == relationType)
                {
                    user.UserGroups.Remove(ur);
                    _context.UserGroups.Remove(ur);
                }
                else
                {
                    ur.RelationTypes = ur.RelationTypes.RemoveFlag(relationType);
                }
            }
            return true;
        }
        #endregion // PrivateMethods
    }
}
