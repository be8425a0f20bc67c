using System.Collections.Generic;
using System.ComponentModel;

namespace TmCommanderAdmin.Model {
  /// <summary> Collection of the items of a GraphicQueue </summary>
  public class GraphicQueueItemCollection : BindingList<GraphicQueueItem> {

    #region sorting

    protected override bool SupportsSortingCore { get { return true; } }

    protected override void ApplySortCore(PropertyDescriptor pProp, ListSortDirection pDirection) {
      var lList = new List<GraphicQueueItem>(Items);
      lList.Reverse();
      lList.Sort(GraphicQueueItem.GetComparer(pProp, pDirection));
      for (int i = 0; i < Count; ++i)
        SetItem(i, lList[i]);

      mIsSorted = true;
      mSort_PropertyDescriptor = pProp;
      mSort_Direction = pDirection;
      OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, pProp));
    }

    protected override bool IsSortedCore { get { return mIsSorted; } }
    protected override void RemoveSortCore() { mIsSorted = false; }
    protected override ListSortDirection SortDirectionCore { get { return mSort_Direction; } }
    protected override PropertyDescriptor SortPropertyCore { get { return mSort_PropertyDescriptor; } }
    private PropertyDescriptor mSort_PropertyDescriptor;
    bool mIsSorted = false;
    ListSortDirection mSort_Direction = ListSortDirection.Ascending;
    #endregion
  }
}
