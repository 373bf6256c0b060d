using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ALROLIO.Common.Collections
{
    /// <summary>
    /// An ObservableCollection that takes many items at once and then raises one Reset instead
    /// of one notification per item.
    /// </summary>
    public class RangedObservableCollection<T> : ObservableCollection<T>
    {
        public RangedObservableCollection()
        {
        }

        public RangedObservableCollection(IEnumerable<T> items)
            : base(items)
        {
        }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
                Items.Add(item);
            RaiseReset();
        }

        /// <summary>
        /// Replaces all items with the given ones.
        /// </summary>
        public void ReplaceAllRange(IEnumerable<T> items)
        {
            Items.Clear();
            foreach (var item in items)
                Items.Add(item);
            RaiseReset();
        }

        private void RaiseReset()
        {
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
