/*
 * Registers commands by name, either as ready objects or from execute and update handlers. It
 * attaches menu, tool-strip and control invokers by that name, updates all commands, and tries to
 * run one by name.
 */
namespace QUANOVAN.Soldario.AF.WinForms
{
  using System.Windows.Forms;

  public interface IUICommandService
  {
    bool ContainsCommand(string pCommandName);
    
    void AddCommand(UICommand pCommand);
    void AddCommand(string pCommandName, CommandExecuteHandler pExecuteHandler, CommandUpdateHandler pUpdateHandler);

    void AddInvoker(string pCommandName, Control button);
    void AddInvoker(string pCommandName, ToolStripMenuItem pMenuItem);
    void AddInvoker(string pCommandName, ToolStripButton pButton);
    void AddInvokers(string pCommandName, ToolStripMenuItem pMenuItem, ToolStripButton pButton);

    void UpdateCommands();
    void TryExecute(string pCommandName);
  }
}
