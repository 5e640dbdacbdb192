// Stand-in for the engine's Social API: a local player who signs in at once and local leaderboards.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms {
    /// <summary>
    /// ILocalUser here has only authenticated and Authenticate, unlike Unity's, which also carries
    /// friends, underage and the IUserProfile members such as userName and id.
    /// </summary>
    public interface ILocalUser {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }

    public class Local : ISocialPlatform, ILocalUser {
        private readonly Dictionary<string, long> _bestScores = new Dictionary<string, long>();

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback) {
            authenticated = true;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback) {
            if (authenticated && (!_bestScores.TryGetValue(board, out long best) || score > best)) {
                _bestScores[board] = score;
            }
            callback(authenticated);
        }

        public void ShowLeaderboardUI() {
            if (_bestScores.Count == 0) {
                Debug.Log("Leaderboards: no scores");
            }
            foreach (var board in _bestScores.Keys) {
                ShowLeaderboardUI(board);
            }
        }

        public void ShowLeaderboardUI(string board) {
            Debug.Log(_bestScores.TryGetValue(board, out long best) ? "Leaderboard " + board + ": best " + best : "Leaderboard " + board + ": no score");
        }
    }
}

namespace UnityEngine {
    using UnityEngine.SocialPlatforms;

    public static class Social {
        private static ISocialPlatform _active;

        static Social() {
            Engine.Resetting += () => _active = null;
        }

        public static ISocialPlatform Active {
            get { return _active ??= new Local(); }
            set { _active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback) {
            Active.ReportScore(score, board, callback);
        }
    }
}
