/*
 * Start/Stop contracts for worker cores; StreamThreadCore implements the stream one.
 */
namespace TmCommander {
    public interface IMonitorThreadCore {
        void Start();
        void Stop();
    }

    public interface IStreamThreadCore {
        void Start();
        void Stop();
    }
}
