using System;
using System.Windows.Forms;

using QUANOVAN.Soldario.WinForms;
using TmCommanderAdmin.Forms;

namespace TmCommanderAdmin {
  static class Program {
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main() {
      // Exceptions on the UI thread go to ThreadException instead of ending the program.
      Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
      Application.ThreadException += (s, e) => ExceptionForm.ProcessException(e.Exception, true, true);
      // Exceptions on other threads arrive here. ExceptionObject need not be an Exception, and
      // such objects are not shown.
      AppDomain.CurrentDomain.UnhandledException += (s, e) => {
        Exception lException = e.ExceptionObject as Exception;
        if (lException != null) ExceptionForm.ProcessException(lException, true, true);
      };

      using (var lShell = new AppShell()) {
        try {
          // Services are added before MainForm is created.
          lShell.AddServices();
          Application.EnableVisualStyles();
          Application.SetCompatibleTextRenderingDefault(false);
          Application.Run(new MainForm());
        } catch (Exception ex) {
          ExceptionForm.ProcessException(ex, true, true);
        }
      }
    }
  }
}
