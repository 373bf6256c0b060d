/*
 * Exposes a read-only integer Id for entities identified by number.
 */
namespace ALROLIO.Dal.Common
{
    public interface IIdentity
    {
        int Id { get; }

    }
}
