/*
 * Checks gameplay rules, mostly through a running session and in a few cases by calling game
 * classes directly. It covers what landings and off-board moves do, how a lost round resets score
 * and board, how pausing and backgrounding affect Time.timeScale and the countdown, how tile and
 * light effects end, how tutorials step through events, and how swipes are snapped and shared
 * between input sources. Session tests begin with Start and read state from Show or from active
 * components.
 */
using System;
using Atlas;
using FENBENOR;
using UnityEngine;
using Xunit;
using E = DiscoDave.TutorialEvents;

namespace DiscoDave.Tests {
    public class GameRuleTests : DancerTest {
        [Fact]
        public void LandingsBeforeTheFirstMoveAreSafeAndOffBoardMovesAreIgnored() {
            Start();
            Play();
            Frames(95);
            // After 95 frames with no key pressed, the summary from Show must still list the
            // dancer as Default.
            Assert.Contains("dancer Default", Show());
            Run("key LeftArrow", "key LeftArrow", "key LeftArrow");
            Assert.Equal((2, 0), (DancerTile().Line, DancerTile().Column));
        }

        [Fact]
        public void ALosingLandingMissesTheCoinAndTheNextRoundStartsAfresh() {
            Start();
            Play();
            Bounce(t => true);
            // The coin's position is taken before the next landing so that the losing bounce can
            // be aimed at its tile.
            var coin = Active<Board>().Coin.transform.position;
            // The current target colour index is kept so that, after the restart, a bounce onto a
            // different colour can be required.
            int old = Target();
            Bounce(t => t.transform.position == coin && !OnTarget(t));
            // Landing on the coin's tile while off target must not collect it: the profile still
            // holds 0 coins.
            Assert.Equal(0, Profile.Coins);
            Play("GameOverScreen");
            Frames(40);
            Assert.Single(Session.Active<Character>());
            // After game over the summary must show a zero score and the board's colours back in
            // index order 0 to 3, with the dancer Default.
            Assert.Contains("_scoreVisuals: 0\n  board (0 Red, 1 Yellow, 2 Green, 3 Blue), dancer Default", Show());
            Assert.Equal(Active<Board>().CentreTile, DancerTile());
            // A bounce onto any colour but the old target must leave GameplayScreen active.
            Bounce(t => t.ColorIndex != old);
            Assert.NotNull(Active<GameplayScreen>());
        }

        [Fact]
        public void PausingStopsASpeedRampAndTheBackgroundCancelsTheCountdown() {
            Start();
            Play();
            // Opens the pause screen and taps resume, then 10 frames later sends a background
            // pause and resume; 60 frames on, no countdown text may remain and PauseScreen must be
            // active again.
            Run("click _pauseButton", "tap PauseScreen.ResumeButtonHandler");
            Frames(10);
            Run("pause", "resume");
            Frames(60);
            Assert.DoesNotContain("_countdownText", Show());
            Assert.NotNull(Active<PauseScreen>());
            Run("tap PauseScreen.ResumeButtonHandler");
            Frames(50);
            // Fifty frames after resuming, timeScale must be above 0.01 and at most 0.5, so time
            // runs again but has not reached full speed.
            Assert.InRange(Time.timeScale, 0.01f, 0.5f);
            Run("click _pauseButton");
            Frames(30);
            // Pausing mid-ramp must pin timeScale at 0 rather than let the ramp carry on.
            Assert.Equal(0, Time.timeScale);
        }

        [Fact]
        public void APulseOrFlashRestartedMidwayEndsOnItsOwnColourAndAResetEndsAFlash() {
            Start();
            Play();
            var board = Active<Board>();
            var tile = board.CentreTile;
            var light = board.Lights[0];
            light.SetColor(Color.red);
            // Both effects are restarted twice, 5 frames apart, so the second start cuts into the
            // first.
            for (int i = 0; i < 2; i++) {
                tile.Pulsate(board.PulseCurve);
                light.Highlight();
                Frames(5);
            }
            Frames(30);
            // After 30 more frames the tile's emission must equal its own palette colour, not a
            // colour left over from the cut-off pulse.
            Assert.Equal(Board.Palette[tile.ColorIndex], tile.GetComponentInChildren<Renderer>().material.GetColor("_Emission"));
            Assert.Equal(Color.red, light.GetMaterial().GetColor("_Emission"));
            light.Highlight();
            Frames(1);
            light.ResetBurst();
            Frames(1);
            // Resetting one frame into a highlight must return the light's emission straight to
            // the red set above.
            Assert.Equal(Color.red, light.GetMaterial().GetColor("_Emission"));
        }

        [Fact]
        public void EventedTutorialRunsOnlyItsNextStep() {
            string log = "";
            var tutorial = new EventedTutorial(new[] {
                new TutorialStep(E.GameStarted, () => log += "a"),
                new TutorialStep(E.UserSwiped, () => log += "b"),
                new TutorialStep(E.GameStarted, () => log += "c") });
            // Steps wait for GameStarted (a), UserSwiped (b), GameStarted (c): the first
            // UserSwiped is ignored, GameStarted runs a, the next GameStarted is ignored,
            // UserSwiped runs b, GameStarted runs c, and the last GameStarted finds no step left.
            foreach (var e in new[] { E.UserSwiped, E.GameStarted, E.GameStarted, E.UserSwiped, E.GameStarted, E.GameStarted }) {
                tutorial.Consume(e);
            }
            Assert.Equal(("abc", 0), (log, tutorial.Count));
        }

        [Fact]
        public void DiscoTutorialIgnoresOtherEventsAndRestartsOnANewRound() {
            Start();
            Play();
            // PlayedTutorial is cleared so that the end of the tutorial can be seen to set it
            // again.
            Profile.PlayedTutorial = false;
            var tutorial = new DiscoTutorial(AtlasExtensions.Resolve<Game>(), Profile, AtlasExtensions.Resolve<ScreenStack>(), AtlasExtensions.Resolve<Coroutines>());
            Action<TutorialEvent[]> feed = events => Array.ForEach(events, tutorial.Consume);
            feed(new[] { E.GameStarted, E.UserSwiped });
            Assert.NotNull(Active<TutorialControlsScreen>());
            // These events must close the controls screen without opening the colours screen.
            feed(new[] { E.DaveMoved, E.DaveAtMaxHeight });
            Assert.Null(Active<TutorialControlsScreen>());
            Assert.Null(Active<TutorialColorsScreen>());
            // A new GameStarted restarts the tutorial from the controls screen.
            feed(new[] { E.GameStarted });
            Assert.NotNull(Active<TutorialControlsScreen>());
            feed(new[] { E.DaveMoved, E.DaveHitGround, E.DaveAtMaxHeight, E.UserSwiped });
            Assert.NotNull(Active<TutorialColorsScreen>());
            feed(new[] { E.TutorialColorTimeout, E.UserSwiped, E.DaveAtMaxHeight, E.UserSwiped });
            Assert.NotNull(Active<TutorialCombosScreen>());
            feed(new[] { E.TutorialComboTimeout, E.UserSwiped, E.UserSwiped });
            Assert.Null(Active<TutorialCombosScreen>());
            // Closing the combos screen is not yet enough; the profile is marked only after the
            // last three events, ending with GameStarted.
            Assert.False(Profile.PlayedTutorial);
            feed(new[] { E.DaveAtMaxHeight, E.UserSwiped, E.GameStarted });
            Assert.True(Profile.PlayedTutorial);
            Assert.Null(Active<TutorialControlsScreen>());
        }

        /// <summary>
        /// Gives Vector3.zero when the source returns no swipe, so a repeated id reads as zero.
        /// </summary>
        static Vector3 Snap(BoardSwipeSource source, int id, float x, float y) {
            var swipe = source.Update(new Swipe { HasValue = true, Id = id, Direction = new Vector3(x, y, 0) });
            return swipe.HasValue ? swipe.Direction : Vector3.zero;
        }

        [Fact]
        public void BoardSwipesSnapToTheTiltedBoardOncePerSwipe() {
            var flat = new BoardSwipeSource(0);
            // On a flat board screen up maps to forward: (0.6, 0.8) is forward, (-0.8, 0.6) left,
            // (0.1, -0.9) back, and the diagonal tie (0.5, 0.5) resolves to forward.
            Assert.Equal(Vector3.forward, Snap(flat, 1, 0.6f, 0.8f));
            Assert.Equal(Vector3.left, Snap(flat, 2, -0.8f, 0.6f));
            Assert.Equal(Vector3.back, Snap(flat, 3, 0.1f, -0.9f));
            Assert.Equal(Vector3.forward, Snap(flat, 4, 0.5f, 0.5f));
            // A second update with id 4 gives nothing, even with a clear rightward direction: each
            // swipe id snaps once.
            Assert.Equal(Vector3.zero, Snap(flat, 4, 1, 0));
            Assert.False(flat.Update(new Swipe()).HasValue);
            // The tilt turns the swipe before snapping: a rightward swipe counts as forward at 60
            // but stays right at -30.
            Assert.Equal(Vector3.forward, Snap(new BoardSwipeSource(60), 1, 1, 0));
            Assert.Equal(Vector3.right, Snap(new BoardSwipeSource(-30), 1, 1, 0));
        }

        [Fact]
        public void SwipeSourcesShareIdsAndTheFirstWithASwipeWins() {
            var ids = new IdSource();
            var swipes = new MultipleSwipeSources(new MouseSwipe(ids, 10), new KeyboardSwipe(ids));
            Func<KeyCode[], bool, bool, float, Swipe> frame = (keys, down, held, y) => {
                Engine.SetInput(keys, down, held, new Vector3(0, y, 0));
                return swipes.Update();
            };
            var none = new KeyCode[0];
            // Both sources take ids from one IdSource: the first frame's mouse press and key swipe
            // account for ids 1 and 2, and the key swipe is the result.
            var first = frame(new[] { KeyCode.UpArrow, KeyCode.LeftArrow }, true, true, 0);
            Assert.Equal((Vector3.left, 2), (first.Direction, first.Id));
            // A 5-unit drag stays under the 10 given to MouseSwipe and yields no swipe.
            Assert.False(frame(none, false, true, -5).HasValue);
            var drag = frame(new[] { KeyCode.RightArrow }, false, true, -50);
            // The 50-unit drag is reported as down with id 1, ahead of the right arrow held in the
            // same frame.
            Assert.Equal((Vector3.down, 1), (drag.Direction, drag.Id));
            var key = frame(new[] { KeyCode.UpArrow }, false, false, 0);
            // The next key swipe gets id 3, continuing the shared count.
            Assert.Equal((Vector3.up, 3), (key.Direction, key.Id));
        }
    }
}
