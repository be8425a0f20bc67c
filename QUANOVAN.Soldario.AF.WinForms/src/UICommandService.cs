/*
 * Keeps commands by their key, wires invokers to them by name and runs them by name, with one
 * shared before-handler that every command added here runs ahead of its own handlers. Lookups by
 * an unknown name are ignored without error.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace QUANOVAN.Soldario.AF.WinForms
{
	public class UICommandService : IUICommandService
	{
		public UICommandService()
		{
		}
		
		// ------------------------------------------
		public bool ContainsCommand(string pCommandName)
		{
			return mCommands.ContainsKey(pCommandName);
		}
		
		public void AddCommand(UICommand pCommand)
		{
			// Dictionary.Add throws on a duplicate or null key, so use ContainsCommand when a key
			// may already exist; the service link is set only after the add succeeds.
			mCommands.Add(pCommand.CommandKey, pCommand);
			pCommand.Service = this;
		}
		
		/// <summary>
		/// The handler runs before the execute handlers of every command of this service, whichever
		/// invoker fires the command.
		/// </summary>
		public void AddExecuteBeforeHandler(UICommand.ExecuteHandler pHandler)
		{
			mExecuteBeforeHandler += pHandler;
		}
		
		internal void OnExecuteBefore(UICommand pCommand)
		{
			if (mExecuteBeforeHandler != null)
				mExecuteBeforeHandler(pCommand);
		}
		
		public void AddCommand(string pCommandName, CommandExecuteHandler pExecuteHandler, CommandUpdateHandler pUpdateHandler)
		{
			var lCommand = new UICommand(pCommandName, pExecuteHandler, pUpdateHandler);
			AddCommand(lCommand);
		}
		
		public void AddInvoker(string pCommandName, Control button)
		{
			UICommand lCommand;
			// An unknown name adds nothing, and a command that already has a control keeps it.
			if (mCommands.TryGetValue(pCommandName, out lCommand))
				lCommand.AddInvoker(button);
		}
		
		public void AddInvoker(string pCommandName, ToolStripMenuItem pMenuItem)
		{
			UICommand lCommand;
			if (mCommands.TryGetValue(pCommandName, out lCommand))
				lCommand.AddInvoker(pMenuItem);
		}
		
		public void AddInvoker(string pCommandName, ToolStripButton pButton)
		{
			UICommand lCommand;
			if (mCommands.TryGetValue(pCommandName, out lCommand))
				lCommand.AddInvoker(pButton);
		}
		
		public void AddInvokers(string pCommandName, ToolStripMenuItem pMenuItem, ToolStripButton pButton)
		{
			UICommand lCommand;
			if (mCommands.TryGetValue(pCommandName, out lCommand))
				lCommand.AddInvokers(pMenuItem, pButton);
		}
		
		public void UpdateCommands()
		{
			// Update handlers run in dictionary enumeration order, which is not guaranteed to be
			// insertion order.
			foreach (var lValue in mCommands.Values)
				lValue.Update();
		}
		
		
		// ============================================================
		public void TryExecute(string pCommandName)
		{
			UICommand lCommand;
			// Runs the full execute path, including the shared before-handler, just as a click
			// would.
			if (mCommands.TryGetValue(pCommandName, out lCommand))
				lCommand.OnExecute();
		}
		

		// =====	非公開定義
		private readonly Dictionary<string,UICommand> mCommands = new Dictionary<string,UICommand>();
		private UICommand.ExecuteHandler mExecuteBeforeHandler;
	}
}
