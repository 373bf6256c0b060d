using ALROLIO.UI.Functionality.Common.UserGroupLockRelations;

namespace ALROLIO.UI.Functionality.UserGroups
{
    /// <summary>
    /// The user-to-group relations screen. The relations grid of RelationsView shows whatever the
    /// UsersGroupsViewModel builds, so the view adds nothing of its own.
    /// </summary>
    public class UsersGroupsView : RelationsView
    {
    }
}
