using System;
using System.Drawing;
using System.Windows.Forms;
using TmCommander.Model;

namespace TmCommander.Forms
{
    /// <summary>
    /// The items of one queue, in the columns of the main window's item grid.
    /// </summary>
    public class RestrDetailsForm : Form
    {
        private Label _FullNameLabel;
        private DataGridView _ItemsGridView;

        public static void Show(Restr pRestr)
        {
            using (var dlg = new RestrDetailsForm())
            {
                dlg._FullNameLabel.Text = pRestr.FullName;
                // Columns are built before the data source is set, so the grid binds to them.
                MainForm2.DetailGrid_Build(dlg._ItemsGridView);
                dlg._ItemsGridView.DataSource = new BindingSource { DataSource = pRestr.Items, AllowNew = false };
                dlg.ShowDialog();
            }
        }

        private RestrDetailsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The label is added last, so it takes the top before the grid fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            _FullNameLabel = new Label { Name = "_FullNameLabel", Dock = DockStyle.Top, Height = 28, TextAlign = ContentAlignment.MiddleLeft };
            _ItemsGridView = new DataGridView
            {
                Name = "_ItemsGridView",
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize
            };
            Controls.Add(_ItemsGridView);
            Controls.Add(_FullNameLabel);
            ClientSize = new Size(1000, 400);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Детализация очереди";
        }
    }
}
