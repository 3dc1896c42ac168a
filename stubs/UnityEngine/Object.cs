// Stand-in for the Unity engine (Unity can't run here): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with Unity's "fake null", Instantiate's cloning and the messages sent to scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return a ? ReferenceEquals(a, b) : !b; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        /// <summary>
        /// Plain reference equality here; in Unity, Equals on a destroyed object compared with null
        /// gives true, as == does, but here it gives false.
        /// </summary>
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) Host.destroys.Add((obj, Time.time + t)); }

        public static T Instantiate<T>(T original) where T : Object { return Clone(original, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, copy => { copy.transform.position = position; copy.transform.rotation = rotation; });
        }

        // A copy of the object with its children and components, each component's fields wired to the copy.
        static T Clone<T>(T original, Action<GameObject> place) where T : Object
        {
            // An original that is neither a GameObject nor a Component, or is null, ends in a
            // NullReferenceException here, whereas Unity clones any Object and throws an
            // ArgumentException for null.
            GameObject root = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(root, map);
            copy.name = root.name + "(Clone)";
            copy.transform.parentTransform = null;
            foreach (Object o in map.Values)
                for (Type t = o.GetType(); o is Component && t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(o) is Object value && map.TryGetValue(value, out Object mapped))
                            f.SetValue(o, mapped);
            place?.Invoke(copy);
            copy.Refresh();
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject g, Dictionary<Object, Object> map)
        {
            var go = (GameObject)g.MemberwiseClone();
            go.asset = false;
            go.components = new List<Component>();
            map[g] = go;
            Host.objects.Add(go);
            foreach (Component c in g.components)
            {
                var k = (Component)c.MemberwiseClone();
                k.Cloned();
                map[c] = k;
                go.components.Add(k);
            }
            go.transform = (Transform)map[g.transform];
            foreach (Transform child in g.transform.children)
                go.transform.children.Add(CopyTree(child.gameObject, map).transform);
            return go;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelf = true, asset;
        public string tag = "Untagged";
        public Transform transform { get; internal set; }

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Host.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        internal bool activeInHierarchy
        {
            get { return activeSelf && (transform.parentTransform is null || transform.parentTransform.gameObject.activeInHierarchy); }
        }

        // Adding a RectTransform replaces the Transform, as in Unity (done before the object gets a parent or children).
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            if (c is Transform t)
            {
                t.localPosition = transform.localPosition;
                components.Remove(transform);
            }
            Attach(c);
            (c as MonoBehaviour)?.Refresh();
            return c;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            if (c is Transform t)
            {
                transform = t;
                components.Insert(0, t);
            }
            else
                components.Add(c);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t)
                    list.Add(t);
            return list.ToArray();
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            Refresh();
        }

        // Awake, OnEnable and OnDisable for this object and its children, as their activity now asks.
        internal void Refresh()
        {
            foreach (Component c in components.ToArray())
                (c as MonoBehaviour)?.Refresh();
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Refresh();
        }

        /// <summary>
        /// Matches the whole name only; Unity also reads a name holding '/' as a path through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) { return Host.objects.Find(g => g.name == name && g.activeInHierarchy); }
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws a
        /// UnityException.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return Host.objects.Find(g => g.tag == tag && g.activeInHierarchy); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

        internal virtual void Cloned() { }
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get { return on; }
            set { on = value; (this as MonoBehaviour)?.Refresh(); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started, live;

        /// <summary>
        /// Returns nothing here, unlike Unity, which returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { Host.Step(new Host.Routine { owner = this, body = routine }); }
        public void Invoke(string methodName, float time) { Host.invokes.Add((this, methodName, Time.time + time)); }

        internal override void Cloned() { awoken = started = live = false; }

        internal void Refresh()
        {
            if (!Host.loaded || gameObject.asset || destroyed)
                return;
            bool active = gameObject.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (live != (active && enabled))
            {
                live = !live;
                Send(live ? "OnEnable" : "OnDisable");
            }
        }

        // A message is a method of the script found by its name, private or public; an exception in it is shown and play goes on.
        internal void Send(string message, object argument = null)
        {
            var key = (GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }
    }

    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal float localAngle;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localScale = Vector3.one;

        internal override void Cloned() { children = new List<Transform>(); }

        internal Vector3 lossyScale
        {
            get
            {
                if (parentTransform is null)
                    return localScale;
                Vector3 s = parentTransform.lossyScale;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }

        float angle { get { return parentTransform is null ? localAngle : parentTransform.angle + localAngle; } }

        public Vector3 position
        {
            get
            {
                if (gameObject.destroyed)
                    throw new MissingReferenceException("The object of type 'Transform' has been destroyed.");
                return parentTransform is null ? localPosition : parentTransform.ToWorld(localPosition);
            }
            set { localPosition = parentTransform is null ? value : parentTransform.ToLocal(value); }
        }

        Vector3 ToWorld(Vector3 p)
        {
            Vector3 s = lossyScale;
            double a = angle * Math.PI / 180;
            float x = p.x * s.x, y = p.y * s.y;
            return position + new Vector3((float)(x * Math.Cos(a) - y * Math.Sin(a)), (float)(x * Math.Sin(a) + y * Math.Cos(a)), p.z * s.z);
        }

        Vector3 ToLocal(Vector3 w)
        {
            Vector3 s = lossyScale, d = w - position;
            double a = -angle * Math.PI / 180;
            float x = (float)(d.x * Math.Cos(a) - d.y * Math.Sin(a)), y = (float)(d.x * Math.Sin(a) + d.y * Math.Cos(a));
            return new Vector3(s.x == 0 ? 0 : x / s.x, s.y == 0 ? 0 : y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, angle); }
            // Only the z angle is kept, here and in the euler setters below; Unity keeps the full
            // 3D rotation.
            set { localAngle += value.eulerAngles.z - angle; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 localEulerAngles
        {
            get { return Quaternion.Euler(0, 0, localAngle).eulerAngles; }
            set { localAngle = value.z; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        // Keeps the world position and rotation, as Unity does.
        public void SetParent(Transform p)
        {
            Vector3 world = position;
            float a = angle;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            position = world;
            localAngle = a - (p is null ? 0 : p.angle);
        }

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here; Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }
        public int childCount { get { return children.Count; } }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Simply the local x and y here, with no anchors or pivot, whereas Unity measures it from
        /// the anchors.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }
}
