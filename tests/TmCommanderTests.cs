/*
 * End-to-end tests that drive the running application through the shared ProgramFixture, checking
 * settings, connection and monitoring, job runs, signing and key checks, graphic switching and the
 * model classes. Work on controls and most state changes goes through P.Ui, while values filled in
 * by the monitor or a job are awaited with ProgramFixture.WaitFor. The Server helper opens its own
 * connection, so each test can read or switch a point the way the application sees it. Tests that
 * change the shared settings, dummy mode, configuration or the selected graphic put them back in
 * finally blocks, so later tests still find the sample state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using QUANOVAN.Soldario.TmsClient.HiLevel;
using QUANOVAN.Soldario.TmsClient.Misc;
using QUANOVAN.Soldario.TmsClient.Wraps;
using QUANOVAN.TmCommander.Common;
using TmCommander;
using TmCommander.Forms;
using TmCommander.Model;
using TmCommander.Threads;
using Xunit;

/// <summary>
/// Every test class in the "Program" collection shares one ProgramFixture, and xUnit runs them one
/// after another, so each test must leave the form and shell as it found them.
/// </summary>
[Collection("Program")]
public class TmCommanderTests
{
    /// <summary>
    /// Shared fixture that gives access to the main form, the shell, queues, items and the job
    /// helpers.
    /// </summary>
    private readonly ProgramFixture P;

    public TmCommanderTests(ProgramFixture pFixture)
    {
        P = pFixture;
    }

    private string StatusText()
    {
        // Filled inside the UI callback and returned after P.Ui comes back, so the label is read
        // on the UI thread.
        string text = null;
        P.Ui(() => text = ((StatusStrip)P.Form.Controls.Find("statusStrip", true)[0]).Items["toolStripStatusLabel1"].Text);
        return text;
    }

    private DataGridView Grid(string pName)
    {
        // Searches the form's whole control tree by name and takes the first match; callers wrap
        // it in P.Ui when they touch the grid.
        return (DataGridView)P.Form.Controls.Find(pName, true)[0];
    }

    /// <summary>
    /// Opens a separate connection on pipe "TMS", optionally sends a status command (0 switches a
    /// point off and 1 on, as the assertions around it show), then reads the point back and closes;
    /// the status read is returned.
    /// </summary>
    private static short Server(short ch, short rtu, short point, short? command = null)
    {
        var connection = new TmsConnection { Pipe = "TMS" };
        connection.EnsureConnected();
        if (command.HasValue)
            Assert.Equal(TmCommandReturnCode.Ok, Tmconn.ControlByStatus(connection.Cid, ch, rtu, point, command.Value));
        var result = new TStatusPoint[1];
        // The result array is reset before the list read so that an address the server does not
        // answer keeps the reset value.
        TStatusPoint.Reset(result);
        Tmconn.StatusByList(connection.Cid, new[] { new TAdrTm { Ch = ch, RTU = rtu, Point = point } }, result, 0);
        connection.Close();
        return result[0].Status;
    }

    [Fact]
    public void Start_SettingsDialog_SavesOnOkAndCancels()
    {
        var settings = new AppSettings();
        settings.LoadSettings();
        bool ok = false;
        P.Ui(() =>
        {
            // The callback is registered before the dialog opens; it fills in the user name and
            // sets OK, so the choice is accepted and saved.
            ProgramFixture.AnswerDialog<StartSettingsForm>(dlg =>
            {
                dlg.Controls["_UserTextBox"].Text = "dispatcher";
                dlg.DialogResult = DialogResult.OK;
                return true;
            });
            ok = StartSettingsForm.ChoiceStartSettings(settings);
        });
        Assert.True(ok);
        // A fresh AppSettings loaded from storage proves that the values were written, not just
        // held in memory.
        var saved = new AppSettings();
        saved.LoadSettings();
        Assert.Equal("dispatcher", saved.CfsUserName);
        Assert.Equal("TMS", saved.TmsConnectionString);

        P.Ui(() =>
        {
            // Answers the dialog without setting DialogResult, so the choice counts as declined
            // and nothing is saved.
            ProgramFixture.AnswerDialog<StartSettingsForm>(dlg => true);
            ok = StartSettingsForm.ChoiceStartSettings(settings);
        });
        Assert.False(ok);
    }

    [Fact]
    public void Start_WrongPipe_ShowsNoConnectionWhileRetrying()
    {
        // A core stopped before it connects still names the items, from a connection it has not got.
        var names = P.Shell.RestrCollection.OrderedList.SelectMany(r => r.Items).ToDictionary(i => i, i => i.ObjectName);
        // Only this core reads the wrong pipe; the shell's own monitor keeps its connection.
        P.Shell.AppSettings.TmsConnectionString = "WRONG";
        var core = new MonitorThreadCore();
        var thread = new Thread(core.Start) { IsBackground = true };
        try
        {
            thread.Start();
            // The separate core keeps retrying, so its thread must still be alive once the status
            // text has appeared.
            ProgramFixture.WaitFor(() => StatusText() == "Нет соединения с сервером");
            Assert.True(thread.IsAlive);
        }
        finally
        {
            // Stopping the core and restoring the pipe are done in finally so the shell's monitor
            // is not left pointing at the wrong pipe.
            core.Stop();
            P.Shell.AppSettings.TmsConnectionString = "TMS";
        }
        Assert.True(thread.Join(5000));
        // Puts back the object names saved before the core ran.
        foreach (var name in names) name.Key.ObjectName = name.Value;
        // Waits until the shell's own monitor reports a connection again before the next test
        // starts.
        ProgramFixture.WaitFor(() => P.Shell.Monitor.IsConnected);
    }

    [Fact]
    public void ScheduleLoading_ReadsGraphicQueuesItemsAndMonitor()
    {
        Assert.Equal(1, P.Shell.Graphic.Id);
        Assert.Equal(ThreadUsage.ManySeparated, P.Shell.Graphic.ThreadUsage);
        Assert.Equal("Центр питания (РЭС)", P.Shell.Graphic.QueueName1Title);
        // CompareTo returning 0 means the monitor's power tag is address 1 : 9 : 1.
        Assert.Equal(0, P.Shell.MonitorConf.PowerTagId.CompareTo(new ShortTagId(1, 9, 1)));
        Assert.Equal("МВт", P.Shell.MonitorConf.Measure);
        Assert.Equal(5, P.Shell.CommandResultInSec);
        Assert.False(P.Shell.IsConfSigned);

        Assert.Equal(new[] { 1, 2, 3 }, P.Shell.RestrCollection.OrderedList.Select(r => r.RestrNum));
        var queue1 = P.Queue(1);
        Assert.Equal("Очередь ограничений № 1, РЭС Северный, ПС Северная", queue1.FullName);
        Assert.Equal(new[] { 1, 2, 3 }, queue1.Items.Select(i => i.NumInRestr));
        // Stream numbers come from the item configuration: items 1 and 3 of queue 1 share stream
        // 1, and item 2 uses stream 2.
        Assert.Equal(new[] { 1, 2, 1 }, queue1.Items.Select(i => i.StreamNum));
        Assert.Equal("1 : 2 : 1", P.Item("1 : 1 : 1").Conf.PowerTagId.ToString());
        // Item 1 : 1 : 3 has no power tag, so its power comes from the fixed value 4.5 in its
        // configuration.
        Assert.True(P.Item("1 : 1 : 3").Conf.PowerTagId.IsNull());
        Assert.Equal(4.5, P.Item("1 : 1 : 3").Conf.Power);
    }

    [Fact]
    public void MonitorCycle_FollowsServer()
    {
        // Waits for a full monitor cycle; the totals are read from the server's sample values.
        ProgramFixture.WaitFor(() => P.Shell.Monitor.Power == 46.25 && P.Queue(1).Power == 25.0 && P.Queue(2).Power == 6.25);
        var item = P.Item("1 : 1 : 1");
        Assert.Equal(ObjectState.On, item.ObjectState);
        Assert.Equal(12.5, item.Power);
        Assert.Equal("Фидер 1 ПС Северная", item.ObjectName);
        // An address the server does not know stays Undefined, gets the no-data message, and its
        // name shows as "????".
        Assert.Equal(ObjectState.Undefined, P.Item("1 : 1 : 99").ObjectState);
        Assert.Equal("Нет данных", P.Item("1 : 1 : 99").Message);
        Assert.Equal("????", P.Item("1 : 1 : 99").ObjectName);
        Assert.Equal("UNRELIABLE_HDW", P.Item("2 : 1 : 2").Message);
        Assert.Equal(1, P.Queue(2).ItemCount_On);
        Assert.Equal(3, P.Queue(1).ItemCount);

        // Checking queue 1 for a job makes the monitor report its 25.0 as JobPower; it is
        // unchecked at once so that no later test inherits the selection.
        P.Ui(() => P.Queue(1).JobChecked = true);
        ProgramFixture.WaitFor(() => P.Shell.Monitor.JobPower == 25.0);
        P.Ui(() => P.Queue(1).JobChecked = false);

        // Switching point 1 : 1 : 4 off on the server removes its 6.25: total 46.25 − 6.25 = 40.0,
        // and queue 2 goes from 6.25 to 0.0.
        Server(1, 1, 4, 0);
        try
        {
            ProgramFixture.WaitFor(() => P.Item("1 : 1 : 4").ObjectState == ObjectState.Off && P.Shell.Monitor.Power == 40.0);
            Assert.Equal(0.0, P.Queue(2).Power);
            Assert.Equal(0.0, P.Item("1 : 1 : 4").Power);
        }
        finally
        {
            // Switches the point back on even if an assertion fails, then waits until the monitor
            // has seen it.
            Server(1, 1, 4, 1);
        }
        ProgramFixture.WaitFor(() => P.Item("1 : 1 : 4").ObjectState == ObjectState.On);
    }

    [Fact]
    public void StatusBarDoubleClick_ShowsMachineAndPipe()
    {
        // The double-click handler is private, so it is found and invoked through reflection on
        // the UI thread.
        var handler = typeof(MainForm2).GetMethod("statusStrip_DoubleClick", BindingFlags.NonPublic | BindingFlags.Instance);
        P.Ui(() => handler.Invoke(P.Form, new object[] { null, EventArgs.Empty }));
        try
        {
            ProgramFixture.WaitFor(() => StatusText() == string.Format("[{0}] \\ [TMS]", Environment.MachineName));
        }
        finally
        {
            // A second double-click brings the status label back to its normal text.
            P.Ui(() => handler.Invoke(P.Form, new object[] { null, EventArgs.Empty }));
        }
    }

    [Fact]
    public void DummyJob_SwitchesItemsOffStreamByStream_WritesLog_NewClears()
    {
        // Dummy mode is switched on for this job and switched back off in finally.
        P.SetDummy(true);
        try
        {
            var core = P.RunJob(1, 2);

            // Queues 1 and 2 run under the graphic's ManySeparated usage, so each queue gets its
            // own streams, numbered per queue.
            Assert.Equal(new[] { "1/1", "1/2", "2/1", "2/2" }, core.Streams.Select(s => s.RestrNum + "/" + s.StreamNum));
            Assert.Equal(46.25, core.StartPower);
            Assert.Equal(5, core.Items.Count(i => i.JobResult == JobResult.Success));
            // Item 1 : 1 : 99 has no server data, so the job never sends it a command: zero
            // attempts and an Undefined result.
            var unknown = core.Items.Single(i => i.CommandTagId.ToString() == "1 : 1 : 99");
            Assert.Equal(JobResult.Undefined, unknown.JobResult);
            Assert.Equal(0, unknown.AttemptCount);
            // The unknown item in queue 2 stream 1 is still counted as remaining there.
            Assert.Equal(1, core.Streams.Single(s => s.RestrNum == 2 && s.StreamNum == 1).RemainItemCount);
            ProgramFixture.WaitFor(() => core.ExecutedItemCount == 5);

            var lines = P.Shell.Job.LogContent.Lines;
            Assert.Equal(P.Shell.Graphic.Title, lines[0]);
            // The decimal separator is replaced before the check so that the total of 31.25
            // matches whatever the culture writes.
            Assert.Contains("Всего отключено 31.25 МВт", lines.Last().Replace(',', '.'));
            var files = LogFile.GetFiles();
            Assert.Single(files);
            // The single log file must lie under the LogDummy or Log folder below the base
            // directory, chosen by dummy mode, and hold exactly the lines shown in the job log.
            Assert.StartsWith(Path.Combine(P.Shell.AppSettings.IsDummy ? "LogDummy" : "Log", ""), files[0].Substring(ProgramFixture.BaseDir.Length));
            Assert.Equal(lines, File.ReadAllLines(files[0]));

            // The next job's streams take the place of the first job's in the grid.
            P.NewJob();
            var next = P.RunJob(3);
            object[] shown = null;
            P.Ui(() => shown = Grid("_JobStreamsDataGridView").Rows.Cast<DataGridViewRow>().Select(r => r.DataBoundItem).ToArray());
            // The streams grid must be bound to the second job's streams, in the same order.
            Assert.Equal(next.Streams.Cast<object>(), shown);

        }
        finally
        {
            // Clearing the job and leaving dummy mode happen even on failure, so the queues carry
            // no job selection afterwards.
            P.NewJob();
            P.SetDummy(false);
        }
        Assert.False(P.Shell.RestrCollection.ContainsListOfJob());
        {
        }
    }

    [Fact]
    public void Break_StopsStreamsAfterTheCurrentCommand()
    {
        P.SetDummy(true);
        var stuck = P.Item("1 : 1 : 1");
        // Whenever item 1 : 1 : 1 turns Off, this handler writes On again, so its command never
        // seems to succeed and the job stays stuck on it.
        RestrItem.ObjectStateChangedEventHandler keepOn = (s, v) => { if (v == ObjectState.Off) s.WriteValues(ObjectState.On, null); };
        stuck.ObjectStateChanged += keepOn;
        try
        {
            // Old logs are removed first so that only this job's log remains.
            ProgramFixture.ClearLogs();
            P.Ui(() => { P.Queue(1).JobChecked = true; P.Queue(2).JobChecked = true; });
            P.Ui(() => P.Shell.UICommandService.TryExecute(UICommandNames.JOB_RUN));
            var core = P.Shell.Job.Core;
            // Waits until the first command to the stuck item has been sent, so the break arrives
            // while a command is in progress.
            ProgramFixture.WaitFor(() => core.Items.Any(i => i.RestrItem == stuck && i.AttemptCount == 1));
            Assert.Equal(ProcessStage.Executing, core.ProcessStage);

            P.Ui(() => P.Shell.UICommandService.TryExecute(UICommandNames.JOB_BREAK));
            P.WaitForEnd(core);

            // Item 1 : 1 : 3 follows the stuck item in stream 1, so after the break it was never
            // tried.
            var next = core.Items.Single(i => i.CommandTagId.ToString() == "1 : 1 : 3");
            Assert.Equal(0, next.AttemptCount);
            Assert.Equal(JobResult.Undefined, next.JobResult);
            // The break also keeps queue 2's streams from sending any command.
            Assert.All(core.Items.Where(i => i.RestrNum == 2), i => Assert.Equal(0, i.AttemptCount));
            Assert.Contains(P.Shell.Job.LogContent.Lines, l => l.Contains("Мощность до"));
        }
        finally
        {
            P.NewJob();
            stuck.ObjectStateChanged -= keepOn;
            P.SetDummy(false);
        }
    }

    [Fact]
    public void RunJob_UnsignedConfigOrMissingKey_StartsNoJob()
    {
        P.Ui(() => P.Queue(1).JobChecked = true);
        try
        {
            Func<string> message = null;
            // AnswerMessageBox is set up before the command runs and returns a function that
            // yields the text of the box shown.
            P.Ui(() => { message = ProgramFixture.AnswerMessageBox(); P.Shell.UICommandService.TryExecute(UICommandNames.JOB_RUN); });
            Assert.Equal("Конфигурация не подписана", message());
            Assert.Null(P.Shell.Job.Core);

            // A signature made with a key that the file carries itself is not trusted.
            var keyLocation = CommonFns.PublicKeyLocation;
            // Signs with the key location set to the config file, then switches back before the
            // reload; the resulting signature is not accepted, as IsConfSigned stays false.
            CommonFns.PublicKeyLocation = PublicKeyLocation.ConfigFile;
            CommonFns.SignConfig();
            CommonFns.PublicKeyLocation = keyLocation;
            // AnswerGraphicChoice(0) answers the graphic-choice prompt that LoadConf shows.
            P.Ui(() => { ProgramFixture.AnswerGraphicChoice(0); P.Shell.LoadConf(); });
            Assert.False(P.Shell.IsConfSigned);

            // Signing again with the original key location gives a signature that is accepted, so
            // the run is refused only because no hardware key is found.
            CommonFns.SignConfig();
            P.Ui(() => { ProgramFixture.AnswerGraphicChoice(0); P.Shell.LoadConf(); });
            Assert.True(P.Shell.IsConfSigned);
            P.Ui(() => { message = ProgramFixture.AnswerMessageBox(); P.Shell.UICommandService.TryExecute(UICommandNames.JOB_RUN); });
            Assert.Equal("Аппаратный ключ не найден", message());
            Assert.Null(P.Shell.Job.Core);
        }
        finally
        {
            // Restores the sample configuration, reloads graphic 1 and clears the job selection
            // that this test set.
            ProgramFixture.RestoreSamples();
            P.Ui(() => { ProgramFixture.AnswerGraphicChoice(0); P.Shell.LoadConf(); });
            P.Ui(() => P.Shell.RestrCollection.ClearListOfJob());
        }
    }

    [Fact]
    public void Items_ConditionColumn_CheckMenu_AndSwitching()
    {
        string condition = null;
        P.Ui(() =>
        {
            ProgramFixture.AnswerDialog<ItemsForm>(dlg =>
            {
                var grid = dlg._DataGridView1;
                // Picks the row whose bound item has command address 1 : 1 : 3 and reads the
                // condition column's formatted text.
                var row = grid.Rows.Cast<DataGridViewRow>().First(r => ((RestrItem)r.DataBoundItem).CommandTagId.ToString() == "1 : 1 : 3");
                condition = (string)row.Cells["AllowOffFormattedText"].FormattedValue;
                // The callback returns whether the expected condition text was found.
                return condition == "X Включены заземляющие ножи";
            });
            ItemsForm.ShowItems();
        });
        Assert.Equal("X Включены заземляющие ножи", condition);
        Assert.False(P.Shell.Monitor.ShowCommandAllowance);

        Func<string> message = null;
        // Checking item 1 : 1 : 3 shows a message with the failed control condition and its
        // reason.
        P.Ui(() => { message = ProgramFixture.AnswerMessageBox(); P.Shell.TestObject(P.Item("1 : 1 : 3")); });
        Assert.Contains("Условия ТУ (ОТКЛ). Результат проверки = нет разрешения", message());
        Assert.Contains("X Включены заземляющие ножи", message());

        // Without a hardware key, toggling is refused and the server point stays at 1.
        P.Ui(() => { message = ProgramFixture.AnswerMessageBox(); P.Shell.ToggleObject(P.Item("1 : 1 : 1")); });
        Assert.Equal("Аппаратный ключ не найден", message());
        Assert.Equal(1, Server(1, 1, 1));

        P.SetDummy(true);
        try
        {
            // In dummy mode the toggle does not reach the server, so the point still reads 1.
            P.Ui(() => P.Shell.ToggleObject(P.Item("1 : 1 : 1")));
            Assert.Equal(1, Server(1, 1, 1));
        }
        finally
        {
            P.SetDummy(false);
        }
    }

    [Fact]
    public void ChangeGraphic_UnsafeAllOnButtonSwitchesOffItemsOn()
    {
        // The current queue and item lie beyond the new graphic's one queue and its two items.
        P.Ui(() =>
        {
            // Row 1 of the queues grid and row 2 of the items grid are selected before the switch.
            Grid("_MainDataGridView").CurrentCell = Grid("_MainDataGridView").Rows[1].Cells[1];
            Grid("itemsGridView").CurrentCell = Grid("itemsGridView").Rows[2].Cells[0];
        });
        // Choice index 1 selects graphic 2, which has ManyMixed usage and one queue.
        P.Ui(() => { ProgramFixture.AnswerGraphicChoice(1); P.Shell.UICommandService.TryExecute(UICommandNames.TRY_CHANGE_GRAPHIC); });
        try
        {
            Assert.Equal(2, P.Shell.Graphic.Id);
            Assert.Equal(ThreadUsage.ManyMixed, P.Shell.Graphic.ThreadUsage);
            Assert.Single(P.Shell.RestrCollection);
            ToolStripItem allOn = null;
            // The button is found by name among the items of the form's tool strips.
            P.Ui(() => allOn = P.Form.Controls.Find("_ToolStrip", true).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).First(i => i.Name == "toolStripButton1"));
            bool visible = false;
            P.Ui(() => visible = allOn.Visible);
            Assert.True(visible);

            // Switches point 1 : 1 : 2 off on the server; clicking the button must switch it back
            // on.
            Server(1, 1, 2, 0);
            ProgramFixture.WaitFor(() => P.Item("1 : 1 : 2").ObjectState == ObjectState.Off);
            P.Ui(() => allOn.PerformClick());
            Assert.Equal(1, Server(1, 1, 2));
            ProgramFixture.WaitFor(() => P.Item("1 : 1 : 2").ObjectState == ObjectState.On);
        }
        finally
        {
            // Goes back to graphic 1 even if an assertion fails; the checks after it confirm the
            // three queues are back.
            P.Ui(() => { ProgramFixture.AnswerGraphicChoice(0); P.Shell.UICommandService.TryExecute(UICommandNames.TRY_CHANGE_GRAPHIC); });
        }
        Assert.Equal(1, P.Shell.Graphic.Id);
        Assert.Equal(3, P.Shell.RestrCollection.Count);
    }

    [Fact]
    public void EmptyQueues_JobEndsAndMonitorGoesOn()
    {
        // Graphic 3 has a queue still without items beside one with an item; graphic 4 has no items at all.
        File.WriteAllText(CommonFns.ConfigFileFullName, File.ReadAllText(CommonFns.ConfigFileFullName).Replace("</graphics>",
            "<graphic id='3' title='С пустой очередью' measure='МВт'><queues>" +
            "<queue num='1' name1='a' name2='b'><item thread='1' commandAddress='2 1 1' powerAddress='2 2 1' /></queue>" +
            "<queue num='2' name1='c' name2='d' /></queues></graphic>" +
            "<graphic id='4' title='Пустой' measure='МВт'><queues><queue num='1' name1='a' name2='b' /></queues></graphic></graphics>"));
        P.SetDummy(true);
        try
        {
            // The file is reloaded first so that the new graphics exist before one is chosen.
            P.Ui(() => { ProgramFixture.AnswerGraphicChoice(0); P.Shell.LoadConf(); });
            // Choice index 2 is graphic 3; the job runs over both its queues, and the only item
            // succeeds even though queue 2 is empty.
            P.Ui(() => { ProgramFixture.AnswerGraphicChoice(2); P.Shell.UICommandService.TryExecute(UICommandNames.TRY_CHANGE_GRAPHIC); });
            var core = P.RunJob(1, 2);
            Assert.Equal(JobResult.Success, core.Items.Single().JobResult);
            P.NewJob();

            P.Ui(() => { ProgramFixture.AnswerGraphicChoice(3); P.Shell.UICommandService.TryExecute(UICommandNames.TRY_CHANGE_GRAPHIC); });
            Assert.Equal(4, P.Shell.Graphic.Id);
            // Clearing the monitor's power and waiting for a new value shows that the monitor
            // keeps cycling under a graphic with no items.
            P.Ui(() => P.Shell.Monitor.Power = null);
            ProgramFixture.WaitFor(() => P.Shell.Monitor.Power.HasValue);
        }
        finally
        {
            P.SetDummy(false);
            ProgramFixture.RestoreSamples();
            P.Ui(() => { ProgramFixture.AnswerGraphicChoice(0); P.Shell.LoadConf(); });
            P.Ui(() => { ProgramFixture.AnswerGraphicChoice(0); P.Shell.UICommandService.TryExecute(UICommandNames.TRY_CHANGE_GRAPHIC); });
        }
        Assert.Equal(1, P.Shell.Graphic.Id);
    }

    [Fact]
    public void JobItem_DisposedWithoutStop_NoLongerFollowsItsItem()
    {
        var item = P.Item("2 : 1 : 1");
        // A job item is started and disposed without Stop.
        var jobItem = new JobItem(item, 1, 1, 1);
        jobItem.Start();
        jobItem.Dispose();
        // After Dispose, an item going Off no longer changes the job item's result.
        item.WriteValues(ObjectState.Off, null);
        Assert.Equal(JobResult.Undefined, jobItem.JobResult);
        // The monitor reads the server value again and brings the item back to On.
        ProgramFixture.WaitFor(() => item.ObjectState == ObjectState.On);
    }

    [Fact]
    public void QueueChoice_ShowsTheChosenQueueItems()
    {
        string title = null;
        object[] items = null;
        P.Ui(() =>
        {
            var queues = Grid("_MainDataGridView");
            var itemsGrid = Grid("itemsGridView");
            // Item row 2 is chosen under queue 1 before switching to queue 3, so the item grid
            // must rebind to queue 3.
            queues.CurrentCell = queues.Rows[0].Cells[1];
            itemsGrid.CurrentCell = itemsGrid.Rows[2].Cells[0];
            queues.CurrentCell = queues.Rows[2].Cells[1];
            title = P.Form.Controls.Find("itemsGroupBox", true)[0].Text;
            items = itemsGrid.Rows.Cast<DataGridViewRow>().Select(r => r.DataBoundItem).ToArray();
        });
        Assert.Equal(P.Queue(3).FullName, title);
        Assert.Equal(P.Queue(3).Items.Cast<object>(), items);
    }

    private List<Restr> Queues(params int[] pNums)
    {
        // Maps queue numbers to the fixture's queues, in the order given.
        return pNums.Select(P.Queue).ToList();
    }

    [Fact]
    public void JobCore_ThreadUsageAndStreamNumbering()
    {
        var job = new Job();
        // With a single queue the streams get queue number -1; items are ordered by stream, so
        // item 3 is position 2 in stream 1 and third in the job.
        var mixed = new JobCore(job, Queues(1));
        Assert.Equal(new[] { "-1/1", "-1/2" }, mixed.Streams.Select(s => s.RestrNum + "/" + s.StreamNum));
        Assert.Equal(new[] { "1:1/1", "2:2/1", "3:1/2" }, mixed.Items.Select(i => i.NumInJob + ":" + i.StreamNum + "/" + i.NumInStream));
        Assert.True(mixed.IsSubjectOfRun);

        // Two queues under graphic 1 give separate streams per queue, with six items in total.
        var separated = new JobCore(job, Queues(1, 2));
        Assert.Equal(new[] { "1/1", "1/2", "2/1", "2/2" }, separated.Streams.Select(s => s.RestrNum + "/" + s.StreamNum));
        Assert.Equal(6, separated.ItemCount);

        // With streams turned off, all six items fall into one stream, numbered 1 to 6.
        job.AllowStreams = false;
        var single = new JobCore(job, Queues(1, 2));
        Assert.Equal(new[] { "-1/1" }, single.Streams.Select(s => s.RestrNum + "/" + s.StreamNum));
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, single.Items.Select(i => i.NumInStream));
    }

    [Fact]
    public void CheckUnderJobs_ChecksEveryQueueBelowTheHighestChecked()
    {
        var queues = new RestrCollection();
        foreach (var num in new[] { 3, 1, 4, 2 })
            queues.Add(new Restr(new RestrConf(num, "a", "b")));
        // Complete sorts the queues by number, so OrderedList becomes 1, 2, 3, 4 and index 2 is
        // queue 3.
        queues.Complete();
        queues.OrderedList[2].JobChecked = true;

        // Checking queue 3 also checks queues 1 and 2 below it; queue 4 above stays unchecked.
        queues.CheckUnderJobs();

        Assert.Equal(new[] { true, true, true, false }, queues.OrderedList.Select(r => r.JobChecked));
        Assert.Equal(new[] { 1, 2, 3 }, queues.GetListOfJob().Select(r => r.RestrNum));
        queues.ClearListOfJob();
        Assert.False(queues.ContainsListOfJob());
    }

    [Fact]
    public void WriteValues_StateDecidesPowerMessageAndAllowance()
    {
        // The item's configured power is 7.5, and the queue-result fields below are set as the
        // monitor would set them.
        var item = new RestrItem(new RestrItemConf(new ShortTagId(5, 5, 5), 7.5, 16), 1, "a", "b", 1);
        Assert.Equal(1, item.StreamNum);
        item.QrAllowOffKz = AllowanceResult.Blocked;
        item.QrAllowOffRawText = "0Причина";

        // For On, power comes from the configuration and the message passed in is ignored; the raw
        // text's leading '0' is shown as "X ".
        item.WriteValues(ObjectState.On, "ignored");
        Assert.Equal(7.5, item.Power);
        Assert.Equal("", item.Message);
        Assert.Equal(AllowanceResult.Blocked, item.AllowOffKz);
        Assert.Equal("X Причина", item.AllowOffFormattedText);

        // SetMemPower stores the current 7.5 before the Off write, and GetMemPower still returns
        // it afterwards.
        item.SetMemPower();
        item.WriteValues(ObjectState.Off, "ignored");
        Assert.Equal(0.0, item.Power);
        Assert.Equal(AllowanceResult.Undefined, item.AllowOffKz);
        Assert.Equal("", item.AllowOffFormattedText);
        Assert.Equal(7.5, item.GetMemPower());

        item.QrPower = 3.0;
        // For Undefined, power falls back to QrPower and the given message is kept.
        item.WriteValues(ObjectState.Undefined, "Нет данных");
        Assert.Equal(3.0, item.Power);
        Assert.Equal("Нет данных", item.Message);
    }

    [Theory]
    [InlineData((short)-1, true, false, "Нет данных")]
    [InlineData((short)0, true, true, null)]
    [InlineData((short)3, false, false, "UNRELIABLE_HDW | UNRELIABLE_MANU")]
    [InlineData((short)4, true, false, "MANUALLY_SET")]
    [InlineData((short)4, false, true, null)]
    public void QualityFlags_DecideWhetherAValueIsTaken(short flags, bool status, bool taken, string message)
    {
        // The private static method is called through reflection; its message is an out parameter,
        // read back from args[1] after the call.
        var method = typeof(MonitorThreadCore).GetMethod("IsTakeValueCore", BindingFlags.NonPublic | BindingFlags.Static);
        var args = new object[] { flags, null, status };
        Assert.Equal(taken, (bool)method.Invoke(null, args));
        Assert.Equal(message, (string)args[1]);
    }
}
