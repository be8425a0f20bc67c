/*
 * Job item outcome and controlled-object on/off state; zero always means Undefined.
 */
using QUANOVAN.Soldario.Util;

namespace TmCommander {
    public enum JobResult {
        Undefined = 0,
        Success = 1,
        Failed = 2
    }
    public enum ObjectState {
        Undefined = 0,
        Off = 1,
        On = 2
    }
}
