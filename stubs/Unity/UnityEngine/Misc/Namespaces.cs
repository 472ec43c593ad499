// Stand-in for UnityEngine namespaces the game's `using` lines name but whose members it does not use (engine not available here).
namespace UnityEngine.U2D
{
    /// <summary>Stand-in for Unity's UnityEngine.U2D.SpriteAtlas (the type only).</summary>
    public class SpriteAtlas : Object
    {
    }
}

namespace UnityEngine.UIElements
{
    internal static class UIElementsNamespace { }
}

namespace UnityEngine.Experimental.Audio
{
    internal static class ExperimentalAudioNamespace { }
}

namespace UnityEngine.Assertions.Must
{
    internal static class MustNamespace { }
}
