/*
 * Wraps an `ALROLIOUnit` as a programming item, reading its name and serial number from the unit.
 * It always reports that programming is required, ignores attempts to change that, and cannot have
 * related units.
 */
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.HW.Data;


namespace ALROLIO.BL.Locks.Programming
{
    public class UnitPrgItem : PrgItemBase, IPrgItem
    {
        private readonly ALROLIOUnit _unit;

        public UnitPrgItem(ALROLIOUnit unit)
        {
            ResetItem();
            _unit = unit;
        }

        public string Name
        {
            get { return _unit.Name; }
        }

        public string SerialNumber
        {
            get { return _unit.SerialNumber; }
        }

        public byte[] SerialNumber_n
        {
            get { return _unit.SerialNumber_n; }
        }

        public bool IsProgrammingRequired
        {
            get { return true; }
            // The setter is empty, so setting false has no effect and the getter still returns
            // true.
            set { }
        }

        public bool CanHaveRelatedUnits
        {
            get { return false; }
        }
    }
}
