using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TmCommander.Model {
    /// <summary>
    /// Bindable job stream list with in-place sorting for the grid.
    /// </summary>
    public class JobStreamCollection : BindingList<JobStream> {

        /// <summary>
        /// The stream with that number, or null.
        /// </summary>
        public JobStream FindStream(int pStreamNum) {
            foreach (JobStream lStream in this) {
                if (lStream.StreamNum == pStreamNum)
                    return lStream;
            }
            return null;
        }

        #region sorting

        bool mIsSorted = false;
        PropertyDescriptor mSort_PropertyDescriptor = null;
        ListSortDirection mSort_Direction = ListSortDirection.Ascending;

        protected override bool SupportsSortingCore {
            get { return true; }
        }

        protected override void ApplySortCore(PropertyDescriptor pProp, ListSortDirection pDirection) {
            List<JobStream> lItems = new List<JobStream>(this.Items);
            lItems.Reverse();
            lItems.Sort(JobStream.GetComparer(pProp, pDirection));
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
