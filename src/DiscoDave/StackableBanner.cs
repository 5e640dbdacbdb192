using System;
using UnityEngine;
using UnityEngine.UI;

namespace DiscoDave
{
	/// <summary>
	/// A banner of BannerStack: a message with an optional button showing an icon or a short text.
	/// </summary>
	[RequireComponent(typeof (RectTransform))]
	public class StackableBanner : MonoBehaviour
	{
		[SerializeField]
		private Text _text;

		[SerializeField]
		private Button _button;

		[SerializeField]
		private Image _icon;

		[SerializeField]
		private Text _iconText;

		/// <summary>
		/// The button shows only with a callback; a given icon wins over iconText.
		/// </summary>
		public void SetParams(string text, Sprite icon, string iconText, Action<StackableBanner> callback)
		{
			_text.text = text;
			_button.gameObject.SetActive(callback != null);
			_icon.sprite = icon;
			_icon.gameObject.SetActive(icon != null);
			_iconText.text = iconText;
			_iconText.gameObject.SetActive(icon == null);
			_button.onClick.AddListener(() => callback(this));
		}
	}
}
