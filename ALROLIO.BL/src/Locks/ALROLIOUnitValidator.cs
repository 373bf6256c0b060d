/*
 * Exposes the base serial-number checks for ALROLIOUnit through the public validator interfaces by
 * forwarding both ValidateEntity overloads unchanged.
 */
namespace ALROLIO.BL.Locks
{
    using ALROLIO.Dal.Entities;
    using ALROLIO.Dal.Validation;

    internal class ALROLIOUnitValidator : ALROLIOUnitBaseValidator<ALROLIOUnit>, IEntityValidator<ALROLIOUnit>, ICommonEntityValidator
    {
        public string ValidateEntity(ALROLIOUnit entity, string columnName)
        {
            return base.validateEntity(entity, columnName);
        }

        public string ValidateEntity(ALROLIOUnit entity, string columnName, object value)
        {
            return base.validateEntity(entity, columnName, value);
        }

        /// <summary>
        /// No whole-entity error is ever reported for a unit, so only the per-column checks apply.
        /// </summary>
        public string GetError(ALROLIOUnit entity)
        {
            return null;
        }
    }
}
