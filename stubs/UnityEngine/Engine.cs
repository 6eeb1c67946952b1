// Stand-in for the Unity engine (not rebuilt): its player loop, messages, coroutines and scenes. The
// start (example/) and the tests drive it: they register scenes as code, run frames, and play the
// engine's part of input, physics contacts and animation events through the calls below.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<double, Action>> timers = new List<KeyValuePair<double, Action>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Action> sceneOperations = new List<Action>();
        static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
        static List<GameObject> building;
        static string buildingScene;
        static double fixedTime;
        static int fixedSteps;

        internal static readonly List<string> loadedScenes = new List<string>();
        internal static string activeScene;
        internal static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();

        /// <summary>Every live object, in the order created.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToList(); } }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>The first live object of that name, active or not.</summary>
        public static GameObject Find(string name) { return objects.FirstOrDefault(o => !o.destroyed && o.name == name); }

        // ----- objects -----

        internal static void Created(GameObject go)
        {
            objects.Add(go);
            go.sceneName = buildingScene ?? activeScene;
            if (building != null) building.Add(go);
        }

        internal static GameObject Root(Object target)
        {
            GameObject go = target is Component ? ((Component)target).gameObject : (GameObject)target;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            return go;
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }

        /// <summary>Awake once, then OnEnable; while a scene is being built both wait for the build's end.</summary>
        internal static void Awaken(Component c)
        {
            if (building != null || !(c is MonoBehaviour)) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call((MonoBehaviour)c, "Awake");
            }
            if (!c.destroyed && c.gameObject.activeInHierarchy && ((Behaviour)c).enabled) Call((MonoBehaviour)c, "OnEnable");
        }

        internal static void Activated(GameObject go)
        {
            foreach (GameObject g in Tree(go).ToList())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToList()) Awaken(c);
        }

        internal static void Deactivated(GameObject go)
        {
            foreach (GameObject g in Tree(go).ToList())
            {
                if (g.activeSelf && building == null)
                    foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
                        if (m.awoken && m.enabled) Call(m, "OnDisable");
                coroutines.RemoveAll(c => c.owner.gameObject == g);
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (t > 0)
            {
                timers.Add(new KeyValuePair<double, Action>(Time.scaledTime + t, () => Destroy(obj, 0)));
                return;
            }
            // Destruction takes effect at once, with OnDisable and OnDestroy sent during this
            // call, whereas Unity's Object.Destroy takes effect at the end of the current frame.
            if (obj is GameObject)
            {
                GameObject go = (GameObject)obj;
                foreach (GameObject g in Tree(go).Reverse().ToList())
                {
                    bool wasActive = g.activeInHierarchy;
                    foreach (Component c in g.components.ToList())
                    {
                        if (c is MonoBehaviour && c.awoken)
                        {
                            if (wasActive && ((Behaviour)c).enabled) Call((MonoBehaviour)c, "OnDisable");
                            Call((MonoBehaviour)c, "OnDestroy");
                        }
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                    coroutines.RemoveAll(c => c.owner.gameObject == g);
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                objects.RemoveAll(o => o.destroyed);
            }
            else if (obj is Component)
            {
                Component c = (Component)obj;
                // A destroyed component gets only OnDestroy, whereas Unity sends OnDisable first
                // when the behaviour is enabled on an active object.
                if (c is MonoBehaviour && c.awoken) Call((MonoBehaviour)c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                coroutines.RemoveAll(r => r.owner == c);
            }
            else obj.destroyed = true;
        }

        /// <summary>An active copy in the active scene, its fields copied and references into the copy remapped.</summary>
        internal static Object Instantiate(Object original)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            List<GameObject> saved = building;
            building = new List<GameObject>();
            GameObject copy = CopyTree(source, null, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                CopyFields(pair.Key, pair.Value, map);
            building = saved;
            copy.name = source.name + "(Clone)";
            // The copy ends up active even when the original was inactive, unlike Unity, where the
            // clone keeps the original's active state.
            copy.SetActive(false);
            copy.SetActive(true);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = parent == null ? source.transform.position : source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
                map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            // Every instance field is copied, private and unserialized ones included, whereas
            // Unity's Instantiate carries over only serialized fields.
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null)) return map.ContainsKey(o) ? map[o] : o;
            if (value is Array)
            {
                Array array = (Array)((Array)value).Clone();
                for (int i = 0; i < array.Length; i++) array.SetValue(CopyValue(array.GetValue(i), map), i);
                return array;
            }
            if (value is IList)
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value) list.Add(CopyValue(item, map));
                return list;
            }
            if (value is IDictionary) return Activator.CreateInstance(value.GetType(), value);
            return value;
        }

        // ----- messages -----

        static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo[] found;
            if (methodCache.TryGetValue(key, out found)) return found;
            found = new MethodInfo[0];
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name).ToArray();
                if (found.Length > 0) break;
            }
            return methodCache[key] = found;
        }

        /// <summary>
        /// Calls a message by name, public or private, the declaration lowest in the class chain; a
        /// string argument is converted to the parameter's type. An exception is logged and play goes on.
        /// </summary>
        internal static bool Call(MonoBehaviour target, string name, params object[] args)
        {
            MethodInfo method = Methods(target.GetType(), name)
                .FirstOrDefault(m => m.GetParameters().Length >= args.Length && m.GetParameters().Skip(args.Length).All(p => p.IsOptional));
            if (method == null) return false;
            ParameterInfo[] ps = method.GetParameters();
            object[] values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                values[i] = i < args.Length ? Convert(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
            try
            {
                IEnumerator routine = method.Invoke(target, values) as IEnumerator;
                if (routine != null) StartCoroutine(target, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        static object Convert(object value, Type type)
        {
            if (!(value is string) || type == typeof(string) || type == typeof(object)) return value;
            if (type.IsEnum) return Enum.Parse(type, (string)value, true);
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>The message on each script of the object; false when none of them has it.</summary>
        internal static bool Message(GameObject go, string name, params object[] args)
        {
            bool found = false;
            foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList())
                found |= Call(m, name, args);
            return found;
        }

        static void Broadcast(GameObject go, string name, params object[] args)
        {
            if (go.activeInHierarchy) Message(go, name, args);
        }

        /// <summary>A UI button or an animation event: that method on each script of the object.</summary>
        public static void Send(GameObject go, string method, object arg = null)
        {
            if (!go.activeInHierarchy) Debug.LogWarning(go.name + " is not active");
            else if (!Message(go, method, arg == null ? new object[0] : new[] { arg }))
                Debug.LogWarning(go.name + " has no method " + method);
        }

        public static void Tap(GameObject go) { Broadcast(go, "OnMouseDown"); }

        static Collision2D Contact(GameObject self, GameObject other)
        {
            // The contact point is the midpoint of the two transforms' positions, not a point
            // worked out from the collider shapes as in Unity.
            Vector2 point = (self.transform.position + other.transform.position) * 0.5f;
            return new Collision2D(other.GetComponent<Collider2D>(), point);
        }

        static void Touch(GameObject a, GameObject b, bool touching)
        {
            Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
            if (ca == null || cb == null) return;
            if (touching) { ca.touching.Add(cb); cb.touching.Add(ca); }
            else { ca.touching.Remove(cb); cb.touching.Remove(ca); }
        }

        public static void Hit(GameObject a, GameObject b)
        {
            Touch(a, b, true);
            Broadcast(a, "OnCollisionEnter2D", Contact(a, b));
            Broadcast(b, "OnCollisionEnter2D", Contact(b, a));
        }

        public static void Part(GameObject a, GameObject b)
        {
            Touch(a, b, false);
            Broadcast(a, "OnCollisionExit2D", Contact(a, b));
            Broadcast(b, "OnCollisionExit2D", Contact(b, a));
        }

        public static void Enter(GameObject a, GameObject b)
        {
            Touch(a, b, true);
            Broadcast(a, "OnTriggerEnter2D", b.GetComponent<Collider2D>());
            Broadcast(b, "OnTriggerEnter2D", a.GetComponent<Collider2D>());
        }

        public static void Leave(GameObject a, GameObject b)
        {
            Touch(a, b, false);
            Broadcast(a, "OnTriggerExit2D", b.GetComponent<Collider2D>());
            Broadcast(b, "OnTriggerExit2D", a.GetComponent<Collider2D>());
        }

        /// <summary>The pointer drags sideways over the object: begin, one drag step of dx, end.</summary>
        public static void Drag(GameObject go, float dx)
        {
            PointerEventData data = new PointerEventData { delta = new Vector2(dx, 0) };
            foreach (IBeginDragHandler h in go.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
            foreach (IDragHandler h in go.GetComponents<IDragHandler>()) h.OnDrag(data);
            foreach (IEndDragHandler h in go.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
        }

        /// <summary>The key reads as held during the next frame only.</summary>
        public static void HoldKey(KeyCode key) { heldKeys.Add(key); }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool paused)
        {
            foreach (GameObject go in Objects) Broadcast(go, "OnApplicationPause", paused);
        }

        // ----- coroutines and Invoke -----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            string typeName = routine.GetType().Name;
            Coroutine c = new Coroutine
            {
                owner = owner,
                routine = routine,
                methodName = typeName.StartsWith("<") ? typeName.Substring(1, typeName.IndexOf('>') - 1) : typeName
            };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == owner && c.methodName == methodName))
                c.done = true;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
                return;
            }
            c.waiting = c.routine.Current;
            c.frame = Time.frameCount;
            c.fixedStep = fixedSteps;
            if (c.waiting is WaitForSeconds) c.resumeAt = Time.scaledTime + ((WaitForSeconds)c.waiting).seconds;
            if (c.waiting is WaitForSecondsRealtime) c.resumeAt = Time.realTime + ((WaitForSecondsRealtime)c.waiting).waitTime;
        }

        static bool Ready(Coroutine c, bool fixedStep)
        {
            if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) return false;
            if (fixedStep) return c.waiting is WaitForFixedUpdate && fixedSteps > c.fixedStep;
            if (c.waiting is WaitForFixedUpdate) return false;
            if (c.waiting is WaitForSeconds) return Time.scaledTime >= c.resumeAt - 1e-6;
            if (c.waiting is WaitForSecondsRealtime) return Time.realTime >= c.resumeAt - 1e-6;
            if (c.waiting is AsyncOperation) return ((AsyncOperation)c.waiting).isDone;
            if (c.waiting is Coroutine) return ((Coroutine)c.waiting).done;
            return Time.frameCount > c.frame;
        }

        static void Resume(bool fixedStep)
        {
            foreach (Coroutine c in coroutines.ToList())
                if (Ready(c, fixedStep)) Step(c);
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float time)
        {
            timers.Add(new KeyValuePair<double, Action>(Time.scaledTime + time, () =>
            {
                if (!owner.destroyed) Call(owner, methodName);
            }));
        }

        // ----- frames -----

        static void ForEachScript(Action<MonoBehaviour> action)
        {
            foreach (GameObject go in Objects)
                foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList())
                    if (!m.destroyed && m.awoken && m.isActiveAndEnabled) action(m);
        }

        /// <summary>
        /// One frame: Start for new scripts, fixed steps of 0.02 s of scaled time with FixedUpdate,
        /// Update, coroutines, Invoke and timed destroys, then the scene loads asked for.
        /// </summary>
        public static void Frame(float dt = 1f / 60)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            // This real-time clock advances by dt on each frame rather than by wall-clock time as
            // in Unity, so WaitForSecondsRealtime and audio lengths follow the frames that are
            // run.
            Time.realTime += dt;
            double previous = Time.scaledTime;
            Time.scaledTime += Time.deltaTime;

            ForEachScript(m => { if (!m.started) { m.started = true; Call(m, "Start"); } });

            while (fixedTime + Time.fixedDeltaTime <= Time.scaledTime + 1e-6)
            {
                fixedTime += Time.fixedDeltaTime;
                fixedSteps++;
                Time.deltaTime = Time.fixedDeltaTime;
                ForEachScript(m => { if (m.started) Call(m, "FixedUpdate"); });
                Resume(true);
            }
            Time.deltaTime = dt * Time.timeScale;

            // Scripts only ever receive Start, FixedUpdate and Update here; no LateUpdate is sent,
            // unlike in Unity's player loop.
            ForEachScript(m => { if (m.started) Call(m, "Update"); });
            Resume(false);

            foreach (var timer in timers.Where(t => t.Key <= Time.scaledTime + 1e-6).ToList())
            {
                timers.Remove(timer);
                timer.Value();
            }

            heldKeys.Clear();
            List<Action> operations = sceneOperations.ToList();
            sceneOperations.Clear();
            foreach (Action operation in operations) operation();
            // Preferences are written to the file after every frame that changed them, whereas
            // Unity writes them on quit or when Save is called.
            PlayerPrefs.Save();
        }

        /// <summary>Frames of 1/60 s for that many seconds of real time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < (int)Math.Round(seconds * 60); i++) Frame();
        }

        /// <summary>Destroys every object and forgets loaded scenes; registered scenes and PlayerPrefs stay.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            timers.Clear();
            sceneOperations.Clear();
            loadedScenes.Clear();
            activeScene = null;
            heldKeys.Clear();
            Time.timeScale = 1;
        }

        // ----- scenes -----

        internal static AsyncOperation QueueLoad(string name, LoadSceneMode mode)
        {
            AsyncOperation operation = new AsyncOperation();
            sceneOperations.Add(() =>
            {
                if (!scenes.ContainsKey(name))
                {
                    Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
                    return;
                }
                if (mode == LoadSceneMode.Single)
                {
                    foreach (GameObject go in Objects.Where(o => o.transform.parent == null && o.sceneName != DontDestroyScene))
                        Destroy(go, 0);
                    loadedScenes.Clear();
                    activeScene = null;
                }
                Build(name);
                operation.isDone = true;
            });
            return operation;
        }

        internal static AsyncOperation QueueUnload(string name)
        {
            AsyncOperation operation = new AsyncOperation();
            sceneOperations.Add(() =>
            {
                foreach (GameObject go in Objects.Where(o => o.transform.parent == null && o.sceneName == name))
                    Destroy(go, 0);
                loadedScenes.Remove(name);
                if (activeScene == name) activeScene = loadedScenes.FirstOrDefault();
                operation.isDone = true;
            });
            return operation;
        }

        static void Build(string name)
        {
            building = new List<GameObject>();
            buildingScene = name;
            List<GameObject> made = building;
            try
            {
                scenes[name]();
            }
            finally
            {
                building = null;
                buildingScene = null;
            }
            loadedScenes.Add(name);
            if (activeScene == null) activeScene = name;
            // Each load prints a line, which Unity does not do.
            Debug.Log("Scene " + name + " loaded");
            foreach (GameObject go in made)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToList()) Awaken(c);
        }
    }
}
