/*
 * Shows or hides this screen together with its swipe-hand panel; it needs no initialisation.
 */
using UnityEngine;
using FENBENOR;

namespace DiscoDave
{
	public class TutorialControlsScreen : MonoBehaviour, IScreen
	{	
		[SerializeField]
		private GameObject _swipeHandPanel;
		
		public void Init()
		{
		}

		public void AddedToStack(ScreenParams paramz)
		{
			BecameVisible();
		}

		public void BecameHidden()
		{
			gameObject.SetActive(false);
			_swipeHandPanel.SetActive(false);
		}

		public void BecameVisible()
		{
			gameObject.SetActive(true);
			_swipeHandPanel.SetActive(true);
		}

		public void RemovedFromStack()
		{
			BecameHidden();
		}
	}
}
