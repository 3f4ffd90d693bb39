// Stand-in for UnityEngine.GameObject: a plain engine with no rendering, physics or sound; not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, isAsset, activeSelfFlag = true;
        string tagName = "Untagged";
        public Transform transform { get; internal set; }
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false) { foreach (var t in components) AddComponent(t); }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            transform = new Transform();
            Engine.Attach(this, transform);
            if (!asset) Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        /// <summary>
        /// Any string is taken as a tag here, with null turned into Untagged, and CompareTag and
        /// FindGameObjectsWithTag just find no match for an unknown tag. Unity logs or throws for a
        /// tag that is not defined in its tag list.
        /// </summary>
        public string tag { get => tagName; set => tagName = value ?? "Untagged"; }
        public bool CompareTag(string t) => tagName == t;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => !isAsset && !destroyed && activeSelfFlag && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            // A destroyed object is ignored here, while Unity throws MissingReferenceException.
            if (activeSelfFlag == value || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            Engine.HierarchyChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => Engine.AddComponent(this, type);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            // A missing engine component type is added blank and returned here, while Unity's
            // GetComponent gives null for it.
            return Engine.IsEngineType(type) && typeof(Component).IsAssignableFrom(type) && !destroyed ? Engine.AddBlank(this, type) : null;
        }
        public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();

        bool ActiveChain => activeSelfFlag && !destroyed && (transform.parentT == null || transform.parentT.gameObject.ActiveChain);
        IEnumerable<GameObject> Subtree(bool includeInactive)
        {
            if (!includeInactive && !ActiveChain) yield break;
            yield return this;
            foreach (var ch in transform.kids.ToArray())
                foreach (var g in ch.gameObject.Subtree(includeInactive)) yield return g;
        }
        internal IEnumerable<Component> Found(Type type, bool includeInactive, bool children)
        {
            var gos = children ? Subtree(includeInactive) : Ancestors(includeInactive);
            return gos.SelectMany(g => g.components.ToArray()).Where(c => !c.destroyed && type.IsInstanceOfType(c));
        }
        IEnumerable<GameObject> Ancestors(bool includeInactive)
        {
            for (var t = transform; t != null; t = t.parentT)
                if (includeInactive || t.gameObject.ActiveChain) yield return t.gameObject;
        }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => Found(type, includeInactive, true).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Found(typeof(T), includeInactive, true).Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Found(type, includeInactive, true).ToArray();
        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)Found(typeof(T), includeInactive, false).FirstOrDefault();

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.Contains('/'))
            {
                var parts = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0) return null;
                var starts = name.StartsWith("/") ? Engine.Roots() : Engine.objects.Where(g => !g.destroyed);
                foreach (var root in starts.Where(r => r.name == parts[0] && r.activeInHierarchy).ToArray())
                {
                    var t = root.transform;
                    for (int i = 1; i < parts.Length && t != null; i++) t = t.kids.FirstOrDefault(k => !k.destroyed && k.name == parts[i] && k.gameObject.activeInHierarchy);
                    if (t != null) return t.gameObject;
                }
                return null;
            }
            return Engine.objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);
        }
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => !g.destroyed && g.tagName == tag && g.activeInHierarchy).ToArray();
    }
}
