namespace QUANOVAN.Soldario.AF.WinForms
{
  /// <summary>
  /// Contract for showing text, lists and key/value tables to the user.
  /// </summary>
  public interface IMessageBoxService
  {
    void Show(string pValue, string pCaption);
    void Show(string pValue);

    void ShowArray(object[] pArr);
    void ShowList(System.Collections.IList pList);
    void ShowDictionary(System.Collections.IDictionary pDictionary);
    /// <summary>
    /// pKeyWidth and pValueWidth are column widths for key and value; negative means left-aligned.
    /// </summary>
    void ShowDictionary(System.Collections.IDictionary pDictionary, int pKeyWidth, int pValueWidth);
  }
}
