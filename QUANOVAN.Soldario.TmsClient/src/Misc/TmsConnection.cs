using System;
using QUANOVAN.Soldario.TmsClient.Wraps;

namespace QUANOVAN.Soldario.TmsClient.Misc
{
    /// <summary>
    /// A connection refused by the server; AutoConnectionPossible tells the caller it may retry.
    /// </summary>
    public class ConnectException : Exception
    {
        private readonly bool mAutoConnectionPossible;

        public ConnectException(string pMessage, bool pAutoConnectionPossible) : base(pMessage)
        {
            mAutoConnectionPossible = pAutoConnectionPossible;
        }

        public bool AutoConnectionPossible
        {
            get { return mAutoConnectionPossible; }
        }
    }

    /// <summary>
    /// One connection to the server's pipe; Cid is negative while not connected.
    /// </summary>
    public class TmsConnection
    {
        private int mCid = -1;

        public string Pipe { get; set; }
        public string User { get; set; }

        public int Cid
        {
            get { return mCid; }
        }

        /// <summary>
        /// Connects when not connected, or again when the link has dropped; a refused connect
        /// throws ConnectException.
        /// </summary>
        public void EnsureConnected()
        {
            if (mCid >= 0)
            {
                if (Tmconn.tmcConnState(mCid) != 0)
                    return;
                Close();
            }
            int lCid = Tmconn.tmcConnect("", Pipe, User, null, IntPtr.Zero);
            if (lCid < 0)
                throw new ConnectException(string.Format("Нет соединения с сервером [{0}]", Pipe), true);
            mCid = lCid;
        }

        public void Close()
        {
            if (mCid >= 0)
            {
                Tmconn.tmcDisconnect(mCid);
                mCid = -1;
            }
        }
    }
}
