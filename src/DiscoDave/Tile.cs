/*
 * A floor tile in a grid. Initialize must run first: it parents the tile, stores its line and
 * column, and fetches the renderer's material that SetColor, SetTexture and the pulse write to.
 * SetColor records the colour and its index and tints the light rays, which start switched off.
 * Pulsate flashes the emission from white back to the stored colour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DiscoDave {
  public class Tile : MonoBehaviour {
    const string EMISSION_COLOR_ID = "_Emission";
    const float PULSATE_SPEED = 1.5f;

    [SerializeField]
    Transform _meshTransform;

    Material _material;
    Color _color;
    [SerializeField]
    Renderer[] _lightRays;

    public void SetColor(int newIndex, Color newColor) {
      _colorIndex = newIndex;
      _color = newColor;
      _material.SetColor(EMISSION_COLOR_ID, newColor);
      foreach(var lightRay in _lightRays) {
        // Only the RGB is replaced; each ray keeps its own tint alpha.
        lightRay.material.SetColor("_TintColor", new Color(newColor.r, newColor.g, newColor.b, lightRay.material.GetColor("_TintColor").a));
      }
    }

    public void SetLight(bool value) {
      foreach(var lightRay in _lightRays) {
        lightRay.enabled = value;
      }
    }

    public void SetTexture(Texture texture) {
      _material.mainTexture = texture;
    }

    public void Initialize(Transform parent, int line, int column, int colorIndex, Color color) {
      transform.parent = parent;
      _material = GetComponentInChildren<Renderer>().material;

      _line = line;
      _column = column;

      SetLight(false);
      SetColor(colorIndex, color);
    }

    public void Pulsate(AnimationCurve curve) {
      StartCoroutine(LightTileCoroutine(curve));
    }

    /// <summary>
    /// Flashes white and eases back to the tile's colour, in about two thirds of a second.
    /// </summary>
    IEnumerator LightTileCoroutine(AnimationCurve curve) {
      float t = 0;

      Color from = Color.white;
      Color to = _color;

      while(t < 1) {
        _material.SetColor(EMISSION_COLOR_ID, Color.Lerp(from, to, curve.Evaluate(t)));
        // t is advanced after the colour is set, so the loop never draws t = 1 and the final
        // colour is written after the loop.
        t = Mathf.Clamp01(t + Time.deltaTime * PULSATE_SPEED);
        yield return null;
      }

      // The pulse ends on the colour read when it began, which overrides a SetColor made during
      // the pulse.
      _material.SetColor(EMISSION_COLOR_ID, to);
    }

    int _line;
    public int Line {
      get { return _line; }
    }

    int _column;
    public int Column {
      get { return _column; }
    }

    int _colorIndex;
    public int ColorIndex {
      get { return _colorIndex; }
    }
  }
}
