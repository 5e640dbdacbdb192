/*
 * Plays rounds frame by frame to check timing rules: where swipes land, coin pickup, on-beat
 * scoring and combos, the tutorial flow, pausing and Escape. DancerTest keeps _frames, a count of
 * game frames since Play at 30 per second. Every helper that spends time adds to it, so Bounce and
 * Land can aim at a chosen frame of the 30-frame bounce. Walk moves tile by tile with MoveTo and
 * counts each step as one frame.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace DiscoDave.Tests {
    public abstract class DancerTest : GameTest {
        /// <summary>
        /// Only _frames modulo 30, the position within the current bounce, is used for timing.
        /// </summary>
        int _frames;

        protected void Play(string screen = "MainMenuScreen") {
            Run("tap " + screen + ".PlayButtonHandler");
            // Resetting here ties frame 0 to the round's start. Timing helpers used before Play
            // would measure from the wrong point.
            _frames = 0;
        }

        protected void Frames(int n) {
            // Time advances at 30 frames per second, so 15 frames waits half a second.
            Session.Wait(n / 30f);
            _frames += n;
        }

        protected void Swipe(string dxdy) {
            Run("swipe " + dxdy);
            _frames += 3;
        }

        protected void Until(Func<bool> seen) {
            // Polls one frame at a time for up to 300 frames (ten seconds), then asserts, so a
            // timeout fails instead of passing silently.
            for (int i = 0; i < 300 && !seen(); i++) {
                Frames(1);
            }
            Assert.True(seen());
        }

        static int Dist(Tile a, Tile b) {
            return Math.Abs(a.Line - b.Line) + Math.Abs(a.Column - b.Column);
        }

        // From frame `at` of a bounce (15: the apex) walks to the nearest other goal tile, then lands.
        protected void Bounce(Func<Tile, bool> goal, int at = 15) {
            // Waits forward to frame `at` of the cycle. For example, with _frames 20 and at 15,
            // (15 - 20 + 30) % 30 = 25 frames, reaching frame 45, the next apex. If the dancer is
            // already at that frame, it waits 0.
            Frames((at - _frames % 30 + 30) % 30);
            Walk(goal);
            Land();
        }

        protected void Land() {
            // Waits until 5 frames into the next cycle: at _frames 47 (17 in the cycle), it waits
            // 18 frames to reach 65.
            Frames(35 - _frames % 30);
        }

        protected void Walk(Func<Tile, bool> goal) {
            // The target is the closest goal tile by Manhattan distance, excluding the current
            // tile. First throws if no other goal tile exists.
            var to = Active<Board>().Tiles.Where(t => t != DancerTile() && goal(t)).OrderBy(t => Dist(t, DancerTile())).First();
            while (DancerTile() != to) {
                // Each step must bring the dancer strictly closer, so the loop ends after Dist
                // steps or fails the assertion.
                Assert.True(MoveTo(t => Dist(t, to) < Dist(DancerTile(), to)));
                _frames++;
            }
        }

        protected bool OnTarget(Tile t) {
            return t.ColorIndex == Target();
        }

        protected float Height() {
            return Active<Character>().transform.GetChild(0).localPosition.y;
        }
    }

    public class RoundTests : DancerTest {
        [Fact]
        public void SwipesOntoTheColourScoreACoinIsKeptAndAWrongColourEndsTheRound() {
            Start();
            Play();
            // Frame 15 is the apex of the first bounce, where the swipe is made.
            Frames(15);
            var centre = DancerTile();
            Swipe("-200 0");
            Assert.Equal(centre.Column - 1, DancerTile().Column);
            var coin = Active<Board>().Coin.transform.position;
            Walk(t => t.transform.position == coin);
            Land();
            Assert.Equal(1, Profile.Coins);
            Bounce(OnTarget);
            Assert.Contains("_scoreVisuals: 1\n", Show());
            // The start tile is white while the round runs and turns gray within 90 frames of the
            // losing landing.
            var material = centre.GetComponentInChildren<Renderer>().material;
            Assert.Equal(Color.white, material.color);
            Bounce(t => !OnTarget(t));
            Frames(90);
            Assert.Equal(Color.gray, material.color);
            Assert.StartsWith("[GameOverScreen]\n  _scoreText: 1\n  _highscoreLabel: NEW BEST!\n  _coinsText: 1\n", Show());
            Run("quit");
            // Quitting writes coins, score and best to the prefs file.
            Assert.Contains("\"Coins\":1,\"Score\":1,\"Highscore\":1", File.ReadAllText(Prefs));
        }

        [Fact]
        public void TheFirstRunWalksThroughEachTutorialScreen() {
            Start(prefsJson: null);
            Play();
            Assert.NotNull(Active<TutorialControlsScreen>());
            Frames(15);
            Swipe("0 200");
            Assert.Null(Active<TutorialControlsScreen>());
            Until(() => Active<TutorialColorsScreen>() != null);
            Frames(30);
            Walk(OnTarget);
            Assert.Null(Active<TutorialColorsScreen>());
            Until(() => Active<TutorialCombosScreen>() != null);
            Frames(30);
            Walk(OnTarget);
            Assert.Null(Active<TutorialCombosScreen>());
            // After the last tutorial screen closes, PlayedTutorial stays unset until one more
            // on-target landing saves it.
            Frames(40);
            Assert.False(Profile.PlayedTutorial);
            Walk(OnTarget);
            Assert.Contains("\"PlayedTutorial\":1", File.ReadAllText(Prefs));
        }

        [Fact]
        public void StreaksOfTwoOrMoreOnBeatLandingsAreBankedIntoTheScoreAndTheStats() {
            Start();
            Play();
            Bounce(t => true);
            Bounce(OnTarget);
            Bounce(OnTarget);
            Assert.Contains("_scoreVisuals: 2\n  _comboVisuals: COMBO x2\n", Show());
            Bounce(OnTarget, 24);
            Assert.Contains("_scoreVisuals: 3\n  _scoreVisuals/_bonusText(Clone): +2\n", Show());
            Bounce(OnTarget);
            Bounce(OnTarget, 6);
            Bounce(OnTarget, 8);
            Bounce(OnTarget);
            Bounce(OnTarget, 22);
            Bounce(t => !OnTarget(t));
            Frames(90);
            Assert.Contains("_scoreText: 13\n", Show());
            // Two combos averaging 2.5 with a maximum of 3 means one combo of 2 and one of 3.
            Assert.Contains("GameOverStats {score: 13, comboCount: 2, comboValueAvg: 2.5, comboValueMax: 3, ", Output.ToString());
        }

        [Fact]
        public void PauseStopsPlayAndResumeCountsDownToFullSpeed() {
            Start();
            Play();
            // Each of the three pause inputs must stop time, and the "resume" that follows must
            // not dismiss the pause screen.
            foreach (var how in new[] { "click _pauseButton", "pause", "key Escape" }) {
                Frames(10);
                Run(how, "resume");
                Assert.NotNull(Active<PauseScreen>());
                Assert.Equal(0, Time.timeScale);
                var height = Height();
                var tile = DancerTile();
                Run("key LeftArrow");
                Frames(15);
                Assert.Equal(height, Height());
                Assert.Equal(tile, DancerTile());
                Run("tap PauseScreen.ResumeButtonHandler");
                Frames(1);
                Assert.Contains("_countdownText: 3\n", Show());
                // The countdown starts at 3. Within 80 frames it has finished and restored full
                // speed.
                Frames(80);
                Assert.Null(Active<PauseScreen>());
                Assert.Equal(1, Time.timeScale);
                height = Height();
                Frames(5);
                Assert.NotEqual(height, Height());
                // The arrow key pressed while paused is not applied later: the tile is unchanged
                // after resuming.
                Assert.Equal(tile, DancerTile());
            }
            var from = DancerTile();
            Run("key LeftArrow");
            Assert.NotEqual(from, DancerTile());
        }

        [Fact]
        public void EscapeLeavesTheShopAndTheCharactersAndPausesARound() {
            Start();
            var menu = Show();
            foreach (var screen in new[] { "Shop", "Characters" }) {
                Run("tap MainMenuScreen." + screen + "ButtonHandler");
                Assert.NotEqual(menu, Show());
                Run("key Escape");
                Assert.Equal(menu, Show());
            }
            Play();
            // During a round, a second Escape does not unpause the game.
            Run("key Escape", "key Escape");
            Assert.NotNull(Active<PauseScreen>());
            Assert.Equal(0, Time.timeScale);
        }
    }
}
