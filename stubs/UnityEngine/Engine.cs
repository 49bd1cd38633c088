// Stand-in for the Unity engine: the player loop. It keeps the scene's objects, sends the lifecycle
// messages, runs coroutines, advances a simulated clock by a fixed step per frame, loads scenes from
// builders that the host registers, and finds trigger overlaps of BoxCollider2Ds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> SceneObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> Resources = new Dictionary<string, Object>();
        internal static bool MakingAsset;
        internal static bool InFrame;
        internal static string LoadedScene = "";

        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> s_messages = new Dictionary<string, MethodInfo>();
        private static readonly HashSet<long> s_overlaps = new HashSet<long>();
        private static List<GameObject> s_building;
        private static string s_pendingScene;
        internal static AsyncOperation PendingAsync;

        internal static void ResetAll()
        {
            foreach (GameObject go in SceneObjects.ToList())
            {
                DestroyNow(go);
            }
            foreach (Object asset in Resources.Values)
            {
                asset.m_destroyed = true;
            }
            SceneObjects.Clear();
            Behaviours.Clear();
            Scenes.Clear();
            Resources.Clear();
            s_coroutines.Clear();
            s_destroys.Clear();
            s_overlaps.Clear();
            s_building = null;
            s_pendingScene = null;
            PendingAsync = null;
            MakingAsset = false;
            InFrame = false;
            LoadedScene = "";
        }

        internal static void Register(GameObject go)
        {
            if (!go.m_isAsset)
            {
                SceneObjects.Add(go);
                if (s_building != null)
                {
                    s_building.Add(go);
                }
            }
        }

        internal static Component Create(Type type, GameObject owner)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.m_gameObject = owner;
            component.m_isAsset = owner.m_isAsset;
            Serializer.Fill(component);
            return component;
        }

        internal static void ComponentAdded(Component component)
        {
            if (component is MonoBehaviour behaviour && !behaviour.m_isAsset)
            {
                Behaviours.Add(behaviour);
                if (s_building != null)
                {
                    if (!s_building.Contains(behaviour.gameObject))
                    {
                        s_building.Add(behaviour.gameObject);
                    }
                }
                else if (behaviour.gameObject.activeInHierarchy)
                {
                    Wake(behaviour);
                }
            }
        }

        private static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.m_awoken)
            {
                behaviour.m_awoken = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.m_enabled && !behaviour.m_onEnableCalled && !behaviour.m_destroyed && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.m_onEnableCalled = true;
                Send(behaviour, "OnEnable");
            }
        }

        private static void Sleep(MonoBehaviour behaviour)
        {
            StopCoroutines(behaviour);
            if (behaviour.m_onEnableCalled)
            {
                behaviour.m_onEnableCalled = false;
                Send(behaviour, "OnDisable");
            }
        }

        internal static void Build(Action build)
        {
            List<GameObject> outer = s_building;
            List<GameObject> built = new List<GameObject>();
            s_building = built;
            try
            {
                build();
            }
            finally
            {
                s_building = outer;
            }
            if (outer != null)
            {
                outer.AddRange(built);
                return;
            }
            foreach (GameObject go in built)
            {
                foreach (MonoBehaviour behaviour in go.m_components.OfType<MonoBehaviour>().ToList())
                {
                    if (!go.m_destroyed && go.activeInHierarchy)
                    {
                        Wake(behaviour);
                    }
                }
            }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.m_isAsset || (s_building != null && s_building.Contains(go)))
            {
                return;
            }
            foreach (Component component in go.m_components.ToList())
            {
                if (component is MonoBehaviour behaviour)
                {
                    if (nowActive)
                    {
                        Wake(behaviour);
                    }
                    else
                    {
                        Sleep(behaviour);
                    }
                }
            }
            foreach (Transform child in go.transform.m_children.ToList())
            {
                if (child.gameObject.m_activeSelf)
                {
                    ActiveChanged(child.gameObject, nowActive);
                }
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour mono) || !mono.m_awoken || mono.m_isAsset || !mono.gameObject.activeInHierarchy)
            {
                return;
            }
            if (mono.m_enabled)
            {
                Wake(mono);
            }
            else if (mono.m_onEnableCalled)
            {
                mono.m_onEnableCalled = false;
                Send(mono, "OnDisable");
            }
        }

        internal static object Send(Component target, string message, params object[] args)
        {
            Type type = target.GetType();
            string key = type.FullName + "." + message;
            if (!s_messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                s_messages[key] = method;
            }
            if (method == null)
            {
                return null;
            }
            try
            {
                object result = method.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour behaviour)
                {
                    StartCoroutine(behaviour, routine);
                }
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        internal static List<Object> FindObjects(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in SceneObjects.ToList())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                found.AddRange(go.m_components.Where(c => type.IsInstanceOfType(c) && !c.m_destroyed));
            }
            return found;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            // Outside a frame, a destroy with no delay happens at once. Unity always waits until
            // the end of the current frame.
            if (!InFrame && delay <= 0f)
            {
                DestroyNow(obj);
                return;
            }
            s_destroys.Add(new KeyValuePair<Object, float>(obj, delay <= 0f ? -1f : Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.m_children.ToList())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component component in go.m_components.ToList())
                {
                    DestroyComponent(component);
                }
                Transform parent = go.transform.m_parent;
                if (!ReferenceEquals(parent, null))
                {
                    parent.m_children.Remove(go.transform);
                }
                go.transform.m_destroyed = true;
                go.m_destroyed = true;
                SceneObjects.Remove(go);
            }
            else if (obj is Transform transform)
            {
                // Destroying a Transform destroys its whole game object here. Unity refuses to
                // destroy a Transform component.
                DestroyNow(transform.gameObject);
            }
            else if (obj is Component component)
            {
                component.gameObject.m_components.Remove(component);
                DestroyComponent(component);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        private static void DestroyComponent(Component component)
        {
            if (component.m_destroyed)
            {
                return;
            }
            if (component is MonoBehaviour behaviour && behaviour.m_awoken)
            {
                Sleep(behaviour);
                Send(behaviour, "OnDestroy");
                Behaviours.Remove(behaviour);
            }
            if (!(component is Transform))
            {
                component.m_destroyed = true;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                coroutine.m_done = true;
                return coroutine;
            }
            s_coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in s_coroutines)
            {
                if (coroutine.m_owner == owner)
                {
                    coroutine.m_done = true;
                }
            }
        }

        private static void Step(Coroutine coroutine)
        {
            coroutine.m_lastFrame = Time.frameCount;
            coroutine.m_waitingFor = null;
            try
            {
                if (!coroutine.m_routine.MoveNext())
                {
                    coroutine.m_done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                coroutine.m_done = true;
                return;
            }
            object current = coroutine.m_routine.Current;
            if (current is WaitForSeconds wait)
            {
                coroutine.m_resumeTime = Time.time + wait.m_seconds;
            }
            else if (current is IEnumerator nested)
            {
                current = StartCoroutine(coroutine.m_owner, nested);
            }
            coroutine.m_waitingFor = current;
        }

        private static bool Ready(Coroutine coroutine, bool endOfFrame)
        {
            object waiting = coroutine.m_waitingFor;
            if (waiting is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || coroutine.m_lastFrame >= Time.frameCount)
            {
                return false;
            }
            if (waiting is WaitForSeconds)
            {
                return Time.time >= coroutine.m_resumeTime;
            }
            if (waiting is Coroutine child)
            {
                return child.m_done;
            }
            return true;
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in s_coroutines.ToList())
            {
                if (coroutine.m_done || Object.IsNull(coroutine.m_owner) || !coroutine.m_owner.gameObject.activeInHierarchy)
                {
                    coroutine.m_done = true;
                    continue;
                }
                if (Ready(coroutine, endOfFrame))
                {
                    Step(coroutine);
                }
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        private static void SendAll(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours.ToList())
            {
                if (behaviour.isActiveAndEnabled && behaviour.m_awoken && behaviour.m_started)
                {
                    Send(behaviour, message);
                }
            }
        }

        /// <summary>
        /// Each frame sends Start, ticks the async load, checks triggers, sends Update, resumes
        /// coroutines, and then runs the deferred destroys and scene load. FixedUpdate and
        /// LateUpdate are never sent, unlike in Unity.
        /// </summary>
        internal static void RunFrame()
        {
            InFrame = true;
            Time.Advance();
            Input.BeginFrame();
            foreach (MonoBehaviour behaviour in Behaviours.ToList())
            {
                if (!behaviour.m_started && behaviour.m_awoken && behaviour.isActiveAndEnabled)
                {
                    behaviour.m_started = true;
                    Send(behaviour, "Start");
                }
            }
            if (PendingAsync != null)
            {
                PendingAsync.Tick();
            }
            StepPhysics();
            SendAll("Update");
            ResumeCoroutines(false);
            ResumeCoroutines(true);
            EndFrame();
            InFrame = false;
        }

        private static void EndFrame()
        {
            foreach (KeyValuePair<Object, float> entry in s_destroys.ToList())
            {
                if (entry.Value < 0f || Time.time >= entry.Value)
                {
                    s_destroys.Remove(entry);
                    DestroyNow(entry.Key);
                }
            }
            if (s_pendingScene != null)
            {
                string scene = s_pendingScene;
                s_pendingScene = null;
                LoadScene(scene);
            }
        }

        internal static void RequestScene(string name)
        {
            if (InFrame)
            {
                s_pendingScene = name;
            }
            else
            {
                LoadScene(name);
            }
        }

        internal static void LoadScene(string name)
        {
            if (!Scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (GameObject go in SceneObjects.ToList())
            {
                if (ReferenceEquals(go.transform.m_parent, null) && !go.m_keepOnLoad)
                {
                    DestroyNow(go);
                }
            }
            s_destroys.RemoveAll(d => d.Key.m_destroyed);
            s_overlaps.Clear();
            PendingAsync = null;
            LoadedScene = name;
            Time.timeSinceLevelLoad = 0f;
            Build(build);
        }

        /// <summary>
        /// Only pairs of BoxCollider2Ds where one is a trigger are checked, by their bounds, and
        /// only OnTriggerEnter2D is sent. Unlike Unity, no Rigidbody2D is needed, colliders never
        /// block each other, and no stay or exit messages are sent.
        /// </summary>
        private static void StepPhysics()
        {
            List<BoxCollider2D> colliders = new List<BoxCollider2D>();
            foreach (GameObject go in SceneObjects)
            {
                if (go.activeInHierarchy)
                {
                    colliders.AddRange(go.m_components.OfType<BoxCollider2D>().Where(c => c.enabled && !c.m_destroyed));
                }
            }
            HashSet<long> now = new HashSet<long>();
            List<KeyValuePair<BoxCollider2D, BoxCollider2D>> entered = new List<KeyValuePair<BoxCollider2D, BoxCollider2D>>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i];
                    BoxCollider2D b = colliders[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !a.bounds.Intersects2D(b.bounds))
                    {
                        continue;
                    }
                    long key = ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
                    now.Add(key);
                    if (!s_overlaps.Contains(key))
                    {
                        entered.Add(new KeyValuePair<BoxCollider2D, BoxCollider2D>(a, b));
                    }
                }
            }
            s_overlaps.Clear();
            s_overlaps.UnionWith(now);
            foreach (KeyValuePair<BoxCollider2D, BoxCollider2D> pair in entered)
            {
                SendTrigger(pair.Key, pair.Value);
                SendTrigger(pair.Value, pair.Key);
            }
        }

        private static void SendTrigger(Collider2D self, Collider2D other)
        {
            if (self.m_destroyed || other.m_destroyed || !self.gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in self.gameObject.m_components.OfType<MonoBehaviour>().ToList())
            {
                if (behaviour.m_awoken && !behaviour.m_destroyed)
                {
                    Send(behaviour, "OnTriggerEnter2D", other);
                }
            }
        }
    }

    public static class EngineDriver
    {
        public const float FrameStep = 1f / 60f;
        private static string s_prefsPath;

        public static string PrefsPath
        {
            set
            {
                s_prefsPath = value;
                PlayerPrefs.Load(value);
            }
        }

        public static void Reset()
        {
            Engine.ResetAll();
            Time.ResetClock();
            Input.ResetInput();
            Screen.width = 1920;
            Screen.height = 1080;
            Social.ResetService();
            // The random state gets the same seed on every reset, so runs repeat. Unity seeds it
            // differently on each run.
            Random.InitState(0);
            PlayerPrefs.Load(s_prefsPath);
        }

        public static void RegisterScene(string name, Action build)
        {
            Engine.Scenes[name] = build;
        }

        public static void RegisterResource(string path, Object asset)
        {
            Engine.Resources[path] = asset;
        }

        public static T MakeAsset<T>(Func<T> build) where T : Object
        {
            bool outer = Engine.MakingAsset;
            Engine.MakingAsset = true;
            try
            {
                return build();
            }
            finally
            {
                Engine.MakingAsset = outer;
            }
        }

        public static void Build(Action build)
        {
            Engine.Build(build);
        }

        public static void LoadFirstScene(string name)
        {
            Engine.LoadScene(name);
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Engine.RunFrame();
            }
        }

        public static void RunSeconds(float seconds)
        {
            RunFrames(Mathf.CeilToInt(seconds / FrameStep - 0.001f));
        }

        public static void SetPointer(Vector3 screenPosition, bool held)
        {
            Input.SetPointer(screenPosition, held);
        }

        public static List<GameObject> SceneObjects
        {
            get { return Engine.SceneObjects.Where(go => !go.m_destroyed).ToList(); }
        }

        public static void SignInSocial(string userName)
        {
            Social.SignIn(userName);
        }

        public static int LeaderboardUIShown
        {
            get { return Social.s_leaderboardShown; }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal object m_waitingFor;
        internal float m_resumeTime;
        internal int m_lastFrame;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_routine = routine;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string m_scene;
        private float m_progress;
        private bool m_done;

        public bool allowSceneActivation = true;

        public float progress
        {
            get { return m_done ? 1f : m_progress; }
        }

        internal void Tick()
        {
            // Progress rises by 0.05 per frame up to 0.9, and the scene then loads if activation
            // is allowed. Unity's progress follows the actual loading.
            m_progress = Mathf.Min(0.9f, m_progress + 0.05f);
            if (m_progress >= 0.9f && allowSceneActivation && m_scene != null)
            {
                m_done = true;
                Engine.PendingAsync = null;
                Engine.RequestScene(m_scene);
            }
        }
    }

    public enum NetworkReachability
    {
        NotReachable
    }

    public static class Application
    {
        /// <summary>
        /// This is always NotReachable here. Unity reports the device's network state.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.NotReachable;

        public static string loadedLevelName
        {
            get { return Engine.LoadedScene; }
        }

        public static void LoadLevel(string name)
        {
            Engine.RequestScene(name);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation operation = new AsyncOperation { m_scene = name };
            Engine.PendingAsync = operation;
            return operation;
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            // Only assets that the host registered under the path are found. Unity loads assets
            // from the project's Resources folders.
            Engine.Resources.TryGetValue(path, out Object asset);
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // This operation is never ticked, so its progress stays at 0. Unity's finishes
            // unloading.
            return new AsyncOperation();
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        /// <summary>
        /// Every frame advances the clock by the fixed step, whatever real time has passed. Unity
        /// uses the measured frame time instead.
        /// </summary>
        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = EngineDriver.FrameStep;
            deltaTime = EngineDriver.FrameStep * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void ResetClock()
        {
            time = deltaTime = unscaledDeltaTime = timeSinceLevelLoad = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Input
    {
        private static bool s_pendingHeld;
        private static bool s_held;
        private static bool s_down;
        private static bool s_up;
        private static Vector3 s_position;

        public static Vector3 mousePosition
        {
            get { return s_position; }
        }

        /// <summary>
        /// Only button 0 is simulated, driven by the pointer the host sets. Other buttons always
        /// read false, unlike in Unity.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_up;
        }

        internal static void SetPointer(Vector3 position, bool held)
        {
            s_position = position;
            s_pendingHeld = held;
        }

        internal static void BeginFrame()
        {
            s_down = s_pendingHeld && !s_held;
            s_up = !s_pendingHeld && s_held;
            s_held = s_pendingHeld;
        }

        internal static void ResetInput()
        {
            s_pendingHeld = s_held = s_down = s_up = false;
            s_position = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// This is a fixed size that only the host changes. Unity reports the real display or
        /// window.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        /// <summary>
        /// This does nothing here. Unity stops collisions between the two layers.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
        }
    }
}
