namespace ALROLIO.Migration.Data.Dto
{
    /// <summary>
    /// Links an optional old group id to an optional old user id, with a relation type and an
    /// order.
    /// </summary>
    internal class UserGroupDto
    {
        public int? OldGroupId { get; set; }
        public int? OldUserId { get; set; }
        public int RelationTypeDb { get; set; }        
        public long Order { get; set; }
    }
}
