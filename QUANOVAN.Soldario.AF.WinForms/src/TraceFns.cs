/*
 * Static shortcuts that write trace lines through the shell's trace service. Each call fetches the
 * service from AppShellWF.Instance anew and returns null when none is set, so tracing before a
 * service exists does nothing. The category helpers all route to the four-argument AddLine with
 * verbosity 0, and the _d variants set debug-only to true.
 */
namespace QUANOVAN.Soldario.AF.WinForms
{
  public static class TraceFns
  {
    public static TraceLine AddLine(TraceLineSpec pSpec)
    {
      ITraceService tService = AppShellWF.Instance.TraceService;
      if ( tService == null )
        return null;

      TraceLine result;            
      // The bool from TryAddLine is ignored, so callers get whatever line was written to the out
      // parameter.
      tService.TryAddLine(out result, pSpec);
      return result;
    }
    
    public static TraceLine AddLine(TraceCategory pCategory, string pMessage, int pVerbosity, bool pDebugModeOnly)
    {
      ITraceService tService = AppShellWF.Instance.TraceService;
      if ( tService == null )
        return null;

      TraceLine result;            
      tService.TryAddLine(out result, pCategory, pMessage, pVerbosity, pDebugModeOnly);
      return result;
    }
    
    public static TraceLine AddLine(string pMessage, int pVerbosity)
    {
      return AddLine(TraceCategory.Information, pMessage, pVerbosity, false);
    }
    
    public static TraceLine AddLine(string pMessage)
    {
      return AddLine(TraceCategory.Information, pMessage, 0, false);
    }
    
    public static TraceLine AddLine_d(string pMessage)
    {
      return AddLine(TraceCategory.Information, pMessage, 0, true);
    }
    
    public static TraceLine AddError(string pMessage)
    {
      return AddLine(TraceCategory.Error, pMessage, 0, false);
    }
    
    public static TraceLine AddError_d(string pMessage)
    {
      return AddLine(TraceCategory.Error, pMessage, 0, true);
    }
    
    public static TraceLine AddWarning(string pMessage)
    {
      return AddLine(TraceCategory.Warning, pMessage, 0, false);
    }
    
    public static TraceLine AddWarning_d(string pMessage)
    {
      return AddLine(TraceCategory.Warning, pMessage, 0, true);
    }

    public static TraceSpan NewSpan(TraceLineSpec pSpec)
    {
      ITraceService tService = AppShellWF.Instance.TraceService;
      if ( tService == null )
        return null;

      // Callers must check for null before using the span, since a missing service yields no span.
      return tService.NewSpan(pSpec);
    }
  }
}
