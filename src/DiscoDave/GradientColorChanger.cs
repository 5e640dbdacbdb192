/*
 * Cycles an Image's colour through a gradient, one full pass every 16 seconds. Each element starts
 * at a phase set by its height on screen, so stacked elements are out of step.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DiscoDave {
  [RequireComponent(typeof(Image))]
  public class GradientColorChanger : MonoBehaviour {
    const float FULL_TRANSITION_TIME = 16;
    const float ZOOM = 0.1f;

    [SerializeField]
    private Gradient _gradient;
    [SerializeField]
    private float _initialOffset;
    private float _offset;
    private Image _image;

    private void Awake() {
      _image = GetComponent<Image>();
    }

    private void OnEnable() {
      var pos = GetComponent<RectTransform>().position;
      var yScreen = RectTransformUtility.WorldToScreenPoint(null, pos).y;
      var percent = yScreen / Screen.height;

      // Height maps to at most 0.1 of the gradient: an element halfway up starts 0.05 past
      // _initialOffset.
      _offset = Mathf.Clamp01(percent) * ZOOM;

      _offset += _initialOffset;

      if(_offset > 1) _offset -= 1;
    }

    void Update() {
      _offset += Time.deltaTime / FULL_TRANSITION_TIME;
      if(_offset > 1) _offset -= 1;

      _image.color = _gradient.Evaluate(_offset);
    }
  }
}
