// Stand-in only (no Unity counterpart): does the engine's part for the host (the Player, the tests): frames, pause and quit, messages by name, the labels OnGUI drew, clearing the scene, Application's values, assets handed to AssetBundle, the objects under the pointer.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Object[]> bundles = new Dictionary<string, Object[]>();
        internal static readonly List<GameObject> raycastHits = new List<GameObject>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<Tuple<Type, string, int>, MethodInfo> methods = new Dictionary<Tuple<Type, string, int>, MethodInfo>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double lastFrame;

        public static string DataPath { get { return Application.dataPath; } set { Application.dataPath = value; } }

        public static string PersistentDataPath { get { return Application.persistentDataPath; } set { Application.persistentDataPath = value; } }

        public static string StreamingAssetsPath { get { return Application.streamingAssetsPath; } set { Application.streamingAssetsPath = value; } }

        public static bool IsEditor { get { return Application.isEditor; } set { Application.isEditor = value; } }

        public static RuntimePlatform Platform { get { return Application.platform; } set { Application.platform = value; } }

        public static SystemLanguage SystemLanguage { get { return Application.systemLanguage; } set { Application.systemLanguage = value; } }

        // The text of each GUI.Label drawn by the last frame's OnGUI.
        public static IList<string> Labels { get { return GUI.labels.AsReadOnly(); } }

        // Set by Quit (and so by Application.Quit): the host should stop running frames.
        public static bool HasQuit { get; private set; }

        // One frame: Time advances by deltaTime (by the real time since the last frame when it is
        // negative); then Start for the behaviours not started yet, FixedUpdate, Update, the due
        // Invoke/InvokeRepeating calls, a step of each coroutine, LateUpdate, the cameras' render
        // (OnRenderImage), OnGUI, and last the Destroy calls of the frame. Only enabled behaviours of
        // active objects get the messages.
        public static void RunFrame(float deltaTime = -1)
        {
            double now = clock.Elapsed.TotalSeconds;
            float dt = deltaTime >= 0 ? deltaTime : (float)(now - lastFrame);
            lastFrame = now;
            Time.frameCount++;
            Time.deltaTime = Time.unscaledDeltaTime = dt;
            Time.time += dt;
            Time.realtimeSinceStartup += dt;

            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            SendAll("FixedUpdate");
            SendAll("Update");
            foreach (MonoBehaviour b in Behaviours())
            {
                foreach (MonoBehaviour.Invocation i in b.invocations.ToArray())
                {
                    if (i.due <= Time.time && b.invocations.Contains(i))
                    {
                        if (i.repeatRate < 0)
                        {
                            b.invocations.Remove(i);
                        }
                        else
                        {
                            i.due += i.repeatRate;
                        }
                        Send(b, i.method);
                    }
                }
                foreach (Coroutine c in b.coroutines.ToArray())
                {
                    if (b.coroutines.Contains(c))
                    {
                        Step(b, c);
                    }
                }
            }
            SendAll("LateUpdate");
            Camera.RenderAll();
            GUI.labels.Clear();
            SendAll("OnGUI");
            DestroyPending();
        }

        public static void Pause(bool paused) { SendAll("OnApplicationPause", paused); }

        public static void Quit()
        {
            HasQuit = true;
            SendAll("OnApplicationQuit");
        }

        // A new scene: every object is gone (no messages), Time starts again at 0, the bundles and
        // raycast hits the host handed over are dropped, Application's values are back to their
        // defaults.
        public static void Clear()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            doomed.Clear();
            bundles.Clear();
            raycastHits.Clear();
            GUI.labels.Clear();
            Time.frameCount = 0;
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0;
            lastFrame = clock.Elapsed.TotalSeconds;
            HasQuit = false;
            Application.Reset();
        }

        // What lies under the pointer now, top first: EventSystem.RaycastAll reports these objects.
        public static void SetRaycastHits(params GameObject[] hits)
        {
            raycastHits.Clear();
            raycastHits.AddRange(hits);
        }

        // AssetBundle.LoadFromFile(path) then gives a bundle of these objects. GameObjects among
        // them leave the scene as assets do: no messages, not found by GameObject.Find.
        public static void SetBundle(string path, params Object[] assets)
        {
            bundles[Path.GetFullPath(path)] = assets;
            foreach (Object asset in assets)
            {
                GameObject go = asset as GameObject;
                if (go != null)
                {
                    go.Tree().ForEach(g => objects.Remove(g));
                }
            }
        }

        // The behaviours of active objects, enabled or not.
        static List<MonoBehaviour> Behaviours()
        {
            var found = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        MonoBehaviour b = c as MonoBehaviour;
                        if (b != null && !b.destroyed)
                        {
                            found.Add(b);
                        }
                    }
                }
            }
            return found;
        }

        static void SendAll(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.enabled && b.gameObject.activeInHierarchy)
                {
                    Send(b, message, args);
                }
            }
        }

        // Calls the method of that name and parameter count, found from the most derived class
        // down, private ones included. An exception is logged, as the engine does. The host sends
        // native answers (a pay SDK's) this way, as the engine's native bridge does.
        public static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = Tuple.Create(b.GetType(), message, args.Length);
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                methods.Add(key, method);
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Step(MonoBehaviour b, Coroutine c)
        {
            bool more = false;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            if (!more)
            {
                b.coroutines.Remove(c);
            }
        }

        // Awake the first time, then OnEnable when enabled; assets (objects out of the scene) get
        // neither.
        internal static void Awaken(MonoBehaviour b)
        {
            if (!objects.Contains(b.gameObject))
            {
                return;
            }
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy)
            {
                Send(b, "OnEnable");
            }
        }

        // Runs change (null for a new tree), then wakes the behaviours of the objects under root
        // that became active and sends OnDisable to those of the objects that stopped being
        // active, whose coroutines end.
        internal static void ChangeActivity(GameObject root, Action change)
        {
            List<GameObject> tree = root.Tree();
            List<bool> was = tree.ConvertAll(go => change != null && go.activeInHierarchy);
            if (change != null)
            {
                change();
            }
            for (int i = 0; i < tree.Count; i++)
            {
                if (tree[i].activeInHierarchy == was[i])
                {
                    continue;
                }
                foreach (Component c in tree[i].components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b == null)
                    {
                        continue;
                    }
                    if (!was[i])
                    {
                        Awaken(b);
                    }
                    else
                    {
                        if (b.enabled)
                        {
                            Send(b, "OnDisable");
                        }
                        b.coroutines.Clear();
                    }
                }
            }
        }

        internal static void DestroyLater(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !doomed.Contains(obj))
            {
                doomed.Add(obj);
            }
        }

        // A GameObject goes with its children and components; OnDisable (when active and enabled)
        // and OnDestroy go to the behaviours that were awake.
        static void DestroyPending()
        {
            while (doomed.Count > 0)
            {
                Object obj = doomed[0];
                doomed.RemoveAt(0);
                GameObject go = obj as GameObject;
                Component component = obj as Component;
                if (obj.destroyed || obj is Transform)
                {
                    continue;
                }
                if (go != null)
                {
                    List<GameObject> tree = go.Tree();
                    foreach (GameObject g in tree)
                    {
                        Array.ForEach(g.components.ToArray(), Retire);
                    }
                    foreach (GameObject g in tree)
                    {
                        g.destroyed = true;
                        objects.Remove(g);
                    }
                    go.transform.Attach(null);
                }
                else if (component != null)
                {
                    Retire(component);
                    component.gameObject.components.Remove(component);
                }
                else
                {
                    obj.destroyed = true;
                }
            }
        }

        static void Retire(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && b.awoken)
            {
                if (b.enabled && b.gameObject.activeInHierarchy)
                {
                    Send(b, "OnDisable");
                }
                Send(b, "OnDestroy");
            }
            c.destroyed = true;
        }
    }
}
