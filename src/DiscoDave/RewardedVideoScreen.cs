/*
 * Rewarded-video payout screen. Being added immediately consumes the reward, credits the coins,
 * plays the gift animation and counts the coins up on screen. The continue button appears at the
 * end and pops the screen. Named object groups registered in Init are switched as the screen shows
 * and hides. The count-up runs on this MonoBehaviour, so hiding the screen stops it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using FENBENOR;
using Atlas;

namespace DiscoDave
{
	public class RewardedVideoScreen : MonoBehaviour, IScreen
	{ 
		const string ANIM_NAME = "Take 001";

		// Controls the behavior of this screen in a meaninful way, see BecameVisible(),  BecameHidden()
		private const string SHOW_WHEN_VISIBLE	= "show-when-visible";
		private const string HIDE_WHEN_VISIBLE 	= "hide-when-visible";
		private const string HIDE_WHEN_HIDDEN   = "hide-when-hidden";
		private const string TO_SHOW_AFTER_ANIMATION = "show-after-animation";

		[SerializeField]
		private Animation _giftAnimation;

		[SerializeField]
		private GameObject _giftPanel;

		[SerializeField]
		private Text _giftCoins;

		[SerializeField]
		private Text _profileCoins;

		[SerializeField]
		private Button _continueButton;

		[SerializeField]
		private AnimationCurve _coinsAnimCurve;

		[Dependency]
		private PlayerProfile _playerProfile;

		[Dependency]
		private ScreenStack _screenStack;

		[Dependency]
		private DiscoAudio _audio;

		[Dependency]
		private RewardedVideos _rewardedVideos;

		/// <summary>
		/// Created in Init, so Init must run before any visibility call.
		/// </summary>
		private GroupsActivator _uiActivator;
		
		public void Init()
		{
			IOC.InjectDependeciesInto(this);

			_uiActivator = new GroupsActivator();

			_uiActivator.AddGroup(SHOW_WHEN_VISIBLE, 
				  					  this.gameObject,
				  					  _giftPanel);

			_uiActivator.AddGroup(HIDE_WHEN_VISIBLE, 
			                      _giftCoins.gameObject);

			_uiActivator.AddGroup(HIDE_WHEN_HIDDEN, 
			                      gameObject, 
			                      _giftCoins.gameObject, 
			                      _giftPanel, 
			                      	_continueButton.gameObject);

			_uiActivator.AddGroup(TO_SHOW_AFTER_ANIMATION, 
				  					  _continueButton.gameObject);
		}

		public void AddedToStack(ScreenParams paramz)
		{
			BecameVisible();

			AnimationHacks.Reset(_giftAnimation, ANIM_NAME);

			// The label is set before the coins are credited, so it shows the old total until the
			// count-up ends.
			UpdateProfileCoins();

			var videosStatus = _rewardedVideos.Consume();

			_playerProfile.AddCoins(videosStatus.RewardedCoins);

			_giftAnimation.Play(ANIM_NAME);
			float animLength = _giftAnimation[ANIM_NAME].length;
			// Example: a 5 s animation starts the count at 2 s and shows continue about 2 s later.
			StartCoroutine(AnimCoinsThenCloseScreen(videosStatus.RewardedCoins, animLength * 0.4f, 2f));
		}

		private IEnumerator AnimCoinsThenCloseScreen(int coins, float wait, float duration)
		{
			yield return new WaitForSeconds(wait);
			
			_audio.PlayOpeningGift();

			_giftCoins.gameObject.SetActive(true);

			float elapsed = 0f;
			while(elapsed < duration)
			{
				// The curve is sampled from 0 up to just under 1 and scaled by the reward.
				float displayed = _coinsAnimCurve.Evaluate(elapsed / duration) * coins;
				
				string newCoins = displayed.ToString("F0");
				if(_giftCoins.text != newCoins)
				{
					_audio.PlayScoreTick(1f);
					_giftCoins.text = newCoins;
				}

				elapsed += Time.deltaTime;

				yield return null;
			}
			
			// Only after the count does the profile label update and continue become available.
			_audio.PlayCoinCollect();
			UpdateProfileCoins();
			_uiActivator.SetActive(TO_SHOW_AFTER_ANIMATION, true);
		}

		public void ContinueButtonHandler()
		{
			_screenStack.Pop();
		}

		public void RemovedFromStack()
		{
			BecameHidden();
		}

		private void UpdateProfileCoins()
		{
			_profileCoins.text = _playerProfile.Coins.ToString();
		}

		/// <summary>
		/// Hides the whole screen, including continue, so a later visit starts without it.
		/// </summary>
		public void BecameHidden()
		{
			_uiActivator.SetActive(HIDE_WHEN_HIDDEN, false);
		}

		public void BecameVisible()
		{
			_uiActivator.SetActive(SHOW_WHEN_VISIBLE, true);
			_uiActivator.SetActive(HIDE_WHEN_VISIBLE, false);
		}
	}
}
