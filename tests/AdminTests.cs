/*
 * Drives the admin program's main window through its named buttons and text boxes and checks what
 * it shows, writes to the config and settings files, and starts. WithAdmin builds a new admin
 * shell, registers its services and shows a MainForm on the fixture's UI thread, then hands the
 * form to the test body on the test thread. Text and Click marshal every control access through
 * P.Ui. Click arms a message-box answerer before pressing the button, because a modal box would
 * otherwise block the Invoke call. After each body, WithAdmin closes the window, reinstates the
 * previous shell and copies the sample files back, so every test starts from the samples.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using QUANOVAN.Soldario.AF.WinForms;
using QUANOVAN.TmCommander.Common;
using TmCommanderAdmin.Forms;
using Xunit;
using AdminShell = TmCommanderAdmin.AppShell;

/// <summary>
/// TmCommanderAdmin's main window as its Program starts it, opened on the UI thread of the
/// program fixture; the shell that was current before is put back afterwards.
/// </summary>
[Collection("Program")]
public class AdminTests
{
    /// <summary>
    /// The shared collection fixture; its Ui runs delegates on the program window's thread through
    /// Form.Invoke.
    /// </summary>
    private readonly ProgramFixture P;

    public AdminTests(ProgramFixture pFixture)
    {
        P = pFixture;
    }

    private void WithAdmin(Action<MainForm> pAct)
    {
        // Captured before the admin shell is built so the finally block can put exactly this
        // instance back through the static field.
        var previous = AppShellWF.Instance;
        // Stays null if construction fails, so the finally block closes only a window that was
        // created.
        MainForm form = null;
        try
        {
            // Show rather than ShowDialog, so the Invoke returns and the test body can run while
            // the window stays open on the UI thread.
            P.Ui(() =>
            {
                var shell = new AdminShell();
                shell.AddServices();
                form = new MainForm();
                form.Show();
            });
            pAct(form);
        }
        finally
        {
            // The window is closed first, then the shell is put back, then the files the tests
            // write to are restored.
            if (form != null) P.Ui(() => form.Close());
            ProgramFixture.SetCurrentShell(previous);
            ProgramFixture.RestoreSamples();
        }
    }

    private string Text(MainForm pForm, string pName)
    {
        string text = null;
        // Find with true searches nested containers; an unknown name makes [0] throw. The Text
        // property is read on the UI thread that owns the control.
        P.Ui(() => text = pForm.Controls.Find(pName, true)[0].Text);
        return text;
    }

    /// <summary>
    /// Clicks a button of the window and returns the text of the message box it shows.
    /// </summary>
    private string Click(MainForm pForm, string pButton)
    {
        // The answerer's timer starts before the click. The click's modal box runs its own loop,
        // in which a tick reads the box text and closes it, so PerformClick and Invoke return and
        // message() yields the captured text, or null if no box appeared.
        Func<string> message = null;
        P.Ui(() => { message = ProgramFixture.AnswerMessageBox(); ((Button)pForm.Controls.Find(pButton, true)[0]).PerformClick(); });
        return message();
    }

    [Fact]
    public void Start_ShowsFilesAndSignatureState()
    {
        WithAdmin(form =>
        {
            // The restored sample config is not signed, so the result box shows the failed-check
            // text as soon as the window opens.
            Assert.Equal(CommonFns.ConfigFileFullName, Text(form, "_ConfigFileTextBox"));
            Assert.Equal(CommonFns.SettingsFileFullName, Text(form, "settingsFileTextBox"));
            Assert.Equal("Подпись не действительна", Text(form, "_ConfigFileResultTextBox"));
        });
    }

    [Fact]
    public void Sign_ThenVerify_AChangedFileFails()
    {
        WithAdmin(form =>
        {
            // Pressed directly, with no answerer: signing shows no message box, only the result
            // text changes.
            P.Ui(() => ((Button)form.Controls.Find("_SignButton", true)[0]).PerformClick());
            Assert.Equal("Подпись в порядке", Text(form, "_ConfigFileResultTextBox"));
            Assert.Equal("Подпись в порядке", Click(form, "_VerifyButton"));

            var text = File.ReadAllText(CommonFns.ConfigFileFullName);
            // Changes one attribute after signing. If the sample lacked this exact text, Replace
            // would change nothing and the next assert would fail.
            File.WriteAllText(CommonFns.ConfigFileFullName, text.Replace("commandResultInSec=\"5\"", "commandResultInSec=\"6\""));
            Assert.Equal("Подпись не действительна", Click(form, "_VerifyButton"));
            Assert.Equal("Подпись не действительна", Text(form, "_ConfigFileResultTextBox"));
        });
    }

    [Fact]
    public void HardwareKeyButtons_AnswerNotFound()
    {
        WithAdmin(form =>
        {
            // No hardware key is present in the test environment; each of the two buttons answers
            // with its own message box.
            Assert.Equal("Ключ не найден", Click(form, "_ShowHardwareKeyButton"));
            Assert.Equal("Ключ (для ТУ) не найден", Click(form, "_TestHardwareKeyButton"));
        });
    }

    [Fact]
    public void EditorButtons_StartTheSettingsEditor_OrReportIt()
    {
        WithAdmin(form =>
        {
            Func<string> message = null;
            // The box showing the call is answered while the click runs, and the exception that
            // escapes the click comes out of Invoke, where ThrowsAny takes it.
            var ex = Assert.ThrowsAny<Exception>(() => P.Ui(() =>
            {
                message = ProgramFixture.AnswerMessageBox();
                ((Button)form.Controls.Find("_ShowConfTxtButton", true)[0]).PerformClick();
            }));
            Assert.Equal("Вызов : Notepad.exe", message());
        });

        var settings = File.ReadAllText(CommonFns.SettingsFileFullName);
        // The first WithAdmin has just restored the sample, so the editor element is added to a
        // fresh copy. The second run restores the sample again when it ends.
        File.WriteAllText(CommonFns.SettingsFileFullName, settings.Replace("</root>", "<xmlEditor>/bin/true</xmlEditor></root>"));
        WithAdmin(form =>
        {
            P.Ui(() => ((Button)form.Controls.Find("_ShowConfXmlButton", true)[0]).PerformClick());
            P.Ui(() => ((Button)form.Controls.Find("_ShowConfXmlButton", true)[0]).PerformClick());
            // The editor has been started (again); closing the window would kill it were it still running.
            var launcher = typeof(MainForm).GetField("mConfigEditorLauncherXml", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            // The launcher's private process field is read by reflection; WaitForExit gives the
            // started program 10 s to end.
            var process = (System.Diagnostics.Process)launcher.GetType().GetField("mProcess", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(launcher);
            Assert.True(process.WaitForExit(10000));
            Assert.Equal("/bin/true", process.StartInfo.FileName);
        });
    }

    [Fact]
    public void ConfEditor_SavesQueuesKeepingTheRestOfTheFile()
    {
        // Signed first, so the file the editor reads carries a valid signature and the snapshot
        // taken next is of the signed file.
        CommonFns.SignConfig();
        var before = new XmlDocument();
        before.Load(CommonFns.ConfigFileFullName);
        var after = new XmlDocument();
        string shown = null;
        WithAdmin(form =>
        {
            P.Ui(() =>
            {
                // Armed before the click below opens the editor modally; the callback runs on a
                // timer tick inside the editor's loop and fills shown.
                ProgramFixture.AnswerDialog<ConfEditorForm>(dlg =>
                {
                    // Row 1 of the queues grid is made current first, so the items grid then lists
                    // queue 2's items and items row 0 is that queue's first item. Text goes into
                    // each editing control as if typed, and the save button's click has to commit
                    // it.
                    foreach (var edit in new[] { Tuple.Create("_QueuesGridView", 1, "Name1", "РЭС Новый"), Tuple.Create("_ItemsGridView", 0, "StreamNum", "2") })
                    {
                        var grid = (DataGridView)dlg.Controls[edit.Item1];
                        grid.CurrentCell = grid.Rows[edit.Item2].Cells[edit.Item3];
                        grid.BeginEdit(true);
                        grid.EditingControl.Text = edit.Item4;
                    }
                    ((Button)dlg.Controls["_SaveButton"]).PerformClick();

                    // Queue 3, then graphic 2: the current item and queue lie beyond the new lists.
                    foreach (var pick in new[] { Tuple.Create("_ItemsGridView", 2), Tuple.Create("_QueuesGridView", 2), Tuple.Create("_GraphicsGridView", 1) })
                    {
                        var grid = (DataGridView)dlg.Controls[pick.Item1];
                        grid.CurrentCell = grid.Rows[pick.Item2].Cells[0];
                    }
                    var items = (DataGridView)dlg.Controls["_ItemsGridView"];
                    // Read after the picks, so it describes graphic 2 as shown. For example, one
                    // queue with two items whose first cell formats as the address "1 : 1 : 1".
                    shown = ((DataGridView)dlg.Controls["_QueuesGridView"]).Rows.Count + " queue, " + items.Rows.Count + " items from " + items.Rows[0].Cells[0].FormattedValue;
                    // Returning true lets the answerer close the editor; with DialogResult still
                    // None it becomes Cancel, and the save already written stays in the file.
                    return true;
                });
                ((Button)form.Controls.Find("_EditConfButton", true)[0]).PerformClick();
            });
            // The saved file no longer matches its signature, although the Signature element is
            // still present, as checked below.
            Assert.Equal("Подпись не действительна", Click(form, "_VerifyButton"));
            after.Load(CommonFns.ConfigFileFullName);
        });

        Assert.Equal("1 queue, 2 items from 1 : 1 : 1", shown);
        // SelectSingleNode gives null when nothing matches, so a missing node fails here with a
        // NullReferenceException.
        Func<XmlDocument, string, string> at = (doc, xpath) => doc.SelectSingleNode(xpath).Value;
        // Grid rows count from 0 and XPath positions from 1: queues row 1 is queue[2], and items
        // row 0 is item[1].
        Assert.Equal("РЭС Новый", at(after, "/root/graphics/graphic[@id=1]/queues/queue[2]/@name1"));
        Assert.Equal("2", at(after, "/root/graphics/graphic[@id=1]/queues/queue[2]/item[1]/@thread"));
        // An attribute the editor never touched keeps its value.
        Assert.Equal("4.5", at(after, "/root/graphics/graphic[@id=1]/queues/queue[1]/item[3]/@powerValue"));
        Assert.Equal("1", at(after, "/root/common/@protection"));
        Assert.Equal(at(before, "/root/monitor/checkedValue/@title"), at(after, "/root/monitor/checkedValue/@title"));
        // Spaces are stripped on both sides and colons also from the saved text; graphic 2 may
        // differ from the signed copy only in those characters.
        Assert.Equal(before.SelectSingleNode("/root/graphics/graphic[@id=2]").OuterXml.Replace(" ", ""),
            after.SelectSingleNode("/root/graphics/graphic[@id=2]").OuterXml.Replace(" ", "").Replace(":", ""));
        // Matched by local name, so the element is found whatever namespace it carries.
        Assert.NotNull(after.SelectSingleNode("/root/*[local-name()='Signature']"));
        // The editor's own loader reads the saved file back; the ten items counted are across both
        // graphics.
        Assert.Equal(10, ConfEditorForm.LoadGraphics(after).SelectMany(g => g.Queues).Sum(q => q.Items.Count));
    }

    [Fact]
    public void ConnectionSettings_SavedWhereTmCommanderReadsThem()
    {
        WithAdmin(form =>
        {
            P.Ui(() =>
            {
                ProgramFixture.AnswerDialog<StartSettingsForm>(dlg =>
                {
                    dlg.Controls["_ConnectionStringTextBox"].Text = "TMS2";
                    // DialogResult is set before the answerer closes the window, so it stays OK
                    // instead of becoming Cancel.
                    dlg.DialogResult = DialogResult.OK;
                    return true;
                });
                ((Button)form.Controls.Find("settingsButton", true)[0]).PerformClick();
            });
            // A new AppSettings loads from the settings file, so the asserts see what the dialog
            // saved, not values kept in memory.
            var settings = new AppSettings();
            settings.LoadSettings();
            Assert.Equal("TMS2", settings.TmsConnectionString);
            Assert.Equal("operator", settings.CfsUserName);
        });
    }
}
