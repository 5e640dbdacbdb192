/*
 * Slides a logo and a ball between hidden and shown anchor positions along a curve, in about
 * 1/_speed seconds. Each object has its own coroutine handle, so the logo and ball move
 * independently. A new move for one object stops its running move and starts from where it
 * stopped. The object is activated before moving and deactivated at the end of a hide.
 */
using System.Collections;
using UnityEngine;

public class LogoAnimation : MonoBehaviour {

  [SerializeField]
  private AnimationCurve _curve;
  [SerializeField]
  private float _speed;

  [SerializeField]
  private Transform _logo;
  [SerializeField]
  private Transform _logoHidden;
  [SerializeField]
  private Transform _logoShown;
  [SerializeField]
  private Transform _ball;
  [SerializeField]
  private Transform _ballHidden;
  [SerializeField]
  private Transform _ballShown;

  private Coroutine _ballCoroutine;
  private Coroutine _logoCoroutine;

  public void ShowLogo() {
    if(_logoCoroutine != null) StopCoroutine(_logoCoroutine);
    _logoCoroutine = StartCoroutine(Move(_logo, _logoShown.position, false));
  }

  public void HideLogo() {
    if(_logoCoroutine != null) StopCoroutine(_logoCoroutine);
    _logoCoroutine = StartCoroutine(Move(_logo, _logoHidden.position, true));
  }

  public void ShowBall() {
    if(_ballCoroutine != null) StopCoroutine(_ballCoroutine);
    _ballCoroutine = StartCoroutine(Move(_ball, _ballShown.position, false));
  }

  public void HideBall() {
    if(_ballCoroutine != null) StopCoroutine(_ballCoroutine);
    _ballCoroutine = StartCoroutine(Move(_ball, _ballHidden.position, true));
  }

  private IEnumerator Move(Transform obj, Vector3 to, bool hide) {
    obj.gameObject.SetActive(true);

    Vector3 from = obj.position;
    float t = 0;
    while(t < 1) {
      obj.position = Vector3.Lerp(from, to, _curve.Evaluate(t));
      // With _speed 2 the move lasts about half a second; the curve gives the eased fraction of
      // the way at each step.
      t += Time.deltaTime * _speed;
      yield return null;
    }

    // The last step stops short of the target, so it is set exactly.
    obj.position = to;
    obj.gameObject.SetActive(!hide);
  }
}
