/*
 * Validates string properties of entity types against their data-annotation attributes. Each check
 * returns null when the value passes and a localized error message when it fails. ValidateString
 * runs the Required check first and then the StringLength check, returning the first error.
 * TryValidateString is the entry point for an untyped value and checks only properties declared as
 * string. Attributes are found by property name through reflection on TEntity.
 */
using System;
using System.Linq;
using System.Reflection;
using System.ComponentModel.DataAnnotations;

using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.Validation;
using ALROLIO.Dal.Common;

namespace ALROLIO.Dal.Validation
{
    public static class ValidationHelper
    {
        public static string ValidateStringEmpty<TEntity>(string property, string value)
        {
            // Only properties marked Required are checked; without the attribute, any value,
            // including null, passes.
            if (GetAttribute<TEntity, RequiredAttribute>(property) == null)
                return null;

            if (String.IsNullOrWhiteSpace(value))
                return ValidationStrings.StringEmptyError;

            return null;
        }

        public static string ValidateStringLength<TEntity>(string property, string value)
        {
            var attr = GetAttribute<TEntity, StringLengthAttribute>(property);
            if (attr == null)
                return null;

            // A null, empty or whitespace-only value is treated as empty. With MinimumLength 0 it
            // passes; with MinimumLength 3, a value of "  " returns the minimum-length error.
            if (String.IsNullOrWhiteSpace(value))
            {
                if (attr.MinimumLength == 0)
                    return null;
                else
                    return String.Format(ValidationStrings.StringMinLengthError, attr.MinimumLength);
            }

            // Lengths count every character, including spaces. With MaximumLength 5, "abcdef"
            // returns the maximum-length error.
            if (value.Length < attr.MinimumLength)
                return String.Format(ValidationStrings.StringMinLengthError, attr.MinimumLength);

            if (value.Length > attr.MaximumLength)
                return String.Format(ValidationStrings.StringMaxLengthError, attr.MaximumLength);

            return null;
        }

        public static string ValidateString<TEntity>(string property, string value)
        {
            string error;
            error = ValidateStringEmpty<TEntity>(property, value);
            if (error != null) return error;

            error = ValidateStringLength<TEntity>(property, value);
            if (error != null) return error;

            return null;
        }

        public static string TryValidateString<TEntity>(string property, object value)
        {
            // An unknown property name or a non-string property gives null, meaning no error. For
            // a string property, value must be a string or null, or the cast throws.
            PropertyInfo propertyInfo = typeof(TEntity).GetProperty(property);
            if (propertyInfo == null)
                return null;

            if (propertyInfo.PropertyType == typeof(string))
                return ValidateString<TEntity>(property, (string)value);

            return null;
        }

        public static object GetPropertyValue<TEntity>(TEntity entity, string property)
        {
            PropertyInfo propertyInfo = typeof(TEntity).GetProperty(property);
            if (propertyInfo == null)
                return null;

            // Returns null both for an unknown property and for a property whose value is null.
            return propertyInfo.GetValue(entity, null);
        }

        private static TAttr GetAttribute<TEntity, TAttr>(string property)
        {
            PropertyInfo propertyInfo = typeof(TEntity).GetProperty(property);
            if (propertyInfo == null)
                return default(TAttr);

            // Reads attributes declared on the property itself, not inherited ones, and uses the
            // first match. It returns the default (null) when none is found.
            object[] attrs = propertyInfo.GetCustomAttributes(typeof(TAttr), false);
            return (TAttr)attrs.FirstOrDefault();
        }
    }
}
