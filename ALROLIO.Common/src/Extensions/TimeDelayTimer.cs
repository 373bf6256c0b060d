using System;
using System.Threading;

namespace ALROLIO.Common.Extensions
{
    /// <summary>
    /// Waits on the calling thread until a point in time, reporting the time left at each tick.
    /// Another thread can end the wait early with Break.
    /// </summary>
    public class TimeDelayTimer
    {
        private readonly ManualResetEvent _breakEvent = new ManualResetEvent(false);

        /// <summary>
        /// Blocks until <paramref name="until"/> or until Break is called; onTick gets the time
        /// left first at once and then after each tick.
        /// </summary>
        public void Start(DateTime until, TimeSpan tick, Action<TimeSpan> onTick)
        {
            _breakEvent.Reset();
            while (true)
            {
                var left = until - DateTime.Now;
                if (left <= TimeSpan.Zero)
                    return;
                onTick(left);
                if (_breakEvent.WaitOne(left < tick ? left : tick))
                    return;
            }
        }

        public void Break()
        {
            _breakEvent.Set();
        }
    }
}
