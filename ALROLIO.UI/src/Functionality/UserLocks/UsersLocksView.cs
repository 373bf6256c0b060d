using ALROLIO.UI.Functionality.Common.UserGroupLockRelations;

namespace ALROLIO.UI.Functionality.UserLocks
{
    /// <summary>
    /// The user-to-lock relations screen. The relations grid of RelationsView shows whatever the
    /// UsersLocksViewModel builds, so the view adds nothing of its own.
    /// </summary>
    public class UsersLocksView : RelationsView
    {
    }
}
