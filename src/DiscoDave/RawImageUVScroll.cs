/*
 * Scrolls a RawImage's texture by moving the uvRect origin at a constant speed each frame, keeping
 * the starting UV size.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DiscoDave
{
	[RequireComponent(typeof (RawImage))]
	public class RawImageUVScroll : MonoBehaviour 
	{
		[SerializeField]
		Vector2 _offsetSpeed;
		
		private Rect _initialRect;
		private Vector2 _offset;

		private RawImage _rawImage;
		
		void Awake()
		{
			_rawImage = GetComponent<RawImage>();
			_initialRect = _rawImage.uvRect;
		}

		void Update ()
		{	
			_offset += _offsetSpeed * Time.deltaTime;

			// Wraps the offset back into 0..1, one step per frame, e.g. 1.05 becomes 0.05.
			if(_offset.x > 1)
				_offset.x--;

			if(_offset.y > 1)
				_offset.y--;

			if(_offset.x < 0)
				_offset.x++;

			if(_offset.y < 0)
				_offset.y++;
				
			_rawImage.uvRect = new Rect(_offset.x,  _offset.y, _initialRect.width, _initialRect.height);
		}

	}
}
