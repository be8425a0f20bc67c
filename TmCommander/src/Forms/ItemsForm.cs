/*
 * Shows every item of every restriction in `AppShell.Instance.RestrCollection` in one read-only
 * modal grid. `ShowItems` creates the form, flattens the items into `_items` and shows it as a
 * dialog; `Monitor.ShowCommandAllowance` is true only while that dialog is up. `OnLoad` builds the
 * columns in code and then binds `_items` through `_BindingSource1`. `Grid_CellFormatting` turns
 * `ObjectState` into display text and button captions, and a click on the button column passes the
 * row's item to `AppShell.Instance.ToggleObject`. A right mouse press first makes the clicked row
 * the binding source's current item, so the context menu, rebuilt on each opening, acts on that
 * row.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using QUANOVAN.Soldario.WinForms;
using TmCommander.Model;

namespace TmCommander.Forms
{
    public partial class ItemsForm : Form
    {
        /// <summary>
        /// Flat list of the items from all restrictions. `SetupItems` fills it before `ShowDialog`,
        /// and `OnLoad` binds it, so it already holds its rows when the grid is bound.
        /// </summary>
        private readonly RestrItemCollection _items = new RestrItemCollection();
        
        /// <summary>
        /// Private, so instances come only through `ShowItems`. The size is set after
        /// `InitializeComponent` and replaces the designer's size.
        /// </summary>
        private ItemsForm()
        {
            InitializeComponent();
            Size = new System.Drawing.Size(1400, 800);

        }

        /// <summary>
        /// Adds items restriction by restriction, keeping each restriction's own order. With no
        /// restrictions or no items the grid stays empty. Calling it twice on one form would add
        /// every item again.
        /// </summary>
        private void SetupItems()
        {
            foreach (var restr in AppShell.Instance.RestrCollection)
            {
                foreach (var item in restr.Items)
                {
                    _items.Add(item);
                }
            }
        }

        /// <summary>
        /// The flag is set before the form is built and reset in `finally`. It is false again even
        /// if `SetupItems` or `ShowDialog` throws. `ShowDialog` blocks until the form closes, and
        /// `using` then disposes it.
        /// </summary>
        public static void ShowItems()
        {
            try
            {
                AppShell.Instance.Monitor.ShowCommandAllowance = true;
                using (var dlg = new ItemsForm())
                {
                    dlg.SetupItems();
                    dlg.ShowDialog();
                }
            }
            finally
            {
                AppShell.Instance.Monitor.ShowCommandAllowance = false;
            }
        }
        
        /// <summary>
        /// The columns must exist before the grid gets its `DataSource`. If the grid were bound
        /// while `AutoGenerateColumns` was still true, it could create its own columns next to
        /// these.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            Grid_Build();

            _BindingSource1.DataSource = _items;
            // Together with the designer's `AllowUserToAddRows = false`, this keeps the grid from
            // offering a row for new items.
            _BindingSource1.AllowNew = false;

            _DataGridView1.DataSource = _BindingSource1;

            Grid_ResizeColumns();

        }
        
        /// <summary>
        /// Escape closes the form. Returning true marks the key as handled, so it is not processed
        /// further.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Adds twelve read-only columns, each bound by `DataPropertyName` to a property of the
        /// bound item. The handlers find columns by `Name`, so a rename must change both places.
        /// Only `ObjectName` and `AllowOffFormattedText` are Fill columns; they share the width
        /// left over at 100:80. For example, 900 spare pixels give 500 and 400, never less than
        /// their 90 and 50 minimums.
        /// </summary>
        private void Grid_Build()
        {
            var grid = _DataGridView1;
            grid.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            // With wrapping on, every row grows in height to fit its longest wrapped cell.
            grid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            grid.AutoGenerateColumns = false;
            GridFns.StyleGridToAlternatingRows(grid);

            var column1 = new DataGridViewTextBoxColumn();
            column1.ReadOnly = true;
            column1.Name = "RestrNum";
            column1.DataPropertyName = "RestrNum";
            column1.HeaderText = "№ очереди";
            column1.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopCenter;
            column1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            column1.Width = 60;
            grid.Columns.Add(column1);

            var column2 = new DataGridViewTextBoxColumn();
            column2.ReadOnly = true;
            column2.Name = "RestrName1";
            column2.DataPropertyName = "RestrName1";
            // Both queue-name headers, and the power unit below, are read from
            // `AppShell.Instance.Graphic` each time the grid is built.
            column2.HeaderText = AppShell.Instance.Graphic.QueueName1Title;
            column2.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopLeft;
            column2.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            column2.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            column2.Width = 110;
            grid.Columns.Add(column2);
            
            var column3 = new DataGridViewTextBoxColumn();
            column3.ReadOnly = true;
            column3.Name = "RestrName2";
            column3.DataPropertyName = "RestrName2";
            column3.HeaderText = AppShell.Instance.Graphic.QueueName2Title;
            column3.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopLeft;
            column3.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            column3.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            column3.Width = 110;
            grid.Columns.Add(column3);
            
            var column4 = new DataGridViewTextBoxColumn();
            column4.ReadOnly = true;
            column4.Name = "ObjectName";
            column4.DataPropertyName = "ObjectName";
            column4.HeaderText = "Наименование присоединения";
            column4.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopCenter;
            column4.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            column4.FillWeight = 100;
            column4.MinimumWidth = 90;
            grid.Columns.Add(column4);
            
            var column5 = new DataGridViewTextBoxColumn();
            column5.ReadOnly = true;
            column5.Name = "ObjectState";
            column5.DataPropertyName = "ObjectState";
            column5.HeaderText = "Состяние коммутационного аппарата (КА)";
            column5.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopCenter;
            column5.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            column5.Width = 100;
            grid.Columns.Add(column5);

            var column6 = new DataGridViewTextBoxColumn();
            column6.ReadOnly = true;
            column6.Name = "Power";
            column6.DataPropertyName = "Power";
            column6.HeaderText = "Текущая мощность, " + AppShell.Instance.Graphic.Measure;
            column6.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopCenter;
            column6.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            // `N3` shows three decimals with group separators of the current culture, e.g. 1234.5
            // becomes "1,234.500" under an English culture.
            column6.DefaultCellStyle.Format = "N3";
            column6.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            column6.MinimumWidth = 90;
            column6.Width = 90;
            grid.Columns.Add(column6);

            var column7 = new DataGridViewTextBoxColumn();
            column7.ReadOnly = true;
            column7.Name = "Message";
            column7.DataPropertyName = "Message";
            column7.HeaderText = "Служебное сообщение";
            column7.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopCenter;
            column7.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            column7.Width = 140;
            grid.Columns.Add(column7);

            var column8 = new DataGridViewTextBoxColumn();
            column8.ReadOnly = true;
            column8.Name = "StreamNum";
            column8.DataPropertyName = "StreamNum";
            column8.HeaderText = "№ потока отключения";
            column8.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopLeft;
            column8.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            column8.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            column8.Width = 60;
            grid.Columns.Add(column8);

            var column9 = new DataGridViewTextBoxColumn();
            column9.ReadOnly = true;
            column9.Name = "CommandTagId";
            column9.DataPropertyName = "CommandTagId";
            column9.HeaderText = "Телемеханический адрес объекта";
            column9.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopCenter;
            column9.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            column9.Width = 110;
            grid.Columns.Add(column9);

            // Binds to `ObjectState` like the state column. `Grid_CellFormatting` replaces the
            // value with a per-row caption, and `UseColumnTextForButtonValue = false` lets that
            // caption show instead of one column-wide text.
            var column10 = new DataGridViewButtonEhColumn();
            column10.ReadOnly = true;
            column10.Name = "CommandButton";
            column10.DataPropertyName = "ObjectState";
            column10.HeaderText = "";
            column10.UseColumnTextForButtonValue = false;
            column10.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            column10.Width = 90;
            column10.FlatStyle = FlatStyle.Standard;
            grid.Columns.Add(column10);

            var column11 = new DataGridViewImageColumn();
            column11.HeaderText = "Условия ТУ";
            column11.ReadOnly = true;
            column11.Name = "AllowOffImage";
            column11.DataPropertyName = "AllowOffImage";
            column11.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            column11.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            column11.Width = 30;
            grid.Columns.Add(column11);
            
            var column12 = new DataGridViewTextBoxColumn();
            column12.ReadOnly = true;
            column12.Name = "AllowOffFormattedText";
            column12.DataPropertyName = "AllowOffFormattedText";
            column12.HeaderText = "Условия ТУ";
            column12.HeaderCell.Style.Alignment = DataGridViewContentAlignment.TopCenter;
            column12.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            column12.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            column12.DefaultCellStyle.Font = new System.Drawing.Font("Courier New", 7);
            column12.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            column12.FillWeight = 80;
            column12.MinimumWidth = 50;
            grid.Columns.Add(column12);

            // Attached here rather than in the designer. `OnLoad` runs once per form, so each
            // handler is attached once.
            grid.CellFormatting += Grid_CellFormatting;
            grid.CellContentClick += Grid_CellContentClick;
        }

        private void Grid_ResizeColumns()
        {
        }

        /// <summary>
        /// Header row and header column clicks arrive with index -1 and are ignored. Only the
        /// `CommandButton` column acts, passing the row's bound item to `ToggleObject`. The cast
        /// assumes the bound list holds only `RestrItem` objects.
        /// </summary>
        private void Grid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            var grid = (DataGridView)sender;
            DataGridViewColumn column = grid.Columns[e.ColumnIndex];
            DataGridViewRow row = grid.Rows[e.RowIndex];
            var columnName = column.Name;
            var restrItem = (RestrItem)row.DataBoundItem;
            
            if (columnName.Equals("CommandButton"))
            {
                AppShell.Instance.ToggleObject(restrItem);
            }
        }

        /// <summary>
        /// Changes only the displayed value, not the bound enum. For example, an item in
        /// `ObjectState.Off` shows its off label in `ObjectState` and the switch-on caption on its
        /// button. `Undefined` shows "?" and an empty button.
        /// </summary>
        private void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            var grid = (DataGridView)sender;
            DataGridViewColumn column = grid.Columns[e.ColumnIndex];
            DataGridViewRow row = grid.Rows[e.RowIndex];
            var columnName = column.Name;
            DataGridViewCell cell = grid[e.ColumnIndex, e.RowIndex];
            var restrItem = (RestrItem)row.DataBoundItem;
            var foreColor = System.Drawing.Color.Empty;
            var backColor = System.Drawing.Color.Empty;

            if (columnName.Equals("ObjectState"))
            {
                switch (restrItem.ObjectState)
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
                var btnCell = (DataGridViewButtonEhCell)cell;

                // The button cell is enabled exactly when the state is known (`On` or `Off`),
                // matching the empty caption set for `Undefined`.
                btnCell.Enabled = restrItem.ObjectState != ObjectState.Undefined;

                switch (restrItem.ObjectState)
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

            if (backColor != System.Drawing.Color.Empty)
                e.CellStyle.BackColor = backColor;

            if (foreColor != System.Drawing.Color.Empty)
                e.CellStyle.ForeColor = foreColor;
        }

        /// <summary>
        /// Runs each time the menu is about to open. It reads the binding source's current item,
        /// which `_DataGridView1_CellMouseDown` has already moved to the right-clicked row.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            var menu = contextMenuStrip1;
            RestrItem item = _BindingSource1.Current as RestrItem;

            if (item == null)
                return;

            Control control = menu.SourceControl;

            // Removes the entry from the last opening, along with the handler that captured that
            // item, so entries do not pile up.
            menu.Items.Clear();
            
            if (ReferenceEquals(control, _DataGridView1))
            {
                var menuItem = new ToolStripMenuItem
                {
                    Text = string.Format("[{0}] Проверить условия ТУ", item.CommandTagId)
                };
                // The lambda captures this opening's item, so a click tests the row that was
                // current when the menu opened.
                menuItem.Click += (s, ea) => AppShell.Instance.TestObject(item);
                menu.Items.Add(menuItem);
            }
            
            // Cancelling when nothing was added keeps an empty strip from appearing, e.g. when the
            // menu is opened from a control other than the grid.
            e.Cancel = (menu.Items.Count == 0);
        }

        private void _DataGridView1_MouseHover(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs on mouse press, before the context menu opens. For a right press on a data row it
        /// makes that row's item current, so `contextMenuStrip1_Opening` acts on the clicked row,
        /// not the previously selected one.
        /// </summary>
        private void _DataGridView1_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
                return;

            if (e.Button == MouseButtons.Right)
            {
                var grid = _DataGridView1;
                DataGridViewRow row = grid.Rows[e.RowIndex];
                var restrItem = (RestrItem)row.DataBoundItem;
            
                // `IndexOf` finds the item's own position in the binding source. If the item is
                // not found it returns -1, and the position is left unchanged.
                int gridPos = _BindingSource1.IndexOf(restrItem);
                if (gridPos >= 0)
                {
                    _BindingSource1.Position = gridPos;
                }
            }
        }

        private void _DataGridView1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                var grid = (DataGridView)sender;
                var info = grid.HitTest(e.X, e.Y);
            }
        }
    }
}
