/*
 * Main menu screen. It shows the logo while on the stack and fills the high score and coin labels
 * from the profile each time it becomes visible. Its buttons push other screens or call the shop
 * and leaderboards.
 */
using UnityEngine;
using UnityEngine.UI;
using FENBENOR;
using FENBENOR.IAP;
using Atlas;

namespace DiscoDave
{
	public class MainMenuScreen : MonoBehaviour, IScreen
	{
		[SerializeField]
		private LogoAnimation _logoAnimation;

		[SerializeField]
		private GameObject _statsBanner;

		[SerializeField]
		private Text _highScore;

		[SerializeField]
		private Text _coins;

		[SerializeField]
		private GameObject _buttonsParent;

		[Dependency]
		private PlayerProfile _playerProfile;

		[Dependency]
		private ScreenStack _screenStack;

		[Dependency]
		private Shop _shop;

		[Dependency]
		private Leaderboards _leaderboards;

		public void Init()
		{
			IOC.InjectDependeciesInto(this);
		}

		public void AddedToStack(ScreenParams paramz)
		{
			BecameVisible();
			_logoAnimation.ShowLogo();
		}

		public void RemovedFromStack()
		{
			BecameHidden();
			_logoAnimation.HideLogo();
		}

		public void BecameVisible()
		{
			gameObject.SetActive(true);

			_highScore.text = _playerProfile.GetHighscore().ToString();
			_coins.text = _playerProfile.Coins.ToString();

			// Before the tutorial has been played, the stats banner and all menu buttons stay
			// hidden.
			if (_playerProfile.PlayedTutorial == false)
			{
				_statsBanner.SetActive(false);
				_buttonsParent.SetActive(false);
			}
			else
			{
				_statsBanner.SetActive(true);
				_buttonsParent.SetActive(true);
			}
		}

		public void BecameHidden()
		{
			gameObject.SetActive(false);
		}

		public void PlayButtonHandler()
		{
			// The menu pops itself first, so its RemovedFromStack hides it and its logo before
			// gameplay is pushed.
			_screenStack.Pop();
			_screenStack.Push(Screens.Gameplay, default(ScreenParams));
		}

		public void LeaderboardsButtonHandler()
		{
			_leaderboards.Display();
		}

		public void RemoveAdsButtonHandler()
		{
			_shop.Purchase(IAPs.AdRemoval.Id);
		}

		public void CharactersButtonHandler()
		{
			// Pushed on top, so the menu stays on the stack beneath.
			_screenStack.Push(Screens.CharacterIAP, default(ScreenParams));
		}

		public void ShopButtonHandler()
		{
			_screenStack.Push(Screens.Shop, default(ScreenParams));
		}
	}
}
