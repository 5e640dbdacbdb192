using UnityEngine;

namespace DiscoDave {
  public class Character : MonoBehaviour {
    const float BOUNCE_HEIGHT = 1f;
    const float SWING_ANGLE = 40f;

    /// <summary>
    /// The last four are the floor colours, in Board.Palette order.
    /// </summary>
    public enum CharacterColor {
      Default, Locked, Red, Yellow, Green, Blue
    }

    Transform _model;
    Transform[] _limbs;
    Quaternion[] _restRotations;

    public CharacterColor Color { get; private set; }

    /// <summary>
    /// Limbs are left arm, right arm, left leg, right leg; any may be null.
    /// </summary>
    public void Init(Transform model, Transform leftArm, Transform rightArm, Transform leftLeg, Transform rightLeg) {
      _model = model;
      _model.SetParent(transform, false);
      _limbs = new Transform[] { leftArm, rightArm, leftLeg, rightLeg };
      _restRotations = new Quaternion[_limbs.Length];
      for(int i = 0; i < _limbs.Length; i++) {
        if(_limbs[i] != null)
          _restRotations[i] = _limbs[i].localRotation;
      }
    }

    /// <summary>
    /// Phase 0 to 1 is one bounce: highest at 0.5, on the ground at 0 and 1. Each arm swings
    /// against the leg on its side.
    /// </summary>
    public void Bounce(float phase) {
      _model.localPosition = Vector3.up * BOUNCE_HEIGHT * Mathf.Sin(phase * Mathf.PI);
      float angle = SWING_ANGLE * Mathf.Sin(phase * 2 * Mathf.PI);
      for(int i = 0; i < _limbs.Length; i++) {
        if(_limbs[i] != null)
          _limbs[i].localRotation = _restRotations[i] * Quaternion.Euler(i == 0 || i == 3 ? angle : -angle, 0, 0);
      }
    }

    public void SetColor(CharacterColor color) {
      Color = color;
      ChangeColor(gameObject, color);
    }

    public static void ChangeColor(GameObject go, CharacterColor color) {
      UnityEngine.Color tint = UnityEngine.Color.white;
      if(color == CharacterColor.Locked)
        tint = new UnityEngine.Color(0.1f, 0.1f, 0.1f);
      else if(color != CharacterColor.Default)
        tint = Board.Palette[color - CharacterColor.Red];

      foreach(var renderer in go.GetComponentsInChildren<Renderer>(true)) {
        renderer.material.color = tint;
      }
    }
  }
}
