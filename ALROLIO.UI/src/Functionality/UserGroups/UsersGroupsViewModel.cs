/*
 * Shows user-to-group relations as an editable grid, either with users as rows and groups as
 * columns or with the two swapped, through the RelationsViewModel hooks. Each cell reads its value
 * from LocksDataService, together with a validator that returns the validation message or null.
 * Cell edits are written back through SetUserToGroupRelation. The grid shows only the current page
 * of users, while the CSV export covers all users. Save commits LocksDataService and is enabled
 * only while user-group relations have unsaved changes.
 */
using ALROLIO.UI.Functionality.Common.UserGroupLockRelations;
using ALROLIO.Common.ExceptionHandling;
using ALROLIO.Common.Modules.BlServices;
using ALROLIO.Dal.Entities;
using ALROLIO.UI.Common;
using ALROLIO.UI.Functionality.Users;
using System;
using System.Linq;
using static ALROLIO.Localization.LocalizationFiles.UI.UsersViewStrings;
using System.Windows.Controls;

namespace ALROLIO.UI.Functionality.UserGroups
{
    public class UsersGroupsViewModel : RelationsViewModel
    {
        /// <summary>
        /// True once the user count reaches the page size; with a page size of 50, exactly 50 users
        /// already shows the pager.
        /// </summary>
        public bool RelatedSourcePagerIsVisible => UserDataService.Users.Count() >= MaxDisplayedRelatedRows;

        /// <summary>
        /// The rows of one page: the users are paged by the settings' page size.
        /// </summary>
        private int MaxDisplayedRelatedRows => SettingsDataService.PageSize;

        public override Control RegisterButtonsControl()
        {
            return new UsersGroupsViewButtonsControl();
        }

        private RelationEditValue GetUserToGroupRelation(User user, Group group)
        {
            // The validator closure captures this user and group, so each cell checks its own
            // pair.
            return new RelationEditValue(LocksDataService.GetUserToGroupRelations(user, group), v => Validate(user, group, v));
        }

        /// <summary>
        /// Returns null when the value is valid and the message of a ValidationException otherwise;
        /// any other exception propagates.
        /// </summary>
        private string Validate(User user, Group group, UserToGroupRelationTypes value)
        {
            try
            {
                LocksDataService.ValidateUserToGroupRelations(user, group, value);
            } catch (ValidationException vex)
            {
                return vex.Message;
            }
            return null;
        }

        private void SetUserToGroupRelation(User user, Group group, RelationEditValue value)
        {
            try
            {
                LocksDataService.SetUserToGroupRelations(user, group, value.Value);
            }
            catch (ValidationException)
            {
                // Validation failures go back to the caller, while other errors are reported to
                // the user and swallowed here.
                throw;
            }
            catch (Exception ex)
            {
                ExceptionHelper.HandleUiNotify(ex);
            }
        }

        protected override RelationsDataSourceData BuildNormalDataSource()
        {
            return new UserGroupRelationsDataSourceBuilder<UserRelationsHolder, Group>()
                .Rows(
                    PagedUsersSource.CurrentUsers.Select(u=> new UserRelationsHolder(u.User)),
                    EntityAttributes.User_DisplayName,
                    UserDisplayNameGridHeader)
                .Columns(
                    LocksDataService.Groups,
                    col => col.Name,
                    GroupNameHeader)
                .Get((m, g) => GetUserToGroupRelation(m.User, g))
                .Set((m, g, t) => SetUserToGroupRelation(m.User, g, t))
                .Build();
        }

        protected override RelationsDataSourceData BuildInvertedDataSource()
        {
            // Rows are all groups and columns are the current page of users; the lambdas swap
            // their arguments so relations are always looked up as user, group.
            return new UserGroupRelationsDataSourceBuilder<GroupsRelationsHolder, UserViewModel>()
                .Rows(
                    LocksDataService.Groups.Select(g=>new GroupsRelationsHolder(g)),
                    EntityAttributes.Group_Name,
                    GroupNameHeader)
                .Columns(
                    PagedUsersSource.CurrentUsers,
                    col => col.User.DisplayName,
                    UserDisplayNameGridHeader)
                .Get((m, u) => GetUserToGroupRelation(u.User, m.Group))
                .Set((m, u, t) => SetUserToGroupRelation(u.User, m.Group, t))
                .Build();
        }

        protected override void CsvPrintExecute()
        {
            // Exports every user from UserDataService, not just the current page, laid out to
            // match the current view.
            CsvPrintHelper.ExecuteFileDialog(UserToGroup_CsvPrintDataFileName, UserToGroup_CsvPrintSuccessMessage, UINotificationsService, 
                file => { new CsvUserToGroupPrinter
                {
                    Users = UserDataService.Users,
                    Groups = LocksDataService.Groups.ToList(),
                    IsInvertedView = InvertedView,
                    GetUserToGroupRelationTypes = (u, g) => GetUserToGroupRelation(u, g).Value
                }
                .PrintToFile(file);});
        }


        protected override void SaveExecute()
        {
            LocksDataService.SaveChanges();
        }

        protected override bool SaveCanExecute()
        {
            return LocksDataService.UserGroupRelationsHaveChanges;
        }

    }
}
