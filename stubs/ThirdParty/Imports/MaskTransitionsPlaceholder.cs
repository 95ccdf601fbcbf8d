// Stands in for the MaskTransitions scene-transition package (namespace MaskTransitions): src/ only imports the namespace and uses
// none of its members, so it holds one placeholder type that gives the namespace a definition.
namespace MaskTransitions
{
    // Placeholder: nothing calls it.
    public static class MaskTransitionsPlaceholder
    {
    }
}
