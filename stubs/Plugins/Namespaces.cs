// Stand-in for the namespaces P31 (Prime31 utilities) and Utils_JSONObject (a JSON helper) that the
// scripts name in using lines and use nothing from. A namespace is seen from another assembly only
// through a type in it, hence the one internal marker type in each.
namespace P31
{
    internal static class NamespaceMarker
    {
    }
}

namespace Utils_JSONObject
{
    internal static class NamespaceMarker
    {
    }
}
