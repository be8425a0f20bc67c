using QUANOVAN.Soldario.TmsClient.Misc;
using QUANOVAN.Soldario.TmsClient.Wraps;
using TmCommander.Model;

namespace TmCommander
{
    public static class TmFns
    {
        /// <summary>
        /// Sends the switching command (On or Off) for the item's command address. In dummy mode
        /// the server is emulated: the item takes the new state and nothing is sent.
        /// </summary>
        public static TmCommandReturnCode CommandObject(TmsConnection pConnection, RestrItem pItem, ObjectState pCommand)
        {
            if (AppShell.Instance.AppSettings.IsDummy)
            {
                pItem.WriteValues(pCommand, null);
                return TmCommandReturnCode.Ok;
            }

            var lTagId = pItem.CommandTagId;
            return Tmconn.ControlByStatus(pConnection.Cid, (short)lTagId.Part1, (short)lTagId.Part2, (short)lTagId.Part3,
                (short)(pCommand == ObjectState.On ? 1 : 0));
        }

        /// <summary>
        /// The job's switch-off: the item's power is memorised for the job's log, then Off is sent.
        /// </summary>
        public static TmCommandReturnCode TurnOffObjectInBatch(TmsConnection pConnection, RestrItem pItem)
        {
            pItem.SetMemPower();
            return CommandObject(pConnection, pItem, ObjectState.Off);
        }
    }
}
