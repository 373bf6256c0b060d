
/*
 * Declares an empty class with no members or behavior.
 */
namespace ALROLIO.UI.Common
{
    public class ViewModelClosingIndicatorType
    {
    }
}
