/*
 * Holds the settings and results of one unit data transmission: the locks, visitor groups, kind,
 * adapter, admin code, history options and time delay. The constructor starts it as not cancelled
 * and creates empty search and verify results, so those two are never null on a new instance.
 */
using System;
using System.Collections.Generic;
using ALROLIO.HW;
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.UI.Common;
using ALROLIO.HW.Data;

namespace ALROLIO.UI.Functionality.Locks
{
    internal class UnitDataTransmissionAction
    {
        public UnitDataTransmissionAction()
        {
            Cancelled = false;

            SearchResult = new UnitsSearchResult();
            VerifyResult = new VerifyUnitParametersResult();
        }

        public ALROLIO.HW.Interfaces.ICommonProgrammingData CommonProgrammingData { get; set; }
        
        public IList<ILockPrgItem> Locks { get; set; }

        public IList<VisitorsGroup> VisitorsGroups { get; set; }

        public UnitDataTransmissionKind DataTransmissionKind { get; set; }

        public bool ReadoutHistory { get; set; }

        public bool OverwriteFingerscans { get; set; }

        public bool UseTimeDelay { get; set; }

        public DateTime? TimeDelay { get; set; }

        public Adapter Adapter { get; set; }

        public string AdministrationCode { get; set; }

        public bool Cancelled { get; set; }

        public DateTime? ReadHistoryFromDate { get; set; }

        /// <summary>
        /// The private setter means callers fill in the result object created in the constructor
        /// rather than replacing it.
        /// </summary>
        public UnitsSearchResult SearchResult { get; private set; }

        /// <summary>
        /// Like SearchResult, this object exists from construction and cannot be replaced from
        /// outside.
        /// </summary>
        public VerifyUnitParametersResult VerifyResult { get; private set; }

        public string DatabaseIdentifier { get; set; }
    }
}
