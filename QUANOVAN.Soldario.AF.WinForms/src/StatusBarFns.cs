/*
 * Static helpers that route status bar calls to the shell's status bar service and do nothing
 * without one.
 */
using QUANOVAN.Soldario.AF.Core;
namespace QUANOVAN.Soldario.AF.WinForms
{
	/// <summary>
	/// ステータスバー制御機能
	/// </summary>
	public static class StatusBarFns
	{
		/// <summary>
		/// 内容を更新する
		/// </summary>
		/// <param name="pValue">内容</param>
		public static void Update(string pValue)
		{
			IStatusBarService lService = AppShellWF.Instance.StatusBarService;
			if (lService == null)
				return;
			lService.Update(pValue);
		}
		
		/// <summary>
		/// ステータススパンを新規作成する
		/// </summary>
		/// <param name="pValue">内容</param>
		public static StatusSpan NewSpan(string pValue)
		{
			IStatusBarService lService = AppShellWF.Instance.StatusBarService;
			if (lService == null)
				return null;
			return lService.NewSpan(pValue);
		}
	}
}
