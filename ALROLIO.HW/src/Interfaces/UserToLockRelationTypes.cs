using System;

namespace ALROLIO.HW.Interfaces
{
    /// <summary>
    /// The credentials a user holds at a lock, one bit each. The bits are the same as the Dal's
    /// UserToGroupRelationTypes, which is cast to this type.
    /// </summary>
    [Flags]
    public enum UserToLockRelationTypes
    {
        None = 0,
        Code = 1,
        Finger1 = 1 << 1,
        Finger2 = 1 << 2,
        Transponder = 1 << 3,
        EKey = 1 << 4,
        SmartDevice = 1 << 5,
        RemoteKey = 1 << 6
    }
}
