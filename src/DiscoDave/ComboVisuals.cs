using UnityEngine;
using UnityEngine.UI;

namespace DiscoDave {
  [RequireComponent(typeof(Text))]
  public class ComboVisuals : MonoBehaviour {
    Text _comboText;

    void Awake() {
      _comboText = GetComponent<Text>();
      _comboText.enabled = false;
    }

    /// <summary>
    /// The text shows only from a combo of two.
    /// </summary>
    public void UpdateVisuals(int combo) {
      _comboText.text = string.Format("COMBO x{0}", combo);
      _comboText.enabled = combo >= 2;
    }
  }
}
