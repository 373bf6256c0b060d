/*
 * Immutable holder implementing IUserIdentity: the user id, nickname, two slot numbers and
 * relation types are set once in the constructor and exposed through private setters.
 */
using ALROLIO.HW.Interfaces;

namespace ALROLIO.BL.Locks.Programming
{
    class UserIdentity : IUserIdentity
    {
        public UserIdentity(int userId, string nickName, int slotNr1, int slotNr2, UserToLockRelationTypes relationTypes)
        {
            UserId = userId;
            NickName = nickName;
            SlotNr1 = slotNr1;
            SlotNr2 = slotNr2;
            RelationTypes = relationTypes;
        }

        public int UserId { get; private set; }

        public string NickName { get; private set; }

        public int SlotNr1 { get; private set; }

        public int SlotNr2 { get; private set; }

        public UserToLockRelationTypes RelationTypes { get; private set; }
    }
}
