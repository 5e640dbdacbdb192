// Stand-in for the Unity engine's Transform and RectTransform (hierarchy and local/world placement).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps parent and child links with local position, rotation and scale, and derives world
    /// values by walking up the parent chain; SetParent can keep the world placement and re-runs
    /// activation when the object's active state in the hierarchy changes.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> _children = new List<Transform>();
        Vector3 _localPosition;
        Quaternion _localRotation = Quaternion.identity;
        Vector3 _localScale = Vector3.one;

        public Transform parent { get => _parent; set => SetParent(value, true); }

        public Transform GetChild(int index) => _children[index];

        /// <summary>
        /// Matches only a direct child's name; Unity also accepts paths such as "a/b".
        /// </summary>
        public Transform Find(string n) => _children.Find(c => c.name == n);

        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            var rot = rotation;
            var was = gameObject.activeInHierarchy;
            if (!ReferenceEquals(_parent, p))
            {
                _parent?._children.Remove(this);
                _parent = p;
                p?._children.Add(this);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p is null ? Vector3.one : p.lossyScale;
                _localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (was != gameObject.activeInHierarchy) gameObject.Propagate(!was);
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }

        public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }

        public Vector3 localScale { get => _localScale; set => _localScale = value; }

        public Vector3 position
        {
            get => _parent is null ? _localPosition : _parent.TransformPoint(_localPosition);
            set => _localPosition = _parent is null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent is null ? _localRotation : _parent.rotation * _localRotation;
            set => _localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 lossyScale => _parent is null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

        public Vector3 localEulerAngles => _localRotation.eulerAngles;

        public void Rotate(Vector3 axis, float angle) => _localRotation *= Quaternion.AngleAxis(angle, axis);

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
            return _parent is null ? local : _parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var q = Quaternion.Inverse(_localRotation) * ((_parent is null ? p : _parent.InverseTransformPoint(p)) - _localPosition);
            return new Vector3(Div(q.x, _localScale.x), Div(q.y, _localScale.y), Div(q.z, _localScale.z));
        }

        internal virtual void CopyLocal(Transform other)
        {
            _localPosition = other._localPosition;
            _localRotation = other._localRotation;
            _localScale = other._localScale;
        }
    }

    public class RectTransform : Transform
    {
        Vector2 _size = new Vector2(100f, 100f);

        public Rect rect => new Rect(-_size.x / 2f, -_size.y / 2f, _size.x, _size.y);

        public Vector2 anchoredPosition
        {
            // Equals the local position here, where Unity measures it from the anchors.
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        internal override void CopyLocal(Transform other)
        {
            base.CopyLocal(other);
            if (other is RectTransform r) _size = r._size;
        }
    }
}
