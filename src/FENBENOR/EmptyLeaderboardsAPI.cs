using UnityEngine;
using UnityEngine.Advertisements;
using ChartboostSDK;

namespace FENBENOR {
    /// <summary>
    /// Default leaderboards API that shows the active social platform's leaderboard UI
    /// </summary>
    public class EmptyLeaderboardsAPI : ILeaderboardsAPI {
        public EmptyLeaderboardsAPI() {

        }

        public void Init() {
            
        }

        /// <summary>
        /// The id is ignored, and the platform's default leaderboard UI opens.
        /// </summary>
        public void DisplayLeaderboard(string id) {
            Social.Active.ShowLeaderboardUI();
        }

    }
}
