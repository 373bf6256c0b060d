/*
 * Checks timer names against string rules and against the other timers in the collection given to
 * the constructor. Every other column gets only the generic string check.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ALROLIO.Dal;
using ALROLIO.Dal.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.Dal.Validation;
using ALROLIO.Localization.LocalizationFiles.Validation;

namespace ALROLIO.BL.Timers
{
    /// <summary>
    /// Проверяет корректность таймера
    /// </summary>
    internal class TimerValidator : IEntityValidator<Timer>
    {
        private readonly IEnumerable<Timer> _timers;

        public TimerValidator(IEnumerable<Timer> timers)
        {
            // The collection is kept as given. TimerDataService passes the context's live
            // Timers.Local, so every check sees the current unsaved state.
            _timers = timers;
        }
        #region IEntityValidator Members

        public string GetError(Timer entity)
        {
            // Timers have no entity-level error; all checks are made per column.
            return null;
        }

        public string ValidateEntity(Timer entity, string columnName)
        {
            // Reads the property named by columnName from the entity and checks that value.
            return ValidateEntity(entity, columnName, ValidationHelper.GetPropertyValue(entity, columnName));
        }

        public string ValidateEntity(Timer entity, string columnName, Object value)
        {
            if (columnName == EntityAttributes.Timer_Name)
            {
                // The cast requires the value to be a string or null.
                string name = (string)value;
                string error = ValidationHelper.ValidateString<Timer>(columnName, name);
                if (error != null)
                     return error;

                // Проверяем на наличие уже существуюего имени
                Timer existingTimer = _timers.FirstOrDefault(t => t.Name == name && t != entity);
                if ((existingTimer!=null) && (existingTimer!=entity))
                    return ValidationStrings.TimerNameExistenceError;
            }
            // A name that passes the checks above also reaches this generic check, as does any
            // other column.
            return ValidationHelper.TryValidateString<Timer>(columnName, value);
        }

        #endregion
    }
}
