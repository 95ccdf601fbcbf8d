// Stand-in for UnityEngine.Events: UnityEvent with persistent listeners (set up by the scene builder,
// called by method name and copied by Instantiate) and runtime listeners (AddListener).
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [System.Serializable]
    public abstract class UnityEventBase
    {
        internal sealed class PersistentCall
        {
            internal Object target;
            internal string methodName;
            internal object argument;
            internal bool hasArgument;
        }

        /// <summary>
        /// Both lists are marked NonSerialized, unlike Unity, which serializes persistent calls
        /// with the event; here persistent calls are copied by CloneRemapped.
        /// </summary>
        [System.NonSerialized] internal List<PersistentCall> persistent = new List<PersistentCall>();
        [System.NonSerialized] internal List<System.Delegate> listeners = new List<System.Delegate>();

        public int GetPersistentEventCount()
        {
            return persistent.Count;
        }

        public Object GetPersistentTarget(int index)
        {
            return persistent[index].target;
        }

        public string GetPersistentMethodName(int index)
        {
            return persistent[index].methodName;
        }

        // A listener kept with the event, as the inspector would set it: target.methodName() is called by reflection.
        public void AddPersistentListener(Object target, string methodName)
        {
            persistent.Add(new PersistentCall { target = target, methodName = methodName });
        }

        // The same with a fixed argument (int, float, string, bool or an Object), as the inspector allows.
        public void AddPersistentListener(Object target, string methodName, object argument)
        {
            persistent.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasArgument = true });
        }

        // Removes the runtime listeners; persistent ones stay, as in Unity.
        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        internal UnityEventBase CloneRemapped(System.Func<Object, Object> remap)
        {
            var copy = (UnityEventBase)System.Activator.CreateInstance(GetType(), true);
            foreach (PersistentCall p in persistent)
            {
                object arg = p.argument is Object o ? remap(o) : p.argument;
                copy.persistent.Add(new PersistentCall { target = remap(p.target), methodName = p.methodName, argument = arg, hasArgument = p.hasArgument });
            }
            return copy;
        }

        protected void InvokeAll(object[] dynamicArgs)
        {
            foreach (PersistentCall p in persistent.ToArray())
            {
                if (p.target == null)
                {
                    continue;
                }
                MethodInfo m = Find(p.target.GetType(), p.methodName, p.hasArgument ? p.argument?.GetType() : null, dynamicArgs);
                if (m == null)
                {
                    Debug.LogError("Persistent listener " + p.target.GetType().Name + "." + p.methodName + " not found.");
                    continue;
                }
                object[] args = m.GetParameters().Length == 0 ? null : p.hasArgument ? new[] { p.argument } : dynamicArgs;
                Invoke(m, p.target, args);
            }
            foreach (System.Delegate d in listeners.ToArray())
            {
                if (d.Target is Object o && o == null)
                {
                    continue;
                }
                if (d is UnityAction a)
                {
                    a();
                }
                else
                {
                    try
                    {
                        d.DynamicInvoke(dynamicArgs);
                    }
                    catch (TargetInvocationException e)
                    {
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                }
            }
        }

        static void Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        static MethodInfo Find(System.Type t, string name, System.Type argType, object[] dynamicArgs)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            MethodInfo none = null;
            for (System.Type x = t; x != null; x = x.BaseType)
            {
                foreach (MethodInfo m in x.GetMethods(flags | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0)
                    {
                        none = none ?? m;
                    }
                    else if (ps.Length == 1 && argType != null && ps[0].ParameterType.IsAssignableFrom(argType))
                    {
                        return m;
                    }
                    else if (ps.Length == 1 && argType == null && dynamicArgs != null && dynamicArgs.Length == 1
                        && (dynamicArgs[0] == null || ps[0].ParameterType.IsInstanceOfType(dynamicArgs[0])))
                    {
                        return m;
                    }
                }
            }
            return none;
        }
    }

    [System.Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void Invoke()
        {
            InvokeAll(null);
        }
    }

    [System.Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            listeners.Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            InvokeAll(new object[] { arg0 });
        }
    }
}
