// Stands in for the Prime31 plugin namespace, which the game imports (GameManager.cs) but does
// not use.
namespace Prime31
{
    // C# accepts `using Prime31;` only if the namespace has a type, so this placeholder exists.
    internal static class Placeholder
    {
    }
}
