using System;
using System.Windows.Forms;

namespace QUANOVAN.Soldario.WinForms {
  /// <summary>
  /// Runs a method on the thread that owns a control: Invoke waits for it, BeginInvoke only posts
  /// it. With no control, or one whose window is gone or not yet made, no thread owns it: Invoke
  /// then runs the method at once on the caller's thread, and BeginInvoke does so only when there
  /// is no control at all, dropping the call otherwise.
  /// </summary>
  public static class ControlFns {
    public static object Invoke(Control pControl, Delegate pMethod, params object[] pArgs) {
      if (pControl != null && !pControl.IsDisposed && pControl.IsHandleCreated && pControl.InvokeRequired)
        return pControl.Invoke(pMethod, pArgs);
      return pMethod.DynamicInvoke(pArgs);
    }

    /// <summary>
    /// The typed forms call the method through its own type: Mono's DynamicInvoke would call a
    /// delegate made from base.Method virtually, that is, the override again.
    /// </summary>
    public static void Invoke<T>(Control pControl, Action<T> pMethod, T pArg) {
      Invoke(pControl, (MethodInvoker)(() => pMethod(pArg)));
    }

    public static void BeginInvoke(Control pControl, Delegate pMethod, params object[] pArgs) {
      if (pControl == null) {
        pMethod.DynamicInvoke(pArgs);
        return;
      }
      if (pControl.IsDisposed || !pControl.IsHandleCreated)
        return;
      pControl.BeginInvoke(pMethod, pArgs);
    }

    public static void BeginInvoke<T>(Control pControl, Action<T> pMethod, T pArg) {
      BeginInvoke(pControl, (MethodInvoker)(() => pMethod(pArg)));
    }
  }
}
