namespace FENBENOR {
    /// <summary>
    /// null Objects pattern
    /// </summary>
    public class EmptyLogger : ILogger {
        /// <summary>
        /// Discards messages.
        /// </summary>
        public void Log(string message) {

        }
    }
}
