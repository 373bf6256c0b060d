/*
 * Checks the serial-number columns of a unit entity and returns a localized error message, or null
 * when the value passes or the column is not a serial-number column. The two-argument overload
 * reads the entity's current value for the named column and passes it to the three-argument
 * overload, which holds the rules. The full serial number must be non-empty and split on "." into
 * non-empty parts, and each quarter column must be non-empty and accepted by
 * SerialNumberFormatter.ParseFromParts. Exceptions from the formatter become the invalid-format
 * message instead of propagating, so derived validators can call these methods first and fall
 * through to their own checks on null.
 */
using System;
using System.Linq;

using ALROLIO.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.Validation;

namespace ALROLIO.BL.Locks
{
    internal class ALROLIOUnitBaseValidator<TUnit>
        where TUnit : class
    {
        protected virtual String validateEntity(ALROLIOUnitBase<TUnit> entity, String columnName)
        {
            if (columnName == EntityAttributes.Lock_SerialNumber)
            {
                return this.validateEntity(entity, columnName, entity.SerialNumber);
            }
            if (columnName == EntityAttributes.Lock_SerialNumber_q1)
            {
                return this.validateEntity(entity, columnName, entity.SerialNumber_q1);
            }
            if (columnName == EntityAttributes.Lock_SerialNumber_q2)
            {
                return this.validateEntity(entity, columnName, entity.SerialNumber_q2);
            }
            if (columnName == EntityAttributes.Lock_SerialNumber_q3)
            {
                return this.validateEntity(entity, columnName, entity.SerialNumber_q3);
            }
            if (columnName == EntityAttributes.Lock_SerialNumber_q4)
            {
                return this.validateEntity(entity, columnName, entity.SerialNumber_q4);
            }
            // Columns other than the five serial-number ones yield null, meaning this class has no
            // objection.
            return null;
        }

        protected virtual String validateEntity(ALROLIOUnitBase<TUnit> entity, String columnName, object value)
        {
            if (columnName == EntityAttributes.Lock_SerialNumber)
            {
                if (value == null || String.IsNullOrEmpty(value.ToString()))
                {
                    return ValidationStrings.UnitSerialNumberIsEmptyMessage;
                }

                try
                {
                    // Any empty part after splitting on "." is reported with the empty message,
                    // not the invalid one.
                    if (SerialNumberFormatter
                            .SplitSerialNumberString(value.ToString(), ".")
                            .Any(t => String.IsNullOrEmpty(t)))
                    {
                        return ValidationStrings.UnitSerialNumberIsEmptyMessage;
                    }
                }
                catch (Exception ex)
                {
                    return String.Format(ValidationStrings.UnitSerialNumberIsInvalid, ex.Message);
                }
            }
            else if (columnName == EntityAttributes.Lock_SerialNumber_q1
                || columnName == EntityAttributes.Lock_SerialNumber_q2
                || columnName == EntityAttributes.Lock_SerialNumber_q3
                || columnName == EntityAttributes.Lock_SerialNumber_q4)
            {
                if (value == null || String.IsNullOrEmpty(value.ToString()))
                {
                    return ValidationStrings.UnitSerialNumberIsEmptyMessage;
                }

                try
                {
                    // A quarter is checked alone by passing it as a one-element parts array, so
                    // its validity does not depend on the other quarters.
                    SerialNumberFormatter.ParseFromParts(new string[] { value.ToString() });
                }
                catch (Exception ex)
                {
                    return String.Format(ValidationStrings.UnitSerialNumberIsInvalid, ex.Message);
                }
            }
            return null;
        }
    }
}
