using QUANOVAN.Soldario.Util.ComponentModel;

namespace TmCommanderAdmin.Model {
  /// <summary> Collection of the items of a GraphicQueue </summary>
  public class GraphicQueueItemCollection : SortableBindingList<GraphicQueueItem> {
    public GraphicQueueItemCollection() : base(GraphicQueueItem.GetComparer) { }
  }
}
