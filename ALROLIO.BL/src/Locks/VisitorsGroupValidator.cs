/*
 * Validates a `VisitorsGroup`'s access period, comparing calendar dates only, with time of day
 * dropped. The two-argument `ValidateEntity` reads the start or end from the entity and passes it
 * to the three-argument form. That form checks a candidate value against the entity's opposite
 * bound, so a value can be checked before it is assigned. For other column names the two-argument
 * form returns `String.Empty` and the three-argument form returns null. `GetError` runs the
 * two-argument check for seven columns and joins the non-empty messages one per line; only the two
 * access-period columns can yield text.
 */
using System;
using System.Text;
using ALROLIO.Dal.Entities;
using ALROLIO.Dal.Validation;
using ALROLIO.Localization.LocalizationFiles.Validation;


namespace ALROLIO.BL.Locks
{
    public class VisitorsGroupValidator : IEntityValidator<VisitorsGroup>
    {
        public string ValidateEntity(VisitorsGroup entity, string columnName)
        {
            if (columnName == EntityAttributes.VisitorsGroup_AccessPeriod_Start)
            {
                return ValidateEntity(entity, columnName, entity.AccessPeriod_Start);
            }
            if (columnName == EntityAttributes.VisitorsGroup_AccessPeriod_End)
            {
                return ValidateEntity(entity, columnName, entity.AccessPeriod_End);
            }
            // Columns without a rule report no error as an empty string.
            return String.Empty;
        }

        public string ValidateEntity(VisitorsGroup entity, string columnName, object value)
        {

            if (columnName == EntityAttributes.VisitorsGroup_AccessPeriod_Start)
            {
                // `.Date` drops the time: a start at 14:00 and an end at 09:00 on the same day
                // pass, and `Convert.ToDateTime(null)` yields `DateTime.MinValue`, which never
                // exceeds an end date.
                var val = Convert.ToDateTime(value).Date;

                // Equal dates are allowed; only a start day later than the end day fails.
                if (entity.AccessPeriod_End.Date < val)
                {
                    return ValidationStrings.VisitorsGroupStartDateIsGreaterThanEndDate;
                }
            }
            else if (columnName == EntityAttributes.VisitorsGroup_AccessPeriod_End)
            {
                DateTime val = Convert.ToDateTime(value).Date;
                if (entity.AccessPeriod_Start.Date > val)
                {
                    return ValidationStrings.VisitorsGroupEndDateIsLessThanStartDate;
                }
            }
            // No error is reported as null here, while the two-argument form returns
            // `String.Empty`; `GetError` treats both alike.
            return null;
        }

        public string GetError(VisitorsGroup entity)
        {
            StringBuilder errorMessage = new StringBuilder();

            // End is checked before start, so a start day after the end day produces the end
            // message first and then the start message.
            string message = ValidateEntity(entity, EntityAttributes.VisitorsGroup_AccessPeriod_End);
            if (!string.IsNullOrEmpty(message))
            {
                errorMessage.AppendLine(message);
            }

            message = null;
            message = ValidateEntity(entity, EntityAttributes.VisitorsGroup_AccessPeriod_Start);
            if (!string.IsNullOrEmpty(message))
            {
                errorMessage.AppendLine(message);
            }

            message = null;
            // The remaining columns have no rule in `ValidateEntity`, so they currently add no
            // text.
            message = ValidateEntity(entity, EntityAttributes.VisitorsGroup_AccessTime_End);
            if (!string.IsNullOrEmpty(message))
            {
                errorMessage.AppendLine(message);
            }

            message = null;
            message = ValidateEntity(entity, EntityAttributes.VisitorsGroup_AccessTime_Start);
            if (!string.IsNullOrEmpty(message))
            {
                errorMessage.AppendLine(message);
            }

            message = null;
            message = ValidateEntity(entity, EntityAttributes.VisitorsGroup_GroupName);
            if (!string.IsNullOrEmpty(message))
            {
                errorMessage.AppendLine(message);
            }

            message = null;
            message = ValidateEntity(entity, EntityAttributes.VisitorsGroup_GroupNumber);
            if (!string.IsNullOrEmpty(message))
            {
                errorMessage.AppendLine(message);
            }

            message = null;
            message = ValidateEntity(entity, EntityAttributes.VisitorsGroup_GroupOperationMode);
            if (!string.IsNullOrEmpty(message))
            {
                errorMessage.AppendLine(message);
            }

            // Returns null rather than an empty string when no check produced a message.
            if (errorMessage.Length > 0)
            {
                return errorMessage.ToString();
            }

            return null;
        }
    }
}
