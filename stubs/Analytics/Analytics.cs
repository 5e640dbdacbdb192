// Stand-in for Unity Analytics: prints each call with its arguments.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics {
    /// <summary>
    /// Calls only log here; Unity Analytics sends the data, and its CustomEvent returns an
    /// AnalyticsResult.
    /// </summary>
    public static class Analytics {
        public static void SetUserId(string userId) {
            Debug.Log("Analytics.SetUserId " + userId);
        }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) {
            Debug.Log("Analytics.CustomEvent " + customEventName + " {" + string.Join(", ", eventData.Select(p => p.Key + ": " + p.Value)) + "}");
        }

        public static void Transaction(string productId, decimal amount, string currency) {
            Debug.Log("Analytics.Transaction " + productId + " " + amount.ToString(CultureInfo.InvariantCulture) + " " + currency);
        }
    }
}
