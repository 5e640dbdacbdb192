// Stand-in for the Unity engine's Object (fake null once destroyed, Instantiate, Destroy) and its field attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity-style object identity: each object gets a fresh id, and once it is flagged destroyed
    /// it compares equal to null. Destroy only queues the object for the engine. Instantiate hands
    /// off to Cloner, which first rebuilds a GameObject's whole hierarchy and then copies
    /// serialized fields, remapping any reference that points inside the copied tree.
    /// </summary>
    public class Object
    {
        static int _nextId;
        int _id = ++_nextId;
        string _name;
        internal bool _destroyed;

        public virtual string name { get => _name; set => _name = value; }

        public int GetInstanceID() => _id;

        internal void NewId() => _id = ++_nextId;

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (a is null) return b._destroyed;
            if (b is null) return a._destroyed;
            return false;
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && _destroyed;

        public override int GetHashCode() => _id;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent);

        public static void Destroy(Object obj)
        {
            if (!(obj is null) && !obj._destroyed) Engine._pendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject)._dontDestroy = true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] _types;

        public RequireComponent(Type requiredComponent) { _types = new[] { requiredComponent }; }
    }

#pragma warning disable SYSLIB0050 // the Serializable/NotSerialized flags are what Unity's serializer reads
    // Instantiate's copy: serialized fields copied, references into the copied hierarchy remapped,
    // serializable plain values deep-copied.
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly MethodInfo _memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Transform parent)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (go is null)
            {
                // An object outside any hierarchy has every instance field deep-copied, private
                // and non-serialized ones included, where Unity copies only serialized fields.
                var o = (Object)CopyFields(original, original.GetType(), map);
                o.NewId();
                o.name = original.name + "(Clone)";
                return o;
            }
            var pairs = new List<(Component, Component)>();
            var copy = Tree(go, map, pairs);
            foreach (var (a, b) in pairs) CopyComponent(a, b, map);
            copy.name = go.name + "(Clone)";
            if (!(parent is null)) copy.transform.SetParent(parent, false);
            if (copy.activeInHierarchy) copy.Propagate(true);
            return (Object)map[original];
        }

        static GameObject Tree(GameObject g, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var n = new GameObject(g.name, g.transform.GetType()) { tag = g.tag, _activeSelf = g._activeSelf };
            n.transform.CopyLocal(g.transform);
            map[g] = n;
            map[g.transform] = n.transform;
            foreach (var c in g._components)
            {
                if (c is Transform) continue;
                var k = n.Attach(c.GetType());
                map[c] = k;
                pairs.Add((c, k));
            }
            foreach (var child in g.transform._children)
            {
                var t = Tree(child.gameObject, map, pairs).transform;
                t._parent = n.transform;
                n.transform._children.Add(t);
            }
            return n;
        }

        static void CopyComponent(Component a, Component b, Dictionary<object, object> map)
        {
            if (a is Behaviour behaviour) ((Behaviour)b)._enabled = behaviour._enabled;
            for (var t = a.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Fields))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized
                        && TryClone(f.GetValue(a), map, out var v))
                    {
                        f.SetValue(b, v);
                    }
                }
            }
        }

        // False when Unity would not serialize the value (a plain class without [Serializable]).
        static bool TryClone(object v, Dictionary<object, object> map, out object r)
        {
            r = v;
            // A delegate keeps the same reference in the copy, while Unity does not serialize
            // delegates and leaves such a field at its initial value.
            if (v == null || v is string || v is Delegate) return true;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum) return true;
            if (!t.IsValueType && map.TryGetValue(v, out var mapped))
            {
                r = mapped;
                return true;
            }
            if (v is Object) return true;
            if (v is Array a && a.Rank == 1)
            {
                var n = (Array)a.Clone();
                map[v] = n;
                if (!t.GetElementType().IsPrimitive)
                {
                    for (var i = 0; i < n.Length; i++)
                    {
                        TryClone(a.GetValue(i), map, out var e);
                        n.SetValue(e, i);
                    }
                }
                r = n;
                return true;
            }
            if (!t.IsValueType && (t.Attributes & TypeAttributes.Serializable) == 0) return false;
            if (v is IList list && t.IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(t);
                map[v] = n;
                foreach (var e in list)
                {
                    TryClone(e, map, out var x);
                    n.Add(x);
                }
                r = n;
                return true;
            }
            r = CopyFields(v, t, map);
            return true;
        }

        static object CopyFields(object v, Type t, Dictionary<object, object> map)
        {
            var r = _memberwiseClone.Invoke(v, null);
            if (!t.IsValueType) map[v] = r;
            for (var b = t; b != null; b = b.BaseType)
            {
                foreach (var f in b.GetFields(Fields))
                {
                    TryClone(f.GetValue(r), map, out var x);
                    f.SetValue(r, x);
                }
            }
            return r;
        }
    }
}
