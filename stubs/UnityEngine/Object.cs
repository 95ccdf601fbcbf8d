// Stand-in for UnityEngine.Object: Unity's null semantics, Destroy, DontDestroyOnLoad and Instantiate.
using System.Collections.Generic;

namespace UnityEngine
{
#pragma warning disable 660, 661
    public class Object
    {
        internal static int nextId;

        [System.NonSerialized] internal int id = ++nextId;
        [System.NonSerialized] internal bool destroyed;
        [System.NonSerialized] internal string objectName = "";

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return objectName;
        }

        internal virtual void SetName(string value)
        {
            objectName = value;
        }

        public int GetInstanceID()
        {
            return id;
        }

        public override string ToString()
        {
            return destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            EngineLoop.QueueDestroy(obj, Time.time + t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component c)
            {
                go = c.gameObject;
            }
            if (go == null)
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.dontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject go = SourceObject(original);
            return Clone(original, null, false, go.transform.position, go.transform.rotation, true);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Instantiate(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            GameObject go = SourceObject(original);
            if (worldPositionStays)
            {
                return Clone(original, parent, true, go.transform.position, go.transform.rotation, true);
            }
            return Clone(original, parent, false, Vector3.zero, Quaternion.identity, false);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, null, false, position, rotation, true);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Clone(original, parent, true, position, rotation, true);
        }

        static GameObject SourceObject(Object original)
        {
            if (IsNull(original))
            {
                throw new System.ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            // Only GameObjects and components can be copied in this stub. Unity's Instantiate also
            // copies other objects, such as ScriptableObjects and materials.
            if (go == null)
            {
                throw new System.NotSupportedException("Instantiate supports GameObjects and components: " + original.GetType().Name);
            }
            return go;
        }

        // Copies the whole hierarchy of the original's GameObject, then places and wakes the copy.
        static T Clone<T>(T original, Transform parent, bool stays, Vector3 position, Quaternion rotation, bool setWorld) where T : Object
        {
            GameObject source = SourceObject(original);
            var map = new Dictionary<Object, Object>();
            var created = new List<Component>();
            var sources = new List<Component>();
            GameObject root = CloneHierarchy(source, map, created, sources);
            root.name = source.name + "(Clone)";
            for (int i = 0; i < created.Count; i++)
            {
                if (!(sources[i] is Transform))
                {
                    Serialization.CopyFields(sources[i], created[i], o => !ReferenceEquals(o, null) && map.TryGetValue(o, out Object to) ? to : o);
                }
            }
            if (parent != null)
            {
                root.transform.SetParentRaw(parent, stays);
            }
            if (setWorld)
            {
                root.transform.position = position;
                root.transform.rotation = rotation;
            }
            if (root.activeInHierarchy)
            {
                foreach (Component c in created)
                {
                    EngineLoop.WakeOrDefer(c);
                }
            }
            return (T)map[original];
        }

        static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map, List<Component> created, List<Component> sources)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelfFlag = source.activeSelfFlag;
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            Transform st = source.transform;
            if (st is RectTransform)
            {
                copy.AddComponentRaw(typeof(RectTransform));
            }
            Transform ct = copy.transform;
            st.CopyLocalTo(ct);
            map[st] = ct;
            created.Add(ct);
            sources.Add(st);
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component n = copy.AddComponentRaw(c.GetType());
                map[c] = n;
                created.Add(n);
                sources.Add(c);
            }
            foreach (Transform child in st.children)
            {
                GameObject cc = CloneHierarchy(child.gameObject, map, created, sources);
                cc.transform.SetParentRaw(ct, false);
            }
            return copy;
        }
    }
#pragma warning restore 660, 661
}
