/*
 * One trace entry built from a TraceLineSpec and stamped with the time, a line number and the
 * creating thread's name. Most values are fixed at construction; only the span links and DebugCode
 * change later, and they raise PropertyChanged so a bound list can refresh the row. TraceService
 * links a head line and its tail line through WriteOfHead and WriteOfTail, both storing the same
 * elapsed span.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using QUANOVAN.Soldario.Util.ComponentModel;

namespace QUANOVAN.Soldario.AF.WinForms
{
	public class TraceLine : INotifyPropertyChanged
	{
		internal static IComparer<TraceLine> GetComparer(PropertyDescriptor pProp, ListSortDirection pDirection)
		{
			return new PropComparer<TraceLine>(pProp, pDirection);
		}
		
		public TraceLine(int pLineNum, TraceLineSpec pSpec)
		{
			mActiveModeOnly = pSpec.ActiveModeOnly;
			mTime = DateTime.Now;
			mLineNum = pLineNum;
			mCategory = pSpec.Category;
			mMessage = pSpec.Message;
			// Thread.Name is null for an unnamed thread, so ThreadName can be null.
			mThreadName = System.Threading.Thread.CurrentThread.Name;
			mDebugCode = pSpec.DebugCode;
			
			
			mParam1 = pSpec.Param1;
			mParam2 = pSpec.Param2;
			mParam1Format = pSpec.Param1Format;
			mParam2Format = pSpec.Param2Format;
		}
		
		public bool ActiveModeOnly{ get { return mActiveModeOnly; }}
		public DateTime Time{ get { return mTime; }}
		public int LineNum{ get { return mLineNum; }}
		public string ThreadName{ get { return mThreadName; }}
		
		public TraceCategory Category{ get { return mCategory; }}
		public string Message{ get { return mMessage; }}
		
		public int SpanHeadLineNum{ get { return mSpanHeadLineNum; } internal set { mSpanHeadLineNum = value; }}
		public int SpanTailLineNum{ get { return mSpanTailLineNum; } internal set { mSpanTailLineNum = value; }}
		public TimeSpan Span{ get { return mSpan; } internal set { mSpan = value; }}

		public int DebugCode
		{
			get { return mDebugCode; }
			set
			{
				// No event is raised when the value is unchanged.
				if (!mDebugCode.Equals(value))
				{
					mDebugCode = value;
					NotifyPropertyChanged("DebugCode");
				}
			}
		}
		
		public event PropertyChangedEventHandler PropertyChanged;
		private void NotifyPropertyChanged(string pPropName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(pPropName));
		}
		private void NotifyPropertyChangedImpl(string pPropName)
		{
			PropertyChanged(this, new PropertyChangedEventArgs(pPropName));
		}
		
		/// <summary>
		/// Called on the tail line to record the head's number. For a head numbered 5 at
		/// 10:00:00.000 and a tail numbered 9 at 10:00:02.500, the tail gets SpanHeadLineNum 5 and
		/// a Span of 2.5 seconds.
		/// </summary>
		public void WriteOfHead(TraceLine pHead, TimeSpan pSpan)
		{
			mSpanHeadLineNum = pHead.LineNum;
			mSpan = pSpan;
			
			NotifyPropertyChanged("Span");
			NotifyPropertyChanged("SpanHeadLineNum");
		}

		/// <summary>
		/// Called on the head line with the same span, so both rows show matching values; in that
		/// example the head gets SpanTailLineNum 9.
		/// </summary>
		public void WriteOfTail(TraceLine pTail, TimeSpan pSpan)
		{
			mSpanTailLineNum = pTail.LineNum;
			mSpan = pSpan;
			
			NotifyPropertyChanged("Span");
			NotifyPropertyChanged("SpanTailLineNum");
		}

		// ===== 非公開処理
		// ---------------------------
		private readonly bool mActiveModeOnly;
		private readonly DateTime mTime;
		private readonly int mLineNum;
		private readonly string mThreadName;
		private readonly TraceCategory mCategory;
		private string mMessage;
		private int mSpanHeadLineNum;
		private int mSpanTailLineNum;
		private TimeSpan mSpan;
		
		private int mDebugCode;
		private object mParam1;
		private object mParam2;
		private string mParam1Format;
		private string mParam2Format;
	}
}
