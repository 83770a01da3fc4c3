// Stands in for UnityEngine.GUI, the immediate-mode GUI drawn in OnGUI: nothing is drawn here.
namespace UnityEngine
{
    public static class GUI
    {
        public static void Box(Rect position, string text) { }
    }
}
