using ALROLIO.Dal.Entities;
using ALROLIO.Dal.Helpers;
using ALROLIO.Dal.Validation;
using ALROLIO.Localization.LocalizationFiles.Validation;

namespace ALROLIO.BL.Users
{
    /// <summary>
    /// Validator for user detail entity.
    /// </summary>
    internal class UserDetailValidator : IEntityValidator<UserDetail>, ICommonEntityValidator
    {
        /// <summary>
        /// Validates user detail entity and returns error message(if entity has some validation errors).
        /// </summary>
        /// <param name="entity">User detail entity.</param>
        /// <param name="columnName">Property name of the user detail entity.</param>
        public string ValidateEntity(UserDetail entity, string columnName)
        {
            // Reads the property value by name and then uses the value-based overload, so both
            // entry points apply the same rules.
            var value = ValidationHelper.GetPropertyValue(entity, columnName);

            return ValidateEntity(entity, columnName, value);
        }

        /// <summary>
        /// Validates user detail entity and returns error message(if entity has some validation errors).
        /// </summary>
        /// <param name="entity">User detail entity.</param>
        /// <param name="columnName">Property name of the user detail entity.</param>
        /// <param name="value">Value of the entity's property.</param>
        public string ValidateEntity(UserDetail entity, string columnName, object value)
        {
            // The exact value "VU_" is rejected for users that are not virtual; this check runs on
            // any column, not only on the first name.
            if (!VirtualUserHelper.IsUserVirtual(entity.User) &&
                (string)value == "VU_")
            {
                return
                    string.Format(
                        ValidationStrings.NonVirtualUserFirstNameError,
                        "VU_");
            }
            // When the virtual-user rule does not apply, the result of the string attribute
            // validation is used; null means the value is valid.
            return ValidationHelper.TryValidateString<UserDetail>(columnName, value);
        }

        /// <summary>
        /// Returns entity's summary error.
        /// </summary>
        /// <param name="entity">User detail entity.</param>
        public string GetError(UserDetail entity)
        {
            // There are no entity-level errors; all checks are per property.
            return null;
        }
    }
}
