/*
 * Both grid data sources are built with the same builder. Rows come from the current page of users
 * or from all locks, and columns come from the other set. Every cell's Get and Set go through
 * GetUserToLockRelation and SetUserToLockRelation, which call the locks data service with the user
 * first and the lock second. Each cell value carries a validator that asks the service and turns a
 * ValidationException into a message. CSV export writes all users in the current orientation, not
 * just the page. Saving and the save command's state both rest on the locks data service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ALROLIO.Common.ExceptionHandling;
using ALROLIO.Common.Formats;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal.Entities;
using ALROLIO.Localization.LocalizationFiles.UI;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Common.UserGroupLockRelations;
using ALROLIO.UI.Functionality.Users;

namespace ALROLIO.UI.Functionality.UserLocks
{
    /// <summary>
    /// Grid of user-to-lock relations. In the normal view, users on the current page are rows and
    /// locks are columns. The inverted view swaps them. A cell holds every relation type the user
    /// has on the lock, through a group or directly; an edit is stored as the direct relation.
    /// </summary>
    public class UsersLocksViewModel : RelationsViewModel
    {
        public override Control RegisterButtonsControl()
        {
            return new UsersLocksViewButtonsControl();
        }

        private RelationEditValue GetUserToLockRelation(User user, Lock lk)
        {
            // The validator closes over this user and lock, so a later edit of the cell is checked
            // against the same pair.
            return new RelationEditValue(LocksDataService.GetAllUserToLockRelations(user, lk), v => Validate(user, lk, v));
        }

        /// <summary>
        /// Returns null when the service accepts the value, otherwise the validation message to
        /// show.
        /// </summary>
        private string Validate(User user, Lock lk, UserToGroupRelationTypes value)
        {
            // The service signals a rejected value by throwing ValidationException; any other
            // exception passes on to the caller.
            try
            {
                LocksDataService.ValidateAllUserToLockRelations(user, lk, value);
            }
            catch (ValidationException vex)
            {
                return vex.Message;
            }
            return null;
        }

        private void SetUserToLockRelation(User user, Lock lk, RelationEditValue value)
        {
            try
            {
                LocksDataService.SetAllUserToLockRelations(user, lk, value.Value);
            }
            catch (ValidationException)
            {
                // A ValidationException is rethrown unchanged so the caller sees it; other
                // exceptions are reported to the user here and go no further.
                throw;
            }
            catch (Exception ex)
            {
                ExceptionHelper.HandleUiNotify(ex);
            }
        }

        protected override RelationsDataSourceData BuildNormalDataSource()
        {
            // One row per user on the current page, one column per lock; the cell delegates take
            // the row holder's user and the column's lock.
            return new UserGroupRelationsDataSourceBuilder<UserRelationsHolder, Lock>()
                .Rows(
                    PagedUsersSource.CurrentUsers.Select(u => new UserRelationsHolder(u.User)),
                    EntityAttributes.User_DisplayName,
                    UserLocksViewStrings.UserNameColumnHeader)
                .Columns(
                    LocksDataService.Locks,
                    col => col.Name,
                    LocksViewStrings.LockNameAttributeCaption)
                .Get((m, lk) => GetUserToLockRelation(m.User, lk))
                .Set((m, lk, t) => SetUserToLockRelation(m.User, lk, t))
                .Build();
        }

        /// <summary>
        /// Rows and columns are swapped, but Get and Set still pass the user first and the lock
        /// second.
        /// </summary>
        protected override RelationsDataSourceData BuildInvertedDataSource()
        {
            // The rows here list every lock, while the columns hold only the current page of
            // users.
            return new UserGroupRelationsDataSourceBuilder<LockRelationsHolder, UserViewModel>()
                .Rows(
                    LocksDataService.Locks.Select(lk => new LockRelationsHolder(lk)),
                    EntityAttributes.Lock_LockName,
                    LocksViewStrings.LockNameAttributeCaption)
                .Columns(
                    PagedUsersSource.CurrentUsers,
                    col => col.User.DisplayName,
                    UserLocksViewStrings.UserNameColumnHeader)
                .Get((m, u) => GetUserToLockRelation(u.User, m.Lock))
                .Set((m, u, t) => SetUserToLockRelation(u.User, m.Lock, t))
                .Build();
        }

        protected override void CsvPrintExecute()
        {
            // The export reads UserDataService.Users, which means every user rather than the
            // current page, together with all locks.
            CsvPrintHelper.ExecuteFileDialog(UserLocksViewStrings.CsvPrintDataFileName, UserLocksViewStrings.CsvPrintSuccessMessage, UINotificationsService,
                file => CsvFileWriter.SetFileCells(file, MakeCsvData(UserDataService.Users.ToList(), LocksDataService.Locks.ToList())));
        }

        private string[,] MakeCsvData(IList<User> users, IList<Lock> locks)
        {
            // Example: 3 users and 2 locks give 3 user rows by 2 lock columns here, and 2 by 3 in
            // the inverted branch; each cell joins short captions with commas.
            if (InvertedView == false)
            {
                return CsvPrintHelper.MakeCsvData(
                    CsvPrintHelper.MakeSplitHeader(UserLocksViewStrings.UserNameColumnHeader, LocksViewStrings.LockNameAttributeCaption),
                    getRowCount: () => users.Count,
                    getColCount: () => locks.Count,
                    getRowHeader: row => users[row].DisplayName,
                    getColHeader: col => locks[col].Name,
                    getCell: (row, col) => LocksDataService.GetAllUserToLockRelations(users[row], locks[col]).ToShortCaptions(","));
            }
            // Rows index locks and columns index users, so the cell call swaps the indices back to
            // user first, lock second.
            return CsvPrintHelper.MakeCsvData(
                CsvPrintHelper.MakeSplitHeader(LocksViewStrings.LockNameAttributeCaption, UserLocksViewStrings.UserNameColumnHeader),
                getRowCount: () => locks.Count,
                getColCount: () => users.Count,
                getRowHeader: row => locks[row].Name,
                getColHeader: col => users[col].DisplayName,
                getCell: (row, col) => LocksDataService.GetAllUserToLockRelations(users[col], locks[row]).ToShortCaptions(","));
        }

        protected override void SaveExecute()
        {
            // Only the locks data service is saved, since it tracks the relation changes.
            LocksDataService.SaveChanges();
        }

        protected override bool SaveCanExecute()
        {
            // The save command is enabled only while user-to-lock relations have unsaved changes.
            return LocksDataService.UserLockRelationsHaveChanges;
        }
    }
}
