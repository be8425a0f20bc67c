using System;
using System.Threading;
using QUANOVAN.Soldario.Util;
using TmCommander.Model;

namespace TmCommander.Threads
{
    /// <summary>
    /// Runs one job stream's core on a background thread and raises ProcessDone on that thread
    /// when the core has returned, also after an error.
    /// </summary>
    public class StreamThread
    {
        private readonly JobStream mJobStream;
        private readonly StreamThreadCore mCore;

        public event EventHandler<EventArgs> ProcessDone;

        public StreamThread(JobStream pJobStream)
        {
            mJobStream = pJobStream;
            mCore = new StreamThreadCore(pJobStream);
        }

        public void Start()
        {
            var lThread = new Thread(Run);
            lThread.Name = "Stream " + mJobStream.StreamNum;
            lThread.IsBackground = true;
            lThread.Start();
        }

        /// <summary>
        /// Asks the core to stop; ProcessDone still follows when it has.
        /// </summary>
        public void Stop()
        {
            mCore.Stop();
        }

        private void Run()
        {
            try
            {
                mCore.Start();
            }
            catch (Exception exc)
            {
                AppShell.Instance.TraceFileService.Write(ExceptionFns.ParseException(exc, true), null);
            }
            finally
            {
                if (ProcessDone != null)
                    ProcessDone(this, EventArgs.Empty);
            }
        }
    }
}
