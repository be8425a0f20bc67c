/*
 * Defines a keyed UI command that menu items, tool-strip buttons or plain controls can invoke.
 * Handlers subscribe to its execute and update events, and Enabled and Checked carry its UI state.
 */
namespace QUANOVAN.Soldario.AF.WinForms
{
  using System.Windows.Forms;

  public delegate void CommandExecuteHandler(IUICommand cmd);
  public delegate void CommandUpdateHandler(IUICommand cmd);

  public interface IUICommand
  {
    string CommandKey{get;}
    void AddInvoker(ToolStripMenuItem menuItem);
    void AddInvoker(ToolStripButton tbButton);
    void AddInvoker(Control button);
    void AddInvokers(ToolStripMenuItem menuItem, ToolStripButton tbButton);
    event CommandUpdateHandler UpdateEvent;
    event CommandExecuteHandler ExecuteEvent;
    bool Enabled{get;set;}
    bool Checked{get;set;}
    void Update();
  }
}
