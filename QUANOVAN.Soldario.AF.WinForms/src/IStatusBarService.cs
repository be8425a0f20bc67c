/*
 * Sets status-bar text, or opens a StatusSpan for given text.
 */
namespace QUANOVAN.Soldario.AF.WinForms
{
  public interface IStatusBarService
  {
    void Update(string pValue);
    StatusSpan NewSpan(string pValue);
  }
}
