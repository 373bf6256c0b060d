/*
 * Extends IEntityBase with a settable long Order value.
 */
namespace ALROLIO.Dal.Common
{
    public interface IOrderedEntity : IEntityBase
    {
        long Order { get; set; }
    }
}
