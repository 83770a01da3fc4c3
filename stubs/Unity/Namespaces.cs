// Stand-in for packages that the client only imports: each namespace holds one marker type so
// that it exists in the compiled stand-in.
namespace Coffee.UIExtensions { internal static class Imported { } }
namespace CriWare { internal static class Imported { } }
namespace Cysharp.Threading.Tasks.Triggers { internal static class Imported { } }
namespace ET { internal static class Imported { } }
namespace LuaInterface { internal static class Imported { } }
namespace MagicaCloth2 { internal static class Imported { } }
namespace Neo.UI { internal static class Imported { } }
namespace SDLineBox { internal static class Imported { } }
namespace SRF { internal static class Imported { } }
namespace Sirenix.OdinInspector { internal static class Imported { } }
namespace Sirenix.Utilities { internal static class Imported { } }
namespace Unity.Mathematics { internal static class Imported { } }
namespace UnityEngine.Assertions { internal static class Imported { } }
namespace UnityEngine.Experimental.GlobalIllumination { internal static class Imported { } }
namespace UnityEngine.Extension { internal static class Imported { } }
namespace UnityEngine.Networking { internal static class Imported { } }
namespace UnityEngine.Playables { internal static class Imported { } }
namespace UnityEngine.Pool { internal static class Imported { } }
namespace UnityEngine.Rendering { internal static class Imported { } }
namespace UnityEngine.Rendering.PostProcessing { internal static class Imported { } }
namespace UnityEngine.SceneManagement { internal static class Imported { } }
namespace UnityEngine.Scripting { internal static class Imported { } }
namespace UnityEngine.Timeline { internal static class Imported { } }
namespace UnityEngine.Video { internal static class Imported { } }
namespace UnityEngine.Visual.WindowEffect { internal static class Imported { } }
namespace YooAsset { internal static class Imported { } }
namespace Obfuz
{
    // Marks code that the obfuscator leaves as it is; it has no effect here.
    [System.Flags] public enum ObfuzScope { None = 0, All = 0x7FFFFFFF }
    [System.AttributeUsage(System.AttributeTargets.All)]
    public sealed class ObfuzIgnoreAttribute : System.Attribute { public ObfuzIgnoreAttribute(ObfuzScope scope = ObfuzScope.All) { } }
}
namespace UnityEngine.Purchasing.Extension { internal static class Imported { } }
