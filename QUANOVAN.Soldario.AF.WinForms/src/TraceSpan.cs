/*
 * Adds a head trace line when created and, on Dispose, a tail line linked to it with the elapsed
 * time.
 */
using System;

namespace QUANOVAN.Soldario.AF.WinForms
{
	public class TraceSpan : IDisposable
	{
		internal TraceSpan(TraceService pTraceService, TraceLineSpec pSpec)
		{
			mTraceService = pTraceService;
			if (mTraceService != null)
				mTraceService.TryAddLine(out mHeadLine, pSpec);
		}
		
		public void Dispose()
		{
			if (mHeadLine != null)
			{
				mTraceService.AddSpanTailLine(mHeadLine);
				// Clearing the head makes a second Dispose add nothing; a filtered or missing head
				// never gets a tail.
				mHeadLine = null;
			}
		}
		
		
		// ===== 非公開処理
		// ---------------------------
		private readonly TraceService mTraceService;
		private TraceLine mHeadLine;
	}
}
