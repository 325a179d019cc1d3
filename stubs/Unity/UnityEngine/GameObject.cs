// Stand-in for Unity's GameObject: holds components and the active state; messages are called by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _asset;
        internal bool _keep;
        private readonly Transform _transform;

        public int layer;
        /// <summary>
        /// This field accepts any string, unlike Unity, whose tag setter throws for a tag not
        /// defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { Engine.AddRoot(this); }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            _asset = asset;
            _transform = new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => !_asset && ActiveChain();

        internal bool ActiveChain()
        {
            for (Transform t = _transform; t != null; t = t._parent)
                if (!t._gameObject._activeSelf) return false;
            return true;
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            Cloner.InitSerialized(c, type, 0);
            _components.Add(c);
            if (activeInHierarchy) Engine.Activate(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
                if (c is T t && !c._destroyed) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
                if (type.IsInstanceOfType(c) && !c._destroyed) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in _components)
                if (c.GetType().Name == type && !c._destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> res = new List<T>();
            GetComponents(res);
            return res.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in _components)
                if (c is T t && !c._destroyed) results.Add(t);
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> res = new List<Component>();
            foreach (Component c in _components)
                if (type.IsInstanceOfType(c) && !c._destroyed) res.Add(c);
            return res.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !ActiveChain()) return default;
            return Search<T>(_transform, includeInactive);
        }

        private static T Search<T>(Transform t, bool includeInactive)
        {
            T c = t._gameObject.GetComponent<T>();
            if (c != null) return c;
            foreach (Transform ch in t._children)
            {
                if (!includeInactive && !ch._gameObject._activeSelf) continue;
                c = Search<T>(ch, includeInactive);
                if (c != null) return c;
            }
            return default;
        }

        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> res = new List<Component>();
            if (includeInactive || ActiveChain()) Collect(_transform, type, includeInactive, res);
            return res.Count > 0 ? res[0] : null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> res = new List<T>();
            GetComponentsInChildren(includeInactive, res);
            return res.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            if (!includeInactive && !ActiveChain()) return;
            List<Component> all = new List<Component>();
            Collect(_transform, typeof(object), includeInactive, all);
            foreach (Component c in all)
                if (c is T t) results.Add(t);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> res = new List<Component>();
            if (includeInactive || ActiveChain()) Collect(_transform, type, includeInactive, res);
            return res.ToArray();
        }

        private static void Collect(Transform t, Type type, bool includeInactive, List<Component> res)
        {
            foreach (Component c in t._gameObject._components)
                if (type.IsInstanceOfType(c) && !c._destroyed) res.Add(c);
            foreach (Transform ch in t._children)
                if (includeInactive || ch._gameObject._activeSelf) Collect(ch, type, includeInactive, res);
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = _transform; t != null; t = t._parent)
            {
                if (!includeInactive && !t._gameObject.ActiveChain()) continue;
                T c = t._gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> res = new List<T>();
            for (Transform t = _transform; t != null; t = t._parent)
                if (includeInactive || t._gameObject.ActiveChain())
                    foreach (Component c in t._gameObject._components)
                        if (c is T x && !c._destroyed) res.Add(x);
            return res.ToArray();
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (Component c in _components.ToArray())
                if (c is MonoBehaviour mb && !mb._destroyed && Engine.Call(mb, methodName, value)) any = true;
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }

        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            // The options argument is ignored, and no error is logged when nothing receives the
            // message, unlike Unity, which logs one under RequireReceiver.
            foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>())
                if (!mb._destroyed) Engine.Call(mb, methodName, parameter);
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            foreach (Transform root in Engine.Roots())
            {
                if (!root._gameObject._activeSelf) continue;
                GameObject found = parts.Length == 1 ? FindByName(root, parts[0]) : root.name == parts[0] ? root.Find(string.Join("/", parts, 1, parts.Length - 1))?.gameObject : null;
                if (found != null && found.activeInHierarchy) return found;
            }
            return null;
        }

        private static GameObject FindByName(Transform t, string name)
        {
            if (t.name == name) return t._gameObject;
            foreach (Transform ch in t._children)
            {
                if (!ch._gameObject._activeSelf) continue;
                GameObject g = FindByName(ch, name);
                if (g != null) return g;
            }
            return null;
        }
    }
}
