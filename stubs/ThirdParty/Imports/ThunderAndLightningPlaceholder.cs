// Stands in for the Thunder and Lightning effects package (namespace DigitalRuby.ThunderAndLightning): src/ only imports the namespace and uses
// none of its members, so it holds one placeholder type that gives the namespace a definition.
namespace DigitalRuby.ThunderAndLightning
{
    // Placeholder: nothing calls it.
    public static class ThunderAndLightningPlaceholder
    {
    }
}
