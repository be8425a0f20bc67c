/*
 * Three-valued allowance outcome; zero value Undefined is the default.
 */
namespace TmCommander {
    public enum AllowanceResult { 
        Undefined = 0,
        Blocked = 1,
        Allowed = 2
    }
}
