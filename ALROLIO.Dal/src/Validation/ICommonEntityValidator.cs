/*
 * Empty marker interface. IEntityBase.Validator holds any validator through it.
 */
namespace ALROLIO.Dal.Validation
{
    public interface ICommonEntityValidator
    {
    }
}
