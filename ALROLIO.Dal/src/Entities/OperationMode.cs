/*
 * Two modes with implicit values: Object is 0 and Hotel is 1.
 */
namespace ALROLIO.Dal.Entities
{
    public enum OperationMode
    {
        Object,
        Hotel
    }
}
