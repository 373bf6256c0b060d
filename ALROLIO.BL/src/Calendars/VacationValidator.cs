/*
 * Checks vacation date fields and returns message text, or null when the value is valid. The
 * two-argument overload checks the entity's current value and skips the expiry message. The
 * three-argument overload checks a proposed value and also flags end dates in the past. Permanent
 * vacations skip the date checks, the Days column never yields an error, and any other column name
 * throws.
 */
using System;
using ALROLIO.Dal.Entities;
using ALROLIO.Dal.Validation;
using ALROLIO.Localization.LocalizationFiles.UI;

namespace ALROLIO.BL.Calendars
{
    internal class VacationValidator : IEntityValidator<Vacation>, ICommonEntityValidator
    {
        public string ValidateEntity(Vacation entity, string columnName)
        {
            if (columnName == EntityAttributes.Vacation_DateEnd)
                return validateVacation(entity, columnName, entity.DateEnd, true);
            if (columnName == EntityAttributes.Vacation_DateStart)
                return validateVacation(entity, columnName, entity.DateStart, true);
            if (columnName == EntityAttributes.Vacation_Days)
                return null;
            throw new NotImplementedException("Vacation validator: unexpected name of column-" + columnName);
        }

        public string ValidateEntity(Vacation entity, string columnName, object value)
        {
            // Used for a proposed value, so expiry is checked as well.
            return validateVacation(entity, columnName, value);
        }

        private string validateVacation(Vacation entity, string columnName, object value, bool ignoreIsExpiredError = false)
        {
            string result = null;

            if (columnName == EntityAttributes.Vacation_DateEnd)
            {
                // A value that is not a DateTime, including null, throws instead of returning a
                // message.
                if (!(value is DateTime))
                    throw new InvalidCastException();
                if (!entity.IsPermanent)
                {
                    var dateE = (DateTime)value;
                    // Start and end on the same day is valid; only a start later than the end
                    // fails.
                    if (entity.DateStart > dateE)
                        result = CalendarsViewStrings.EndBeforeStartMessage;
                    if (!ignoreIsExpiredError)
                    {
                        if (dateE.Date < DateTime.Now.Date)
                            result += CalendarsViewStrings.VacationPeriodIsExpieredMessage;
                    }
                }
            }

            else if (columnName == EntityAttributes.Vacation_DateStart)
            {
                if (!(value is DateTime))
                    throw new InvalidCastException();
                if (!entity.IsPermanent)
                {
                    var dateS = (DateTime)value;
                    // The start is compared only against the entity's stored DateEnd; expiry is
                    // never checked for start dates.
                    if (entity.DateEnd < dateS)
                        result = CalendarsViewStrings.EndBeforeStartMessage;
                }
            }

            else if (columnName == EntityAttributes.Vacation_Days)
            {
            }

            else
            {
                throw new NotImplementedException("Vacation validator: unexpected name of column-" + columnName);
            }
            return result;
        }

        public string GetError(Vacation entity)
        {
            // No whole-entity error is ever reported.
            return null;
        }


    }
}
