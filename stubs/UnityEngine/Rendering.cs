// Stand-in for Unity's rendering side: Renderer, SpriteRenderer, Sprite, Texture2D, Material, Shader,
// Animator and ParticleSystem. Nothing is drawn; each keeps the state that the scripts set and read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>
    /// Unlike Unity's Texture2D, this holds only a width and a height, with no pixel data.
    /// </summary>
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        // In pixels from the rect's bottom-left corner, as in Unity.
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };
        }

        // Local bounds in world units, around the pivot.
        public Bounds bounds
        {
            get
            {
                Vector2 size = rect.size / pixelsPerUnit;
                Vector2 center = (rect.size * 0.5f - pivot) / pixelsPerUnit;
                return new Bounds(center, size);
            }
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        /// <summary>
        /// Unity returns null for a name that matches no shader. Here any name gives a Shader, and
        /// the same name always gives the same object.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!found.TryGetValue(name, out Shader s))
            {
                s = new Shader { name = name };
                found[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        static Material spriteDefault;

        [System.NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        [System.NonSerialized] readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
        }

        internal static Material SpriteDefault
        {
            get { return spriteDefault ?? (spriteDefault = new Material(Shader.Find("Sprites/Default")) { name = "Sprites-Default" }); }
        }

        internal static void ResetState()
        {
            spriteDefault = null;
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return floats.TryGetValue(name, out float v) ? v : 0f;
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }

        public Color GetColor(string name)
        {
            return colors.TryGetValue(name, out Color c) ? c : Color.white;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] Material m_Material;
        [System.NonSerialized] bool instanced;

        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";

        // The first read makes a copy that belongs to this renderer alone.
        public Material material
        {
            get
            {
                if (!instanced && m_Material != null)
                {
                    m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" };
                }
                instanced = true;
                return m_Material;
            }
            set
            {
                m_Material = value;
                instanced = true;
            }
        }

        public Material sharedMaterial
        {
            get { return m_Material; }
            set
            {
                m_Material = value;
                instanced = false;
            }
        }

        public virtual Bounds bounds
        {
            // Unity gives the world bounds of what is drawn. This base stub gives a zero-size box
            // at the transform position.
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;

        public SpriteRenderer()
        {
            sharedMaterial = Material.SpriteDefault;
        }

        // The sprite's size (pixels / pixelsPerUnit) around its pivot, scaled and placed by the transform.
        public override Bounds bounds
        {
            get
            {
                if (sprite == null)
                {
                    return base.bounds;
                }
                Bounds local = sprite.bounds;
                Vector3 s = transform.lossyScale;
                Vector3 c = local.center;
                c = new Vector3(flipX ? -c.x : c.x, flipY ? -c.y : c.y, 0f);
                Vector3 size = local.size;
                // The size is scaled but not rotated. Unlike Unity's world-axis bounds, a rotated
                // sprite does not enlarge the box.
                return new Bounds(transform.TransformPoint(c), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0f));
            }
        }
    }

    public sealed class Animator : Behaviour
    {
        [System.NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [System.NonSerialized] readonly HashSet<string> triggers = new HashSet<string>();

        public float speed = 1f;

        // The state most recently asked for with Play, and the trigger most recently set.
        [field: System.NonSerialized] public string lastPlayedState { get; private set; }
        [field: System.NonSerialized] public string lastTrigger { get; private set; }

        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName, layer, float.NegativeInfinity);
        }

        /// <summary>
        /// Unlike Unity, nothing plays. The layer and normalized time are ignored, and only the
        /// state name is kept.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            lastPlayedState = stateName;
        }

        /// <summary>
        /// No transition ever consumes the trigger, as one would in Unity, so it stays set until
        /// ResetTrigger removes it.
        /// </summary>
        public void SetTrigger(string name)
        {
            triggers.Add(name);
            lastTrigger = name;
        }

        public void ResetTrigger(string name)
        {
            triggers.Remove(name);
        }

        /// <summary>
        /// Not a Unity member: it reports whether SetTrigger has set the name without a later
        /// ResetTrigger.
        /// </summary>
        public bool IsTriggerSet(string name)
        {
            return triggers.Contains(name);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool v) && v;
        }
    }

    public sealed class ParticleSystem : Component
    {
        [System.NonSerialized] bool playing;

        // Particles emitted by Emit so far, and the number of Play calls.
        [field: System.NonSerialized] public int emitCount { get; private set; }
        [field: System.NonSerialized] public int playCount { get; private set; }

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in Family(withChildren))
            {
                p.playing = true;
                p.playCount++;
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem p in Family(withChildren))
            {
                p.playing = false;
            }
        }

        /// <summary>
        /// Unlike Unity, no particles are made; the call only adds to the count.
        /// </summary>
        public void Emit(int count)
        {
            emitCount += count;
        }

        ParticleSystem[] Family(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }
}
