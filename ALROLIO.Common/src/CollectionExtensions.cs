using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ALROLIO.Common
{
    /// <summary>
    /// List helpers that the screens call on observable and read-only collections.
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        /// Adds the items one by one, so each raises its own CollectionChanged.
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);
        }

        public static void ForEach<T>(this ObservableCollection<T> collection, Action<T> action)
        {
            foreach (var item in collection)
                action(item);
        }

        /// <summary>
        /// The position of the first item that matches, or -1.
        /// </summary>
        public static int FindIndex<T>(this ReadOnlyCollection<T> collection, Predicate<T> match)
        {
            for (int i = 0; i < collection.Count; i++)
            {
                if (match(collection[i]))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// The item that takes the place of the given one when it is removed: the next item, or the
        /// previous one for the last item; default when the item is alone or not in the list.
        /// </summary>
        public static T GetItemAfterThis<T>(this ObservableCollection<T> collection, T item)
        {
            var index = collection.IndexOf(item);
            if (index < 0)
                return default(T);
            if (index + 1 < collection.Count)
                return collection[index + 1];
            return index > 0 ? collection[index - 1] : default(T);
        }
    }
}
