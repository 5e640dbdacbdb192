/*
 * Drives the free-gift screen. Init injects services and registers named groups of UI objects, and
 * each phase of the screen flips whole groups on or off. Adding it shows the gift and buttons,
 * hides the results and rewinds the gift animation. Opening the gift credits the coins at once,
 * plays the animation, counts the coins up on screen, and then reveals the message and continue
 * button. All the timing comes from coroutines on this MonoBehaviour, so deactivating the screen
 * through BecameHidden stops any that are still pending.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using FENBENOR;
using Atlas;

namespace DiscoDave
{
	public class GiftScreen : MonoBehaviour, IScreen
	{
		const string ANIM_NAME = "Take 001";

		// Controls the behavior of this screen in a meaninful way, see BecameVisible(),  BecameHidden()
		private const string SHOW_WHEN_BECAME_VISIBLE		= "show-when-visible";
		private const string HIDE_WHEN_BECAME_VISIBLE 		= "hide-when-visible";
		private const string TO_HIDE_BEFORE_ANIMATION 		= "hide-before-animation";
		private const string TO_SHOW_AFTER_ANIMATION    	= "show-after-animation";
		private const string HIDE_WHEN_BECAME_HIDDEN     	= "hide-when-hidden";

		/// <summary>
		/// Init fills this; SetActive calls before Init would find no groups.
		/// </summary>
		private GroupsActivator _groupsActivator = new GroupsActivator();

		[SerializeField]
		private Text _profileCoins;

		[SerializeField]
		private Text _giftCoins;

		[SerializeField]
		private Text _messageText;

		[SerializeField]
		private Button _openGiftButton;

		[SerializeField]
		private Button _continueButton;

		[SerializeField]
		private Button _backButton;

		[SerializeField]
		private AnimationCurve _coinsAnimCurve;

		[SerializeField]
		private Animation _giftAnimation;

		[SerializeField]
		private GameObject _giftPanel;

		[Dependency]
		private ScreenStack _screenStack;

		[Dependency]
		private PlayerProfile _playerProfile;

		[Dependency]
		private FreeGifter _freeGifter;
	
		[Dependency]
		private DiscoAudio _audio;

		[Dependency]
		private Coroutines _coroutines;
		
		public void Init()
		{
			// Must run before any other method, since the groups capture the serialized references
			// here.
			IOC.InjectDependeciesInto(this);

			_groupsActivator.AddGroup(SHOW_WHEN_BECAME_VISIBLE, 
				  													this.gameObject,
				  													_giftPanel.gameObject, 
				  													_openGiftButton.gameObject,
				  													_backButton.gameObject);

			_groupsActivator.AddGroup(HIDE_WHEN_BECAME_VISIBLE, 
				  													_giftCoins.gameObject, 
				  													_messageText.gameObject, 
				  													_continueButton.gameObject);

			_groupsActivator.AddGroup(HIDE_WHEN_BECAME_HIDDEN, 
				  													gameObject, 
				  													_continueButton.gameObject, 
				  													_openGiftButton.gameObject, 
				  													_messageText.gameObject, 
				  													_giftCoins.gameObject, 
				  													_giftPanel.gameObject);
			
			_groupsActivator.AddGroup(TO_HIDE_BEFORE_ANIMATION, 
				  													_backButton.gameObject, 
				  													_openGiftButton.gameObject);

			_groupsActivator.AddGroup(TO_SHOW_AFTER_ANIMATION, 
				  													_continueButton.gameObject,
				  													_messageText.gameObject);
		}

		public void AddedToStack(ScreenParams paramz)
		{
			BecameVisible();

			AnimationHacks.Reset(_giftAnimation, ANIM_NAME);
		}

		public void RemovedFromStack()
		{
			BecameHidden();
		}

		public void OpenGiftButtonHandler()
		{
			// The back and open buttons are hidden at the end of this frame rather than inside the
			// click handler that is still running.
			ButtonHacks.ExecAtEndOfFrame(_coroutines, DisableUIDuringAnimation);

			FreeGiftStatus status = _freeGifter.ConsumeFreeGift();

			// The profile is credited before the count-up starts; the profile label only catches
			// up when AnimCoins finishes.
			_playerProfile.AddCoins(status.Coins);

			_giftAnimation.Play(ANIM_NAME);
			
			float animLength = _giftAnimation[ANIM_NAME].length;

			// Example: a 5 s animation starts the count at 2 s, lasting 2 s, and the continue UI
			// appears at 4 s, as the count ends.
			StartCoroutine(AnimCoins(status.Coins, animLength * 0.4f, 2f));
			StartCoroutine(EnableUIAfterAnimation(animLength * 0.4f + 2f));
		}

		private void DisableUIDuringAnimation()
		{
			_groupsActivator.SetActive(TO_HIDE_BEFORE_ANIMATION, false);
		}

		private IEnumerator AnimCoins(int coins, float wait, float duration)
		{
			yield return new WaitForSeconds(wait);
			
			_audio.PlayOpeningGift();

			_giftCoins.gameObject.SetActive(true);

			var elapsed = 0f;
			while(elapsed < duration)
			{
				// The curve is sampled in 0..1. The last frame stops short of 1, so the full count is
				// set after the loop.
				float displayed = _coinsAnimCurve.Evaluate(elapsed / duration) * coins;
				
				string newCoins = displayed.ToString("F0");
				// The tick sound plays only when the rounded number changes, so a small reward
				// ticks only a few times.
				if(_giftCoins.text != newCoins)
				{
					_audio.PlayScoreTick(1f);
					_giftCoins.text = newCoins;
				}

				elapsed += Time.deltaTime;

				yield return null;
			}

			_giftCoins.text = coins.ToString();
			// Refreshing the profile label here makes it jump to the new total only once the
			// count-up is done.
			_audio.PlayCoinCollect();
			UpdateProfileCoins();
		}

		private IEnumerator EnableUIAfterAnimation(float wait)
		{
			yield return new WaitForSeconds(wait);
			_groupsActivator.SetActive(TO_SHOW_AFTER_ANIMATION, true);
		}

		/// <summary>
		/// Also hides any result objects left from an earlier opening, so each visit starts
		/// unopened.
		/// </summary>
		public void BecameVisible()
		{
			_groupsActivator.SetActive(SHOW_WHEN_BECAME_VISIBLE, true);
			_groupsActivator.SetActive(HIDE_WHEN_BECAME_VISIBLE, false);

			UpdateProfileCoins();
		}

		private void UpdateProfileCoins()
		{
			_profileCoins.text = _playerProfile.Coins.ToString();
		}

		public void BecameHidden()
		{
			_groupsActivator.SetActive(HIDE_WHEN_BECAME_HIDDEN, false);
		}
		
		public void BackButtonHandler()
		{
			_screenStack.Pop();
		}
	}
}
