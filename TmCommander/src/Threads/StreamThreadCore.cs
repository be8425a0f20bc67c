/*
 * Executes a job stream by sending a turn-off command for each pending restriction item and
 * waiting for the object to report Off. Start blocks until the work ends: it connects, marks
 * objects already Off as successful and starts the rest, then makes up to two passes over the
 * items. Stop only sets a flag, which is checked between passes and between items. Every item is
 * stopped and the cursor and connection are disposed whatever happens. Errors from the passes go
 * to the trace file instead of propagating.
 */
using System;
using QUANOVAN.Soldario.TmsClient.Misc;
using TmCommander.Model;
using System.Threading;

namespace TmCommander.Threads {
    public class StreamThreadCore : IStreamThreadCore {
        readonly JobStream mJobStream;
        TmConnectionService mConnectionService;
        bool mStopRequested = false;
        JobItemCursor mJobItemCursor;

        /// <summary>
        /// Default wait in seconds for an object to leave On after a successful command; the
        /// constructor replaces it with the shell setting.
        /// </summary>
        readonly int CommandResult_IntervalInSec = 15;

        public StreamThreadCore(JobStream pJobStream) {
            mJobStream = pJobStream;
            CommandResult_IntervalInSec = AppShell.Instance.CommandResultInSec;
        }

        #region IStreamThreadCore Members

        public void Start() {
            mConnectionService = new TmConnectionService();

            try {
                // A connection failure propagates to the caller after the outer finally disposes
                // the service; no item has been started yet.
                mConnectionService.EnsureConnected();

                OnStart();
                mJobItemCursor = new JobItemCursor();
                try {
                    // Exceptions from the passes are logged, not rethrown, so Start returns
                    // normally.
                    MainCycle();
                } catch (Exception ex) {
                    AppShell.Instance.TraceFileService.Write(QUANOVAN.Soldario.Util.ExceptionFns.ParseException(ex,true), null);
                } finally {
                    foreach (JobItem lItem in mJobStream.Items) {
                        lItem.Stop();
                    }
                    mJobItemCursor.Dispose();
                }
            } finally {
                mConnectionService.Dispose(); mConnectionService = null;
            }
        }

        public void Stop() {
            mStopRequested = true;
        }
        #endregion

        void MainCycle() {
            // The second pass retries only items still Undefined whose object is still On,
            // recording attempt number 2.
            for (int lAttempt = 1; lAttempt <= 2; lAttempt++) {

                if (mJobStream.RemainItemCount == 0) {
                    return;
                }

                if (mStopRequested)
                    return;

                int lCounter = 0;
                foreach (JobItem item in mJobStream.Items) {
                    // Items already resolved or whose object is not On are skipped; OnStart has
                    // already set Success for those that were Off.
                    if (item.JobResult.Equals(JobResult.Undefined) && item.RestrItem.ObjectState.Equals(ObjectState.On)) {
                        if (mStopRequested)
                            return;
                        mJobItemCursor.Go(item);
                        DateTime lStarted = DateTime.Now;
                        item.AttemptCount = lAttempt;
                        item.CommandTime = lStarted;
                        string info = string.Format("{0}\t [ТС:{1}] Отключить, Попытка №{2} [{3}]", DateTime.Now, item.CommandTagId, item.AttemptCount, item.ObjectName);
                        AppShell.Instance.Job.LogContent.AddLine(info);

                        QUANOVAN.Soldario.TmsClient.Wraps.TmCommandReturnCode lResult = TmFns.TurnOffObjectInBatch(mConnectionService.Connection, item.RestrItem);


                        info = string.Format("{0}\t [ТС:{1}] Отключить, Результат:[{2}] [{3}]", DateTime.Now, item.CommandTagId, lResult, item.ObjectName);
                        AppShell.Instance.Job.LogContent.AddLine(info);

                        switch (lResult) {
                            case QUANOVAN.Soldario.TmsClient.Wraps.TmCommandReturnCode.Ok:
                                item.Message = null;
                                break;
                            default:
                                item.Message = QUANOVAN.Soldario.TmsClient.Wraps.Tmconn.DecodeTcError(lResult);
                                break;
                        }

                        // Only after an accepted command does it poll every 100 ms until the
                        // object leaves On or the interval passes; with 15 seconds that is about
                        // 150 checks. A failed command moves on at once.
                        if (lResult == QUANOVAN.Soldario.TmsClient.Wraps.TmCommandReturnCode.Ok)
                            while (item.RestrItem.ObjectState.Equals(ObjectState.On) && DateTime.Now.Subtract(lStarted).TotalSeconds < CommandResult_IntervalInSec) {
                                System.Threading.Thread.Sleep(100);
                            }

                        // The post-increment compares the old value, so the counter reaches 10 on
                        // the 11th processed item, refreshes result info and resets; a final
                        // refresh follows each pass.
                        if (lCounter++ == 10) {
                            lCounter = 0;
                            mJobStream.UpdateResultInfo();
                        }
                    }
                }

                mJobStream.UpdateResultInfo();
            }
        }



        /// <summary>
        /// Sets Success for items whose object is already Off, so MainCycle skips them, and calls
        /// Start on all others.
        /// </summary>
        void OnStart() {
            foreach (JobItem lItem in mJobStream.Items) {

                RestrItem lRestrItem = lItem.RestrItem;

                switch (lRestrItem.ObjectState) {
                    case ObjectState.Off:
                        lItem.JobResult = JobResult.Success;
                        break;
                    default:
                        lItem.Start();
                        break;
                }
            }
        }
    }
}
