using System;
using TmCommander.Model;

namespace TmCommander.Threads
{
    /// <summary>
    /// Marks the job item a stream is working on; the item before it loses the mark.
    /// </summary>
    public class JobItemCursor : IDisposable
    {
        private JobItem mCurrent;

        public void Go(JobItem pItem)
        {
            if (mCurrent != null)
                mCurrent.IsCurrent = false;
            mCurrent = pItem;
            mCurrent.IsCurrent = true;
        }

        public void Dispose()
        {
            if (mCurrent != null)
            {
                mCurrent.IsCurrent = false;
                mCurrent = null;
            }
        }
    }
}
