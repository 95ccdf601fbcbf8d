// Stands in for the EzyInventory package (namespace EzyInventory): src/ only imports the namespace and uses
// none of its members, so it holds one placeholder type that gives the namespace a definition.
namespace EzyInventory
{
    // Placeholder: nothing calls it.
    public static class EzyInventoryPlaceholder
    {
    }
}
