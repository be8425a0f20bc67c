/*
 * Shows an exception to the user as a modal dialog. The static ProcessException methods are the
 * only way in: they build the form through its private constructor, show it modally and dispose
 * it. The constructor joins the messages and stack traces of the whole inner-exception chain into
 * the two text boxes, enables the Exit and Continue buttons as asked, and then shrinks the window.
 * The Details button switches between a short window that shows only the message panel and a tall
 * one that also shows the stack trace. The click handler and UpdateForm share that state through
 * mDetailMode and mHeightMax.
 */
namespace QUANOVAN.Soldario.WinForms
{
    using System;
    using System.Windows.Forms;
    using QUANOVAN.Soldario.Util;


    /// <summary>
    /// Форма для показа ошибок
    /// </summary>
    public class ExceptionForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TextBox _MessageTextBox;
        private System.Windows.Forms.TextBox _DetailsTextBox;
        private System.Windows.Forms.Button _DetailsButton;
        private System.Windows.Forms.Button _ContinueButton;
        private System.Windows.Forms.Button _ExitButton;
        private System.Windows.Forms.SplitContainer _SplitContainer;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// True while the stack trace panel is expanded.
        /// </summary>
        private bool mDetailMode;
        /// <summary>
        /// Height to use when expanding; it starts as the designer height and is updated each time
        /// the details are hidden.
        /// </summary>
        private int mHeightMax;


        /// <summary>
        /// Очистить ресурсы, занятые формой
        /// </summary>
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
            this._MessageTextBox = new System.Windows.Forms.TextBox();
            this._DetailsTextBox = new System.Windows.Forms.TextBox();
            this._DetailsButton = new System.Windows.Forms.Button();
            this._ContinueButton = new System.Windows.Forms.Button();
            this._ExitButton = new System.Windows.Forms.Button();
            this._SplitContainer = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this._SplitContainer.Panel1.SuspendLayout();
            this._SplitContainer.Panel2.SuspendLayout();
            this._SplitContainer.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _MessageTextBox
            // 
            this._MessageTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._MessageTextBox.Location = new System.Drawing.Point(0, 0);
            this._MessageTextBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this._MessageTextBox.Multiline = true;
            this._MessageTextBox.Name = "_MessageTextBox";
            this._MessageTextBox.ReadOnly = true;
            this._MessageTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this._MessageTextBox.Size = new System.Drawing.Size(723, 106);
            this._MessageTextBox.TabIndex = 0;
            // 
            // _DetailsTextBox
            // 
            this._DetailsTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._DetailsTextBox.Location = new System.Drawing.Point(0, 0);
            this._DetailsTextBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this._DetailsTextBox.Multiline = true;
            this._DetailsTextBox.Name = "_DetailsTextBox";
            this._DetailsTextBox.ReadOnly = true;
            this._DetailsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this._DetailsTextBox.Size = new System.Drawing.Size(723, 277);
            this._DetailsTextBox.TabIndex = 3;
            // 
            // _DetailsButton
            // 
            this._DetailsButton.Location = new System.Drawing.Point(16, 4);
            this._DetailsButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this._DetailsButton.Name = "_DetailsButton";
            this._DetailsButton.Size = new System.Drawing.Size(164, 31);
            this._DetailsButton.TabIndex = 6;
            this._DetailsButton.Text = "Детали >>";
            this._DetailsButton.UseVisualStyleBackColor = true;
            this._DetailsButton.Click += new System.EventHandler(this._DetailsButton_Click);
            // 
            // _ContinueButton
            // 
            this._ContinueButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._ContinueButton.Location = new System.Drawing.Point(543, 4);
            this._ContinueButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this._ContinueButton.Name = "_ContinueButton";
            this._ContinueButton.Size = new System.Drawing.Size(164, 31);
            this._ContinueButton.TabIndex = 5;
            this._ContinueButton.Text = "Продолжить";
            this._ContinueButton.UseVisualStyleBackColor = true;
            this._ContinueButton.Click += new System.EventHandler(this._ContinueButton_Click);
            // 
            // _ExitButton
            // 
            this._ExitButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._ExitButton.Location = new System.Drawing.Point(371, 4);
            this._ExitButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this._ExitButton.Name = "_ExitButton";
            this._ExitButton.Size = new System.Drawing.Size(164, 31);
            this._ExitButton.TabIndex = 7;
            this._ExitButton.Text = "Выход";
            this._ExitButton.UseVisualStyleBackColor = true;
            this._ExitButton.Click += new System.EventHandler(this._ExitButton_Click);
            // 
            // _SplitContainer
            // 
            this._SplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this._SplitContainer.Location = new System.Drawing.Point(0, 0);
            this._SplitContainer.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this._SplitContainer.Name = "_SplitContainer";
            this._SplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // _SplitContainer.Panel1
            // 
            this._SplitContainer.Panel1.Controls.Add(this._MessageTextBox);
            this._SplitContainer.Panel1.Controls.Add(this.panel1);
            // 
            // _SplitContainer.Panel2
            // 
            this._SplitContainer.Panel2.Controls.Add(this._DetailsTextBox);
            this._SplitContainer.Size = new System.Drawing.Size(723, 430);
            this._SplitContainer.SplitterDistance = 148;
            this._SplitContainer.SplitterWidth = 5;
            this._SplitContainer.TabIndex = 8;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._DetailsButton);
            this.panel1.Controls.Add(this._ExitButton);
            this.panel1.Controls.Add(this._ContinueButton);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 106);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(723, 42);
            this.panel1.TabIndex = 1;
            // 
            // ExceptionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(723, 430);
            this.Controls.Add(this._SplitContainer);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "ExceptionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Ошибка";
            this.Shown += new System.EventHandler(this.Form_Shown);
            this._SplitContainer.Panel1.ResumeLayout(false);
            this._SplitContainer.Panel1.PerformLayout();
            this._SplitContainer.Panel2.ResumeLayout(false);
            this._SplitContainer.Panel2.PerformLayout();
            this._SplitContainer.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }


        /// <summary>
        /// Обработать исключение
        /// Показывается форма с информацией об ошибке
        /// </summary>
        /// <param name="pException">Исключение</param>
        /// <remarks>Обработанное исключение далее не отлавливается</remarks>
        public static void ProcessException(Exception pException)
        {
            // Defaults: Exit disabled, Continue enabled.
            ProcessException(pException, false, true);
        }


        /// <summary>
        /// Обработать исключение
        /// Показывается форма с информацией об ошибке
        /// </summary>
        /// <param name="pException">Исключение</param>
        /// <param name="pExitEnabled">Показывать кнопку "Выход"</param>
        /// <param name="pContinueEnabled">Показывать кнопку "Продолжить"</param>
        /// <remarks>Обработанное исключение далее не отлавливается</remarks>
        public static void ProcessException(Exception pException, bool pExitEnabled, bool pContinueEnabled)
        {
            // A GeneralException with code General_Logout returns quietly, with no dialog shown.
            if ((pException as GeneralException) != null && (pException as GeneralException).Code == GeneralExceptionCode.General_Logout)
                return;

            ExceptionForm lForm = new ExceptionForm(pException, pExitEnabled, pContinueEnabled);
            // ShowDialog blocks until the form closes; a form shown modally is not disposed on
            // close, hence the explicit Dispose.
            lForm.ShowDialog();
            lForm.Dispose();
        }


        private System.ComponentModel.IContainer components = null;




        /// <summary>
        /// Конструктор формы
        /// </summary>
        /// <param name="pException">Исключение</param>
        /// <param name="pExitEnabled">Показывать кнопку "Выход"</param>
        /// <param name="pContinueEnabled">Показывать кнопку "Продолжить"</param>
        private ExceptionForm(Exception pException, bool pExitEnabled, bool pContinueEnabled)
        {
            InitializeComponent();

            string lMessage = pException.Message;
            string lStackTrace = pException.StackTrace;

            // Walks the whole inner chain: outer "A" with inner "B" gives the message "A\r\nB",
            // and the stack traces are separated by a blank line.
            Exception lInner = pException.InnerException;
            while (lInner != null)
            {
                lMessage = lMessage + "\r\n" + lInner.Message;
                lStackTrace = lStackTrace + "\r\n\r\n" + lInner.StackTrace;

                lInner = lInner.InnerException;
            }
            _MessageTextBox.Text = lMessage;
            _DetailsTextBox.Text = lStackTrace;

            _ExitButton.Enabled = pExitEnabled;
            _ContinueButton.Enabled = pContinueEnabled;
            
            // The full designer height is captured before UpdateForm collapses the window, so the
            // first expand restores it.
            mHeightMax = Height;
            mDetailMode = false;
            UpdateForm();
        }


        /// <summary>
        /// Обновить состояние окна
        /// </summary>
        private void UpdateForm()
        {
            // Collapsed: 148 + 32 = 180. Expanded: max(mHeightMax, 330), so at least 150 more than
            // collapsed. Panel1 is the fixed panel, so only the details panel takes the extra
            // height.
            if (mDetailMode)
                Height = Math.Max(mHeightMax, (_SplitContainer.SplitterDistance + 32 + 150));
            else
                Height = _SplitContainer.SplitterDistance + 32;
        }


        /// <summary>
        /// Активировать нужный контрол
        /// </summary>
        private void Form_Shown(object sender, EventArgs e)
        {
            // Continue takes priority for initial focus; if neither button is enabled, focus is
            // left unchanged.
            if (_ContinueButton.Enabled)
            {
                _ContinueButton.Focus();
            }
            else if (_ExitButton.Enabled)
            {
                _ExitButton.Focus();
            }
        }


        /// <summary>
        /// Нажали на кнопку "Детали"
        /// </summary>
        private void _DetailsButton_Click(object sender, EventArgs e)
        {
            // Если окно не в нормальном состоянии, не меняем состояние подробной информации об ошибке
            if (this.WindowState == FormWindowState.Normal)
            {
                // При скрытии подробной информации запоминаем высоту окна
                if (mDetailMode)
                    mHeightMax = this.Height;

                // Toggling only in Normal window state keeps a maximized or minimized size from
                // being saved into mHeightMax.
                mDetailMode = !mDetailMode;
                UpdateForm();
            }
        }


        /// <summary>
        /// Нажали на кнопку "Продолжить"
        /// </summary>
        private void _ContinueButton_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it and returns control to
            // ProcessException.
            DialogResult = DialogResult.OK;
        }


        /// <summary>
        /// Нажали на кнопку "Выход"
        /// </summary>
        private void _ExitButton_Click(object sender, EventArgs e)
        {
            // Ends the whole application, not just this dialog.
            Application.Exit();
        }
    }
}
