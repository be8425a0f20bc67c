/*
 * Appends timestamped trace lines to _trace.txt in a Log folder under the application base
 * directory, encoded in code page 1251.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TmCommander
{
    public class TraceFile
    {
        private readonly string _dirFullName;

        public TraceFile()
        {
            _dirFullName = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Log");
        }

        /// <summary>
        /// Call this before WriteLine: File.AppendAllText creates a missing file but not a missing
        /// directory.
        /// </summary>
        public void EnsureDirectory()
        {
            Directory.CreateDirectory(_dirFullName);
        }
        
        public void WriteLine(string message, IList<string> extraLines)
        {
            var fileName = $@"{_dirFullName}\_trace.txt";
            File.AppendAllText(fileName, $"{System.DateTime.Now} {message}\r\n", Encoding.GetEncoding(1251));
            // Each extra line is appended after the message line as its own line, with no
            // timestamp.
            if (extraLines != null && extraLines.Count > 0)
            {
                foreach (var extraLine in extraLines)
                {
                    File.AppendAllText(fileName, $"{extraLine}\r\n", Encoding.GetEncoding(1251));
                }
            }
        }

    }
}
