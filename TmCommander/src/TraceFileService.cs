using System.Collections.Generic;

namespace TmCommander
{
    /// <summary>
    /// Writes error reports of the worker threads to the trace file under Log.
    /// </summary>
    public class TraceFileService
    {
        private readonly object mSyncRoot = new object();
        private readonly TraceFile mTraceFile = new TraceFile();
        private readonly bool mDebugMode;

        public TraceFileService(bool pDebugMode)
        {
            mDebugMode = pDebugMode;
        }

        /// <summary>
        /// Several threads write at once, so each write is made alone.
        /// </summary>
        public void Write(string pMessage, IList<string> pExtraLines)
        {
            lock (mSyncRoot)
            {
                mTraceFile.EnsureDirectory();
                mTraceFile.WriteLine(pMessage, pExtraLines);
            }
        }
    }
}
