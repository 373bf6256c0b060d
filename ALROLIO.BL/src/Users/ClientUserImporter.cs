using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ALROLIO.Common.Application;
using ALROLIO.Dal;
using ALROLIO.Dal.Entities;
using ALROLIO.Dal.Helpers;
using ALROLIO.Versioning;

namespace ALROLIO.BL.Users
{
    /// <summary>
    /// Imports users from another client project.
    /// </summary>
    internal class ClientUserImporter
    {
        /// <summary>
        /// Gets users for another client id project.
        /// All nullable properties should be included in query.
        /// </summary>
        /// <param name="clientConnection">Source client project settings.</param>
        /// <param name="versionStrategy">Version strategy for the source project.</param>
        /// <param name="parentContext">Parent crrent project context.</param>
        /// <returns>Imported users.</returns>
        public IList<User> ImportUsersFromAnotherClient(IConnectionSettings clientConnection, IVersionStrategy versionStrategy, AlrolioContext parentContext)
        {
            // The source context is disposed when the method returns, so the returned users are
            // detached, and related data is limited to what the query loaded.
            using (var sourceContext = new AlrolioContext(clientConnection, versionStrategy, false))
            {
                // AsNoTracking keeps the source context from tracking the users, so they can be
                // attached to the parent context; only UserDetail is included.
                var users = sourceContext.Users.Include(u => u.UserDetail)
                    .AsNoTracking()
                    .ToList();

                foreach (var user in users)
                {
                    // Override imported user's properties.
                    user.TimerId = null;
                    // Timer and group references belong to the source project and are cleared so
                    // they are not carried into the current project.
                    user.UserGroups = new List<UserGroup>();

                    // Entity validators are re-targeted to the parent context because the users
                    // will be validated and saved there.
                    parentContext.UpdateEntityValidator(user);
                    parentContext.UpdateEntityValidator(user.UserDetail);
                }

                return users;
            }
        }
    }
}
