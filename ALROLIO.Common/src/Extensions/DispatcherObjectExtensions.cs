using System;
using System.Windows.Threading;

namespace ALROLIO.Common.Extensions
{
    public static class DispatcherObjectExtensions
    {
        /// <summary>
        /// Queues the action on the object's UI thread and returns at once, so worker threads can
        /// update windows and controls.
        /// </summary>
        public static void RunAsynch(this DispatcherObject target, Action action)
        {
            target.Dispatcher.BeginInvoke(action);
        }
    }
}
