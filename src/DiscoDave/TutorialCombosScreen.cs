/*
 * Tutorial combos screen. When added it shows itself and, after 0.5 s of unscaled time, sends the
 * combo-timeout event. The wait runs on this object, so deactivating the screen first stops it and
 * the event is never sent.
 */
using System.Collections;
using UnityEngine;
using FENBENOR;
using Atlas;

namespace DiscoDave
{
	public class TutorialCombosScreen : MonoBehaviour, IScreen
	{
		[Dependency]
		ITutorial _tutorial;

		public void Init()
		{
			IOC.InjectDependeciesInto(this);
		}

		public void AddedToStack(ScreenParams paramz)
		{
			BecameVisible();
			StartCoroutine(NotifyTutorialAfter(0.5f));
		}

		IEnumerator NotifyTutorialAfter(float delay)
		{
			float passed = 0f;
			while(passed < delay)
			{
				passed += Time.unscaledDeltaTime;
				yield return null;
			}

			_tutorial.Consume(TutorialEvents.TutorialComboTimeout);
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
