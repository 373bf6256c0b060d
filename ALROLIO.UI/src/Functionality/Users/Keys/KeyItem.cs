/*
 * One key dialog field: caption, bound property name, input mask.
 */
namespace ALROLIO.UI.Functionality.Users.Keys
{
    public class KeyItem
    {
        public string Label { get; set; }
        public string RawProperty { get; set; }
        public string Pattern { get; set; }
    }
}
