using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace QUANOVAN.Soldario.Util.ComponentModel {
	/// <summary>
	/// A binding list that a grid sorts in place: the items are reversed (the sort is not stable),
	/// sorted with the comparer the list makes for the property, written back, and one Reset is
	/// raised.
	/// </summary>
	public class SortableBindingList<T> : BindingList<T> {
		private readonly Func<PropertyDescriptor, ListSortDirection, IComparer<T>> mGetComparer;
		private bool mIsSorted;
		private PropertyDescriptor mSort_PropertyDescriptor;
		private ListSortDirection mSort_Direction = ListSortDirection.Ascending;

		public SortableBindingList(Func<PropertyDescriptor, ListSortDirection, IComparer<T>> pGetComparer) {
			mGetComparer = pGetComparer;
		}

		protected override bool SupportsSortingCore {
			get { return true; }
		}

		protected override void ApplySortCore(PropertyDescriptor pProp, ListSortDirection pDirection) {
			var lItems = new List<T>(Items);
			lItems.Reverse();
			lItems.Sort(mGetComparer(pProp, pDirection));
			for (int i = 0; i < Count; i++)
				SetItem(i, lItems[i]);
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
	}
}
