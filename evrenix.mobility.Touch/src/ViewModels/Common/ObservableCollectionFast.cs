/*
 * AddRange and Sort write to the inner Items list, which skips the per-item events, and announce
 * the change only through NotifyReset; Exists and GetRange only read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Common
{
    /// <summary>
    /// ObservableCollection that adds or reorders many items with a single Reset notification,
    /// so a bound list redraws once instead of once per item.
    /// </summary>
    public class ObservableCollectionFast<T> : ObservableCollection<T>
    {
        public ObservableCollectionFast() : base()
        {
        }

        public ObservableCollectionFast(IEnumerable<T> collection) : base(collection ?? Enumerable.Empty<T>())
        {
        }

        public void AddRange(IEnumerable<T> items)
        {
            if (items == null)
                return;

            CheckReentrancy();
            bool added = false;
            foreach (T item in items)
            {
                Items.Add(item);
                added = true;
            }

            // An empty or null sequence raises no notification at all.
            if (added)
                NotifyReset();
        }

        public void Sort()
        {
            Sort(Comparer<T>.Default.Compare);
        }

        public void Sort(Comparison<T> comparison)
        {
            CheckReentrancy();
            List<T> sorted = Items.ToList();
            // List.Sort is not stable, so items that compare equal may change places.
            sorted.Sort(comparison);
            Items.Clear();
            foreach (T item in sorted)
                Items.Add(item);
            NotifyReset();
        }

        public bool Exists(Predicate<T> match)
        {
            return Items.Any(item => match(item));
        }

        public List<T> GetRange(int index, int count)
        {
            // Out-of-range input gives a short or empty list instead of an exception: index 5 and
            // count 3 on six items return one item.
            return Items.Skip(index).Take(count).ToList();
        }

        private void NotifyReset()
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            // Count and the indexer are announced along with the Reset, since both may have
            // changed.
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
