/*
 * Routes leaderboard display to Google Play Games: Init must run first to configure and activate
 * the platform, after which DisplayLeaderboard opens that platform's UI for one leaderboard id.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace FENBENOR {
    public class AndroidLeaderboarsAPI : ILeaderboardsAPI {
        public AndroidLeaderboarsAPI() {
        }

        public void Init() {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

            // Activate the Google Play Games platform
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();
        }

        public void DisplayLeaderboard(string id) {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(id);
        }

    }
}
