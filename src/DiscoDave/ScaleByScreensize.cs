/*
 * Scales the object once at start by screen height relative to 660 pixels, e.g. 1320 doubles it.
 */
using UnityEngine;

namespace DiscoDave
{
	public class ScaleByScreensize : MonoBehaviour 
	{
		private void Start()
		{
			var transform = GetComponent<Transform>();
			float factor = Screen.height/660f;
			transform.localScale = transform.localScale * factor;
		}
	}
}
