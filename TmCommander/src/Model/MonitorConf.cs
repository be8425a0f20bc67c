using QUANOVAN.Soldario.TmsClient.HiLevel;

namespace TmCommander.Model
{
    /// <summary>
    /// The monitored value of the configuration: its address, unit and title.
    /// </summary>
    public class MonitorConf
    {
        private readonly ShortTagId mPowerTagId;

        public MonitorConf(ShortTagId pPowerTagId)
        {
            mPowerTagId = pPowerTagId;
        }

        public ShortTagId PowerTagId
        {
            get { return mPowerTagId; }
        }

        public string Measure { get; set; }

        public string Title { get; set; }
    }
}
