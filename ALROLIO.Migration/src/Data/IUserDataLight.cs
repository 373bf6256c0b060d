/*
 * Read-only view of a user record's basic fields. IsLockAssigned checks the assignment field at an
 * index and gives false when the index is out of range.
 */
using ALROLIO.Dal.Entities;
using ALROLIO.Migration.Common;
using ALROLIO.Migration.Exceptions;

namespace ALROLIO.Migration.Data
{    
    internal interface IUserDataLight
    {
        string Name { get; }
        string TimerSetId { get; }
        AccessRight Right { get; }
        string Code { get; }
        string EKeyName { get; }
        byte[] EKeyRfidSerialNumber { get; }
        byte[] EKeyRfidCode { get; }

        bool IsLockAssigned(int itemNum);
    }
}
