/*
 * Holds the application-wide state of the admin tool. The constructor publishes the instance
 * through the static Instance property. AddServices builds and loads the AppSettings.
 * OnMainFormLoad hooks the idle loop so the UICommandService keeps refreshing command states.
 * Signing and verifying the configuration are passed straight to CommonFns.
 */
using System;
using System.Windows.Forms;

using QUANOVAN.Soldario.AF.WinForms;
using QUANOVAN.TmCommander.Common;

namespace TmCommanderAdmin {
  public class AppShell : AppShellWF {
    public static AppShell Instance { get { return msInstance; } }
	  #region fields

	  private static AppShell msInstance;
    private AppSettings mAppSettings;
	  #endregion

    readonly UICommandService mUICommandService = new UICommandService();
    public AppSettings AppSettings { get { return mAppSettings; } }

    public UICommandService UICommandService { get { return mUICommandService; } }

    public AppShell()
    {
      msInstance = this;
    }
    internal void AddServices()
    {
      mAppSettings = new AppSettings();
      // Init runs before LoadSettings, and AppSettings stays null until AddServices is called.
      mAppSettings.Init();
      mAppSettings.LoadSettings();

      AddUICommands();
    }
    internal void OnMainFormLoad()
    {
      Application.Idle += OnIdle;
    }
    internal void OnMainFormClose()
    {
    }
    void OnIdle(object sender, EventArgs args)
    {
      mUICommandService.UpdateCommands();
    }
    void AddUICommands()
    {
    }

    internal void SignConfig()
    {
        CommonFns.SignConfig();
    }

    internal bool VerifyConfig()
    {
        return CommonFns.VerifyConfig();
    }
  }
}
