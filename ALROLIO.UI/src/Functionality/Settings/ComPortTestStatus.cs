/*
 * Four COM port test states, from no test through required to a result.
 */
namespace ALROLIO.UI.Functionality.Settings
{
    public enum ComPortTestStatus
    {
        None,
        TestRequired,
        Ok,
        Error
    }
}
