/*
 * Describes one command entry of a graphic queue: a command tag, a stream number, and a power that
 * is either a fixed value or read from a power tag, chosen by which public constructor is used.
 */
using System.Collections.Generic;
using System.ComponentModel;

using QUANOVAN.Soldario.TmsClient.HiLevel;

namespace TmCommanderAdmin.Model {
  public class GraphicQueueItem {

    #region fields

    private ShortTagId mCommandTagId;
    private ShortTagId mPowerTagId = ShortTagId.Null;
    private double? mPower = null;
    private int mStreamNum;

    #endregion

    internal static IComparer<GraphicQueueItem> GetComparer(PropertyDescriptor pProp, ListSortDirection pDirection) {
      return new QUANOVAN.Soldario.Util.ComponentModel.PropComparer<GraphicQueueItem>(pProp, pDirection);
    }

    public GraphicQueueItem() : this(ShortTagId.Null, ShortTagId.Null, null, 1) { }

    public GraphicQueueItem(ShortTagId pCommandTagId, ShortTagId pPowerTagId, int pStreamNum)
      : this(pCommandTagId, pPowerTagId, null, pStreamNum) { }

    public GraphicQueueItem(ShortTagId pCommandTagId, double pPower, int pStreamNum)
      : this(pCommandTagId, ShortTagId.Null, pPower, pStreamNum) { }

    /// <summary>
    /// Only one power source is kept: with a value, PowerTagId stays Null; without one, the tag is
    /// stored and Power reads 0.
    /// </summary>
    private GraphicQueueItem(ShortTagId pCommandTagId, ShortTagId pPowerTagId, double? pPower, int pStreamNum) {
      mCommandTagId = pCommandTagId;
      if (pPower.HasValue) mPower = pPower.Value;
      else mPowerTagId = pPowerTagId;
      mStreamNum = pStreamNum;
      // Stream numbers outside 1..5 become 1, so both 0 and 7 give 1; the StreamNum setter does
      // not apply this range.
      if (mStreamNum < 1 || mStreamNum > 5) mStreamNum = 1;
    }

    public ShortTagId CommandTagId { get { return mCommandTagId; } }
    public ShortTagId PowerTagId { get { return mPowerTagId; } }
    public double Power { get { return mPower.HasValue ? mPower.Value : 0d; } }
    public int StreamNum { get { return mStreamNum; } set { mStreamNum = value; } }
  }
}
