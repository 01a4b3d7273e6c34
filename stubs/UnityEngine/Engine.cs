// Stands in for Unity's player loop. The host registers scenes and prefabs and calls Step once a frame; Engine
// keeps the live objects, runs Awake/Start/Update/FixedUpdate/LateUpdate/OnGUI, coroutines, Invoke, physics,
// deferred Destroy and scene loads in Unity's order, and clones objects for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        internal class SceneData
        {
            public string name;
            public int index;
            public Action build;
        }

        internal class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
            public float repeat;
        }

        public const float FrameTime = 1 / 60f;
        public static bool quit;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static readonly List<SceneData> loaded = new List<SceneData>();
        internal static readonly SceneData dontDestroyScene = new SceneData { name = "DontDestroyOnLoad", index = -1 };
        static readonly List<GameObject> assets = new List<GameObject>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        static readonly List<Action> pendingLoads = new List<Action>();
        static readonly List<MonoBehaviour> awakeQueue = new List<MonoBehaviour>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        static SceneData buildingScene;
        static int suspended, makingAssets;
        static long frame, fixedStep, endOfFrame;
        static double clock, fixedClock, realClock;

        // The host's side: scenes in build order, prefabs, frames.

        public static void AddScene(string name, Action build) =>
            scenes.Add(new SceneData { name = name, index = scenes.Count, build = build });

        public static T Prefab<T>(Func<T> build)
        {
            makingAssets++;
            try { return build(); }
            finally { makingAssets--; }
        }

        public static void Step()
        {
            frame++;
            // Each frame counts as exactly FrameTime of real time, so unscaled and scaled time
            // move in fixed steps; Unity measures the real time that passed between frames.
            Time.unscaledDeltaTime = FrameTime;
            realClock += FrameTime;
            Time.unscaledTime = (float)realClock;
            var delta = FrameTime * Time.timeScale;
            clock += delta;
            RunStarts();
            while (fixedClock + Time.fixedDeltaTime <= clock + 1e-6)
            {
                fixedStep++;
                fixedClock += Time.fixedDeltaTime;
                Time.fixedTime = Time.time = (float)fixedClock;
                Time.deltaTime = Time.fixedDeltaTime;
                Each(b => b.fixedUpdate);
                Physics2D.Simulate(Time.fixedDeltaTime);
                RunCoroutines(w => w is WaitForFixedUpdate);
            }
            Time.time = (float)clock;
            Time.deltaTime = delta;
            RunStarts();
            Each(b => b.update);
            RunCoroutines(w => !(w is WaitForFixedUpdate || w is WaitForEndOfFrame));
            RunInvokes();
            Each(b => b.lateUpdate);
            Each(b => b.onGUI);
            endOfFrame++;
            RunCoroutines(w => w is WaitForEndOfFrame);
            // Playback time moves by one frame of unscaled time whatever the source's pitch; in
            // Unity a higher pitch plays the clip faster.
            foreach (var source in Object.FindObjectsOfType<AudioSource>())
                source.Advance(FrameTime);
            FlushDestroys();
            while (pendingLoads.Count > 0)
            {
                var load = pendingLoads[0];
                pendingLoads.RemoveAt(0);
                load();
            }
            Input.EndFrame();
        }

        public static void Reset()
        {
            foreach (var go in objects.Concat(assets).ToList())
                DestroyNow(go);
            objects.Clear();
            assets.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            scenes.Clear();
            loaded.Clear();
            pendingDestroys.Clear();
            pendingLoads.Clear();
            awakeQueue.Clear();
            Resources.registered.Clear();
            Physics2D.contacts.Clear();
            clock = fixedClock = realClock = 0;
            Time.time = Time.fixedTime = Time.unscaledTime = 0;
            Time.timeScale = 1;
            Input.Reset();
            quit = false;
        }

        // Objects and components.

        internal static void Register(GameObject go)
        {
            if (makingAssets > 0)
            {
                go.asset = true;
                assets.Add(go);
                return;
            }
            go.scene = buildingScene ?? loaded.FirstOrDefault();
            objects.Add(go);
        }

        internal static GameObject GameObjectOf(Object o) => o as GameObject ?? ((Component)o).gameObject;

        internal static void Attach(GameObject go, Component component)
        {
            component.gameObject = go;
            go.components.Add(component);
            if (!(component is MonoBehaviour behaviour) || go.asset)
                return;
            behaviours.Add(behaviour);
            if (buildingScene != null || suspended > 0)
                awakeQueue.Add(behaviour);
            else if (go.activeInHierarchy)
                Awake(behaviour);
        }

        static void Awake(MonoBehaviour b)
        {
            if (b.awoken)
                return;
            b.awoken = true;
            b.update = Bind(b, "Update");
            b.fixedUpdate = Bind(b, "FixedUpdate");
            b.lateUpdate = Bind(b, "LateUpdate");
            b.onGUI = Bind(b, "OnGUI");
            Send(b, "Awake");
        }

        static Action Bind(MonoBehaviour b, string name)
        {
            var m = Method(b.GetType(), name);
            return m == null ? null : (Action)m.CreateDelegate(typeof(Action), b);
        }

        internal static MethodInfo Method(Type type, string name, Type argument = null)
        {
            var key = type.FullName + "." + name + "(" + argument?.FullName;
            if (methods.TryGetValue(key, out var found))
                return found;
            // When an argument is passed, only a one-parameter method matches, so a message
            // declared without its parameter is not called; Unity also calls such parameterless
            // forms, for example OnCollisionEnter2D().
            for (var t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && (argument == null
                        ? m.GetParameters().Length == 0
                        : m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(argument)));
            return methods[key] = found;
        }

        internal static void Send(MonoBehaviour b, string name, object arg = null)
        {
            var m = Method(b.GetType(), name, arg?.GetType());
            if (m != null)
                Try(() => m.Invoke(b, arg == null ? null : new[] { arg }));
        }

        internal static void SendToObject(GameObject go, string name, object arg)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                if (b.alive)
                    Send(b, name, arg);
        }

        static void Try(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                Debug.LogException(e);
            }
        }

        internal static void ActiveChanged(GameObject go)
        {
            if (buildingScene != null || suspended > 0)
                return;
            // Activation sends only Awake here and deactivation only stops coroutines; Unity also
            // sends OnEnable and OnDisable.
            if (go.activeInHierarchy)
            {
                foreach (var b in go.GetComponentsInChildren<MonoBehaviour>())
                    Awake(b);
            }
            else
                StopCoroutines(c => !c.owner.gameObject.activeInHierarchy);
        }

        static void RunStarts()
        {
            while (true)
            {
                var due = behaviours.Where(b => b.awoken && !b.started && b.alive && b.enabled && b.gameObject.activeInHierarchy).ToList();
                if (due.Count == 0)
                    return;
                foreach (var b in due)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
        }

        static void Each(Func<MonoBehaviour, Action> message)
        {
            foreach (var b in behaviours.ToList())
            {
                var call = message(b);
                if (call != null && b.started && b.alive && b.enabled && b.gameObject.activeInHierarchy)
                    Try(call);
            }
        }

        // Instantiate: the copy gets new components with the serialized fields copied, and references to objects
        // inside the copied hierarchy point at their copies.

        internal static T Clone<T>(T original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var source = GameObjectOf(original);
            var copy = CloneObject(source, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
            copy.name = source.name + "(Clone)";
            if (parent != null)
                copy.transform.SetParent(parent, worldPositionStays);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            var woken = awakeQueue.Where(b => b.gameObject.transform.root == copy.transform.root).ToList();
            awakeQueue.RemoveAll(woken.Contains);
            foreach (var b in woken)
                if (b.gameObject.activeInHierarchy)
                    Awake(b);
            return (T)map[original];
        }

        static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
        {
            suspended++;
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeFlag = source.activeFlag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            CopyFields(source.transform, copy.transform, source.transform.GetType(), map);
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                if (component is Behaviour behaviour)
                    ((Behaviour)clone).enabled = behaviour.enabled;
                map[component] = clone;
                Attach(copy, clone);
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CloneObject(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            suspended--;
            return copy;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (var t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.Name == "parentTransform" || field.Name == "children" || field.IsInitOnly && !engineType || field.IsDefined(typeof(NonSerializedAttribute)))
                        continue;
                    if (!engineType && !field.IsPublic && !field.IsDefined(typeof(SerializeField)))
                        continue;
                    if (CopyValue(field.GetValue(from), field.FieldType, map, out var value))
                        field.SetValue(to, value);
                }
            }
        }

        static bool CopyValue(object value, Type type, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            if (value == null || typeof(Delegate).IsAssignableFrom(type))
                return !typeof(Delegate).IsAssignableFrom(type);
            if (value is Object o)
            {
                copy = map.TryGetValue(o, out var mapped) ? mapped : o;
                return true;
            }
            if (type.IsValueType || value is string)
                return true;
            if (value is UnityEvent unityEvent)
            {
                var events = (UnityEvent)Activator.CreateInstance(value.GetType(), true);
                // Every listener is carried over, including those added with AddListener at
                // runtime, with targets inside the copy remapped; Unity's Instantiate copies only
                // persistent listeners.
                foreach (var call in unityEvent.calls)
                    events.AddListener(call.Target is Object target && map.TryGetValue(target, out var newTarget)
                        ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), newTarget, call.Method)
                        : call);
                copy = events;
                return true;
            }
            if (value is Array array)
            {
                var elementType = type.GetElementType();
                var result = Array.CreateInstance(elementType, array.Length);
                for (int i = 0; i < array.Length; i++)
                    if (CopyValue(array.GetValue(i), elementType, map, out var element))
                        result.SetValue(element, i);
                copy = result;
                return true;
            }
            // Any generic list type is rebuilt item by item; Unity's serializer copies only
            // List<T> and arrays, leaving other collections at their constructed value.
            if (value is IList list && type.IsGenericType)
            {
                var elementType = type.GetGenericArguments()[0];
                var result = (IList)Activator.CreateInstance(type);
                foreach (var item in list)
                    if (CopyValue(item, elementType, map, out var element))
                        result.Add(element);
                copy = result;
                return true;
            }
            if (value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, value.GetType(), map);
                return true;
            }
            return false;
        }

        // Destroy takes effect at the end of the frame, or once t seconds of game time have passed.

        internal static void Destroy(Object obj, float t)
        {
            if (!(obj is null))
                pendingDestroys.Add(new KeyValuePair<Object, double>(obj, clock + t));
        }

        static void FlushDestroys()
        {
            var due = pendingDestroys.Where(p => p.Value <= clock + 1e-6).ToList();
            pendingDestroys.RemoveAll(due.Contains);
            foreach (var pair in due)
                DestroyNow(pair.Key);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                var all = go.GetComponentsInChildren<Component>(true);
                // Only OnDestroy is sent; Unity first sends OnDisable to enabled behaviours on
                // active objects.
                foreach (var b in all.OfType<MonoBehaviour>().Where(b => b.awoken))
                    Send(b, "OnDestroy");
                foreach (var t in go.GetComponentsInChildren<Transform>(true))
                {
                    foreach (var c in t.gameObject.components)
                        c.destroyed = true;
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                go.transform.parentTransform?.children.Remove(go.transform);
                behaviours.RemoveAll(b => b.destroyed);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour b && b.awoken)
                    Send(b, "OnDestroy");
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                behaviours.Remove(component as MonoBehaviour);
            }
            else
                obj.destroyed = true;
        }

        // Coroutines run to their first yield at once; each then waits for what it yielded.

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { owner = owner };
            coroutine.stack.Push(routine);
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(which).ToList())
                c.done = true;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved = false;
                Try(() => moved = top.MoveNext());
                if (!moved)
                {
                    c.stack.Pop();
                    c.done = c.stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.wait = top.Current;
                c.stamp = c.wait is WaitForFixedUpdate ? fixedStep : c.wait is WaitForEndOfFrame ? endOfFrame : frame;
                c.resumeAt = c.wait is WaitForSeconds s ? clock + s.seconds
                    : c.wait is WaitForSecondsRealtime r ? realClock + r.seconds : 0;
                return;
            }
        }

        static void RunCoroutines(Func<object, bool> phase)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || !c.owner.alive || !phase(c.wait))
                    continue;
                bool due = c.wait is WaitForFixedUpdate ? fixedStep > c.stamp
                    : c.wait is WaitForEndOfFrame ? endOfFrame > c.stamp
                    : c.wait is WaitForSeconds ? frame > c.stamp && clock + 1e-6 >= c.resumeAt
                    : c.wait is WaitForSecondsRealtime ? frame > c.stamp && realClock + 1e-6 >= c.resumeAt
                    : c.wait is Coroutine other ? other.done
                    : frame > c.stamp;
                if (due)
                    Advance(c);
            }
            coroutines.RemoveAll(c => c.done || !c.owner.alive);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat) =>
            invokes.Add(new InvokeEntry { owner = owner, method = method, at = clock + time, repeat = repeat });

        static void RunInvokes()
        {
            foreach (var entry in invokes.ToList())
            {
                while (invokes.Contains(entry) && entry.at <= clock + 1e-6)
                {
                    if (entry.repeat > 0)
                        entry.at += entry.repeat;
                    else
                        invokes.Remove(entry);
                    if (entry.owner.alive)
                        Send(entry.owner, entry.method);
                }
            }
            invokes.RemoveAll(i => !i.owner.alive);
        }

        // Scenes: a load replaces the loaded scenes (keeping DontDestroyOnLoad objects) at the end of the frame.

        internal static void LoadScene(SceneData scene, bool additive)
        {
            if (scene == null)
            {
                Debug.LogError("Scene couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pendingLoads.Add(() =>
            {
                if (!additive)
                {
                    foreach (var go in objects.Where(o => o.transform.parent is null && o.scene != dontDestroyScene).ToList())
                        DestroyNow(go);
                    loaded.Clear();
                }
                loaded.Add(scene);
                // Unity prints nothing when a scene loads; this line goes to standard output.
                Console.WriteLine("[scene] " + scene.name + " loaded");
                buildingScene = scene;
                try { scene.build(); }
                finally { buildingScene = null; }
                var queue = awakeQueue.ToList();
                awakeQueue.Clear();
                foreach (var b in queue)
                    if (b.alive && b.gameObject.activeInHierarchy)
                        Awake(b);
            });
        }

        internal static void UnloadScene(SceneData scene) => pendingLoads.Add(() =>
        {
            foreach (var go in objects.Where(o => o.transform.parent is null && o.scene == scene).ToList())
                DestroyNow(go);
            loaded.Remove(scene);
            Console.WriteLine("[scene] " + scene.name + " unloaded");
        });
    }
}
