/*
 * Declares lock delta programming operations: reading common and per-lock programming data,
 * opening, closing or saving delta change updates, and clearing recorded changes by lock ids or
 * time point.
 */
using System.Collections.Generic;
using ALROLIO.BL.Locks.Programming;
using ALROLIO.Dal.Entities;


namespace ALROLIO.BL.Common
{
    internal interface IDeltaProgrammingService
    {
        CommonProgrammingData GetDeltaCommonProgrammingData(Lock lockData);
        LockProgData GetLockProgData(Lock lockData);
        void UpdateDeltaChangesBegin();
        void UpdateDeltaChangesEnd();
        void UpdateDeltaChangesAndSave();
        void ClearLocksChanges(IEnumerable<int> lockIds);
        void ClearChangesBelowTimePoint(long timePoint);
    }
}
