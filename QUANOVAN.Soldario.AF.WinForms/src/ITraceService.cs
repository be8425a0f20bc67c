/*
 * Holds trace lines in a bindable list, with an active-mode switch and several AddLine shapes. The
 * TryAddLine variants hand back the created line and report success, and NewSpan opens a span from
 * a spec.
 */
namespace QUANOVAN.Soldario.AF.WinForms
{
  using System.ComponentModel;

  public interface ITraceService
  {
    IBindingList Lines{get;}
    bool ActiveMode{get;set;}
    void RemoveLines();
    void AddLine(string pMessage);
    void AddLine(string pMessage, int pVerbosity);
    void AddLine(TraceCategory pCategory, string pMessage, int pVerbosity, bool pDebugModeOnly);
    void AddLine(TraceLineSpec pSpec);
    bool TryAddLine(out TraceLine pLine, TraceLineSpec pSpec);
    bool TryAddLine(out TraceLine pLine, TraceCategory pCategory, string pMessage, int pVerbosity, bool pDebugModeOnly);
    TraceSpan NewSpan(TraceLineSpec pSpec);
  }

  public enum TraceCategory
  {
    Information, Warning, Error
  }
}
