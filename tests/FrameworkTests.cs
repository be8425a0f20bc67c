/*
 * Checks the settings classes and the sortable trace list directly, without the program window.
 * AppSettings tests write the settings file, load it, save it and load it again; AppSettingsBase
 * tests load an in-memory document built by AfDoc. xunit makes a new instance for each test and
 * disposes it afterwards, so Dispose copies the sample files back after every test.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml;
using QUANOVAN.Soldario.AF.Core;
using QUANOVAN.Soldario.AF.WinForms;
using QUANOVAN.TmCommander.Common;
using Xunit;

// The shells and services under test are process-wide singletons.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FrameworkTests : IDisposable
{
    public void Dispose()
    {
        ProgramFixture.RestoreSamples();
    }

    [Fact]
    public void AppSettings_SavedAndLoadedBack_KeepsValuesAndReadsOneZeroBooleans()
    {
        // Flags written as 1 and 0, and an editor path using the {codebase} placeholder.
        File.WriteAllText(CommonFns.SettingsFileFullName,
            "<root><debugMode>1</debugMode><tmConnection connstring='old' user='u1'/>" +
            "<textEditor>{codebase}" + Path.DirectorySeparatorChar + "ed.exe</textEditor>" +
            "<tmCommander isDummy='1' isOldUi='0'/></root>");
        var settings = new AppSettings();
        settings.LoadSettings();
        Assert.True(settings.DebugMode);
        Assert.True(settings.IsDummy);
        Assert.False(settings.IsOldUi);
        // {codebase} is replaced by the application base directory, then joined to ed.exe.
        Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ed.exe"), settings.TextEditor);

        settings.TmsConnectionString = "TMS";
        settings.CfsUserName = "operator";
        // Saving keeps the values set in code along with those read from the file; the flag is
        // written as "1", as checked below.
        settings.SaveSettings();

        var loaded = new AppSettings();
        loaded.LoadSettings();
        Assert.Equal("TMS", loaded.TmsConnectionString);
        Assert.Equal("operator", loaded.CfsUserName);
        Assert.True(loaded.DebugMode);
        Assert.True(loaded.IsDummy);
        Assert.Contains("isDummy=\"1\"", File.ReadAllText(CommonFns.SettingsFileFullName));
    }

    [Fact]
    public void AppSettings_SavedWithoutFile_WritesZeroFlags()
    {
        // Without a file, loading leaves every flag false, and saving writes them out as zeros.
        File.Delete(CommonFns.SettingsFileFullName);
        var settings = new AppSettings();
        settings.LoadSettings();
        settings.SaveSettings();

        var loaded = new AppSettings();
        loaded.LoadSettings();
        Assert.False(loaded.DebugMode);
        Assert.False(loaded.IsDummy);
    }

    /// <summary>
    /// Only the targetDb configId varies; the document holds a single database config, id 7, so any
    /// other id matches nothing.
    /// </summary>
    private static XmlDocument AfDoc(string targetDbConfigId)
    {
        var doc = new XmlDocument();
        doc.LoadXml(
            "<root><xmlEditor>{codebase}" + Path.DirectorySeparatorChar + "xed.exe</xmlEditor><tmServer configId='2'>" +
            "<config id='1' server='s1' pipe='p1'/><config id='2' server='s2' pipe='p2'/></tmServer>" +
            "<targetDb configId='" + targetDbConfigId + "'>" +
            "<config id='7' usesLoginForm='1' UserId='sa'><connection>Data Source=db7</connection></config></targetDb>" +
            "<sections><main><sqlTemplates>" +
            "<sqlTemplate name='q1'>select 1</sqlTemplate>" +
            "<sqlTemplate name='q2' active='0'>select 2</sqlTemplate>" +
            "</sqlTemplates></main></sections></root>");
        return doc;
    }

    [Fact]
    public void AppSettingsBase_Load_ChoosesConfigsAndActiveTemplates()
    {
        var settings = new AppSettingsBase(AppType.UiApp, "main");
        settings.Load(AfDoc("7"));

        // tmServer's configId 2 picks the second config's server and pipe.
        Assert.Equal("s2", settings.TmcServerName);
        Assert.Equal("p2", settings.TmcPipeName);
        Assert.Equal("Data Source=db7", settings.ConnectionString);
        Assert.True(settings.UsesLoginForm);
        Assert.Equal("sa", settings.UserId);
        // With no textEditor element the default editor name is used, while xmlEditor has its
        // {codebase} expanded.
        Assert.Equal("Notepad.exe", settings.TextEditor);
        Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xed.exe"), settings.XmlEditor);

        string template;
        Assert.True(settings.GetSqlTemplate("q1", out template));
        Assert.Equal("select 1", template);
        // A template marked active='0' is not returned: false, with a null out value.
        Assert.False(settings.GetSqlTemplate("q2", out template));
        Assert.Null(template);
    }

    [Fact]
    public void AppSettingsBase_Load_TargetDbWithoutMatchingConfigFails()
    {
        var settings = new AppSettingsBase(AppType.UiApp, "main");
        // No config with id 8 makes Load throw a plain Exception with this message.
        var ex = Assert.Throws<Exception>(() => settings.Load(AfDoc("8")));
        Assert.Equal("App settings: XML wrong", ex.Message);
    }

    [Fact]
    public void SortableList_OrdersThroughPropComparer_NullsFirst()
    {
        // A shell is created only when none is current, leaving the fixture's or an earlier test's
        // shell in place.
        if (AppShellWF.Instance == null) new AppShellWF();
        var lines = new TraceLineCollection();
        lines.AddLine(new TraceLine(1, new TraceLineSpec("b")));
        lines.AddLine(new TraceLine(2, new TraceLineSpec((string)null)));
        lines.AddLine(new TraceLine(3, new TraceLineSpec("a")));
        var message = TypeDescriptor.GetProperties(typeof(TraceLine))["Message"];

        ((IBindingList)lines).ApplySort(message, ListSortDirection.Ascending);
        // Sorting on the Message property puts the null message first: b(1), null(2), a(3)
        // ascending gives 2, 3, 1, and descending gives 1, 3, 2.
        Assert.Equal(new[] { 2, 3, 1 }, new[] { lines[0].LineNum, lines[1].LineNum, lines[2].LineNum });

        ((IBindingList)lines).ApplySort(message, ListSortDirection.Descending);
        Assert.Equal(new[] { 1, 3, 2 }, new[] { lines[0].LineNum, lines[1].LineNum, lines[2].LineNum });
    }
}
