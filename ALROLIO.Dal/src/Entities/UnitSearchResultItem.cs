/*
 * Read-only view over a found Unit. Each property reads through to the unit with null-conditional
 * access, so a null unit gives null bytes and flags and UnspecifiedType.
 */
using ALROLIO.Common;
using System.ComponentModel.DataAnnotations.Schema;
using ALROLIO.HW;
using ALROLIO.HW.Data;
using ALROLIO.HW.Interfaces;
using ALROLIO.Dal.Common;

namespace ALROLIO.Dal.Entities
{
    [NotMapped]
    public class UnitSearchResultItem
    {
        readonly Unit _unit;

        public UnitSearchResultItem(Unit foundUnit)
        {
            this._unit = foundUnit;
            // _unit is assigned first because UnitType reads it; the switching-time function is
            // built once here, with the unit type as it is at construction.
            this.SwitchingTimeFunction = new SwitchingTimeFunction
            {
                UnitType = this.UnitType
            };
        }

        public byte[] SerialNumber
        {
            get
            {
                return _unit?.SerialNumber;
            }
        }

        public byte[] MacAddress
        {
            get
            {
                return _unit?.MacAddress;
            }
        }

        public byte[] AesCode
        {
            get
            {
                return _unit?.AesCode;
            }
        }

        public byte? RSSI
        {
            get
            {
                return _unit?.Rssi;
            }
        }

        public bool? CodeSuccess
        {
            get
            {
                return _unit?.CodeSuccess;
            }
        }

        public ALROLIOUnitType UnitType
        {
            get
            {
                return _unit?.UnitType.ToALROLIOUnitType() ?? ALROLIOUnitType.UnspecifiedType;
            }
        }

        /// <summary>
        /// Text of UnitType produced by Format, computed again on every read.
        /// </summary>
        public string UnitTypeString
        {
            get
            {
                return UnitType.Format();
            }
        }

        /// <summary>
        /// Only the constructor sets this.
        /// </summary>
        public SwitchingTimeFunction SwitchingTimeFunction { get; private set; }
    }
}
