using UnityEngine;

namespace DiscoDave
{
	public static class AnimationHacks
	{

		// This dirty hack is necessary in order to display the proper
		// first frame of the animation not because the animation
		// keep playing between instantiations, but because Unity
		// states that: applying animations between two inactive frames
		// could result in a wrong state
		public static void Reset(Animation animation, string animName)
		{
			// Forces the pose at time 0 to be applied now; Play then Stop leaves the clip stopped
			// at that pose.
			animation[animName].time = 0f;
			animation.Sample();
			animation.Play();
			animation.Stop();
		}
	}
}
