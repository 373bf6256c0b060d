/*
 * Plain data holder for a group: old id, name, hidden flag and sort order.
 */
namespace ALROLIO.Migration.Data.Dto
{
    internal class GroupDto
    {
        public int OldId { get; set; }
        public string Name { get; set; }
        public bool Hidden { get; set; }
        public long Order { get; set; }
    }
}
