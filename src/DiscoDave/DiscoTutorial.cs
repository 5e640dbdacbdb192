/*
 * Drives the in-game tutorial as an ordered list of steps, each pairing a tutorial event with an
 * action that shows or pops a screen, changes game speed or marks the profile. Events arrive
 * through Consume and are handed to an EventedTutorial built from that list. Screen actions push
 * onto and pop from the shared ScreenStack, and each push step is followed later in the list by a
 * matching pop step. A GameStarted event that arrives mid-tutorial rebuilds the step list, so the
 * sequence begins again.
 */
using System;
using System.Collections.Generic;
using FENBENOR;

namespace DiscoDave {
    public class DiscoTutorial : ITutorial {
        Game _game;
        Coroutines _coroutines;
        ScreenStack _screenStack;
        PlayerProfile _playerProfile;
        EventedTutorial _eventedTutorial;

        public DiscoTutorial(Game game, PlayerProfile playerProfile, ScreenStack screenStack, Coroutines coroutines) {
            _game = game;
            _playerProfile = playerProfile;
            _screenStack = screenStack;
            _coroutines = coroutines;

            _eventedTutorial = new EventedTutorial(TutorialSteps());
        }

        /// <summary>
        /// DaveAtMaxHeight and UserSwiped each appear three times with different actions, so the
        /// position in this list, not the event alone, decides what happens; noOp steps only mark
        /// that an event was reached.
        /// </summary>
        IEnumerable<TutorialStep> TutorialSteps() {
            Action noOp = () => { };

            return new TutorialStep[]{
                new TutorialStep(TutorialEvents.GameStarted, ShowScreen(Screens.TutorialControls, pauseGame: false)),
                new TutorialStep(TutorialEvents.DaveMoved, PopScreen(unpauseGame: true)),
                new TutorialStep(TutorialEvents.DaveHitGround, noOp),
                new TutorialStep(TutorialEvents.DaveAtMaxHeight, ShowScreen(Screens.TutorialRules, pauseGame: true)),
                new TutorialStep(TutorialEvents.TutorialColorTimeout, noOp),
                new TutorialStep(TutorialEvents.UserSwiped, PopScreen(unpauseGame: true)),
                new TutorialStep(TutorialEvents.DaveAtMaxHeight, ShowCombos),
                new TutorialStep(TutorialEvents.TutorialComboTimeout, noOp),
                new TutorialStep(TutorialEvents.UserSwiped, CloseCombos),
                new TutorialStep(TutorialEvents.DaveAtMaxHeight, noOp),
                new TutorialStep(
                    TutorialEvents.UserSwiped,
                    () => {
                        // Only the final swipe records completion, so quitting partway leaves
                        // PlayedTutorial unset.
                        _playerProfile.PlayedTutorial = true;
                    }
                ),
            };
        }

        Action ShowScreen(ScreenId id, bool pauseGame) {
            return () => {
                _screenStack.Push(id);
                _game.SetSpeed(pauseGame ? 0 : 1, 0.5f);
            };
        }

        Action PopScreen(bool unpauseGame) {
            return () => {
                _screenStack.Pop();
                _game.SetSpeed(unpauseGame ? 1 : 0, 0.5f);
            };
        }

        void ShowCombos() {
            _screenStack.Push(Screens.TutorialCombos);
            _game.SetSpeed(0, 0.5f);
            _game.TriggerComboHint();
        }

        void CloseCombos() {
            _screenStack.Pop();
            _game.SetSpeed(1, 0.5f);
            _game.CloseComboHint();
        }

        public void Consume(TutorialEvent evnt) {
            // Only Count above 0 and below Length counts as mid-tutorial, so a GameStarted at the
            // very start or after the last step is passed on without a rebuild.
            bool restartTutorial =
                _eventedTutorial.Count < _eventedTutorial.Length &&
                _eventedTutorial.Count > 0 &&
                evnt.Equals(TutorialEvents.GameStarted);
            if (restartTutorial) {
                _eventedTutorial = new EventedTutorial(TutorialSteps());
            }
            _eventedTutorial.Consume(evnt);
        }
    }
}
