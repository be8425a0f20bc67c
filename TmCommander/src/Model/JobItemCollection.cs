/*
 * A BindingList of job items that bound grids can sort. Sorting reorders the underlying positions
 * in place and records the sort property and direction, so bound controls can query the sort state
 * and redraw.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TmCommander.Model {
    public class JobItemCollection : BindingList<JobItem> {

        #region sorting

        bool mIsSorted = false;
        PropertyDescriptor mSort_PropertyDescriptor = null;
        ListSortDirection mSort_Direction = ListSortDirection.Ascending;

        protected override bool SupportsSortingCore {
            get { return true; }
        }

        /// <summary>
        /// Copies and reverses the items, sorts the copy with JobItem's comparer, then writes each
        /// item back by index. SetItem raises a change event per position, and the final Reset
        /// tells bound controls to refresh as a whole.
        /// </summary>
        protected override void ApplySortCore(PropertyDescriptor pProp, ListSortDirection pDirection) {
            List<JobItem> lItems = new List<JobItem>(this.Items);
            lItems.Reverse();
            lItems.Sort(JobItem.GetComparer(pProp, pDirection));
            for (int i = 0; i < this.Count; i++) {
                this.SetItem(i, lItems[i]);
            }
            mIsSorted = true;
            mSort_PropertyDescriptor = pProp;
            mSort_Direction = pDirection;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, pProp));
        }

        protected override bool IsSortedCore {
            get { return mIsSorted; }
        }
        /// <summary>
        /// Clears only the flag; the items keep their sorted order.
        /// </summary>
        protected override void RemoveSortCore() {
            mIsSorted = false;
        }

        protected override ListSortDirection SortDirectionCore {
            get { return mSort_Direction; }
        }

        protected override PropertyDescriptor SortPropertyCore {
            get { return mSort_PropertyDescriptor; }
        }

        #endregion
    }
}
