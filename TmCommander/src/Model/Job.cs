/*
 * Job holds at most one JobCore at a time and drives its lifecycle for the UI. Run builds a core
 * from the restriction lists currently selected in the shared RestrCollection, writes a log header
 * and starts the core. New discards a core that is not executing and clears that selection, and
 * Break forwards to the core. RunFired and NewFired are raised after the core reference has been
 * switched. Property-change notifications are queued onto the main form with BeginInvoke, so
 * handlers run on its thread rather than on the caller's.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using QUANOVAN.Soldario.WinForms;

namespace TmCommander.Model
{
    public class Job : INotifyPropertyChanged, IDisposable
    {
        #region Fields

        /// <summary>
        /// Null until a successful Run and again after New; IsJobCreated and all IsSubjectOf*
        /// properties are derived from it.
        /// </summary>
        private JobCore mCore;
        private bool mAllowStreams;

        #endregion

        #region Events

        public event EventHandler<EventArgs> RunFired;
        public event EventHandler<EventArgs> NewFired;

        private void OnRunFired() {
            if (RunFired != null) RunFired(this, EventArgs.Empty);
        }
        private void OnNewFired()
        {
            if (NewFired != null) NewFired(this, EventArgs.Empty);
        }

        #endregion

        #region Constructors

        public Job() {
            // JobCore reads this flag once, in its constructor, so a change affects only the next
            // Run.
            mAllowStreams = true;
        }
        private readonly LogContent mLogContent = new LogContent();

        #endregion

        #region Properties

        public JobCore Core {
            get { return mCore; }
        }
        public LogContent LogContent
        {
            get { return mLogContent; }
        }

        public bool AllowStreams {
            get { return mAllowStreams; }
            set {
                if (mAllowStreams != value) {
                    mAllowStreams = value;
                    NotifyPropertyChanged("AllowStreams");
                }
            }
        }

        public bool IsJobCreated {
            get { return (mCore != null); }
        }
        public bool IsSubjectOfNew {
            // The core's IsSubjectOfBreak means it is executing, so New is allowed before start or
            // after finish but never mid-run.
            get { return (mCore != null) && (!mCore.IsSubjectOfBreak); }
        }
        public bool IsSubjectOfRun {
            get {
                // Run needs no existing core and at least one selected list.
                return (mCore == null) && AppShell.Instance.RestrCollection.ContainsListOfJob();
            }
        }
        public bool IsSubjectOfBreak {
            get { return (mCore != null) && mCore.IsSubjectOfBreak; }
        }

        #endregion

        #region Methods

        public void New() {
            if (IsSubjectOfNew) {
                mCore.Dispose();
                mCore = null;
                AppShell.Instance.RestrCollection.ClearListOfJob();
                OnNewFired();
            }
        }

        public void Run() {
            if (IsSubjectOfRun) {

                List<Restr> restrList = AppShell.Instance.RestrCollection.GetListOfJob();
                // An empty selection returns before a core is created, so the job state and the
                // log stay unchanged.
                if (restrList.Count == 0) return;

                mCore = new JobCore(this, restrList);

                // The log is cleared only here, so after New it still holds the previous run's
                // lines until the next Run.
                mLogContent.Clear();

                mLogContent.AddLine(AppShell.Instance.Graphic.Title);

                foreach(Restr restr in restrList)
                    mLogContent.AddLine(restr.FullName);

                mLogContent.AddLine("----");
                mLogContent.AddLine(string.Format("{0}\t Старт", DateTime.Now));
                mLogContent.AddLine("----");

                // The header is written before the core starts, so it precedes the summary the
                // core appends when it finishes.
                mCore.Run();

                OnRunFired();
            }
        }

        public void Break()
        { 
            if (IsSubjectOfBreak) mCore.Break();
        }

        public void UpdateResultInfo(double? pCurrentPower)
        {
            if (mCore != null) mCore.UpdateResultInfo(pCurrentPower);
        }

        #endregion

        #region IDisposable Implementation

        public void Dispose()
        {
            // mCore is not reset here, so IsJobCreated stays true after Dispose.
            if (mCore != null) mCore.Dispose();
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string pPropName) {
            // The check runs on the calling thread. The queued call re-checks with ?. because
            // subscribers may have detached in the meantime.
            if (PropertyChanged != null)
                ControlFns.BeginInvoke(AppShell.Instance.MainForm, new Action<string>(NotifyPropertyChangedImpl), pPropName);
        }
        private void NotifyPropertyChangedImpl(string pPropName) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(pPropName));
        }
        #endregion
    }
}
