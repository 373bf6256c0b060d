/*
 * Ordered group entity with a name, a hidden flag, its user links and its locks; StringLength
 * requires a non-null name to have 4 to 50 characters.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using ALROLIO.Dal.Common;

namespace ALROLIO.Dal.Entities
{
	public class Group : OrderedEntity<Group>
	{
		public int GroupId { get; set; }

		[StringLength(50, MinimumLength = 4)]
		public virtual string Name { get; set; }

		public virtual bool Hidden { get; set; }

		public virtual IList<UserGroup> GroupUsers { get; set; }

		public virtual IList<Lock> Locks { get; set; }

		protected Group()
		{
		}
	}
}
