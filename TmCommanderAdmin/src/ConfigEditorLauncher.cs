/*
 * Starts an external editor executable on the configuration file, keeping one Process per launcher
 * so that a later Show restarts it, and killing it on Dispose.
 */
using System;
using System.Diagnostics;

using QUANOVAN.Soldario.AF.WinForms;
using QUANOVAN.TmCommander.Common;

namespace TmCommanderAdmin {
    class ConfigEditorLauncher : IDisposable {

        readonly string mExeName;

        Process mProcess;

        public ConfigEditorLauncher(string pExeName) {
            mExeName = pExeName;
        }
        public void Show() {
            if (mProcess == null) {
                mProcess = new System.Diagnostics.Process();
                mProcess.StartInfo.FileName = mExeName;
                // The path is wrapped in quotes so a file name with spaces reaches the editor as
                // one argument.
                mProcess.StartInfo.Arguments = "\"" + CommonFns.ConfigFileFullName + "\"";
                try {
                    mProcess.Start();
                } catch (Exception) {
                    // Clearing the field lets a later Show build a fresh Process; the exception is
                    // rethrown after the message.
                    mProcess = null;
                    MessageBoxFns.Show("Вызов : " + mExeName);
                    throw;
                }
            } else {
                if (!mProcess.HasExited) mProcess.Kill();
                // Restarts with the StartInfo set on the first call, so the editor reopens the
                // same file.
                mProcess.Start();
            }
        }
        void mProcess_Exited(object sender, EventArgs e) {
        
        }
        public void Dispose() {
            if (mProcess != null) {
                if (!mProcess.HasExited) mProcess.Kill();
                mProcess.Dispose();
                mProcess = null;
            }
        }
    }
}
