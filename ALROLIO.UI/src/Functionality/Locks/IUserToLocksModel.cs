/*
 * The interface reads a user's relations to a lock, both as a list and as the single direct
 * relation, changes that relation and raises property changes. Beside it, UnitDataTransmissionKind
 * is an internal enum whose seven kinds have fixed values 0–6.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ALROLIO.Dal.ChangeTracking;
using ALROLIO.Dal.Entities;
using ALROLIO.Dal.Service;
using ALROLIO.UI.Common.ApplicationEvents;
using ALROLIO.UI.Common.Extensions;
using ALROLIO.UI.Functionality.Common;
using ALROLIO.UI.Functionality.Common.Helpers;

namespace ALROLIO.UI.Functionality.Locks
{
    public interface IUserToLocksModel
    {
        IList<UserToGroupRelationType> GetUserToLockRelations(User user, Lock lk);
        UserToGroupRelationType GetUserToLockDirectRelation(User user, Lock lk);
        void ChangeUserToLockRelation(User entity, Lock lk, UserToGroupRelationType relationType);
        void OnPropertyChanged(PropertyDescriptor property);
    }


    /// <summary>
    /// The explicit numbers pin each kind's integer value, so reordering members cannot change it.
    /// </summary>
    enum UnitDataTransmissionKind
    {
        Programming = 0,
        ReadoutHistory = 1,
        SearchLocks = 2,
        SearchReadUnit = 3,
        SearchKeyPad = 4,
        SearchFaceUnit = 5,
        GuestCardProgramming = 6
    }
}
