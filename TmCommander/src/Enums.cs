/*
 * Shared UI command identifiers, a job process-stage enum and the main-form callback contract.
 */
namespace TmCommander
{
    public static class UICommandNames {
        public const string JOB_NEW = "JOB_NEW";
        public const string JOB_RUN = "JOB_RUN";
        public const string JOB_BREAK = "JOB_BREAK";
        public const string TRY_CHANGE_GRAPHIC = "TRY_CHANGE_GRAPHIC";
        public const string SHOW_ITEMS = "SHOW_ITEMS"; 
    }
     
    public enum ProcessStage {
        Undefined = 0,
        StartReady = 1,       
        Executing = 2,
        Finished = 3
    }

    /// <summary>
    /// Implemented by the main form; Begin/End calls bracket a graphic change, and UpdateStatus
    /// reports connection state with machine and pipe.
    /// </summary>
    public interface IMainFormService {
        void UpdateStatus(bool isConnected, string machine, string pipe);
        void ChangeGraphicBegin();
        void ChangeGraphicEnd();
    }
}
