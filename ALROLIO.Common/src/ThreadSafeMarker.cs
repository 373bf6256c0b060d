using System.Threading;

namespace ALROLIO.Common
{
    /// <summary>
    /// A flag that one thread sets or resets and others read (e.g. "cancel requested").
    /// </summary>
    public class ThreadSafeMarker
    {
        private int _value;

        public bool IsSet()
        {
            return Volatile.Read(ref _value) != 0;
        }

        public void Set()
        {
            Interlocked.Exchange(ref _value, 1);
        }

        public void Reset()
        {
            Interlocked.Exchange(ref _value, 0);
        }
    }
}
