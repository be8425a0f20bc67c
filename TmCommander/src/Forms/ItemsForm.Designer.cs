namespace TmCommander.Forms
{
    partial class ItemsForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._BindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._DataGridView1 = new System.Windows.Forms.DataGridView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._BindingSource1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._DataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this._DataGridView1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(520, 437);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            // 
            // _DataGridView1
            // 
            this._DataGridView1.AllowUserToAddRows = false;
            this._DataGridView1.AllowUserToDeleteRows = false;
            this._DataGridView1.AllowUserToOrderColumns = true;
            this._DataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._DataGridView1.ContextMenuStrip = this.contextMenuStrip1;
            this._DataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this._DataGridView1.Location = new System.Drawing.Point(3, 18);
            this._DataGridView1.Name = "_DataGridView1";
            this._DataGridView1.Size = new System.Drawing.Size(514, 416);
            this._DataGridView1.TabIndex = 6;
            this._DataGridView1.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._DataGridView1_CellMouseDown);
            this._DataGridView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this._DataGridView1_MouseDown);
            this._DataGridView1.MouseHover += new System.EventHandler(this._DataGridView1_MouseHover);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // ItemsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(520, 437);
            this.Controls.Add(this.groupBox1);
            this.Name = "ItemsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Присоединения";
            ((System.ComponentModel.ISupportInitialize)(this._BindingSource1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._DataGridView1)).EndInit();
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.BindingSource _BindingSource1;
        private System.Windows.Forms.GroupBox groupBox1;
        public System.Windows.Forms.DataGridView _DataGridView1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
    }
}
