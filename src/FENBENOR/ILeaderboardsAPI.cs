/*
 * Contract with a parameterless Init and a DisplayLeaderboard call taking a string id.
 */
namespace FENBENOR {
    public interface ILeaderboardsAPI {
        void Init();
        void DisplayLeaderboard(string id);
    }
}
