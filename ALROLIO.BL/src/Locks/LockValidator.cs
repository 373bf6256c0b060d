/*
 * Validates Lock entities column by column and as a whole state, combining the inherited
 * serial-number checks with lock rules for name, unit type, network adapter, safe-lock delay and
 * control timer. Each ValidateEntity overload runs the base check first and consults the lock
 * rules only when it returns null, so a serial-number error wins. validatePropertyFromState reads
 * the current value from the entity, while validatePropertyForState checks a supplied value
 * against the entity's other properties; this is what links a control timer to the STE unit type.
 * Name uniqueness is checked against every lock in the injected data service.
 */
namespace ALROLIO.BL.Locks
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ALROLIO.Common;
    using ALROLIO.Common.Modules.BlServices;

    using Dal.Entities;
    using Dal.Validation;

    using Localization.LocalizationFiles.Validation;

    internal class LockValidator : ALROLIOUnitBaseValidator<Lock>, IEntityStateValidator<Lock, ILockEntity>, IEntityValidator<Lock>, ICommonEntityValidator
    {
        #region Private Fields

        /// <summary>
        /// Source of all existing locks, read on every name check to enforce uniqueness.
        /// </summary>
        private readonly ILocksDataService _dataService;

        #endregion Private Fields

        #region Public Constructors

        public LockValidator(ILocksDataService dataService)
        {
            // Without a data service, name uniqueness could not be checked, so construction fails
            // at once.
            if (dataService == null)
            {
                throw new InvalidOperationException();
            }

            _dataService = dataService;
        }

        #endregion Public Constructors

        /// <summary>
        /// Runs the five lock rules against the state's current values and keeps only non-empty
        /// messages; serial-number columns are not checked here, and an empty list means the state
        /// passed.
        /// </summary>
        public IList<String> ValidateEntityState(ILockEntity entityState)
        {
            return new List<String>()
            {
                validatePropertyForState(
                     entityState,

                     EntityAttributes.Lock_LockName, entityState.Name),
                validatePropertyForState(
                     entityState,
                     EntityAttributes.Lock_UnitTypeTyped, entityState.ProductType),

                validatePropertyForState(
                     entityState,
                     EntityAttributes.Lock_NetworkAdapterSN, entityState.NetworkAdapterSN),

                 validatePropertyForState(
                     entityState,
                     EntityAttributes.Lock_SafeLockDelayTime, entityState.SafeLockDelayTime_Min),

                 validatePropertyForState(
                     entityState,
                     EntityAttributes.Lock_ALROLIOControlTimer, entityState.ALROLIOControlTimer)
            }.Where(i => !String.IsNullOrEmpty(i)).ToList();
        }

        public String ValidateEntity(Lock entity, String columnName)
        {
            // Base serial-number rules take precedence, and their null means the column is either
            // valid or not a serial column.
            var result = validateEntity(entity, columnName);
            if (result != null)
            {
                return result;
            }

            // The Lock is passed as its ILockEntity state so the rules can read sibling
            // properties.
            return this.validatePropertyFromState(entity, columnName);
        }

        private String validatePropertyFromState(ILockEntity entityState, String propertyName)
        {
            if (propertyName == EntityAttributes.Lock_LockName)
            {
                return validatePropertyForState(entityState, propertyName, entityState.Name);
            }

            // Both unit-type column names validate ProductType under the typed name, so the enum
            // unboxing path in validatePropertyForState is used.
            if (propertyName == EntityAttributes.Lock_UnitTypeTyped
                || propertyName == EntityAttributes.Lock_UnitType)
            {
                return validatePropertyForState(entityState, EntityAttributes.Lock_UnitTypeTyped, entityState.ProductType);
            }

            if (propertyName == EntityAttributes.Lock_NetworkAdapterSN)
            {
                return validatePropertyForState(entityState, propertyName, entityState.NetworkAdapterSN);
            }

            if (propertyName == EntityAttributes.Lock_SafeLockDelayTime)
            {
                return validatePropertyForState(entityState, propertyName, entityState.SafeLockDelayTime_Min);
            }

            if (propertyName == EntityAttributes.Lock_ALROLIOControlTimer)
            {
                return validatePropertyForState(entityState, propertyName, entityState.ALROLIOControlTimer);
            }

            return null;
        }

        public String ValidateEntity(Lock entity, String columnName, object value)
        {
            var result = validateEntity(entity, columnName, value);
            if (result != null)
            {
                return result;
            }

            // The proposed value is checked while cross-field rules still read the entity's stored
            // properties, e.g. a new unit type against the current control timer.
            return this.validatePropertyForState(entity, columnName, value);
        }

        private String validatePropertyForState(ILockEntity entityState, String propertyName, object value)
        {
            if (propertyName == EntityAttributes.Lock_LockName)
            {
                // Whitespace-only names trim to empty and count as blank; the trimmed name is also
                // what the uniqueness check compares.
                var name = value == null ? null : value.ToString().Trim();

                if (String.IsNullOrEmpty(name))
                {
                    return ValidationStrings.BlankNameForLockError;
                }

                var strValidationResult = ValidationHelper.ValidateString<Lock>(propertyName, name);
                if (strValidationResult != null)
                {
                    return strValidationResult;
                }

                // Compares against every lock from the data service; compareLockNames excludes the
                // lock being edited.
                if (this._dataService.Locks.Any(lk => compareLockNames(lk, entityState, name)))
                {
                    return String.Format(ValidationStrings.LockNameIsNotUniqueError, name);
                }
            }
            else if (propertyName == EntityAttributes.Lock_NetworkAdapterSN)
            {
                if (value == null || (value as byte[]).Length == 0)
                {
                    return ValidationStrings.EmptyNetworkAdapterForLockError;
                }
            }
            else if (propertyName == EntityAttributes.Lock_SafeLockDelayTime)
            {
                // Null maps to -1 so a missing delay fails the range check; 0 through 99 inclusive
                // pass, so 99 is accepted and 100 or -5 are rejected.
                var val = value == null ? -1 : Convert.ToInt32(value);
                if (val < 0 || val > 99)
                {
                    return ValidationStrings.SafeLockDelayTimeOutOfRangeError;
                }
            }
            else if (propertyName == EntityAttributes.Lock_ALROLIOControlTimer)
            {
                // A control timer may be set only on STE units; null is allowed on any type.
                if (entityState.ProductType != ALROLIOUnitType.STE && value != null)
                {
                    return ValidationStrings.InconsistentTypeOfUnitForALROLIOControlTimer;
                }
            }
            else if (propertyName == EntityAttributes.Lock_UnitTypeTyped
                     || propertyName == EntityAttributes.Lock_UnitType)
            {
                // The typed column carries a boxed ALROLIOUnitType and is unboxed, while the raw
                // column carries a number converted with Convert.ToInt32 before the cast.
                var t = (ALROLIOUnitType)(propertyName == EntityAttributes.Lock_UnitTypeTyped ? (int)(ALROLIOUnitType)value : Convert.ToInt32(value));
                // Mirror of the control-timer rule: once a timer is set, changing the unit type to
                // anything but STE is rejected.
                if (entityState.ALROLIOControlTimer != null && t != ALROLIOUnitType.STE)
                {
                    return ValidationStrings.InconsistentTypeOfUnitForALROLIOControlTimer;
                }
            }

            return null;
        }

        private Boolean compareLockNames(ILockEntity existing, ILockEntity target, string name)
        {
            // Case-insensitive, so "Vault" and "VAULT" clash; renaming a lock to another casing of
            // its own name passes because the LockId matches.
            return String.Compare(existing.Name, name, true) == 0 && existing.LockId != target.LockId;
        }

        /// <summary>
        /// No whole-entity error is reported here; ValidateEntityState covers the combined lock
        /// rules.
        /// </summary>
        public String GetError(Lock entity)
        {
            return null;
        }
    }
}
