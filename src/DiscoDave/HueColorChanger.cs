/*
 * Rotates a material's colour round the hue wheel at 0.1 per second, a full cycle every 10
 * seconds, at fixed saturation and value.
 */
using UnityEngine;

namespace DiscoDave {
  public class HueColorChanger : MonoBehaviour {
    [SerializeField]
    private float _hue;
    [SerializeField]
    private float _saturation;
    [SerializeField]
    private float _value;

    [SerializeField]
    private Material _mat;

    void Update() {
      _hue += Time.deltaTime * 0.1f;
      if(_hue > 1) _hue--;
      _mat.color = Color.HSVToRGB(_hue, _saturation, _value);
    }
  }
}
