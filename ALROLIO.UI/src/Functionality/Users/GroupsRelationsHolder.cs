/*
 * Relation data holder bound to one group, which the constructor requires to be non-null; Name
 * reads through to that group's name.
 */
using System;
using ALROLIO.Dal.Entities;
using ALROLIO.UI.Functionality.Common.UserGroupLockRelations;

namespace ALROLIO.UI.Functionality.Users
{
    public class GroupsRelationsHolder : RelationDataHolder
    {
        public GroupsRelationsHolder(Group group)
            : base()
        {
            if (group == null)
                throw new ArgumentNullException("group");

            Group = group;
        }
        public Group Group { get; private set; }
        public string Name { get { return Group.Name; } }
    }
}
