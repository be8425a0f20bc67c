using QUANOVAN.Soldario.Util.ComponentModel;

namespace TmCommander.Model {
    /// <summary>
    /// Bindable job stream list with in-place sorting for the grid.
    /// </summary>
    public class JobStreamCollection : SortableBindingList<JobStream> {

        public JobStreamCollection() : base(JobStream.GetComparer) {
        }

        /// <summary>
        /// The stream with that number, or null.
        /// </summary>
        public JobStream FindStream(int pStreamNum) {
            foreach (JobStream lStream in this) {
                if (lStream.StreamNum == pStreamNum)
                    return lStream;
            }
            return null;
        }
    }
}
