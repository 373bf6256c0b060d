/*
 * Defines a shared string constant naming the buttons control region.
 */
namespace ALROLIO.Constants
{
    public class CCompositeApp
    {
        public const string ButtonsControlRegion = "ButtonsControlRegion";
    }
}
