using System.Globalization;

namespace QUANOVAN.Soldario.Util {
	public static class DbValueConvert {
		/// <summary>
		/// Reads a number written with the invariant culture ("12.5"); null or text that is not
		/// a number gives pDefault.
		/// </summary>
		public static double ToDouble(string pValue, double pDefault) {
			double lResult;
			if (pValue != null && double.TryParse(pValue, NumberStyles.Float, CultureInfo.InvariantCulture, out lResult))
				return lResult;
			return pDefault;
		}
	}
}
