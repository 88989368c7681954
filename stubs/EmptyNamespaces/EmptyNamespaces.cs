// Stand-in for third-party namespaces that src imports (`using X;`) but uses nothing from: an empty
// namespace each. A namespace with no type at all does not reach the compiled Stubs assembly, so each
// holds one internal marker class (enough for src's using directive; invisible to src otherwise).
// GameAnalytics SDK, DTValidator, Odin (Sirenix), Anti-Cheat Toolkit (CodeStage), Zenject's ModestTree
// utilities, Opencoding's console, and Brarorix_Storage (imported by AnalyticsWrapper, nothing used).
namespace GameAnalyticsSDK
{
    internal static class NamespaceMarker
    {
    }
}

namespace DTValidator.Internal
{
    internal static class NamespaceMarker
    {
    }
}

namespace Sirenix.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace CodeStage.AntiCheat.ObscuredTypes
{
    internal static class NamespaceMarker
    {
    }
}

namespace ModestTree
{
    internal static class NamespaceMarker
    {
    }
}

namespace Opencoding.CommandHandlerSystem
{
    internal static class NamespaceMarker
    {
    }
}

namespace Brarorix_Storage
{
    internal static class NamespaceMarker
    {
    }
}

// Unity's namespaces that src imports and uses nothing from (ChestSlotPanel, one animation script, and the
// rewards, timers and unit panel that import UnityEngine.Serialization).
namespace UnityEngine.PlayerLoop
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Animations
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Serialization
{
    internal static class NamespaceMarker
    {
    }
}
