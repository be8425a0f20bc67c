/*
 * Extends the core shell contract with settable message-box, status-bar and UI-command services.
 */
namespace QUANOVAN.Soldario.AF.WinForms
{
  using QUANOVAN.Soldario.AF.Core;

  public interface IAppShellWF : IAppShell
  {
    IMessageBoxService MessageBoxService{get;set;}
    IStatusBarService StatusBarService{get;set;}
    IUICommandService CommandService{get;set;}
  }
}
