/*
 * Links a user to a group as an ordered entity, with both foreign keys nullable. The relation
 * flags are stored as a plain int column, and RelationTypes is an unmapped typed view over that
 * column.
 */
using ALROLIO.Common;
using ALROLIO.Dal.Common;

namespace ALROLIO.Dal.Entities
{
	public class UserGroup : OrderedEntity<UserGroup>
    {
        public virtual int UserGroupId { get; set; }
 
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey(nameof(User))]
		public virtual int? UserId { get; set; }

        public virtual User User { get; set; }

		[System.ComponentModel.DataAnnotations.Schema.ForeignKey(nameof(Group))]
		public virtual int? GroupId { get; set; }

		public virtual Group Group { get; set; }

        public virtual int RelationType_DB { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public virtual UserToGroupRelationTypes RelationTypes
        {
            // The cast has no range check, so any stored int round-trips unchanged.
            get => (UserToGroupRelationTypes)RelationType_DB;
            set => RelationType_DB = (int)value;
        }

		protected UserGroup() { }
	}
}
