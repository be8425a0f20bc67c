using System;
using System.Collections.Generic;

namespace TmCommander.Model
{
    /// <summary>
    /// The lines of a job's log; the stream threads add to it while the job runs.
    /// </summary>
    public class LogContent
    {
        private readonly object mSyncRoot = new object();
        private readonly List<String> mLines = new List<String>();

        /// <summary>
        /// A copy of the lines as they stand now.
        /// </summary>
        public IList<String> Lines
        {
            get { lock (mSyncRoot) return new List<String>(mLines); }
        }

        public void AddLine(String pLine)
        {
            lock (mSyncRoot) mLines.Add(pLine);
        }

        public void Clear()
        {
            lock (mSyncRoot) mLines.Clear();
        }
    }
}
