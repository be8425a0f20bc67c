/*
 * Exercises the library's trace service, status bar spans, settings write-back and splash screen,
 * each test building an AppShellWF with only the services it uses. NewTraceService creates a new
 * shell with settings from an inline document and a new TraceService, and the static TraceFns
 * calls reach that service through the current shell. Two tests run a message loop on their own
 * thread to see how changes to a list bound to a DataGridView reach the grid. The class is not in
 * the Program collection, but parallel runs are off for the assembly, so its shell switch does not
 * overlap another test.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using QUANOVAN.Soldario.AF.Core;
using QUANOVAN.Soldario.AF.WinForms;
using QUANOVAN.Soldario.WinForms.Splash;
using Xunit;

/// <summary>
/// The AF libraries' jobs that the example program shows, each with a shell of its own; the
/// shell that was current before is put back afterwards.
/// </summary>
public class LibraryJobsTests : IDisposable
{
    /// <summary>
    /// Captured when xunit constructs the instance, before the test body creates any shell.
    /// </summary>
    private readonly AppShellWF mPrevious = AppShellWF.Instance;
    private AppShellWF mShell;

    public void Dispose()
    {
        ProgramFixture.SetCurrentShell(mPrevious);
    }

    private static AppSettingsBase Settings(AppType pType, string pXml)
    {
        var settings = new AppSettingsBase(pType, "example");
        var doc = new XmlDocument();
        doc.LoadXml(pXml);
        settings.Load(doc);
        return settings;
    }

    private TraceService NewTraceService(bool pDebugMode)
    {
        mShell = new AppShellWF();
        // The debugMode value decides whether the debug-only calls (_d) add lines.
        mShell.Settings = Settings(AppType.UiApp, "<root><debugMode>" + (pDebugMode ? "1" : "0") + "</debugMode></root>");
        mShell.TraceService = new TraceService();
        return (TraceService)mShell.TraceService;
    }

    private static string[] Messages(TraceService pService)
    {
        return pService.Lines.Select(l => l.Message).ToArray();
    }

    [Fact]
    public void Trace_FiltersByVerbosityDebugAndActiveMode()
    {
        var service = NewTraceService(false);
        TraceLine line;
        // At default verbosity an Info line is refused (false, null out), an Error line is added,
        // a verbosity-1 line is refused, and a debug-only error is refused without debug mode.
        Assert.False(service.TryAddLine(out line, TraceLineSpec.NewInfo("info")));
        Assert.Null(line);
        Assert.NotNull(TraceFns.AddError("error"));
        Assert.Null(TraceFns.AddLine(TraceCategory.Error, "verbose", 1, false));
        Assert.Null(TraceFns.AddError_d("debug"));

        service.Verbosity = 1;
        Assert.NotNull(TraceFns.AddLine(TraceCategory.Error, "verbose", 1, false));
        service.ActiveMode = true;
        Assert.NotNull(TraceFns.AddWarning("warning"));
        Assert.Equal(new[] { "error", "verbose", "warning" }, Messages(service));

        // Leaving active mode removes the warning that was added while it was on.
        service.ActiveMode = false;
        Assert.Equal(new[] { "error", "verbose" }, Messages(service));

        NewTraceService(true);
        Assert.NotNull(TraceFns.AddError_d("debug"));
    }

    [Fact]
    public void Trace_LineLimit_ClearsTheFullListForTheNextLine()
    {
        var service = NewTraceService(false);
        // 700 lines fill the list to its limit.
        for (int i = 1; i <= 700; i++)
            TraceFns.AddError("line " + i);
        Assert.Equal(700, service.Lines.Count);

        // The next add empties the list and keeps only the new line; numbering continues at 701
        // and does not restart.
        var next = TraceFns.AddError("line 701");
        Assert.Equal(new[] { "line 701" }, Messages(service));
        Assert.Equal(701, next.LineNum);

        // A grid bound to the lines shows just the lines kept after the window's own thread filled the list past its limit.
        service = NewTraceService(false);
        string[] rows = null;
        var ui = new System.Threading.Thread(() =>
        {
            using (var form = new StatusForm())
            {
                // AllowUserToAddRows is false, so the grid's rows are exactly the list's lines.
                var grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, DataSource = service.Lines };
                form.Controls.Add(grid);
                // The form becomes the main form service, and list changes are posted through its
                // window.
                mShell.MainFormBaseService = form;
                form.Shown += (s, e) =>
                {
                    for (int i = 1; i <= 702; i++)
                        TraceFns.AddError("line " + i);
                    // Changes posted to the window come before this call.
                    form.BeginInvoke((MethodInvoker)(() =>
                    {
                        rows = grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Message"].Value).ToArray();
                        form.Close();
                    }));
                };
                // The form is created and run on this thread, so this thread owns its window and
                // processes the posted changes.
                Application.Run(form);
            }
        }) { IsBackground = true };
        ui.Start();
        // The background thread does not keep the test process alive; a loop that hangs fails here
        // after 20 s.
        Assert.True(ui.Join(20000));
        Assert.Equal(new[] { "line 701", "line 702" }, Messages(service));
        Assert.Equal(Messages(service), rows);
    }

    [Fact]
    public void TraceSpan_AddsATailLineLinkedToItsHead()
    {
        var service = NewTraceService(false);
        // An Error span at verbosity 0 passes the filter; the sleep makes the measured span at
        // least 50 ms.
        using (TraceFns.NewSpan(new TraceLineSpec(TraceCategory.Error, "operation", 0, false)))
            System.Threading.Thread.Sleep(50);

        // The head is added when the span opens and the tail when it is disposed; each records the
        // other's line number and both carry the same duration.
        var head = service.Lines[0];
        var tail = service.Lines[1];
        Assert.Equal("operation", tail.Message);
        Assert.Equal(TraceCategory.Error, tail.Category);
        Assert.Equal(tail.LineNum, head.SpanTailLineNum);
        Assert.Equal(head.LineNum, tail.SpanHeadLineNum);
        Assert.Equal(head.Span, tail.Span);
        Assert.True(tail.Span.TotalMilliseconds >= 50);

        // An Info span is filtered, so neither head nor tail is added.
        using (TraceFns.NewSpan(TraceLineSpec.NewInfo("filtered")))
        {
        }
        Assert.Equal(2, service.Lines.Count);
    }

    [Fact]
    public void Trace_WorkerAddsWhileTheWindowSortsAndLeavesActiveMode_GridFollows()
    {
        var service = NewTraceService(false);
        var message = TypeDescriptor.GetProperties(typeof(TraceLine))["Message"];
        int rows = -1;
        Exception error = null;
        System.Threading.Thread worker = null;
        var ui = new System.Threading.Thread(() =>
        {
            using (var form = new StatusForm())
            {
                // The grid is shown once the worker has ended: a painted grid reads the lines without the lock.
                var grid = new DataGridView { Visible = false, Dock = DockStyle.Fill, AllowUserToAddRows = false, DataSource = service.Lines };
                form.Controls.Add(grid);
                mShell.MainFormBaseService = form;
                // Set before the worker starts, so every warning is added in active mode.
                service.ActiveMode = true;
                worker = new System.Threading.Thread(() =>
                {
                    for (int i = 0; i < 300; i++)
                    {
                        TraceFns.AddWarning("w" + i);
                        // The short sleeps spread the adds across many timer ticks and sorts.
                        System.Threading.Thread.Sleep(1);
                    }
                });
                // The window sorts the lines on every tick while the worker adds them.
                var timer = new Timer { Interval = 1 };
                timer.Tick += (s, e) =>
                {
                    try
                    {
                        ((IBindingList)service.Lines).ApplySort(message, ListSortDirection.Ascending);
                        if (worker.IsAlive) return;
                        timer.Stop();
                        grid.Visible = true;
                        // Added on the UI thread only after the worker has ended and the grid is
                        // shown.
                        TraceFns.AddError("error");
                        // Active mode ends once the grid has taken the new line.
                        form.BeginInvoke((MethodInvoker)(() =>
                        {
                            service.ActiveMode = false;
                            // Posted from within the first posted call, so it runs after the
                            // changes that ending active mode posted, and the row count is read
                            // once the grid has applied them.
                            form.BeginInvoke((MethodInvoker)(() => { rows = grid.Rows.Count; form.Close(); }));
                        }));
                    }
                    catch (Exception ex)
                    {
                        // Any sort or update error ends the loop, so the test fails on the stored
                        // error instead of hanging.
                        error = ex;
                        form.Close();
                    }
                };
                // Started only once the form is shown, so its window handle exists before anything
                // is posted to it.
                form.Shown += (s, e) => { worker.Start(); timer.Start(); };
                Application.Run(form);
            }
        }) { IsBackground = true };
        ui.SetApartmentState(System.Threading.ApartmentState.STA);
        ui.Start();
        Assert.True(ui.Join(20000));
        // Joined after the UI thread, which creates and starts the worker.
        worker.Join();
        Assert.Null(error);
        // Only the line added outside active mode remains, and the grid shows that one row.
        Assert.Equal(new[] { "error" }, Messages(service));
        Assert.Equal(1, rows);
    }

    [Fact]
    public void Settings_WriteServerAndPipeBackIntoTheActiveConfig()
    {
        const string xml = "<root><tmServer configId='2'><config id='1' server='a' pipe='p1'/><config id='2' server='b' pipe='p2'/></tmServer></root>";
        var settings = Settings(AppType.TmsTask, xml);
        // Loading as a TmsTask leaves the pipe name unset even though the document has one.
        Assert.Null(settings.TmcPipeName);
        settings.Setup4TmsTask("TMS");
        var doc = new XmlDocument();
        doc.LoadXml(xml);

        // Only config 2, the one configId selects, gets the "." server and the pipe from
        // Setup4TmsTask; config 1 keeps its values.
        settings.WriteDoc_TmConnectionString(doc);

        Assert.Equal("a", doc.SelectSingleNode("/root/tmServer/config[@id=1]/@server").Value);
        Assert.Equal(".", doc.SelectSingleNode("/root/tmServer/config[@id=2]/@server").Value);
        Assert.Equal("TMS", doc.SelectSingleNode("/root/tmServer/config[@id=2]/@pipe").Value);
    }

    [Fact]
    public void Splash_ShownAgainAfterItsFadeOut_FadesIn()
    {
        // The controller's private form field, read by reflection, becomes null once a fade-out
        // has finished.
        var formField = typeof(SplashController).GetField("_form", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        using (var splash = new SplashController())
        {
            splash.ShowForm();
            splash.CloseForm(null);
            ProgramFixture.WaitFor(() => formField.GetValue(splash) == null);

            // Shown again after a full fade-out, the new form must be fading in: after 500 ms its
            // opacity is above zero.
            splash.ShowForm();
            System.Threading.Thread.Sleep(500);
            var form = (Form)formField.GetValue(splash);
            Assert.NotNull(form);
            Assert.True(form.Opacity > 0);
            splash.CloseForm(null);
        }
    }

    /// <summary>
    /// A minimal main form service that records every status text shown; InStopping reports the
    /// Stopping field.
    /// </summary>
    private class StatusForm : Form, IMainFormBaseService
    {
        public readonly List<string> Statuses = new List<string>();
        public bool Stopping;
        Form IMainFormBaseService.MainForm { get { return this; } }
        public bool InStopping { get { return Stopping; } }
        public void ShowStatus(string pValue) { Statuses.Add(pValue); }
    }

    [Fact]
    public void StatusSpan_ShowsItsTextThenClearsIt_NothingWhileStopping()
    {
        mShell = new AppShellWF();
        mShell.StatusBarService = new StatusBarService();
        using (var form = new StatusForm())
        {
            mShell.MainFormBaseService = form;
            // Reading Handle creates the window without showing it, so status updates can be
            // posted to it and processed by DoEvents.
            var handle = form.Handle;
            // Opening the span shows its text, Update shows "step", and disposing the span clears
            // the status with "".
            using (StatusBarFns.NewSpan("working"))
                StatusBarFns.Update("step");
            // While stopping, an update shows nothing, so "late" never reaches the list.
            form.Stopping = true;
            StatusBarFns.Update("late");
            // Twenty DoEvents passes process the posted status updates before the list is checked.
            for (int i = 0; i < 20; i++)
                Application.DoEvents();

            Assert.Equal(new[] { "working", "step", "" }, form.Statuses);
        }
    }
}
