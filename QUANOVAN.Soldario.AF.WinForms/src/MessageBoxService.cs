/*
 * Shows message boxes for plain text, lists, arrays and dictionaries. Each public method first
 * returns silently while the main form is stopping. It then hands a private static worker and its
 * arguments to ControlFns.Invoke together with the main form. The workers ignore a null list or
 * dictionary, skip null items, and turn a null caption into an empty one.
 */
namespace QUANOVAN.Soldario.AF.WinForms
{
  using System;
  using System.Windows.Forms;
  using QUANOVAN.Soldario.Util;
  using QUANOVAN.Soldario.WinForms;

  public class MessageBoxService : IMessageBoxService
  {
    public MessageBoxService()
    {
    }

    public void Show(string pValue, string pCaption)
    {
      if ( AppShellWF.Instance.MainFormBaseService.InStopping )
        return;

      // The object array must match the Action's parameters in count and order, here value then
      // caption.
      ControlFns.Invoke
      (
        AppShellWF.Instance.MainForm,
        new QUANOVAN.Soldario.Util.Action<string, string>(ShowImpl),
        new object[] { pValue, pCaption }
      );
    }

    public void Show(string pValue)
    {
      if ( AppShellWF.Instance.MainFormBaseService.InStopping )
        return;

      ControlFns.Invoke
      (
        AppShellWF.Instance.MainForm,
        new QUANOVAN.Soldario.Util.Action<string, string>(ShowImpl),
        new object[] { pValue, null }
      );
    }

    public void ShowArray(object[] pArr)
    {
      if ( AppShellWF.Instance.MainFormBaseService.InStopping )
        return;

      // An object array implements IList, so arrays and lists share the same worker.
      ControlFns.Invoke
      (
        AppShellWF.Instance.MainForm,
        new QUANOVAN.Soldario.Util.Action<System.Collections.IList, String>(ShowListImpl),
        new object[] { pArr, null }
      );
    }

    public void ShowList(System.Collections.IList pList)
    {
      if ( AppShellWF.Instance.MainFormBaseService.InStopping )
        return;

      ControlFns.Invoke
      (
        AppShellWF.Instance.MainForm,
        new QUANOVAN.Soldario.Util.Action<System.Collections.IList, String>(ShowListImpl),
        new object[] { pList, null }
      );
    }

    public void ShowDictionary(System.Collections.IDictionary pDictionary)
    {
      if ( AppShellWF.Instance.MainFormBaseService.InStopping )
        return;

      // The defaults must be passed here because the four-parameter Action has no optional
      // parameters. With -80 and 30, keys fill a left-aligned 80-character column and values a
      // right-aligned 30-character column.
      ControlFns.Invoke
      (
        AppShellWF.Instance.MainForm,
        new QUANOVAN.Soldario.Util.Action<System.Collections.IDictionary, String, Int32, Int32>(ShowDictionaryImpl),
        new object[] { pDictionary, null, -80, 30 }
      );
    }

    public void ShowDictionary(System.Collections.IDictionary pDictionary, int pKeyWidth, int pValueWidth)
    {
      if ( AppShellWF.Instance.MainFormBaseService.InStopping )
        return;

      ControlFns.Invoke
      (
        AppShellWF.Instance.MainForm,
        new QUANOVAN.Soldario.Util.Action<System.Collections.IDictionary, String, Int32, Int32>(ShowDictionaryImpl),
        new object[] { pDictionary, null, pKeyWidth, pValueWidth }
      );
    }

    private static void ShowImpl(string pValue, string pCaption)
    {
      System.Windows.Forms.MessageBox.Show(pValue, pCaption ?? ""); 
    }

    private static void ShowListImpl(System.Collections.IList pList, string pCaption)
    {
      if ( pList == null )
        return;

      var strBldr = new System.Text.StringBuilder();
      // Each non-null item gets its own line through ToString; an empty list still shows an empty
      // box.
      foreach ( var obj in pList )
        if ( obj != null )
          strBldr.AppendLine(obj.ToString());

      System.Windows.Forms.MessageBox.Show(strBldr.ToString(), pCaption ?? ""); 
    }

    private static void ShowDictionaryImpl(System.Collections.IDictionary pDictionary, string pCaption, int pKeyWidth = -80, int pValueWidth = 30)
    {
      if ( pDictionary == null )
        return;

      // Doubled braces are literal braces, so -80 and 30 give "{0,-80} : {1,30}". For example, key
      // "Name" and value "Ann" yield "Name" padded to 80 characters, then " : ", then "Ann"
      // right-aligned in 30 characters.
      var lineFormat = String.Format("{{0,{0}}} : {{1,{1}}}", pKeyWidth, pValueWidth);
      var strBldr = new System.Text.StringBuilder();

      foreach ( System.Collections.DictionaryEntry pair in pDictionary )
        if ( pair.Key != null && pair.Value != null )
          strBldr.AppendLine(String.Format(lineFormat, pair.Key, pair.Value));
      
      System.Windows.Forms.MessageBox.Show(strBldr.ToString(), pCaption ?? ""); 
    }
  }
}
