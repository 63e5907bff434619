using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace TelleBex.Models
{
    /// <summary>
    /// After each add, replace or move, reorders itself by SortingSelector. A removal cannot break
    /// an order that is already sorted.
    /// </summary>
    public class SortableObservableCollection<T> : ObservableCollection<T>
    {
        public Func<T, object> SortingSelector { get; set; }
        public bool Descending { get; set; }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);

            // Sometimes the event happens before the delegate is assigned, ignore when that happens
            if (SortingSelector == null || e.Action == NotifyCollectionChangedAction.Remove ||
                e.Action == NotifyCollectionChangedAction.Reset)
                return;

            // Each item is paired with its current index so the sorted order can be compared
            // against actual positions.
            var query = this.Select((item, index) => (Item: item, Index: index));

            // this is where you can change the sort criteria, ThenBy, etc.
            query = Descending ? query.OrderByDescending(tuple => SortingSelector(tuple.Item)) : query.OrderBy(tuple => SortingSelector(tuple.Item)); 

            // Only the first misplaced item is moved; the resulting Move notification continues the sort
            foreach (var o in query.Select((tuple, index) => (tuple.Item, tuple.Index, NewIndex: index)).Where(o => o.Index != o.NewIndex))
            {
                // Move raises another Move notification that re-enters this method, so one
                // misplaced item is fixed per pass. OrderBy is stable, which means equal keys
                // never swap and the recursion ends.
                this.Move(o.Index, o.NewIndex);
                break;
            }
        }
    }
}
