/*
 * Main window of the admin tool: it hooks itself into the AppShell singleton, shows the
 * configuration and settings file paths, and reports whether the configuration signature is valid.
 * Toolbar buttons and menu items are bound to shell commands by their string Tag. Other buttons
 * sign or re-verify the configuration, query hardware keys through UtilFns, and open the
 * configuration in external editors through two ConfigEditorLauncher objects, which are disposed
 * when the form closes.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using QUANOVAN.Soldario.AF.WinForms;
using QUANOVAN.Soldario.Util;
using QUANOVAN.Soldario.TmsClient;
using System.Collections.Generic;
using QUANOVAN.TmCommander.Common;

namespace TmCommanderAdmin.Forms {
public partial class MainForm : Form, IMainFormBaseService {
#region fields
    
    AppShell mShell;
    Process myProcess;
    bool mInStopping = false;
    public bool InStopping { get { return mInStopping; } internal set { mInStopping = value; } }

    ConfigEditorLauncher mConfigEditorLauncherTxt;
    ConfigEditorLauncher mConfigEditorLauncherXml;
    #endregion

    /// <summary>
    /// Result of the last VerifyConfig call, set by RefreshConfigInfo and read by the verify button
    /// handler.
    /// </summary>
    bool mIsConfSigned;
    #region main
    public MainForm()
    {
        InitializeComponent();
    }
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // Needs an AppShell to have been constructed already; the shell keeps a back-reference to
        // this form as its main-form service.
        mShell = AppShell.Instance;
        mShell.MainFormBaseService = this;
        mShell.MessageBoxService = new MessageBoxService();

        BindUICommands();

        mShell.OnMainFormLoad();
        _ConfigFileTextBox.Text = CommonFns.ConfigFileFullName;
        settingsFileTextBox.Text = CommonFns.SettingsFileFullName;

        // Checks the signature once at load so the result box replaces the designer's placeholder
        // text.
        RefreshConfigInfo();

        // Editor paths come from AppSettings, which exists only after AppShell.AddServices has
        // run. Each launcher reads its path once here, so a changed editor setting applies only
        // when the form is next loaded.
        mConfigEditorLauncherTxt = new ConfigEditorLauncher(AppShell.Instance.AppSettings.TextEditor);
        mConfigEditorLauncherXml = new ConfigEditorLauncher(AppShell.Instance.AppSettings.XmlEditor);

        Application.Idle += OnIdle;
    }

    Form IMainFormBaseService.MainForm
    {
        get { return this; }
    }

    public void ShowStatus(string pValue)
    {
    }
    #endregion

    #region events
    void OnIdle(object sender, EventArgs args)
    {
    }
    void BindUICommands()
    {
        UICommandService lService = mShell.UICommandService;

        // Scans every instance field of the concrete form type, public or not, so
        // designer-declared controls are found without listing them.
        System.Reflection.FieldInfo[] lFields =
          GetType().GetFields(
              System.Reflection.BindingFlags.Instance |
              System.Reflection.BindingFlags.NonPublic |
              System.Reflection.BindingFlags.Public);

        foreach (System.Reflection.FieldInfo lField in lFields)
        {
            Type lType = lField.FieldType;

            // Matches fields whose declared type can hold a ToolStripButton. A button with a
            // non-empty string Tag is registered as an invoker of the command of that name, or is
            // disabled when the service has no such command. Untagged buttons, like the exit
            // button, are left as they are.
            if (lType.IsAssignableFrom(typeof(ToolStripButton)))
            {
                ToolStripButton lToolStripButton = (ToolStripButton)lField.GetValue(this);
                if (lToolStripButton == null) continue;
                if (lToolStripButton.Tag == null) continue;
                string lStrTag = lToolStripButton.Tag as string;
                if (string.IsNullOrEmpty(lStrTag)) continue;

                if (lService.ContainsCommand(lStrTag))
                    lService.AddInvoker(lStrTag, lToolStripButton);
                else
                    lToolStripButton.Enabled = false;
            }
            else if (lType.IsAssignableFrom(typeof(ToolStripMenuItem)))
            {
                // Menu items follow the same Tag rule as buttons.
                ToolStripMenuItem lToolStripMenuItem = (ToolStripMenuItem)lField.GetValue(this);
                if (lToolStripMenuItem == null) continue;
                if (lToolStripMenuItem.Tag == null) continue;
                string lStrTag = lToolStripMenuItem.Tag as string;
                if (string.IsNullOrEmpty(lStrTag)) continue;

                if (lService.ContainsCommand(lStrTag))
                    lService.AddInvoker(lStrTag, lToolStripMenuItem);
                else
                    lToolStripMenuItem.Enabled = false;
            }
        }
    }



    protected override void OnClosed(EventArgs e)
    {
        mShell.OnMainFormClose();
        // Disposing the launchers kills any editor process they still own.
        if (mConfigEditorLauncherTxt != null) mConfigEditorLauncherTxt.Dispose();
        if (mConfigEditorLauncherXml != null) mConfigEditorLauncherXml.Dispose();
        base.OnClosed(e);
    }


    private void mExitToolStripButton_Click(object sender, EventArgs e) {
      Close ();
    }

    private void _SignButton_Click(object sender, EventArgs e) {
        mShell.SignConfig();
        // Re-verifies right after signing so the result box shows the new state.
        RefreshConfigInfo();
    }

    private void _VerifyButton_Click(object sender, EventArgs e) {
        // Verifies the file again instead of relying on the cached flag, so the message matches
        // the file as it is now.
        RefreshConfigInfo();
        if (mIsConfSigned) MessageBoxFns.Show("Подпись в порядке");
        else MessageBoxFns.Show("Подпись не действительна");
    }

    void RefreshConfigInfo()
    {
        // A valid signature shows in black, an invalid one in red.
        mIsConfSigned = mShell.VerifyConfig();

        if (mIsConfSigned)
        {
            _ConfigFileResultTextBox.Text = "Подпись в порядке";
            _ConfigFileResultTextBox.ForeColor = Color.Black;
        }
        else
        {
            _ConfigFileResultTextBox.Text = "Подпись не действительна";
            _ConfigFileResultTextBox.ForeColor = Color.Red;
        }
    }
    #endregion
    private void _ShowHardwareKeyButton_Click(object sender, EventArgs e)
    {
        uint lKeyType, lPort;
        int lKeyId;
        string lScrPad;
        // On success the out values are shown as a name/value table; the key id appears both in
        // decimal and in hex, for example 255 and 0xFF.
        if (UtilFns.FindDallasKey(out lKeyType, out lPort, out lKeyId, out lScrPad))
        {

            MessageBoxFns.ShowDictionary(new Dictionary<string, object>()
            { { "key_type", lKeyType }
            , { "port", lPort }
            , { "key_id", lKeyId }
            , { "key_id, 0x", "0x" + lKeyId.ToString("X") }
            , { "scratch_pad", lScrPad }
            }, -80, 30);
        }
        else
        {
            MessageBoxFns.Show("Ключ не найден");
        }
    }

    private void _TestHardwareKeyButton_Click(object sender, EventArgs e)
    {
        bool lKeyId = UtilFns.FindInterfaceKey();
        if (lKeyId)
            MessageBoxFns.Show("Ключ (для ТУ) найден");
        else
            MessageBoxFns.Show("Ключ (для ТУ) не найден");
    }

    private void _ShowConfTxtButton_Click(object sender, EventArgs e) {
        mConfigEditorLauncherTxt.Show();
    }

    private void _ShowConfXmlButton_Click(object sender, EventArgs e) {
        mConfigEditorLauncherXml.Show();
    }

    private void _EditConfButton_Click(object sender, EventArgs e) {
        ConfEditorForm.Execute ();
    }



    private void settingsButton_Click(object sender, EventArgs e) {
        // Edits the same AppSettings instance the shell holds, so the shell sees the changes
        // without reloading.
        StartSettingsForm.EditStartSettings(mShell.AppSettings);
    }
}
}
