/*
 * Runs an action at the end of the current frame via a one-step coroutine on the given Coroutines
 * host.
 */
using UnityEngine;
using System.Collections;
using FENBENOR;

namespace DiscoDave
{
	public static class ButtonHacks
	{
		public static void ExecAtEndOfFrame(Coroutines coroutines, System.Action action)
		{
			coroutines.StartCoroutine(AtEndOfFrame(action));
		}

		private static IEnumerator AtEndOfFrame(System.Action action)
		{
			yield return new WaitForEndOfFrame();
			action();
		}
	}
}
