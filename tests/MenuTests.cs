/*
 * Drives the menu screens with scripted taps, clicks, swipes and waits, then checks what Show()
 * prints, what Output logged and what Profile holds. Begin seeds prefs with the tutorial already
 * played, so Play goes straight into a round. Round plays one short round from either play button
 * and ends it on a wrong colour, which leaves the game-over screen up for the next steps. Payments
 * are declined until a test sets StandardPurchasingModule.AcceptPayments, so purchase tests check
 * the failed attempt first.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace DiscoDave.Tests {
    public class MenuTests : GameTest {
        const string MENU = "MainMenuScreen.PlayButtonHandler", AGAIN = "GameOverScreen.PlayButtonHandler";

        /// <summary>
        /// Coins and best score go into the prefs ints. Best defaults to 19, so a zero-point round
        /// leaves the best unchanged.
        /// </summary>
        void Begin(int coins, int best = 19, BuildConfigType config = BuildConfigType.Release) {
            Start("{\"ints\":{\"PlayedTutorial\":1,\"Coins\":" + coins + ",\"Highscore\":" + best + "}}", config);
        }

        void Round(string play = MENU, int points = 0) {
            Run("tap " + play, "wait 0.2");
            // The first move may go to any tile and its result is not asserted; only the scoring
            // moves after it must succeed.
            MoveTo(t => true);
            Run("wait 1");
            // Each point is one move onto a tile matching Target(), then a wait for the next beat.
            // With points = 2, the score is the 2 that the leaderboard test expects.
            for (int i = 0; i < points; i++) {
                Assert.True(MoveTo(t => t.ColorIndex == Target()));
                Run("wait 1");
            }
            // Stepping onto a colour other than Target() ends the round. The two-second wait lets
            // the game-over screen appear before callers inspect it.
            Assert.True(MoveTo(t => t.ColorIndex != Target()));
            Run("wait 2");
        }

        void Sees(params string[] lines) {
            var shown = Show();
            foreach (var line in lines) {
                Assert.Contains(line, shown);
            }
        }

        /// <summary>
        /// Escaping makes the text match literally, so characters such as '.' or '(' are not
        /// pattern syntax. The count covers all output so far, across rounds.
        /// </summary>
        int Count(string text) {
            return Regex.Matches(Output.ToString(), Regex.Escape(text)).Count;
        }

        /// <summary>
        /// The four-second wait lets the reward screen finish before its continue button is
        /// clicked.
        /// </summary>
        void WatchAd() {
            Run("click WATCH AD", "wait 4", "click _continueButton");
        }

        [Fact]
        public void GameOverShowsScoreBestBannersAndPlaysAgain() {
            Begin(40);
            Round();
            // 40 coins plus the 60 still needed puts the lottery ticket at 100 coins, the amount
            // the lottery test starts with.
            Sees("[GameOverScreen]", "_scoreText: 0", "_highscoreLabel: BEST: ", "_highscoreText: 19", "_coinsText: 40",
                "60 MORE COINS FOR LOTTERY TICKET", "FREE GIFT", "WATCH AD");
            Run("tap " + AGAIN);
            Assert.Equal("[GameplayScreen]", Show().Split('\n')[0]);
        }

        [Fact]
        public void CharactersPlayTheFocusedOneAndDeclineALockedOnesPurchase() {
            // Unlocking one character in prefs, beside the starting one, gives the 2/21 count
            // checked next.
            Start("{\"ints\":{\"PlayedTutorial\":1,\"Character.Grindy Gladiatrix\":1}}");
            Run("tap MainMenuScreen.CharactersButtonHandler", "wait 0.1");
            Sees("_characterNameText: DISCO DAVE", "_buttonText: PLAY", "UNLOCKED: 2/21");
            Run("swipe -540 0", "wait 1");
            Sees("_characterNameText: LITEFEET LEO", "_buttonText: $0.99");
            Run("tap CharacterIAPScreen.ButtonHandler", "wait 0.1");
            // With payments declined, the purchase fails, nothing unlocks and the button still
            // shows the price.
            Assert.Contains("OnPurchaseFailed: lion, reason: PaymentDeclined", Output.ToString());
            Assert.False(Profile.HasUnlockedCharacter(GameCharacters.Lion.Id));
            Sees("_buttonText: $0.99", "UNLOCKED: 2/21");
            Run("swipe 270 0", "wait 1");
            Sees("_characterNameText: GRINDY GLADIATRIX", "_buttonText: PLAY");
            Run("tap CharacterIAPScreen.ButtonHandler", "wait 0.1");
            Assert.Equal("[GameplayScreen]", Show().Split('\n')[0]);
            // Single fails unless exactly one model sits under the active Character.
            Assert.Equal("AmazonWarrior(Clone)", Active<Character>().transform.Cast<Transform>().Single().name);
        }

        [Fact]
        public void LotteryDrawsANewCharacterForAHundredCoins() {
            Begin(100);
            Round();
            Run("click WIN A CHARACTER!", "tap CharacterUnlockScreen.PickButtonHandler", "wait 1.2");
            var name = Regex.Match(Show(), "_characterNameText: (.*)").Groups[1].Value;
            // The screen shows descriptions with line breaks turned into spaces, so the lookup
            // does the same replacement before matching.
            var drawn = GameCharacters.All.Single(c => c.Description.Replace("\n", " ") == name);
            // The starting character is already owned, so a draw must give another one.
            Assert.NotEqual(GameCharacters.DiscoDave.Id, drawn.Id);
            Sees("_newMessageText: NEW!", "_coinsText: 0");
            Assert.Equal(0, Profile.Coins);
            Assert.True(Profile.HasUnlockedCharacter(drawn.Id));
            Run("tap CharacterUnlockScreen.PlayButtonHandler");
            Assert.Equal(drawn.Id, Profile.SelectedCharacterId);
            Assert.Equal("[GameplayScreen]", Show().Split('\n')[0]);
        }

        [Fact]
        public void ShopSellsTheCoinMultiplierOnlyWhenPaid() {
            Begin(0);
            Run("tap MainMenuScreen.ShopButtonHandler");
            Sees("_adsButton/Text: $0.99", "_coinButton/Text: $0.99");
            Run("click _coinButton");
            Assert.Contains("OnPurchaseFailed: coinmultiplier, reason: PaymentDeclined", Output.ToString());
            Assert.False(Profile.HasBoughtProduct(IAPs.CoinMultiplier.Id));
            StandardPurchasingModule.AcceptPayments = true;
            Run("click _coinButton");
            Assert.True(Profile.HasBoughtProduct(IAPs.CoinMultiplier.Id));
            Assert.DoesNotContain("_coinButton", Show());
            Assert.True(Active<ShopScreen>().transform.Find("_purchasedCoin").gameObject.activeSelf);
            Sees("_adsButton/Text: $0.99");
            Run("tap ShopScreen.BackButtonHandler", "tap " + MENU);
            var board = Active<Board>();
            // The tile nearest the coin by squared distance is the coin's tile. The arrow keys
            // close the line gap first, then the column gap.
            var coin = board.Tiles.OrderBy(t => (t.transform.position - board.Coin.transform.position).sqrMagnitude).First();
            var from = DancerTile();
            // d moves one step toward zero per key press: a line gap of -2 sends two DownArrow
            // presses, and a gap of 0 sends none.
            for (int d = coin.Line - from.Line; d != 0; d -= Math.Sign(d)) {
                Run("key " + (d > 0 ? "UpArrow" : "DownArrow"));
            }
            for (int d = coin.Column - from.Column; d != 0; d -= Math.Sign(d)) {
                Run("key " + (d > 0 ? "RightArrow" : "LeftArrow"));
            }
            Run("wait 1");
            // One coin picked up with the multiplier gives 3 coins, where a round without it gives
            // 1 per coin.
            Assert.Equal(3, Profile.Coins);
        }

        [Fact]
        public void FreeGiftAddsTensOfCoinsThenCountsDownToTheNext() {
            Begin(40);
            Round();
            Run("click FREE GIFT", "tap GiftScreen.OpenGiftButtonHandler", "wait 4");
            // The gift is whatever opening it added to the 40 starting coins: a multiple of ten
            // from 20 to 90.
            int gift = Profile.Coins - 40;
            Assert.InRange(gift, 20, 90);
            Assert.Equal(0, gift % 10);
            Sees("_giftCoins: " + gift, "_profileCoins: " + Profile.Coins);
            // Right after a gift is claimed, clicking FREE GIFT again opens no gift screen.
            Run("tap GiftScreen.BackButtonHandler", "click FREE GIFT");
            Assert.Null(Active<GiftScreen>());
            Round(AGAIN);
            Sees("5h 59m UNTIL FREE GIFT");
            // Setting the next gift time to now makes the gift due again without waiting out the
            // countdown.
            Profile.SetNextFreeGift(DateTime.Now.Ticks);
            Round(AGAIN);
            Run("click FREE GIFT", "tap GiftScreen.BackButtonHandler");
            Assert.Null(Active<GiftScreen>());
        }

        [Fact]
        public void RewardedVideoPaysCoinsOncePerTurn() {
            Begin(40);
            Round();
            Run("click WATCH AD");
            Assert.Matches(": ad shown", Output.ToString());
            Sees("[RewardedVideoScreen]");
            Run("wait 4");
            // 40 starting coins plus the 25-coin reward gives 65, both on screen and in Profile.
            Sees("_giftCoins: 25", "_profileCoins: 65");
            Assert.Equal(65, Profile.Coins);
            Run("click _continueButton");
            Sees("[GameOverScreen]", "_coinsText: 65");
            // The ad offer is gone for the rest of this game over and returns after the next
            // round.
            Assert.DoesNotContain("WATCH AD", Show());
            Round(AGAIN);
            Sees("WATCH AD");
        }

        [Fact]
        public void InterstitialsShowEveryThirdGameOverUntilAdsAreRemoved() {
            Begin(0);
            Round();
            // Two game overs show no interstitial; the third shows the first one.
            Round(AGAIN);
            Assert.Equal(0, Count("Chartboost: ad shown"));
            Round(AGAIN);
            Assert.Equal(1, Count("Chartboost: ad shown"));
            StandardPurchasingModule.AcceptPayments = true;
            // After ad removal is bought, three more game overs (reaching the sixth) keep the
            // count at 1.
            Run("tap GameOverScreen.RemoveAdsHandler");
            for (int i = 0; i < 3; i++) {
                Round(AGAIN);
            }
            Assert.Equal(1, Count("Chartboost: ad shown"));
        }

        [Fact]
        public void CheatsAddCoinsUnlockAllToggleFpsAndResetData() {
            Begin(40);
            Round();
            Run("tap GameOverScreen.CheatsButtonHandler", "click _cheatsButton");
            Assert.Null(Active<CheatsScreen>());
            // In a release build, both the tap and the click find no cheats button. Each logs one
            // error, and no cheats screen opens.
            Assert.Equal(2, Count("error: no active button"));
            Run("quit");
            Begin(40, 19, BuildConfigType.Debug);
            Round();
            Run("click _cheatsButton", "tap CheatsScreen.AddCoins", "tap CheatsScreen.UnlockCharacters");
            // AddCoins adds 100 to the 40 starting coins; UnlockCharacters unlocks all 21.
            Assert.Equal(140, Profile.Coins);
            Assert.Equal(21, Profile.GetUnlockedCharactersCount(GameCharacters.All));
            Func<bool> fps = () => Session.Active<Text>().Any(t => t.text.EndsWith(" FPS"));
            Run("tap CheatsScreen.ActivateFPSCounter", "wait 0.1");
            Assert.True(fps());
            Run("tap CheatsScreen.ActivateFPSCounter", "wait 0.1");
            Assert.False(fps());
            Run("tap CheatsScreen.ResetData", "wait 0.1");
            // Reset data returns to the bare main menu, without its stats banner, and zeroes coins
            // and best score.
            Assert.Equal("[MainMenuScreen]\n", Show());
            Assert.Equal(0, Profile.Coins);
            Assert.Equal(0, Profile.GetHighscore());
        }

        [Fact]
        public void RateUsOpensTheStoreOnce() {
            Begin(0, 20);
            Round();
            WatchAd();
            Sees("RATE US");
            Run("click OK");
            Assert.Contains("Application.OpenURL: market://details?id=com.seldetra.discodave", Output.ToString());
            Round(AGAIN);
            WatchAd();
            // Once the prompt has been accepted, it does not come back after the next ad.
            Assert.DoesNotContain("RATE US", Show());
        }

        [Fact]
        public void LeaderboardsShowTheReportedScore() {
            Begin(0);
            Round(MENU, 2);
            Assert.Contains("Score report: succes", Output.ToString());
            Run("tap GameOverScreen.LeaderboardsHandler");
            Assert.Contains("Leaderboard LEADERBOARD_ID: best 2", Output.ToString());
        }
    }
}
