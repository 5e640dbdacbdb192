/*
 * Shown after a run: it reports the score to leaderboards, counts it up along a curve, then
 * reveals the best score and coins. Each BecameVisible rebuilds a banner stack of lottery,
 * free-gift, rewarded-ad and rate-us entries whose taps open screens or ads. BecameHidden clears
 * that stack. An interstitial is requested once the banner show animation has run. Buttons push
 * the character, shop and cheats screens, buy ad removal, or start a new game from the Scene
 * screen.
 */
using FENBENOR;

using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

namespace DiscoDave
{
	public class GameOverScreen : MonoBehaviour, FENBENOR.IScreen
	{
		[SerializeField] private Text _scoreText;
		[SerializeField] private Text _highscoreText;
		[SerializeField] private Text _highscoreLabel;
		[SerializeField] private Text _coinsText;
		[SerializeField] private Image _coinsIcon;

		[SerializeField] private float _scoreAnimationLength;
		[SerializeField] private AnimationCurve _scoreAnimationCurve;

		[SerializeField] private BannerStack _banners;

		[SerializeField] private Sprite _giftSprite;
		[SerializeField] private Sprite _adsSprite;
		[SerializeField] private Sprite _lotterySprite;

		[SerializeField] private GameObject _cheatsButton;

		[Atlas.Dependency] private PlayerProfile _playerProfile;
		[Atlas.Dependency] private GameData _gameData;
		[Atlas.Dependency] private CharacterUnlocker _characterUnlocker;

		[Atlas.Dependency] private FENBENOR.IAP.Shop _shop;
		[Atlas.Dependency] private FENBENOR.Leaderboards _leaderboards;
		[Atlas.Dependency] private FENBENOR.ScreenStack _screenStack;
		[Atlas.Dependency] private FENBENOR.IAds _ads;
		[Atlas.Dependency] private DiscoAudio _audio;
		[Atlas.Dependency] private FreeGifter _freeGifter;
		[Atlas.Dependency] private DiscoRateUs _rateUs;
		[Atlas.Dependency] private InterstitialAds _interstitialAds;
		[Atlas.Dependency] private RewardedVideos _rewardedVideos;

		public void Init() {
			IOC.InjectDependeciesInto(this);
		}

		/// <summary>
		/// Texts and coin display are blanked first so nothing from the last run shows before
		/// AnimateScore fills them in.
		/// </summary>
		public void AddedToStack(FENBENOR.ScreenParams paramz) {
			BecameVisible();
			_scoreText.text = String.Empty;
			_highscoreText.text = String.Empty;
			_highscoreLabel.text = String.Empty;
			_coinsText.enabled = false;
			_coinsIcon.enabled = false;

			// Read once and passed to the coroutine, so the animation uses the values from when
			// the screen opened.
			long score = _playerProfile.GetScore();
			long highscore = _playerProfile.GetHighscore();
			long coins = _playerProfile.Coins;

			_leaderboards.ReportScore(score);

			StartCoroutine(AnimateScore(score, highscore, coins));

			var actionBannersAnimTime = _banners.ShowBannersAnimDuration();
			// The interstitial waits exactly as long as the banners take to show.
			StartCoroutine(WaitThenShowInterstitial(actionBannersAnimTime));
		}

		private void AddLotteryBanner(BannerStack banners) {
			LoterryUnlockDetails details = _characterUnlocker.GetLotteryUnlockDetails();
			if (details.EnoughCoinsForUnlock) {
				banners.AddBanner("WIN A CHARACTER!", _lotterySprite, ShowUnlockScreen);
			} else {
				// Singular only for exactly one: 1 gives "1 MORE COIN FOR LOTTERY TICKET", 5 gives
				// "5 MORE COINS FOR LOTTERY TICKET".
				int diff = details.RequiredCoinsForNextUnlock;
				string coinsCount = diff > 1 ? "COINS" : "COIN";
				string msg = String.Format("{0} MORE {1} FOR LOTTERY TICKET", diff, coinsCount);
				banners.AddBanner(msg);
			}
		}

		private void AddFreeGiftBanner(BannerStack banners) {
			FreeGiftStatus status = _freeGifter.GetGiftStatus();

			if (status.Available) {
				banners.AddBanner("FREE GIFT", _giftSprite, ShowGiftScreen);
			} else {
				TimeSpan time = status.UntilAvailable;
				StringBuilder sb = new StringBuilder();

				// Zero parts are left out, and seconds appear only when there are no hours or
				// minutes. For example, 1h 0m 30s gives "1h UNTIL FREE GIFT", and 0h 0m 42s gives
				// "42s UNTIL FREE GIFT".
				sb = time.Hours > 0 ? sb.AppendFormat("{0}h ", time.Hours) : sb;
				sb = time.Minutes > 0 ? sb.AppendFormat("{0}m ", time.Minutes) : sb;
				sb = (sb.Length == 0) ? sb.AppendFormat("{0}s ", time.Seconds) : sb;

				sb.Append("UNTIL FREE GIFT");
				banners.AddBanner(sb.ToString());
			}
		}

		public void ChangeCheatsVisibility(bool status)
		{
			_cheatsButton.SetActive(status);
		}

		private void ShowUnlockScreen(StackableBanner banner) {
			_screenStack.Push(Screens.CharacterUnlock);
		}

		private void ShowGiftScreen(StackableBanner banner) {
			// The banner stays up after the gift is opened, so only a gift that is due opens the
			// screen.
			if (_freeGifter.GetGiftStatus().Available)
				_screenStack.Push(Screens.Gift);
		}

		public void RemovedFromStack() {
			BecameHidden();
		}

		public void PlayButtonHandler() {
			_screenStack.PopUntil(Screens.Scene);
			_screenStack.Push(Screens.Gameplay);
		}

		public void RemoveAdsHandler() {
			_shop.Purchase(IAPs.AdRemoval.Id);
		}

		public void LeaderboardsHandler() {
			_leaderboards.Display();
		}

		public void SelectCharacterButtonHandler() {
			_screenStack.Push(Screens.CharacterIAP);
		}

		public void ShopButtonHandler() {
			_screenStack.Push(Screens.Shop);
		}

		public void CheatsButtonHandler() {
			_screenStack.Push(Screens.Cheats);
		}

		private IEnumerator AnimateScore(long score, long highscore, long coins) {
			float t = 0f;
			while (t < _scoreAnimationLength) {
				// The curve maps the elapsed fraction to a share of the final score; with score
				// 200 and the curve at 0.5, 100 is shown. Text and tick change only when the
				// rounded value changes.
				float displayedScore = _scoreAnimationCurve.Evaluate(t / _scoreAnimationLength) * score;
				string newScore = displayedScore.ToString("F0");

				if (_scoreText.text != newScore) {
					// Tick pitch goes from 0.5 to 1.0 as the count nears the final score; a score of 0
					// is already there.
					_audio.PlayScoreTick(0.5f + 0.5f * (score > 0 ? displayedScore / score : 1f));
					_scoreText.text = newScore;
				}

				t += Time.deltaTime;
				yield return null;
			}

			// A score equal to the highscore counts as a new best.
			if (score >= highscore) {
				_audio.PlayHighScore();
				_scoreText.transform.DOShakeRotation(0.75f, 10.0f, 100, 90f);
				_highscoreLabel.transform.DOShakePosition(0.75f, 10.0f, 100, 90f, false);
			}

			_scoreText.transform.DOPunchScale(Vector3.one * 0.25f, 0.25f, 0, 0f);

			// The exact score is set after the loop, since the last curve sample can fall short of
			// it.
			_scoreText.text = score.ToString();
			// Example: score 50 with best 80 shows "BEST: " and 80; score 80 with best 80 shows
			// "NEW BEST!" and an empty best value.
			_highscoreText.text = score < highscore ? highscore.ToString() : String.Empty;
			_highscoreLabel.text = score < highscore ? "BEST: " : "NEW BEST!";

			_coinsText.text = coins.ToString();
			_coinsText.enabled = true;
			_coinsIcon.enabled = true;
		}

		public void BecameHidden() {
			_banners.Clear();
			gameObject.SetActive(false);
		}

		public void BecameVisible() {
			gameObject.SetActive(true);

			// Banners are added in this order on every call; the Clear in BecameHidden keeps them
			// from piling up across visits.
			AddLotteryBanner(_banners);
			AddFreeGiftBanner(_banners);
			AddWatchAdBanner(_banners);
			AddRateUs(_banners);

			_banners.ShowBanners(true);
			UpdateProfileInfo();
		}

		private void UpdateProfileInfo() {
			_coinsText.text = _playerProfile.Coins.ToString();
		}

		private IEnumerator WaitThenShowInterstitial(float duration) {
			yield return new WaitForSeconds(duration);
			_interstitialAds.ShowInterstitial();
		}

		private void AddRateUs(BannerStack banners) {
			// No banner unless CanRateUs allows it; the tap only calls HandleWantToRatedUs.
			if (!_rateUs.CanRateUs())
				return;

			Action<StackableBanner> action = (StackableBanner x) => {
				_rateUs.HandleWantToRatedUs();
			};

			banners.AddBanner("RATE US", "OK", action);
		}

		private void AddWatchAdBanner(BannerStack banners) {
			RewardedVideosStats stats = _rewardedVideos.Stats();
			if (!stats.VideoAvailable)
				return;

			// Tapping starts the video and marks it used for this turn; GameplayScreen sets it
			// available again at the next game over. OnAdWatched is the video's callback and opens
			// the reward screen.
			Action<StackableBanner> action = (StackableBanner x) => {
				_ads.ShowRewardedVideo(OnAdWatched);
				_rewardedVideos.AvailableThisTurn = false;
			};

			banners.AddBanner("WATCH AD", _adsSprite, action);
		}

		private void OnAdWatched() {
			_screenStack.Push(Screens.RewardedVideo);
		}
	}
}
