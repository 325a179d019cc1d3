// Stand-in for Unity's Screen: a fixed 1280x720 screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static float dpi = 160f;
        public static int sleepTimeout = -2;
    }
}
