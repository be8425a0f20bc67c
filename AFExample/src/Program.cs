using System;
using System.Windows.Forms;
using QUANOVAN.Soldario.AF.WinForms;
using QUANOVAN.Soldario.WinForms;
using QUANOVAN.Soldario.WinForms.Splash;

namespace AFExample
{
	/// <summary>
	/// Example of the AF and Soldario libraries' jobs that TmCommander does not use: settings of
	/// _AF.xml, the trace log, the status bar and the splash screen.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
			Application.ThreadException += (s, e) => ExceptionForm.ProcessException(e.Exception, true, true);
			Application.EnableVisualStyles();

			MainForm lForm;
			// The splash shows while the shell and its services are made.
			using (new SplashLauncher())
			{
				var lShell = new AppShellWF();
				var lSettings = new ExampleSettings();
				lSettings.Load();
				lShell.Settings = lSettings;
				lShell.TraceService = new TraceService();
				lShell.StatusBarService = new StatusBarService();
				lForm = new MainForm(lSettings);
			}
			Application.Run(lForm);
		}
	}
}
