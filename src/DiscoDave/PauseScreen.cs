/*
 * Pause screen. Being added pauses the gameplay screen. Resume starts a countdown on the shared
 * Coroutines host, and when the countdown ends it pops this screen and resumes gameplay.
 * CancelResuming stops a running countdown and restores the resume button.
 */
using UnityEngine;
using UnityEngine.UI;
using FENBENOR;
using Atlas;
using System.Collections;

namespace DiscoDave
{
	public class PauseScreen : MonoBehaviour, IScreen
	{
		[SerializeField]
		private Button _resumeButton;

		[SerializeField]
		private Text _countdownText;

		[Dependency]
		private Coroutines _coroutines;

		[Dependency]
		private ScreenStack _screenStack;

		[Dependency]
		private DiscoAudio _audio;
		
		/// <summary>
		/// Handle of the running countdown; CancelResuming uses it to stop it.
		/// </summary>
		private Coroutine _resumeCoroutine;

		public void Init()
		{
			IOC.InjectDependeciesInto(this);
		}

		private void ResumeGame()
		{
			_screenStack.Pop();

			// This screen is popped first, then gameplay is looked up and resumed.
			GameplayScreen gameplayScreen = _screenStack.Get(Screens.Gameplay) as GameplayScreen;
			gameplayScreen.ResumeGame();
		}

		public void ResumeButtonHandler()
		{
			// It runs on the shared host, not this object, so hiding the screen does not stop it;
			// only CancelResuming or completion does.
			_resumeCoroutine = _coroutines.StartCoroutine(ResumeCoroutine(3f));
		}

		public void RemovedFromStack()
		{
			BecameHidden();
		}

		public void AddedToStack(ScreenParams paramz)
		{
			BecameVisible();

			GameplayScreen gameplayScreen = _screenStack.Get(Screens.Gameplay) as GameplayScreen;
			gameplayScreen.PauseGame();
		}

		public void BecameVisible()
		{
			gameObject.SetActive(true);
			_resumeButton.gameObject.SetActive(true);
			_countdownText.gameObject.SetActive(false);
			// Clearing the handle makes CancelResuming a no-op until a new countdown starts.
			_resumeCoroutine = null;
		}

		public void BecameHidden()
		{
			gameObject.SetActive(false);
			_resumeButton.gameObject.SetActive(false);
			_countdownText.gameObject.SetActive(false);
		}

		IEnumerator ResumeCoroutine(float countdown)
		{
			_resumeButton.gameObject.SetActive(false);
			_countdownText.gameObject.SetActive(true);

			// Unscaled time keeps the countdown moving whatever Time.timeScale is.
			float currentTime = Time.unscaledTime; 
			float finalTime = currentTime + countdown;

			while (currentTime < finalTime)
			{
				var toTime = currentTime + 1f;
				int secondsLeft = Mathf.CeilToInt(finalTime - currentTime);

				_countdownText.text = secondsLeft == 0 ? string.Empty : secondsLeft.ToString();
				_audio.PlayScoreTick(1f);
				while (currentTime < toTime)
				{
					// The clock advances at twice real time, so each shown number lasts about half
					// a second: 3, 2, 1 over roughly 1.5 s.
					currentTime += Time.unscaledDeltaTime * 2f;
					yield return null;
				}
			}

			ResumeGame();
		}

		public void CancelResuming()
		{
			if (_resumeCoroutine != null)
			{
				_coroutines.StopCoroutine(_resumeCoroutine);
				BecameVisible();
			}	
		}
	}
}
