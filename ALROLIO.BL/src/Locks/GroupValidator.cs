/*
 * Validates a Group's property values by column name. For the name column, the value must pass the
 * shared string check and must not match the name of any other group in the collection given to
 * the constructor. Every column then goes through the generic string check, including the name
 * once those checks pass.
 */
using System.Collections.Generic;
using System.Linq;
using ALROLIO.Dal.Entities;
using ALROLIO.Dal.Validation;
using ALROLIO.Localization.LocalizationFiles.Validation;

namespace ALROLIO.BL.Locks
{
    internal class GroupValidator : IEntityValidator<Group>
    {
        private readonly IEnumerable<Group> _groups;

        public GroupValidator(IEnumerable<Group> groups)
        {
            _groups = groups;
        }

        /// <summary>
        /// Reads the current value of the named property through ValidationHelper and validates it
        /// as the proposed value.
        /// </summary>
        public string ValidateEntity(Group entity, string columnName)
        {
            return ValidateEntity(entity, columnName, ValidationHelper.GetPropertyValue(entity, columnName));
        }

        public string ValidateEntity(Group entity, string columnName, object value)
        {
            if (columnName == EntityAttributes.Group_Name)
            {
                string name = (string)value;

                string error = ValidationHelper.ValidateString<Group>(columnName, name);
                if (error != null)
                {
                    return error;
                }

                // The reference comparison skips the entity itself, so a group keeping its own
                // name is not an error; the name match is exact and case-sensitive.
                Group otherGroup = _groups.FirstOrDefault(g => g != entity && g.Name == name);
                if (otherGroup != null && otherGroup != entity)
                {
                    return ValidationStrings.GroupNameExistenceError;
                }
            }

            return ValidationHelper.TryValidateString<Group>(columnName, value);
        }

        public string GetError(Group entity)
        {
            return null;
        }
    }
}
