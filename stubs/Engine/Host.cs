// Stand-in for the engine's player loop: the program (example/) and the tests drive the one static
// world through this class: start the scene, step frames, feed input, quit. Not a Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        private const double Epsilon = 1e-5;
        private static readonly object[] NoArgs = new object[0];

        // Everything alive, in creation order.
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Component> Components = new List<Component>();

        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<Invocation> _invokes = new List<Invocation>();
        private static readonly List<Object> _destroys = new List<Object>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static Dictionary<(long, long), (Collider, Collider)> _pairs = new Dictionary<(long, long), (Collider, Collider)>();

        internal static bool Started;
        internal static int FrameCount;
        internal static double Now;

        /// Game time of one frame (Time.deltaTime).
        public static float FrameTime { get; set; } = 1f / 60f;

        /// Debug.Log / LogWarning / LogError / LogException lines.
        public static readonly List<string> Logs = new List<string>();

        /// Application.OpenURL calls.
        public static readonly List<string> OpenedUrls = new List<string>();

        /// Set by Application.Quit.
        public static bool QuitRequested { get; set; }

        /// Awake then OnEnable for every component of every active object, in creation order.
        public static void StartScene()
        {
            if (Started)
            {
                return;
            }
            Started = true;
            foreach (GameObject go in Objects.ToArray())
            {
                foreach (Component c in go._components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        Refresh(mb);
                    }
                }
            }
        }

        /// One frame: input, triggers, Starts, UI events (uiEvent: a click, a pick, typed text, run
        /// as the event system does before the Updates), Updates, coroutines, Invokes, end of
        /// frame, Destroys.
        public static void Frame(Action uiEvent = null)
        {
            FrameCount++;
            Now += FrameTime;
            // Time.deltaTime is set to the same FrameTime every frame; in Unity it follows the
            // real time each frame took.
            Time.deltaTime = FrameTime;
            Input.Latch();

            CheckTriggers();

            Component[] components = Components.ToArray();
            foreach (Component c in components)
            {
                if (c is MonoBehaviour mb && mb._on && !mb._started)
                {
                    mb._started = true;
                    Send(mb, "Start");
                }
            }
            if (uiEvent != null)
            {
                try
                {
                    uiEvent();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            foreach (Component c in components)
            {
                if (c is MonoBehaviour mb && mb._on && mb._started)
                {
                    Send(mb, "Update");
                }
            }

            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (!co._done && co._lastFrame != FrameCount && Ready(co))
                {
                    Advance(co);
                }
            }

            foreach (Invocation inv in _invokes.ToArray())
            {
                if (inv.Due <= Now + Epsilon)
                {
                    _invokes.Remove(inv);
                    MethodInfo m = FindMethod(inv.Owner.GetType(), inv.Method, 0);
                    if (m is null)
                    {
                        Debug.LogError("Trying to Invoke method: " + inv.Owner.GetType().Name + "." + inv.Method + " couldn't be called.");
                    }
                    else
                    {
                        Call(inv.Owner, m, NoArgs);
                    }
                }
            }

            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (!co._done && co._wait is WaitForEndOfFrame)
                {
                    Advance(co);
                }
            }
            _coroutines.RemoveAll(co => co._done);

            while (_destroys.Count > 0)
            {
                Object[] pending = _destroys.ToArray();
                _destroys.Clear();
                foreach (Object o in pending)
                {
                    DestroyNow(o);
                }
            }
        }

        /// Frames until that much game time has passed.
        public static void RunFor(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        /// Screen pixels, origin bottom-left; seen by Input from the next frame on.
        public static void SetPointer(float x, float y, bool pressed)
        {
            Input.SetPointer(x, y, pressed);
        }

        /// Input.GetKeyDown(key) is true during the next frame only.
        public static void PressKey(KeyCode key)
        {
            Input.PressKey(key);
        }

        /// OnApplicationQuit on every scene component that has it, then PlayerPrefs.Save().
        public static void Quit()
        {
            foreach (Component c in Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb._destroyed && !IsAsset(mb._gameObject))
                {
                    Send(mb, "OnApplicationQuit");
                }
            }
            PlayerPrefs.Save();
        }

        /// OnApplicationPause(paused) on every component of the active objects.
        public static void Pause(bool paused)
        {
            foreach (Component c in Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb._destroyed && mb._gameObject.activeInHierarchy)
                {
                    Send(mb, "OnApplicationPause", paused);
                }
            }
        }

        /// Makes a root object (and its children) a prefab asset: out of the scene, only to be
        /// instantiated.
        public static void MakeAsset(GameObject go)
        {
            go._asset = true;
            Refresh(go);
        }

        // ---------------------------------------------------------------- life cycle

        internal static void Refresh(GameObject go)
        {
            if (!Started)
            {
                return;
            }
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Refresh(mb);
                }
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                Refresh(child._gameObject);
            }
        }

        /// Brings a component's Awake/OnEnable/OnDisable state in line with its object and enabled.
        internal static void Refresh(MonoBehaviour mb)
        {
            if (!Started || mb._destroyed)
            {
                return;
            }
            GameObject go = mb._gameObject;
            if (!mb._awoken && go.activeInHierarchy)
            {
                mb._awoken = true;
                Send(mb, "Awake");
            }
            bool live = !mb._destroyed && mb._enabled && go.activeInHierarchy;
            if (live && !mb._on)
            {
                mb._on = true;
                Send(mb, "OnEnable");
            }
            else if (!live && mb._on)
            {
                mb._on = false;
                Send(mb, "OnDisable");
            }
            if (!go.activeInHierarchy)
            {
                StopCoroutines(mb);
            }
        }

        /// Calls a message by name (private too) if the component's type has it; a message that
        /// returns an IEnumerator runs as a coroutine.
        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, args.Length);
            if (m is not null)
            {
                Call(mb, m, args);
            }
        }

        private static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                if (m.Invoke(mb, args) is IEnumerator routine)
                {
                    StartCoroutine(mb, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (!_methods.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; found is null && t is not null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public
                        | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length == argCount && !m.ContainsGenericParameters)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                _methods[key] = found;
            }
            return found;
        }

        internal static bool IsAsset(GameObject go)
        {
            for (Transform t = go.transform; t is not null; t = t._parent)
            {
                if (t._gameObject._asset)
                {
                    return true;
                }
            }
            return false;
        }

        internal static IEnumerable<T> FindAll<T>() where T : Object
        {
            foreach (GameObject go in Objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go._components)
                {
                    if (c is T found)
                    {
                        yield return found;
                    }
                }
            }
        }

        internal static int IndexOf<T>(List<T> list, T item) where T : class
        {
            return list.FindIndex(x => ReferenceEquals(x, item));
        }

        // ---------------------------------------------------------------- coroutines and invokes

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine is null)
            {
                return null;
            }
            if (!owner._gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in _coroutines)
            {
                if (ReferenceEquals(co._owner, owner))
                {
                    co._done = true;
                }
            }
        }

        private static bool Ready(Coroutine co)
        {
            switch (co._wait)
            {
                case WaitForSeconds _:
                    return co._resumeAt <= Now + Epsilon;
                case WaitForEndOfFrame _:
                    return false;
                case Coroutine inner:
                    return inner._done;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }

        private static void Advance(Coroutine co)
        {
            co._lastFrame = FrameCount;
            bool more;
            try
            {
                more = co._routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || co._done)
            {
                co._done = true;
                return;
            }
            object current = co._routine.Current;
            if (current is IEnumerator nested)
            {
                current = StartCoroutine(co._owner, nested);
            }
            if (current is WaitForSeconds wait)
            {
                co._resumeAt = Now + wait._seconds;
            }
            co._wait = current;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            _invokes.Add(new Invocation { Owner = owner, Method = method, Due = Now + delay });
        }

        private sealed class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Due;
        }

        // ---------------------------------------------------------------- destroy

        internal static void DestroyLater(Object obj)
        {
            if (obj is not null && !obj._destroyed && IndexOf(_destroys, obj) < 0)
            {
                _destroys.Add(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(go, tree);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g._components.ToArray())
                    {
                        Disable(c);
                    }
                }
                Transform parent = go.transform._parent;
                if (parent is not null)
                {
                    parent._children.RemoveAt(IndexOf(parent._children, go.transform));
                    go.transform._parent = null;
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g._components)
                    {
                        Forget(c);
                    }
                    g._destroyed = true;
                    Objects.RemoveAt(IndexOf(Objects, g));
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component component)
            {
                Disable(component);
                component._gameObject._components.RemoveAt(IndexOf(component._gameObject._components, component));
                Forget(component);
            }
            else
            {
                obj._destroyed = true;
            }
        }

        internal static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform._children)
            {
                Collect(child._gameObject, list);
            }
        }

        private static void Disable(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb._on)
                {
                    mb._on = false;
                    Send(mb, "OnDisable");
                }
                StopCoroutines(mb);
                _invokes.RemoveAll(inv => ReferenceEquals(inv.Owner, mb));
            }
        }

        private static void Forget(Component c)
        {
            c._destroyed = true;
            int i = IndexOf(Components, c);
            if (i >= 0)
            {
                Components.RemoveAt(i);
            }
        }

        // ---------------------------------------------------------------- physics

        /// Enabled colliders of active scene objects, in creation order.
        internal static List<Collider> LiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (Component c in Components)
            {
                if (c is Collider col && col._enabled && col._gameObject.activeInHierarchy)
                {
                    list.Add(col);
                }
            }
            return list;
        }

        private static void CheckTriggers()
        {
            if (!Started)
            {
                return;
            }
            List<Collider> live = LiveColliders();
            HashSet<long> liveIds = new HashSet<long>();
            live.ForEach(c => liveIds.Add(c._id));
            var now = new Dictionary<(long, long), (Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i];
                    Collider b = live[j];
                    if (!ReferenceEquals(a._gameObject, b._gameObject) && a.Overlaps(b))
                    {
                        now[(Math.Min(a._id, b._id), Math.Max(a._id, b._id))] = (a, b);
                    }
                }
            }
            var exits = new List<(Collider, Collider)>();
            foreach (var pair in _pairs)
            {
                if (!now.ContainsKey(pair.Key) && liveIds.Contains(pair.Key.Item1) && liveIds.Contains(pair.Key.Item2))
                {
                    exits.Add(pair.Value);
                }
            }
            var enters = new List<(Collider, Collider)>();
            foreach (var pair in now)
            {
                if (!_pairs.ContainsKey(pair.Key))
                {
                    enters.Add(pair.Value);
                }
            }
            _pairs = now;
            foreach (var (a, b) in exits)
            {
                SendTrigger(a, b, "OnTriggerExit");
                SendTrigger(b, a, "OnTriggerExit");
            }
            foreach (var (a, b) in enters)
            {
                SendTrigger(a, b, "OnTriggerEnter");
                SendTrigger(b, a, "OnTriggerEnter");
            }
        }

        // Every script of the object gets it, enabled or not (as in Unity).
        private static void SendTrigger(Collider to, Collider other, string message)
        {
            GameObject go = to._gameObject;
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb._destroyed)
                {
                    Send(mb, message, other);
                }
            }
        }
    }
}
