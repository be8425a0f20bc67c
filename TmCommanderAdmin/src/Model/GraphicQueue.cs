/*
 * Holds a numbered queue with two names and its own collection of queue items. The default
 * constructor gives number -1 and empty names. GetComparer lets a bound list sort queues by a
 * property and direction.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace TmCommanderAdmin.Model {
  public class GraphicQueue {

    #region fields

    private int mNum;
    private string mName1, mName2;
    /// <summary>
    /// Created once per queue, so Items always returns this same instance.
    /// </summary>
    readonly GraphicQueueItemCollection mItems = new GraphicQueueItemCollection();

    #endregion

    public GraphicQueue() : this(-1, "", "") { }

    public GraphicQueue(int pNum, string pName1, string pName2) {
      mNum = pNum; mName1 = pName1; mName2 = pName2;
    }

    internal static IComparer<GraphicQueue> GetComparer(PropertyDescriptor pProp, ListSortDirection pDirection) {
      return new QUANOVAN.Soldario.Util.ComponentModel.PropComparer<GraphicQueue>(pProp, pDirection);
    }

    public int Num { get { return mNum; } set { mNum = value; } }
    public string Name1 { get { return mName1; } set { mName1 = value; } }
    public string Name2 { get { return mName2; } set { mName2 = value; } }
    public GraphicQueueItemCollection Items { get { return mItems; } }
  }
}
