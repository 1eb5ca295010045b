// Stand-in for the game engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): only what the game's scripts and the example host use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public override string ToString() => name + " (" + GetType().FullName + ")";
        /// <summary>
        /// Here only the same instance is equal, even when a destroyed object is compared with
        /// null. The engine's Equals, like its ==, treats a destroyed object as equal to null.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        // A destroyed object equals null and tests false, as the engine's do.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Clone(original, position, rotation);

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (t <= 0 && obj is GameObject go) go.pendingDestroy = true;
            Engine.destroys.Add((obj, Engine.time + t));
        }
        public static void DestroyImmediate(Object obj) => Engine.Kill(obj);
        public static void DontDestroyOnLoad(Object target) => ((target as GameObject) ?? ((Component)target).gameObject).kept = true;

        // Copies the whole hierarchy and each component's fields; references into the copied
        // hierarchy point at the copies. The copy joins the scene and wakes at once.
        static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            var source = (original as GameObject) ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(source, null, map);
            foreach (var (from, to) in map)
                if (from is Component c && !(from is Transform)) CopyFields(c, (Component)to, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (!Engine.building) Engine.Wake(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer, activeSelf = source.activeSelf };
            if (parent) go.transform.parent = parent;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.euler = source.transform.euler;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components.Where(c => !(c is Transform)))
                map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in source.transform) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field is copied, private and unserialized ones too, and a
                    // list or other non-engine reference is shared with the original. The engine
                    // copies only serialized fields and gives the copy its own lists.
                    var value = f.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out var mapped)) value = mapped;
                    f.SetValue(to, value);
                }
            if (to is MonoBehaviour mb) mb.started = mb.awoken = false;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, pendingDestroy;
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Engine.roots.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);
        internal bool inWorld => transform.parent ? transform.parent.gameObject.inWorld : Engine.roots.Contains(this);

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = (T)Attach(new T());
            // As the engine's serializer does, a public list or array field starts empty, not null.
            foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (f.GetValue(c) == null && (f.FieldType.IsSZArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                    f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
            if (c is MonoBehaviour mb && !Engine.building && inWorld && activeInHierarchy) Engine.Wake(mb);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (value && !Engine.building && inWorld) Engine.Wake(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started, awoken;

        /// <summary>
        /// This returns nothing, where the engine returns a Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Call(this, methodName));
        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => ReferenceEquals(r.owner, this));
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));
    }

    /// <summary>Position, scale and rotation; a child's position follows its parent's.</summary>
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 euler;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                // Reparenting keeps localPosition, so the world position moves with the new
                // parent. The engine's parent setter keeps the world position instead.
                if (parentTransform) parentTransform.children.Remove(this); else Engine.roots.Remove(gameObject);
                parentTransform = value;
                if (value) value.children.Add(this); else Engine.roots.Add(gameObject);
            }
        }

        public Vector3 position
        {
            // The world position here is the parent's position plus localPosition. It ignores the
            // parents' rotation and scale, which the engine applies.
            get => parent ? parent.position + localPosition : localPosition;
            set => localPosition = parent ? value - parent.position : value;
        }

        public Vector3 lossyScale
        {
            get
            {
                var p = parent ? parent.lossyScale : new Vector3(1, 1, 1);
                return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            }
        }

        // The rotation is kept as Euler angles, each in 0 to 360.
        public Vector3 eulerAngles { get => euler; set => euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        public Quaternion rotation { get => new Quaternion { euler = euler }; set => eulerAngles = value.euler; }
        public void Rotate(Vector3 angles) => eulerAngles = euler + angles;
        static float Wrap(float a) => (a %= 360) < 0 ? a + 360 : a;

        public int childCount => children.Count;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }
}
