/*
 * Carries a message and a float percentage to PercentageWithMessageCallback.
 */
namespace ALROLIO.Common.Modules.BlServices
{
    public class TransmissionStateArg
    {
        public string Message { get; set; }
        public float Percentage { get; set; }
    }
}
