/*
 * Sends events to Unity Analytics: the constructor sets the user id, Log passes an event's name
 * and parameter dictionary, and LogTransaction records purchases.
 */
using UnityEngine;
using UnityEngine.Analytics;

namespace FENBENOR {
    public class UnityAnalytics : IAnalytics {

        public UnityAnalytics(string userId) {
            Analytics.SetUserId(userId);
        }

        public void Log(AnalyticsEvent analyticsEvent) {
            Analytics.CustomEvent(analyticsEvent.Name, analyticsEvent.AsDict());
        }

        public void LogTransaction(string productId, decimal amount, string currency) {
            Analytics.Transaction(productId, amount, currency);
        }

    }
}
