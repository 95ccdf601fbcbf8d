// Stand-in for UnityEngine.MonoBehaviour: messages found by name, coroutines and Invoke.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [System.NonSerialized] internal bool started;
        [System.NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartRoutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Messages.FindMethod(GetType(), methodName, System.Type.EmptyTypes);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartRoutine((IEnumerator)m.Invoke(this, null), methodName);
        }

        internal Coroutine StartRoutine(IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new System.NullReferenceException("routine is null");
            }
            if (go.isAsset || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine, methodName);
            coroutines.Add(c);
            Coroutine.running.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.owner, this))
            {
                routine.Stop();
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.routine == routine)
                {
                    c.Stop();
                }
            }
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.methodName == methodName)
                {
                    c.Stop();
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                c.Stop();
            }
        }

        public void Invoke(string methodName, float time)
        {
            Invocation.pending.Add(new Invocation { owner = this, method = methodName, due = Time.timeAsDouble + time, frame = EngineLoop.FrameCount });
        }

        public void CancelInvoke()
        {
            Invocation.pending.RemoveAll(i => ReferenceEquals(i.owner, this));
        }

        public void CancelInvoke(string methodName)
        {
            Invocation.pending.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return Invocation.pending.Exists(i => ReferenceEquals(i.owner, this) && i.method == methodName);
        }

        public bool IsInvoking()
        {
            return Invocation.pending.Exists(i => ReferenceEquals(i.owner, this));
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    internal sealed class Invocation
    {
        internal static readonly List<Invocation> pending = new List<Invocation>();

        internal MonoBehaviour owner;
        internal string method;
        internal double due;
        internal int frame;

        internal static void RunDue()
        {
            foreach (Invocation i in pending.ToArray())
            {
                if (i.frame >= EngineLoop.FrameCount || i.due > Time.timeAsDouble || !pending.Contains(i))
                {
                    continue;
                }
                pending.Remove(i);
                if (i.owner.destroyed)
                {
                    continue;
                }
                MethodInfo m = Messages.FindMethod(i.owner.GetType(), i.method, System.Type.EmptyTypes);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                    continue;
                }
                Messages.Call(i.owner, m, null);
            }
        }
    }

    // Finds the messages a script declares (any visibility, base classes included) and calls them.
    internal sealed class Messages
    {
        static readonly Dictionary<System.Type, Messages> cache = new Dictionary<System.Type, Messages>();

        internal MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy, OnLevelWasLoaded, OnTriggerEnter2D;

        internal static Messages For(System.Type t)
        {
            if (!cache.TryGetValue(t, out Messages m))
            {
                System.Type[] none = System.Type.EmptyTypes;
                m = new Messages
                {
                    Awake = FindMethod(t, "Awake", none),
                    OnEnable = FindMethod(t, "OnEnable", none),
                    Start = FindMethod(t, "Start", none),
                    Update = FindMethod(t, "Update", none),
                    FixedUpdate = FindMethod(t, "FixedUpdate", none),
                    LateUpdate = FindMethod(t, "LateUpdate", none),
                    OnDisable = FindMethod(t, "OnDisable", none),
                    OnDestroy = FindMethod(t, "OnDestroy", none),
                    OnLevelWasLoaded = FindMethod(t, "OnLevelWasLoaded", new[] { typeof(int) }),
                    OnTriggerEnter2D = FindMethod(t, "OnTriggerEnter2D", new[] { typeof(Collider2D) })
                };
                cache[t] = m;
            }
            return m;
        }

        internal static MethodInfo FindMethod(System.Type t, string name, System.Type[] args)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (System.Type x = t; x != null && x != typeof(MonoBehaviour); x = x.BaseType)
            {
                MethodInfo m = x.GetMethod(name, flags, null, args, null);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        // Calls a message; an exception is logged and the loop goes on, as in the player.
        internal static void Call(MonoBehaviour target, MethodInfo m, object[] args)
        {
            if (m == null)
            {
                return;
            }
            try
            {
                object r = m.Invoke(target, args);
                // Any message whose method returns IEnumerator is started as a coroutine here,
                // Awake included. Unity's documentation says Awake cannot act as a coroutine.
                if (r is IEnumerator e && !target.destroyed)
                {
                    target.StartRoutine(e, null);
                }
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
        }
    }
}
