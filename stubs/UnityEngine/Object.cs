// Stand-in of Unity's engine API (UnityEngine): the object model. A plain stand-in that lets the
// game's scripts run, not an engine; it draws nothing. Own code, written from the scripts' calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // Unity's null test: a destroyed object equals null and converts to false.
        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        // At the end of the frame.
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) EngineLoop.DestroyLater(obj);
        }
        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj)) obj.DestroyNow();
        }
        /// <summary>
        /// Empty here, while Unity keeps the target's root object from being destroyed when a new
        /// scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        internal virtual void DestroyNow() { destroyed = true; }
        // Copy of a non-scene object (material, texture); GameObject and Component copy a hierarchy.
        internal virtual Object CloneObject() { var copy = (Object)MemberwiseClone(); return copy; }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            Object copy = original.CloneObject();
            if (!(original is GameObject) && !(original is Component)) copy.name = original.name + "(Clone)";
            return copy;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in GameObject.all.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                found.AddRange(go.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        Transform _transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _transform = new Transform();
            Attach(_transform);
            all.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
        }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) HierarchyActiveChanged(activeInHierarchy);
        }

        internal void HierarchyActiveChanged(bool nowActive)
        {
            foreach (var c in components.ToArray())
            {
                var b = c as MonoBehaviour;
                if (b == null || b.destroyed) continue;
                if (nowActive) b.Activate();
                else b.Deactivate();
            }
            foreach (var child in _transform.children.ToArray())
                if (child.gameObject.active) child.gameObject.HierarchyActiveChanged(nowActive);
        }

        void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string className)
        {
            Type type = FindType(className);
            if (type == null)
            {
                Debug.LogError("AddComponent: no script class named '" + className + "'");
                return null;
            }
            return AddComponent(type);
        }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            if (c is MonoBehaviour b && activeInHierarchy) b.Activate();
            return c;
        }

        static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();
        internal static Type FindType(string className)
        {
            lock (typesByName)
            {
                if (typesByName.TryGetValue(className, out Type found)) return found;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    found = types.FirstOrDefault(t => t.Name == className && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
                    if (found != null) break;
                }
                if (found != null) typesByName[className] = found;
                return found;
            }
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }
        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }
        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(GetComponents<T>());
            foreach (var child in _transform.children.ToArray()) child.gameObject.Collect(list, includeInactive);
        }

        internal void RemoveComponent(Component c) { components.Remove(c); }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (var child in _transform.children.ToArray()) child.gameObject.DestroyNow();
            foreach (var c in components.ToArray()) if (c != _transform) c.DestroyNow();
            if (_transform.parent != null) _transform.parent.children.Remove(_transform);
            destroyed = _transform.destroyed = true;
            all.Remove(this);
        }

        internal override Object CloneObject()
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(this, map);
            foreach (var pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
            copy.name = name + "(Clone)";
            if (copy.activeInHierarchy) copy.HierarchyActiveChanged(true);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.active = source.active;
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            map[source._transform] = copy._transform;
            copy._transform.CopyLocal(source._transform);
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (var child in source._transform.children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy._transform.parent_ = copy._transform;
                copy._transform.children.Add(childCopy._transform);
            }
            return copy;
        }

        // Copies the script's own fields; references into the copied hierarchy point at the copies.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field is copied, private ones included, unless it is marked
                    // [NonSerialized]. Unity's Instantiate copies only serialized fields, so a
                    // private field without [SerializeField] starts at its default value in a
                    // Unity clone but keeps the original's value here.
                    if (f.IsNotSerialized) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
            if (from is Behaviour fb) ((Behaviour)to).enabledField = fb.enabledField;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
            if (value is Array arr && arr.GetType().GetElementType().IsSubclassOf(typeof(Object)))
            {
                var copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Any other value is returned as it is. An int[] or an instance of a plain
            // [Serializable] class therefore ends up shared by the original and the clone, whereas
            // Unity's serialization gives the clone its own copy.
            return value;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner == null ? null : owner.transform; } }
        public override string name { get { return owner == null ? null : owner.name; } set { if (owner != null) owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public Component GetComponent(string type) { return owner.GetComponent(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            // Destroying a Transform here destroys its whole GameObject, while Unity refuses to
            // destroy a Transform and logs an error instead.
            if (this is Transform) { owner.DestroyNow(); return; }
            if (this is MonoBehaviour b) b.Destroyed();
            destroyed = true;
            owner.RemoveComponent(this);
        }

        internal override Object CloneObject()
        {
            var go = (GameObject)owner.CloneObject();
            int index = owner.components.IndexOf(this);
            return go.components[index];
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy)
                    b.Send(value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return enabledField && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        // The messages Unity sends, looked up once per script class: only those the script defines.
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        /// <summary>
        /// Only these seven messages are looked up and sent. Unity also sends others, such as
        /// FixedUpdate, OnGUI and the collision and trigger messages, and scripts get none of those
        /// from this stub.
        /// </summary>
        static readonly string[] messageNames = { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnDisable", "OnDestroy" };

        internal MethodInfo Message(string message)
        {
            Dictionary<string, MethodInfo> table;
            lock (messages)
            {
                if (!messages.TryGetValue(GetType(), out table))
                {
                    table = new Dictionary<string, MethodInfo>();
                    foreach (var m in messageNames)
                    {
                        for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                        {
                            var mi = t.GetMethod(m, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                            if (mi != null) { table[m] = mi; break; }
                        }
                    }
                    messages[GetType()] = table;
                }
            }
            table.TryGetValue(message, out MethodInfo found);
            return found;
        }

        internal bool Defines(string message) { return Message(message) != null; }

        internal void Send(string message)
        {
            var mi = Message(message);
            if (mi == null) return;
            try
            {
                object result = mi.Invoke(this, null);
                // Any of these messages that returns an IEnumerator is run as a coroutine here,
                // including Awake and Update, whereas Unity allows that for Start but not for
                // Awake or Update.
                if (result is IEnumerator routine) StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal void Activate()
        {
            if (!awoken) { awoken = true; EngineLoop.behaviours.Add(this); Send("Awake"); }
            if (!destroyed && enabledField) Send("OnEnable");
        }

        internal void Deactivate()
        {
            if (enabledField) Send("OnDisable");
            StopAllCoroutines();
        }

        internal void Destroyed()
        {
            if (awoken && gameObject.activeInHierarchy && enabledField) Send("OnDisable");
            if (awoken) Send("OnDestroy");
            StopAllCoroutines();
            EngineLoop.behaviours.Remove(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var mi = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (mi == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)mi.Invoke(this, mi.GetParameters().Length == 0 ? null : new[] { value });
            return StartCoroutine(routine, methodName);
        }
        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (destroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return new Coroutine(this, routine, methodName) { done = true };
            }
            var co = new Coroutine(this, routine, methodName);
            coroutines.Add(co);
            co.Resume();
            return co;
        }
        public void StopCoroutine(string methodName)
        {
            foreach (var co in coroutines.Where(c => c.methodName == methodName).ToArray()) co.Stop();
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in coroutines.Where(c => c.routine == routine).ToArray()) co.Stop();
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopAllCoroutines()
        {
            foreach (var co in coroutines.ToArray()) co.Stop();
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        // World placement: the parent's scale and position, without rotation (nothing here draws).
        public Vector3 lossyScale
        {
            get { return parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale); }
        }
        public Vector3 position
        {
            get { return parent_ == null ? localPosition : parent_.TransformPoint(localPosition); }
            set { localPosition = parent_ == null ? value : parent_.InverseTransformPoint(value); }
        }
        /// <summary>
        /// Unlike Unity, this ignores the transform's own rotation. At position (1,0,0) with scale
        /// (2,2,2), local (1,0,0) maps to (1,0,0)+(2,0,0)=(3,0,0) whatever localRotation is, while
        /// Unity gives (1,2,0) for a 90 degree rotation about z.
        /// </summary>
        public Vector3 TransformPoint(Vector3 local) { return position + Vector3.Scale(lossyScale, local); }
        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 s = lossyScale, d = world - position;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }

        public Transform parent
        {
            get { return parent_; }
            set { SetParent(value, true); }
        }
        public void SetParent(Transform newParent) { SetParent(newParent, true); }
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parent_) return;
            Vector3 world = position, scale = lossyScale;
            bool was = gameObject.activeInHierarchy;
            if (parent_ != null) parent_.children.Remove(this);
            parent_ = newParent;
            if (parent_ != null) parent_.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
                Vector3 ps = parent_ == null ? Vector3.one : parent_.lossyScale;
                localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            if (was != gameObject.activeInHierarchy) gameObject.HierarchyActiveChanged(!was);
        }

        internal void CopyLocal(Transform from)
        {
            localPosition = from.localPosition;
            localScale = from.localScale;
            localRotation = from.localRotation;
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        // A name, or a path of names separated by '/'.
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (var part in name.Split('/'))
            {
                current = current.children.FirstOrDefault(c => !c.destroyed && c.name == part);
                if (current == null) return null;
            }
            return current;
        }
        public Transform FindChild(string name) { return Find(name); }
    }
}
