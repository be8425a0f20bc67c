/*
 * A named command that menu items, toolbar buttons and plain controls can fire. Each click reaches
 * OnExecute, which first runs the owning service's before-handler and then the command's own
 * execute handlers in the order they were added. Enabled and Checked keep a value and copy it to
 * the invokers attached at that moment, while Update only calls the update handlers with this
 * command.
 */
using System;
using System.Windows.Forms;

namespace QUANOVAN.Soldario.AF.WinForms
{
	/// <summary>
	/// GUIから呼ぶコマンド
	/// </summary>
	public class UICommand : IUICommand
	{
		// -----	フィールド定義
		private readonly string				m_commandKey;
		private bool						m_bChecked;
		private bool						m_bEnabled;
		private ToolStripMenuItem			m_menuItem;
		private ToolStripButton				m_tbButton;
		private Control						m_Button;										// Form上に置くボタン用
		private UICommandService			m_Service;										// 登録したサービス(実行前ハンドラ用)
		
		/// <summary>
		/// A handler that the command service runs before any command's own execute handlers.
		/// </summary>
		public delegate void ExecuteHandler(UICommand pCommand);
		
		// Expose these delegates.
		// Callers can register their callbacks for "update" and "execute".
		private CommandUpdateHandler m_UpdateHandler;
		private CommandExecuteHandler m_ExecuteHandler;
		public event CommandUpdateHandler UpdateEvent
		{
			// Handlers live in one multicast delegate, so a handler added twice runs twice until
			// it is removed once per add.
			add		{m_UpdateHandler=(CommandUpdateHandler)Delegate.Combine(m_UpdateHandler,value);}
			remove	{m_UpdateHandler=(CommandUpdateHandler)Delegate.Remove(m_UpdateHandler,value);}
		}
		public event CommandExecuteHandler ExecuteEvent
		{
			add		{m_ExecuteHandler=(CommandExecuteHandler)Delegate.Combine(m_ExecuteHandler,value);}
			remove	{m_ExecuteHandler=(CommandExecuteHandler)Delegate.Remove(m_ExecuteHandler,value);}
		}
		
		private bool	mIsShortcutKeys = false;
		public UICommand(
			string commandKey,
			CommandExecuteHandler	handlerExecute,
			CommandUpdateHandler	handlerUpdate)
		{
			m_commandKey = commandKey;
			if( handlerExecute != null ) ExecuteEvent += handlerExecute;
			if( handlerUpdate != null ) UpdateEvent += handlerUpdate;
		}
		// 1つのコマンドに対して複数のInvoker(受動者)を持つことができ、
		// Invoker毎の種別により適切な属性を選択的に操作できるようにする。
		public void AddInvoker( ToolStripMenuItem menuItem )
		{
			// Only the first non-null menu item is kept; later ones are ignored without wiring
			// their Click, while a null leaves the slot free.
			if( m_menuItem == null )
			{
				m_menuItem = menuItem;
				if( m_menuItem != null )
				{
					// ショートカットキー使用の有無を記憶しておく
					mIsShortcutKeys = (m_menuItem.ShortcutKeys != Keys.None);
					// クリック処理を設定しておく(←ただし普通ショートカットキー使用の場合は[Click]は発生しない!?)
					m_menuItem.Click += new EventHandler(menuItem_Click);
				}
			}
		}
		public void AddInvoker( ToolStripButton tbButton )
		{
			if( m_tbButton == null )
			{
				m_tbButton = tbButton;
				if( m_tbButton != null )
					m_tbButton.Click += new EventHandler(buttonClick);
			}
		}
		/// <summary>
		/// Any Control is accepted here, and it receives Enabled but never Checked.
		/// </summary>
		public void AddInvoker( Control button )
		{
			if( m_Button == null )
			{
				m_Button = button;
				if( m_Button != null )
					m_Button.Click += new EventHandler(buttonClick);
			}
		}
		public void AddInvokers( ToolStripMenuItem menuItem, ToolStripButton tbButton )
		{
			AddInvoker(menuItem);
			AddInvoker(tbButton);
		}
		
		public string CommandKey { get { return m_commandKey; } }
		
		internal UICommandService Service { set { m_Service = value; } }
		
		public bool Enabled
		{
			get { return m_bEnabled; }
			set
			{
				// 指定された値を表示用変数にメモっておき、各Invokerに反映する。
				// メモ変数はUpdate()時に参照して個々のInvokerに反映したりもする。
				m_bEnabled = value;
				// Invokers added after this set keep their own state until the next set.
				if( m_menuItem != null )
				{
					m_menuItem.Enabled = m_bEnabled;
				}
				if( m_tbButton != null )
				{
					m_tbButton.Enabled = m_bEnabled;
				}
				if( m_Button != null )
				{
					m_Button.Enabled = m_bEnabled;
				}
			}
		}
		public bool Checked
		{
			get { return m_bChecked; }
			set
			{
				m_bChecked = value;
				if( m_menuItem != null ) m_menuItem.Checked = m_bChecked;
				if( m_tbButton != null )
				{
					// Checked reaches a toolbar button only when its AccessibleRole is PushButton.
					if( m_tbButton.AccessibleRole == AccessibleRole.PushButton )
						m_tbButton.Checked = m_bChecked;
				}
			}
		}
		
		public void Update()
		{
			OnUpdate();
		}
		
		
		public void OnExecute()
		{
			// The service is set by UICommandService.AddCommand; a command never added to a
			// service runs only its own handlers.
			if (m_Service != null) m_Service.OnExecuteBefore(this);
			if (m_ExecuteHandler != null) {m_ExecuteHandler(this);}			// Invoke 実際の画面の表示状態更新処理を呼ぶ
		}
		
		
		// =====	プライベート定義
		// デフォルトのデリゲータ(通常の[クリック]イベント用)
		private void menuItem_Click(object sender, EventArgs e)
		{
			OnExecute();
		}
		
		// デフォルトのデリゲータ(ボタンの[クリック]イベント用)
		private void buttonClick(Object sender, EventArgs e)
		{
			OnExecute();
		}
		
		private void OnUpdate()
		{
			if( m_UpdateHandler != null ) m_UpdateHandler(this);			// Invoke 実際の属性の属性の表示状態更新処理を呼ぶ
		}
	}
}
