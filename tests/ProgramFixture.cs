using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using QUANOVAN.Soldario.AF.Core;
using QUANOVAN.Soldario.AF.WinForms;
using QUANOVAN.TmCommander.Common;
using TmCommander;
using TmCommander.Forms;
using TmCommander.Model;
using Xunit;

[CollectionDefinition("Program")]
public class ProgramCollection : ICollectionFixture<ProgramFixture> { }

/// <summary>
/// TmCommander as Program.Main joins it (AppShell, its services, the configuration chosen in the
/// schedule dialog, MainForm2) on a UI thread of its own, against the tmconn stand-in and the
/// sample data.
/// </summary>
public class ProgramFixture : IDisposable
{
    public AppShell Shell;
    internal MainForm2 Form;

    public ProgramFixture()
    {
        RestoreSamples();
        var ready = new ManualResetEvent(false);
        var thread = new Thread(() =>
        {
            // As Program.Main does, errors of the window's events are caught and the loop goes on.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += (s, e) => Console.WriteLine(e.Exception);
            Shell = new AppShell();
            Shell.AddServices();
            AnswerGraphicChoice(0);
            Shell.LoadConf();
            Form = new MainForm2();
            Form.Shown += (s, e) => ready.Set();
            Application.Run(Form);
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.IsBackground = true;
        thread.Start();
        Assert.True(ready.WaitOne(30000));
        WaitFor(() => Shell.Monitor.Power.HasValue);
    }

    /// <summary>
    /// The window closes as the user closes it; tests that run later find no shell.
    /// </summary>
    public void Dispose()
    {
        Ui(() => Form.Close());
        // The program ends with its window; the message loops of later tests raise no more of its idle passes.
        foreach (var target in new object[] { Shell, Form })
            Application.Idle -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), target, "OnIdle");
        SetCurrentShell(null);
    }

    /// <summary>
    /// Makes pShell the one the libraries reach through AppShellWF.Instance.
    /// </summary>
    public static void SetCurrentShell(AppShellWF pShell)
    {
        foreach (var type in new[] { typeof(AppShellWF), typeof(AppShellBase) })
            type.GetField("msInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, pShell);
    }

    public static string BaseDir { get { return AppDomain.CurrentDomain.BaseDirectory; } }

    public static void RestoreSamples()
    {
        foreach (var name in new[] { CommonFns.ConfigFileName, CommonFns.SettingsFileName })
            File.Copy(Path.Combine(BaseDir, "sample", name), Path.Combine(BaseDir, name), true);
    }

    public void Ui(Action action)
    {
        Form.Invoke(action);
    }

    public static void WaitFor(Func<bool> condition, int timeoutMs = 15000)
    {
        var until = DateTime.Now.AddMilliseconds(timeoutMs);
        while (!condition())
        {
            Assert.True(DateTime.Now < until, "timed out");
            Thread.Sleep(50);
        }
    }

    /// <summary>
    /// On the UI thread, before a modal window opens: once a window that pMatch accepts is open,
    /// pInspect is called on every tick until it returns true (or 15 s pass), then the window closes.
    /// </summary>
    public static void AnswerDialog(Func<Form, bool> pMatch, Func<Form, bool> pInspect)
    {
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        var until = DateTime.Now.AddSeconds(15);
        timer.Tick += (s, e) =>
        {
            var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(pMatch);
            if (dialog == null) return;
            bool done;
            try { done = pInspect(dialog) || DateTime.Now > until; }
            catch (Exception) { done = true; }
            if (!done) return;
            timer.Stop();
            if (dialog.DialogResult == DialogResult.None) dialog.DialogResult = DialogResult.Cancel;
            dialog.Close();
        };
        timer.Start();
    }

    public static void AnswerDialog<T>(Func<T, bool> pInspect) where T : Form
    {
        AnswerDialog(f => f is T, f => pInspect((T)f));
    }

    /// <summary>
    /// Chooses the graphic at pIndex in the schedule dialog, or cancels it with -1.
    /// </summary>
    public static void AnswerGraphicChoice(int pIndex)
    {
        AnswerDialog<GraphicChoiceForm>(dlg =>
        {
            if (pIndex < 0) return true;
            ((ListBox)dlg.Controls["_GraphicListBox"]).SelectedIndex = pIndex;
            dlg.DialogResult = DialogResult.OK;
            return true;
        });
    }

    /// <summary>
    /// The text of the next message box, captured as it closes (Mono's message box window).
    /// </summary>
    public static Func<string> AnswerMessageBox()
    {
        string text = null;
        AnswerDialog(f => f.GetType().Name == "MessageBoxForm", f =>
        {
            text = (string)f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(f);
            return true;
        });
        return () => text;
    }

    public void SetDummy(bool pDummy)
    {
        var path = CommonFns.SettingsFileFullName;
        File.WriteAllText(path, File.ReadAllText(path).Replace(pDummy ? "isDummy=\"0\"" : "isDummy=\"1\"", pDummy ? "isDummy=\"1\"" : "isDummy=\"0\""));
        Shell.AppSettings.LoadSettings();
        Assert.Equal(pDummy, Shell.AppSettings.IsDummy);
    }

    public Restr Queue(int pNum)
    {
        return Shell.RestrCollection.OrderedList.First(r => r.RestrNum == pNum);
    }

    public RestrItem Item(string pAddress)
    {
        return Shell.RestrCollection.OrderedList.SelectMany(r => r.Items).First(i => i.CommandTagId.ToString() == pAddress);
    }

    /// <summary>
    /// Ticks the queues and starts the job as the operator does; returns once it has finished.
    /// </summary>
    public JobCore RunJob(params int[] pQueues)
    {
        ClearLogs();
        Ui(() => { foreach (var num in pQueues) Queue(num).JobChecked = true; });
        Ui(() => Shell.UICommandService.TryExecute(UICommandNames.JOB_RUN));
        var core = Shell.Job.Core;
        Assert.NotNull(core);
        WaitForEnd(core);
        return core;
    }

    public static void ClearLogs()
    {
        if (Directory.Exists(LogFile.GetDirFullName()))
            Directory.Delete(LogFile.GetDirFullName(), true);
    }

    /// <summary>
    /// The job's end is written after its stage turns Finished: the log's last line, then its file.
    /// </summary>
    public void WaitForEnd(JobCore pCore)
    {
        WaitFor(() => pCore.ProcessStage == ProcessStage.Finished && LogFile.GetFiles() != null
            && ReadShared(LogFile.GetFiles()[0]) == string.Join("", Shell.Job.LogContent.Lines.Select(l => l + Environment.NewLine)));
    }

    /// <summary>
    /// Reads a file without keeping its writer out.
    /// </summary>
    public static string ReadShared(string pPath)
    {
        using (var stream = new FileStream(pPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
        using (var reader = new StreamReader(stream))
            return reader.ReadToEnd();
    }

    /// <summary>
    /// Back to no job, as JOB_NEW does once a job has finished.
    /// </summary>
    public void NewJob()
    {
        var core = Shell.Job.Core;
        if (core != null)
            WaitFor(() => core.ProcessStage != ProcessStage.Executing);
        Ui(() => Shell.UICommandService.TryExecute(UICommandNames.JOB_NEW));
        Ui(() => Shell.RestrCollection.ClearListOfJob());
        Assert.Null(Shell.Job.Core);
    }
}
