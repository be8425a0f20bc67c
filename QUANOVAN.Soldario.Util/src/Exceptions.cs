using System;
using System.Text;

namespace QUANOVAN.Soldario.Util {
	public enum GeneralExceptionCode {
		General,
		General_Logout
	}

	/// <summary>
	/// Error raised by the libraries themselves; Code tells the error windows how to treat it.
	/// </summary>
	public class GeneralException : Exception {
		private readonly GeneralExceptionCode mCode = GeneralExceptionCode.General;

		public GeneralException(string pMessage) : base(pMessage) {}

		public GeneralExceptionCode Code {
			get { return mCode; }
		}
	}

	/// <summary>
	/// Thrown to leave the program quietly, e.g. when the user cancels a start dialog.
	/// </summary>
	public class AbortException : Exception {
		public AbortException(string pMessage) : base(pMessage) {}
	}

	public static class ExceptionFns {
		/// <summary>
		/// One line per exception of the chain, outermost first, as "type: message"; with
		/// pWithStackTrace each line is followed by that exception's stack trace.
		/// </summary>
		public static string ParseException(Exception pException, bool pWithStackTrace) {
			var lSb = new StringBuilder();
			for (Exception lExc = pException; lExc != null; lExc = lExc.InnerException) {
				lSb.AppendLine(lExc.GetType().FullName + ": " + lExc.Message);
				if (pWithStackTrace && lExc.StackTrace != null)
					lSb.AppendLine(lExc.StackTrace);
			}
			return lSb.ToString();
		}
	}
}
