/*
 * Application entry point. It installs global exception handlers and creates the shell, then
 * registers services. Unless the settings are a dummy, it lets the user confirm the start
 * settings, then loads configuration and runs the main form. Errors during startup or the message
 * loop are shown through ExceptionForm; an AbortException ends the program quietly.
 */
using System;
using System.Windows.Forms;

using QUANOVAN.Soldario.WinForms;
using QUANOVAN.TmCommander.Common;
using QUANOVAN.Soldario.Util;
using TmCommander.Forms;

namespace TmCommander {
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() {
            // CatchException routes exceptions on the UI thread to Application_ThreadException
            // instead of terminating; the AppDomain handler covers other threads.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

                // The shell is disposed after the main form closes or after any handled exception.
                using (var lShell = new AppShell()) {
                try
                {
                    lShell.AddServices();
                    
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);

                    // Declining the settings dialog aborts startup before configuration loads.
                    if (!lShell.AppSettings.IsDummy && !StartSettingsForm.ChoiceStartSettings(lShell.AppSettings)) {
                        // Thrown only to leave the try block; the empty AbortException catch
                        // swallows it so nothing is reported.
                        throw new AbortException("");
                    }
                    lShell.LoadConf();
                    Application.Run(new MainForm2());

                } catch (AbortException) {
                } catch (Exception ex) {
                    ExceptionForm.ProcessException(ex, true, true);
                }
            }
        }
        static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e) {
            ExceptionForm.ProcessException(e.Exception, true, true);
        }
        /// <summary>
        /// An ExceptionObject that is not an Exception is ignored; if reporting itself fails, the
        /// application exits.
        /// </summary>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs ea) {
            try {
                Exception ex = ea.ExceptionObject as Exception;
                if (ex != null) {
                    ExceptionForm.ProcessException(ex, true, true);
                }
            } catch (Exception) { // УБИТЬ не по-хорошему 
                Application.Exit();
            }
        }
    }
}
