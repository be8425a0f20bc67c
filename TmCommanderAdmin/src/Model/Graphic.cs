using System.Collections.Generic;
using System.ComponentModel;

namespace TmCommanderAdmin.Model {
  /// <summary>
  /// A graphic of the configuration with its queues; its id and title are read only.
  /// </summary>
  public class Graphic {

    #region fields

    private readonly int mId;
    private readonly string mTitle;
    readonly GraphicQueueCollection mQueues = new GraphicQueueCollection();

    #endregion

    public Graphic(int pId, string pTitle) {
      mId = pId; mTitle = pTitle;
    }

    internal static IComparer<Graphic> GetComparer(PropertyDescriptor pProp, ListSortDirection pDirection) {
      return new QUANOVAN.Soldario.Util.ComponentModel.PropComparer<Graphic>(pProp, pDirection);
    }

    public int Id { get { return mId; } }
    public string Title { get { return mTitle; } }
    public GraphicQueueCollection Queues { get { return mQueues; } }
  }
}
