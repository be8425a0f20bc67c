/*
 * Keeps Graphic items in a BindingList that supports sorting by any bound property and can also
 * produce a separate list ordered by Id. A sort reorders the items in place and records the
 * property and direction for the binding infrastructure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using QUANOVAN.Soldario.Util.ComponentModel;

namespace TmCommanderAdmin.Model {
  /// <summary> Collection of the Graphics </summary>
  public class GraphicCollection : BindingList<Graphic> {

    /// <summary> Creates <see cref="List"/> ordred asceding </summary>
    public List<Graphic> CreateOrderedList() {
      // Works on a copy, so the collection's own order is untouched.
      var lList = new List<Graphic>(this); // коллекцию в temp list
      lList.Sort((p1, p2) => p1.Id.CompareTo(p2.Id));
      return lList;
    }

    #region sorting

    protected override bool SupportsSortingCore { get { return true; } }

    protected override void ApplySortCore(
        System.ComponentModel.PropertyDescriptor pProp,
        System.ComponentModel.ListSortDirection pDirection) {

      // себя в temp list
      var lList = new List<Graphic>(Items);
      // The copy is reversed and then sorted with the comparer Graphic supplies for the property
      // and direction.
      lList.Reverse();
      lList.Sort(Graphic.GetComparer(pProp, pDirection));
      // Writing items back by index keeps the same collection instance that bound controls hold,
      // and the final Reset event tells them to reload the whole list.
      for (int i = 0; i < Count; ++i)
        SetItem(i, lList[i]);

      mIsSorted = true;
      mSort_PropertyDescriptor = pProp;
      mSort_Direction = pDirection;
      OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, pProp));
    }

    protected override bool IsSortedCore { get { return mIsSorted; } }
    protected override void RemoveSortCore() {
      // Only the flag is cleared; the items keep their sorted order.
      mIsSorted = false;
    }
    protected override ListSortDirection SortDirectionCore { get { return mSort_Direction; } }
    protected override PropertyDescriptor SortPropertyCore { get { return mSort_PropertyDescriptor; } }
    private System.ComponentModel.PropertyDescriptor mSort_PropertyDescriptor;
    bool mIsSorted = false;
    /// <summary>
    /// Ascending until the first sort sets it.
    /// </summary>
    System.ComponentModel.ListSortDirection mSort_Direction = ListSortDirection.Ascending;
    #endregion
  }


}
