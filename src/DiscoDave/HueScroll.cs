/*
 * Scrolls a material texture's offset at a set speed each frame. Each axis wraps back by the span
 * from startingPoint to endPoint, and the initial offset is restored on quit.
 */
using UnityEngine;

namespace DiscoDave {
  public class HueScroll : MonoBehaviour {
    [SerializeField]
    Material _material;
    [SerializeField]
    Vector2 _offsetSpeed;
    Vector2 _offset;

    [SerializeField]
    Vector2 _initialOffset = Vector2.zero;
    [SerializeField]
    Vector2 startingPoint = new Vector2(0f, 0f);
    [SerializeField]
    Vector2 endPoint = new Vector2(1f, 1f);
    [SerializeField]
    string textureName = "_MainTex";

    void Awake() {
      _offset = _initialOffset;
      _material.SetTextureOffset(textureName, _offset);
    }

    void Update() {
      _offset += _offsetSpeed * Time.deltaTime;

      // With points (0,0) and (1,1), an x of 1.02 wraps to 0.02; an axis wraps only once it passes
      // endPoint.
      if(_offset.x > endPoint.x) {
        _offset.x -= (endPoint.x - startingPoint.x);
      }

      if(_offset.y > endPoint.y) {
        _offset.y -= (endPoint.y - startingPoint.y);
      }

      _material.SetTextureOffset(textureName, _offset);
    }

    void OnApplicationQuit() {
      _material.SetTextureOffset(textureName, _initialOffset);
    }
  }
}
