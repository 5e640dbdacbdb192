/*
 * Each frame sets a uniform scale of screen height times a factor, e.g. 1080 × 0.2 = 216.
 */
using UnityEngine;

namespace DiscoDave
{
	public class ScreenSizeScaler : MonoBehaviour
	{
		private Transform _transform;
		
		[SerializeField]
		private float _heightFactor = 0.2f;
		
		void Awake()
		{
			_transform = transform;
		}

		void Update()
		{
			float size = Screen.height*_heightFactor;
			_transform.localScale = new Vector3(size, size, size);
		}
	}
}
