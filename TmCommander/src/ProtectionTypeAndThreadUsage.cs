/*
 * Protection mode choices and a Graphic's thread usage setting.
 */
namespace TmCommander {
    public enum ProtectionType {
        None = 0,
        HardwareKey = 1
    }

    public enum ThreadUsage {
        One = 0,
        ManySeparated = 1,
        ManyMixed = 2
    }
}
