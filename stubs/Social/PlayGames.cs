// Stand-in for the Google Play Games plugin: the engine's local player and leaderboards under its name.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi {
    public class PlayGamesClientConfiguration {
        public class Builder {
            public PlayGamesClientConfiguration Build() {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames {
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform : Local {
        private static PlayGamesPlatform _instance;

        static PlayGamesPlatform() {
            Engine.Resetting += () => {
                _instance = null;
                DebugLogEnabled = false;
            };
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance { get { return _instance ??= new PlayGamesPlatform(); } }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) {
            // The configuration argument is ignored in this stub, unlike the Play Games plugin,
            // which sets up its client from it.
            _instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate() {
            Social.Active = Instance;
            return Instance;
        }
    }
}
