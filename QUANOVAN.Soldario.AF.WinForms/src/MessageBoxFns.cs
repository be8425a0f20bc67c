/*
 * Static helpers that forward message box calls to the shell's message box service and do nothing
 * when no such service has been set.
 */
using System.Collections;
using System.Windows.Forms;

namespace QUANOVAN.Soldario.AF.WinForms
{
	public static class MessageBoxFns
	{
		public static void Show(string pValue)
		{
			// A null caption is passed on to the service unchanged.
			Show(pValue, null);
		}
		
		public static void Show(string pValue, string pCaption)
		{
			IMessageBoxService lService = AppShellWF.Instance.MessageBoxService;
			if (lService == null)
				return;
			lService.Show(pValue, pCaption);
		}
		
		
		public static void ShowArray(object[] pArr)
		{
			IMessageBoxService lService = AppShellWF.Instance.MessageBoxService;
			if (lService == null)
				return;
			lService.ShowArray(pArr);
		}
		
		public static void ShowList(IList pList)
		{
			IMessageBoxService lService = AppShellWF.Instance.MessageBoxService;
			if (lService == null)
				return;
			lService.ShowList(pList);
		}
		
		public static void ShowDictionary(IDictionary pDictionary, int pKeyWidth = -80, int pValueWidth = 30)
		{
			IMessageBoxService lService = AppShellWF.Instance.MessageBoxService;
			if (lService == null)
				return;
			// The default widths are forwarded as given; this class does not interpret them.
			lService.ShowDictionary(pDictionary, pKeyWidth, pValueWidth);
		}
	}
}
