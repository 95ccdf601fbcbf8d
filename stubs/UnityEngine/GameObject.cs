// Stand-in for UnityEngine.GameObject: components, activation and hierarchy searches.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isAsset;
        internal bool dontDestroyOnLoad;
        internal Transform transformRef;

        /// <summary>
        /// Unity's layer is a property whose setter logs an error for a value outside 0 to 31; this
        /// plain field accepts any int.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string can be stored here, while Unity's tag setter throws for a tag that is not
        /// defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            objectName = name;
            isAsset = EngineLoop.assetDepth > 0;
            (isAsset ? EngineLoop.assets : EngineLoop.objects).Add(this);
            AddComponentRaw(typeof(Transform));
        }

        public GameObject(string name, params System.Type[] components) : this(name)
        {
            foreach (System.Type t in components)
            {
                AddComponent(t);
            }
        }

        public Transform transform
        {
            get { return transformRef; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform p = transformRef.parentRef;
                return activeSelfFlag && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            if (!value)
            {
                List<GameObject> affected = was ? ActiveSubtree() : null;
                activeSelfFlag = false;
                if (affected != null)
                {
                    EngineLoop.Deactivate(affected);
                }
                return;
            }
            activeSelfFlag = true;
            if (activeInHierarchy)
            {
                EngineLoop.Activate(ActiveSubtree());
            }
        }

        // This object and its descendants that are active in the hierarchy, parents first.
        internal List<GameObject> ActiveSubtree()
        {
            var list = new List<GameObject>();
            CollectSubtree(list, true);
            return list;
        }

        internal void CollectSubtree(List<GameObject> list, bool activeOnly)
        {
            if (activeOnly && !activeSelfFlag)
            {
                return;
            }
            list.Add(this);
            foreach (Transform child in transformRef.children)
            {
                child.gameObject.CollectSubtree(list, activeOnly);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(System.Type type)
        {
            if (type == typeof(Transform))
            {
                Debug.LogError("Can't add component 'Transform' to " + name + " because such a component is already added to the game object!");
                return null;
            }
            if (type == typeof(RectTransform) && transformRef is RectTransform)
            {
                return transformRef;
            }
            if (Component.NeedsRectTransform(type) && !(transformRef is RectTransform))
            {
                AddComponentRaw(typeof(RectTransform));
            }
            Component c = AddComponentRaw(type);
            if (c is Transform)
            {
                return c;
            }
            if (activeInHierarchy)
            {
                EngineLoop.WakeOrDefer(c);
            }
            return c;
        }

        // Creates and attaches a component without sending any message.
        internal Component AddComponentRaw(System.Type type)
        {
            Component c = (Component)System.Activator.CreateInstance(type, true);
            c.go = this;
            if (c is Transform t)
            {
                Transform old = transformRef;
                transformRef = t;
                if (old == null)
                {
                    components.Add(t);
                }
                else
                {
                    components[components.IndexOf(old)] = t;
                    old.MoveTo(t);
                    old.destroyed = true;
                }
                return t;
            }
            components.Add(c);
            if (!isAsset)
            {
                EngineLoop.Register(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(System.Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var objects = new List<GameObject>();
            if (includeInactive || activeInHierarchy)
            {
                CollectSubtree(objects, !includeInactive);
            }
            var list = new List<T>();
            foreach (GameObject g in objects)
            {
                foreach (Component c in g.components)
                {
                    if (c is T t)
                    {
                        list.Add(t);
                    }
                }
            }
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentInParent<T>(false);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = transformRef; t != null; t = t.parentRef)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    T found = t.gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }
    }
}
