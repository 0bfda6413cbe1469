// Stand-in for Unity Ads' ShowResult and for the namespaces of Unity Analytics and of the IAP stores, which the scripts only import.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
}

// A namespace is seen from another assembly only when it holds a type.
namespace UnityEngine.Analytics
{
    static class NamespaceOnly
    {
    }
}

namespace Stores
{
    static class NamespaceOnly
    {
    }
}
