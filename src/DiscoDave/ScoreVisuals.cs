/*
 * Shows the score as a label that counts up one point per frame toward a target score. A rise of
 * more than one while the component is active adds one point at once. It also sends a "+N" copy of
 * the bonus label flying from the character's screen position to the score, and adds the rest only
 * when that label lands. CleanUp stops these flights and destroys their labels, so their points
 * are never added.
 */
using System.Collections;
using System.Collections.Generic;
using Atlas;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DiscoDave {
  [RequireComponent(typeof(RectTransform))]
  [RequireComponent(typeof(Text))]
  public class ScoreVisuals : MonoBehaviour {
    const float SPEED_BONUSTEXT = 3;
    const float TIME_SCORESCROLL = .5f;
    [SerializeField]
    AnimationCurve _bonusCurve;
    [SerializeField]
    Text _bonusText;

    [Atlas.Dependency]
    Game _game;

    long _score;
    float _displayedScore;

    Transform _t;
    RectTransform _rt;
    Text _scoreText;

    List<GameObject> _bonusObjects;

    public void CleanUp() {
      StopAllCoroutines();
      foreach(var bonusObject in _bonusObjects) {
        Destroy(bonusObject);
      }
      _bonusObjects.Clear();
    }

    public void UpdateUI(long oldScore, long newScore) {
      // A lower score is shown at once without counting, since Update only counts upward.
      if(newScore < oldScore) {
        _score = newScore;
        _displayedScore = newScore;
        _scoreText.text = newScore.ToString();
      } else if(isActiveAndEnabled && newScore - oldScore > 1) {
        // Example: a change from 10 to 15 adds 1 now and flies a +4 label that scales to 1.4 and
        // back. The score reaches 15 after about a second.
        _score ++;
        StartCoroutine(AnimateBonusCoroutine(newScore - oldScore - 1));
      } else {
        _score += newScore - oldScore;
      }
    }

    IEnumerator AnimateBonusCoroutine(long bonus) {

      var newBonus = Instantiate(_bonusText.gameObject);
      _bonusObjects.Add(newBonus);
      newBonus.transform.SetParent(_t, false);

      var charPos = _game.GetCharacterPosition();
      var screenPos = RectTransformUtility.WorldToScreenPoint(Camera.main, charPos);
      Vector2 anchoredPos;
      RectTransformUtility.ScreenPointToLocalPointInRectangle(_rt, screenPos, null, out anchoredPos);

      var newBonusRT = newBonus.GetComponent<RectTransform>();
      newBonusRT.anchoredPosition = anchoredPos;

      newBonusRT.DOScale((1 + 0.1f * Mathf.Clamp(bonus, 0, 7)) * Vector2.one, TIME_SCORESCROLL)
        .SetLoops(2, LoopType.Yoyo);
      newBonus.GetComponent<Text>().text = string.Format("+{0}", bonus);

      float t = 0;
      Vector2 fromPos = newBonusRT.anchoredPosition;
      Vector2 toPos = _rt.anchoredPosition;
      // x follows _bonusCurve while y moves linearly, which gives a curved path. t grows by
      // deltaTime, so the flight takes about one second.
      while(t < 1) {
        t += Time.deltaTime;
        newBonusRT.anchoredPosition = new Vector2(
          fromPos.x + (toPos.x - fromPos.x) * _bonusCurve.Evaluate(t),
          fromPos.y + (toPos.y - fromPos.y) * t
        );
        yield return null;
      }

      _bonusObjects.Remove(newBonusRT.gameObject);
      Destroy(newBonusRT.gameObject);
      _score += bonus;
    }

    void Awake() {
      this.Inject();
      _t = this.transform;
      _rt = GetComponent<RectTransform>();
      _scoreText = GetComponent<Text>();
      _bonusObjects = new List<GameObject>();
    }

    void Update() {
      if(_displayedScore < _score) {
        _displayedScore++;
        _scoreText.text = _displayedScore.ToString("F0");
      }
    }
  }

}
