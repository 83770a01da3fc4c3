// Stand-in for Unity's pointer input, render textures and RectTransformUtility as the battle HUD
// uses them: the pointer is where the last touch (or a test) put it, and the finger lifted is seen
// in the next frame; a screen point is inside a rect transform when it falls within the rect
// around the transform's position.
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        static int _upFrame = -1;
        // The player lifts the finger: the next frame sees it go up.
        public static void LiftFinger() => _upFrame = Time.frameCount + 1;
        public static bool GetMouseButtonUp(int button) => button == 0 && Time.frameCount == _upFrame;
    }

    public class RenderTexture : Texture
    {
        public readonly int width, height;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (rect == null) return false;
            var p = rect.position;
            var r = rect.rect;
            return screenPoint.x >= p.x + r.x && screenPoint.x <= p.x + r.x + r.width
                && screenPoint.y >= p.y + r.y && screenPoint.y <= p.y + r.y + r.height;
        }
    }
}
