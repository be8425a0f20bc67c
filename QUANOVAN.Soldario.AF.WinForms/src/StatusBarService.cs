/*
 * Hands status text to ControlFns.BeginInvoke with the main form, and UpdateImpl then passes it to
 * the main-form service for display; updates are dropped while that service reports it is
 * stopping.
 */
using System;
using QUANOVAN.Soldario.WinForms;
namespace QUANOVAN.Soldario.AF.WinForms
{
	// =====	定義
	public class StatusBarService : IStatusBarService
	{
		public StatusBarService()
		{
		}
		// ---------------------------------
		
		public void Update(string pValue)
		{
			// 終了中なら抜け
			if (AppShellWF.Instance.MainFormBaseService.InStopping)
				return;
			
			ControlFns.BeginInvoke(AppShellWF.Instance.MainForm, (Action<string>)UpdateImpl, new object[] { pValue });
		}
		
		public StatusSpan NewSpan(string pValue)
		{
			return new StatusSpan(this, pValue);
		}
		
		
		// ==========	プライベート
		private static void UpdateImpl(string pValue)
		{
			AppShellWF.Instance.MainFormBaseService.ShowStatus(pValue);
		}
	}
}
