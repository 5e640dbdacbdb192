/*
 * Debug screen whose buttons grant a fixed 100 coins, unlock every character, toggle the FPS
 * counter or wipe saved data. It only shows and hides itself and pops back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DiscoDave
{
    public class CheatsScreen : MonoBehaviour, FENBENOR.IScreen
	{
		private const int CHEAT_COINS = 100;

		[Atlas.Dependency] private FENBENOR.ScreenStack _screenStack;
		[Atlas.Dependency] private PlayerProfile _playerProfile;
		[Atlas.Dependency] private CharacterUnlocker _characterUnlocker;
		[Atlas.Dependency] private FPSCounter _fpsCounter;

		public void Init() {
			IOC.InjectDependeciesInto(this);
		}

		public void AddedToStack(FENBENOR.ScreenParams paramz) {
			BecameVisible();
		}

		public void RemovedFromStack() {
			BecameHidden();
		}

		public void BecameHidden() {
			gameObject.SetActive(false);
		}

		public void BecameVisible() {
			gameObject.SetActive(true);
		}

		public void BackButtonHandler() { _screenStack.Pop(); }

		/// <summary>
		/// Deletes every PlayerPrefs key and reloads the active scene by build index, so the game
		/// restarts with no saved data.
		/// </summary>
		public void ResetData() {
			PlayerPrefs.DeleteAll();
			var sceneIndex = SceneManager.GetActiveScene().buildIndex;
			SceneManager.LoadScene(sceneIndex);
		}
		
		public void AddCoins() {
			_playerProfile.AddCoins(CHEAT_COINS);
		}

		public void UnlockCharacters() {
			_characterUnlocker.UnlockAllCharacters();
		}
		
		public void ActivateFPSCounter() {
			_fpsCounter.ToggleCounter();
		}
	}
}
