using UnityEngine;

public class RotateScript : MonoBehaviour {
  [SerializeField]
  float _speed = 50.0F;
  Transform _transform;

  void Awake() {
    _transform = GetComponent<Transform>();
  }

  // Update is called once per frame
  void Update () {
    // Spins about the local forward axis at the given degrees per second.
    _transform.Rotate(Vector3.forward, Time.deltaTime * _speed);
	}
}
