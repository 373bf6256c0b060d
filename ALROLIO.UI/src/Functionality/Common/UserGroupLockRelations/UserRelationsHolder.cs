/*
 * A relation row for one user, which must not be null; its display name is read from that user.
 */
using System;
using ALROLIO.Dal.Entities;

namespace ALROLIO.UI.Functionality.Common.UserGroupLockRelations
{
	public class UserRelationsHolder : RelationDataHolder
	{
		public UserRelationsHolder(User user)
		{
			if (user == null)
			{
				throw new ArgumentNullException("user");
			}
			User = user;
		}

		public User User { get; private set; }
		
		public string DisplayName
		{
			get { return User.DisplayName; }
		}
	}
}
