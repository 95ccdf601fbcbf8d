// Stand-in for Unity's inspector attributes. Like Unity's, they have no AttributeUsage limit to fields.
namespace UnityEngine
{
    public sealed class SerializeField : System.Attribute
    {
    }

    public sealed class HideInInspector : System.Attribute
    {
    }

    /// <summary>
    /// Unity's PropertyAttribute is abstract, but this one is not, so this stub lets it be used
    /// directly.
    /// </summary>
    public class PropertyAttribute : System.Attribute
    {
    }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    public sealed class SpaceAttribute : PropertyAttribute
    {
        public readonly float height;

        public SpaceAttribute() : this(8f)
        {
        }

        public SpaceAttribute(float height)
        {
            this.height = height;
        }
    }

    public sealed class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }
    }
}
