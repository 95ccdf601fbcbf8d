// Stands in for the Facebook SDK for Unity (namespace Facebook.Unity): src/ only imports the namespace and uses
// none of its members, so it holds one placeholder type that gives the namespace a definition.
namespace Facebook.Unity
{
    // Placeholder: nothing calls it.
    public static class FacebookPlaceholder
    {
    }
}
