/*
 * A BindingList of restriction items that can be sorted in place for bound grids while keeping a
 * separate snapshot of the load order. Complete must be called after the list is filled;
 * OrderedList then keeps that order regardless of later sorting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TmCommander.Model {
    public class RestrItemCollection : BindingList<RestrItem> {
        /// <summary>
        /// Null until Complete runs.
        /// </summary>
        List<RestrItem> mOrderedList;
        internal void Complete() {
            // Copies the references in their current order into a separate list, so later in-place
            // sorting does not reorder this snapshot; items added afterwards are not included.
            mOrderedList = new List<RestrItem>(this);
        }
        public List<RestrItem> OrderedList {
            get { return mOrderedList; }
        }

        #region sorting

        bool mIsSorted = false;
        PropertyDescriptor mSort_PropertyDescriptor = null;
        ListSortDirection mSort_Direction = ListSortDirection.Ascending;

        protected override bool SupportsSortingCore {
            get { return true; }
        }

        /// <summary>
        /// Same scheme as for job items: reverse a copy, sort it with RestrItem's comparer, write
        /// it back by index, then raise Reset.
        /// </summary>
        protected override void ApplySortCore(PropertyDescriptor pProp, ListSortDirection pDirection) {
            List<RestrItem> lItems = new List<RestrItem>(this.Items);
            lItems.Reverse();
            lItems.Sort(RestrItem.GetComparer(pProp, pDirection));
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
