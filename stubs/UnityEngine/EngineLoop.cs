// Stand-in for Unity's player loop: object lifetimes, message order, the frame, scene loads and resets.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float DefaultFrameTime = 1f / 60f;

        public static int FrameCount { get; private set; }

        public static event System.Action TweenUpdate;
        public static event System.Action OnReset;
        public static System.Action<string> Log = System.Console.WriteLine;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> assets = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static int assetDepth;

        static int deferDepth;
        static readonly List<Component> deferred = new List<Component>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<int, KeyValuePair<string, System.Action>> scenes = new Dictionary<int, KeyValuePair<string, System.Action>>();
        static int pendingScene = -1;
        static double fixedAccumulator;

        internal static int activeSceneIndex = -1;

        internal static string SceneName(int index)
        {
            return scenes.TryGetValue(index, out var s) ? s.Key : "";
        }

        /// <summary>
        /// A scene is whatever objects the build action creates, where Unity would load them from
        /// the scene asset; registering the same index again replaces the earlier entry.
        /// </summary>
        public static void RegisterScene(int buildIndex, string name, System.Action build)
        {
            scenes[buildIndex] = new KeyValuePair<string, System.Action>(name, build);
        }

        internal static void RequestLoad(int buildIndex)
        {
            if (!scenes.ContainsKey(buildIndex))
            {
                Debug.LogError("Scene with build index: " + buildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingScene = buildIndex;
        }

        internal static void RequestLoad(string name)
        {
            foreach (var s in scenes)
            {
                if (s.Value.Key == name)
                {
                    pendingScene = s.Key;
                    return;
                }
            }
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
        }

        public static void Frame(float dt = DefaultFrameTime)
        {
            ProcessDestroys();
            FrameCount++;
            Time.Advance(dt);
            Input.BeginFrame();
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.BeginFixed();
                RunStarts();
                SendToStarted(m => m.FixedUpdate);
                Physics2D.Simulate(Time.fixedDeltaTime);
                Coroutine.Resume(Coroutine.Wait.Fixed);
                Time.EndFixed();
            }
            SendToStarted(m => m.Update);
            Coroutine.Resume(Coroutine.Wait.Frame);
            Invocation.RunDue();
            try
            {
                TweenUpdate?.Invoke();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
            SendToStarted(m => m.LateUpdate);
            AudioSource.Advance(Time.unscaledDeltaTime);
            Coroutine.Resume(Coroutine.Wait.EndOfFrame);
            ProcessDestroys();
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadSceneNow(index);
                ProcessDestroys();
            }
        }

        static void SendToStarted(System.Func<Messages, System.Reflection.MethodInfo> message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && b.enableCalled && !b.destroyed)
                {
                    Messages.Call(b, message(Messages.For(b.GetType())), null);
                }
            }
        }

        public static void Run(float seconds)
        {
            double end = Time.unscaledTimeAsDouble + seconds - 1e-6;
            while (Time.unscaledTimeAsDouble < end)
            {
                Frame(DefaultFrameTime);
            }
        }

        public static void Reset()
        {
            PlayerPrefs.EngineReset();
            foreach (GameObject g in objects)
            {
                MarkDestroyed(g);
            }
            foreach (GameObject g in assets)
            {
                MarkDestroyed(g);
            }
            objects.Clear();
            assets.Clear();
            behaviours.Clear();
            deferred.Clear();
            pendingDestroys.Clear();
            scenes.Clear();
            Coroutine.Clear();
            Invocation.pending.Clear();
            Physics2D.ResetState();
            Camera.all.Clear();
            AudioSource.playing.Clear();
            EventSystem.current = null;
            Resources.ResetState();
            Material.ResetState();
            deferDepth = 0;
            assetDepth = 0;
            pendingScene = -1;
            activeSceneIndex = -1;
            fixedAccumulator = 0;
            FrameCount = 0;
            Time.ResetState();
            Input.ResetState();
            OnReset?.Invoke();
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components)
            {
                c.destroyed = true;
            }
        }

        public static System.IDisposable DeferAwake()
        {
            deferDepth++;
            return new Scope(() =>
            {
                if (--deferDepth == 0)
                {
                    var list = new List<Component>(deferred);
                    deferred.Clear();
                    // Deferred components wake in order of their id, whereas Unity fixes no Awake
                    // order across objects.
                    list.Sort((a, b) => a.id.CompareTo(b.id));
                    foreach (Component c in list)
                    {
                        c.deferred = false;
                        WakeOrDefer(c);
                    }
                }
            });
        }

        public static System.IDisposable BuildAssets()
        {
            assetDepth++;
            return new Scope(() =>
            {
                if (--assetDepth == 0)
                {
                    FillNulls(assets);
                }
            });
        }

        public static List<GameObject> SceneObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject g in objects)
            {
                if (!g.destroyed)
                {
                    list.Add(g);
                }
            }
            return list;
        }

        sealed class Scope : System.IDisposable
        {
            System.Action done;

            internal Scope(System.Action done)
            {
                this.done = done;
            }

            public void Dispose()
            {
                System.Action d = done;
                done = null;
                d?.Invoke();
            }
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
            }
            else if (c is Rigidbody2D body)
            {
                Physics2D.bodies.Add(body);
            }
            else if (c is Collider2D col)
            {
                Physics2D.colliders.Add(col);
            }
            else if (c is Camera cam)
            {
                Camera.all.Add(cam);
            }
        }

        static void Unregister(Component c)
        {
            if (c is MonoBehaviour b)
            {
                behaviours.Remove(b);
                b.StopAllCoroutines();
                b.CancelInvoke();
            }
            else if (c is Rigidbody2D body)
            {
                Physics2D.bodies.Remove(body);
            }
            else if (c is Collider2D col)
            {
                Physics2D.colliders.Remove(col);
            }
            else if (c is Camera cam)
            {
                Camera.all.Remove(cam);
            }
        }

        // Unity's serializer leaves no serialized field of a loaded scene object or prefab null.
        static void FillNulls(List<GameObject> list)
        {
            foreach (GameObject g in list)
            {
                foreach (Component c in g.components)
                {
                    Serialization.FillNulls(c, 0);
                }
            }
        }

        // A live object parented under a prefab asset becomes part of the asset.
        internal static void MakeAsset(GameObject g)
        {
            var list = new List<GameObject>();
            g.CollectSubtree(list, false);
            foreach (GameObject x in list)
            {
                if (x.isAsset)
                {
                    continue;
                }
                x.isAsset = true;
                objects.Remove(x);
                assets.Add(x);
                foreach (Component c in x.components)
                {
                    Unregister(c);
                }
            }
        }

        internal static void WakeOrDefer(Component c)
        {
            if (c.destroyed || c.go.isAsset || !c.go.activeInHierarchy)
            {
                return;
            }
            if (deferDepth > 0)
            {
                if (!c.deferred)
                {
                    c.deferred = true;
                    deferred.Add(c);
                }
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour b)
                {
                    Messages.Call(b, Messages.For(b.GetType()).Awake, null);
                }
            }
            if (!c.destroyed && c.go.activeInHierarchy && c.IsEnabledFlag)
            {
                Enable(c);
            }
        }

        internal static void Enable(Component c)
        {
            if (c.enableCalled)
            {
                return;
            }
            c.enableCalled = true;
            c.EngineEnable();
            if (c is MonoBehaviour b)
            {
                Messages.Call(b, Messages.For(b.GetType()).OnEnable, null);
            }
        }

        internal static void Disable(Component c)
        {
            if (!c.enableCalled)
            {
                return;
            }
            c.enableCalled = false;
            if (c is MonoBehaviour b)
            {
                Messages.Call(b, Messages.For(b.GetType()).OnDisable, null);
            }
            c.EngineDisable();
        }

        internal static void Activate(List<GameObject> list)
        {
            foreach (GameObject g in list)
            {
                foreach (Component c in g.components.ToArray())
                {
                    WakeOrDefer(c);
                }
            }
        }

        internal static void Deactivate(List<GameObject> list)
        {
            foreach (GameObject g in list)
            {
                foreach (Component c in g.components.ToArray())
                {
                    Disable(c);
                    if (c is MonoBehaviour b)
                    {
                        b.StopAllCoroutines();
                    }
                }
            }
        }

        static void RunStarts()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (!b.started && b.enableCalled && !b.destroyed)
                {
                    b.started = true;
                    Messages.Call(b, Messages.For(b.GetType()).Start, null);
                }
            }
        }

        internal static void QueueDestroy(Object o, double due)
        {
            pendingDestroys.Add(new KeyValuePair<Object, double>(o, due));
        }

        static void ProcessDestroys()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                var due = new List<Object>();
                for (int i = pendingDestroys.Count - 1; i >= 0; i--)
                {
                    if (pendingDestroys[i].Value <= Time.timeAsDouble)
                    {
                        due.Insert(0, pendingDestroys[i].Key);
                        pendingDestroys.RemoveAt(i);
                    }
                }
                if (due.Count == 0)
                {
                    return;
                }
                foreach (Object o in due)
                {
                    DestroyNow(o);
                }
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            if (o is GameObject g)
            {
                DestroyHierarchy(g);
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (o is Component c)
            {
                Disable(c);
                if (c.awoken && c is MonoBehaviour b)
                {
                    Messages.Call(b, Messages.For(b.GetType()).OnDestroy, null);
                }
                c.go.components.Remove(c);
                c.destroyed = true;
                if (!c.go.isAsset)
                {
                    Unregister(c);
                }
            }
            else
            {
                o.destroyed = true;
            }
        }

        static void DestroyHierarchy(GameObject g)
        {
            var all = new List<GameObject>();
            g.CollectSubtree(all, false);
            foreach (GameObject x in all)
            {
                foreach (Component c in x.components.ToArray())
                {
                    Disable(c);
                    if (c is MonoBehaviour b)
                    {
                        b.StopAllCoroutines();
                    }
                }
            }
            foreach (GameObject x in all)
            {
                foreach (Component c in x.components.ToArray())
                {
                    if (c.awoken && c is MonoBehaviour b)
                    {
                        Messages.Call(b, Messages.For(b.GetType()).OnDestroy, null);
                    }
                }
            }
            Transform p = g.transformRef.parentRef;
            if (p != null)
            {
                p.children.Remove(g.transformRef);
                g.transformRef.parentRef = null;
            }
            foreach (GameObject x in all)
            {
                x.destroyed = true;
                if (x.isAsset)
                {
                    assets.Remove(x);
                }
                else
                {
                    objects.Remove(x);
                }
                foreach (Component c in x.components)
                {
                    c.destroyed = true;
                    if (!x.isAsset)
                    {
                        Unregister(c);
                    }
                }
            }
        }

        static void LoadSceneNow(int index)
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (!g.destroyed && g.transformRef.parentRef == null && !g.dontDestroyOnLoad)
                {
                    DestroyHierarchy(g);
                }
            }
            activeSceneIndex = index;
            using (DeferAwake())
            {
                scenes[index].Value();
                FillNulls(objects);
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.destroyed && b.awoken && b.go.activeInHierarchy)
                {
                    Messages.Call(b, Messages.For(b.GetType()).OnLevelWasLoaded, new object[] { index });
                }
            }
        }
    }
}
