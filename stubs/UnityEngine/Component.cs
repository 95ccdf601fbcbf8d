// Stand-in for UnityEngine.Component and UnityEngine.Behaviour.
namespace UnityEngine
{
    /// <summary>
    /// Components reach everything through their GameObject reference, so one whose go is unset
    /// fails on most members, while GetName falls back to objectName. Changing Behaviour.enabled
    /// sends OnEnable or OnDisable through EngineLoop only after Awake has run and while the
    /// GameObject is active in the hierarchy; otherwise only the flag changes.
    /// </summary>
    public class Component : Object
    {
        [System.NonSerialized] internal GameObject go;
        [System.NonSerialized] internal bool awoken;
        [System.NonSerialized] internal bool enableCalled;
        [System.NonSerialized] internal bool deferred;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transformRef; }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        internal override string GetName()
        {
            return go != null ? go.name : objectName;
        }

        internal override void SetName(string value)
        {
            go.name = value;
        }

        // Whether the component takes part in OnEnable/OnDisable (a disabled Behaviour does not).
        internal virtual bool IsEnabledFlag
        {
            get { return true; }
        }

        // Hooks for the stand-in's own components, run beside the messages.
        internal virtual void EngineEnable()
        {
        }

        internal virtual void EngineDisable()
        {
        }

        internal static bool NeedsRectTransform(System.Type type)
        {
            return typeof(UI.Graphic).IsAssignableFrom(type) || typeof(Canvas).IsAssignableFrom(type);
        }

        public bool CompareTag(string tag)
        {
            return go.tag == tag;
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public Component GetComponent(System.Type type)
        {
            return go.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return go.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return go.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return go.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return go.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return go.GetComponentInParent<T>(false);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return go.GetComponentInParent<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (awoken && !destroyed && go.activeInHierarchy)
                {
                    if (value)
                    {
                        EngineLoop.Enable(this);
                    }
                    else
                    {
                        EngineLoop.Disable(this);
                    }
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && go.activeInHierarchy; }
        }

        internal override bool IsEnabledFlag
        {
            get { return m_Enabled; }
        }
    }
}
