using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using QUANOVAN.Soldario.AF.WinForms;
using QUANOVAN.Soldario.WinForms;

namespace AFExample
{
	/// <summary>
	/// Shows the settings read from _AF.xml, the trace log's lines and the status text.
	/// </summary>
	public class MainForm : Form, IMainFormBaseService
	{
		private readonly ExampleSettings mSettings;
		private TextBox _SettingsTextBox;
		private Panel _ColorPanel;
		private TextBox _ServerTextBox;
		private TextBox _PipeTextBox;
		private Button _WriteServerButton;
		private Button _AddLinesButton;
		private Button _SpanButton;
		private Button _LimitButton;
		private CheckBox _ActiveModeCheckBox;
		private DataGridView _TraceGridView;
		private StatusStrip _StatusStrip;
		private ToolStripStatusLabel _StatusLabel;
		private bool mInStopping;

		public MainForm(ExampleSettings pSettings)
		{
			mSettings = pSettings;
			InitializeComponent();
		}

		#region IMainFormBaseService

		Form IMainFormBaseService.MainForm
		{
			get { return this; }
		}

		public bool InStopping
		{
			get { return mInStopping; }
		}

		public void ShowStatus(string pValue)
		{
			_StatusLabel.Text = pValue;
		}

		#endregion

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Registered before StatusBarFns.Update below, since the status bar and trace services
			// read MainFormBaseService on every call.
			AppShellWF.Instance.MainFormBaseService = this;

			// Bound to the live collection. Lines added on worker threads reach the grid because
			// TraceLineCollection posts its changes to the main thread.
			_TraceGridView.DataSource = AppShellWF.Instance.TraceService.Lines;
			_SettingsTextBox.Text = SettingsText();
			_ServerTextBox.Text = mSettings.TmcServerName;
			_PipeTextBox.Text = mSettings.TmcPipeName;

			Color lColor = DrawingFns.ToColor(mSettings.ColorName, Color.Gray);
			AddColorLabel(mSettings.ColorName ?? "Gray", lColor);
			AddColorLabel("-40 %", DrawingFns.DarkenColor(lColor, 40));
			AddColorLabel("+60 %", DrawingFns.LightenColor(lColor, 60));

			StatusBarFns.Update("Готово");
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// Set before base.OnClosing so that services checking InStopping stop posting to the
			// form while it closes.
			mInStopping = true;
			base.OnClosing(e);
		}

		private string SettingsText()
		{
			string lQueues, lAllQueues;
			// Only active templates are loaded, so a missing template may exist in _AF.xml but be
			// inactive.
			bool lHasQueues = mSettings.GetSqlTemplate("queues", out lQueues);
			bool lHasAllQueues = mSettings.GetSqlTemplate("allQueues", out lAllQueues);
			var lSb = new StringBuilder();
			lSb.AppendLine("Процесс: " + mSettings.ProcessName + ", отладка: " + (mSettings.DebugMode ? "да" : "нет"));
			lSb.AppendLine("Текстовый редактор: " + mSettings.TextEditor);
			lSb.AppendLine("XML-редактор: " + mSettings.XmlEditor);
			lSb.AppendLine("Сервер ТМ: " + mSettings.TmcServerName + ", канал: " + mSettings.TmcPipeName);
			lSb.AppendLine("База данных: " + mSettings.ConnectionString + "; вход через форму: " + (mSettings.UsesLoginForm ? "да, " + mSettings.UserId : "нет"));
			lSb.AppendLine("Шаблон SQL queues: " + (lHasQueues ? lQueues : "нет"));
			lSb.Append("Шаблон SQL allQueues: " + (lHasAllQueues ? lAllQueues : "нет (не активен)"));
			return lSb.ToString();
		}

		private void AddColorLabel(string pText, Color pColor)
		{
			_ColorPanel.Controls.Add(new Label { Text = pText, BackColor = pColor, Width = 110, Height = 24, TextAlign = ContentAlignment.MiddleCenter, Margin = new Padding(3) });
		}

		private void _WriteServerButton_Click(object sender, EventArgs e)
		{
			// The settings get the form values first, since WriteDoc_TmConnectionString copies the
			// object's server and pipe into the document. ReadLooseFile needs _AF.xml beside the
			// executable, even if the settings came from an embedded copy.
			mSettings.SetTmServer(_ServerTextBox.Text, _PipeTextBox.Text);
			var lDoc = mSettings.ReadLooseFile();
			mSettings.WriteDoc_TmConnectionString(lDoc);
			mSettings.WriteLooseFile(lDoc);
			_SettingsTextBox.Text = SettingsText();
			StatusBarFns.Update("Сервер записан в _AF.xml");
		}

		private void _AddLinesButton_Click(object sender, EventArgs e)
		{
			// Outside active mode only errors are kept; the debug line needs debug mode, and the
			// verbosity 1 line a service verbosity of 1.
			TraceFns.AddLine("Информация");
			TraceFns.AddWarning("Предупреждение");
			TraceFns.AddError("Ошибка");
			TraceFns.AddError_d("Ошибка (отладка)");
			TraceFns.AddLine("Подробно", 1);
			StatusBarFns.Update("Строк трассировки: " + AppShellWF.Instance.TraceService.Lines.Count);
		}

		private void _SpanButton_Click(object sender, EventArgs e)
		{
			// The operation runs off the window's thread, so its status text shows while it runs.
			ThreadPool.QueueUserWorkItem(pState =>
			{
				using (StatusBarFns.NewSpan("Операция выполняется..."))
				using (TraceFns.NewSpan(TraceLineSpec.NewError("Операция")))
					Thread.Sleep(1500);
			});
		}

		private void _LimitButton_Click(object sender, EventArgs e)
		{
			// Errors are used because outside active mode only errors are kept.
			for (int i = 0; i < 700; i++)
				TraceFns.AddError("Строка " + (i + 1));
			StatusBarFns.Update("Строк трассировки: " + AppShellWF.Instance.TraceService.Lines.Count);
		}

		private void _ActiveModeCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			AppShellWF.Instance.TraceService.ActiveMode = _ActiveModeCheckBox.Checked;
		}

		private static Button NewButton(string pName, string pText, EventHandler pClick)
		{
			var lButton = new Button { Name = pName, Text = pText, AutoSize = true, Margin = new Padding(3) };
			lButton.Click += pClick;
			return lButton;
		}

		/// <summary>
		/// WinForms docks the last-added control first, so the status strip and settings box claim
		/// the edges before the grid fills the rest.
		/// </summary>
		private void InitializeComponent()
		{
			_SettingsTextBox = new TextBox { Name = "_SettingsTextBox", Dock = DockStyle.Top, Height = 125, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
			_ColorPanel = new FlowLayoutPanel { Name = "_ColorPanel", Dock = DockStyle.Top, Height = 32 };

			var lServerPanel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
			_ServerTextBox = new TextBox { Name = "_ServerTextBox", Width = 160 };
			_PipeTextBox = new TextBox { Name = "_PipeTextBox", Width = 120 };
			_WriteServerButton = NewButton("_WriteServerButton", "Записать в _AF.xml", _WriteServerButton_Click);
			lServerPanel.Controls.AddRange(new Control[] { new Label { Text = "Сервер, канал:", AutoSize = true, Margin = new Padding(3, 8, 3, 3) }, _ServerTextBox, _PipeTextBox, _WriteServerButton });

			var lTracePanel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
			_AddLinesButton = NewButton("_AddLinesButton", "Строки трассировки", _AddLinesButton_Click);
			_SpanButton = NewButton("_SpanButton", "Операция", _SpanButton_Click);
			_LimitButton = NewButton("_LimitButton", "+700 строк", _LimitButton_Click);
			_ActiveModeCheckBox = new CheckBox { Name = "_ActiveModeCheckBox", Text = "Активный режим", AutoSize = true, Margin = new Padding(3, 7, 3, 3) };
			_ActiveModeCheckBox.CheckedChanged += _ActiveModeCheckBox_CheckedChanged;
			lTracePanel.Controls.AddRange(new Control[] { _AddLinesButton, _SpanButton, _LimitButton, _ActiveModeCheckBox });

			_TraceGridView = new DataGridView { Name = "_TraceGridView", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
			_StatusStrip = new StatusStrip { Name = "_StatusStrip" };
			_StatusLabel = new ToolStripStatusLabel { Name = "_StatusLabel" };
			_StatusStrip.Items.Add(_StatusLabel);

			Controls.Add(_TraceGridView);
			Controls.Add(lTracePanel);
			Controls.Add(lServerPanel);
			Controls.Add(_ColorPanel);
			Controls.Add(_SettingsTextBox);
			Controls.Add(_StatusStrip);
			ClientSize = new Size(900, 600);
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Пример библиотек AF";
		}
	}
}
