/*
 * Holds one immutable restriction item: a command tag, a stream number, and a power that comes
 * either from a tag or from a fixed number. The two public constructors choose the power source,
 * and both pass through one private constructor that stores the values and keeps the stream number
 * in range.
 */
using System;
using QUANOVAN.Soldario.TmsClient.HiLevel;

namespace TmCommander.Model
{
    public class RestrItemConf
    {
        private readonly ShortTagId mCommandTagId;
        /// <summary>
        /// It stays ShortTagId.Null when a fixed power value is given, so only one power source is
        /// ever set.
        /// </summary>
        private readonly ShortTagId mPowerTagId = ShortTagId.Null;
        private readonly Double? mPower = null;
        /// <summary>
        /// Valid values run from 1 to the StreamNumMax setting. The constructor replaces anything
        /// outside that range with 1.
        /// </summary>
        private readonly Int32 mStreamNum=1;

        public RestrItemConf(ShortTagId pCommandTagId, ShortTagId pPowerTagId,Int32 pStreamNum)
            : this(pCommandTagId, pPowerTagId, null,pStreamNum)
        { }

        public RestrItemConf(ShortTagId pCommandTagId, Double pPower, Int32 pStreamNum)
            : this(pCommandTagId, ShortTagId.Null, pPower, pStreamNum)
        { }

        private RestrItemConf(ShortTagId pCommandTagId, ShortTagId pPowerTagId, Double? pPower, Int32 pStreamNum)
        {
            // Reads the setting on every construction, so the application settings must already be
            // loaded.
            Int32 streamNumMax = AppShell.Instance.AppSettings.StreamNumMax;

            this.mCommandTagId = pCommandTagId;

            if(pPower!=null)
            {
                this.mPower = pPower.Value;
            }
            else
            {
                this.mPowerTagId = pPowerTagId;
            }

            this.mStreamNum = pStreamNum;

            // With a StreamNumMax of 4, a stream of 0 or 5 becomes 1, while 4 is kept.
            if (this.mStreamNum < 1 || this.mStreamNum > streamNumMax)
            {
                this.mStreamNum = 1;
            }
        }

        public ShortTagId CommandTagId { get { return this.mCommandTagId; } }
        public ShortTagId PowerTagId { get { return this.mPowerTagId; } }
        /// <summary>
        /// Gives 0.0 whenever no fixed value was given. Use PowerTagId, not this value, to see
        /// whether the power comes from a tag.
        /// </summary>
        public Double Power { get { return this.mPower == null ? 0.0 : this.mPower.Value; } }
        public Int32 StreamNum { get { return this.mStreamNum; } }
    }
}
