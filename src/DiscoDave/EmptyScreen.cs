/*
 * Screen with no content: it activates its GameObject when added or shown and deactivates it when
 * removed or hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DiscoDave
{
	public class EmptyScreen : MonoBehaviour, FENBENOR.IScreen
	{
		public void Init() { }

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
	}
}
