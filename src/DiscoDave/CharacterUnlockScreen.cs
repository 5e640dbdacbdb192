/*
 * Runs the coin lottery: a button draws a random character, applies the coin unlock and plays a
 * music-box animation that reveals it. UI visibility is driven by named groups in a
 * GroupsActivator, switched on visibility changes and around the animation. PickButtonHandler
 * starts the clip and two coroutines that wait its full length, one for the name and message, the
 * other to restore buttons and music. The drawn id is kept for the Play button, and the character
 * instance is destroyed when the screen leaves the stack.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DiscoDave
{
	public class CharacterUnlockScreen : MonoBehaviour, FENBENOR.IScreen
	{
		private const string ANIMATION_NAME = "Take 001";
		private const string SHOW_WHEN_BECAME_VISIBLE = "show-when-visible";
		private const string HIDE_WHEN_BECAME_VISIBLE = "hide-when-visible";
		private const string HIDE_WHEN_BECAME_HIDDEN = "hide-when-hidden";
		private const string HIDE_DURING_ANIMATION = "hide-during-animation";
		private const string SHOW_AFTER_ANIMATION = "show-after-animation";

		[SerializeField] private GameObject _playButton;
		[SerializeField] private GameObject _unlockButton;
		[SerializeField] private GameObject _backButton;
		[SerializeField] private GameObject _coinView;

		[SerializeField] private Text _coinsText;
		[SerializeField] private Text _buttonCoinsText;
		[SerializeField] private Transform _loterryContent;

		[SerializeField] private Text _newMessageText;
		[SerializeField] private Text _characterNameText;

		[SerializeField] private Animation _musicBoxAnimation;
		[SerializeField] private Transform _musicBoxCharacterParent;

		[Atlas.Dependency] private PlayerProfile _playerProfile;
		[Atlas.Dependency] private FENBENOR.ScreenStack _screenStack;
		[Atlas.Dependency] private GameData _gameData;
		[Atlas.Dependency] private CharacterUnlocker _characterUnlocker;
		[Atlas.Dependency] private DiscoAudio _audio;
		[Atlas.Dependency] private FENBENOR.Coroutines _coroutines;

		/// <summary>
		/// The character placed in the music box by StartUnlockAnimation; destroyed by
		/// RemoveUnlockedCharacter or by the next draw.
		/// </summary>
		private GameObject _unlockedCharacterGo;
		private string _unlockedCharacterId;
		private GroupsActivator _uiActivator = new GroupsActivator();

		public void Init() {
			IOC.InjectDependeciesInto(this);

			// On entry the screen, back button, coins, lottery content and unlock button show. The
			// play button and result texts stay hidden until a draw finishes.
			_uiActivator.AddGroup(SHOW_WHEN_BECAME_VISIBLE,
				gameObject, _backButton, _coinView, _loterryContent.gameObject, _unlockButton);

			_uiActivator.AddGroup(HIDE_WHEN_BECAME_VISIBLE, _newMessageText.gameObject, _characterNameText.gameObject, _playButton);

			_uiActivator.AddGroup(HIDE_WHEN_BECAME_HIDDEN,
				gameObject, _loterryContent.gameObject, _newMessageText.gameObject, _characterNameText.gameObject);

			_uiActivator.AddGroup(HIDE_DURING_ANIMATION,
				_backButton, _coinView, _unlockButton, _unlockButton, _playButton, _newMessageText.gameObject, _characterNameText.gameObject);

			_uiActivator.AddGroup(SHOW_AFTER_ANIMATION, _coinView, _playButton, _backButton, _newMessageText.gameObject);
		}

		public void AddedToStack(FENBENOR.ScreenParams paramz) {
			BecameVisible();
			UpdatePriceOnButton();
			UpdateCoinsUI();
			ResetAnimation();
		}

		/// <summary>
		/// Rewinds the clip to time zero and samples it so the box shows its first frame, then Play
		/// and Stop leave it at rest.
		/// </summary>
		private void ResetAnimation() {
			_musicBoxAnimation[ANIMATION_NAME].time = 0f;
			_musicBoxAnimation.Sample();
			_musicBoxAnimation.Play();
			_musicBoxAnimation.Stop();
		}

		private void UpdatePriceOnButton() {
			LoterryUnlockDetails unlockDetails = _characterUnlocker.GetLotteryUnlockDetails();
			_buttonCoinsText.text = unlockDetails.UnlockCoins.ToString();
		}

		public void RemovedFromStack() {
			BecameHidden();
			RemoveUnlockedCharacter();
		}
		/// <summary>
		/// Guarded so that removal without a draw, or a repeated removal, does nothing.
		/// </summary>
		private void RemoveUnlockedCharacter() {
			if (_unlockedCharacterGo != null) {
				Destroy(_unlockedCharacterGo);
				_unlockedCharacterGo = null;
			}
		}
		public void PickButtonHandler() {
			// Hiding the buttons is deferred to the end of the frame through the shared coroutine
			// runner instead of happening at once.
			ButtonHacks.ExecAtEndOfFrame(_coroutines, DisableUIDuringAnimation);

			// The draw is made and applied through CoinsUnlock before the animation starts.
			// UpdateCoinsUI at the end shows the profile's coins after that.
			LotteryExtraction extraction = _characterUnlocker.UnlockRandom();
			CharacterData character = extraction.Character;
			_unlockedCharacterId = character.Id;
			_characterUnlocker.CoinsUnlock(extraction);

			float animLength = StartUnlockAnimation(character, extraction.IsNew);

			// Both coroutines wait the same clip length, so the name, message and buttons appear
			// together when the reveal ends.
			StartCoroutine(ShowCharacterInfo(character, animLength, extraction.IsNew));
			StartCoroutine(EnableUIAfterAnimation(animLength));
			UpdateCoinsUI();
		}
		private void DisableUIDuringAnimation() {
			_uiActivator.SetActive(HIDE_DURING_ANIMATION, false);
		}
		private IEnumerator EnableUIAfterAnimation(float wait) {
			yield return new WaitForSeconds(wait);
			_audio.PauseMusic(false);
			_uiActivator.SetActive(SHOW_AFTER_ANIMATION, true);

			var unlockStatus = _characterUnlocker.GetLotteryUnlockDetails();
			// The unlock button returns only if the remaining coins cover another draw.
			_unlockButton.SetActive(unlockStatus.EnoughCoinsForUnlock);
		}
		private void UpdateCoinsUI() {
			_coinsText.text = _playerProfile.Coins.ToString();
		}
		private float StartUnlockAnimation(CharacterData character, bool isNew) {
			_audio.PauseMusic(true);
			_audio.PlayWinPrize();

			// Clears everything under the music-box parent, including the previous draw's
			// character, before placing the new one.
			foreach (Transform characterTransform in _musicBoxCharacterParent) {
				Destroy(characterTransform.gameObject);
			}

			GameObject characterPrefab = _gameData.PrefabForCharacter(character);
			_unlockedCharacterGo = Instantiate(characterPrefab);
			Character.ChangeColor(_unlockedCharacterGo, Character.CharacterColor.Default);

			Transform charTransform = _unlockedCharacterGo.transform;
			charTransform.SetParent(_musicBoxCharacterParent, false);
			// The character sits at scale 0.23, turned -90 degrees about Y, inside the music-box
			// parent.
			charTransform.localScale = new Vector3(0.23f, 0.23f, 0.23f);
			charTransform.localRotation = Quaternion.Euler(0, -90f, 0);

			_musicBoxAnimation.Play(ANIMATION_NAME);
			// The clip length in seconds becomes the wait for both coroutines.
			return _musicBoxAnimation[ANIMATION_NAME].length;
		}
		private IEnumerator ShowCharacterInfo(CharacterData character, float animLength, bool isNew) {
			yield return new WaitForSeconds(animLength);

			// A repeat draw reads ALREADY OWNED, a first draw NEW!.
			_newMessageText.text = isNew ? "NEW!" : "ALREADY OWNED";
			_characterNameText.text = character.Description;
			_characterNameText.gameObject.SetActive(true);
		}

		public void BackButtonHandler() { _screenStack.Pop(); }

		public void PlayButtonHandler() {
			// Uses the id from the last draw and starts gameplay the same way as the character
			// selection screen.
			_playerProfile.SelectedCharacterId = _unlockedCharacterId;

			_screenStack.PopUntil(Screens.Scene);
			_screenStack.Push(Screens.Gameplay);
		}

		public void BecameHidden() { _uiActivator.SetActive(HIDE_WHEN_BECAME_HIDDEN, false); }

		public void BecameVisible() {
			_uiActivator.SetActive(SHOW_WHEN_BECAME_VISIBLE, true);
			_uiActivator.SetActive(HIDE_WHEN_BECAME_VISIBLE, false);
		}
	}
}
