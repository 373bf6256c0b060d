/*
 * Timer contract: a name, an interval type and a guest-timer flag.
 */
namespace ALROLIO.Dal.Entities
{
    public interface ITimer
    {
        string Name { get; set; }
        IntervalTimerType TimerType { get; set; }
        bool IsGuestTimer { get; set; }
    }
}
