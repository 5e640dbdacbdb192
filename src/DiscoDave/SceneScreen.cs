/*
 * Wraps a scene GameObject as a stack screen: showing activates it, hiding deactivates it, and
 * Init does nothing.
 */
using UnityEngine;
using FENBENOR;

namespace DiscoDave
{
	public class SceneScreen : IScreen
	{
		private GameObject _sceneParent;

		public SceneScreen(GameObject sceneParent)
		{
			_sceneParent = sceneParent;
		}

		public void Init()
		{}

		public void AddedToStack(ScreenParams paramz)
		{
			BecameVisible();
		}

		public void BecameVisible()
		{
			_sceneParent.SetActive(true);
		}

		public void RemovedFromStack()
		{
			BecameHidden();
		}

		public void BecameHidden()
		{
			_sceneParent.SetActive(false);
		}
	}	
}
