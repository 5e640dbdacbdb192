/*
 * Runs a game session: each frame it passes the mouse or keyboard swipe to Game.Update and reacts
 * to Game's score, combo, coin, character and game-over callbacks. Adding the screen starts a game
 * with the profile's selected character and a coin multiplier from the shop state. Swipes and
 * character events also go to the tutorial. On game over it logs analytics, submits the score and
 * replaces itself with the game-over screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DiscoDave
{
    public class GameplayScreen : MonoBehaviour, FENBENOR.IScreen
    {
        [SerializeField] private LogoAnimation _logoAnimation;
        [SerializeField] private Button _pauseButton;

        [SerializeField] private ScoreVisuals _scoreVisuals;
        [SerializeField] private ComboVisuals _comboVisuals;

        [Atlas.Dependency] private Game _game;
        [Atlas.Dependency] private FENBENOR.ScreenStack _screenStack;
        [Atlas.Dependency] private PlayerProfile _playerProfile;
        [Atlas.Dependency] private GameData _gameData;
        [Atlas.Dependency] private FENBENOR.IAP.Shop _shop;

        [Atlas.Dependency] private ITutorial _tutorial;
        [Atlas.Dependency] private FENBENOR.IAnalytics _analytics;
        [Atlas.Dependency] private DiscoAudio _audio;
        [Atlas.Dependency] private RewardedVideos _rewardedVideos;

        private ISwipeSource _swipes;
        private CoinMultiplier _coinMultiplier;

        private bool _startedWithTutorial;

        public void Init() {
            IOC.InjectDependeciesInto(this);

            _pauseButton.onClick.AddListener(() => {
                _screenStack.Push(Screens.Pause);
            });

            IdSource id = new IdSource();
            // Mouse and keyboard swipes are created with the same IdSource and merged into one
            // source.
            MouseSwipe mouseSwipe = MouseSwipe.ResolutionIndependent(id, 0.03f);
            KeyboardSwipe keyboardSwipe = new KeyboardSwipe(id);
            _swipes = new MultipleSwipeSources(mouseSwipe, keyboardSwipe);

            // Multiplier of 1 until StartGame replaces it with X3IfBought.
            _coinMultiplier = new CoinMultiplier(1);

            _game.OnScoreUpdate = OnScoreChanged;
            _game.OnComboUpdate = OnComboChanged;
            _game.OnCoinUpdate = OnCoinUpdate;
            _game.OnCharacterEvent = OnCharacterEvent;
            _game.OnGameOver = OnGameOver;
        }
        private void OnComboChanged(GameStatus status) {
            _comboVisuals.UpdateVisuals(status.Combo);
        }

        private void OnScoreChanged(GameStatus status) {
            _scoreVisuals.UpdateUI(status.PreviousScore, status.Score);
        }

        private void OnCoinUpdate(GameStatus status) {
            // Each coin event adds one coin scaled by the current multiplier.
            int coinValue = _coinMultiplier.MultiplyCoins(1);
            _playerProfile.AddCoins(coinValue);
        }
        private void OnCharacterEvent(GameStatus status) {
            var charEvent = status.CharacterEvent;
            _tutorial.Consume(TutorialEventTranslator.Translate(charEvent));
        }
        /// <summary>
        /// The score is submitted and the rewarded video re-enabled before GameOver is pushed, so
        /// GameOverScreen reads the new score from the profile. This screen pops itself first.
        /// </summary>
        private void OnGameOver(GameStatus status) {

            LogGameOverAnalytics(status);

            _rewardedVideos.AvailableThisTurn = true;
            _playerProfile.SubmitScore(status.Score);
            _screenStack.Pop();
            _screenStack.Push(Screens.GameOver);
        }

        private void LogGameOverAnalytics(GameStatus status) {
            FENBENOR.AnalyticsEvent ae = new FENBENOR.AnalyticsEvent("GameOverStats");
            ae.Add("score", status.Score);
            ae.Add("comboCount", status.ComboCount);
            ae.Add("comboValueAvg", status.ComboValueAvg);
            ae.Add("comboValueMax", status.ComboValueMax);
            ae.Add("coins", status.Coins);
            ae.Add("playLength", status.PlayLength);
            ae.Add("characterId", _playerProfile.SelectedCharacterId);
            ae.Add("tutorial", _startedWithTutorial ? 1 : 0);

            _analytics.Log(ae);
        }

        /// <summary>
        /// Runs every frame while active, and Game.Update is called even when no swipe arrived.
        /// </summary>
        private void Update() {

            Swipe swipe = _swipes.Update();
            if (swipe.HasValue) {
                _tutorial.Consume(TutorialEvents.UserSwiped);
            }

            _game.Update(swipe);
        }

        private void StartGame() {
            _coinMultiplier = CoinMultiplier.X3IfBought(_playerProfile, _shop);
            // Taken before the game starts, so the analytics flag records whether this run began
            // before the tutorial was played.
            _startedWithTutorial = !_playerProfile.PlayedTutorial;

            string characterId = _playerProfile.SelectedCharacterId;
            Character character = _gameData.BuildCharacter(characterId);

            _game.Start(character, _audio);

            // Resets the score display to zero for the new run.
            _scoreVisuals.UpdateUI(1L, 0L);

            _tutorial.Consume(TutorialEvents.GameStarted);
        }

        public void PauseGame() {
            _game.SetPaused(true);
        }

        public void ResumeGame() {
            _game.SetSpeed(1f, 1f);
        }

        /// <summary>
        /// The ball is shown and the screen activated before the game starts.
        /// </summary>
        public void AddedToStack(FENBENOR.ScreenParams paramz) {
            _logoAnimation.ShowBall();
            BecameVisible();
            StartGame();
        }

        public void RemovedFromStack() {
            _logoAnimation.HideBall();
            BecameHidden();
            _scoreVisuals.CleanUp();
        }

        public void BecameHidden() {
            gameObject.SetActive(false);
        }

        public void BecameVisible() {
            gameObject.SetActive(true);
        }
    }
}
