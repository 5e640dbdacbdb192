using UnityEngine;

namespace DiscoDave
{
	/// <summary>
	/// Carousel item holding one character model.
	/// </summary>
	public class UICharacterWrapper : MonoBehaviour
	{
		private GameObject _character;

		public void Init(GameObject character)
		{
			_character = character;
			_character.transform.SetParent(transform, false);
		}

		/// <summary>
		/// Locked characters are shown in the locked colour instead of their own.
		/// </summary>
		public void SetAvailable(bool available)
		{
			Character.ChangeColor(_character, available ? Character.CharacterColor.Default : Character.CharacterColor.Locked);
		}
	}
}
