using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TmCommander.Model {
    /// <summary>
    /// Bindable list of the job log files with in-place sorting for the grid.
    /// </summary>
    public class LogFileCollection : BindingList<LogFile> {

        /// <summary>
        /// The files LogFile.GetFiles finds; none gives an empty list.
        /// </summary>
        public static LogFileCollection Load() {
            var lFiles = new LogFileCollection();
            String[] lNames = LogFile.GetFiles();
            if (lNames != null) {
                foreach (String lName in lNames)
                    lFiles.Add(new LogFile(lName));
            }
            return lFiles;
        }

        #region sorting

        bool mIsSorted = false;
        PropertyDescriptor mSort_PropertyDescriptor = null;
        ListSortDirection mSort_Direction = ListSortDirection.Ascending;

        protected override bool SupportsSortingCore {
            get { return true; }
        }

        protected override void ApplySortCore(PropertyDescriptor pProp, ListSortDirection pDirection) {
            List<LogFile> lItems = new List<LogFile>(this.Items);
            lItems.Reverse();
            lItems.Sort(LogFile.GetComparer(pProp, pDirection));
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
