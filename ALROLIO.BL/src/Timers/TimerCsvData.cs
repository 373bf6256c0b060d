/*
 * Plain data holder for one timer row, exposed through the ITimer properties.
 */
using ALROLIO.Dal.Entities;

namespace ALROLIO.BL.Timers
{
  internal class TimerCsvData : ITimer
  {
    #region ITimer implementation
    public string Name { get; set; }
    public IntervalTimerType TimerType { get; set; }
    public bool IsGuestTimer { get; set; }
    #endregion
  }
}
