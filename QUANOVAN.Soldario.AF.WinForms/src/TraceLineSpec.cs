/*
 * Describes a trace line before it is added: category, message, a verbosity level and the two mode
 * flags that TraceService uses to accept or drop it. The static factories cover each category with
 * and without a verbosity, and the _d variants mark the line as debug-mode-only. Every factory
 * goes through the four-argument constructor, which makes a line active-mode-only unless it is an
 * error, so errors stay when active mode is turned off while information and warnings are removed.
 * Category and Message are fixed; the other values can still be changed before the spec is passed
 * on.
 */
using System;
using System.Windows.Forms;
using QUANOVAN.Soldario.AF.Core;

namespace QUANOVAN.Soldario.AF.WinForms
{
	public class TraceLineSpec
	{
		public static TraceLineSpec New(TraceCategory pCategory, string pMessage, int pVerbosity)
		{
			return new TraceLineSpec(pCategory, pMessage, pVerbosity, false);
		}
		
		public static TraceLineSpec NewInfo(string pMessage, int pVerbosity)
		{
			return new TraceLineSpec(TraceCategory.Information, pMessage, pVerbosity, false);
		}
		public static TraceLineSpec NewInfo(string pMessage)
		{
			// Omitting the verbosity gives 0, which TraceService accepts whenever its own
			// verbosity is 0 or more.
			return new TraceLineSpec(TraceCategory.Information, pMessage, 0, false);
		}
		
		public static TraceLineSpec NewWarning(string pMessage, int pVerbosity)
		{
			return new TraceLineSpec(TraceCategory.Warning, pMessage, pVerbosity, false);
		}
		public static TraceLineSpec NewWarning(string pMessage)
		{
			return new TraceLineSpec(TraceCategory.Warning, pMessage, 0, false);
		}
		
		public static TraceLineSpec NewError(string pMessage, int pVerbosity)
		{
			return new TraceLineSpec(TraceCategory.Error, pMessage, pVerbosity, false);
		}
		public static TraceLineSpec NewError(string pMessage)
		{
			return new TraceLineSpec(TraceCategory.Error, pMessage, 0, false);
		}
		
		
		public static TraceLineSpec New_d(TraceCategory pCategory, string pMessage, int pVerbosity)
		{
			// Same as New, but the line is only kept while the service is in debug mode.
			return new TraceLineSpec(pCategory, pMessage, pVerbosity, true);
		}
		
		public static TraceLineSpec NewInfo_d(string pMessage, int pVerbosity)
		{
			return new TraceLineSpec(TraceCategory.Information, pMessage, pVerbosity, true);
		}
		public static TraceLineSpec NewInfo_d(string pMessage)
		{
			return new TraceLineSpec(TraceCategory.Information, pMessage, 0, true);
		}
		
		public static TraceLineSpec NewWarning_d(string pMessage, int pVerbosity)
		{
			return new TraceLineSpec(TraceCategory.Warning, pMessage, pVerbosity, true);
		}
		public static TraceLineSpec NewWarning_d(string pMessage)
		{
			return new TraceLineSpec(TraceCategory.Warning, pMessage, 0, true);
		}
		
		public static TraceLineSpec NewError_d(string pMessage, int pVerbosity)
		{
			return new TraceLineSpec(TraceCategory.Error, pMessage, pVerbosity, true);
		}
		public static TraceLineSpec NewError_d(string pMessage)
		{
			return new TraceLineSpec(TraceCategory.Error, pMessage, 0, true);
		}
		
		
		/// <summary>
		/// Used for a span's tail line: only the head's category and message are copied, so the
		/// tail's mode flags follow its category rather than the head's settings, and its verbosity
		/// is 0.
		/// </summary>
		internal TraceLineSpec(TraceLine pPrototype) : this(pPrototype.Category, pPrototype.Message, 0, false) {}
		public TraceLineSpec(
			TraceCategory pCategory,
			string pMessage,
			int pVerbosity,
			bool pDebugModeOnly,
			bool pActiveModeOnly)
		{
			mCategory = pCategory;
			mMessage = pMessage;
			mVerbosity = pVerbosity;
			mDebugModeOnly = pDebugModeOnly;
			mActiveModeOnly = pActiveModeOnly;
		}
		public TraceLineSpec(
			TraceCategory pCategory,
			string pMessage,
			int pVerbosity,
			bool pDebugModeOnly)
			: this(pCategory, pMessage, pVerbosity, pDebugModeOnly, !pCategory.Equals(TraceCategory.Error)) {}
		public TraceLineSpec(
			string pMessage,
			int pVerbosity) : this(TraceCategory.Information, pMessage, pVerbosity, false) {}
		public TraceLineSpec(
			string pMessage) : this(TraceCategory.Information, pMessage, 0, false) {}
		
		
		public TraceCategory Category{ get { return mCategory; }}
		public string Message{ get { return mMessage; }}
		
		/// <summary>
		/// TraceService drops the line when this exceeds the service's verbosity: a spec at 2 is
		/// dropped at service verbosity 1 and kept at 2.
		/// </summary>
		public int Verbosity{ get { return mVerbosity; } set { mVerbosity = value; }}
		public bool DebugModeOnly{ get { return mDebugModeOnly; } set { mDebugModeOnly = value; }}
		public bool ActiveModeOnly{ get { return mActiveModeOnly; } set { mActiveModeOnly = value; }}
		
		public int DebugCode{ get { return mDebugCode; } set { mDebugCode = value; }}
		public object Param1{ get { return mParam1; } set { mParam1 = value; }}
		public object Param2{ get { return mParam2; } set { mParam2 = value; }}
		public string Param1Format{ get { return mParam1Format; } set { mParam1Format = value; }}
		public string Param2Format{ get { return mParam2Format; } set { mParam2Format = value; }}

		// ===== 非公開処理
		// ---------------------------
		private readonly TraceCategory mCategory;
		private readonly string mMessage;
		
		private int mVerbosity;
		private bool mDebugModeOnly;
		private bool mActiveModeOnly;
		
		private int mDebugCode;
		private object mParam1;
		private object mParam2;
		private string mParam1Format;
		private string mParam2Format;
	}
}
