/*
 * Starts with and without PlayedTutorial in prefs, checking that the main menu shows best score
 * and coins only once the tutorial is played.
 */
using Xunit;

namespace DiscoDave.Tests {
    public class StartTests : GameTest {
        [Fact]
        public void StartsAtTheMainMenuWithStatsHiddenBeforeTheTutorial() {
            Start(prefsJson: "{\"ints\":{\"Highscore\":12,\"Coins\":40}}");
            Assert.Equal("[MainMenuScreen]\n", Show());

            Run("quit");
            Start(prefsJson: "{\"ints\":{\"Highscore\":12,\"Coins\":40,\"PlayedTutorial\":1}}");
            Assert.Equal("[MainMenuScreen]\n  _statsBanner/_highScore: 12\n  _statsBanner/_coins: 40\n", Show());
        }
    }
}
