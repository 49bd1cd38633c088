// Stand-in for the namespace Utils_JSONObject (a JSON helper) that a script names in a using line
// and uses nothing from. A namespace is seen from another assembly only through a type in it,
// hence the one internal marker type.
namespace Utils_JSONObject
{
    internal static class NamespaceMarker
    {
    }
}
