/*
 * Holds the runtime restrictions as a bindable, sortable list, plus a snapshot ordered by
 * restriction number that the job helpers use. Complete must be called after all items are added,
 * because it builds that snapshot. Sorting the binding list from the UI reorders only the bound
 * items, so the job helpers keep working in number order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace TmCommander.Model
{
    public class RestrCollection : BindingList<Restr>
    {
        private List<Restr> mOrderedList;
        private bool mIsSorted;
        private PropertyDescriptor mSort_PropertyDescriptor;
        private ListSortDirection mSort_Direction;

        #region ctor

        public RestrCollection()
        {
        }

        #endregion

        /// <summary>
        /// Later adds or removes do not update the snapshot taken here, so Complete must be called
        /// again after any change to the list.
        /// </summary>
        internal void Complete()
        {
            mOrderedList = new List<Restr>(this);
            mOrderedList.Sort((p1, p2) => p1.RestrNum.CompareTo(p2.RestrNum));
        }

        public List<Restr> OrderedList => mOrderedList;

        public List<Restr> GetListOfJob()
        {
            var list = new List<Restr>();

            foreach (var restr in mOrderedList)
            {
                if (restr.JobChecked)
                {
                    list.Add(restr);
                }
            }

            return list;
        }

        public bool ContainsListOfJob()
        {
            foreach (var restr in mOrderedList)
            {
                if (restr.JobChecked)
                {
                    return true;
                }
            }

            return false;
        }

        public void ClearListOfJob()
        {
            foreach (var restr in mOrderedList)
            {
                if (restr.JobChecked)
                {
                    restr.JobChecked = false;
                }
            }
        }

        /// <summary>
        /// Walks from the highest restriction number down; once a checked restriction is seen,
        /// every lower-numbered one is checked too. With numbers 1 to 5 and only 4 checked, 3, 2
        /// and 1 become checked and 5 stays unchecked.
        /// </summary>
        public void CheckUnderJobs()
        {
            bool hasChecked = false;
            for (int i = mOrderedList.Count - 1; i >= 0; i--)
            {
                var restr = mOrderedList[i];
                if (!hasChecked)
                {
                    hasChecked = restr.JobChecked;
                }
                else
                {
                    restr.JobChecked = true;
                }
            }
        }

        #region Sortable

        protected override bool SupportsSortingCore => true;

        /// <summary>
        /// Sorts a copy, writes each position back with SetItem, then raises Reset to signal that
        /// the whole list changed.
        /// </summary>
        protected override void ApplySortCore(PropertyDescriptor pProp, ListSortDirection pDirection)
        {
            var list = new List<Restr>(Items);
            // надо заранее перевернуть, т.к. по описанию Sort есть нестабильность
            list.Reverse();
            list.Sort(Restr.GetComparer(pProp, pDirection));
            for (int i = 0; i < Count; i++)
            {
                SetItem(i, list[i]);
            }
            mIsSorted = true;
            mSort_PropertyDescriptor = pProp;
            mSort_Direction = pDirection;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, pProp));
        }

        protected override bool IsSortedCore => mIsSorted;

        /// <summary>
        /// Only clears the flag; the items keep their sorted order.
        /// </summary>
        protected override void RemoveSortCore()
        {
            mIsSorted = false;
        }

        protected override ListSortDirection SortDirectionCore => mSort_Direction;

        protected override PropertyDescriptor SortPropertyCore => mSort_PropertyDescriptor;

        #endregion
    }
}
