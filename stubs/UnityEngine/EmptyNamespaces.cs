// Stands in for Unity IAP (UnityEngine.Purchasing) and UnityEngine.Networking, which the game
// imports (UIManager.cs, Tower.cs) but does not use.
namespace UnityEngine.Purchasing
{
    // C# accepts `using` of a namespace only if it has a type, so this placeholder exists.
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.Networking
{
    // C# accepts `using` of a namespace only if it has a type, so this placeholder exists.
    internal static class Placeholder
    {
    }
}
