/*
 * Kinds of change. Numbering starts at 1, so Modified is 2 and Deleted is 3.
 */
namespace ALROLIO.Dal.Entities
{
    /// <summary>Типы изменений</summary>
    public enum DeltaChangeType
    {
        Added = 1,
        Modified,
        Deleted
    }
}
