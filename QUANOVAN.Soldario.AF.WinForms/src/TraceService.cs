/*
 * Filters trace line specs, numbers the accepted ones and stores them in a bound
 * TraceLineCollection capped at a fixed line count. Verbosity, debug mode and active mode decide
 * which specs are accepted, and turning active mode off removes the stored active-mode-only lines.
 * Span tails measure the time elapsed since a head line and link the two lines to each other.
 */
using System;
using System.ComponentModel;
using QUANOVAN.Soldario.AF.Core;

namespace QUANOVAN.Soldario.AF.WinForms
{
	public class TraceService : ITraceService
	{
		public TraceService()
		{
			// Reads the shell's settings, so the shell must exist before this service is built;
			// debug mode stays false without settings.
			var lSettings = AppShellWF.Instance.Settings;
			if (lSettings != null)
				mDebugMode = lSettings.DebugMode;
		}
		
		// ====== [ITraceService]
		public TraceLineCollection Lines { get { return mLines; }}
		IBindingList ITraceService.Lines { get { return mLines; }}
		
		public int Verbosity{ get { return mVerbosity; } set { mVerbosity = value; } }
		
		public bool ActiveMode
		{
			get { return mActiveMode; }
			set
			{
				if (!mActiveMode.Equals(value))
				{
					// Lines are removed before the flag changes; switching back on restores
					// nothing.
					if (!value)
						mLines.RemoveActiveModeOnlyLines();
					mActiveMode = value;
				}
			}
		}
		
		public bool TryAddLine(out TraceLine pLine, TraceLineSpec pSpec)
		{
			pLine = null;
			
			// Rejected specs return before the increment, so they use up no line number.
			if (pSpec.Verbosity > mVerbosity)
				return false;
			if (pSpec.DebugModeOnly && !mDebugMode)
				return false;
			if (pSpec.ActiveModeOnly && !mActiveMode)
				return false;
			
			// The number is taken atomically outside the lock, so concurrent callers get distinct
			// numbers but can be numbered in a different order than they are added.
			pLine = new TraceLine(System.Threading.Interlocked.Increment(ref mLineNum), pSpec);
			
			lock(mSyncRoot)
			{
				// At exactly 700 lines the whole list is cleared before the new line goes in, so
				// the count drops from 700 to 1; a cap of 0 or less skips this.
				if (mLineCountMax > 0 && mLines.Count.Equals(mLineCountMax))
					mLines.RemoveLines();
				mLines.AddLine(pLine);
			}
			
			return true;
		}
		
		public bool TryAddLine(out TraceLine pLine, TraceCategory pCategory, string pMessage, int pVerbosity, bool pDebugModeOnly)
		{
			var lSpec = new TraceLineSpec(pCategory, pMessage, pVerbosity, pDebugModeOnly);
			return TryAddLine(out pLine, lSpec);
		}
		
		public void AddLine(TraceLineSpec pSpec)
		{
			TraceLine lLine;
			TryAddLine(out lLine, pSpec);
		}
		public void AddLine(TraceCategory pCategory, string pMessage, int pVerbosity, bool pDebugModeOnly)
		{
			TraceLine lLine;
			TryAddLine(out lLine, pCategory, pMessage, pVerbosity, pDebugModeOnly);
		}
		
		public void AddLine(string pMessage, int pVerbosity)
		{
			AddLine(TraceCategory.Information, pMessage, pVerbosity, false);
		}
		public void AddLine(string pMessage)
		{
			AddLine(TraceCategory.Information, pMessage, 0, false);
		}
		
		public void AddSpanTailLine(TraceLine headLine)
		{
			// The span is measured before the tail is added, and the lines are linked only if the
			// tail passes the filters.
			var lSpan = DateTime.Now.Subtract(headLine.Time);
			var lSpec = new TraceLineSpec(headLine);
			TraceLine lTailLine;
			if (TryAddLine(out lTailLine, lSpec))
			{
				lTailLine.WriteOfHead(headLine, lSpan);
				headLine.WriteOfTail(lTailLine, lSpan);
			}
		}
		
		public TraceSpan NewSpan(TraceLineSpec pSpec)
		{
			return new TraceSpan(this, pSpec);
		}
		
		public void RemoveLines()
		{
			mLines.RemoveLines();
		}
		
		
		
		// =====	非公開定義
		private readonly object mSyncRoot = new object();		
		private TraceLineCollection mLines = new TraceLineCollection();
		private int mLineCountMax = 700;
		private int mLineNum = 0;
		private int mVerbosity = 0;
		private bool mDebugMode = false;
		private bool mActiveMode = false;
	}
}
