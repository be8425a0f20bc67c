using System;
using System.Threading;
using QUANOVAN.Soldario.Util;

namespace TmCommander.Threads
{
    /// <summary>
    /// Runs the monitor's core on a background thread.
    /// </summary>
    public class MonitorThread
    {
        private readonly MonitorThreadCore mCore = new MonitorThreadCore();

        public void Start()
        {
            var lThread = new Thread(Run);
            lThread.Name = "Monitor";
            lThread.IsBackground = true;
            lThread.Start();
        }

        /// <summary>
        /// Asks the core to stop; it leaves at its next check.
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
        }
    }
}
