using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QUANOVAN.Soldario.WinForms;
using TmCommander.Model;

namespace TmCommander.Forms
{
    /// <summary>
    /// The items of the current job, the one being worked on marked, and the job's log.
    /// </summary>
    public class ProcessDetailsForm : Form
    {
        private DataGridView _ItemsGridView;
        private TextBox _LogTextBox;

        /// <summary>
        /// With no job yet the list is empty.
        /// </summary>
        public static void Show(Job pJob)
        {
            using (var dlg = new ProcessDetailsForm())
            {
                // Without a job core no data source is set, and the grid shows only its headers.
                if (pJob.Core != null)
                    dlg._ItemsGridView.DataSource = new BindingSource { DataSource = pJob.Core.Items, AllowNew = false };
                // The log is copied once, so lines added while the dialog is open are not shown.
                dlg._LogTextBox.Lines = pJob.LogContent.Lines.ToArray();
                dlg.ShowDialog();
            }
        }

        private ProcessDetailsForm()
        {
            InitializeComponent();
            Grid_Build();
        }

        private void Grid_Build()
        {
            DataGridView grid = _ItemsGridView;
            // Off so that only the columns added below appear, not one per item property.
            grid.AutoGenerateColumns = false;
            GridFns.StyleGridToAlternatingRows(grid);

            // The bound bool is swapped for a cursor or blank image in Grid_CellFormatting.
            var cursorColumn = new DataGridViewImageColumn { Name = "IsCurrent", DataPropertyName = "IsCurrent", HeaderText = "", Width = 20, ReadOnly = true };
            grid.Columns.Add(cursorColumn);
            AddTextColumn("NumInJob", "№ в задании", 60);
            AddTextColumn("RestrNum", "№ очереди", 60);
            AddTextColumn("StreamNum", "№ потока отключения", 60);
            AddTextColumn("NumInStream", "№ в потоке", 60);
            AddTextColumn("ObjectName", "Наименование присоединения", 200);
            AddTextColumn("CommandTagId", "Телемеханический адрес объекта", 110);
            AddTextColumn("ObjectState", "Состяние коммутационного аппарата (КА)", 100);
            AddTextColumn("AttemptCount", "Число попыток", 60);
            AddTextColumn("CommandTime", "Время команды", 130);
            AddTextColumn("JobResult", "Результат", 80);
            AddTextColumn("Message", "Служебное сообщение", 180);

            grid.CellFormatting += Grid_CellFormatting;
        }

        private void AddTextColumn(string pName, string pHeaderText, int pWidth)
        {
            _ItemsGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = pName, DataPropertyName = pName, HeaderText = pHeaderText, Width = pWidth, ReadOnly = true });
        }

        private void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Header cells have a negative index and no bound item.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            var grid = (DataGridView)sender;
            string columnName = grid.Columns[e.ColumnIndex].Name;
            var item = (JobItem)grid.Rows[e.RowIndex].DataBoundItem;

            if (columnName.Equals("IsCurrent"))
            {
                e.Value = item.IsCurrent ? ResourceFns.GetRowCursorImage() : ResourceFns.GetNullImage();
                // Marks the image as final so the grid does not convert the value itself.
                e.FormattingApplied = true;
            }
            else if (columnName.Equals("ObjectState"))
            {
                e.Value = item.ObjectState == ObjectState.On ? "Вкл." : item.ObjectState == ObjectState.Off ? "Откл." : "?";
            }
            else if (columnName.Equals("JobResult"))
            {
                // Results other than Success or Failed show blank, as other states show "?" above.
                e.Value = item.JobResult == JobResult.Success ? "Выполнено" : item.JobResult == JobResult.Failed ? "Ошибка" : "";
            }
        }

        /// <summary>
        /// The log box is added last, so its bottom dock is laid out first and the grid fills the
        /// rest.
        /// </summary>
        private void InitializeComponent()
        {
            _ItemsGridView = new DataGridView
            {
                Name = "_ItemsGridView",
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize
            };
            _LogTextBox = new TextBox
            {
                Name = "_LogTextBox",
                Dock = DockStyle.Bottom,
                Height = 200,
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Both,
                WordWrap = false
            };
            Controls.Add(_ItemsGridView);
            Controls.Add(_LogTextBox);
            ClientSize = new Size(1200, 600);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Детализация задания";
        }
    }
}
