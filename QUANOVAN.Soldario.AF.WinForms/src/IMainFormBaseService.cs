/*
 * Exposes the main form, a stopping flag, and status-text output.
 */
namespace QUANOVAN.Soldario.AF.WinForms
{
  using System.Windows.Forms;

  public interface IMainFormBaseService
  {
    Form MainForm{get;}
    bool InStopping{get;}

    void ShowStatus(string pValue);
  }
}
