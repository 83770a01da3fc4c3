// Stands in for SRF (the SRDebugger framework's helpers): the GameObject extension the code calls.
using UnityEngine;

namespace SRF
{
    public static class SRFGameObjectExtensions
    {
        public static void RemoveComponentIfExists<T>(this GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            if (component != null) Object.Destroy(component);
        }
    }
}
