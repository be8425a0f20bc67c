/*
 * Returns a stream for a configuration file, searching in order: the application folder, a
 * resource named "AppHelper.<name>" in AppHelper.dll, then a resource prefixed with the calling
 * assembly's name. It returns null if none is found, and the caller disposes the stream.
 */
using System;
using System.IO;
using System.Reflection;

namespace QUANOVAN.Soldario.AF.Core.Conf {
	public static class ConfFns {
		public static Stream FindFile(string pFileName) {
			Stream lStream = null;

			string lName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, pFileName);
			if (File.Exists(lName))
				lStream = File.OpenRead(lName);

			if (lStream == null) {
				try {
					// Find ConfReader assembly
					string lBaseFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppHelper.dll");
					FileInfo lFi = new FileInfo(lBaseFileName);
					// A missing or unloadable AppHelper.dll is swallowed by the catch below, and
					// the search moves on.
					Assembly lAssm = Assembly.ReflectionOnlyLoadFrom(lFi.FullName);
					lStream = lAssm.GetManifestResourceStream("AppHelper." + pFileName);
				}
				catch (Exception) {}
			}
			if (lStream == null) {
				// The calling assembly is that of the method that called FindFile.
				Assembly lAssm = Assembly.GetCallingAssembly();
				string lAssmName = lAssm.GetName().Name;
				lStream = lAssm.GetManifestResourceStream(lAssmName + "." + pFileName);
			}
			return lStream;
		}

		
	}
}
