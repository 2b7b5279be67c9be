// The scripts name these namespaces in `using` lines only; each holds one marker type so that
// the lines resolve. Nothing uses the markers.
namespace UnityEngine.Rendering
{
	public static class RenderingNamespace
	{
	}
}

namespace UnityEngine.EventSystems
{
	public static class EventSystemsNamespace
	{
	}
}

namespace UnityEngine.Networking
{
	public static class NetworkingNamespace
	{
	}
}

namespace Vuforia
{
	/// <summary>The AR plug-in's classes stand in the global namespace, where the scripts use them.</summary>
	public static class VuforiaNamespace
	{
	}
}
