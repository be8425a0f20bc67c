/*
 * Runs the main window, which shows the restriction queues, the items of the selected queue and
 * the progress of a running job, and ties them to the single AppShell instance. OnLoad registers
 * the form with the shell as its two form services and builds every grid's columns in code. It
 * then binds the monitor, queue collection and job to their binding sources and subscribes to the
 * job's run and new events. JobRunFired moves the form from choice mode to run mode and binds the
 * job core and its streams, and JobNewFired moves it back. An Idle handler polls the core to drive
 * the progress bar. Toolbar buttons whose Tag names a registered command become invokers of it,
 * and each command first moves focus so that open grid edits are committed.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TmCommander.Forms;
using TmCommander.Model;
using QUANOVAN.Soldario.AF.WinForms;
using QUANOVAN.Soldario.WinForms;

namespace TmCommander.Forms
{
	partial class MainForm2 : Form, IMainFormBaseService, IMainFormService
	{
		/// <summary>
		/// Set in OnLoad and read by nearly every handler below, so any handler that uses it must
		/// not run before OnLoad.
		/// </summary>
		AppShell mShell = null;

		/// <summary>
		/// Kept from MainGrid_Build so that UpdateUi_Graphic can rewrite their header texts when
		/// another graphic is chosen; they stay null until MainGrid_Build has run.
		/// </summary>
		DataGridViewTextBoxColumn _gridColumnName1;
		DataGridViewTextBoxColumn _gridColumnName2;
		DataGridViewTextBoxColumn _gridColumnPower;
		/// <summary>
		/// Bold font for remaining counts of streams still running. JobStreamsGrid_CellFormatting
		/// creates it from the first cell style's font it sees, then reuses it for all later cells.
		/// </summary>
		Font _boldFont;

		public MainForm2()
		{
			InitializeComponent();

			// Replaces the designer's size with an outer size of 1600 by 800; OnLoad shrinks it to
			// 800 by 800 in the old layout.
			Size = new Size(1600, 800);
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Clears the designer's placeholder text until UpdateStatus writes a connection state.
			toolStripStatusLabel1.Text = null;

			mShell = AppShell.Instance;

			// The shell calls back into this form through these interfaces, for example
			// ChangeGraphicBegin and ChangeGraphicEnd, so both are set before OnMainFormLoad runs.
			mShell.MainFormBaseService = this;
			mShell.MainFormService = this;

			// Horizontal DPI is read once from a temporary Graphics, which is disposed at once;
			// the shell keeps the value.
			Graphics g = this.CreateGraphics();
			float dpiX = g.DpiX;
			g.Dispose();
			mShell.DpiX = dpiX;

			// The red warning strip shows only when the shell reports the configuration as not
			// signed.
			_SignPanel.Visible = !mShell.IsConfSigned;

			_JobParamsPanel.Visible = mShell.AppSettings.DebugMode;

			checkedValueTitleLabel.Text = mShell.MonitorConf.Title;
			checkedValueMeasureLabel.Text = mShell.MonitorConf.Measure;
			// All three unit labels show the measure from the monitor configuration.
			checkedValueMeasureLabel2.Text = checkedValueMeasureLabel3.Text = checkedValueMeasureLabel.Text;

			// Message box and trace services are installed before OnMainFormLoad; tracing receives
			// the debug flag.
			mShell.MessageBoxService = new MessageBoxService();
			mShell.TraceFileService = new TraceFileService(mShell.AppSettings.DebugMode);

			// Commands and grid columns are set up before any data source is assigned, so
			// AutoGenerateColumns is already off when the grids first get data. MainGrid_Build
			// reads mShell.Graphic, so the graphic must exist before OnMainFormLoad.
			BindUICommands();
			MainGrid_Build();
			JobStreamsGrid_Build();

			mShell.OnMainFormLoad();

			// Must follow MainGrid_Build, because it writes the headers of the columns kept in
			// _gridColumnName1, _gridColumnName2 and _gridColumnPower.
			UpdateUi_Graphic();

			mShell.Job.RunFired += new EventHandler<EventArgs>(JobRunFired);
			mShell.Job.NewFired += new EventHandler<EventArgs>(JobNewFired);

			// Data sources are assigned only after OnMainFormLoad, so the bindings use the
			// monitor, collection and job the shell holds once it has returned.
			_MonitorBindingSource.DataSource = mShell.Monitor;
			// Mono's simple bindings read their value only when bound, so the text boxes re-read
			// it on every change of their source.
			mShell.Monitor.PropertyChanged += (s, pe) => ReadBoundValues(checkedValueBox, textBox1);
			_MainCollectionBindingSource.DataSource = mShell.RestrCollection;
			_JobBindingSource.DataSource = mShell.Job;

			// The grid is bound through the binding source. Moving the grid selection therefore
			// moves Current and raises CurrentChanged, which refreshes the items grid.
			_MainDataGridView.DataSource = _MainCollectionBindingSource;
			MainGrid_ResizeColumns();

			// Starts in choice mode: queue ticks are editable and the job monitor panel is hidden.
			UpdateJobTools(true);

			// The old layout hides the items panel and its splitter and lets the queue and job
			// panel fill the width. In that layout the items grid is never built or bound, and
			// _MainCollectionBindingSource_CurrentChanged returns early.
			if (mShell.AppSettings.IsOldUi)
			{
				this.Size = new Size(800, 800);
				panel5.Visible = false;
				splitter2.Visible = false;
				panel4.Dock = DockStyle.Fill;
			}
			else
			{
				// Columns are built before the data source is set, because DetailGrid_Build is
				// what turns column generation off.
				DetailGrid_Build(itemsGridView);
				UpdateUi_items();
				// With AllowNew off, the source refuses AddNew, so the grid cannot create a
				// RestrItem.
				itemsBindingSource.AllowNew = false;
				itemsGridView.DataSource = itemsBindingSource;
			}
			// OnIdle runs each time the message loop empties, so the progress bar follows the job
			// without a timer.
			Application.Idle += new EventHandler(OnIdle);
		}

		/// <summary>
		/// Shows in the right grid the items of the queue that is Current in the main source, and
		/// titles the grid with the queue's full name. When there is no current queue, such as an
		/// empty collection or a cleared source, the title and grid are emptied.
		/// </summary>
		private void UpdateUi_items()
		{
			var restr = _MainCollectionBindingSource.Current as Restr;
			if (restr != null)
			{
				itemsGroupBox.Text = restr.FullName;
				// Mono's grid moves to the old position in the new list, which may be shorter.
				itemsBindingSource.Position = 0;
				itemsBindingSource.DataSource = restr.Items;
			}
			else
			{
				itemsGroupBox.Text = null;
				itemsBindingSource.DataSource = null;
			}
		}

		/// <summary>
		/// Copies the current graphic's title, measure and queue-name titles into the window
		/// caption, the unit label and the main grid headers. It is called on load and after every
		/// graphic change.
		/// </summary>
		private void UpdateUi_Graphic()
		{
			this.Text =  mShell.Graphic.Title;
			// The switch-on-all button shows only when the title ends with "unsafe" in any letter
			// case; for example, "Test UNSAFE" shows it and "unsafe test" hides it. Title must not
			// be null here.
			toolStripButton1.Visible = mShell.Graphic.Title.EndsWith("unsafe", StringComparison.OrdinalIgnoreCase);
			_MeasureLabel1.Text = mShell.Graphic.Measure;
			_gridColumnName1.HeaderText = mShell.Graphic.QueueName1Title;
			_gridColumnName2.HeaderText = mShell.Graphic.QueueName2Title;
			_gridColumnPower.HeaderText = "Суммарная текущая мощность включенных присоединений, " + mShell.Graphic.Measure;

		}

		bool mInStopping;
		public bool InStopping
		{
			get { return mInStopping; }
			internal set { mInStopping = value; }
		}

		#region IMainFormBaseService Members

		Form IMainFormBaseService.MainForm
		{
			// Hands the shell this form through the base service interface.
			get { return this; }
		}

		#endregion

		#region IMainFormService Members

		public void ShowStatus(string pValue)
		{
		}

		void IMainFormService.ChangeGraphicBegin()
		{
			// The new graphic may have fewer queues than the current row's number.
			_MainCollectionBindingSource.Position = 0;
		}

		/// <summary>
		/// Rebinds the main source to the collection the shell now holds (its position was set to 0
		/// in ChangeGraphicBegin), then relabels the caption and headers for the new graphic.
		/// </summary>
		void IMainFormService.ChangeGraphicEnd()
		{
			_MainCollectionBindingSource.DataSource = mShell.RestrCollection;
			UpdateUi_Graphic();
		}

		#endregion

		/// <summary>
		/// Polls the job core on every idle pass. The bar is visible only while the core is
		/// Executing, and its value is the executed item count against the maximum set in
		/// JobRunFired; for example, 12 done of 40 fills 30 percent. While the core is null,
		/// nothing changes.
		/// </summary>
		private void OnIdle(object sender, EventArgs args)
		{
			JobCore core = mShell.Job.Core;
			if (core != null)
			{
				_ToolStripProgressBar.Visible = core.ProcessStage.Equals(ProcessStage.Executing);
				_ToolStripProgressBar.Value = core.ExecutedItemCount;
			}
		}

		/// <summary>
		/// True is choice mode: parameters are enabled, the queue ticks are editable and the result
		/// panel is hidden. False is run mode, which freezes the ticks and shows the results and
		/// streams. It needs the JobChecked column that MainGrid_Build adds.
		/// </summary>
		void UpdateJobTools(bool pIsChoiceMode)
		{
			_JobParamsPanel.Enabled = pIsChoiceMode;
			_JobMonitorPanel.Visible = !pIsChoiceMode;
			_MainDataGridView.Columns["JobChecked"].ReadOnly = !pIsChoiceMode;
		}

		/// <summary>
		/// Makes each simple binding on the given controls pull the current source value and run
		/// its format again. For example, Power 1234.5 under N3 shows as 1,234.500 in an English
		/// culture.
		/// </summary>
		static void ReadBoundValues(params Control[] pControls)
		{
			foreach (Control control in pControls)
				foreach (Binding binding in control.DataBindings)
					binding.ReadValue();
		}

		/// <summary>
		/// Returns to choice mode and empties the core source, leaving the result boxes and the
		/// stream grid with nothing bound.
		/// </summary>
		void JobNewFired(object sender, EventArgs e)
		{
			UpdateJobTools(true);
			_JobCoreBindingSource.Clear();
		}

		/// <summary>
		/// Enters run mode and binds the job's current core. The core is added to
		/// _JobCoreBindingSource, whose text boxes show start power, descent and percent, and its
		/// Streams list feeds the streams grid.
		/// </summary>
		void JobRunFired(object sender, EventArgs e)
		{
			Job job = mShell.Job;
			UpdateJobTools(false);
			_JobCoreBindingSource.Add(job.Core);
			// Every property change of the core makes the three result boxes read their values
			// again.
			job.Core.PropertyChanged += (s, pe) => ReadBoundValues(_JobStartValueTextBox, _JobDescentTextBox, _JobDescentInPercTextBox);

			// Mono does not follow the parent's new core, so the streams are bound again.
			_JobStreamCollectionBindingSource.DataSource = null;
			// DataMember is set before DataSource, so the child source resolves Streams on the
			// core as soon as it is attached.
			_JobStreamCollectionBindingSource.DataMember = "Streams";
			_JobStreamCollectionBindingSource.DataSource = _JobCoreBindingSource;

			_JobStreamsDataGridView.DataSource = _JobStreamCollectionBindingSource;
			JobStreamsGrid_ResizeColumns();

			// The maximum is the core's item total, so ExecutedItemCount in OnIdle maps straight
			// onto the bar; the value starts at 0 for the new run.
			_ToolStripProgressBar.Maximum = job.Core.Items.Count;
			_ToolStripProgressBar.Value = 0;
		}

		/// <summary>
		/// Builds the queue grid columns by hand, each bound through DataPropertyName to a Restr
		/// property: an editable tick, read-only number, two names, power and counts, then a
		/// details button. The click handlers and UpdateJobTools look columns up by Name, so the
		/// names must stay as they are.
		/// </summary>
		void MainGrid_Build()
		{
			DataGridView grid = _MainDataGridView;
			// Turned off so that the grid shows only the columns added here, even when Restr has
			// more public properties.
			grid.AutoGenerateColumns = false;

			//--- JobChecked

			DataGridViewColumn gridColumn = new DataGridViewCheckBoxColumn();
			gridColumn.ReadOnly = false;
			gridColumn.Name = "JobChecked";
			gridColumn.DataPropertyName = "JobChecked";
			gridColumn.HeaderText = "Выбор очередей";
			gridColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopCenter;
			gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			gridColumn.Width = 50;

			grid.Columns.Add(gridColumn);

			//--- RestrNum

			gridColumn = new DataGridViewTextBoxColumn();
			gridColumn.ReadOnly = true;
			gridColumn.Name = "RestrNum";
			gridColumn.DataPropertyName = "RestrNum";
			gridColumn.HeaderText = "№ очереди в графике";

			gridColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopLeft;
			gridColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			gridColumn.Width = 60;
			grid.Columns.Add(gridColumn);

			//--- RestrName1
			gridColumn = _gridColumnName1 = new DataGridViewTextBoxColumn();
			gridColumn.ReadOnly = true;
			gridColumn.Name = "RestrName1";
			gridColumn.DataPropertyName = "RestrName1";
			// The header comes from the current graphic; UpdateUi_Graphic rewrites it after a
			// change.
			gridColumn.HeaderText = mShell.Graphic.QueueName1Title;

			gridColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopLeft;
			gridColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			grid.Columns.Add(gridColumn);

			//--- RestrName2
			gridColumn = _gridColumnName2 = new DataGridViewTextBoxColumn();
			gridColumn.ReadOnly = true;
			gridColumn.Name = "RestrName2";
			gridColumn.DataPropertyName = "RestrName2";
			gridColumn.HeaderText = mShell.Graphic.QueueName2Title;

			gridColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopLeft;
			gridColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			grid.Columns.Add(gridColumn);

			//--- RestrPower
			gridColumn = _gridColumnPower = new DataGridViewTextBoxColumn();
			gridColumn.ReadOnly = true;
			gridColumn.Name = "Power";
			gridColumn.DataPropertyName = "Power";
			gridColumn.HeaderText = "Суммарная текущая мощность включенных присоединений, " + mShell.Graphic.Measure;

			gridColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopCenter;
			gridColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			// N3 shows three decimals with group separators, so 12.3456 is shown as 12.346.
			gridColumn.DefaultCellStyle.Format = "N3";
			gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
			gridColumn.MinimumWidth = 90;
			grid.Columns.Add(gridColumn);

			//--- ItemCount
			gridColumn = new DataGridViewTextBoxColumn();
			gridColumn.ReadOnly = true;
			gridColumn.Name = "ItemCount";
			gridColumn.DataPropertyName = "ItemCount";
			gridColumn.HeaderText = "Всего присоединений";

			gridColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopLeft;
			gridColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			gridColumn.Width = 60;
			grid.Columns.Add(gridColumn);

			//--- ItemCount_On
			gridColumn = new DataGridViewTextBoxColumn();
			gridColumn.ReadOnly = true;
			gridColumn.Name = "ItemCount_On";
			gridColumn.DataPropertyName = "ItemCount_On";
			gridColumn.HeaderText = "Включено присоединений";

			gridColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopLeft;
			gridColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			gridColumn.Width = 60;
			grid.Columns.Add(gridColumn);

			MainGrid_AddDetailsButton();

			// The tick is committed from two events, and both paths then run the same collection
			// recheck.
			grid.CellContentClick += new DataGridViewCellEventHandler(MainGrid_CellContentClick);
			grid.CurrentCellDirtyStateChanged += new EventHandler(MainGrid_CurrentCellDirtyStateChanged);
		}

		/// <summary>
		/// Adds a button column with no data property; since UseColumnTextForButtonValue is on,
		/// every row shows the column's caption.
		/// </summary>
		void MainGrid_AddDetailsButton()
		{
			DataGridView grid = _MainDataGridView;

			var btnColumn = new DataGridViewButtonEhColumn();
			btnColumn.ReadOnly = true;
			btnColumn.Name = "DetailsButton";
			btnColumn.HeaderText = "";
			btnColumn.Text = "Детализация";
			btnColumn.UseColumnTextForButtonValue = true;
			btnColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			btnColumn.FlatStyle = FlatStyle.Standard;
			grid.Columns.Add(btnColumn);
		}

		/// <summary>
		/// Commits a tick as soon as the cell turns dirty rather than when it loses focus, so the
		/// Restr gets the new JobChecked value at once.
		/// </summary>
		void MainGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			if (_MainDataGridView.IsCurrentCellDirty)
			{
				_MainDataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);

				//-- trick!
				if (mShell.CustomerCode == 1)
				{
					// Runs after the commit, so CheckUnderJobs sees the tick just made.
					mShell.RestrCollection.CheckUnderJobs();
				}
			}
		}

		/// <summary>
		/// Dispatches clicks by column name. The details button opens the details form for the
		/// row's Restr, and the tick column commits and rechecks. Clicks on headers carry index -1
		/// and are ignored before the row's item is read.
		/// </summary>
		void MainGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 0)
				return;

			DataGridView grid = (DataGridView)sender;
			DataGridViewColumn column = grid.Columns[e.ColumnIndex];
			DataGridViewRow gridRow = grid.Rows[e.RowIndex];
			string columnName = column.Name;
			Restr restr = (Restr)gridRow.DataBoundItem;

			if (columnName.Equals("DetailsButton"))
			{
				RestrDetailsForm.Show(restr);
			}
			else if (columnName.Equals("JobChecked"))
			{
				// Mono raises no CurrentCellDirtyStateChanged for a check box cell, so its click
				// commits the tick as well.
				grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
				if (mShell.CustomerCode == 1)
				{
					mShell.RestrCollection.CheckUnderJobs();
				}
			}
		}

		void MainGrid_ResizeColumns()
		{
		}

		/// <summary>
		/// Builds read-only columns bound to JobStream properties. JobStreamsGrid_CellFormatting
		/// restyles the ProcessStage, RemainItemCount and FailedItemCount columns by their Name.
		/// </summary>
		void JobStreamsGrid_Build()
		{
			DataGridView grid = _JobStreamsDataGridView;

			grid.AutoGenerateColumns = false;

			//--- RestrNum

			var gridColumn = new DataGridViewTextBoxColumn();
			gridColumn.ReadOnly = true;
			gridColumn.Name = "RestrNum";
			gridColumn.DataPropertyName = "RestrNum";
			gridColumn.HeaderText = "№ очереди";

			gridColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopLeft;
			gridColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			gridColumn.Width = 50;
			grid.Columns.Add(gridColumn);

			//--- StreamNum
			gridColumn = new DataGridViewTextBoxColumn();
			gridColumn.ReadOnly = true;
			gridColumn.Name = "StreamNum";
			gridColumn.DataPropertyName = "StreamNum";
			gridColumn.HeaderText = "№ потока отключения";

			gridColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopLeft;
			gridColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			gridColumn.Width = 50;
			grid.Columns.Add(gridColumn);

			//--- ProcessStage
			gridColumn = new DataGridViewTextBoxColumn();
			gridColumn.ReadOnly = true;
			gridColumn.Name = "ProcessStage";
			gridColumn.DataPropertyName = "ProcessStage";
			gridColumn.HeaderText = "Состояние задания";

			gridColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopCenter;
			gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			gridColumn.Width = 80;
			grid.Columns.Add(gridColumn);


			//--- ItemCount
			gridColumn = new DataGridViewTextBoxColumn();
			gridColumn.ReadOnly = true;
			gridColumn.Name = "ItemCount";
			gridColumn.DataPropertyName = "ItemCount";
			gridColumn.HeaderText = "Всего присоединений";

			gridColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopLeft;
			gridColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			gridColumn.Width = 100;
			grid.Columns.Add(gridColumn);

			//--- RemainItemCount
			gridColumn = new DataGridViewTextBoxColumn();
			gridColumn.ReadOnly = true;
			gridColumn.Name = "RemainItemCount";
			gridColumn.DataPropertyName = "RemainItemCount";
			gridColumn.HeaderText = "Количество необработанных присоединений";

			gridColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopLeft;
			gridColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			gridColumn.Width = 140;
			grid.Columns.Add(gridColumn);

			//--- FailedItemCount
			gridColumn = new DataGridViewTextBoxColumn();
			gridColumn.ReadOnly = true;
			gridColumn.Name = "FailedItemCount";
			gridColumn.DataPropertyName = "FailedItemCount";
			gridColumn.HeaderText = "Осталось включено присоединений (из-за ошибок)";

			gridColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopLeft;
			gridColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			gridColumn.Width = 140;
			grid.Columns.Add(gridColumn);

			grid.CellFormatting += new DataGridViewCellFormattingEventHandler(JobStreamsGrid_CellFormatting);
			grid.CellContentClick += new DataGridViewCellEventHandler(JobStreamsGrid_CellContentClick);
		}

		void JobStreamsGrid_AddStopButton()
		{
			DataGridView grid = _JobStreamsDataGridView;

			var btnColumn = new DataGridViewButtonEhColumn();
			btnColumn.ReadOnly = true;
			btnColumn.Name = "StopButton";
			btnColumn.DataPropertyName = "ProcessStage";
			btnColumn.HeaderText = "";
			btnColumn.Text = "Стоп";
			btnColumn.UseColumnTextForButtonValue = true;
			btnColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			btnColumn.FlatStyle = FlatStyle.Standard;
			grid.Columns.Add(btnColumn);
		}

		void JobStreamsGrid_AddDetailsButton()
		{
			DataGridView grid = _JobStreamsDataGridView;

			var btnColumn = new DataGridViewButtonEhColumn();
			btnColumn.ReadOnly = true;
			btnColumn.Name = "DetailsButton";
			btnColumn.DataPropertyName = "ProcessStage";
			btnColumn.HeaderText = "";
			btnColumn.Text = "Детализация";
			btnColumn.UseColumnTextForButtonValue = true;
			btnColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			btnColumn.FlatStyle = FlatStyle.Standard;
			grid.Columns.Add(btnColumn);
		}

		void JobStreamsGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 0)
				return;

			DataGridView grid = (DataGridView)sender;
			DataGridViewColumn column = grid.Columns[e.ColumnIndex];
			DataGridViewRow gridRow = grid.Rows[e.RowIndex];
			string columnName = column.Name;

			if (columnName.Equals("StopButton"))
			{
				return;
			}

			if (columnName.Equals("DetailsButton"))
			{
				return;
			}
		}

		/// <summary>
		/// Rewrites the display of each stream row from its live JobStream. Stages become text, and
		/// a finished stream with items left or failed is drawn red. The remaining count is bold
		/// while running and red once finished, and a zero failed count is blank. For example, a
		/// Finished stream with 2 remaining shows its stage and count in red. Colors stay Empty
		/// unless a branch sets them, so other cells keep the grid's style.
		/// </summary>
		void JobStreamsGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 0)
				return;

			DataGridView grid = (DataGridView)sender;
			DataGridViewColumn column = grid.Columns[e.ColumnIndex];
			DataGridViewRow gridRow = grid.Rows[e.RowIndex];
			string columnName = column.Name;
			DataGridViewCell cell = grid[e.ColumnIndex, e.RowIndex];
			JobStream stream = (JobStream)gridRow.DataBoundItem;
			ProcessStage progressStage = stream.ProcessStage;

			var foreColor = Color.Empty;
			var backColor = Color.Empty;

			if (columnName.Equals("ProcessStage"))
			{
				// Undefined, StartReady and any other stage outside Executing and Finished show an
				// empty cell.
				switch (progressStage)
				{
					case ProcessStage.Undefined:
					case ProcessStage.StartReady:
						e.Value = "";
						break;

					case ProcessStage.Executing:
						e.Value = "Исполняется";
						break;

					case ProcessStage.Finished:
						e.Value = "Завершено";
						if (stream.RemainItemCount > 0 || stream.FailedItemCount > 0)
							foreColor = Color.Red;
						break;

					default:
						e.Value = "";
						break;
				}
			}
			else if (columnName.Equals("RemainItemCount"))
			{
				if (stream.RemainItemCount > 0)
				{
					if (progressStage == ProcessStage.Finished)
						foreColor = Color.Red;
					else
						e.CellStyle.Font = _boldFont ?? (_boldFont = new System.Drawing.Font(e.CellStyle.Font, FontStyle.Bold));
				}
			}
			else if (columnName.Equals("FailedItemCount"))
			{
				if (stream.FailedItemCount > 0)
					foreColor = Color.Red;
				else
					e.Value = "";
			}
			else if (columnName.Equals("StopButton"))
			{
				DataGridViewButtonEhCell btnCell = (DataGridViewButtonEhCell)cell;
				// The stop button is enabled only while its own stream is Executing.
				btnCell.Enabled = progressStage == ProcessStage.Executing;
			}

			if (backColor != Color.Empty)
			{
				e.CellStyle.BackColor = backColor;
			}

			if (foreColor != Color.Empty)
			{
				e.CellStyle.ForeColor = foreColor;
			}
		}

		void JobStreamsGrid_ResizeColumns()
		{
		}

		/// <summary>
		/// Static so that any form can pass in a grid of RestrItem rows. It styles alternating
		/// rows, adds read-only item columns and a command button, and hooks static formatting and
		/// click handlers that read each row's RestrItem.
		/// </summary>
		internal static void DetailGrid_Build(DataGridView grid)
		{
			grid.AutoGenerateColumns = false;

			QUANOVAN.Soldario.WinForms.GridFns.StyleGridToAlternatingRows(grid);

			//--- NumInRestr

			var gridColumn = new DataGridViewTextBoxColumn();
			gridColumn.ReadOnly = true;
			gridColumn.Name = "NumInRestr";
			gridColumn.DataPropertyName = "NumInRestr";
			gridColumn.HeaderText = "№ п/п";
			gridColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopCenter;
			gridColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			gridColumn.Width = 35;
			grid.Columns.Add(gridColumn);

			//--- ObjectName
			gridColumn = new DataGridViewTextBoxColumn();
			gridColumn.ReadOnly = true;
			gridColumn.Name = "ObjectName";
			gridColumn.DataPropertyName = "ObjectName";
			gridColumn.HeaderText = "Наименование присоединения";

			gridColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopCenter;
			gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			grid.Columns.Add(gridColumn);

			//--- ObjectState
			gridColumn = new DataGridViewTextBoxColumn();
			gridColumn.ReadOnly = true;
			gridColumn.Name = "ObjectState";
			gridColumn.DataPropertyName = "ObjectState";
			gridColumn.HeaderText = "Состяние коммутационного аппарата (КА)";

			gridColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopCenter;
			gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			gridColumn.Width = 100;
			grid.Columns.Add(gridColumn);

			//--- Power
			gridColumn = new DataGridViewTextBoxColumn();
			gridColumn.ReadOnly = true;
			gridColumn.Name = "Power";
			gridColumn.DataPropertyName = "Power";
			// The unit is read from the shell's graphic only when the grid is built;
			// UpdateUi_Graphic does not touch this header.
			gridColumn.HeaderText = "Текущая мощность, " + AppShell.Instance.Graphic.Measure;

			gridColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopCenter;
			gridColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
			gridColumn.DefaultCellStyle.Format = "N3";
			gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
			gridColumn.MinimumWidth = 90;
			grid.Columns.Add(gridColumn);

			//--- Message
			gridColumn = new DataGridViewTextBoxColumn();
			gridColumn.ReadOnly = true;
			gridColumn.Name = "Message";
			gridColumn.DataPropertyName = "Message";
			gridColumn.HeaderText = "Служебное сообщение";

			gridColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopCenter;
			gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			gridColumn.Width = 180;
			grid.Columns.Add(gridColumn);

			//--- StreamNum
			gridColumn = new DataGridViewTextBoxColumn();
			gridColumn.ReadOnly = true;
			gridColumn.Name = "StreamNum";
			gridColumn.DataPropertyName = "StreamNum";
			gridColumn.HeaderText = "№ потока отключения";

			gridColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopLeft;
			gridColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			gridColumn.Width = 60;
			grid.Columns.Add(gridColumn);

			//--- CommandTagId
			gridColumn = new DataGridViewTextBoxColumn();
			gridColumn.ReadOnly = true;
			gridColumn.Name = "CommandTagId";
			gridColumn.DataPropertyName = "CommandTagId";
			gridColumn.HeaderText = "Телемеханический адрес объекта";

			gridColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopCenter;
			gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			gridColumn.Width = 110;
			grid.Columns.Add(gridColumn);

			DetailGrid_AddCommandButton(grid);

			grid.CellFormatting += new DataGridViewCellFormattingEventHandler(DetailGrid_CellFormatting);
			grid.CellContentClick += new DataGridViewCellEventHandler(DetailGrid_CellContentClick);
		}

		/// <summary>
		/// The button's bound value is ObjectState, but UseColumnTextForButtonValue is off, so
		/// DetailGrid_CellFormatting replaces that value on each row with the action's caption.
		/// </summary>
		static void DetailGrid_AddCommandButton(DataGridView grid)
		{
			var btnColumn = new DataGridViewButtonEhColumn();
			btnColumn.ReadOnly = true;
			btnColumn.Name = "CommandButton";
			btnColumn.DataPropertyName = "ObjectState";
			btnColumn.HeaderText = "";
			btnColumn.UseColumnTextForButtonValue = false;
			btnColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			btnColumn.Width = 90;
			btnColumn.FlatStyle = FlatStyle.Standard;
			grid.Columns.Add(btnColumn);
		}

		/// <summary>
		/// A click on the command button asks the shell to toggle the row's item; clicks elsewhere
		/// and on headers do nothing.
		/// </summary>
		static void DetailGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 0)
				return;

			DataGridView grid = (DataGridView)sender;
			DataGridViewColumn column = grid.Columns[e.ColumnIndex];
			DataGridViewRow gridRow = grid.Rows[e.RowIndex];
			string columnName = column.Name;
			RestrItem item = (RestrItem)gridRow.DataBoundItem;

			if (columnName.Equals("CommandButton"))
			{
				AppShell.Instance.ToggleObject(item);
			}
		}

		/// <summary>
		/// Turns the ObjectState enum into short labels and gives the button the opposite action.
		/// On shows "Вкл." with "Отключить", and Off shows "Откл." with "Включить". Any other state
		/// shows "?" with a blank button, which is disabled only for Undefined.
		/// </summary>
		static void DetailGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 0)
				return;

			DataGridView grid = (DataGridView)sender;
			DataGridViewColumn column = grid.Columns[e.ColumnIndex];
			DataGridViewRow gridRow = grid.Rows[e.RowIndex];
			string columnName = column.Name;
			DataGridViewCell cell = grid[e.ColumnIndex, e.RowIndex];
			RestrItem item = (RestrItem)gridRow.DataBoundItem;

			var foreColor = Color.Empty;
			var backColor = Color.Empty;

			if (columnName.Equals("ObjectState"))
			{
				switch (item.ObjectState)
				{
					case ObjectState.On:
						e.Value = "Вкл.";
						break;

					case ObjectState.Off:
						e.Value = "Откл.";
						break;

					default:
						e.Value = "?";
						break;
				}
			}
			else if (columnName.Equals("CommandButton"))
			{
				DataGridViewButtonEhCell btnCell = (DataGridViewButtonEhCell)cell;
				btnCell.Enabled = item.ObjectState != ObjectState.Undefined;

				switch (item.ObjectState)
				{
					case ObjectState.On:
						e.Value = "Отключить";
						break;

					case ObjectState.Off:
						e.Value = "Включить";
						break;

					default:
						e.Value = "";
						break;
				}
			}

			if (backColor != Color.Empty)
			{
				e.CellStyle.BackColor = backColor;
			}

			if (foreColor != Color.Empty)
			{
				e.CellStyle.ForeColor = foreColor;
			}
		}

		/// <summary>
		/// Scans every instance field of the form by reflection. A field typed ToolStripButton or a
		/// base of it, holding a button with a non-empty string Tag, becomes an invoker of the
		/// command with that key, or is disabled when no such command exists. For example,
		/// toolStripButton2 with JOB_RUN becomes the Start invoker, while mExitToolStripButton has
		/// no Tag and keeps only its Click handler.
		/// </summary>
		void BindUICommands()
		{
			UICommandService uiCommandService = mShell.UICommandService;

			// Registered before any invoker, so every command first runs AnyCommandBefore.
			uiCommandService.AddExecuteBeforeHandler(new UICommand.ExecuteHandler(AnyCommandBefore));

			var fields = GetType().GetFields(
					  System.Reflection.BindingFlags.Public |
					  System.Reflection.BindingFlags.NonPublic |
					  System.Reflection.BindingFlags.Instance);

			foreach (var field in fields)
			{
				var ft = field.FieldType;

				if (ft.IsAssignableFrom(typeof(ToolStripButton)))
				{
					var button = (ToolStripButton)field.GetValue(this);
					if (button != null && button.Tag != null)
					{
						var tag = button.Tag as string;
						if (!String.IsNullOrEmpty(tag))
						{
							if (uiCommandService.ContainsCommand(tag))
							{
								uiCommandService.AddInvoker(tag, button);
							}
							else
							{
								button.Enabled = false;
							}
						}
					}
				}
				else if (ft.IsAssignableFrom(typeof(ToolStripMenuItem)))
				{
					var menuItem = (ToolStripMenuItem)field.GetValue(this);
					if (menuItem != null && menuItem.Tag != null)
					{
						var tag = menuItem.Tag as string;
						if (!String.IsNullOrEmpty(tag))
						{
							if (uiCommandService.ContainsCommand(tag))
							{
								uiCommandService.AddInvoker(tag, menuItem);
							}
							else
							{
								menuItem.Enabled = false;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// JOB_RUN and JOB_BREAK end edits by focusing the streams grid, and every other command
		/// focuses the queue grid, so a half-made tick is committed before the command reads it.
		/// </summary>
		void AnyCommandBefore(UICommand pCommand)
		{
			if (pCommand.CommandKey.Equals(UICommandNames.JOB_RUN) || pCommand.CommandKey.Equals(UICommandNames.JOB_BREAK))
			{
				FinishOpenEdits(_JobStreamsDataGridView);
			}
			else
			{
				FinishOpenEdits(_MainDataGridView);
			}
		}

		/// <summary>
		/// Focus first jumps to a read-only text box, so the target loses focus even if it held it,
		/// which makes a grid end its edit; focus then returns to the target.
		/// </summary>
		void FinishOpenEdits(Control pTargetControl)
		{
			checkedValueBox.Focus();

			if (pTargetControl != null)
				pTargetControl.Focus();
		}

		/// <summary>
		/// Asks only when the shell reports unsaved changes. No is the default button, so pressing
		/// Enter keeps the form open.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			if (mShell.HasChanges())
			{
				var resp = MessageBox.Show("Подтверждаете выход?", "Данные редактировались и не сохранялись", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
				if (resp != DialogResult.Yes)
					e.Cancel = true;
			}
			base.OnClosing(e);
		}

		protected override void OnClosed(EventArgs e)
		{
			// Runs only when closing was not cancelled, after the form has closed.
			mShell.OnMainFormClose();
			base.OnClosed(e);
		}

		private void UpdateTools()
		{
		}

		/// <summary>
		/// Checks in order: dummy mode overrides everything, then the disconnected state, then a
		/// "[machine] \ [pipe]" label when a pipe is given. Connected with no pipe leaves the label
		/// empty; for example, machine srv with pipe tm shows [srv] \ [tm].
		/// </summary>
		public void UpdateStatus(bool isConnected, string machine, string pipe)
		{
			if (mShell.AppSettings.IsDummy)
			{
				toolStripStatusLabel1.Text = "Dummy Mode (эмуляция сервера)";
				return;
			}

			if (!isConnected)
			{
				toolStripStatusLabel1.Text = "Нет соединения с сервером";
				return;
			}

			if (!string.IsNullOrEmpty(pipe))
			{
				toolStripStatusLabel1.Text = string.Format("[{0}] \\ [{1}]", machine, pipe);
				return;
			}

			toolStripStatusLabel1.Text = "";
		}

		private void mExitToolStripButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void _MonitorBindingSource_BindingComplete(object sender, BindingCompleteEventArgs e)
		{
			Binding binding = e.Binding;
			var x = binding.BindingManagerBase;
		}

		private void _JobBindingSource_BindingComplete(object sender, BindingCompleteEventArgs e)
		{
			Binding binding = e.Binding;
			var x = binding.BindingManagerBase;
		}

		private void _StreamCollectionBindingSource_BindingComplete(object sender, BindingCompleteEventArgs e)
		{
			Binding binding = e.Binding;
			var x = binding.BindingManagerBase;
		}

		private void _JobDetailsButton_Click(object sender, EventArgs e)
		{
			ProcessDetailsForm.Show(mShell.Job);
		}

		private void _LogToolStripButton_Click(object sender, EventArgs e)
		{
			LogFilesForm.Execute();
		}

		/// <summary>
		/// Walks every queue in order and every item in it. For each item not already On, including
		/// Undefined ones, it opens a connection, makes sure it is connected and commands the item
		/// On, disposing the connection after that item.
		/// </summary>
		private void toolStripButton1_Click(object sender, EventArgs e)
		{
			foreach (var restr in mShell.RestrCollection.OrderedList)
			{
				foreach (var item in restr.Items)
				{
					if (item.ObjectState != ObjectState.On)
					{
						using (var conn = new TmConnectionService())
						{
							conn.EnsureConnected();
							TmFns.CommandObject(conn.Connection, item, ObjectState.On);
						}
					}
				}
			}
		}

		private void _MainCollectionBindingSource_CurrentChanged(object sender, EventArgs e)
		{
			if (mShell.AppSettings.IsOldUi)
				return;

			UpdateUi_items();
		}

		private void toolStripStatusLabel1_DoubleClick(object sender, EventArgs e)
		{
		}

		private void statusStrip_DoubleClick(object sender, EventArgs e)
		{
			// Flips the monitor's flag on each double-click of the status strip.
			mShell.Monitor.ShowCurrentServer = !mShell.Monitor.ShowCurrentServer;
		}
	}
}
