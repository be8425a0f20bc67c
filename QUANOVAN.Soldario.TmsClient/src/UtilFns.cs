using System;
using System.Runtime.InteropServices;
using QUANOVAN.Soldario.TmsClient.Wraps;

namespace QUANOVAN.Soldario.TmsClient
{
    public static class UtilFns
    {
        /// <summary>
        /// Key type and ports that FindDallasKey scans for the hardware key.
        /// </summary>
        private const uint DALLAS_KEY_TYPE = 1;
        private const uint DALLAS_PORT_MAX = 8;

        public static void WriteZero(IntPtr pPtr, int pSize)
        {
            for (int i = 0; i < pSize; i++)
                Marshal.WriteByte(pPtr, i, 0);
        }

        /// <summary>
        /// The first hardware key whose scratch pad can be read, scanning the ports in order.
        /// </summary>
        public static bool FindDallasKey(out uint pKeyType, out uint pPort, out int pKeyId, out string pScratchPad)
        {
            for (uint lPort = 1; lPort <= DALLAS_PORT_MAX; lPort++)
            {
                if (Tmconn.KeyReadScratchPad(DALLAS_KEY_TYPE, lPort, out pKeyId, out pScratchPad))
                {
                    pKeyType = DALLAS_KEY_TYPE;
                    pPort = lPort;
                    return true;
                }
            }
            pKeyType = 0;
            pPort = 0;
            pKeyId = 0;
            pScratchPad = null;
            return false;
        }

        /// <summary>
        /// Whether the key that allows switching commands is present.
        /// </summary>
        public static bool FindInterfaceKey()
        {
            uint lKeyType, lPort;
            int lKeyId;
            string lScratchPad;
            return FindDallasKey(out lKeyType, out lPort, out lKeyId, out lScratchPad);
        }

        /// <summary>
        /// The check TmCommander makes before it sends a command; the same key as FindInterfaceKey.
        /// </summary>
        public static bool FindInterfaceKeyXxx()
        {
            return FindInterfaceKey();
        }
    }
}
