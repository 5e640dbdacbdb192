/*
 * Reports scores and shows one leaderboard through Unity's Social API, handing display to the
 * injected leaderboards API. Score reports are dropped unless the local user is authenticated.
 * Display authenticates first when needed and opens the leaderboard only on success, and the
 * callbacks just log outcomes.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace FENBENOR {
    public class Leaderboards  {
        string _leaderboardId;
        ILeaderboardsAPI _api;
        ILogger _logger;

        public Leaderboards(ILeaderboardsAPI api, string leaderboardId, ILogger logger) {
            _api = api;
            _leaderboardId = leaderboardId;
            _logger = logger;
        }
        
        /// <summary>
        /// Authenticate should run early, since ReportScore drops scores until authentication
        /// succeeds.
        /// </summary>
        public void Authenticate() {
            Social.localUser.Authenticate(OnAuthenticate);
        }

        public void ReportScore(long score) {
            if (Social.localUser.authenticated) {
                Social.ReportScore(score, _leaderboardId, OnReportScore);
            }
        }
        
        public void Display() {
            if (Social.localUser.authenticated) {
                _api.DisplayLeaderboard(_leaderboardId);
            } else {
                // Each Display call while signed out requests authentication again; a failed
                // attempt shows nothing.
                Social.localUser.Authenticate(ShowLeaderboardWhenAuthenticated);
            }
        }

        void OnAuthenticate(bool ok) {
            _logger.Log(string.Format("Leaderboards authentication: {0}", ok ? "succes" : "fail"));
        }

        void ShowLeaderboardWhenAuthenticated(bool ok) {
            _logger.Log(string.Format("Leaderboards authentication: {0}", ok ? "succes" : "fail"));
            if (ok) {
                _api.DisplayLeaderboard(_leaderboardId);
            }
        }


        void OnReportScore(bool ok) {
            _logger.Log(string.Format("Score report: {0}", ok ? "succes" : "fail"));
        }
    }
}
