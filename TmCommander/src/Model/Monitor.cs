/*
 * Holds app-wide monitoring state: two nullable power values whose changes are posted to the main
 * form's thread, and the server connection status, passed on to `MainFormService` only when it
 * changes. `Start` and `Stop` create and stop a `MonitorThread`. The two flags are plain
 * auto-properties with no notification; `ItemsForm` sets `ShowCommandAllowance` while its dialog
 * is open.
 */
using System;
using System.ComponentModel;
using System.Threading;
using QUANOVAN.Soldario.Util;
using QUANOVAN.Soldario.WinForms;
using TmCommander.Threads;

namespace TmCommander.Model
{
    public class Monitor : INotifyPropertyChanged
    {
        private MonitorThread mThread;

        private double? mPower;
        private double? mJobPower;
        /// <summary>
        /// Starts as connected, so the first `SetConnectStatus(true, ...)` counts as a change only
        /// if the machine or pipe differs.
        /// </summary>
        private bool _isConnected = true;
        private string _serverMachine;
        private string _serverPipe;

        public Monitor()
        {

        }

        public bool ShowCurrentServer { get; set; }
        public bool ShowCommandAllowance { get; set; }
        
        public double? Power
        {
            get { return mPower; }
            set
            {
                if (mPower != value)
                {
                    mPower = value;
                    NotifyPropertyChanged("Power");
                }
            }
        }

        public double? JobPower
        {
            get { return mJobPower; }
            set
            {
                if (mJobPower != value)
                {
                    mJobPower = value;
                    NotifyPropertyChanged("JobPower");
                }
            }
        }

        public bool IsConnected
        {
            get { return _isConnected; }
        }

        /// <summary>
        /// Change rules: a flip of the connected flag counts; while connected, a different machine
        /// or pipe (ordinal compare) also counts. For example, staying connected with a new pipe
        /// updates the status; staying disconnected with a new machine does not. The new values are
        /// stored in every case.
        /// </summary>
        public void SetConnectStatus(bool isConnected, string machine, string pipe)
        {
            bool isChanged = (isConnected != _isConnected);
            if (!isChanged)
            {
                if (isConnected)
                {
                    isChanged = !string.Equals(machine, _serverMachine, StringComparison.Ordinal)
                                || !string.Equals(pipe, _serverPipe, StringComparison.Ordinal);
                }
            }

            _isConnected = isConnected;
            _serverMachine = machine;
            _serverPipe = pipe;

            if (isChanged)
                UpdateStatus();
        }

        /// <summary>
        /// Status is posted once on start, whatever its value, so the main form shows the current
        /// connection before any change is reported.
        /// </summary>
        public void Start()
        {
            mThread = new MonitorThread();
            mThread.Start();

            UpdateStatus();
        }

        public void Stop()
        {
            if (mThread != null)
            {
                mThread.Stop();
                mThread = null;
            }
        }

        /// <summary>
        /// The current field values are passed as arguments when posting, so later
        /// `SetConnectStatus` calls do not change what this post shows.
        /// </summary>
        private void UpdateStatus()
        {
            AppShell.Instance.MainForm.BeginInvoke(new QUANOVAN.Soldario.Util.Action<bool, string, string>(UpdateStatusImpl),
                                                   _isConnected, _serverMachine, _serverPipe);
        }

        private void UpdateStatusImpl(bool isConnected, string machine, string pipe)
        {
            AppShell.Instance.MainFormService.UpdateStatus(isConnected, machine, pipe);
        }
        
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Posts to the main form's thread like `JobStream` does. The subscriber check is repeated
        /// when the post runs.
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
    }
}
