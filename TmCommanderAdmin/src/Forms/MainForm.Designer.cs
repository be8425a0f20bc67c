namespace TmCommanderAdmin.Forms {
  partial class MainForm {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent() {
      this._ToolContainer = new System.Windows.Forms.ToolStripContainer();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.settingsFileTextBox = new System.Windows.Forms.TextBox();
      this.settingsButton = new System.Windows.Forms.Button();
      this.panel1 = new System.Windows.Forms.Panel();
      this._TestHardwareKeyButton = new System.Windows.Forms.Button();
      this._ShowHardwareKeyButton = new System.Windows.Forms.Button();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this._ShowConfXmlButton = new System.Windows.Forms.Button();
      this._EditConfButton = new System.Windows.Forms.Button();
      this._ShowConfTxtButton = new System.Windows.Forms.Button();
      this._ConfigFileResultTextBox = new System.Windows.Forms.TextBox();
      this._ConfigFileTextBox = new System.Windows.Forms.TextBox();
      this._VerifyButton = new System.Windows.Forms.Button();
      this._SignButton = new System.Windows.Forms.Button();
      this._ToolStrip = new System.Windows.Forms.ToolStrip();
      this.mExitToolStripButton = new System.Windows.Forms.ToolStripButton();
      this._ToolContainer.ContentPanel.SuspendLayout();
      this._ToolContainer.TopToolStripPanel.SuspendLayout();
      this._ToolContainer.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.panel1.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this._ToolStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // _ToolContainer
      // 
      this._ToolContainer.BottomToolStripPanelVisible = false;
      this._ToolContainer.ContentPanel.Controls.Add(this.groupBox2);
      this._ToolContainer.ContentPanel.Controls.Add(this.panel1);
      this._ToolContainer.ContentPanel.Controls.Add(this.groupBox1);
      this._ToolContainer.ContentPanel.Margin = new System.Windows.Forms.Padding(4);
      this._ToolContainer.ContentPanel.Padding = new System.Windows.Forms.Padding(6);
      this._ToolContainer.ContentPanel.Size = new System.Drawing.Size(579, 415);
      this._ToolContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this._ToolContainer.LeftToolStripPanelVisible = false;
      this._ToolContainer.Location = new System.Drawing.Point(0, 0);
      this._ToolContainer.Margin = new System.Windows.Forms.Padding(4);
      this._ToolContainer.Name = "_ToolContainer";
      this._ToolContainer.RightToolStripPanelVisible = false;
      this._ToolContainer.Size = new System.Drawing.Size(579, 446);
      this._ToolContainer.TabIndex = 9;
      this._ToolContainer.TopToolStripPanel.Controls.Add(this._ToolStrip);
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.settingsFileTextBox);
      this.groupBox2.Controls.Add(this.settingsButton);
      this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.groupBox2.Location = new System.Drawing.Point(6, 322);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(567, 87);
      this.groupBox2.TabIndex = 6;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "Настройки";
      // 
      // settingsFileTextBox
      // 
      this.settingsFileTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.settingsFileTextBox.Dock = System.Windows.Forms.DockStyle.Top;
      this.settingsFileTextBox.Location = new System.Drawing.Point(3, 18);
      this.settingsFileTextBox.Margin = new System.Windows.Forms.Padding(4);
      this.settingsFileTextBox.Name = "settingsFileTextBox";
      this.settingsFileTextBox.ReadOnly = true;
      this.settingsFileTextBox.Size = new System.Drawing.Size(561, 22);
      this.settingsFileTextBox.TabIndex = 8;
      this.settingsFileTextBox.TabStop = false;
      // 
      // settingsButton
      // 
      this.settingsButton.Location = new System.Drawing.Point(16, 48);
      this.settingsButton.Margin = new System.Windows.Forms.Padding(4);
      this.settingsButton.Name = "settingsButton";
      this.settingsButton.Size = new System.Drawing.Size(260, 28);
      this.settingsButton.TabIndex = 7;
      this.settingsButton.Text = "Параметры подключения";
      this.settingsButton.UseVisualStyleBackColor = true;
      this.settingsButton.Click += new System.EventHandler(this.settingsButton_Click);
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this._TestHardwareKeyButton);
      this.panel1.Controls.Add(this._ShowHardwareKeyButton);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel1.Location = new System.Drawing.Point(6, 237);
      this.panel1.Margin = new System.Windows.Forms.Padding(4);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(567, 85);
      this.panel1.TabIndex = 5;
      // 
      // _TestHardwareKeyButton
      // 
      this._TestHardwareKeyButton.Location = new System.Drawing.Point(16, 7);
      this._TestHardwareKeyButton.Margin = new System.Windows.Forms.Padding(4);
      this._TestHardwareKeyButton.Name = "_TestHardwareKeyButton";
      this._TestHardwareKeyButton.Size = new System.Drawing.Size(260, 28);
      this._TestHardwareKeyButton.TabIndex = 6;
      this._TestHardwareKeyButton.Text = "Проверка аппаратного ключа";
      this._TestHardwareKeyButton.UseVisualStyleBackColor = true;
      this._TestHardwareKeyButton.Click += new System.EventHandler(this._TestHardwareKeyButton_Click);
      // 
      // _ShowHardwareKeyButton
      // 
      this._ShowHardwareKeyButton.Location = new System.Drawing.Point(16, 43);
      this._ShowHardwareKeyButton.Margin = new System.Windows.Forms.Padding(4);
      this._ShowHardwareKeyButton.Name = "_ShowHardwareKeyButton";
      this._ShowHardwareKeyButton.Size = new System.Drawing.Size(260, 28);
      this._ShowHardwareKeyButton.TabIndex = 5;
      this._ShowHardwareKeyButton.Text = "Чтение аппаратного ключа";
      this._ShowHardwareKeyButton.UseVisualStyleBackColor = true;
      this._ShowHardwareKeyButton.Click += new System.EventHandler(this._ShowHardwareKeyButton_Click);
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this._ShowConfXmlButton);
      this.groupBox1.Controls.Add(this._EditConfButton);
      this.groupBox1.Controls.Add(this._ShowConfTxtButton);
      this.groupBox1.Controls.Add(this._ConfigFileResultTextBox);
      this.groupBox1.Controls.Add(this._ConfigFileTextBox);
      this.groupBox1.Controls.Add(this._VerifyButton);
      this.groupBox1.Controls.Add(this._SignButton);
      this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
      this.groupBox1.Location = new System.Drawing.Point(6, 6);
      this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
      this.groupBox1.Size = new System.Drawing.Size(567, 231);
      this.groupBox1.TabIndex = 2;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Конфигурационный файл";
      // 
      // _ShowConfXmlButton
      // 
      this._ShowConfXmlButton.Location = new System.Drawing.Point(16, 87);
      this._ShowConfXmlButton.Margin = new System.Windows.Forms.Padding(4);
      this._ShowConfXmlButton.Name = "_ShowConfXmlButton";
      this._ShowConfXmlButton.Size = new System.Drawing.Size(260, 28);
      this._ShowConfXmlButton.TabIndex = 5;
      this._ShowConfXmlButton.Text = "XML Editor";
      this._ShowConfXmlButton.UseVisualStyleBackColor = true;
      this._ShowConfXmlButton.Click += new System.EventHandler(this._ShowConfXmlButton_Click);
      // 
      // _EditConfButton
      // 
      this._EditConfButton.Location = new System.Drawing.Point(296, 52);
      this._EditConfButton.Margin = new System.Windows.Forms.Padding(4);
      this._EditConfButton.Name = "_EditConfButton";
      this._EditConfButton.Size = new System.Drawing.Size(263, 28);
      this._EditConfButton.TabIndex = 4;
      this._EditConfButton.Text = "Редактор";
      this._EditConfButton.UseVisualStyleBackColor = true;
      this._EditConfButton.Click += new System.EventHandler(this._EditConfButton_Click);
      // 
      // _ShowConfTxtButton
      // 
      this._ShowConfTxtButton.Location = new System.Drawing.Point(16, 52);
      this._ShowConfTxtButton.Margin = new System.Windows.Forms.Padding(4);
      this._ShowConfTxtButton.Name = "_ShowConfTxtButton";
      this._ShowConfTxtButton.Size = new System.Drawing.Size(260, 28);
      this._ShowConfTxtButton.TabIndex = 3;
      this._ShowConfTxtButton.Text = "Text Editor";
      this._ShowConfTxtButton.UseVisualStyleBackColor = true;
      this._ShowConfTxtButton.Click += new System.EventHandler(this._ShowConfTxtButton_Click);
      // 
      // _ConfigFileResultTextBox
      // 
      this._ConfigFileResultTextBox.BackColor = System.Drawing.SystemColors.Control;
      this._ConfigFileResultTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this._ConfigFileResultTextBox.Dock = System.Windows.Forms.DockStyle.Bottom;
      this._ConfigFileResultTextBox.ForeColor = System.Drawing.Color.Red;
      this._ConfigFileResultTextBox.Location = new System.Drawing.Point(4, 205);
      this._ConfigFileResultTextBox.Margin = new System.Windows.Forms.Padding(4);
      this._ConfigFileResultTextBox.Name = "_ConfigFileResultTextBox";
      this._ConfigFileResultTextBox.ReadOnly = true;
      this._ConfigFileResultTextBox.Size = new System.Drawing.Size(559, 22);
      this._ConfigFileResultTextBox.TabIndex = 2;
      this._ConfigFileResultTextBox.TabStop = false;
      this._ConfigFileResultTextBox.Text = "Error";
      this._ConfigFileResultTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // _ConfigFileTextBox
      // 
      this._ConfigFileTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this._ConfigFileTextBox.Dock = System.Windows.Forms.DockStyle.Top;
      this._ConfigFileTextBox.Location = new System.Drawing.Point(4, 19);
      this._ConfigFileTextBox.Margin = new System.Windows.Forms.Padding(4);
      this._ConfigFileTextBox.Name = "_ConfigFileTextBox";
      this._ConfigFileTextBox.ReadOnly = true;
      this._ConfigFileTextBox.Size = new System.Drawing.Size(559, 22);
      this._ConfigFileTextBox.TabIndex = 0;
      this._ConfigFileTextBox.TabStop = false;
      // 
      // _VerifyButton
      // 
      this._VerifyButton.Location = new System.Drawing.Point(16, 159);
      this._VerifyButton.Margin = new System.Windows.Forms.Padding(4);
      this._VerifyButton.Name = "_VerifyButton";
      this._VerifyButton.Size = new System.Drawing.Size(260, 28);
      this._VerifyButton.TabIndex = 1;
      this._VerifyButton.Text = "Проверить подпись";
      this._VerifyButton.UseVisualStyleBackColor = true;
      this._VerifyButton.Click += new System.EventHandler(this._VerifyButton_Click);
      // 
      // _SignButton
      // 
      this._SignButton.Location = new System.Drawing.Point(16, 123);
      this._SignButton.Margin = new System.Windows.Forms.Padding(4);
      this._SignButton.Name = "_SignButton";
      this._SignButton.Size = new System.Drawing.Size(260, 28);
      this._SignButton.TabIndex = 0;
      this._SignButton.Text = "Подписать конфигурацию";
      this._SignButton.UseVisualStyleBackColor = true;
      this._SignButton.Click += new System.EventHandler(this._SignButton_Click);
      // 
      // _ToolStrip
      // 
      this._ToolStrip.Dock = System.Windows.Forms.DockStyle.None;
      this._ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mExitToolStripButton});
      this._ToolStrip.Location = new System.Drawing.Point(0, 0);
      this._ToolStrip.Name = "_ToolStrip";
      this._ToolStrip.Size = new System.Drawing.Size(579, 31);
      this._ToolStrip.Stretch = true;
      this._ToolStrip.TabIndex = 0;
      // 
      // mExitToolStripButton
      // 
      this.mExitToolStripButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.mExitToolStripButton.Image = global::TmCommanderAdmin.Properties.Resources.Exit;
      this.mExitToolStripButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.mExitToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.mExitToolStripButton.Name = "mExitToolStripButton";
      this.mExitToolStripButton.Size = new System.Drawing.Size(81, 28);
      this.mExitToolStripButton.Text = "Выход";
      this.mExitToolStripButton.Click += new System.EventHandler(this.mExitToolStripButton_Click);
      // 
      // MainForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(579, 446);
      this.Controls.Add(this._ToolContainer);
      this.Margin = new System.Windows.Forms.Padding(4);
      this.Name = "MainForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Модуль администратора";
      this._ToolContainer.ContentPanel.ResumeLayout(false);
      this._ToolContainer.TopToolStripPanel.ResumeLayout(false);
      this._ToolContainer.TopToolStripPanel.PerformLayout();
      this._ToolContainer.ResumeLayout(false);
      this._ToolContainer.PerformLayout();
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.panel1.ResumeLayout(false);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this._ToolStrip.ResumeLayout(false);
      this._ToolStrip.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion

    private System.Windows.Forms.ToolStripContainer _ToolContainer;
    private System.Windows.Forms.ToolStrip _ToolStrip;
    private System.Windows.Forms.ToolStripButton mExitToolStripButton;
    private System.Windows.Forms.Button _VerifyButton;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.TextBox _ConfigFileTextBox;
    private System.Windows.Forms.TextBox _ConfigFileResultTextBox;
    private System.Windows.Forms.Button _ShowConfTxtButton;
    private System.Windows.Forms.Button _SignButton;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Button _TestHardwareKeyButton;
    private System.Windows.Forms.Button _ShowHardwareKeyButton;
    private System.Windows.Forms.Button _EditConfButton;
    private System.Windows.Forms.Button _ShowConfXmlButton;
    private System.Windows.Forms.Button settingsButton;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.TextBox settingsFileTextBox;
  }
}
