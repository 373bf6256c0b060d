/*
 * Declares user management: an observable user list with add, remove and create, CSV export and
 * import by UserExportImportMode, learning and looking up credentials such as e-keys,
 * transponders, remote keys and fingerprints, and deleting or reassigning them. SaveChanges
 * commits and UsersHaveChanges flags pending edits.
 */
using ALROLIO.Common.Modules.Common;
using ALROLIO.HW.Interfaces;
using ALROLIO.Dal.Common;
using ALROLIO.Dal.Entities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ALROLIO.Common.Modules.BlServices
{
    public interface IUserDataService
    {
        bool UsersHaveChanges { get; }

        ObservableCollection<User> Users { get; }

        IList<User> GetDetachedUsers();
        
        void AddUser(User user);

        void RemoveUser(User user);

        User CreateUser();

        void SaveChanges();

        void ExportUsersToCsv(string fileName, IEnumerable<User> users, UserExportImportMode mode);
        
        IList<User> ImportUsersFromCsv(string fileName, UserExportImportMode mode, out IList<CsvImportError> errorsLog);

        bool GenerateCode(User user);

        void LearnEKey(User user);

        void LearnTransponder(User user);
        void AllocateRemote(User user, Lock lockData);

        void LearnFs1(User user, byte[] biocode, int fingerType, bool isRightHand);
        void LearnFs2(User user, byte[] biocode, int fingerType, bool isRightHand);

        bool HasFreeFsSlotNumbers(); 

        User SearchUserByEKey();

        User SearchUserByTransponder();
        
        User GetUserByEKey(byte[] serialNumber);

        User GetUserByTransponder(byte[] serialNumber);

        User GetUserByRemoteKey(byte[] serialNumber);
        
        void SynchronizeEKey(User user);

        /// <summary>
        /// Each delete and reassign member takes a Func&lt;bool&gt; confirmation that the
        /// implementation may call about relations, and returns a bool.
        /// </summary>
        bool DeleteCode(User user, Func<bool> deleteRelationsConfirmation);

        bool DeleteTransponder(User user, Func<bool> deleteRelationsConfirmation);

        bool DeleteEkey(User user, Func<bool> deleteRelationsConfirmation);

        bool DeleteRemoteKey(User user, Func<bool> deleteRelationsConfirmation);

        bool DeleteSmartDevice(User user, Func<bool> deleteRelationsConfirmation);

        bool DeleteFs1(User user, Func<bool> deleteRelationsConfirmation);

        bool DeleteFs2(User user, Func<bool> deleteRelationsConfirmation);

        /// <summary>
        /// Reassign members take a source and a target user, unlike the single-user delete members.
        /// </summary>
        bool ReassignTransponder(User sourceUser, User targetUser, Func<bool> deleteRelationsConfirmation);

        bool ReassignEKey(User sourceUser, User targetUser, Func<bool> deleteRelationsConfirmation);

        bool ReassignRemoteKey(User sourceUser, User targetUser, Func<bool> deleteRelationsConfirmation);

        bool ReassignSmartDevice(User sourceUser, User targetUser, Func<bool> deleteRelationsConfirmation);

        IList<User> ImportUsersFromAnotherClient(Application.IConnectionSettings clientConnection);


        /// <summary>
        /// isFsPremium is nullable, giving a third state besides true and false; a byte array can
        /// be passed as biocode since byte[] implements IList&lt;byte&gt;.
        /// </summary>
        bool CompareToHardwareFingerprint(bool? isFsPremium, IList<byte> biocode);
    }
}
