/*
 * Shows a status text for the life of a using block and writes an empty string on Dispose, so an
 * enclosing span's text is not put back.
 */
using System;

namespace QUANOVAN.Soldario.AF.WinForms
{
	public class StatusSpan : IDisposable
	{
		private readonly IStatusBarService mStatusBarService;
		
		public StatusSpan(IStatusBarService pStatusBarService, string pValue)
		{
			mStatusBarService = pStatusBarService;
			if (mStatusBarService != null)
				mStatusBarService.Update(pValue);
		}
		
		public void Dispose()
		{
			if (mStatusBarService != null)
			{
				mStatusBarService.Update("");
			}
		}
	}
}
