/*
 * Read-only view of the unit type, random function flag and cycle time parts, implemented by both
 * the light and the full unit configuration records.
 */
using ALROLIO.Dal.Entities;
using ALROLIO.Migration.Common;
using ALROLIO.Migration.Exceptions;

namespace ALROLIO.Migration.Data
{    
    internal interface IUnitConfigurationLight
    {
        ALROLIOUnitType UnitType { get; }
        bool IsRandomFunction { get; }
        byte CycleTimeHour { get; }
        byte CycleTimeMinute { get; }
        byte CycleTimeSecond { get; }
    }
}
