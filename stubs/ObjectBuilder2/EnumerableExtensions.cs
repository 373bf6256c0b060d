// Stand-in for the ForEach extension method of Microsoft.Practices.ObjectBuilder2 (shipped with
// Unity 2-4, not part of the served Unity 5). Only the one method the project calls.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.ObjectBuilder2
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs action on each item of the sequence, in order.
        /// </summary>
        public static void ForEach<TItem>(this IEnumerable<TItem> sequence, Action<TItem> action)
        {
            foreach (var item in sequence)
            {
                action(item);
            }
        }
    }
}
