namespace FENBENOR {
    /// <summary>
    /// Proxy to use different services.
    /// </summary>
    public interface IAnalytics {
        /// <summary>
        /// Generic log method.
        /// </summary>
        void Log(AnalyticsEvent analyticsEvent);
    }
}
