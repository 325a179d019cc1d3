// Stand-in for the Unity player loop: one RunFrame call runs one whole frame in virtual time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static float frameStep = 1f / 30;
        public static event Action onFrame;

        private static readonly List<GameObject> _roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<InvokeTimer> _invokes = new List<InvokeTimer>();
        private static readonly List<KeyValuePair<Object, float>> _toDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<(Type, string), (MethodInfo, MethodInfo)> _methods = new Dictionary<(Type, string), (MethodInfo, MethodInfo)>();

        private sealed class InvokeTimer
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
            public float rate;
        }

        public static void RunFrame()
        {
            // Every clock advances by the fixed frameStep, including realtimeSinceStartup and
            // unscaledTime, whereas Unity follows the wall clock. For example, with the default
            // 1/30 and timeScale 0.5, deltaTime is 1/60 and time gains 1/60 each frame.
            Time.unscaledDeltaTime = frameStep;
            Time.unscaledTime += frameStep;
            Time.realtimeSinceStartup += frameStep;
            Time.deltaTime = frameStep * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            try
            {
                onFrame?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            RunStarts();
            // Each frame sends only Update and LateUpdate. FixedUpdate, which Unity calls on its
            // fixed timestep, is never sent by this stub.
            CallAll("Update");
            RunInvokes();
            RunCoroutines(false);
            CallAll("LateUpdate");
            RunCoroutines(true);
            RunDestroys();
            _behaviours.RemoveAll(b => b._destroyed);
        }

        public static void Reset()
        {
            foreach (Transform t in Roots()) DestroyNow(t.gameObject);
            _roots.Clear();
            _behaviours.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _toDestroy.Clear();
            Resources.ClearCache();
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            // Random is seeded with zero, so every run after a Reset repeats the same sequence,
            // whereas a Unity player starts from a seed that differs between runs.
            Random.InitState(0);
        }

        public static void DestroyScene()
        {
            foreach (Transform t in Roots())
                if (!t._gameObject._keep) DestroyNow(t._gameObject);
        }

        internal static void AddRoot(GameObject go)
        {
            if (!go._asset) _roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) => _roots.Remove(go);

        internal static Transform[] Roots()
        {
            Transform[] res = new Transform[_roots.Count];
            for (int i = 0; i < res.Length; i++) res[i] = _roots[i].transform;
            return res;
        }

        private static bool Live(MonoBehaviour mb) => !mb._destroyed && mb._onEnabled;

        private static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in _behaviours.ToArray())
                    if (Live(mb) && !mb._started)
                    {
                        mb._started = true;
                        any = true;
                        if (Invoke(mb, "Start", null) is IEnumerator e) StartCoroutine(mb, e, null);
                    }
            }
        }

        private static void CallAll(string method)
        {
            foreach (MonoBehaviour mb in _behaviours.ToArray())
                if (Live(mb) && mb._started) Call(mb, method, null);
        }

        // Awake and OnEnable for the MonoBehaviours under t, the way Unity does when t becomes active.
        internal static void ActivateTree(Transform t)
        {
            GameObject go = t._gameObject;
            if (!go._activeSelf || go._destroyed) return;
            foreach (Component c in go._components.ToArray()) Activate(c);
            foreach (Transform ch in t._children.ToArray()) ActivateTree(ch);
        }

        internal static void Activate(Component c)
        {
            if (!(c is Behaviour b) || b._destroyed || !b._gameObject.activeInHierarchy) return;
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb != null && !mb._awoken)
            {
                mb._awoken = true;
                _behaviours.Add(mb);
                Call(mb, "Awake", null);
            }
            if (b._enabled && !b._onEnabled && !b._destroyed && b._gameObject.activeInHierarchy)
            {
                b._onEnabled = true;
                if (mb != null) Call(mb, "OnEnable", null);
                else b.OnEngineEnable();
            }
        }

        private static void DeactivateTree(Transform t, bool top)
        {
            GameObject go = t._gameObject;
            if (!top && !go._activeSelf) return;
            foreach (Component c in go._components.ToArray())
                if (c is Behaviour b)
                {
                    if (b is MonoBehaviour mb) StopCoroutines(mb, co => true);
                    Disable(b);
                }
            foreach (Transform ch in t._children.ToArray()) DeactivateTree(ch, false);
        }

        private static void Disable(Behaviour b)
        {
            if (!b._onEnabled) return;
            b._onEnabled = false;
            if (b is MonoBehaviour mb) Call(mb, "OnDisable", null);
            else b.OnEngineDisable();
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (nowActive) ActivateTree(go.transform);
            else DeactivateTree(go.transform, true);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b._enabled) Activate(b);
            else Disable(b);
        }

        // The methods named so (private ones too, most-derived first): one without and one with a parameter.
        private static (MethodInfo, MethodInfo) Find(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out (MethodInfo, MethodInfo) found)) return found;
            MethodInfo m0 = null, m1 = null;
            for (Type t = type; t != null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition)
                    {
                        int n = mi.GetParameters().Length;
                        if (n == 0 && m0 == null) m0 = mi;
                        else if (n == 1 && m1 == null) m1 = mi;
                    }
            return _methods[(type, name)] = (m0, m1);
        }

        // Calls a method by name as Unity sends a message; exceptions are logged as Unity does. False when there is no such method.
        internal static bool Call(object target, string name, object arg)
        {
            (MethodInfo m0, MethodInfo m1) = Find(target.GetType(), name);
            if (m0 == null && m1 == null) return false;
            Invoke(target, arg != null && m1 != null || m0 == null ? m1 : m0, arg);
            return true;
        }

        internal static object Invoke(object target, string name, object arg)
        {
            (MethodInfo m0, MethodInfo m1) = Find(target.GetType(), name);
            return m0 == null && m1 == null ? null : Invoke(target, arg != null && m1 != null || m0 == null ? m1 : m0, arg);
        }

        private static object Invoke(object target, MethodInfo m, object arg)
        {
            try
            {
                if (m.GetParameters().Length == 0) return m.Invoke(target, null);
                Type pt = m.GetParameters()[0].ParameterType;
                return m.Invoke(target, new[] { arg == null && pt.IsValueType ? Activator.CreateInstance(pt) : arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) return null;
            if (!owner || !owner._gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner?.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, method);
            _coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in _coroutines)
                if (co._owner == (object)owner && match(co)) co._done = true;
        }

        private static void Step(Coroutine co)
        {
            while (!co._done)
            {
                if (co._stack.Count == 0)
                {
                    co._done = true;
                    return;
                }
                IEnumerator top = co._stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co._done = true;
                    return;
                }
                if (co._done) return;
                if (!more)
                {
                    co._stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator inner && !(y is CustomYieldInstruction))
                {
                    co._stack.Push(inner);
                    continue;
                }
                co._wait = y;
                co._frame = Time.frameCount;
                if (y is WaitForSeconds w) co._resumeAt = Time.time + w._seconds;
                return;
            }
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co._wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= co._frame) return false;
            if (w is WaitForSeconds) return Time.time >= co._resumeAt;
            if (w is Coroutine c) return c._done;
            if (w is AsyncOperation a) return a.isDone;
            if (w is CustomYieldInstruction y) return !y.keepWaiting;
            return true;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (!co._done && co._owner._destroyed) co._done = true;
                if (!co._done && Ready(co, endOfFrame)) Step(co);
            }
            _coroutines.RemoveAll(co => co._done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            _invokes.Add(new InvokeTimer { owner = owner, method = method, at = Time.time + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            _invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return _invokes.Exists(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        private static void RunInvokes()
        {
            foreach (InvokeTimer i in _invokes.ToArray())
            {
                if (!_invokes.Contains(i)) continue;
                if (i.owner._destroyed)
                {
                    _invokes.Remove(i);
                    continue;
                }
                if (Time.time < i.at) continue;
                if (i.rate < 0f) _invokes.Remove(i);
                else i.at += Math.Max(i.rate, Time.deltaTime);
                if (!Call(i.owner, i.method, null)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
        }

        internal static void DestroyLater(Object obj, float delay)
        {
            if (obj) _toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void RunDestroys()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (KeyValuePair<Object, float> p in _toDestroy.ToArray())
                    if (p.Value <= Time.time)
                    {
                        _toDestroy.Remove(p);
                        DestroyNow(p.Key);
                        any = true;
                    }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                Transform t = go.transform;
                if (go.activeInHierarchy) DeactivateTree(t, true);
                DestroyTree(t);
                if (t._parent != null) t._parent._children.Remove(t);
                else _roots.Remove(go);
                t._parent = null;
            }
            else if (obj is Transform)
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c)
            {
                if (c is Behaviour b) Disable(b);
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, co => true);
                    if (mb._awoken) Call(mb, "OnDestroy", null);
                }
                c._destroyed = true;
                c._gameObject._components.Remove(c);
            }
            else obj._destroyed = true;
        }

        private static void DestroyTree(Transform t)
        {
            GameObject go = t._gameObject;
            foreach (Component c in go._components.ToArray())
                if (c is MonoBehaviour mb && mb._awoken && !mb._destroyed) Call(mb, "OnDestroy", null);
            foreach (Transform ch in t._children.ToArray()) DestroyTree(ch);
            foreach (Component c in go._components) c._destroyed = true;
            go._destroyed = true;
        }
    }
}
