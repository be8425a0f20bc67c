using QUANOVAN.Soldario.Util.ComponentModel;

namespace TmCommanderAdmin.Model {
  /// <summary> Collection of the queues of a Graphic </summary>
  public class GraphicQueueCollection : SortableBindingList<GraphicQueue> {
    public GraphicQueueCollection() : base(GraphicQueue.GetComparer) { }
  }
}
