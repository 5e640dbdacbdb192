namespace FENBENOR {
    /// <summary>
    /// null Objects pattern.
	/// Used when no analytics service is present.
    /// </summary>
    public class EmptyAnalytics : IAnalytics {

        /// <summary>
        /// Discards every event.
        /// </summary>
        public void Log(AnalyticsEvent analyticsEvent) {
			
        }
    }
}
