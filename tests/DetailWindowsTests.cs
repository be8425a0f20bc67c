/*
 * Opens the main program's detail windows (queue details, job details and the log file list) on
 * the fixture's UI thread and reads their grids and labels while they are modal. An answerer is
 * armed before each static Show or Execute call. Its callback stores what it reads in locals and
 * closes the window, so the call returns and the asserts run on the test thread. Tests that switch
 * on dummy mode clear the job and logs and switch it off again in finally blocks, because the
 * fixture's program is shared by the whole collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TmCommander;
using TmCommander.Forms;
using TmCommander.Model;
using Xunit;

[Collection("Program")]
public class DetailWindowsTests
{
    private readonly ProgramFixture P;

    public DetailWindowsTests(ProgramFixture pFixture)
    {
        P = pFixture;
    }

    private static string[] Column(DataGridView pGrid, string pName)
    {
        // Reads each row's text as displayed; Convert.ToString turns a null formatted value into
        // "", which is how an empty button cell compares.
        return pGrid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[pName].FormattedValue)).ToArray();
    }

    [Fact]
    public void RestrDetails_ShowsQueueNameAndItemsAsTheMainGrid()
    {
        // Polled from the program until the item reads On, so the grid is filled from a settled
        // state.
        ProgramFixture.WaitFor(() => P.Item("1 : 1 : 4").ObjectState == ObjectState.On);
        string name = null;
        string[] states = null, buttons = null;
        P.Ui(() =>
        {
            ProgramFixture.AnswerDialog<RestrDetailsForm>(dlg =>
            {
                name = dlg.Controls["_FullNameLabel"].Text;
                var grid = (DataGridView)dlg.Controls["_ItemsGridView"];
                states = Column(grid, "ObjectState");
                buttons = Column(grid, "CommandButton");
                return true;
            });
            RestrDetailsForm.Show(P.Queue(2));
        });
        Assert.Equal(P.Queue(2).FullName, name);
        // Queue 2's three items show on, off and the unknown "?" state; the unknown item gets an
        // empty button text.
        Assert.Equal(new[] { "Вкл.", "Откл.", "?" }, states);
        Assert.Equal(new[] { "Отключить", "Включить", "" }, buttons);
    }

    [Fact]
    public void ProcessDetails_ShowsJobItemsAndLog_EmptyWithoutJob()
    {
        int rows = -1;
        Func<ProcessDetailsForm, bool> inspect = dlg => { rows = ((DataGridView)dlg.Controls["_ItemsGridView"]).Rows.Count; return true; };
        // Type inference makes this the generic overload, so the callback matches only a
        // ProcessDetailsForm. With no job run yet, the grid is empty.
        P.Ui(() => { ProgramFixture.AnswerDialog(inspect); ProcessDetailsForm.Show(P.Shell.Job); });
        Assert.Equal(0, rows);

        P.SetDummy(true);
        try
        {
            // Ticks queue 2 and starts the job, returning once the log file holds the job's full
            // log.
            var core = P.RunJob(2);
            string[] names = null, results = null, log = null;
            P.Ui(() =>
            {
                ProgramFixture.AnswerDialog<ProcessDetailsForm>(dlg =>
                {
                    var grid = (DataGridView)dlg.Controls["_ItemsGridView"];
                    names = Column(grid, "ObjectName");
                    results = Column(grid, "JobResult");
                    log = ((TextBox)dlg.Controls["_LogTextBox"]).Lines;
                    return true;
                });
                ProcessDetailsForm.Show(P.Shell.Job);
            });
            Assert.Equal(core.Items.Select(i => i.ObjectName), names);
            // The first two items are done and the third item's result is blank.
            Assert.Equal(new[] { "Выполнено", "Выполнено", "" }, results);
            Assert.Equal(P.Shell.Job.LogContent.Lines, log);
        }
        finally
        {
            // Clears the job before leaving dummy mode, so later tests start with no job in the
            // shared program.
            P.NewJob();
            P.SetDummy(false);
        }
    }

    [Fact]
    public void LogFiles_ListsFilesByName_ShowsTheChosenText()
    {
        P.SetDummy(true);
        try
        {
            ProgramFixture.ClearLogs();
            string[] names = null;
            P.Ui(() =>
            {
                ProgramFixture.AnswerDialog<LogFilesForm>(dlg => { names = Column((DataGridView)dlg.Controls["_FilesGridView"], "FileName"); return true; });
                LogFilesForm.Execute();
            });
            // With the log directory deleted the window lists nothing.
            Assert.Empty(names);

            Directory.CreateDirectory(LogFile.GetDirFullName());
            // Written out of order, plus a file whose name does not follow the timestamp form; the
            // window leaves that file out.
            File.WriteAllText(Path.Combine(LogFile.GetDirFullName(), "2021-03-03_{02.05.09}.txt"), "second");
            File.WriteAllText(Path.Combine(LogFile.GetDirFullName(), "2020-01-01_{00.00.00}.txt"), "first");
            File.WriteAllText(Path.Combine(LogFile.GetDirFullName(), "notes.txt"), "not a log");
            string text = null;
            P.Ui(() =>
            {
                ProgramFixture.AnswerDialog<LogFilesForm>(dlg =>
                {
                    var grid = (DataGridView)dlg.Controls["_FilesGridView"];
                    names = Column(grid, "FileName");
                    // Selecting row 1, the later name, shows that file's text.
                    grid.CurrentCell = grid.Rows[1].Cells[0];
                    text = dlg.Controls["_TextBox"].Text;
                    return true;
                });
                LogFilesForm.Execute();
            });
            // Sorted ascending by name, which for this name form is also time order.
            Assert.Equal(new[] { "2020-01-01_{00.00.00}.txt", "2021-03-03_{02.05.09}.txt" }, names);
            Assert.Equal("second", text);
        }
        finally
        {
            ProgramFixture.ClearLogs();
            P.SetDummy(false);
        }
    }

    [Fact]
    public void LogFile_NamesFoldersAndWriting()
    {
        // The timestamp 2021-03-03 02:05:09 becomes the date, an underscore, the time in braces
        // with dots, then ".txt".
        Assert.Equal("2021-03-03_{02.05.09}.txt", LogFile.BuildFileName(new DateTime(2021, 3, 3, 2, 5, 9)));
        Assert.Equal(Path.Combine(ProgramFixture.BaseDir, "Log"), LogFile.GetDirFullName());
        ProgramFixture.ClearLogs();
        // Without a directory the result is null, not an empty array.
        Assert.Null(LogFile.GetFiles());

        // Creates a timestamp-named file in the log directory holding the given lines, one per
        // line.
        LogFile.AddFile(new[] { "a", "b" });
        var files = LogFile.GetFiles();
        Assert.Single(files);
        Assert.Equal(new[] { "a", "b" }, File.ReadAllLines(files[0]));
        Assert.Equal(Path.GetFileName(files[0]), new LogFile(files[0]).FileName);
        ProgramFixture.ClearLogs();

        P.SetDummy(true);
        try
        {
            // In dummy mode the log directory switches to its own folder beside the normal one.
            Assert.Equal(Path.Combine(ProgramFixture.BaseDir, "LogDummy"), LogFile.GetDirFullName());
        }
        finally
        {
            P.SetDummy(false);
        }
    }
}
