using System;
using ALROLIO.Dal.Entities;
using ALROLIO.UI.Functionality.Common.UserGroupLockRelations;

namespace ALROLIO.UI.Functionality.UserLocks
{
    /// <summary>
    /// Grid row for one lock in the inverted user-to-lock view. Name reads through to the lock.
    /// </summary>
    public class LockRelationsHolder : RelationDataHolder
    {
        public LockRelationsHolder(Lock lk)
        {
            if (lk == null)
                throw new ArgumentNullException("lk");

            Lock = lk;
        }

        public Lock Lock { get; private set; }

        public string Name { get { return Lock.Name; } }
    }
}
