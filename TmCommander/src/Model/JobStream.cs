/*
 * Groups the job items of one restriction number and stream number and runs them on one
 * `StreamThread`. It publishes progress as property changes on the main form's thread. The caller
 * adds items, calls `Complete` to reach `StartReady`, then `Run`. When the thread reports done,
 * the stream moves to `Finished`, recounts its items and raises `ProcessDone`. `Break` stops the
 * thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using QUANOVAN.Soldario.Util.ComponentModel;
using QUANOVAN.Soldario.WinForms;
using TmCommander.Threads;

namespace TmCommander.Model
{
    public class JobStream : INotifyPropertyChanged
    {
        private readonly int mRestrNum;
        private readonly int mStreamNum;

        private StreamThread mThread;

        private ProcessStage mProcessStage;
        private int mRemainItemCount;
        private int mFailedItemCount;
        private int mExecutedItemCount;

        private readonly JobItemCollection mItems = new JobItemCollection();
        /// <summary>
        /// Returns a comparer that orders streams by the given property and sort direction, for
        /// sorting a list of streams.
        /// </summary>
        internal static IComparer<JobStream> GetComparer(PropertyDescriptor pProp, ListSortDirection pDirection)
        {
            return new PropComparer<JobStream>(pProp, pDirection);
        }

        public event EventHandler<EventArgs> ProcessDone;

        public JobStream(int pRestrNum, int pStreamNum)
        {
            mRestrNum = pRestrNum;
            mStreamNum = pStreamNum;
        }

        /// <summary>
        /// Marks the stream ready only if it has items; an empty stream keeps its initial stage, so
        /// `Run` does nothing for it. It writes the fields directly, so no `PropertyChanged` is
        /// raised here.
        /// </summary>
        public void Complete()
        {
            if (mItems.Count > 0)
            {
                mRemainItemCount = mItems.Count;
                mProcessStage = ProcessStage.StartReady;
            }
        }

        public int RestrNum
        {
            get { return mRestrNum; }
        }

        public int StreamNum
        {
            get { return mStreamNum; }
        }

        public JobItemCollection Items
        {
            get { return mItems; }
        }

        public ProcessStage ProcessStage
        {
            get { return mProcessStage; }
            private set
            {
                if (mProcessStage != value)
                {
                    mProcessStage = value;
                    NotifyPropertyChanged("ProcessStage");
                }
            }
        }

        public int ItemCount
        {
            get { return mItems.Count; }
        }

        public int RemainItemCount
        {
            get { return mRemainItemCount; }
            private set
            {
                if (mRemainItemCount != value)
                {
                    mRemainItemCount = value;
                    NotifyPropertyChanged("RemainItemCount");
                }
            }
        }

        public int FailedItemCount
        {
            get { return mFailedItemCount; }
            private set
            {
                if (mFailedItemCount != value)
                {
                    mFailedItemCount = value;
                    NotifyPropertyChanged("FailedItemCount");
                }
            }
        }

        public int ExecutedItemCount
        {
            get { return mExecutedItemCount; }
            private set
            {
                if (mExecutedItemCount != value)
                {
                    mExecutedItemCount = value;
                    NotifyPropertyChanged("ExecutedItemCount");
                }
            }
        }

        /// <summary>
        /// True only while the stage is `Executing`.
        /// </summary>
        public bool IsSubjectOfBreak
        {
            get
            {
                switch (mProcessStage)
                {
                    case ProcessStage.Executing:
                        return true;

                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Acts only from `StartReady`. The stage becomes `Executing` before the thread starts, so
        /// a second call does nothing. A thread is created only if none exists.
        /// </summary>
        public void Run()
        {
            if (mProcessStage == ProcessStage.StartReady)
            {
                ProcessStage = ProcessStage.Executing;
                
                if (mThread == null)
                {
                    mThread = new StreamThread(this);
                    mThread.ProcessDone += mThread_ProcessDone;
                    mThread.Start();
                }
            }
        }

        /// <summary>
        /// The stage is set and the counts recomputed before `ProcessDone` is raised. Handlers
        /// reading the getters therefore see final values, even though the matching
        /// `PropertyChanged` events are posted to the UI later.
        /// </summary>
        void mThread_ProcessDone(object sender, EventArgs e)
        {
            ProcessStage = ProcessStage.Finished;
            UpdateResultInfo();
            OnProcessDone();
        }

        /// <summary>
        /// Stops and drops the thread but leaves `ProcessStage` as it was, so a stream broken while
        /// `Executing` stays `Executing` and `Run` will not restart it.
        /// </summary>
        public void Break()
        {
            if (mThread != null)
            {
                mThread.Stop();
                mThread = null;
            }
        }

        /// <summary>
        /// Executed counts every item whose result is not `Undefined`, failures included. For
        /// example, 5 items with 2 `Undefined` and 1 `Failed` give remain 2, failed 1, executed 3.
        /// </summary>
        public void UpdateResultInfo()
        {
            int remainItemCount = 0;
            int failedItemCount = 0;
            foreach (var item in mItems)
            {
                if (JobResult.Undefined.Equals(item.JobResult))
                {
                    remainItemCount++;
                }
                if (JobResult.Failed.Equals(item.JobResult))
                {
                    failedItemCount++;
                }
            }

            RemainItemCount = remainItemCount;
            FailedItemCount = failedItemCount;
            ExecutedItemCount = mItems.Count - remainItemCount;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Posts the event to the main form's thread through `BeginInvoke`, so listeners get it
        /// later and on the UI thread. `NotifyPropertyChangedImpl` checks for subscribers again,
        /// because they may change before the post runs.
        /// </summary>
        private void NotifyPropertyChanged(string pPropName)
        {
            if (PropertyChanged != null)
                ControlFns.BeginInvoke<string>(AppShell.Instance.MainForm, NotifyPropertyChangedImpl, pPropName);
        }

        private void NotifyPropertyChangedImpl(string pPropName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(pPropName));
        }

        private void OnProcessDone()
        {
            if (ProcessDone != null)
                ProcessDone(this, EventArgs.Empty);
        }
    }
}
