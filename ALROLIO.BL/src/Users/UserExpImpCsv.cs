/*
 * Exports users to a semicolon-separated file and imports them back, one user per row with fixed
 * columns for first name, last name, timer, access right, opening code and key name. Mode
 * comparisons rely on the enum order, so a higher mode includes every column of the lower ones.
 * Load first checks the whole file with VerifyCsvFile. It then reads each row into a new user,
 * logs cell errors to the caller's list and keeps only rows without errors, while a missing column
 * aborts the import with a BlException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LumenWorks.Framework.IO.Csv;
using ALROLIO.BL.Common;
using ALROLIO.Common.Exceptions;
using ALROLIO.Common.Formats;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Common.Modules.Common;
using ALROLIO.Dal.Entities;
using ALROLIO.Dal.Validation;
using ALROLIO.Localization.LocalizationFiles.UI;

namespace ALROLIO.BL.Users
{
  internal class UserExpImpCsv
  {
    private readonly IEntityFactory _entityFactory;
    private readonly BLCoreFunctionsService _coreFunctions;
    /// <summary>
    /// Column positions are 1-based, as the writer addresses cells; the reader is indexed from 0,
    /// so Load subtracts one.
    /// </summary>
    private const int    FirstNameColumn = 1;
    private const int    LastNameColumn = 2;
    private const int    TimerColumn = 3;
    private const int    AccessRightColumn = 4;
    private const int    CodeColumn = 5;
    private const int    EKeyNameColumn = 6;
    private const int    ColumnsCount = 6;
    private const char   Separator = ';';
    /// <summary>
    /// Maps each access right to its display text; Save writes these texts and Load matches a cell
    /// back by exact equality, so both sides must use the same strings.
    /// </summary>
    private readonly Dictionary<AccessRight, string> _accessRightStrings;
    

    public UserExpImpCsv(BLCoreFunctionsService coreFunctions, IEntityFactory entityFactory)
    {
      _entityFactory = entityFactory;
      _coreFunctions = coreFunctions;
      _accessRightStrings = new Dictionary<AccessRight, string>
      {
          { AccessRight.Admin, UsersViewStrings.AccessRight_Admin },
          { AccessRight.Individual, UsersViewStrings.AccessRight_Individual },
          { AccessRight.No, UsersViewStrings.AccessRight_No },
          { AccessRight.PersonAddit1, UsersViewStrings.AccessRight_PersonAddit1 },
          { AccessRight.PersonAddit2, UsersViewStrings.AccessRight_PersonAddit2 },
          { AccessRight.FsPlus, UsersViewStrings.AccessRight_FsPlus }
      };
    }


    public void Save(string fileName, IEnumerable<User> users, UserExportImportMode mode)
    {
      var csv = new CsvFileWriter();
      var index = 1;
      foreach (var user in users)
      {
        // Every row gets all six cells, blank first, so rows keep the same width when the mode
        // leaves later columns unwritten; code and key name are never written here.
        for (var i = 1; i <= ColumnsCount; i++)
          csv.SetCellValue(index, i, string.Empty);

        csv.SetCellValue(index, FirstNameColumn, user.UserDetail.FirstName);
        csv.SetCellValue(index, LastNameColumn, user.UserDetail.LastName);
        if (mode >= UserExportImportMode.IncludingTimer)
          csv.SetCellValue(index, TimerColumn, user.Timer != null ? user.Timer.Name : string.Empty); // user.Timer can be undefined
        if (mode >= UserExportImportMode.IncludingAccessRights)
          csv.SetCellValue(index, AccessRightColumn, _accessRightStrings[user.AccessRight]);

        index++;
      }

      csv.Save(fileName);
    }


    public IList<User> Load(string fileName, UserExportImportMode mode, IList<CsvImportError> errorsLog)
    {
      // The whole file is read once before any user is created, so a wrong extension or a short
      // row fails before anything is imported.
      VerifyCsvFile(fileName);

      var result = new List<User>();
      // The false argument means there is no header row, so the first line is already a user.
      using (var csv = new CsvReader(new StreamReader(fileName), false, Separator))
      {
        // Missing trailing fields are read as empty strings rather than failing the read.
        csv.MissingFieldAction = MissingFieldAction.ReplaceByEmpty;
        while (csv.ReadNextRecord())
        {
          var user = _coreFunctions.CreateUser();
          var rowErrorsLog = new List<CsvImportError>();

          #region get columns values

          #region First Name
          // A missing column is a file-level fault and aborts the whole import, unlike value
          // errors, which are only logged for the row.
          if (csv.FieldCount < FirstNameColumn)
            throw new BlException(string.Format(UsersViewStrings.UsersCsvImportError_ColumnExistence, UsersViewStrings.DialogImpExpColumnHeader_FirstName));
          user.UserDetail.FirstName = csv[FirstNameColumn - 1];
          var error = user.UserDetail.Validate(EntityAttributes.User_FirstName, user.UserDetail.FirstName);
          if (error != null)
            rowErrorsLog.Add(new CsvImportError(error, (int)csv.CurrentRecordIndex + 1, UsersViewStrings.DialogImpExpColumnHeader_FirstName));
          #endregion

          #region Last Name
          if (csv.FieldCount < LastNameColumn)
            throw new BlException(string.Format(UsersViewStrings.UsersCsvImportError_ColumnExistence, UsersViewStrings.DialogImpExpColumnHeader_LastName));
          user.UserDetail.LastName = csv[LastNameColumn - 1];
          error = user.UserDetail.Validate(EntityAttributes.User_LastName, user.UserDetail.LastName);
          if (error != null)
            rowErrorsLog.Add(new CsvImportError(error, (int)csv.CurrentRecordIndex + 1, UsersViewStrings.DialogImpExpColumnHeader_LastName));
          #endregion

          #region Timer
          if (mode >= UserExportImportMode.IncludingTimer)
          {
            if (csv.FieldCount < TimerColumn)
              throw new BlException(string.Format(UsersViewStrings.UsersCsvImportError_ColumnExistence, UsersViewStrings.DialogImpExpColumnHeader_Timer));

            var timerName = csv[TimerColumn - 1];
            var timer = _coreFunctions.GetUserTimerByName(timerName);
            // A blank timer name is not an error; the user then gets whatever the lookup returned
            // for it.
            if (!string.IsNullOrEmpty(timerName) && timer == null)
              rowErrorsLog.Add(new CsvImportError(string.Format(UsersViewStrings.UsersCsvImportError_TimerExistense, timerName), (int)csv.CurrentRecordIndex + 1, UsersViewStrings.DialogImpExpColumnHeader_Timer));

            user.Timer = timer;
          }
          #endregion
          #region Access Right
          if (mode >= UserExportImportMode.IncludingAccessRights)
          {
            if (csv.FieldCount < AccessRightColumn)
              throw new BlException(string.Format(UsersViewStrings.UsersCsvImportError_ColumnExistence, UsersViewStrings.DialogImpExpColumnHeader_AccessRight));
            var accessRightName = csv[AccessRightColumn - 1];
            // When nothing matches, the error is set and the default access right is returned, and
            // the row is then dropped below.
            user.AccessRight = GetAccessRightByName(accessRightName, out error);
            if (error != null)
              rowErrorsLog.Add(new CsvImportError(error, (int)csv.CurrentRecordIndex + 1, UsersViewStrings.DialogImpExpColumnHeader_AccessRight));
          }
          #endregion
          #region Code
          if (mode >= UserExportImportMode.IncludingCode)
          {
            if (csv.FieldCount < CodeColumn)
              throw new BlException(string.Format(UsersViewStrings.UsersCsvImportError_ColumnExistence, UsersViewStrings.DialogImpExpColumnHeader_Code));
            var code = csv[CodeColumn-1];
            // The code is validated against the existing users and the rows taken before.
            error = user.Validate(EntityAttributes.User_Code, code) ?? new UserValidator(result).ValidateEntity(user, EntityAttributes.User_Code, code);
            if (error != null)
              rowErrorsLog.Add(new CsvImportError(error, (int)csv.CurrentRecordIndex + 1, UsersViewStrings.DialogImpExpColumnHeader_Code));
            // The code is stored as read even when it failed validation; a failing row is
            // discarded below.
            user.NumOpeningCode = code;
          }
          #endregion
          #region FSE + / E-key name
          if (mode >= UserExportImportMode.IncludingKeyName)
          {
            if (csv.FieldCount < EKeyNameColumn)
              throw new BlException(string.Format(UsersViewStrings.UsersCsvImportError_ColumnExistence, UsersViewStrings.DialogImpExpColumnHeader_EKeyName));
            user.Description = csv[EKeyNameColumn - 1];
            error = user.Validate(EntityAttributes.User_Description, user.Description);
            if (error != null)
              rowErrorsLog.Add(new CsvImportError(error, (int)csv.CurrentRecordIndex + 1, UsersViewStrings.DialogImpExpColumnHeader_EKeyName));
          }
          #endregion

          #endregion

          #region add row to the result
          // A row with any error adds all its errors to the caller's log and adds no user, so
          // later code checks only see rows that were accepted.
          if (rowErrorsLog.Count > 0)
          {
            foreach (var csvImportError in rowErrorsLog)
              errorsLog.Add(csvImportError);
            continue;
          }

          result.Add(user);
          #endregion
        }
      }

      return result;
    }


    private AccessRight GetAccessRightByName(string name, out string error)
    {
      // Reverse lookup over the display texts; the query is deferred and runs again for Count and
      // for SingleOrDefault.
      var accessRights = from r in _accessRightStrings
        where r.Value == name
        select r.Key;

      error = null;
      if (accessRights.Count() == 0)
        error = string.Format(Localization.LocalizationFiles.Validation.ValidationStrings.AccessRightNameError, name);

      // Returns the default AccessRight value when nothing matches; SingleOrDefault throws if two
      // rights share a text.
      return accessRights.SingleOrDefault();
    }


    private void VerifyCsvFile(string fileName)
    {
      // The comparison is exact, so "users.csv" passes while "USERS.CSV" is rejected.
      if (Path.GetExtension(fileName) != ".csv")
        throw new BlException(UsersViewStrings.ErrImportUsersData_IncorrectExtension);

      try
      {
        using (var csv = new CsvReader(new StreamReader(fileName), false, Separator))
        {
          csv.MissingFieldAction = MissingFieldAction.ReplaceByEmpty;
          while (csv.ReadNextRecord())
          {
            // Any record with fewer than six fields makes the file invalid, whatever the mode.
            if (csv.FieldCount < ColumnsCount)
              throw new BlException(UsersViewStrings.ErrImportUsersData_IncorrectFile);
          }
        }
      }
      catch (BlException)
      {
        // Already carries a specific message, so it is rethrown unchanged instead of being wrapped
        // below.
        throw;
      }
      catch (Exception exc)
      {
        // Any other read failure, such as an I/O or parse error, becomes the generic
        // incorrect-file error, with the cause kept as the inner exception.
        throw new BlException(UsersViewStrings.ErrImportUsersData_IncorrectFile, exc);
      }
    }
  }
}
