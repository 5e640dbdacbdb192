/*
 * Drives one light bulb and its rays from a single colour. SetColor writes the colour to the
 * bulb's emission and to every ray's tint, and hides the bulb only when the colour is fully
 * transparent black. SwitchState keeps the colour's RGB and sets alpha to 0, 0.3 or 1. Highlight
 * flashes near-white back to the current colour, and ResetBurst cuts a flash short and jumps to
 * its end colour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DiscoDave {
  public class SquareLight : MonoBehaviour {

    const string EMISSION_COLOR_ID = "_Emission";
    static Color BLACK_ALPHA = new Color(0, 0, 0, 0);

    public enum LightState {
      Unlit, HalfLit, FullyLit
    }

    [SerializeField]
    Renderer[] _rays;
    [SerializeField]
    AnimationCurve _burstCurve;

    Renderer _lightbulb;
    Color _color;
    Color _toColor = Color.black;
    Coroutine _highlight;

    void Awake() {
      _lightbulb = GetComponent<Renderer>();
    }

    public void SetColor(Color color) {
      _color = color;
      _lightbulb.material.SetColor(EMISSION_COLOR_ID, color);
      _lightbulb.enabled = color != BLACK_ALPHA;

      for(int i = 0; i < _rays.Length; i++) {
        _rays[i].material.SetColor("_TintColor", color);
      }
    }

    public void SwitchState(LightState state) {
      switch(state) {
        case LightState.Unlit: SetColor(new Color(_color.r, _color.g, _color.b, 0)); break;
        case LightState.HalfLit: SetColor(new Color(_color.r, _color.g, _color.b, 0.3f)); break;
        case LightState.FullyLit: SetColor(new Color(_color.r, _color.g, _color.b, 1)); break;
      }
    }

    public void Highlight() {
      // Restarting a highlight stops the running flash, so two flashes never write the colour at
      // once.
      if(_highlight != null) StopCoroutine(_highlight);
      _highlight = StartCoroutine(HighlightCoroutine());
    }

    IEnumerator HighlightCoroutine() {
      Color fromColor = new Color(1, 1, 1, 0.8f);
      _toColor = _color;
      float burstTime = 0.4f;

      float t = 0;
      while(t < 1) {
        // Unscaled time makes the 0.4 second flash run even when Time.timeScale is 0.
        t = Mathf.Clamp01(t + Time.unscaledDeltaTime / burstTime);
        SetColor(Color.Lerp(fromColor, _toColor, _burstCurve.Evaluate(t)));
        // The flash is only shown: the light keeps its own colour for a highlight that follows.
        _color = _toColor;
        yield return null;
      }
    }

    public void ResetBurst() {
      if(_highlight != null) StopCoroutine(_highlight);
      SetColor(_toColor);
    }

    public Material GetMaterial() {
      return _lightbulb.material;
    }
  }
}
