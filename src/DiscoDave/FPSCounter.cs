using UnityEngine;
using UnityEngine.UI;

namespace DiscoDave
{
	/// <summary>
	/// Frames per second in a Text, hidden until toggled. The Text must sit on another object than
	/// this one, because hiding it deactivates its object.
	/// </summary>
	public class FPSCounter : MonoBehaviour
	{
		[SerializeField]
		private Text _text;

		void Awake()
		{
			_text.gameObject.SetActive(false);
		}

		public void ToggleCounter()
		{
			_text.gameObject.SetActive(!_text.gameObject.activeSelf);
		}

		void Update()
		{
			if (_text.gameObject.activeSelf)
			{
				_text.text = string.Format("{0:F0} FPS", 1f / Time.unscaledDeltaTime);
			}
		}
	}
}
