/*
 * Single-method contract that takes a message string and returns nothing.
 */
namespace FENBENOR {
    public interface ILogger {
        void Log(string message);
    }
}
