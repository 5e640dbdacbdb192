/*
 * Fades the _Color of a set of materials between a normal and a toned colour over a set time,
 * shaped by a curve. Starting a fade stops the running one. Each fade starts from the colours the
 * materials have at that moment, so reversing midway continues without a jump. Materials without a
 * _Color property are skipped. On quit every material is given the toned colour and a zero texture
 * offset.
 */
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DiscoDave {
  public class ToneChanger : MonoBehaviour {
    const string COLOR_ID = "_Color";

    [SerializeField]
    Material[] _materials;
    [SerializeField]
    Color _tonedColor;
    [SerializeField]
    Color _normalColor;
    [SerializeField]
    AnimationCurve _toneCurve;
    [SerializeField]
    float _toneTransitionTime;

    Coroutine _fadeToCoroutine;

    public void FadeOut() {
      if(_fadeToCoroutine != null)
        StopCoroutine(_fadeToCoroutine);
      _fadeToCoroutine = StartCoroutine(FadeTo(_normalColor));
    }

    public void FadeIn() {
      if(_fadeToCoroutine != null)
        StopCoroutine(_fadeToCoroutine);
      _fadeToCoroutine = StartCoroutine(FadeTo(_tonedColor));
    }

    void OnApplicationQuit() {
      for(int i = 0; i < _materials.Length; i++) {
        if(_materials[i].HasProperty(COLOR_ID)) {
          _materials[i].SetColor(COLOR_ID, _tonedColor);
        }
        _materials[i].mainTextureOffset = Vector2.zero;
      }
    }

    IEnumerator FadeTo(Color target) {

      Color[] fromColors = new Color[_materials.Length];

      for(int i = 0; i < _materials.Length; i++) {
        if(_materials[i].HasProperty(COLOR_ID)) {
          fromColors[i] = _materials[i].GetColor(COLOR_ID);
        }
      }

      float t = 0;
      while(t < 1) {
        // With a transition time of 0 and a non-zero frame time, the step is infinite, which
        // Clamp01 turns into 1, so the fade completes in one frame.
        t = Mathf.Clamp01(t + Time.deltaTime / _toneTransitionTime);

        for(int i = 0; i < _materials.Length; i++) {
          if(_materials[i].HasProperty(COLOR_ID)) {
            _materials[i].SetColor(COLOR_ID, Color.Lerp(fromColors[i], target, _toneCurve.Evaluate(t)));
          }
        }
        yield return null;
      }
    }

    public void AddMaterials(Material[] mats) {
      int start = _materials.Length;
      System.Array.Resize(ref _materials, start + mats.Length);
      for(int i = start; i < _materials.Length; i++) {
        _materials[i] = mats[i - start];
      }
    }

  }
}
