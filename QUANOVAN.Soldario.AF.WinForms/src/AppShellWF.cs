/*
 * Holds the single WinForms application shell and the services plugged into it. The constructor
 * stores the shell in a static slot that the static helpers and services read through Instance, so
 * the shell must be built before any of them is used. Each service setter registers the value with
 * the base class through AddService and keeps a typed copy for direct reading.
 */
using System.Windows.Forms;
using QUANOVAN.Soldario.AF.Core;

namespace QUANOVAN.Soldario.AF.WinForms
{
	public class AppShellWF : AppShellBase, IAppShellWF, IAppShell
	{
		public static AppShellWF Instance
		{
			get { return msInstance; }
		}
		static AppShellWF msInstance;
		
		// ------------------------------------------
		public AppShellWF()
		{
			// Each construction replaces the stored instance, so the last shell built is the one
			// every helper sees.
			msInstance = this;
		}
		
		// ------------------------------------------
		public Form MainForm{ get { return mMainForm; }}		
		
		public ITraceService TraceService 
		{
			get{ return mTraceService; }			
			set
			{
				base.AddService<ITraceService>(value);
				mTraceService = value;
			}
		}
		
		public IMainFormBaseService MainFormBaseService
		{
			get{ return mMainFormBaseService; }
			set
			{
				base.AddService<IMainFormBaseService>(value);
				mMainFormBaseService = value;
				// The form is read once here and kept, so the setter needs a non-null service, and
				// a later change of the service's form is not seen through MainForm.
				mMainForm = mMainFormBaseService.MainForm;
			}
		}
		
		public IMessageBoxService MessageBoxService 
		{
			get{ return mMessageBoxService; }			
			set
			{
				base.AddService<IMessageBoxService>(value);
				mMessageBoxService = value;
			}
		}
		
		public IStatusBarService StatusBarService 
		{
			get{ return mStatusBarService; }			
			set
			{
				base.AddService<IStatusBarService>(value);
				mStatusBarService = value;
			}
		}
		
		public IUICommandService CommandService 
		{
			get{ return mCommandService; }			
			set
			{
				base.AddService<IUICommandService>(value);
				mCommandService = value;
			}
		}
		
		// ============================================================
		
		public void UpdateStatusBar(string pValue)
		{
			if (mStatusBarService != null)
				mStatusBarService.Update(pValue);
		}
		
		
		
		private IMainFormBaseService mMainFormBaseService;
		private Form mMainForm;
		private ITraceService mTraceService;
		private IMessageBoxService mMessageBoxService;
		private IStatusBarService mStatusBarService;
		private IUICommandService mCommandService;
	}
}
