/*
 * JobCore turns restriction lists into an execution plan and follows it to completion. Each
 * RestrItem becomes a JobItem placed in a JobStream chosen by the thread-usage mode. One puts
 * everything in stream 1. ManyMixed groups items by their stream number across all lists.
 * ManySeparated gives each non-empty list its own JobStep, whose streams start only after the
 * previous step's streams stop. Run starts the first step, or all streams when there are no steps.
 * Stream_ProcessDone advances through the steps or finishes the run, records the end power and
 * writes a summary into the owner's log, which is then saved through LogFile. Break sets a flag
 * and breaks every stream.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using QUANOVAN.Soldario.WinForms;

namespace TmCommander.Model
{
    public class JobCore : INotifyPropertyChanged, IDisposable
    {
        #region Fields

        private readonly object mSyncRoot = new object();

        private readonly Job mOwner;
        private readonly ThreadUsage _threadUsage;

        private readonly JobStreamCollection mStreams = new JobStreamCollection();
        private readonly JobItemCollection mItems = new JobItemCollection();

        private ProcessStage mProcessStage;
        private double mStartPower;
        private double mCurrentPower;
        private double mDescentPower;
        private double mDescentInPerc;
        private int mExecutedItemCount;

        #endregion

        #region Constructors

        public JobCore(Job pOwner, List<Restr> pRestrList)
        {
            mOwner = pOwner;

            // One is the default. The graphic's setting is used only when the owner allows
            // streams.
            _threadUsage = ThreadUsage.One;
            if (pOwner.AllowStreams)
            {
                _threadUsage = AppShell.Instance.Graphic.ThreadUsage;
                // A single list gains nothing from separation, so ManySeparated with one list
                // becomes ManyMixed, and _steps then stays null.
                if (_threadUsage == ThreadUsage.ManySeparated && pRestrList.Count == 1)
                    _threadUsage = ThreadUsage.ManyMixed;

                // _steps exists only in ManySeparated. Run and Stream_ProcessDone rely on its
                // being null to tell plain mode from step mode.
                if (_threadUsage == ThreadUsage.ManySeparated)
                    _steps = new List<JobStep>();
            }

            foreach(Restr restr in pRestrList)
                {
                    // stepStreams stays null outside ManySeparated, and for a list without items, which
                    // gets no step. Streams are then looked up in mStreams and shared across lists
                    // by stream number.
                    JobStreamCollection stepStreams = null;
                    if (_threadUsage == ThreadUsage.ManySeparated && restr.Items.Count > 0)
                    {
                        var step = new JobStep();
                        _steps.Add(step);
                        stepStreams = step.StreamCollection;
                    }
                    
                    foreach (RestrItem restrItem in restr.Items.OrderedList)
                    {
                        // Outside ManySeparated a stream can hold items from several lists, so it
                        // is tagged with -1 instead of a list number.
                        int restrNum = (_threadUsage == ThreadUsage.ManySeparated) ? restr.RestrNum : -1;
                    
                        // In One mode every item lands in stream 1 regardless of its own
                        // StreamNum.
                        int streamNum = (_threadUsage == ThreadUsage.One) ? 1 : restrItem.StreamNum;
                        JobStream jobStream = (stepStreams ?? mStreams).FindStream(streamNum);
                        if (jobStream == null)
                        {
                            jobStream = new JobStream(restrNum, streamNum);
                            jobStream.ProcessDone += new EventHandler<EventArgs>(Stream_ProcessDone);
                            if (stepStreams != null)
                            {
                                stepStreams.Add(jobStream);
                            }
                            // Every stream also goes into mStreams, including step streams, so
                            // that Complete, Break and the item counts cover all of them. For
                            // example, in ManySeparated, lists A and B that both use stream 2 get
                            // two distinct JobStream objects numbered 2, one per step, and both of
                            // them are in mStreams.
                            mStreams.Add(jobStream);
                        }

                        // Items get a 1-based number across the whole job and a 1-based number
                        // within their stream. For example, the third item overall that is the
                        // first in its stream gets 3 and 1.
                        var jobItem = new JobItem(restrItem, mItems.Count + 1,
                            streamNum, jobStream.Items.Count + 1);

                        jobStream.Items.Add(jobItem);
                        mItems.Add(jobItem);
                    }          
                }

            // With no items the stage keeps its initial value, so Run does nothing and the job
            // cannot start.
            if (mItems.Count > 0)
            {
                foreach (var jobStream in mStreams)
                    jobStream.Complete();

                mProcessStage = ProcessStage.StartReady;
            }
        }

        #endregion

        #region Properties

        public JobStreamCollection Streams {
            get { return mStreams; }
        }
        public JobItemCollection Items {
            get { return mItems; }
        }

        public ProcessStage ProcessStage {
            get { return mProcessStage; }
            private set {
                if (mProcessStage != value) {
                    mProcessStage = value;
                    NotifyPropertyChanged("ProcessStage");
                }
            }
        }
        public bool IsSubjectOfRun
        {
            get { return (this.ProcessStage == ProcessStage.StartReady); }
        }
        public bool IsSubjectOfBreak
        {
            get { return (this.ProcessStage == ProcessStage.Executing); }
        }
        
        public double StartPower {
            get { return mStartPower; }
            private set {
                if (mStartPower != value) {
                    mStartPower = value;
                    NotifyPropertyChanged("StartPower");
                }
            }
        }
        public double DescentInPerc
        {
            get { return mDescentInPerc; }
            private set {
                if (mDescentInPerc != value) {
                    mDescentInPerc = value;
                    NotifyPropertyChanged("DescentInPerc");
                }
            }
        }
        public double DescentPower
        {
            get { return mDescentPower; }
            private set {
                if (mDescentPower != value) {
                    mDescentPower = value;
                    NotifyPropertyChanged("DescentPower");
                }
            }
        }

        /// <summary>
        /// This is recomputed from the streams on every read rather than cached.
        /// </summary>
        public int ItemCount {
            get { return QueryItemCount(); }
        }
        public int ExecutedItemCount {
            get { return mExecutedItemCount; }
            private set {
                if (mExecutedItemCount != value) {
                    mExecutedItemCount = value;
                    NotifyPropertyChanged("ExecutedItemCount");
                }
            }
        }
        #endregion

        #region Actions from Job

        public void Run()
        {
            // Only a freshly built core can start; a second Run, or a Run after a break or a
            // finish, is ignored.
            if (mProcessStage == ProcessStage.StartReady)
            {
                ProcessStage = ProcessStage.Executing;

                // Without a reading StartPower stays 0, and UpdateResultInfo then skips the
                // descent figures.
                var currentPower = AppShell.Instance.Monitor.Power;
                if (currentPower.HasValue)
                    StartPower = currentPower.Value;

                if (_steps != null)
                {
                    // The index moves from -1 to 0, which makes QuerySubjectOfBreakStreamCount
                    // look only at step 0's streams.
                    _currStepIndex = 0;
                    var step = _steps[_currStepIndex];

                    foreach (var jobStream in step.StreamCollection)
                        jobStream.Run();
                }
                else
                {
                    foreach (var jobStream in mStreams)
                        jobStream.Run();
                }
            }
        }
        #endregion

        #region Other actions

        private bool _inBreak;
        private List<JobStep> _steps;

        /// <summary>
        /// -1 means no step is active; QuerySubjectOfBreakStreamCount then counts over all streams.
        /// </summary>
        private int _currStepIndex = -1;

        /// <summary>
        /// Raised by each stream when it stops. The lock serialises these calls, so only the last
        /// stream of a step acts on it.
        /// </summary>
        private void Stream_ProcessDone(object sender, EventArgs e)
        {
            lock (mSyncRoot)
            {
                // Если есть еще потоки, работающие в данном шаге, то выходим

                if (QuerySubjectOfBreakStreamCount() != 0)
                    return;

                // Определяем не было ли прерывания процесса, если нет то, возможно есть следующий шаг

                bool inLastStep = _inBreak || (_steps == null || _currStepIndex + 1 == _steps.Count);

                // The run finishes after a break, in non-step mode, or at the last step; otherwise
                // the next step starts. For example, with 3 steps at index 1, 1+1 is not 3, so the
                // handler starts step 2 and returns.
                if (!inLastStep)
                {
                    _currStepIndex ++;
                    var step = _steps[_currStepIndex];

                    foreach (var jobStream in step.StreamCollection)
                        jobStream.Run();

                    return;
                }

                // Переходим к завершению процесса

                if (this.ProcessStage == ProcessStage.Finished)
                    return;

                // The Finished check just above, together with setting the stage here, ensures the
                // summary is logged and saved once even if more done events arrive.
                this.ProcessStage = ProcessStage.Finished;

                // UpdateResultInfo refreshes mCurrentPower and the descent figures. Without a
                // reading, the log shows the last values that were set.
                var lastPower = AppShell.Instance.Monitor.Power;
                if (lastPower.HasValue)
                    UpdateResultInfo(lastPower.Value);

                mOwner.LogContent.AddLine("----");
                // Argument {4}, the measurement unit, is used for both power values.
                mOwner.LogContent.AddLine(string.Format("{0}\t [Мощность до: {1:N2} {4}] [Мощность после: {2:N2} {4}] [Снижение: {3:N1} %]",
                    DateTime.Now, mStartPower, mCurrentPower, mDescentInPerc,
                    AppShell.Instance.Graphic.Measure));

                bool anyListed = false;
                double sumPower = 0.0;
                foreach(JobItem item in mItems)
                {
                    // Only items that were attempted and ended in Success are listed. The section
                    // heading is added before the first such item, and there is no heading if
                    // there are none.
                    if (item.AttemptCount > 0 && item.JobResult.Equals(JobResult.Success))
                    {
                        if (!anyListed)
                        {
                            anyListed = true;
                            mOwner.LogContent.AddLine("");
                            mOwner.LogContent.AddLine("Отключено:");
                        }

                        RestrItem restrItem = item.RestrItem;
                        
                        // Each listed item's power comes from GetMemPower and is added to the
                        // total printed after the list.
                        double power = restrItem.GetMemPower();
                        sumPower += power;

                        mOwner.LogContent.AddLine(string.Format("[{0}] [{1}]\t Мощность = {2:N2} {3}",
                            restrItem.CommandTagId, restrItem.ObjectName,
                            power, AppShell.Instance.Graphic.Measure));
                    }
                }

                if (anyListed) mOwner.LogContent.AddLine(string.Format(
                    "Всего отключено {0:N2} {1}", sumPower, AppShell.Instance.Graphic.Measure));

                // The whole log is saved, including the header Job.Run wrote before starting.
                LogFile.AddFile(mOwner.LogContent.Lines);
            }
        }

        public void Break()
        {
            if (mProcessStage == ProcessStage.Executing)
            {
                // The flag is set before the streams are broken, so the done handler finishes the
                // run instead of starting the next step.
                _inBreak = true;
                // All streams receive Break, including streams of later steps that never started.
                foreach(JobStream jobStream in mStreams)
                    jobStream.Break();
            }
        }

        public void UpdateResultInfo(double? pCurrentPower)
        {
            if (pCurrentPower.HasValue)
            {
                mCurrentPower = pCurrentPower.Value;

                // Descent is computed only for a positive start power, which avoids division by
                // zero. For example, start 200 and current 150 give DescentPower 50 and
                // DescentInPerc 25.
                if (mStartPower > 0.0)
                {
                    DescentPower = mStartPower - mCurrentPower;
                    DescentInPerc = 100.0 * (mStartPower - mCurrentPower) / mStartPower;
                }
            }

            // The executed count is refreshed even when no power value is passed.
            ExecutedItemCount = QueryExecutedItemCount();
        }

        #endregion
        #region Helper Methods

        private int QuerySubjectOfBreakStreamCount() {
            int result = 0;
            // Only the active step's streams are counted, so a finished step lets the next one
            // start while later steps still sit idle.
            JobStreamCollection streams = (_currStepIndex == -1) ? mStreams :
                _steps[_currStepIndex].StreamCollection;
            foreach (JobStream jobStream in streams) {
                ProcessStage stage = jobStream.ProcessStage;
                if (stage == ProcessStage.Executing)
                    result += 1;
            }
            return result;
        }

        private int QueryItemCount()
        {
            int result = 0;
            foreach(JobStream jobStream in mStreams)
                result += jobStream.ItemCount;
            
            return result;
        }
        private int QueryExecutedItemCount()
        {
            int result = 0;
            foreach(JobStream jobStream in mStreams)
                result += jobStream.ExecutedItemCount;
                    
            return result;
        }

        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// JobStep groups the streams of one list in ManySeparated; its streams are also held in
        /// mStreams.
        /// </summary>
        private class JobStep
        {
            public JobStreamCollection StreamCollection
            {
                get { return _streams; }
            }

            private readonly JobStreamCollection _streams = new JobStreamCollection();
         }

        /// <summary>
        /// Nothing is released here. Job.Dispose calls this method but still keeps its reference to
        /// the core.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is queued onto the main form's thread like in Job, and the queued call
        /// re-checks for subscribers.
        /// </summary>
        private void NotifyPropertyChanged(string pPropName) {
            if (PropertyChanged != null)
               ControlFns.BeginInvoke(AppShell.Instance.MainForm, new Action<string>(NotifyPropertyChangedImpl), pPropName);
        }
        private void NotifyPropertyChangedImpl(string pPropName) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(pPropName));
        }

        #endregion
    }
}
