/*
 * Tutorial colours screen. When added it shows itself and, after 0.5 s of unscaled time, sends the
 * colour-timeout event to the tutorial. The wait runs on the shared Coroutines host, so it still
 * fires if the screen is hidden first.
 */
using System.Collections;
using UnityEngine;
using FENBENOR;
using Atlas;

namespace DiscoDave
{
	public class TutorialColorsScreen : MonoBehaviour, IScreen
	{
		[Dependency]
		ITutorial _tutorial;

		[Dependency]
		Coroutines _coroutines;

		public void Init()
		{
			IOC.InjectDependeciesInto(this);
		}

		public void AddedToStack(ScreenParams paramz)
		{
			BecameVisible();
			_coroutines.StartCoroutine(NotifyTutorialAfter(0.5f));
		}

		IEnumerator NotifyTutorialAfter(float delay)
		{
			float passed = 0f;
			while(passed < delay)
			{
				// Unscaled delta keeps the wait running even when the game's time scale is
				// changed.
				passed += Time.unscaledDeltaTime;
				yield return null;
			}

			_tutorial.Consume(TutorialEvents.TutorialColorTimeout);
		}

		public void RemovedFromStack()
		{
			BecameHidden();
		}

		public void BecameHidden()
		{
			gameObject.SetActive(false);
		}

		public void BecameVisible()
		{
			gameObject.SetActive(true);
		}
	}
}
