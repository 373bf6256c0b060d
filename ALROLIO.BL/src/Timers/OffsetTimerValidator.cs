/*
 * Validates offset timer fields one column at a time against a shared collection of timers. A name
 * must pass the common string rules and must not already belong to another timer in that
 * collection.
 */
using System.Collections.Generic;
using System.Linq;
using ALROLIO.Dal.Entities;
using ALROLIO.Dal.Validation;
using ALROLIO.Localization.LocalizationFiles.Validation;

namespace ALROLIO.BL.Timers
{
  internal class OffsetTimerValidator : IEntityValidator<OffsetTimer>, ICommonEntityValidator
  {
    private readonly IEnumerable<OffsetTimer> _offsetTimers;
    
    public OffsetTimerValidator(IEnumerable<OffsetTimer> offsetTimers)
    {
      _offsetTimers = offsetTimers;
    }


    public string GetError(OffsetTimer entity)
    {
      return null;
    }
    
    
    /// <summary>
    /// Reads the current property value by column name, then runs the same checks as the overload
    /// that takes the value.
    /// </summary>
    public string ValidateEntity(OffsetTimer entity, string columnName)
    {
      return ValidateEntity(entity, columnName, ValidationHelper.GetPropertyValue(entity, columnName));
    }
    
    
    public string ValidateEntity(OffsetTimer entity, string columnName, object value)
    {
      if (columnName == EntityAttributes.OffsetTimer_Name)
      {
        var stringValue = (string) value;

        var result = ValidationHelper.ValidateString<OffsetTimer>(columnName, stringValue);
        if (result != null)
          return result;

        // Uniqueness uses reference inequality, so the timer being edited never clashes with its
        // own name.
        var timerE = _offsetTimers.FirstOrDefault(t => t != entity && t.Name == stringValue);
        if (timerE != null && timerE != entity)
          return ValidationStrings.OffsetTimerNameExistenceError;
      }
      
      return ValidationHelper.TryValidateString<OffsetTimer>(columnName, value);
    }
  }
}
