// Stands in for UnityEngine's physics queries (Physics, Ray, RaycastHit, LayerMask) and Camera.ScreenPointToRay.
// The stand-in world has one collider: the ground, the plane y = 0 on the "Ground" layer.
namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
    }

    public static class LayerMask
    {
        static readonly string[] Layers = { "Default", "TransparentFX", "Ignore Raycast", "Ground", "Water", "UI" };

        public static int NameToLayer(string name) => System.Array.IndexOf(Layers, name);

        public static int GetMask(params string[] names)
        {
            int mask = 0;
            foreach (var name in names) if (NameToLayer(name) >= 0) mask |= 1 << NameToLayer(name);
            return mask;
        }
    }

    public static class Physics
    {
        /// <summary>Hits the ground plane (when the mask has the Ground layer) within maxDistance; returns the number of hits.</summary>
        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance, int layerMask)
        {
            if ((layerMask & LayerMask.GetMask("Ground")) == 0 || results.Length == 0 || ray.direction.y == 0) return 0;
            float distance = -ray.origin.y / ray.direction.y * ray.direction.magnitude;
            if (distance < 0 || distance > maxDistance) return 0;
            results[0] = new RaycastHit { point = ray.origin + ray.direction * (-ray.origin.y / ray.direction.y), distance = distance };
            return 1;
        }
    }

    public partial class Camera
    {
        /// <summary>The ray of an orthographic camera through a screen point (pixels).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            var local = new Vector3((position.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, (position.y / Screen.height - 0.5f) * 2 * orthographicSize, 0);
            return new Ray(transform.position + transform.rotation * local, transform.forward);
        }
    }
}
