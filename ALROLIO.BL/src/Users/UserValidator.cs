/*
 * Checks user fields one column at a time and uses the user collection passed in to reject
 * nicknames and opening codes that another user already holds. The column name picks a branch.
 * Name columns delegate to the user's detail object, and any branch that does not return early
 * falls through to the common string check at the end.
 */
using System.Collections.Generic;
using System.Linq;
using ALROLIO.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.Dal.Validation;
using ALROLIO.Localization.LocalizationFiles.Validation;

namespace ALROLIO.BL.Users
{
  internal class UserValidator : IEntityValidator<User>, ICommonEntityValidator
  {
    private const int    MaxEKeyNameLength = 16;
    private const int CodeLength = 6;
    private readonly IEnumerable<User> _users;

    public UserValidator(IEnumerable<User> users)
    {
      _users = users;
    }

    /// <summary>
    /// First and last name are held on UserDetail, so their values are taken from there instead of
    /// through the property lookup by column name.
    /// </summary>
    public string ValidateEntity(User entity, string columnName)
    {
      if (columnName == EntityAttributes.User_FirstName)
        return ValidateEntity(entity, columnName, entity.UserDetail.FirstName);

      if (columnName == EntityAttributes.User_LastName)
        return ValidateEntity(entity, columnName, entity.UserDetail.LastName);

      return ValidateEntity(entity, columnName, ValidationHelper.GetPropertyValue(entity, columnName));
    }

    public string ValidateEntity(User entity, string columnName, object value)
    {
      if (columnName == EntityAttributes.User_NickName)
      {
        var stringValue = (string)value;

        var result = ValidationHelper.ValidateString<User>(columnName, stringValue);
        if (result != null)
          return result;

        var userE = _users.FirstOrDefault(u => u != entity && u.NickName == stringValue);
        if (userE != null && userE != entity)
          return ValidationStrings.UserNickNameExistenceError;
      }

      if (columnName == EntityAttributes.User_FirstName)
        return entity.UserDetail.Validate(columnName, value);

      if (columnName == EntityAttributes.User_LastName)
        return entity.UserDetail.Validate(columnName, value);

      if (columnName == EntityAttributes.User_Code)
      {
        var code = (string)value;
        // An empty code means no code and is accepted without the length or uniqueness checks.
        if (string.IsNullOrEmpty(code))
          return null;
        var isSymbols = OpeningCodeConverter.SymbolsToNumbers(code) != null;
        var isDigitCode = OpeningCodeConverter.NumbersToSymbols(code) != null;

        // The code must be accepted by one of the two converters and be exactly six characters
        // long; a five-character code returns UserCodeError formatted with 6.
        if (!(isSymbols || isDigitCode) || code.Length != CodeLength)
          return string.Format(ValidationStrings.UserCodeError, CodeLength);

        // Duplicates are compared in digit form, so a symbol code clashes with a user holding the
        // matching digit code.
        var numCode = isDigitCode ? code : OpeningCodeConverter.SymbolsToNumbers(code);
       
        var userE = _users.FirstOrDefault(u => u != entity && u.NumOpeningCode == numCode);
        if (userE != null && userE != entity)
          return ValidationStrings.UserCodeExistenceError;
      }

      if (columnName == EntityAttributes.User_Description)
      {
        var description = (string) value;
        var result = ValidationHelper.ValidateStringEmpty<User>(columnName, description);
        if (result != null)
          return result;
        // Null skips the length check; a 17-character name fails with the limit 16.
        if (description?.Length > MaxEKeyNameLength)
          return string.Format(ValidationStrings.StringMaxLengthError, MaxEKeyNameLength);
      }

      return ValidationHelper.TryValidateString<User>(columnName, value);
    }

    public string GetError(User entity)
    {
      return null;
    }
  }
}
