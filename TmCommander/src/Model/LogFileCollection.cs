using System;
using QUANOVAN.Soldario.Util.ComponentModel;

namespace TmCommander.Model {
    /// <summary>
    /// Bindable list of the job log files with in-place sorting for the grid.
    /// </summary>
    public class LogFileCollection : SortableBindingList<LogFile> {

        public LogFileCollection() : base(LogFile.GetComparer) {
        }

        /// <summary>
        /// The files LogFile.GetFiles finds; none gives an empty list.
        /// </summary>
        public static LogFileCollection Load() {
            var lFiles = new LogFileCollection();
            String[] lNames = LogFile.GetFiles();
            if (lNames != null) {
                foreach (String lName in lNames)
                    lFiles.Add(new LogFile(lName));
            }
            return lFiles;
        }
    }
}
