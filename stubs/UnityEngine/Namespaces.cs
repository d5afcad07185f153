// Stand-in for the Unity engine: namespaces the scripts import that need no types here
namespace UnityEngine.UI
{
}

namespace UnityEngine.Events
{
}

namespace UnityEngine.EventSystems
{
}
