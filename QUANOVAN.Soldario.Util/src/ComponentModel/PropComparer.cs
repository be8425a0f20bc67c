using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace QUANOVAN.Soldario.Util.ComponentModel {
	/// <summary>
	/// Compares two items by one property's value, for the sortable binding lists. Nulls come
	/// first; values that are not IComparable compare by their text.
	/// </summary>
	public class PropComparer<T> : IComparer<T> {
		private readonly PropertyDescriptor mProp;
		private readonly ListSortDirection mDirection;

		public PropComparer(PropertyDescriptor pProp, ListSortDirection pDirection) {
			mProp = pProp;
			mDirection = pDirection;
		}

		public int Compare(T x, T y) {
			object lValue1 = mProp.GetValue(x);
			object lValue2 = mProp.GetValue(y);
			int lResult;
			if (lValue1 == null)
				lResult = (lValue2 == null) ? 0 : -1;
			else if (lValue2 == null)
				lResult = 1;
			else if (lValue1 is IComparable)
				lResult = ((IComparable)lValue1).CompareTo(lValue2);
			else
				lResult = string.Compare(lValue1.ToString(), lValue2.ToString(), StringComparison.CurrentCulture);

			return (mDirection == ListSortDirection.Ascending) ? lResult : -lResult;
		}
	}
}
